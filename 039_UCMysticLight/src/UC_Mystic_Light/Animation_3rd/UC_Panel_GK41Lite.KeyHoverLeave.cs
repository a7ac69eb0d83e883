#pragma warning disable CS1591

namespace UC_Mystic_Light.Animation_3rd
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    using Brush = System.Windows.Media.Brush;
    using Color = System.Windows.Media.Color;
    using SolidColorBrush = System.Windows.Media.SolidColorBrush;
    
    using System.IO;


    public partial class UC_Panel_GK41Lite : UserControl, IComponentConnector
    {
        /// <summary>
        /// Handles the mouse entering an EU-layout key shape. It sets
        /// Class_GK41Lite.GK41LP_EU_Number from the sender's Name and then restyles the shape at
        /// that index in GK41_RadioButtonList_EU. The index lives in a static field, so
        /// GK41_MouseLeave_EU later restores exactly the key highlighted here; the two handlers
        /// must stay attached to the same shapes for that pairing to hold.
        /// </summary>
        private void GK41_MouseEnter_EU(object sender, MouseEventArgs e)
        {
            // The handler must only be attached to Path elements: for any other sender the as-cast
            // yields null, and reading Name throws a NullReferenceException before any state
            // changes.
            var path_name = (sender as System.Windows.Shapes.Path).Name;
            // Names are matched exactly and case-sensitively. A name with no case leaves
            // GK41LP_EU_Number at whatever an earlier hover stored, so the highlight below lands
            // on that earlier key. Each index must equal the position of the same key's Path in
            // GK41_RadioButtonList_EU and its row in GK41LP_EU, because both are addressed with
            // it.
            switch (path_name)
            {
                // Indices run from 0 for Escape to 104 for RightCtrl: the function row, the
                // navigation cluster, the arrows, the keypad, then the main block row by row. The
                // EU list and colour table therefore need at least 105 entries, or the indexing
                // below throws.
                case "RadioButton_EU_Escape":
                    Class_GK41Lite.GK41LP_EU_Number = 0;
                    break;
                case "RadioButton_EU_F1":
                    Class_GK41Lite.GK41LP_EU_Number = 1;
                    break;
                case "RadioButton_EU_F2":
                    Class_GK41Lite.GK41LP_EU_Number = 2;
                    break;
                case "RadioButton_EU_F3":
                    Class_GK41Lite.GK41LP_EU_Number = 3;
                    break;
                case "RadioButton_EU_F4":
                    Class_GK41Lite.GK41LP_EU_Number = 4;
                    break;
                case "RadioButton_EU_F5":
                    Class_GK41Lite.GK41LP_EU_Number = 5;
                    break;
                case "RadioButton_EU_F6":
                    Class_GK41Lite.GK41LP_EU_Number = 6;
                    break;
                case "RadioButton_EU_F7":
                    Class_GK41Lite.GK41LP_EU_Number = 7;
                    break;
                case "RadioButton_EU_F8":
                    Class_GK41Lite.GK41LP_EU_Number = 8;
                    break;
                case "RadioButton_EU_F9":
                    Class_GK41Lite.GK41LP_EU_Number = 9;
                    break;
                case "RadioButton_EU_F10":
                    Class_GK41Lite.GK41LP_EU_Number = 10;
                    break;
                case "RadioButton_EU_F11":
                    Class_GK41Lite.GK41LP_EU_Number = 11;
                    break;
                case "RadioButton_EU_F12":
                    Class_GK41Lite.GK41LP_EU_Number = 12;
                    break;
                case "RadioButton_EU_PrintScreen":
                    Class_GK41Lite.GK41LP_EU_Number = 13;
                    break;
                case "RadioButton_EU_ScrollLock":
                    Class_GK41Lite.GK41LP_EU_Number = 14;
                    break;
                case "RadioButton_EU_PauseBreak":
                    Class_GK41Lite.GK41LP_EU_Number = 15;
                    break;
                case "RadioButton_EU_Insert":
                    Class_GK41Lite.GK41LP_EU_Number = 16;
                    break;
                case "RadioButton_EU_Home":
                    Class_GK41Lite.GK41LP_EU_Number = 17;
                    break;
                case "RadioButton_EU_PageUp":
                    Class_GK41Lite.GK41LP_EU_Number = 18;
                    break;
                case "RadioButton_EU_Delete":
                    Class_GK41Lite.GK41LP_EU_Number = 19;
                    break;
                case "RadioButton_EU_End":
                    Class_GK41Lite.GK41LP_EU_Number = 20;
                    break;
                case "RadioButton_EU_PageDown":
                    Class_GK41Lite.GK41LP_EU_Number = 21;
                    break;
                case "RadioButton_EU_UpArrow":
                    Class_GK41Lite.GK41LP_EU_Number = 22;
                    break;
                case "RadioButton_EU_LeftArrow":
                    Class_GK41Lite.GK41LP_EU_Number = 23;
                    break;
                case "RadioButton_EU_DownArrow":
                    Class_GK41Lite.GK41LP_EU_Number = 24;
                    break;
                case "RadioButton_EU_RightArrow":
                    Class_GK41Lite.GK41LP_EU_Number = 25;
                    break;
                case "RadioButton_EU_NumLock":
                    Class_GK41Lite.GK41LP_EU_Number = 26;
                    break;
                case "RadioButton_EU_KeypadSlash":
                    Class_GK41Lite.GK41LP_EU_Number = 27;
                    break;
                case "RadioButton_EU_KeypadAsterisk":
                    Class_GK41Lite.GK41LP_EU_Number = 28;
                    break;
                case "RadioButton_EU_KeypadMinus":
                    Class_GK41Lite.GK41LP_EU_Number = 29;
                    break;
                case "RadioButton_EU_Keypad7":
                    Class_GK41Lite.GK41LP_EU_Number = 30;
                    break;
                case "RadioButton_EU_Keypad8":
                    Class_GK41Lite.GK41LP_EU_Number = 31;
                    break;
                case "RadioButton_EU_Keypad9":
                    Class_GK41Lite.GK41LP_EU_Number = 32;
                    break;
                case "RadioButton_EU_KeypadPlus":
                    Class_GK41Lite.GK41LP_EU_Number = 33;
                    break;
                case "RadioButton_EU_Keypad4":
                    Class_GK41Lite.GK41LP_EU_Number = 34;
                    break;
                case "RadioButton_EU_Keypad5":
                    Class_GK41Lite.GK41LP_EU_Number = 35;
                    break;
                case "RadioButton_EU_Keypad6":
                    Class_GK41Lite.GK41LP_EU_Number = 36;
                    break;
                case "RadioButton_EU_Keypad1":
                    Class_GK41Lite.GK41LP_EU_Number = 37;
                    break;
                case "RadioButton_EU_Keypad2":
                    Class_GK41Lite.GK41LP_EU_Number = 38;
                    break;
                case "RadioButton_EU_Keypad3":
                    Class_GK41Lite.GK41LP_EU_Number = 39;
                    break;
                // KeypadEnter takes 40 and Keypad0 takes 41 here, whereas the JP switch puts
                // Keypad0 at 40, KeypadComma at 41 and KeypadEnter at 42. Each layout has its own
                // order, so entries cannot be copied between the EU and JP tables by index.
                case "RadioButton_EU_KeypadEnter":
                    Class_GK41Lite.GK41LP_EU_Number = 40;
                    break;
                case "RadioButton_EU_Keypad0":
                    Class_GK41Lite.GK41LP_EU_Number = 41;
                    break;
                case "RadioButton_EU_KeypadComma":
                    Class_GK41Lite.GK41LP_EU_Number = 42;
                    break;
                // Indices 0 to 39 and 43 to 69 match between the EU and JP switches. The two
                // layouts diverge only at 40 to 42 and from 70 onward.
                case "RadioButton_EU_GraveAccentAndTilde":
                    Class_GK41Lite.GK41LP_EU_Number = 43;
                    break;
                case "RadioButton_EU_1":
                    Class_GK41Lite.GK41LP_EU_Number = 44;
                    break;
                case "RadioButton_EU_2":
                    Class_GK41Lite.GK41LP_EU_Number = 45;
                    break;
                case "RadioButton_EU_3":
                    Class_GK41Lite.GK41LP_EU_Number = 46;
                    break;
                case "RadioButton_EU_4":
                    Class_GK41Lite.GK41LP_EU_Number = 47;
                    break;
                case "RadioButton_EU_5":
                    Class_GK41Lite.GK41LP_EU_Number = 48;
                    break;
                case "RadioButton_EU_6":
                    Class_GK41Lite.GK41LP_EU_Number = 49;
                    break;
                case "RadioButton_EU_7":
                    Class_GK41Lite.GK41LP_EU_Number = 50;
                    break;
                case "RadioButton_EU_8":
                    Class_GK41Lite.GK41LP_EU_Number = 51;
                    break;
                case "RadioButton_EU_9":
                    Class_GK41Lite.GK41LP_EU_Number = 52;
                    break;
                case "RadioButton_EU_0":
                    Class_GK41Lite.GK41LP_EU_Number = 53;
                    break;
                case "RadioButton_EU_MinusAndUnderscore":
                    Class_GK41Lite.GK41LP_EU_Number = 54;
                    break;
                case "RadioButton_EU_EqualsAndPlus":
                    Class_GK41Lite.GK41LP_EU_Number = 55;
                    break;
                case "RadioButton_EU_Backspace":
                    Class_GK41Lite.GK41LP_EU_Number = 56;
                    break;
                case "RadioButton_EU_Tab":
                    Class_GK41Lite.GK41LP_EU_Number = 57;
                    break;
                case "RadioButton_EU_Q":
                    Class_GK41Lite.GK41LP_EU_Number = 58;
                    break;
                case "RadioButton_EU_W":
                    Class_GK41Lite.GK41LP_EU_Number = 59;
                    break;
                case "RadioButton_EU_E":
                    Class_GK41Lite.GK41LP_EU_Number = 60;
                    break;
                case "RadioButton_EU_R":
                    Class_GK41Lite.GK41LP_EU_Number = 61;
                    break;
                case "RadioButton_EU_T":
                    Class_GK41Lite.GK41LP_EU_Number = 62;
                    break;
                case "RadioButton_EU_Y":
                    Class_GK41Lite.GK41LP_EU_Number = 63;
                    break;
                case "RadioButton_EU_U":
                    Class_GK41Lite.GK41LP_EU_Number = 64;
                    break;
                case "RadioButton_EU_I":
                    Class_GK41Lite.GK41LP_EU_Number = 65;
                    break;
                case "RadioButton_EU_O":
                    Class_GK41Lite.GK41LP_EU_Number = 66;
                    break;
                case "RadioButton_EU_P":
                    Class_GK41Lite.GK41LP_EU_Number = 67;
                    break;
                case "RadioButton_EU_BracketLeft":
                    Class_GK41Lite.GK41LP_EU_Number = 68;
                    break;
                case "RadioButton_EU_BracketRight":
                    Class_GK41Lite.GK41LP_EU_Number = 69;
                    break;
                // Enter sits at 70, straight after BracketRight and before CapsLock. This shifts
                // the home row one place against JP, where CapsLock is 70 and Enter comes later at
                // 82.
                case "RadioButton_EU_Enter":
                    Class_GK41Lite.GK41LP_EU_Number = 70;
                    break;
                case "RadioButton_EU_CapsLock":
                    Class_GK41Lite.GK41LP_EU_Number = 71;
                    break;
                case "RadioButton_EU_A":
                    Class_GK41Lite.GK41LP_EU_Number = 72;
                    break;
                case "RadioButton_EU_S":
                    Class_GK41Lite.GK41LP_EU_Number = 73;
                    break;
                case "RadioButton_EU_D":
                    Class_GK41Lite.GK41LP_EU_Number = 74;
                    break;
                case "RadioButton_EU_F":
                    Class_GK41Lite.GK41LP_EU_Number = 75;
                    break;
                case "RadioButton_EU_G":
                    Class_GK41Lite.GK41LP_EU_Number = 76;
                    break;
                case "RadioButton_EU_H":
                    Class_GK41Lite.GK41LP_EU_Number = 77;
                    break;
                case "RadioButton_EU_J":
                    Class_GK41Lite.GK41LP_EU_Number = 78;
                    break;
                case "RadioButton_EU_K":
                    Class_GK41Lite.GK41LP_EU_Number = 79;
                    break;
                case "RadioButton_EU_L":
                    Class_GK41Lite.GK41LP_EU_Number = 80;
                    break;
                case "RadioButton_EU_SemicolonAndColon":
                    Class_GK41Lite.GK41LP_EU_Number = 81;
                    break;
                case "RadioButton_EU_ApostropheAndDoubleQuote":
                    Class_GK41Lite.GK41LP_EU_Number = 82;
                    break;
                // TildeHashtag (83) and Backslash (85, after LeftShift) appear only in the EU
                // switch. Together they push the EU bottom letter row two places past JP; for
                // example, Z is 86 here and 84 in JP.
                case "RadioButton_EU_TildeHashtag":
                    Class_GK41Lite.GK41LP_EU_Number = 83;
                    break;
                case "RadioButton_EU_LeftShift":
                    Class_GK41Lite.GK41LP_EU_Number = 84;
                    break;
                case "RadioButton_EU_Backslash":
                    Class_GK41Lite.GK41LP_EU_Number = 85;
                    break;
                case "RadioButton_EU_Z":
                    Class_GK41Lite.GK41LP_EU_Number = 86;
                    break;
                case "RadioButton_EU_X":
                    Class_GK41Lite.GK41LP_EU_Number = 87;
                    break;
                case "RadioButton_EU_C":
                    Class_GK41Lite.GK41LP_EU_Number = 88;
                    break;
                case "RadioButton_EU_V":
                    Class_GK41Lite.GK41LP_EU_Number = 89;
                    break;
                case "RadioButton_EU_B":
                    Class_GK41Lite.GK41LP_EU_Number = 90;
                    break;
                case "RadioButton_EU_N":
                    Class_GK41Lite.GK41LP_EU_Number = 91;
                    break;
                case "RadioButton_EU_M":
                    Class_GK41Lite.GK41LP_EU_Number = 92;
                    break;
                case "RadioButton_EU_CommaAndLessThan":
                    Class_GK41Lite.GK41LP_EU_Number = 93;
                    break;
                case "RadioButton_EU_PeriodAndBiggerThan":
                    Class_GK41Lite.GK41LP_EU_Number = 94;
                    break;
                case "RadioButton_EU_SlashAndQuestionMark":
                    Class_GK41Lite.GK41LP_EU_Number = 95;
                    break;
                case "RadioButton_EU_RightShift":
                    Class_GK41Lite.GK41LP_EU_Number = 96;
                    break;
                case "RadioButton_EU_LeftCtrl":
                    Class_GK41Lite.GK41LP_EU_Number = 97;
                    break;
                case "RadioButton_EU_LeftGui":
                    Class_GK41Lite.GK41LP_EU_Number = 98;
                    break;
                case "RadioButton_EU_LeftAlt":
                    Class_GK41Lite.GK41LP_EU_Number = 99;
                    break;
                case "RadioButton_EU_Space":
                    Class_GK41Lite.GK41LP_EU_Number = 100;
                    break;
                case "RadioButton_EU_RightAlt":
                    Class_GK41Lite.GK41LP_EU_Number = 101;
                    break;
                // MM (102) appears only in the EU bottom row, between RightAlt and RightGui, so
                // RightCtrl closes the EU list at 104.
                case "RadioButton_EU_MM":
                    Class_GK41Lite.GK41LP_EU_Number = 102;
                    break;
                case "RadioButton_EU_RightGui":
                    Class_GK41Lite.GK41LP_EU_Number = 103;
                    break;
                case "RadioButton_EU_RightCtrl":
                    Class_GK41Lite.GK41LP_EU_Number = 104;
                    break;
            }
            // Highlight step; each call creates fresh brushes. FromArgb(33, 255, 255, 255) is
            // white at alpha 33 of 255, roughly 13 percent coverage. The key's own colour is
            // replaced, and whatever lies behind the shape shows through a faint white tint.
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].Fill = (Brush)new SolidColorBrush(Color.FromArgb(33, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            // The outline is opaque white. GK41_MouseLeave_EU never resets Stroke, so this brush
            // stays on the shape after the pointer leaves, and only StrokeThickness decides
            // whether it is visible.
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].Stroke = (Brush)new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
            // Thickness 4 is the value the leave handler either keeps (column 5 equal to 1) or
            // sets back to 0.
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].StrokeThickness = 4.0;
            // Full opacity here against the 0.4 set on leave is the main visible difference
            // between a hovered and an unhovered key.
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].Opacity = 1.0;
        }

        /// <summary>
        /// The JP counterpart of GK41_MouseEnter_EU. It applies the same highlight through
        /// GK41LP_JP_Number and GK41_RadioButtonList_JP and is paired with GK41_MouseLeave_JP.
        /// </summary>
        private void GK41_MouseEnter_JP(object sender, MouseEventArgs e)
        {
            // As in the EU handler, a sender that is not a Path makes the as-cast null, and
            // reading Name throws.
            var path_name = (sender as System.Windows.Shapes.Path).Name;
            // The JP table runs from 0 to 107, so GK41_RadioButtonList_JP and GK41LP_JP need at
            // least 108 entries. An unmatched name again keeps the previous index, and the
            // previous key is re-highlighted.
            switch (path_name)
            {
                case "RadioButton_JP_Escape":
                    Class_GK41Lite.GK41LP_JP_Number = 0;
                    break;
                case "RadioButton_JP_F1":
                    Class_GK41Lite.GK41LP_JP_Number = 1;
                    break;
                case "RadioButton_JP_F2":
                    Class_GK41Lite.GK41LP_JP_Number = 2;
                    break;
                case "RadioButton_JP_F3":
                    Class_GK41Lite.GK41LP_JP_Number = 3;
                    break;
                case "RadioButton_JP_F4":
                    Class_GK41Lite.GK41LP_JP_Number = 4;
                    break;
                case "RadioButton_JP_F5":
                    Class_GK41Lite.GK41LP_JP_Number = 5;
                    break;
                case "RadioButton_JP_F6":
                    Class_GK41Lite.GK41LP_JP_Number = 6;
                    break;
                case "RadioButton_JP_F7":
                    Class_GK41Lite.GK41LP_JP_Number = 7;
                    break;
                case "RadioButton_JP_F8":
                    Class_GK41Lite.GK41LP_JP_Number = 8;
                    break;
                case "RadioButton_JP_F9":
                    Class_GK41Lite.GK41LP_JP_Number = 9;
                    break;
                case "RadioButton_JP_F10":
                    Class_GK41Lite.GK41LP_JP_Number = 10;
                    break;
                case "RadioButton_JP_F11":
                    Class_GK41Lite.GK41LP_JP_Number = 11;
                    break;
                case "RadioButton_JP_F12":
                    Class_GK41Lite.GK41LP_JP_Number = 12;
                    break;
                case "RadioButton_JP_PrintScreen":
                    Class_GK41Lite.GK41LP_JP_Number = 13;
                    break;
                case "RadioButton_JP_ScrollLock":
                    Class_GK41Lite.GK41LP_JP_Number = 14;
                    break;
                case "RadioButton_JP_PauseBreak":
                    Class_GK41Lite.GK41LP_JP_Number = 15;
                    break;
                case "RadioButton_JP_Insert":
                    Class_GK41Lite.GK41LP_JP_Number = 16;
                    break;
                case "RadioButton_JP_Home":
                    Class_GK41Lite.GK41LP_JP_Number = 17;
                    break;
                case "RadioButton_JP_PageUp":
                    Class_GK41Lite.GK41LP_JP_Number = 18;
                    break;
                case "RadioButton_JP_Delete":
                    Class_GK41Lite.GK41LP_JP_Number = 19;
                    break;
                case "RadioButton_JP_End":
                    Class_GK41Lite.GK41LP_JP_Number = 20;
                    break;
                case "RadioButton_JP_PageDown":
                    Class_GK41Lite.GK41LP_JP_Number = 21;
                    break;
                case "RadioButton_JP_UpArrow":
                    Class_GK41Lite.GK41LP_JP_Number = 22;
                    break;
                case "RadioButton_JP_LeftArrow":
                    Class_GK41Lite.GK41LP_JP_Number = 23;
                    break;
                case "RadioButton_JP_DownArrow":
                    Class_GK41Lite.GK41LP_JP_Number = 24;
                    break;
                case "RadioButton_JP_RightArrow":
                    Class_GK41Lite.GK41LP_JP_Number = 25;
                    break;
                case "RadioButton_JP_NumLock":
                    Class_GK41Lite.GK41LP_JP_Number = 26;
                    break;
                case "RadioButton_JP_KeypadSlash":
                    Class_GK41Lite.GK41LP_JP_Number = 27;
                    break;
                case "RadioButton_JP_KeypadAsterisk":
                    Class_GK41Lite.GK41LP_JP_Number = 28;
                    break;
                case "RadioButton_JP_KeypadMinus":
                    Class_GK41Lite.GK41LP_JP_Number = 29;
                    break;
                case "RadioButton_JP_Keypad7":
                    Class_GK41Lite.GK41LP_JP_Number = 30;
                    break;
                case "RadioButton_JP_Keypad8":
                    Class_GK41Lite.GK41LP_JP_Number = 31;
                    break;
                case "RadioButton_JP_Keypad9":
                    Class_GK41Lite.GK41LP_JP_Number = 32;
                    break;
                case "RadioButton_JP_KeypadPlus":
                    Class_GK41Lite.GK41LP_JP_Number = 33;
                    break;
                case "RadioButton_JP_Keypad4":
                    Class_GK41Lite.GK41LP_JP_Number = 34;
                    break;
                case "RadioButton_JP_Keypad5":
                    Class_GK41Lite.GK41LP_JP_Number = 35;
                    break;
                case "RadioButton_JP_Keypad6":
                    Class_GK41Lite.GK41LP_JP_Number = 36;
                    break;
                case "RadioButton_JP_Keypad1":
                    Class_GK41Lite.GK41LP_JP_Number = 37;
                    break;
                case "RadioButton_JP_Keypad2":
                    Class_GK41Lite.GK41LP_JP_Number = 38;
                    break;
                case "RadioButton_JP_Keypad3":
                    Class_GK41Lite.GK41LP_JP_Number = 39;
                    break;
                case "RadioButton_JP_Keypad0":
                    Class_GK41Lite.GK41LP_JP_Number = 40;
                    break;
                case "RadioButton_JP_KeypadComma":
                    Class_GK41Lite.GK41LP_JP_Number = 41;
                    break;
                case "RadioButton_JP_KeypadEnter":
                    Class_GK41Lite.GK41LP_JP_Number = 42;
                    break;
                case "RadioButton_JP_GraveAccentAndTilde":
                    Class_GK41Lite.GK41LP_JP_Number = 43;
                    break;
                case "RadioButton_JP_1":
                    Class_GK41Lite.GK41LP_JP_Number = 44;
                    break;
                case "RadioButton_JP_2":
                    Class_GK41Lite.GK41LP_JP_Number = 45;
                    break;
                case "RadioButton_JP_3":
                    Class_GK41Lite.GK41LP_JP_Number = 46;
                    break;
                case "RadioButton_JP_4":
                    Class_GK41Lite.GK41LP_JP_Number = 47;
                    break;
                case "RadioButton_JP_5":
                    Class_GK41Lite.GK41LP_JP_Number = 48;
                    break;
                case "RadioButton_JP_6":
                    Class_GK41Lite.GK41LP_JP_Number = 49;
                    break;
                case "RadioButton_JP_7":
                    Class_GK41Lite.GK41LP_JP_Number = 50;
                    break;
                case "RadioButton_JP_8":
                    Class_GK41Lite.GK41LP_JP_Number = 51;
                    break;
                case "RadioButton_JP_9":
                    Class_GK41Lite.GK41LP_JP_Number = 52;
                    break;
                case "RadioButton_JP_0":
                    Class_GK41Lite.GK41LP_JP_Number = 53;
                    break;
                case "RadioButton_JP_MinusAndUnderscore":
                    Class_GK41Lite.GK41LP_JP_Number = 54;
                    break;
                case "RadioButton_JP_EqualsAndPlus":
                    Class_GK41Lite.GK41LP_JP_Number = 55;
                    break;
                case "RadioButton_JP_Backspace":
                    Class_GK41Lite.GK41LP_JP_Number = 56;
                    break;
                case "RadioButton_JP_Tab":
                    Class_GK41Lite.GK41LP_JP_Number = 57;
                    break;
                case "RadioButton_JP_Q":
                    Class_GK41Lite.GK41LP_JP_Number = 58;
                    break;
                case "RadioButton_JP_W":
                    Class_GK41Lite.GK41LP_JP_Number = 59;
                    break;
                case "RadioButton_JP_E":
                    Class_GK41Lite.GK41LP_JP_Number = 60;
                    break;
                case "RadioButton_JP_R":
                    Class_GK41Lite.GK41LP_JP_Number = 61;
                    break;
                case "RadioButton_JP_T":
                    Class_GK41Lite.GK41LP_JP_Number = 62;
                    break;
                case "RadioButton_JP_Y":
                    Class_GK41Lite.GK41LP_JP_Number = 63;
                    break;
                case "RadioButton_JP_U":
                    Class_GK41Lite.GK41LP_JP_Number = 64;
                    break;
                case "RadioButton_JP_I":
                    Class_GK41Lite.GK41LP_JP_Number = 65;
                    break;
                case "RadioButton_JP_O":
                    Class_GK41Lite.GK41LP_JP_Number = 66;
                    break;
                case "RadioButton_JP_P":
                    Class_GK41Lite.GK41LP_JP_Number = 67;
                    break;
                case "RadioButton_JP_BracketLeft":
                    Class_GK41Lite.GK41LP_JP_Number = 68;
                    break;
                case "RadioButton_JP_BracketRight":
                    Class_GK41Lite.GK41LP_JP_Number = 69;
                    break;
                // CapsLock follows BracketRight directly at 70, because this layout places Enter
                // later, at 82, after the apostrophe key.
                case "RadioButton_JP_CapsLock":
                    Class_GK41Lite.GK41LP_JP_Number = 70;
                    break;
                case "RadioButton_JP_A":
                    Class_GK41Lite.GK41LP_JP_Number = 71;
                    break;
                case "RadioButton_JP_S":
                    Class_GK41Lite.GK41LP_JP_Number = 72;
                    break;
                case "RadioButton_JP_D":
                    Class_GK41Lite.GK41LP_JP_Number = 73;
                    break;
                case "RadioButton_JP_F":
                    Class_GK41Lite.GK41LP_JP_Number = 74;
                    break;
                case "RadioButton_JP_G":
                    Class_GK41Lite.GK41LP_JP_Number = 75;
                    break;
                case "RadioButton_JP_H":
                    Class_GK41Lite.GK41LP_JP_Number = 76;
                    break;
                case "RadioButton_JP_J":
                    Class_GK41Lite.GK41LP_JP_Number = 77;
                    break;
                case "RadioButton_JP_K":
                    Class_GK41Lite.GK41LP_JP_Number = 78;
                    break;
                case "RadioButton_JP_L":
                    Class_GK41Lite.GK41LP_JP_Number = 79;
                    break;
                case "RadioButton_JP_SemicolonAndColon":
                    Class_GK41Lite.GK41LP_JP_Number = 80;
                    break;
                case "RadioButton_JP_ApostropheAndDoubleQuote":
                    Class_GK41Lite.GK41LP_JP_Number = 81;
                    break;
                case "RadioButton_JP_Enter":
                    Class_GK41Lite.GK41LP_JP_Number = 82;
                    break;
                // This switch has no Backslash or TildeHashtag entries, so LeftShift at 83 is
                // followed directly by Z at 84.
                case "RadioButton_JP_LeftShift":
                    Class_GK41Lite.GK41LP_JP_Number = 83;
                    break;
                case "RadioButton_JP_Z":
                    Class_GK41Lite.GK41LP_JP_Number = 84;
                    break;
                case "RadioButton_JP_X":
                    Class_GK41Lite.GK41LP_JP_Number = 85;
                    break;
                case "RadioButton_JP_C":
                    Class_GK41Lite.GK41LP_JP_Number = 86;
                    break;
                case "RadioButton_JP_V":
                    Class_GK41Lite.GK41LP_JP_Number = 87;
                    break;
                case "RadioButton_JP_B":
                    Class_GK41Lite.GK41LP_JP_Number = 88;
                    break;
                case "RadioButton_JP_N":
                    Class_GK41Lite.GK41LP_JP_Number = 89;
                    break;
                case "RadioButton_JP_M":
                    Class_GK41Lite.GK41LP_JP_Number = 90;
                    break;
                case "RadioButton_JP_CommaAndLessThan":
                    Class_GK41Lite.GK41LP_JP_Number = 91;
                    break;
                case "RadioButton_JP_PeriodAndBiggerThan":
                    Class_GK41Lite.GK41LP_JP_Number = 92;
                    break;
                case "RadioButton_JP_SlashAndQuestionMark":
                    Class_GK41Lite.GK41LP_JP_Number = 93;
                    break;
                case "RadioButton_JP_RightShift":
                    Class_GK41Lite.GK41LP_JP_Number = 94;
                    break;
                case "RadioButton_JP_LeftCtrl":
                    Class_GK41Lite.GK41LP_JP_Number = 95;
                    break;
                case "RadioButton_JP_LeftGui":
                    Class_GK41Lite.GK41LP_JP_Number = 96;
                    break;
                case "RadioButton_JP_LeftAlt":
                    Class_GK41Lite.GK41LP_JP_Number = 97;
                    break;
                case "RadioButton_JP_Space":
                    Class_GK41Lite.GK41LP_JP_Number = 98;
                    break;
                case "RadioButton_JP_RightAlt":
                    Class_GK41Lite.GK41LP_JP_Number = 99;
                    break;
                // RightCtrl is 100, right after RightAlt; the JP switch has no RightGui or MM
                // entries.
                case "RadioButton_JP_RightCtrl":
                    Class_GK41Lite.GK41LP_JP_Number = 100;
                    break;
                // The keys found only in this layout come after RightCtrl: dragon at 101, then JP1
                // to JP6 at 102 to 107.
                case "RadioButton_JP_dragon":
                    Class_GK41Lite.GK41LP_JP_Number = 101;
                    break;
                case "RadioButton_JP_JP1":
                    Class_GK41Lite.GK41LP_JP_Number = 102;
                    break;
                case "RadioButton_JP_JP2":
                    Class_GK41Lite.GK41LP_JP_Number = 103;
                    break;
                case "RadioButton_JP_JP3":
                    Class_GK41Lite.GK41LP_JP_Number = 104;
                    break;
                case "RadioButton_JP_JP4":
                    Class_GK41Lite.GK41LP_JP_Number = 105;
                    break;
                case "RadioButton_JP_JP5":
                    Class_GK41Lite.GK41LP_JP_Number = 106;
                    break;
                case "RadioButton_JP_JP6":
                    Class_GK41Lite.GK41LP_JP_Number = 107;
                    break;
            }
            // This is the same tint, white stroke, thickness and opacity as the EU highlight, so
            // both layouts look identical while hovered.
            Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].Fill = (Brush)new SolidColorBrush(Color.FromArgb(33, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].Stroke = (Brush)new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
            Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].StrokeThickness = 4.0;
            Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].Opacity = 1.0;
        }

        /// <summary>
        /// Restores the US-layout key whose index is stored in GK41LP_US_Number. It takes nothing
        /// from sender, so whichever shape raised the event, the shape repainted is the one that
        /// index names. Its row GK41LP_US[index, *] supplies the colour in columns 2 to 4 and a
        /// flag in column 5.
        /// </summary>
        private void GK41_MouseLeave(object sender, MouseEventArgs e)
        {
            // Rebuilds the fill from the stored red, green and blue. If the table holds integers
            // wider than a byte, each cast keeps only the low eight bits in the default unchecked
            // context: a stored 300 becomes 44 and 256 becomes 0, so large values wrap rather than
            // clamp.
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = (Brush)new SolidColorBrush(Color.FromRgb((byte)Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2], (byte)Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3], (byte)Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4]));
            // Opacity 0.4 is set before the branch, so it applies in both outcomes.
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 0.4;
            // If column 5 holds anything but exactly 1, the outline is hidden and the stored
            // colour stays. Only a value of 1 falls through to the red fill below.
            if (Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 5] != 1)
            {
                // Zero thickness hides the stroke without clearing its brush, so any later
                // thickness change shows whatever brush is still assigned.
                Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 0.0;
                return;
            }

            // Reached only when column 5 equals 1. The stored colour applied above is overwritten
            // with pure red, and StrokeThickness is left as it was before the pointer left.
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = (Brush)new SolidColorBrush(Color.FromRgb(byte.MaxValue, 0, 0));
        }

        /// <summary>
        /// EU version of GK41_MouseLeave, indexed by GK41LP_EU_Number, which GK41_MouseEnter_EU
        /// sets. After that hover the stroke is white at thickness 4. A flagged key (column 5 equal
        /// to 1) therefore ends up red-filled with a white outline at 0.4 opacity, and an unflagged
        /// key shows its stored colour with no outline.
        /// </summary>
        private void GK41_MouseLeave_EU(object sender, MouseEventArgs e)
        {
            // Columns 2, 3 and 4 of the EU row give red, green and blue. For example, a row
            // holding 0, 128 and 255 yields a brush of RGB(0, 128, 255), and the opacity line then
            // dims the whole shape to 40 percent.
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].Fill = (Brush)new SolidColorBrush(Color.FromRgb((byte)Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number, 2], (byte)Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number, 3], (byte)Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number, 4]));
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].Opacity = 0.4;
            // A value of 1 keeps the hover outline and falls through to the red fill; any other
            // value removes the outline and returns early.
            if (Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number, 5] != 1)
            {
                Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].StrokeThickness = 0.0;
                return;
            }

            // Pure red replaces the stored colour only for flagged keys.
            Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number].Fill = (Brush)new SolidColorBrush(Color.FromRgb(byte.MaxValue, 0, 0));
        }

        /// <summary>
        /// JP version of the leave handler, indexed by GK41LP_JP_Number, which GK41_MouseEnter_JP
        /// sets. Unlike the US and EU versions it never paints red. A key whose column 5 is 1 keeps
        /// its stored colour and the white 4-thick hover outline, and every other key loses the
        /// outline.
        /// </summary>
        private void GK41_MouseLeave_JP(object sender, MouseEventArgs e)
        {
            // The colour comes from columns 2 to 4 of the JP row, with the same byte casts as the
            // other layouts.
            Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].Fill = (Brush)new SolidColorBrush(Color.FromRgb((byte)Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number, 2], (byte)Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number, 3], (byte)Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number, 4]));
            Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].Opacity = 0.4;
            // The comparison uses the unsigned literal 1U and is true for every value except 1, so
            // only a flag of exactly 1 keeps the outline. No early return is needed, because
            // nothing follows the branch.
            if (Class_GK41Lite.GK41LP_JP[Class_GK41Lite.GK41LP_JP_Number, 5] != 1U)
            {
                // Hides the outline for unflagged keys; the white stroke brush set on hover stays
                // assigned.
                Class_GK41Lite.GK41_RadioButtonList_JP[Class_GK41Lite.GK41LP_JP_Number].StrokeThickness = 0.0;
            }
        }
    }
}
