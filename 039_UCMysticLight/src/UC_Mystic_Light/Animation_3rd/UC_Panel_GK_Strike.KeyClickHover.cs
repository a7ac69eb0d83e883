/*
 * Turns mouse input on the GK Strike panel's key shapes into per-key lighting state. A left click
 * on a JP-layout key shape takes the shape's Path name, converts it to a fixed row index, and
 * toggles that row between painted with the colour palette's current RGB and cleared. The click
 * updates the shape in GK_Strike_RadioButtonList_JP and the row in GK_Strike_JP together. When the
 * mouse enters a US-layout key shape, its name is converted the same way and the matching shape in
 * GK_Strike_RadioButtonList_US is restyled as highlighted. The selected indices are held in
 * Class_GK_Strike, so each switch must write the index before the later steps read it. Each
 * name-to-index list must keep the same order as the shape list and table rows it indexes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Management;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK_Strike : UserControl
    {
        #region EFFECT --- GK Strike

        /// <summary>
        /// Toggles one JP-layout key between painted and cleared. It reads the sender's Name and
        /// sets GK_Strike_JP_Number_Checked from it. It then tests columns 2 to 4 of that key's row
        /// in GK_Strike_JP: any nonzero channel means the key is painted and gets cleared, and all
        /// zeros means it gets painted with the palette's current colour. Both outcomes set the
        /// Path's look and the table row in the same call, which keeps the shape and the stored row
        /// in step.
        /// </summary>
        private void GK_Strike_MouseDown_JP(object sender, MouseButtonEventArgs e)
        {
            // Only a left button that has just gone down does anything here. Right or middle
            // clicks, and any event whose ButtonState is not Pressed, fall through with no change
            // to the index, the table or the shapes.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // The handler is meant to be hooked only to Path elements, because Name is read
                // directly from the result of an as-cast, which is null for any other sender. The
                // shape's name, not its position in the visual tree, decides which row the click
                // works on.
                switch ((sender as Path).Name)
                {
                    // Escape is row 0 and the function row follows in order, so F1 through F12
                    // land on rows 1 to 12. These rows match the US list in the hover handler, but
                    // the two layouts differ further down.
                    case "RadioButton_JP_Escape":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 0;
                        break;
                    case "RadioButton_JP_F1":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 1;
                        break;
                    case "RadioButton_JP_F2":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 2;
                        break;
                    case "RadioButton_JP_F3":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 3;
                        break;
                    case "RadioButton_JP_F4":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 4;
                        break;
                    case "RadioButton_JP_F5":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 5;
                        break;
                    case "RadioButton_JP_F6":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 6;
                        break;
                    case "RadioButton_JP_F7":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 7;
                        break;
                    case "RadioButton_JP_F8":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 8;
                        break;
                    case "RadioButton_JP_F9":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 9;
                        break;
                    case "RadioButton_JP_F10":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 10;
                        break;
                    case "RadioButton_JP_F11":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 11;
                        break;
                    case "RadioButton_JP_F12":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 12;
                        break;
                    // Print Screen, Scroll Lock and Pause Break continue at 13 to 15, followed by
                    // the navigation block from Insert (16) to Page Down (21) and the four arrows
                    // (22 to 25).
                    case "RadioButton_JP_PrintScreen":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 13;
                        break;
                    case "RadioButton_JP_ScrollLock":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 14;
                        break;
                    case "RadioButton_JP_PauseBreak":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 15;
                        break;
                    case "RadioButton_JP_Insert":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 16;
                        break;
                    case "RadioButton_JP_Home":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 17;
                        break;
                    case "RadioButton_JP_PageUp":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 18;
                        break;
                    case "RadioButton_JP_Delete":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 19;
                        break;
                    case "RadioButton_JP_End":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 20;
                        break;
                    case "RadioButton_JP_PageDown":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 21;
                        break;
                    case "RadioButton_JP_UpArrow":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 22;
                        break;
                    case "RadioButton_JP_LeftArrow":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 23;
                        break;
                    case "RadioButton_JP_DownArrow":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 24;
                        break;
                    case "RadioButton_JP_RightArrow":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 25;
                        break;
                    // The keypad block runs from NumLock at row 26 to KeypadEnter at row 42, with
                    // the same indices as the US list.
                    case "RadioButton_JP_NumLock":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 26;
                        break;
                    case "RadioButton_JP_KeypadSlash":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 27;
                        break;
                    case "RadioButton_JP_KeypadAsterisk":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 28;
                        break;
                    case "RadioButton_JP_KeypadMinus":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 29;
                        break;
                    case "RadioButton_JP_Keypad7":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 30;
                        break;
                    case "RadioButton_JP_Keypad8":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 31;
                        break;
                    case "RadioButton_JP_Keypad9":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 32;
                        break;
                    case "RadioButton_JP_KeypadPlus":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 33;
                        break;
                    case "RadioButton_JP_Keypad4":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 34;
                        break;
                    case "RadioButton_JP_Keypad5":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 35;
                        break;
                    case "RadioButton_JP_Keypad6":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 36;
                        break;
                    case "RadioButton_JP_Keypad1":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 37;
                        break;
                    case "RadioButton_JP_Keypad2":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 38;
                        break;
                    case "RadioButton_JP_Keypad3":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 39;
                        break;
                    case "RadioButton_JP_Keypad0":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 40;
                        break;
                    case "RadioButton_JP_KeypadComma":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 41;
                        break;
                    case "RadioButton_JP_KeypadEnter":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 42;
                        break;
                    // The main block starts at row 43 with GraveAccentAndTilde, and the digits 1
                    // through 0 take rows 44 to 53.
                    case "RadioButton_JP_GraveAccentAndTilde":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 43;
                        break;
                    case "RadioButton_JP_1":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 44;
                        break;
                    case "RadioButton_JP_2":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 45;
                        break;
                    case "RadioButton_JP_3":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 46;
                        break;
                    case "RadioButton_JP_4":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 47;
                        break;
                    case "RadioButton_JP_5":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 48;
                        break;
                    case "RadioButton_JP_6":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 49;
                        break;
                    case "RadioButton_JP_7":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 50;
                        break;
                    case "RadioButton_JP_8":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 51;
                        break;
                    case "RadioButton_JP_9":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 52;
                        break;
                    case "RadioButton_JP_0":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 53;
                        break;
                    case "RadioButton_JP_MinusAndUnderscore":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 54;
                        break;
                    case "RadioButton_JP_EqualsAndPlus":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 55;
                        break;
                    case "RadioButton_JP_Backspace":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 56;
                        break;
                    case "RadioButton_JP_Tab":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 57;
                        break;
                    case "RadioButton_JP_Q":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 58;
                        break;
                    case "RadioButton_JP_W":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 59;
                        break;
                    case "RadioButton_JP_E":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 60;
                        break;
                    case "RadioButton_JP_R":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 61;
                        break;
                    case "RadioButton_JP_T":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 62;
                        break;
                    case "RadioButton_JP_Y":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 63;
                        break;
                    case "RadioButton_JP_U":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 64;
                        break;
                    case "RadioButton_JP_I":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 65;
                        break;
                    case "RadioButton_JP_O":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 66;
                        break;
                    case "RadioButton_JP_P":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 67;
                        break;
                    case "RadioButton_JP_BracketLeft":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 68;
                        break;
                    case "RadioButton_JP_BracketRight":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 69;
                        break;
                    // This list has no Backslash case, so CapsLock is row 70 here but 71 in the US
                    // list, and every later key sits one row lower than its US counterpart. For
                    // example, A is row 71 here and 72 in the hover handler. An index from one
                    // list therefore cannot be used with the other list's shapes or table.
                    case "RadioButton_JP_CapsLock":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 70;
                        break;
                    case "RadioButton_JP_A":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 71;
                        break;
                    case "RadioButton_JP_S":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 72;
                        break;
                    case "RadioButton_JP_D":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 73;
                        break;
                    case "RadioButton_JP_F":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 74;
                        break;
                    case "RadioButton_JP_G":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 75;
                        break;
                    case "RadioButton_JP_H":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 76;
                        break;
                    case "RadioButton_JP_J":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 77;
                        break;
                    case "RadioButton_JP_K":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 78;
                        break;
                    case "RadioButton_JP_L":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 79;
                        break;
                    case "RadioButton_JP_SemicolonAndColon":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 80;
                        break;
                    case "RadioButton_JP_ApostropheAndDoubleQuote":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 81;
                        break;
                    case "RadioButton_JP_Enter":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 82;
                        break;
                    case "RadioButton_JP_LeftShift":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 83;
                        break;
                    case "RadioButton_JP_Z":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 84;
                        break;
                    case "RadioButton_JP_X":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 85;
                        break;
                    case "RadioButton_JP_C":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 86;
                        break;
                    case "RadioButton_JP_V":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 87;
                        break;
                    case "RadioButton_JP_B":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 88;
                        break;
                    case "RadioButton_JP_N":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 89;
                        break;
                    case "RadioButton_JP_M":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 90;
                        break;
                    case "RadioButton_JP_CommaAndLessThan":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 91;
                        break;
                    case "RadioButton_JP_PeriodAndBiggerThan":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 92;
                        break;
                    case "RadioButton_JP_SlashAndQuestionMark":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 93;
                        break;
                    case "RadioButton_JP_RightShift":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 94;
                        break;
                    case "RadioButton_JP_LeftCtrl":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 95;
                        break;
                    case "RadioButton_JP_LeftGui":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 96;
                        break;
                    case "RadioButton_JP_LeftAlt":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 97;
                        break;
                    case "RadioButton_JP_Space":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 98;
                        break;
                    // Space follows LeftAlt directly at 98 and there is no RightAlt case, so from
                    // RightGui on the offset against the US list grows to two: RightGui is 99 here
                    // and 101 in the US list.
                    case "RadioButton_JP_RightGui":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 99;
                        break;
                    case "RadioButton_JP_RightCtrl":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 100;
                        break;
                    // Rows 101 to 107 belong to keys only this list has, dragon and JP1 to JP6.
                    // They take the place of the single MM entry the US list has at 103.
                    case "RadioButton_JP_dragon":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 101;
                        break;
                    case "RadioButton_JP_JP1":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 102;
                        break;
                    case "RadioButton_JP_JP2":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 103;
                        break;
                    case "RadioButton_JP_JP3":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 104;
                        break;
                    case "RadioButton_JP_JP4":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 105;
                        break;
                    case "RadioButton_JP_JP5":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 106;
                        break;
                    case "RadioButton_JP_JP6":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 107;
                        break;
                    // The last four names, back, wheel, pause and next, take rows 108 to 111. That
                    // gives this layout 112 named rows (0 to 111) against 108 in the US list,
                    // where the same four names sit at 104 to 107.
                    case "RadioButton_JP_back":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 108;
                        break;
                    case "RadioButton_JP_wheel":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 109;
                        break;
                    case "RadioButton_JP_pause":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 110;
                        break;
                    case "RadioButton_JP_next":
                        Class_GK_Strike.GK_Strike_JP_Number_Checked = 111;
                        break;
                    // An unmatched name leaves GK_Strike_JP_Number_Checked at whatever value was
                    // last written to it. The toggle below then runs against that earlier row, not
                    // against the shape that raised the event.
                    default:
                        break;
                }

                // Columns 2, 3 and 4 of the row hold the stored red, green and blue, as the paint
                // branch below writes them, and the key counts as painted when any one of them is
                // nonzero. A key painted pure black (0, 0, 0) therefore reads as unpainted, so
                // clicking it again paints it once more instead of clearing it.
                if 
                (
                    Class_GK_Strike.GK_Strike_JP
                    [
                        Class_GK_Strike.GK_Strike_JP_Number_Checked, 2
                    ] != 0
                    ||
                    Class_GK_Strike.GK_Strike_JP
                    [
                        Class_GK_Strike.GK_Strike_JP_Number_Checked, 3
                    ] != 0
                    ||
                    Class_GK_Strike.GK_Strike_JP
                    [
                        Class_GK_Strike.GK_Strike_JP_Number_Checked, 4
                    ] != 0
                )
                {
                    // Clear branch: the shape gets an opaque black fill through a new
                    // SolidColorBrush. This matches the all-zero colour columns written a few
                    // lines below.
                    Class_GK_Strike.GK_Strike_RadioButtonList_JP
                    [
                         Class_GK_Strike.GK_Strike_JP_Number_Checked
                    ].Fill =
                        new SolidColorBrush
                        (
                            Color.FromRgb(0, 0, 0)
                        );

                    // A stroke thickness of zero hides the outline, which removes the four-unit
                    // border the paint branch gives a painted key.
                    Class_GK_Strike.GK_Strike_RadioButtonList_JP
                    [
                        Class_GK_Strike.GK_Strike_JP_Number_Checked
                    ].StrokeThickness = 0;

                    // Opacity is 0.4 in both branches of this handler, so after any click the
                    // shape is drawn at the same partial opacity. Only the fill and the outline
                    // tell painted from cleared, and only the hover handler sets opacity to 1, on
                    // US shapes.
                    Class_GK_Strike.GK_Strike_RadioButtonList_JP
                    [
                        Class_GK_Strike.GK_Strike_JP_Number_Checked
                    ].Opacity = 0.4;

                    // Column 0 is set to 1 whether the key is cleared or painted, so after any
                    // left click on a key its column 0 reads 1. Column 1 is never written in this
                    // file.
                    Class_GK_Strike.GK_Strike_JP
                    [
                         Class_GK_Strike.GK_Strike_JP_Number_Checked, 0
                    ] = 1;

                    // Zeroing all three colour columns makes the next click on this key take the
                    // paint branch, because the test above looks only at columns 2 to 4.
                    Class_GK_Strike.GK_Strike_JP
                    [
                         Class_GK_Strike.GK_Strike_JP_Number_Checked, 2
                    ] = 0;

                    Class_GK_Strike.GK_Strike_JP
                    [
                         Class_GK_Strike.GK_Strike_JP_Number_Checked, 3
                    ] = 0;

                    Class_GK_Strike.GK_Strike_JP
                    [
                         Class_GK_Strike.GK_Strike_JP_Number_Checked, 4
                    ] = 0;

                    // Column 5 is set to 0 here and to 1 in the paint branch, so it follows the
                    // painted state alongside the colour columns. Unlike them, it stays 1 even
                    // when the painted colour is black.
                    Class_GK_Strike.GK_Strike_JP
                    [
                         Class_GK_Strike.GK_Strike_JP_Number_Checked, 5
                    ] = 0;

                    // The early return keeps a cleared key from falling into the paint code below.
                    // Without it, the same click would repaint the key and undo the clear.
                    return;
                }

                // Paint branch, reached only when columns 2 to 4 are all zero. The fill takes the
                // palette's current channels 0, 1 and 2 as red, green and blue. Color.FromRgb
                // takes bytes, so each channel is in the range 0 to 255 and the fill is fully
                // opaque. For example, with the palette at (255, 128, 0), clicking
                // RadioButton_JP_Q fills the shape at row 58 orange.
                Class_GK_Strike.GK_Strike_RadioButtonList_JP
                [
                     Class_GK_Strike.GK_Strike_JP_Number_Checked
                ].Fill =
                    new SolidColorBrush
                    (
                        Color.FromRgb
                        (
                            MainData.main_window.ColorPalette.GetCurrentRGB[0],
                            MainData.main_window.ColorPalette.GetCurrentRGB[1],
                            MainData.main_window.ColorPalette.GetCurrentRGB[2]
                        )
                    );

                // A four-unit outline marks the key as painted. The outline's brush is not
                // assigned in this handler, so the border is drawn in whatever Stroke the shape
                // already has.
                Class_GK_Strike.GK_Strike_RadioButtonList_JP
                [
                     Class_GK_Strike.GK_Strike_JP_Number_Checked
                ].StrokeThickness = 4;

                Class_GK_Strike.GK_Strike_RadioButtonList_JP
                [
                     Class_GK_Strike.GK_Strike_JP_Number_Checked
                ].Opacity = 0.4;

                // As in the clear branch, column 0 becomes 1 on every click.
                Class_GK_Strike.GK_Strike_JP
                [
                     Class_GK_Strike.GK_Strike_JP_Number_Checked, 0
                ] = 1;

                // The same three channels that went into the fill are stored in columns 2 to 4, so
                // the table row and the shape agree. Continuing the example, row 58 now holds 255,
                // 128 and 0, and the nonzero red makes the next click on Q take the clear branch.
                Class_GK_Strike.GK_Strike_JP
                [
                     Class_GK_Strike.GK_Strike_JP_Number_Checked, 2
                ] = MainData.main_window.ColorPalette.GetCurrentRGB[0];

                Class_GK_Strike.GK_Strike_JP
                [
                    Class_GK_Strike.GK_Strike_JP_Number_Checked, 3
                ] = MainData.main_window.ColorPalette.GetCurrentRGB[1];

                Class_GK_Strike.GK_Strike_JP
                [
                    Class_GK_Strike.GK_Strike_JP_Number_Checked, 4
                ] = MainData.main_window.ColorPalette.GetCurrentRGB[2];

                // Setting column 5 to 1 marks the row as painted even when the stored channels are
                // all zero, the one case the test on columns 2 to 4 cannot detect.
                Class_GK_Strike.GK_Strike_JP
                [
                    Class_GK_Strike.GK_Strike_JP_Number_Checked, 5
                ] = 1;

                return;
            }
        }

        /// <summary>
        /// Highlights a US-layout key shape when the mouse enters it. The sender's Name selects
        /// GK_Strike_US_Number, then the shape at that index in GK_Strike_RadioButtonList_US gets a
        /// faint white fill, a white four-unit outline and full opacity. Unlike the click handler,
        /// it has no button test, reads nothing from the palette and writes no colour table, so it
        /// changes only the shape's look and the shared hover index.
        /// </summary>
        private void GK_Strike_MouseEnter(object sender, MouseEventArgs e)
        {
            // As in the click handler, the sender must be a Path, because Name is read directly
            // from an as-cast. Only US names, without the JP part, are matched here, so a JP shape
            // hooked to this handler would fall to the default branch.
            switch ((sender as Path).Name)
            {
                // Rows 0 to 69 line up with the JP list name for name, from Escape through
                // BracketRight, so up to that point the same key has the same index in both
                // layouts.
                case "RadioButton_Escape":
                    Class_GK_Strike.GK_Strike_US_Number = 0;
                    break;
                case "RadioButton_F1":
                    Class_GK_Strike.GK_Strike_US_Number = 1;
                    break;
                case "RadioButton_F2":
                    Class_GK_Strike.GK_Strike_US_Number = 2;
                    break;
                case "RadioButton_F3":
                    Class_GK_Strike.GK_Strike_US_Number = 3;
                    break;
                case "RadioButton_F4":
                    Class_GK_Strike.GK_Strike_US_Number = 4;
                    break;
                case "RadioButton_F5":
                    Class_GK_Strike.GK_Strike_US_Number = 5;
                    break;
                case "RadioButton_F6":
                    Class_GK_Strike.GK_Strike_US_Number = 6;
                    break;
                case "RadioButton_F7":
                    Class_GK_Strike.GK_Strike_US_Number = 7;
                    break;
                case "RadioButton_F8":
                    Class_GK_Strike.GK_Strike_US_Number = 8;
                    break;
                case "RadioButton_F9":
                    Class_GK_Strike.GK_Strike_US_Number = 9;
                    break;
                case "RadioButton_F10":
                    Class_GK_Strike.GK_Strike_US_Number = 10;
                    break;
                case "RadioButton_F11":
                    Class_GK_Strike.GK_Strike_US_Number = 11;
                    break;
                case "RadioButton_F12":
                    Class_GK_Strike.GK_Strike_US_Number = 12;
                    break;
                case "RadioButton_PrintScreen":
                    Class_GK_Strike.GK_Strike_US_Number = 13;
                    break;
                case "RadioButton_ScrollLock":
                    Class_GK_Strike.GK_Strike_US_Number = 14;
                    break;
                case "RadioButton_PauseBreak":
                    Class_GK_Strike.GK_Strike_US_Number = 15;
                    break;
                case "RadioButton_Insert":
                    Class_GK_Strike.GK_Strike_US_Number = 16;
                    break;
                case "RadioButton_Home":
                    Class_GK_Strike.GK_Strike_US_Number = 17;
                    break;
                case "RadioButton_PageUp":
                    Class_GK_Strike.GK_Strike_US_Number = 18;
                    break;
                case "RadioButton_Delete":
                    Class_GK_Strike.GK_Strike_US_Number = 19;
                    break;
                case "RadioButton_End":
                    Class_GK_Strike.GK_Strike_US_Number = 20;
                    break;
                case "RadioButton_PageDown":
                    Class_GK_Strike.GK_Strike_US_Number = 21;
                    break;
                case "RadioButton_UpArrow":
                    Class_GK_Strike.GK_Strike_US_Number = 22;
                    break;
                case "RadioButton_LeftArrow":
                    Class_GK_Strike.GK_Strike_US_Number = 23;
                    break;
                case "RadioButton_DownArrow":
                    Class_GK_Strike.GK_Strike_US_Number = 24;
                    break;
                case "RadioButton_RightArrow":
                    Class_GK_Strike.GK_Strike_US_Number = 25;
                    break;
                case "RadioButton_NumLock":
                    Class_GK_Strike.GK_Strike_US_Number = 26;
                    break;
                case "RadioButton_KeypadSlash":
                    Class_GK_Strike.GK_Strike_US_Number = 27;
                    break;
                case "RadioButton_KeypadAsterisk":
                    Class_GK_Strike.GK_Strike_US_Number = 28;
                    break;
                case "RadioButton_KeypadMinus":
                    Class_GK_Strike.GK_Strike_US_Number = 29;
                    break;
                case "RadioButton_Keypad7":
                    Class_GK_Strike.GK_Strike_US_Number = 30;
                    break;
                case "RadioButton_Keypad8":
                    Class_GK_Strike.GK_Strike_US_Number = 31;
                    break;
                case "RadioButton_Keypad9":
                    Class_GK_Strike.GK_Strike_US_Number = 32;
                    break;
                case "RadioButton_KeypadPlus":
                    Class_GK_Strike.GK_Strike_US_Number = 33;
                    break;
                case "RadioButton_Keypad4":
                    Class_GK_Strike.GK_Strike_US_Number = 34;
                    break;
                case "RadioButton_Keypad5":
                    Class_GK_Strike.GK_Strike_US_Number = 35;
                    break;
                case "RadioButton_Keypad6":
                    Class_GK_Strike.GK_Strike_US_Number = 36;
                    break;
                case "RadioButton_Keypad1":
                    Class_GK_Strike.GK_Strike_US_Number = 37;
                    break;
                case "RadioButton_Keypad2":
                    Class_GK_Strike.GK_Strike_US_Number = 38;
                    break;
                case "RadioButton_Keypad3":
                    Class_GK_Strike.GK_Strike_US_Number = 39;
                    break;
                case "RadioButton_Keypad0":
                    Class_GK_Strike.GK_Strike_US_Number = 40;
                    break;
                case "RadioButton_KeypadComma":
                    Class_GK_Strike.GK_Strike_US_Number = 41;
                    break;
                case "RadioButton_KeypadEnter":
                    Class_GK_Strike.GK_Strike_US_Number = 42;
                    break;
                case "RadioButton_GraveAccentAndTilde":
                    Class_GK_Strike.GK_Strike_US_Number = 43;
                    break;
                case "RadioButton_1":
                    Class_GK_Strike.GK_Strike_US_Number = 44;
                    break;
                case "RadioButton_2":
                    Class_GK_Strike.GK_Strike_US_Number = 45;
                    break;
                case "RadioButton_3":
                    Class_GK_Strike.GK_Strike_US_Number = 46;
                    break;
                case "RadioButton_4":
                    Class_GK_Strike.GK_Strike_US_Number = 47;
                    break;
                case "RadioButton_5":
                    Class_GK_Strike.GK_Strike_US_Number = 48;
                    break;
                case "RadioButton_6":
                    Class_GK_Strike.GK_Strike_US_Number = 49;
                    break;
                case "RadioButton_7":
                    Class_GK_Strike.GK_Strike_US_Number = 50;
                    break;
                case "RadioButton_8":
                    Class_GK_Strike.GK_Strike_US_Number = 51;
                    break;
                case "RadioButton_9":
                    Class_GK_Strike.GK_Strike_US_Number = 52;
                    break;
                case "RadioButton_0":
                    Class_GK_Strike.GK_Strike_US_Number = 53;
                    break;
                case "RadioButton_MinusAndUnderscore":
                    Class_GK_Strike.GK_Strike_US_Number = 54;
                    break;
                case "RadioButton_EqualsAndPlus":
                    Class_GK_Strike.GK_Strike_US_Number = 55;
                    break;
                case "RadioButton_Backspace":
                    Class_GK_Strike.GK_Strike_US_Number = 56;
                    break;
                case "RadioButton_Tab":
                    Class_GK_Strike.GK_Strike_US_Number = 57;
                    break;
                case "RadioButton_Q":
                    Class_GK_Strike.GK_Strike_US_Number = 58;
                    break;
                case "RadioButton_W":
                    Class_GK_Strike.GK_Strike_US_Number = 59;
                    break;
                case "RadioButton_E":
                    Class_GK_Strike.GK_Strike_US_Number = 60;
                    break;
                case "RadioButton_R":
                    Class_GK_Strike.GK_Strike_US_Number = 61;
                    break;
                case "RadioButton_T":
                    Class_GK_Strike.GK_Strike_US_Number = 62;
                    break;
                case "RadioButton_Y":
                    Class_GK_Strike.GK_Strike_US_Number = 63;
                    break;
                case "RadioButton_U":
                    Class_GK_Strike.GK_Strike_US_Number = 64;
                    break;
                case "RadioButton_I":
                    Class_GK_Strike.GK_Strike_US_Number = 65;
                    break;
                case "RadioButton_O":
                    Class_GK_Strike.GK_Strike_US_Number = 66;
                    break;
                case "RadioButton_P":
                    Class_GK_Strike.GK_Strike_US_Number = 67;
                    break;
                case "RadioButton_BracketLeft":
                    Class_GK_Strike.GK_Strike_US_Number = 68;
                    break;
                case "RadioButton_BracketRight":
                    Class_GK_Strike.GK_Strike_US_Number = 69;
                    break;
                // Backslash at 70 exists only in this list. It pushes CapsLock to 71 and every
                // later key one row past its JP counterpart.
                case "RadioButton_Backslash":
                    Class_GK_Strike.GK_Strike_US_Number = 70;
                    break;
                case "RadioButton_CapsLock":
                    Class_GK_Strike.GK_Strike_US_Number = 71;
                    break;
                case "RadioButton_A":
                    Class_GK_Strike.GK_Strike_US_Number = 72;
                    break;
                case "RadioButton_S":
                    Class_GK_Strike.GK_Strike_US_Number = 73;
                    break;
                case "RadioButton_D":
                    Class_GK_Strike.GK_Strike_US_Number = 74;
                    break;
                case "RadioButton_F":
                    Class_GK_Strike.GK_Strike_US_Number = 75;
                    break;
                case "RadioButton_G":
                    Class_GK_Strike.GK_Strike_US_Number = 76;
                    break;
                case "RadioButton_H":
                    Class_GK_Strike.GK_Strike_US_Number = 77;
                    break;
                case "RadioButton_J":
                    Class_GK_Strike.GK_Strike_US_Number = 78;
                    break;
                case "RadioButton_K":
                    Class_GK_Strike.GK_Strike_US_Number = 79;
                    break;
                case "RadioButton_L":
                    Class_GK_Strike.GK_Strike_US_Number = 80;
                    break;
                case "RadioButton_SemicolonAndColon":
                    Class_GK_Strike.GK_Strike_US_Number = 81;
                    break;
                case "RadioButton_ApostropheAndDoubleQuote":
                    Class_GK_Strike.GK_Strike_US_Number = 82;
                    break;
                case "RadioButton_Enter":
                    Class_GK_Strike.GK_Strike_US_Number = 83;
                    break;
                case "RadioButton_LeftShift":
                    Class_GK_Strike.GK_Strike_US_Number = 84;
                    break;
                case "RadioButton_Z":
                    Class_GK_Strike.GK_Strike_US_Number = 85;
                    break;
                case "RadioButton_X":
                    Class_GK_Strike.GK_Strike_US_Number = 86;
                    break;
                case "RadioButton_C":
                    Class_GK_Strike.GK_Strike_US_Number = 87;
                    break;
                case "RadioButton_V":
                    Class_GK_Strike.GK_Strike_US_Number = 88;
                    break;
                case "RadioButton_B":
                    Class_GK_Strike.GK_Strike_US_Number = 89;
                    break;
                case "RadioButton_N":
                    Class_GK_Strike.GK_Strike_US_Number = 90;
                    break;
                case "RadioButton_M":
                    Class_GK_Strike.GK_Strike_US_Number = 91;
                    break;
                case "RadioButton_CommaAndLessThan":
                    Class_GK_Strike.GK_Strike_US_Number = 92;
                    break;
                case "RadioButton_PeriodAndBiggerThan":
                    Class_GK_Strike.GK_Strike_US_Number = 93;
                    break;
                case "RadioButton_SlashAndQuestionMark":
                    Class_GK_Strike.GK_Strike_US_Number = 94;
                    break;
                case "RadioButton_RightShift":
                    Class_GK_Strike.GK_Strike_US_Number = 95;
                    break;
                case "RadioButton_LeftCtrl":
                    Class_GK_Strike.GK_Strike_US_Number = 96;
                    break;
                case "RadioButton_LeftGui":
                    Class_GK_Strike.GK_Strike_US_Number = 97;
                    break;
                case "RadioButton_LeftAlt":
                    Class_GK_Strike.GK_Strike_US_Number = 98;
                    break;
                case "RadioButton_Space":
                    Class_GK_Strike.GK_Strike_US_Number = 99;
                    break;
                // RightAlt at 100 is the second key with no JP case, which makes the offset two
                // from RightGui onward (101 here, 99 in the JP list).
                case "RadioButton_RightAlt":
                    Class_GK_Strike.GK_Strike_US_Number = 100;
                    break;
                case "RadioButton_RightGui":
                    Class_GK_Strike.GK_Strike_US_Number = 101;
                    break;
                case "RadioButton_RightCtrl":
                    Class_GK_Strike.GK_Strike_US_Number = 102;
                    break;
                // MM at 103 stands where the JP list has its seven extra rows. Back, wheel, pause
                // and next then close the list at 104 to 107, for 108 named rows in all.
                case "RadioButton_MM":
                    Class_GK_Strike.GK_Strike_US_Number = 103;
                    break;
                case "RadioButton_back":
                    Class_GK_Strike.GK_Strike_US_Number = 104;
                    break;
                case "RadioButton_wheel":
                    Class_GK_Strike.GK_Strike_US_Number = 105;
                    break;
                case "RadioButton_pause":
                    Class_GK_Strike.GK_Strike_US_Number = 106;
                    break;
                case "RadioButton_next":
                    Class_GK_Strike.GK_Strike_US_Number = 107;
                    break;
                // An unmatched name keeps the previous GK_Strike_US_Number, so the highlight below
                // lands on the last shape that was matched rather than on the sender.
                default:
                    break;
            }

            // Color.FromArgb(33, 255, 255, 255) is white at an alpha of 33 out of 255, about 13
            // percent, so the highlight only lightens the shape slightly. It replaces the shape's
            // current fill outright, and this method keeps no copy of the previous brush.
            Class_GK_Strike.GK_Strike_RadioButtonList_US
            [
                 Class_GK_Strike.GK_Strike_US_Number
            ].Fill =
                new SolidColorBrush
                (
                    Color.FromArgb(33, 255, 255, 255)
                );

            // The stroke brush is set explicitly here, unlike the click handler, which changes
            // only the thickness. The outline is therefore white whatever colour it had before.
            Class_GK_Strike.GK_Strike_RadioButtonList_US
            [
                 Class_GK_Strike.GK_Strike_US_Number
            ].Stroke =
                new SolidColorBrush
                (
                    Color.FromRgb(255, 255, 255)
                );

            // Four units matches the outline width the click handler uses for a painted key.
            Class_GK_Strike.GK_Strike_RadioButtonList_US
            [
                 Class_GK_Strike.GK_Strike_US_Number
            ].StrokeThickness = 4;

            // Opacity 1 draws the hovered shape fully opaque, against the 0.4 the click handler
            // leaves on JP shapes.
            Class_GK_Strike.GK_Strike_RadioButtonList_US
            [
                 Class_GK_Strike.GK_Strike_US_Number
            ].Opacity = 1;
        }

        #endregion
    }
}
