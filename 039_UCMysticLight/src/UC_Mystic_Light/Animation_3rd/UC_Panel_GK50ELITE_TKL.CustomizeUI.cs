/*
 * Paints a clickable on-screen key map from per-key colour rows held in static tables on
 * Class_GK50ELITE_TKL, and lets the user toggle single keys on or off with the colour palette's
 * current colour. Set_GK50LP_Customize_UI picks one layout by Class_GK50ELITE_TKL.Language and
 * copies each row's stored red, green and blue (columns 2 to 4) onto the matching Path shape,
 * outlining keys that carry a colour. GK50LP_TKL_MouseDown turns a clicked Path's name into a row
 * index from 0 to 86 and flips that row between black and the palette colour, writing both the
 * shape and the table. The two methods share the tables and shape lists as static state, so the
 * colours the handler writes are the ones a later call to the painting method reads back. The
 * handler touches only the US table and shape list, whatever layout is active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK50ELITE_TKL : UserControl
    {
        /// <summary>
        /// Rebuilds the look of every key in the active layout from its stored colour. It reads
        /// columns 2 to 4 and can set column 5 to 1, but never clears it, so a row flagged 1
        /// earlier stays 1 here even if its colour is now zero. Each shape list and table must hold
        /// at least as many rows as its loop runs (87 for US, 88 for EU, 91 for JP), or indexing
        /// throws.
        /// </summary>
        public void Set_GK50LP_Customize_UI()
        {
            // US and KR share the US table and shape list. This is the only branch that also
            // resets the outline width to 0 and paints colourless keys black, so every key starts
            // from a known state.
            if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.US || Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.KR)
            {
                // Rows 0 to 86 inclusive, 87 keys. This is the same range the click handler's
                // switch can produce.
                for (int i = 0; i <= 86; i++)
                {
                    // Opacity 0.4 is applied to every key whether lit or not, and the click
                    // handler keeps the same value when toggling.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Opacity = 0.4;
                    // The outline is cleared first so that a key whose colour was removed since
                    // the last call loses it. Lit keys get it back a few lines below.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].StrokeThickness = 0;
                    // Convert.ToByte throws OverflowException when a stored component lies outside
                    // 0 to 255, so the table must hold byte-range values. For a row holding 255,
                    // 128, 0, the key is filled orange.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 2]), Convert.ToByte(Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 3]), Convert.ToByte(Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 4])));
                    // A key counts as lit when any of the three components is non-zero. Because 0,
                    // 0, 0 is the off state, pure black can't be stored as a key colour.
                    if (Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 2] != 0 || Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 3] != 0 || Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 4] != 0)
                    {
                        // Column 5 is raised to mark the row as lit. The click handler keeps it in
                        // step with the colour, setting 1 when it paints a key and 0 when it
                        // clears one.
                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 5] = 1;
                        // A white outline 4 units wide marks lit keys, matching the width the
                        // click handler applies when it paints a key.
                        Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].StrokeThickness = 4;
                    }
                    else
                    {
                        // The fill is already black from the brush built above, since all three
                        // components are zero here; this brush states the off look explicitly.
                        Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    }
                }
            }
            else
            {
                // EU uses its own table GK50LP_EU and its own shape list, with one more key than
                // US. Unlike the US/KR branch it doesn't reset outline width, so an outline set
                // earlier on a now-unlit key stays.
                if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.EU)
                {
                    // Rows 0 to 87 inclusive, 88 keys.
                    for (int i = 0; i <= 87; i++)
                    {
                        Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[i].Opacity = 0.4;
                        // EU rows use the same column layout as the US table: red, green and blue
                        // in columns 2, 3 and 4, each needing a value from 0 to 255.
                        Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE_TKL.GK50LP_EU[i, 2]), Convert.ToByte(Class_GK50ELITE_TKL.GK50LP_EU[i, 3]), Convert.ToByte(Class_GK50ELITE_TKL.GK50LP_EU[i, 4])));
                        // Uses the same lit test as the US branch: any non-zero component.
                        if (Class_GK50ELITE_TKL.GK50LP_EU[i, 2] != 0 || Class_GK50ELITE_TKL.GK50LP_EU[i, 3] != 0 || Class_GK50ELITE_TKL.GK50LP_EU[i, 4] != 0)
                        {
                            Class_GK50ELITE_TKL.GK50LP_EU[i, 5] = 1;
                            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[i].StrokeThickness = 4;
                        }
                    }
                }
                else
                {
                    // The JP layout uses table GK50LP_JP and its own shape list, with 91 keys.
                    if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.JP)
                    {
                        // Rows 0 to 90 inclusive.
                        for (int i = 0; i <= 90; i++)
                        {
                            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[i].Opacity = 0.4;
                            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE_TKL.GK50LP_JP[i, 2]), Convert.ToByte(Class_GK50ELITE_TKL.GK50LP_JP[i, 3]), Convert.ToByte(Class_GK50ELITE_TKL.GK50LP_JP[i, 4])));
                            // Unlit JP keys still get the 0, 0, 0 fill from the line above, but
                            // their outline width isn't reset, so an outline from an earlier state
                            // remains.
                            if (Class_GK50ELITE_TKL.GK50LP_JP[i, 2] != 0 || Class_GK50ELITE_TKL.GK50LP_JP[i, 3] != 0 || Class_GK50ELITE_TKL.GK50LP_JP[i, 4] != 0)
                            {
                                Class_GK50ELITE_TKL.GK50LP_JP[i, 5] = 1;
                                Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[i].StrokeThickness = 4;
                            }
                        }
                    }
                    else
                    {
                        // Any other language value falls back to the US table and shape list, with
                        // the same 87 rows but without the outline reset or explicit black fill of
                        // the US/KR branch.
                        for (int i = 0; i <= 86; i++)
                        {
                            // Opacity and fill are copied as in the other branches, with the same
                            // 0 to 255 requirement for Convert.ToByte.
                            Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Opacity = 0.4;
                            Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 2]), Convert.ToByte(Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 3]), Convert.ToByte(Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 4])));
                            if (Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 2] != 0 || Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 3] != 0 || Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 4] != 0)
                            {
                                Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 5] = 1;
                                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[i].StrokeThickness = 4;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a mouse press on one key shape; sender is cast to Path, and its Name selects the
        /// row. Only the US table and shape list are updated, so the numbering 0 to 86 follows the
        /// US row order used by Set_GK50LP_Customize_UI.
        /// </summary>
        private void GK50LP_TKL_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Reacts only to the left button going down. Right or middle presses, and releases,
            // leave all state unchanged.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                // Maps the shape's Name to its row index. A Name not listed matches no case, so
                // GK50LP_US_Number_Checked keeps its previous value and the toggle below acts on
                // the previously chosen key.
                switch ((sender as Path).Name)
                {
                    // Indices follow layout order: function row 0 to 15, navigation block 16 to
                    // 21, arrows 22 to 25, then the number row from 26, the letter rows, and the
                    // bottom row ending at 86.
                    case "RadioButton_Escape":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 0;
                        break;
                    case "RadioButton_F1":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 1;
                        break;
                    case "RadioButton_F2":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 2;
                        break;
                    case "RadioButton_F3":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 3;
                        break;
                    case "RadioButton_F4":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 4;
                        break;
                    case "RadioButton_F5":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 5;
                        break;
                    case "RadioButton_F6":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 6;
                        break;
                    case "RadioButton_F7":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 7;
                        break;
                    case "RadioButton_F8":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 8;
                        break;
                    case "RadioButton_F9":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 9;
                        break;
                    case "RadioButton_F10":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 10;
                        break;
                    case "RadioButton_F11":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 11;
                        break;
                    case "RadioButton_F12":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 12;
                        break;
                    case "RadioButton_PrintScreen":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 13;
                        break;
                    case "RadioButton_ScrollLock":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 14;
                        break;
                    case "RadioButton_PauseBreak":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 15;
                        break;
                    case "RadioButton_Insert":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 16;
                        break;
                    case "RadioButton_Home":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 17;
                        break;
                    case "RadioButton_PageUp":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 18;
                        break;
                    case "RadioButton_Delete":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 19;
                        break;
                    case "RadioButton_End":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 20;
                        break;
                    case "RadioButton_PageDown":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 21;
                        break;
                    case "RadioButton_UpArrow":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 22;
                        break;
                    case "RadioButton_LeftArrow":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 23;
                        break;
                    case "RadioButton_DownArrow":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 24;
                        break;
                    case "RadioButton_RightArrow":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 25;
                        break;
                    case "RadioButton_GraveAccentAndTilde":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 26;
                        break;
                    case "RadioButton_1":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 27;
                        break;
                    case "RadioButton_2":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 28;
                        break;
                    case "RadioButton_3":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 29;
                        break;
                    case "RadioButton_4":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 30;
                        break;
                    case "RadioButton_5":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 31;
                        break;
                    case "RadioButton_6":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 32;
                        break;
                    case "RadioButton_7":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 33;
                        break;
                    case "RadioButton_8":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 34;
                        break;
                    case "RadioButton_9":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 35;
                        break;
                    case "RadioButton_0":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 36;
                        break;
                    case "RadioButton_MinusAndUnderscore":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 37;
                        break;
                    case "RadioButton_EqualsAndPlus":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 38;
                        break;
                    case "RadioButton_Backspace":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 39;
                        break;
                    case "RadioButton_Tab":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 40;
                        break;
                    case "RadioButton_Q":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 41;
                        break;
                    case "RadioButton_W":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 42;
                        break;
                    case "RadioButton_E":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 43;
                        break;
                    case "RadioButton_R":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 44;
                        break;
                    case "RadioButton_T":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 45;
                        break;
                    case "RadioButton_Y":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 46;
                        break;
                    case "RadioButton_U":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 47;
                        break;
                    case "RadioButton_I":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 48;
                        break;
                    case "RadioButton_O":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 49;
                        break;
                    case "RadioButton_P":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 50;
                        break;
                    case "RadioButton_BracketLeft":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 51;
                        break;
                    case "RadioButton_BracketRight":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 52;
                        break;
                    case "RadioButton_Backslash":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 53;
                        break;
                    case "RadioButton_CapsLock":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 54;
                        break;
                    case "RadioButton_A":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 55;
                        break;
                    case "RadioButton_S":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 56;
                        break;
                    case "RadioButton_D":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 57;
                        break;
                    case "RadioButton_F":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 58;
                        break;
                    case "RadioButton_G":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 59;
                        break;
                    case "RadioButton_H":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 60;
                        break;
                    case "RadioButton_J":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 61;
                        break;
                    case "RadioButton_K":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 62;
                        break;
                    case "RadioButton_L":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 63;
                        break;
                    case "RadioButton_SemicolonAndColon":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 64;
                        break;
                    case "RadioButton_ApostropheAndDoubleQuote":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 65;
                        break;
                    case "RadioButton_Enter":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 66;
                        break;
                    case "RadioButton_LeftShift":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 67;
                        break;
                    case "RadioButton_Z":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 68;
                        break;
                    case "RadioButton_X":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 69;
                        break;
                    case "RadioButton_C":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 70;
                        break;
                    case "RadioButton_V":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 71;
                        break;
                    case "RadioButton_B":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 72;
                        break;
                    case "RadioButton_N":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 73;
                        break;
                    case "RadioButton_M":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 74;
                        break;
                    case "RadioButton_CommaAndLessThan":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 75;
                        break;
                    case "RadioButton_PeriodAndBiggerThan":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 76;
                        break;
                    case "RadioButton_SlashAndQuestionMark":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 77;
                        break;
                    case "RadioButton_RightShift":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 78;
                        break;
                    case "RadioButton_LeftCtrl":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 79;
                        break;
                    case "RadioButton_LeftGui":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 80;
                        break;
                    case "RadioButton_LeftAlt":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 81;
                        break;
                    case "RadioButton_Space":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 82;
                        break;
                    case "RadioButton_RightAlt":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 83;
                        break;
                    case "RadioButton_RightGui":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 84;
                        break;
                    case "RadioButton_RightCtrl":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 85;
                        break;
                    // This is the last index, 86, the highest row the US loop in
                    // Set_GK50LP_Customize_UI covers.
                    case "RadioButton_MM":
                        Class_GK50ELITE_TKL.GK50LP_US_Number_Checked = 86;
                        break;
                }

                // The chosen index is copied into GK50LP_US_Number, which every read and write
                // below uses as both the row and the shape index.
                Class_GK50ELITE_TKL.GK50LP_US_Number = Class_GK50ELITE_TKL.GK50LP_US_Number_Checked;

                // The toggle reads the stored colour rather than the outline or column 5, so a key
                // counts as lit whenever any component is non-zero. The row used is
                // GK50LP_US_Number, which takes the value assigned in the switch above.
                if (Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 2] != 0 || Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 3] != 0 || Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 4] != 0)
                {
                    // Turning off returns the key to the unlit look (black fill, no outline), the
                    // same look Set_GK50LP_Customize_UI draws for US/KR.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].StrokeThickness = 0;
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so after any click on a row it reads
                    // 1 whether the key ended on or off.
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 0] = 1;
                    // Zeroing all three components is what makes the lit test see the key as off.
                    // For example, row 41 holding 255, 0, 0 becomes 0, 0, 0, and the next click on
                    // it takes the else branch.
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 2] = 0;
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 3] = 0;
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 4] = 0;
                    // The lit flag is cleared in step with the colour.
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 5] = 0;
                }
                else
                {
                    // Turning on fills the shape with the palette's current colour, read from
                    // MainData.main_window.ColorPalette.GetCurrentRGB at the moment of the click.
                    // The brush holds its own Color value, so later palette changes don't recolour
                    // it.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // Only the outline width is set here, not the stroke brush. The outline colour
                    // is whatever brush the shape already holds, such as the white one
                    // Set_GK50LP_Customize_UI assigns to lit keys.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].StrokeThickness = 4;
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Opacity = 0.4;
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 0] = 1;
                    // The same palette values are stored in columns 2 to 4, so a later
                    // Set_GK50LP_Customize_UI call repaints this key in the colour now shown. If
                    // the palette's current colour is 0, 0, 0, the row is stored as all zero and
                    // the next click takes this branch again.
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // The lit flag is raised, matching what Set_GK50LP_Customize_UI writes for a
                    // row that has a colour.
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 5] = 1;
                }
            }
        }
    }
}
