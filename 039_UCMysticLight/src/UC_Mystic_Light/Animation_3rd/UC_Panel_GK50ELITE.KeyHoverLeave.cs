/*
 * Highlights keyboard key shapes while the pointer is over them and restores their resting look
 * when it leaves. The enter handlers cover the EU and JP layouts, and leave handlers exist for the
 * US, EU and JP layouts. Each enter handler maps the sender Path's Name to a fixed position and
 * stores it in a shared index field on Class_GK50ELITE. It then restyles the shape at that
 * position in the layout's shape list. The leave handlers ignore the sender: they read the index
 * left by the last write and repaint that shape from the row at the same position in the layout's
 * table (GK50LP_US, GK50LP_EU or GK50LP_JP). The switch positions, the shape list and the table
 * must therefore agree, and each leave depends on the matching layout's index still naming the
 * shape that was highlighted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd;

public partial class UC_Panel_GK50ELITE : UserControl
{
    /// <summary>
    /// Runs when the pointer enters an EU key shape. The sender must be a Path, because the switch
    /// casts it directly and any other type throws InvalidCastException. Each recognised Name sets
    /// GK50LP_EU_Number to a position from 0 to 104. A Name that matches no case leaves the
    /// previous number in place, so the highlight below lands on the shape last stored rather than
    /// on the sender. The number also stays behind for GK50Elite_MouseLeave_EU, which restores that
    /// same shape.
    /// </summary>
    private void GK50Elite_MouseEnter_EU(object sender, MouseEventArgs e)
    {
        // The position comes only from the element's Name string, so renaming a shape without
        // updating its case drops it from the mapping. Positions index GK50_RadioButtonList_EU and
        // the rows of GK50LP_EU. For example, RadioButton_EU_Q gives 58 and RadioButton_EU_A gives
        // 71.
        switch (((Path)sender).Name)
        {
            // Positions 0 to 25 cover Escape, the F keys, the block from PrintScreen to PageDown
            // and the four arrows. Positions 26 to 42 cover the keypad, and 43 onward run through
            // the main block from GraveAccentAndTilde to RightCtrl.
            case "RadioButton_EU_Escape":
                Class_GK50ELITE.GK50LP_EU_Number = 0;
                break;
            case "RadioButton_EU_F1":
                Class_GK50ELITE.GK50LP_EU_Number = 1;
                break;
            case "RadioButton_EU_F2":
                Class_GK50ELITE.GK50LP_EU_Number = 2;
                break;
            case "RadioButton_EU_F3":
                Class_GK50ELITE.GK50LP_EU_Number = 3;
                break;
            case "RadioButton_EU_F4":
                Class_GK50ELITE.GK50LP_EU_Number = 4;
                break;
            case "RadioButton_EU_F5":
                Class_GK50ELITE.GK50LP_EU_Number = 5;
                break;
            case "RadioButton_EU_F6":
                Class_GK50ELITE.GK50LP_EU_Number = 6;
                break;
            case "RadioButton_EU_F7":
                Class_GK50ELITE.GK50LP_EU_Number = 7;
                break;
            case "RadioButton_EU_F8":
                Class_GK50ELITE.GK50LP_EU_Number = 8;
                break;
            case "RadioButton_EU_F9":
                Class_GK50ELITE.GK50LP_EU_Number = 9;
                break;
            case "RadioButton_EU_F10":
                Class_GK50ELITE.GK50LP_EU_Number = 10;
                break;
            case "RadioButton_EU_F11":
                Class_GK50ELITE.GK50LP_EU_Number = 11;
                break;
            case "RadioButton_EU_F12":
                Class_GK50ELITE.GK50LP_EU_Number = 12;
                break;
            case "RadioButton_EU_PrintScreen":
                Class_GK50ELITE.GK50LP_EU_Number = 13;
                break;
            case "RadioButton_EU_ScrollLock":
                Class_GK50ELITE.GK50LP_EU_Number = 14;
                break;
            case "RadioButton_EU_PauseBreak":
                Class_GK50ELITE.GK50LP_EU_Number = 15;
                break;
            case "RadioButton_EU_Insert":
                Class_GK50ELITE.GK50LP_EU_Number = 16;
                break;
            case "RadioButton_EU_Home":
                Class_GK50ELITE.GK50LP_EU_Number = 17;
                break;
            case "RadioButton_EU_PageUp":
                Class_GK50ELITE.GK50LP_EU_Number = 18;
                break;
            case "RadioButton_EU_Delete":
                Class_GK50ELITE.GK50LP_EU_Number = 19;
                break;
            case "RadioButton_EU_End":
                Class_GK50ELITE.GK50LP_EU_Number = 20;
                break;
            case "RadioButton_EU_PageDown":
                Class_GK50ELITE.GK50LP_EU_Number = 21;
                break;
            case "RadioButton_EU_UpArrow":
                Class_GK50ELITE.GK50LP_EU_Number = 22;
                break;
            case "RadioButton_EU_LeftArrow":
                Class_GK50ELITE.GK50LP_EU_Number = 23;
                break;
            case "RadioButton_EU_DownArrow":
                Class_GK50ELITE.GK50LP_EU_Number = 24;
                break;
            case "RadioButton_EU_RightArrow":
                Class_GK50ELITE.GK50LP_EU_Number = 25;
                break;
            case "RadioButton_EU_NumLock":
                Class_GK50ELITE.GK50LP_EU_Number = 26;
                break;
            case "RadioButton_EU_KeypadSlash":
                Class_GK50ELITE.GK50LP_EU_Number = 27;
                break;
            case "RadioButton_EU_KeypadAsterisk":
                Class_GK50ELITE.GK50LP_EU_Number = 28;
                break;
            case "RadioButton_EU_KeypadMinus":
                Class_GK50ELITE.GK50LP_EU_Number = 29;
                break;
            case "RadioButton_EU_Keypad7":
                Class_GK50ELITE.GK50LP_EU_Number = 30;
                break;
            case "RadioButton_EU_Keypad8":
                Class_GK50ELITE.GK50LP_EU_Number = 31;
                break;
            case "RadioButton_EU_Keypad9":
                Class_GK50ELITE.GK50LP_EU_Number = 32;
                break;
            case "RadioButton_EU_KeypadPlus":
                Class_GK50ELITE.GK50LP_EU_Number = 33;
                break;
            case "RadioButton_EU_Keypad4":
                Class_GK50ELITE.GK50LP_EU_Number = 34;
                break;
            case "RadioButton_EU_Keypad5":
                Class_GK50ELITE.GK50LP_EU_Number = 35;
                break;
            case "RadioButton_EU_Keypad6":
                Class_GK50ELITE.GK50LP_EU_Number = 36;
                break;
            case "RadioButton_EU_Keypad1":
                Class_GK50ELITE.GK50LP_EU_Number = 37;
                break;
            case "RadioButton_EU_Keypad2":
                Class_GK50ELITE.GK50LP_EU_Number = 38;
                break;
            case "RadioButton_EU_Keypad3":
                Class_GK50ELITE.GK50LP_EU_Number = 39;
                break;
            case "RadioButton_EU_Keypad0":
                Class_GK50ELITE.GK50LP_EU_Number = 40;
                break;
            case "RadioButton_EU_KeypadComma":
                Class_GK50ELITE.GK50LP_EU_Number = 41;
                break;
            case "RadioButton_EU_KeypadEnter":
                Class_GK50ELITE.GK50LP_EU_Number = 42;
                break;
            case "RadioButton_EU_GraveAccentAndTilde":
                Class_GK50ELITE.GK50LP_EU_Number = 43;
                break;
            case "RadioButton_EU_1":
                Class_GK50ELITE.GK50LP_EU_Number = 44;
                break;
            case "RadioButton_EU_2":
                Class_GK50ELITE.GK50LP_EU_Number = 45;
                break;
            case "RadioButton_EU_3":
                Class_GK50ELITE.GK50LP_EU_Number = 46;
                break;
            case "RadioButton_EU_4":
                Class_GK50ELITE.GK50LP_EU_Number = 47;
                break;
            case "RadioButton_EU_5":
                Class_GK50ELITE.GK50LP_EU_Number = 48;
                break;
            case "RadioButton_EU_6":
                Class_GK50ELITE.GK50LP_EU_Number = 49;
                break;
            case "RadioButton_EU_7":
                Class_GK50ELITE.GK50LP_EU_Number = 50;
                break;
            case "RadioButton_EU_8":
                Class_GK50ELITE.GK50LP_EU_Number = 51;
                break;
            case "RadioButton_EU_9":
                Class_GK50ELITE.GK50LP_EU_Number = 52;
                break;
            case "RadioButton_EU_0":
                Class_GK50ELITE.GK50LP_EU_Number = 53;
                break;
            case "RadioButton_EU_MinusAndUnderscore":
                Class_GK50ELITE.GK50LP_EU_Number = 54;
                break;
            case "RadioButton_EU_EqualsAndPlus":
                Class_GK50ELITE.GK50LP_EU_Number = 55;
                break;
            case "RadioButton_EU_Backspace":
                Class_GK50ELITE.GK50LP_EU_Number = 56;
                break;
            case "RadioButton_EU_Tab":
                Class_GK50ELITE.GK50LP_EU_Number = 57;
                break;
            case "RadioButton_EU_Q":
                Class_GK50ELITE.GK50LP_EU_Number = 58;
                break;
            case "RadioButton_EU_W":
                Class_GK50ELITE.GK50LP_EU_Number = 59;
                break;
            case "RadioButton_EU_E":
                Class_GK50ELITE.GK50LP_EU_Number = 60;
                break;
            case "RadioButton_EU_R":
                Class_GK50ELITE.GK50LP_EU_Number = 61;
                break;
            case "RadioButton_EU_T":
                Class_GK50ELITE.GK50LP_EU_Number = 62;
                break;
            case "RadioButton_EU_Y":
                Class_GK50ELITE.GK50LP_EU_Number = 63;
                break;
            case "RadioButton_EU_U":
                Class_GK50ELITE.GK50LP_EU_Number = 64;
                break;
            case "RadioButton_EU_I":
                Class_GK50ELITE.GK50LP_EU_Number = 65;
                break;
            case "RadioButton_EU_O":
                Class_GK50ELITE.GK50LP_EU_Number = 66;
                break;
            case "RadioButton_EU_P":
                Class_GK50ELITE.GK50LP_EU_Number = 67;
                break;
            case "RadioButton_EU_BracketLeft":
                Class_GK50ELITE.GK50LP_EU_Number = 68;
                break;
            case "RadioButton_EU_BracketRight":
                Class_GK50ELITE.GK50LP_EU_Number = 69;
                break;
            case "RadioButton_EU_CapsLock":
                Class_GK50ELITE.GK50LP_EU_Number = 70;
                break;
            case "RadioButton_EU_A":
                Class_GK50ELITE.GK50LP_EU_Number = 71;
                break;
            case "RadioButton_EU_S":
                Class_GK50ELITE.GK50LP_EU_Number = 72;
                break;
            case "RadioButton_EU_D":
                Class_GK50ELITE.GK50LP_EU_Number = 73;
                break;
            case "RadioButton_EU_F":
                Class_GK50ELITE.GK50LP_EU_Number = 74;
                break;
            case "RadioButton_EU_G":
                Class_GK50ELITE.GK50LP_EU_Number = 75;
                break;
            case "RadioButton_EU_H":
                Class_GK50ELITE.GK50LP_EU_Number = 76;
                break;
            case "RadioButton_EU_J":
                Class_GK50ELITE.GK50LP_EU_Number = 77;
                break;
            case "RadioButton_EU_K":
                Class_GK50ELITE.GK50LP_EU_Number = 78;
                break;
            case "RadioButton_EU_L":
                Class_GK50ELITE.GK50LP_EU_Number = 79;
                break;
            case "RadioButton_EU_SemicolonAndColon":
                Class_GK50ELITE.GK50LP_EU_Number = 80;
                break;
            case "RadioButton_EU_ApostropheAndDoubleQuote":
                Class_GK50ELITE.GK50LP_EU_Number = 81;
                break;
            case "RadioButton_EU_Enter":
                Class_GK50ELITE.GK50LP_EU_Number = 82;
                break;
            case "RadioButton_EU_LeftShift":
                Class_GK50ELITE.GK50LP_EU_Number = 83;
                break;
            case "RadioButton_EU_Z":
                Class_GK50ELITE.GK50LP_EU_Number = 84;
                break;
            case "RadioButton_EU_X":
                Class_GK50ELITE.GK50LP_EU_Number = 85;
                break;
            case "RadioButton_EU_C":
                Class_GK50ELITE.GK50LP_EU_Number = 86;
                break;
            case "RadioButton_EU_V":
                Class_GK50ELITE.GK50LP_EU_Number = 87;
                break;
            case "RadioButton_EU_B":
                Class_GK50ELITE.GK50LP_EU_Number = 88;
                break;
            case "RadioButton_EU_N":
                Class_GK50ELITE.GK50LP_EU_Number = 89;
                break;
            case "RadioButton_EU_M":
                Class_GK50ELITE.GK50LP_EU_Number = 90;
                break;
            case "RadioButton_EU_CommaAndLessThan":
                Class_GK50ELITE.GK50LP_EU_Number = 91;
                break;
            case "RadioButton_EU_PeriodAndBiggerThan":
                Class_GK50ELITE.GK50LP_EU_Number = 92;
                break;
            case "RadioButton_EU_SlashAndQuestionMark":
                Class_GK50ELITE.GK50LP_EU_Number = 93;
                break;
            case "RadioButton_EU_RightShift":
                Class_GK50ELITE.GK50LP_EU_Number = 94;
                break;
            case "RadioButton_EU_LeftCtrl":
                Class_GK50ELITE.GK50LP_EU_Number = 95;
                break;
            case "RadioButton_EU_LeftGui":
                Class_GK50ELITE.GK50LP_EU_Number = 96;
                break;
            case "RadioButton_EU_LeftAlt":
                Class_GK50ELITE.GK50LP_EU_Number = 97;
                break;
            case "RadioButton_EU_Space":
                Class_GK50ELITE.GK50LP_EU_Number = 98;
                break;
            case "RadioButton_EU_RightAlt":
                Class_GK50ELITE.GK50LP_EU_Number = 99;
                break;
            // From here the EU and JP numbering differ. EU has a RightGui at 100, so RightCtrl is
            // 101 and dragon is 102, while the JP handler has no RightGui and puts RightCtrl at
            // 100.
            case "RadioButton_EU_RightGui":
                Class_GK50ELITE.GK50LP_EU_Number = 100;
                break;
            case "RadioButton_EU_RightCtrl":
                Class_GK50ELITE.GK50LP_EU_Number = 101;
                break;
            case "RadioButton_EU_dragon":
                Class_GK50ELITE.GK50LP_EU_Number = 102;
                break;
            // Code45 and Code42 are the last two EU positions, 103 and 104.
            // GK50_RadioButtonList_EU and GK50LP_EU therefore need an entry at every index up to
            // 104 for these keys to highlight and restore.
            case "RadioButton_EU_Code45":
                Class_GK50ELITE.GK50LP_EU_Number = 103;
                break;
            case "RadioButton_EU_Code42":
                Class_GK50ELITE.GK50LP_EU_Number = 104;
                break;
        }

        // The hover fill is white at alpha 33 out of 255, about 13 percent. It replaces the key's
        // previous Fill brush for as long as the pointer stays, which is why the leave handler
        // rebuilds the resting colour from the GK50LP_EU table instead of reusing the old brush.
        Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].Fill = new SolidColorBrush(Color.FromArgb(33, byte.MaxValue, byte.MaxValue, byte.MaxValue));
        // A fully opaque white outline marks the hovered key. The leave handlers only change
        // thickness, so this brush remains on the shape afterwards and is what shows whenever the
        // thickness is non-zero.
        Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].Stroke = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
        // Thickness 4.0 makes the outline visible. The leave handler sets it back to 0 unless
        // column 5 of the key's table row is 1.
        Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].StrokeThickness = 4.0;
        // Full opacity while hovered; the leave handler drops it back to 0.4.
        Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].Opacity = 1.0;
    }

    /// <summary>
    /// Same steps as the EU handler, but for the JP layout and its own index GK50LP_JP_Number, with
    /// positions 0 to 107. The Path cast applies in the same way, and an unmatched Name again keeps
    /// the previously stored number.
    /// </summary>
    private void GK50Elite_MouseEnter_JP(object sender, MouseEventArgs e)
    {
        // Positions 0 to 99 match the EU numbering key for key. The two layouts diverge after
        // RightAlt, so the same key name can sit at different positions in the EU and JP lists.
        switch (((Path)sender).Name)
        {
            case "RadioButton_JP_Escape":
                Class_GK50ELITE.GK50LP_JP_Number = 0;
                break;
            case "RadioButton_JP_F1":
                Class_GK50ELITE.GK50LP_JP_Number = 1;
                break;
            case "RadioButton_JP_F2":
                Class_GK50ELITE.GK50LP_JP_Number = 2;
                break;
            case "RadioButton_JP_F3":
                Class_GK50ELITE.GK50LP_JP_Number = 3;
                break;
            case "RadioButton_JP_F4":
                Class_GK50ELITE.GK50LP_JP_Number = 4;
                break;
            case "RadioButton_JP_F5":
                Class_GK50ELITE.GK50LP_JP_Number = 5;
                break;
            case "RadioButton_JP_F6":
                Class_GK50ELITE.GK50LP_JP_Number = 6;
                break;
            case "RadioButton_JP_F7":
                Class_GK50ELITE.GK50LP_JP_Number = 7;
                break;
            case "RadioButton_JP_F8":
                Class_GK50ELITE.GK50LP_JP_Number = 8;
                break;
            case "RadioButton_JP_F9":
                Class_GK50ELITE.GK50LP_JP_Number = 9;
                break;
            case "RadioButton_JP_F10":
                Class_GK50ELITE.GK50LP_JP_Number = 10;
                break;
            case "RadioButton_JP_F11":
                Class_GK50ELITE.GK50LP_JP_Number = 11;
                break;
            case "RadioButton_JP_F12":
                Class_GK50ELITE.GK50LP_JP_Number = 12;
                break;
            case "RadioButton_JP_PrintScreen":
                Class_GK50ELITE.GK50LP_JP_Number = 13;
                break;
            case "RadioButton_JP_ScrollLock":
                Class_GK50ELITE.GK50LP_JP_Number = 14;
                break;
            case "RadioButton_JP_PauseBreak":
                Class_GK50ELITE.GK50LP_JP_Number = 15;
                break;
            case "RadioButton_JP_Insert":
                Class_GK50ELITE.GK50LP_JP_Number = 16;
                break;
            case "RadioButton_JP_Home":
                Class_GK50ELITE.GK50LP_JP_Number = 17;
                break;
            case "RadioButton_JP_PageUp":
                Class_GK50ELITE.GK50LP_JP_Number = 18;
                break;
            case "RadioButton_JP_Delete":
                Class_GK50ELITE.GK50LP_JP_Number = 19;
                break;
            case "RadioButton_JP_End":
                Class_GK50ELITE.GK50LP_JP_Number = 20;
                break;
            case "RadioButton_JP_PageDown":
                Class_GK50ELITE.GK50LP_JP_Number = 21;
                break;
            case "RadioButton_JP_UpArrow":
                Class_GK50ELITE.GK50LP_JP_Number = 22;
                break;
            case "RadioButton_JP_LeftArrow":
                Class_GK50ELITE.GK50LP_JP_Number = 23;
                break;
            case "RadioButton_JP_DownArrow":
                Class_GK50ELITE.GK50LP_JP_Number = 24;
                break;
            case "RadioButton_JP_RightArrow":
                Class_GK50ELITE.GK50LP_JP_Number = 25;
                break;
            case "RadioButton_JP_NumLock":
                Class_GK50ELITE.GK50LP_JP_Number = 26;
                break;
            case "RadioButton_JP_KeypadSlash":
                Class_GK50ELITE.GK50LP_JP_Number = 27;
                break;
            case "RadioButton_JP_KeypadAsterisk":
                Class_GK50ELITE.GK50LP_JP_Number = 28;
                break;
            case "RadioButton_JP_KeypadMinus":
                Class_GK50ELITE.GK50LP_JP_Number = 29;
                break;
            case "RadioButton_JP_Keypad7":
                Class_GK50ELITE.GK50LP_JP_Number = 30;
                break;
            case "RadioButton_JP_Keypad8":
                Class_GK50ELITE.GK50LP_JP_Number = 31;
                break;
            case "RadioButton_JP_Keypad9":
                Class_GK50ELITE.GK50LP_JP_Number = 32;
                break;
            case "RadioButton_JP_KeypadPlus":
                Class_GK50ELITE.GK50LP_JP_Number = 33;
                break;
            case "RadioButton_JP_Keypad4":
                Class_GK50ELITE.GK50LP_JP_Number = 34;
                break;
            case "RadioButton_JP_Keypad5":
                Class_GK50ELITE.GK50LP_JP_Number = 35;
                break;
            case "RadioButton_JP_Keypad6":
                Class_GK50ELITE.GK50LP_JP_Number = 36;
                break;
            case "RadioButton_JP_Keypad1":
                Class_GK50ELITE.GK50LP_JP_Number = 37;
                break;
            case "RadioButton_JP_Keypad2":
                Class_GK50ELITE.GK50LP_JP_Number = 38;
                break;
            case "RadioButton_JP_Keypad3":
                Class_GK50ELITE.GK50LP_JP_Number = 39;
                break;
            case "RadioButton_JP_Keypad0":
                Class_GK50ELITE.GK50LP_JP_Number = 40;
                break;
            case "RadioButton_JP_KeypadComma":
                Class_GK50ELITE.GK50LP_JP_Number = 41;
                break;
            case "RadioButton_JP_KeypadEnter":
                Class_GK50ELITE.GK50LP_JP_Number = 42;
                break;
            case "RadioButton_JP_GraveAccentAndTilde":
                Class_GK50ELITE.GK50LP_JP_Number = 43;
                break;
            case "RadioButton_JP_1":
                Class_GK50ELITE.GK50LP_JP_Number = 44;
                break;
            case "RadioButton_JP_2":
                Class_GK50ELITE.GK50LP_JP_Number = 45;
                break;
            case "RadioButton_JP_3":
                Class_GK50ELITE.GK50LP_JP_Number = 46;
                break;
            case "RadioButton_JP_4":
                Class_GK50ELITE.GK50LP_JP_Number = 47;
                break;
            case "RadioButton_JP_5":
                Class_GK50ELITE.GK50LP_JP_Number = 48;
                break;
            case "RadioButton_JP_6":
                Class_GK50ELITE.GK50LP_JP_Number = 49;
                break;
            case "RadioButton_JP_7":
                Class_GK50ELITE.GK50LP_JP_Number = 50;
                break;
            case "RadioButton_JP_8":
                Class_GK50ELITE.GK50LP_JP_Number = 51;
                break;
            case "RadioButton_JP_9":
                Class_GK50ELITE.GK50LP_JP_Number = 52;
                break;
            case "RadioButton_JP_0":
                Class_GK50ELITE.GK50LP_JP_Number = 53;
                break;
            case "RadioButton_JP_MinusAndUnderscore":
                Class_GK50ELITE.GK50LP_JP_Number = 54;
                break;
            case "RadioButton_JP_EqualsAndPlus":
                Class_GK50ELITE.GK50LP_JP_Number = 55;
                break;
            case "RadioButton_JP_Backspace":
                Class_GK50ELITE.GK50LP_JP_Number = 56;
                break;
            case "RadioButton_JP_Tab":
                Class_GK50ELITE.GK50LP_JP_Number = 57;
                break;
            case "RadioButton_JP_Q":
                Class_GK50ELITE.GK50LP_JP_Number = 58;
                break;
            case "RadioButton_JP_W":
                Class_GK50ELITE.GK50LP_JP_Number = 59;
                break;
            case "RadioButton_JP_E":
                Class_GK50ELITE.GK50LP_JP_Number = 60;
                break;
            case "RadioButton_JP_R":
                Class_GK50ELITE.GK50LP_JP_Number = 61;
                break;
            case "RadioButton_JP_T":
                Class_GK50ELITE.GK50LP_JP_Number = 62;
                break;
            case "RadioButton_JP_Y":
                Class_GK50ELITE.GK50LP_JP_Number = 63;
                break;
            case "RadioButton_JP_U":
                Class_GK50ELITE.GK50LP_JP_Number = 64;
                break;
            case "RadioButton_JP_I":
                Class_GK50ELITE.GK50LP_JP_Number = 65;
                break;
            case "RadioButton_JP_O":
                Class_GK50ELITE.GK50LP_JP_Number = 66;
                break;
            case "RadioButton_JP_P":
                Class_GK50ELITE.GK50LP_JP_Number = 67;
                break;
            case "RadioButton_JP_BracketLeft":
                Class_GK50ELITE.GK50LP_JP_Number = 68;
                break;
            case "RadioButton_JP_BracketRight":
                Class_GK50ELITE.GK50LP_JP_Number = 69;
                break;
            case "RadioButton_JP_CapsLock":
                Class_GK50ELITE.GK50LP_JP_Number = 70;
                break;
            case "RadioButton_JP_A":
                Class_GK50ELITE.GK50LP_JP_Number = 71;
                break;
            case "RadioButton_JP_S":
                Class_GK50ELITE.GK50LP_JP_Number = 72;
                break;
            case "RadioButton_JP_D":
                Class_GK50ELITE.GK50LP_JP_Number = 73;
                break;
            case "RadioButton_JP_F":
                Class_GK50ELITE.GK50LP_JP_Number = 74;
                break;
            case "RadioButton_JP_G":
                Class_GK50ELITE.GK50LP_JP_Number = 75;
                break;
            case "RadioButton_JP_H":
                Class_GK50ELITE.GK50LP_JP_Number = 76;
                break;
            case "RadioButton_JP_J":
                Class_GK50ELITE.GK50LP_JP_Number = 77;
                break;
            case "RadioButton_JP_K":
                Class_GK50ELITE.GK50LP_JP_Number = 78;
                break;
            case "RadioButton_JP_L":
                Class_GK50ELITE.GK50LP_JP_Number = 79;
                break;
            case "RadioButton_JP_SemicolonAndColon":
                Class_GK50ELITE.GK50LP_JP_Number = 80;
                break;
            case "RadioButton_JP_ApostropheAndDoubleQuote":
                Class_GK50ELITE.GK50LP_JP_Number = 81;
                break;
            case "RadioButton_JP_Enter":
                Class_GK50ELITE.GK50LP_JP_Number = 82;
                break;
            case "RadioButton_JP_LeftShift":
                Class_GK50ELITE.GK50LP_JP_Number = 83;
                break;
            case "RadioButton_JP_Z":
                Class_GK50ELITE.GK50LP_JP_Number = 84;
                break;
            case "RadioButton_JP_X":
                Class_GK50ELITE.GK50LP_JP_Number = 85;
                break;
            case "RadioButton_JP_C":
                Class_GK50ELITE.GK50LP_JP_Number = 86;
                break;
            case "RadioButton_JP_V":
                Class_GK50ELITE.GK50LP_JP_Number = 87;
                break;
            case "RadioButton_JP_B":
                Class_GK50ELITE.GK50LP_JP_Number = 88;
                break;
            case "RadioButton_JP_N":
                Class_GK50ELITE.GK50LP_JP_Number = 89;
                break;
            case "RadioButton_JP_M":
                Class_GK50ELITE.GK50LP_JP_Number = 90;
                break;
            case "RadioButton_JP_CommaAndLessThan":
                Class_GK50ELITE.GK50LP_JP_Number = 91;
                break;
            case "RadioButton_JP_PeriodAndBiggerThan":
                Class_GK50ELITE.GK50LP_JP_Number = 92;
                break;
            case "RadioButton_JP_SlashAndQuestionMark":
                Class_GK50ELITE.GK50LP_JP_Number = 93;
                break;
            case "RadioButton_JP_RightShift":
                Class_GK50ELITE.GK50LP_JP_Number = 94;
                break;
            case "RadioButton_JP_LeftCtrl":
                Class_GK50ELITE.GK50LP_JP_Number = 95;
                break;
            case "RadioButton_JP_LeftGui":
                Class_GK50ELITE.GK50LP_JP_Number = 96;
                break;
            case "RadioButton_JP_LeftAlt":
                Class_GK50ELITE.GK50LP_JP_Number = 97;
                break;
            case "RadioButton_JP_Space":
                Class_GK50ELITE.GK50LP_JP_Number = 98;
                break;
            case "RadioButton_JP_RightAlt":
                Class_GK50ELITE.GK50LP_JP_Number = 99;
                break;
            // This layout has no RightGui, so RightCtrl takes 100, one lower than in the EU
            // handler, and dragon takes 101.
            case "RadioButton_JP_RightCtrl":
                Class_GK50ELITE.GK50LP_JP_Number = 100;
                break;
            case "RadioButton_JP_dragon":
                Class_GK50ELITE.GK50LP_JP_Number = 101;
                break;
            // JP1 to JP6 occupy 102 to 107, so GK50_RadioButtonList_JP and GK50LP_JP need entries
            // up to index 107.
            case "RadioButton_JP_JP1":
                Class_GK50ELITE.GK50LP_JP_Number = 102;
                break;
            case "RadioButton_JP_JP2":
                Class_GK50ELITE.GK50LP_JP_Number = 103;
                break;
            case "RadioButton_JP_JP3":
                Class_GK50ELITE.GK50LP_JP_Number = 104;
                break;
            case "RadioButton_JP_JP4":
                Class_GK50ELITE.GK50LP_JP_Number = 105;
                break;
            case "RadioButton_JP_JP5":
                Class_GK50ELITE.GK50LP_JP_Number = 106;
                break;
            case "RadioButton_JP_JP6":
                Class_GK50ELITE.GK50LP_JP_Number = 107;
                break;
        }

        // Same hover style as the EU handler: faint white fill, opaque white 4.0 outline and full
        // opacity. It is applied to the JP shape at the stored JP position.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].Fill = new SolidColorBrush(Color.FromArgb(33, byte.MaxValue, byte.MaxValue, byte.MaxValue));
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].Stroke = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].StrokeThickness = 4.0;
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].Opacity = 1.0;
    }

    /// <summary>
    /// Restores the US key at GK50LP_US_Number when the pointer leaves. Like the other leave
    /// handlers, it does not read the sender and works only from the stored index. It therefore
    /// repaints whichever shape that number names when the event fires.
    /// </summary>
    private void GK50Elite_MouseLeave(object sender, MouseEventArgs e)
    {
        // Columns 2, 3 and 4 of the key's GK50LP_US row supply red, green and blue. Each is cast
        // to byte, so the stored values are expected to lie between 0 and 255. FromRgb builds an
        // opaque colour: a row holding 255, 0, 0 in those columns repaints the key solid red.
        Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number, 2], (byte)Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number, 3], (byte)Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number, 4]));
        // The resting colour is seen through an element opacity of 0.4, so the key looks dimmed
        // compared with the 1.0 set on hover. In the red example, the key shows red at 40 percent
        // over whatever lies behind it.
        Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].Opacity = 0.4;
        // Column 5 equal to 1 keeps the outline, leaving the current thickness as it is, such as
        // the 4.0 set on hover. Any other value, including 0, hides the outline.
        if (Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number, 5] != 1)
        {
            // Only the thickness is cleared. The Stroke brush stays on the shape, so setting a
            // non-zero thickness later shows the same outline colour again.
            Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number].StrokeThickness = 0.0;
        }
    }

    /// <summary>
    /// EU leave handler. It repaints the shape at GK50LP_EU_Number, the position most recently
    /// stored, which undoes the EU enter handler's hover fill and opacity on that shape.
    /// </summary>
    private void GK50Elite_MouseLeave_EU(object sender, MouseEventArgs e)
    {
        // Rebuilds the resting fill from columns 2 to 4 of row GK50LP_EU_Number. For the Q key
        // that is row 58, the same index whose shape the enter handler highlighted.
        Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number, 2], (byte)Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number, 3], (byte)Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number, 4]));
        Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].Opacity = 0.4;
        // When column 5 is 1, the white 4.0 outline from the hover remains visible after the
        // pointer leaves. Otherwise the outline drops to zero thickness.
        if (Class_GK50ELITE.GK50LP_EU[Class_GK50ELITE.GK50LP_EU_Number, 5] != 1)
        {
            Class_GK50ELITE.GK50_RadioButtonList_EU[Class_GK50ELITE.GK50LP_EU_Number].StrokeThickness = 0.0;
        }
    }

    /// <summary>
    /// JP leave handler, using GK50LP_JP_Number and the GK50LP_JP table. A JP shape is repainted
    /// from the JP row at its JP position, which can differ from the EU position for keys after
    /// RightAlt.
    /// </summary>
    private void GK50Elite_MouseLeave_JP(object sender, MouseEventArgs e)
    {
        // The columns are laid out as in the US and EU tables: 2, 3 and 4 are red, green and blue,
        // each cast to byte, and the key is then shown at opacity 0.4.
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number, 2], (byte)Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number, 3], (byte)Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number, 4]));
        Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].Opacity = 0.4;
        // Column 5 set to 1 leaves the hover outline in place; any other value sets it to zero
        // thickness.
        if (Class_GK50ELITE.GK50LP_JP[Class_GK50ELITE.GK50LP_JP_Number, 5] != 1)
        {
            Class_GK50ELITE.GK50_RadioButtonList_JP[Class_GK50ELITE.GK50LP_JP_Number].StrokeThickness = 0.0;
        }
    }
}
