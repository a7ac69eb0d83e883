/*
 * Paints and edits the per-key colour layout of a keyboard panel, keeping static tables in
 * Class_GK50ELITE and their matching key shapes in step. Set_GK50ELITE_Customize_UI redraws every
 * shape of the table for the current Language from the stored red, green and blue columns, and it
 * outlines the lit keys. GK50Elite_MouseDown turns a left click on a key shape into a row index.
 * It then toggles that row between dark and the colour currently picked in the main window's
 * palette, writing the table and the shape together. Both methods treat columns 2 to 4 of a row as
 * the key colour and set column 5 to 1 for a lit key.
 */
using CS_CommonAPI;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50ELITE.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_GK50ELITE : UserControl
    {
        /// <summary>
        /// Rebuilds every key shape from the stored table for the current Language. Each table row
        /// i pairs with shape i of the list for the same layout, and columns 2, 3 and 4 hold red,
        /// green and blue. A key counts as lit when any channel is non-zero; only lit keys get
        /// column 5 set to 1 and a white outline. If Language is none of US, KR, EU or JP, no
        /// branch runs and nothing changes.
        /// </summary>
        public void Set_GK50ELITE_Customize_UI()
        {
            // US and KR share the same table and shape list, so both layouts take this branch and
            // paint 104 keys.
            if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US || Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
            {
                // The bound 104 is fixed rather than read from the table, so the US table and
                // shape list must each hold at least 104 entries; a shorter one throws
                // IndexOutOfRangeException.
                for (int i = 0; i < 104; i++)
                {
                    // Opacity 0.4 is applied before the dark test, so dark and lit keys alike end
                    // up at the same translucency.
                    Class_GK50ELITE.GK50_RadioButtonList_US[i].Opacity = 0.4;
                    // Convert.ToByte throws OverflowException for a channel outside 0 to 255, so
                    // stored channels must stay in byte range. Example: a row holding 255, 0, 128
                    // in columns 2 to 4 paints the shape in that colour.
                    Class_GK50ELITE.GK50_RadioButtonList_US[i].Fill = (new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE.GK50LP_US[i, 2]), Convert.ToByte(Class_GK50ELITE.GK50LP_US[i, 3]), Convert.ToByte(Class_GK50ELITE.GK50LP_US[i, 4]))));
                    // An all-zero row is dark: its fill is now black, and the rest of the loop
                    // body is skipped, so its column 5 and its outline are left as they were
                    // before this call.
                    if (Class_GK50ELITE.GK50LP_US[i, 2] == 0 && Class_GK50ELITE.GK50LP_US[i, 3] == 0 && Class_GK50ELITE.GK50LP_US[i, 4] == 0) continue;
                    // Column 5 is set to 1 for each lit row; the click handler sets it back to 0
                    // when it turns a key dark, so the two methods keep it tied to the lit state.
                    Class_GK50ELITE.GK50LP_US[i, 5] = 1;
                    // A white outline four units thick marks a lit key; a row of 255, 0, 128 ends
                    // this step filled in that colour, with the white outline and column 5 at 1.
                    Class_GK50ELITE.GK50_RadioButtonList_US[i].Stroke = (new SolidColorBrush(Color.FromRgb(255, 255, 255)));
                    Class_GK50ELITE.GK50_RadioButtonList_US[i].StrokeThickness = 4;
                }
            }
            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
            {
                // The EU layout has one more key than US, so it walks 105 rows of its own table
                // and shape list, with the same dark and lit rules as above.
                for (int i = 0; i < 105; i++)
                {
                    Class_GK50ELITE.GK50_RadioButtonList_EU[i].Opacity = 0.4;
                    Class_GK50ELITE.GK50_RadioButtonList_EU[i].Fill = (new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE.GK50LP_EU[i, 2]),
                    Convert.ToByte(Class_GK50ELITE.GK50LP_EU[i, 3]), Convert.ToByte(Class_GK50ELITE.GK50LP_EU[i, 4]))));
                    // As in the US loop, an all-zero EU row stops here with a black fill and keeps
                    // its previous column 5 and outline.
                    if (Class_GK50ELITE.GK50LP_EU[i, 2] == 0 && Class_GK50ELITE.GK50LP_EU[i, 3] == 0 && Class_GK50ELITE.GK50LP_EU[i, 4] == 0) continue;
                    Class_GK50ELITE.GK50LP_EU[i, 5] = 1;
                    Class_GK50ELITE.GK50_RadioButtonList_EU[i].Stroke = (new SolidColorBrush(Color.FromRgb(255, 255, 255)));
                    Class_GK50ELITE.GK50_RadioButtonList_EU[i].StrokeThickness = 4;
                }
            }
            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
            {
                // JP walks 108 rows, the largest of the three layouts, and both JP arrays must
                // hold at least that many entries.
                for (int i = 0; i < 108; i++)
                {
                    Class_GK50ELITE.GK50_RadioButtonList_JP[i].Opacity = 0.4;
                    Class_GK50ELITE.GK50_RadioButtonList_JP[i].Fill = (new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE.GK50LP_JP[i, 2]),
                    Convert.ToByte(Class_GK50ELITE.GK50LP_JP[i, 3]), Convert.ToByte(Class_GK50ELITE.GK50LP_JP[i, 4]))));
                    // An all-zero JP row stops here; any non-zero channel goes on to mark the row
                    // lit and outline it.
                    if (Class_GK50ELITE.GK50LP_JP[i, 2] == 0 && Class_GK50ELITE.GK50LP_JP[i, 3] == 0 && Class_GK50ELITE.GK50LP_JP[i, 4] == 0) continue;
                    Class_GK50ELITE.GK50LP_JP[i, 5] = 1;
                    Class_GK50ELITE.GK50_RadioButtonList_JP[i].Stroke = (new SolidColorBrush(Color.FromRgb(255, 255, 255)));
                    Class_GK50ELITE.GK50_RadioButtonList_JP[i].StrokeThickness = 4;
                }
            }
        }
        /// <summary>
        /// Handles a mouse press on a key shape: it maps the shape's Name to a row index, stores it
        /// in GK50LP_US_Number_Checked and toggles that row. The toggle reads and writes only the
        /// US table and US shape list, whichever Language is set. Because sender is read with as
        /// Path, the handler relies on being attached to Path elements.
        /// </summary>
        private void GK50Elite_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press acts; right or middle clicks and release events leave the
            // tables and shapes unchanged.
            if(e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // Names map to indices 0 to 103, one for each of the 104 US rows painted by
                // Set_GK50ELITE_Customize_UI. The order runs in groups: function row, then the
                // navigation cluster and arrows, then the keypad, then the main block. A shape's
                // index therefore follows this list rather than its place on screen. A Name not
                // listed matches no case and leaves the stored index at its previous value, and
                // the toggle below then acts on that earlier key.
                switch ((sender as Path).Name)
                {
                    // Escape is row 0, and F1 to F12 follow as rows 1 to 12.
                    case "RadioButton_Escape":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 0;
                        break;
                    case "RadioButton_F1":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 1;
                        break;
                    case "RadioButton_F2":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 2;
                        break;
                    case "RadioButton_F3":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 3;
                        break;
                    case "RadioButton_F4":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 4;
                        break;
                    case "RadioButton_F5":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 5;
                        break;
                    case "RadioButton_F6":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 6;
                        break;
                    case "RadioButton_F7":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 7;
                        break;
                    case "RadioButton_F8":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 8;
                        break;
                    case "RadioButton_F9":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 9;
                        break;
                    case "RadioButton_F10":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 10;
                        break;
                    case "RadioButton_F11":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 11;
                        break;
                    case "RadioButton_F12":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 12;
                        break;
                    // The cluster from PrintScreen to PageDown takes rows 13 to 21, before the
                    // arrows at 22 to 25.
                    case "RadioButton_PrintScreen":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 13;
                        break;
                    case "RadioButton_ScrollLock":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 14;
                        break;
                    case "RadioButton_PauseBreak":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 15;
                        break;
                    case "RadioButton_Insert":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 16;
                        break;
                    case "RadioButton_Home":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 17;
                        break;
                    case "RadioButton_PageUp":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 18;
                        break;
                    case "RadioButton_Delete":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 19;
                        break;
                    case "RadioButton_End":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 20;
                        break;
                    case "RadioButton_PageDown":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 21;
                        break;
                    case "RadioButton_UpArrow":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 22;
                        break;
                    case "RadioButton_LeftArrow":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 23;
                        break;
                    case "RadioButton_DownArrow":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 24;
                        break;
                    case "RadioButton_RightArrow":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 25;
                        break;
                    // The keypad block spans rows 26 to 42, from NumLock through KeypadEnter.
                    case "RadioButton_NumLock":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 26;
                        break;
                    case "RadioButton_KeypadSlash":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 27;
                        break;
                    case "RadioButton_KeypadAsterisk":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 28;
                        break;
                    case "RadioButton_KeypadMinus":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 29;
                        break;
                    case "RadioButton_Keypad7":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 30;
                        break;
                    case "RadioButton_Keypad8":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 31;
                        break;
                    case "RadioButton_Keypad9":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 32;
                        break;
                    case "RadioButton_KeypadPlus":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 33;
                        break;
                    case "RadioButton_Keypad4":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 34;
                        break;
                    case "RadioButton_Keypad5":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 35;
                        break;
                    case "RadioButton_Keypad6":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 36;
                        break;
                    case "RadioButton_Keypad1":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 37;
                        break;
                    case "RadioButton_Keypad2":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 38;
                        break;
                    case "RadioButton_Keypad3":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 39;
                        break;
                    case "RadioButton_Keypad0":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 40;
                        break;
                    case "RadioButton_KeypadComma":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 41;
                        break;
                    case "RadioButton_KeypadEnter":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 42;
                        break;
                    // The main typing area starts here at row 43 and runs row by row down to the
                    // bottom row of modifiers and Space.
                    case "RadioButton_GraveAccentAndTilde":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 43;
                        break;
                    case "RadioButton_1":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 44;
                        break;
                    case "RadioButton_2":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 45;
                        break;
                    case "RadioButton_3":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 46;
                        break;
                    case "RadioButton_4":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 47;
                        break;
                    case "RadioButton_5":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 48;
                        break;
                    case "RadioButton_6":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 49;
                        break;
                    case "RadioButton_7":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 50;
                        break;
                    case "RadioButton_8":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 51;
                        break;
                    case "RadioButton_9":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 52;
                        break;
                    case "RadioButton_0":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 53;
                        break;
                    case "RadioButton_MinusAndUnderscore":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 54;
                        break;
                    case "RadioButton_EqualsAndPlus":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 55;
                        break;
                    case "RadioButton_Backspace":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 56;
                        break;
                    case "RadioButton_Tab":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 57;
                        break;
                    case "RadioButton_Q":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 58;
                        break;
                    case "RadioButton_W":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 59;
                        break;
                    case "RadioButton_E":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 60;
                        break;
                    case "RadioButton_R":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 61;
                        break;
                    case "RadioButton_T":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 62;
                        break;
                    case "RadioButton_Y":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 63;
                        break;
                    case "RadioButton_U":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 64;
                        break;
                    case "RadioButton_I":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 65;
                        break;
                    case "RadioButton_O":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 66;
                        break;
                    case "RadioButton_P":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 67;
                        break;
                    case "RadioButton_BracketLeft":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 68;
                        break;
                    case "RadioButton_BracketRight":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 69;
                        break;
                    case "RadioButton_Backslash":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 70;
                        break;
                    case "RadioButton_CapsLock":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 71;
                        break;
                    case "RadioButton_A":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 72;
                        break;
                    case "RadioButton_S":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 73;
                        break;
                    case "RadioButton_D":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 74;
                        break;
                    case "RadioButton_F":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 75;
                        break;
                    case "RadioButton_G":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 76;
                        break;
                    case "RadioButton_H":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 77;
                        break;
                    case "RadioButton_J":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 78;
                        break;
                    case "RadioButton_K":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 79;
                        break;
                    case "RadioButton_L":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 80;
                        break;
                    case "RadioButton_SemicolonAndColon":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 81;
                        break;
                    case "RadioButton_ApostropheAndDoubleQuote":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 82;
                        break;
                    case "RadioButton_Enter":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 83;
                        break;
                    case "RadioButton_LeftShift":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 84;
                        break;
                    case "RadioButton_Z":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 85;
                        break;
                    case "RadioButton_X":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 86;
                        break;
                    case "RadioButton_C":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 87;
                        break;
                    case "RadioButton_V":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 88;
                        break;
                    case "RadioButton_B":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 89;
                        break;
                    case "RadioButton_N":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 90;
                        break;
                    case "RadioButton_M":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 91;
                        break;
                    case "RadioButton_CommaAndLessThan":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 92;
                        break;
                    case "RadioButton_PeriodAndBiggerThan":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 93;
                        break;
                    case "RadioButton_SlashAndQuestionMark":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 94;
                        break;
                    case "RadioButton_RightShift":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 95;
                        break;
                    case "RadioButton_LeftCtrl":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 96;
                        break;
                    case "RadioButton_LeftGui":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 97;
                        break;
                    case "RadioButton_LeftAlt":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 98;
                        break;
                    case "RadioButton_Space":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 99;
                        break;
                    case "RadioButton_RightAlt":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 100;
                        break;
                    case "RadioButton_RightGui":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 101;
                        break;
                    case "RadioButton_RightCtrl":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 102;
                        break;
                    // The last case, row 103, is the highest index the switch can produce.
                    case "RadioButton_dragon":
                        Class_GK50ELITE.GK50LP_US_Number_Checked = 103;
                        break;
                }
     
                // The row indexed here is GK50LP_US_Number_Checked, the index set by the switch
                // above. A key with any non-zero channel counts as lit and is turned
                // off. Only an all-zero row counts as dark.
                if (Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 2] != 0 ||
                   Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 3] != 0 ||
                   Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 4] != 0)
                {
                    // Turning a lit key dark gives the shape a black fill and no outline, so it
                    // matches the all-zero row written just below.
                    Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].Fill = (new SolidColorBrush(Color.FromRgb(0, 0, 0)));
                    Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].StrokeThickness = 0;
                    Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so any click that reaches the toggle
                    // leaves it at 1 whichever way the key flips.
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 0] = 1;
                    // Zeroing all three channels is what makes the next click take the else branch
                    // and relight the key.
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 2] = 0;
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 3] = 0;
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 4] = 0;
                    // Column 5 goes to 0 with the channels, keeping it in line with the dark state
                    // that Set_GK50ELITE_Customize_UI would show.
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 5] = 0;
                }
                else
                {
                    // Relighting reads the palette's current colour; GetCurrentRGB is read once
                    // per channel here and again for the table below. Example: clicking
                    // RadioButton_Q on an all-zero row 58 with the palette at 10, 200, 30 fills
                    // shape 58 in that colour.
                    Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].Fill = (new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0],
                    MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2])));
                    // Only the thickness is set here, not the stroke brush, so the outline colour
                    // is whatever brush the shape already carries, for example the white one
                    // Set_GK50ELITE_Customize_UI gives lit keys.
                    Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].StrokeThickness = 4;
                    // Opacity stays 0.4 in both branches, the same value the redraw uses.
                    Class_GK50ELITE.GK50_RadioButtonList_US[Class_GK50ELITE.GK50LP_US_Number_Checked].Opacity = 0.4;
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 0] = 1;
                    // The table takes the same three channels as the fill, so row 58 in the
                    // example becomes 10, 200, 30 in columns 2 to 4. If the palette colour is 0,
                    // 0, 0, the row stays all-zero and the next click again takes this branch.
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 set to 1 marks the row lit, matching what the redraw sets for rows
                    // with a non-zero channel.
                    Class_GK50ELITE.GK50LP_US[Class_GK50ELITE.GK50LP_US_Number_Checked, 5] = 1;
                }
            }            
        }
    }
}
