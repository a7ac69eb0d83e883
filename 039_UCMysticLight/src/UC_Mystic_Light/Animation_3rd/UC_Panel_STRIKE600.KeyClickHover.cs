/*
 * Turns mouse input on the drawn STRIKE600 key shapes into per-key lighting state and on-screen
 * styling. Each handler first maps the Name of the Path that raised the event to a fixed key index
 * and stores it in a static field of Class_STRIKE600. That index then addresses a list of shapes
 * and, for clicks, a two-dimensional per-key data table. The left-click handler for the JP layout
 * toggles a key between painted with the palette's current color and cleared, writing the color
 * into the table and showing it on the shape. The mouse-enter handler gives the hovered key of the
 * US layout a translucent white highlight. The shared index fields link each name switch to the
 * steps after it, so in each handler the switch has to run first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using System.Runtime.Serialization.Json;

using Newtonsoft.Json.Linq;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_STRIKE600 : UserControl
    {
        #region IO
        #region STRIKE600_JP IO
        /// <summary>
        /// Left-click handler for JP-layout key shapes. It reads the Name of the Path that raised
        /// the event, so it has to be attached to Path elements. The resulting index i selects the
        /// table row STRIKE600_JP[i, …] and the shape STRIKE600_RadioButtonList_JP[i]. The click
        /// then toggles that key: a key with a non-zero stored color is cleared, and any other key
        /// is painted with the color currently picked in MainData.main_window.ColorPalette.
        /// </summary>
        private void STRIKE600_MouseDown_JP(object sender, MouseButtonEventArgs e)
        {
            // Only a press of the left button does anything; right or middle clicks and button
            // releases leave both the table and the shapes unchanged.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // Maps the shape name to a JP key index from 0 to 111. The switch has no default,
                // so a name that matches no case leaves STRIKE600_JP_Number_Checked at its
                // previous value, and the steps below act on that index.
                switch ((sender as System.Windows.Shapes.Path).Name)
                {
                    // Indexes follow the drawn rows: the function row starts at 0, navigation and
                    // arrows at 13, the keypad at 26, the main block at 43 and the bottom
                    // modifiers at 95.
                    case "RadioButton_JP_Escape": Class_STRIKE600.STRIKE600_JP_Number_Checked = 0; break;
                    case "RadioButton_JP_F1": Class_STRIKE600.STRIKE600_JP_Number_Checked = 1; break;
                    case "RadioButton_JP_F2": Class_STRIKE600.STRIKE600_JP_Number_Checked = 2; break;
                    case "RadioButton_JP_F3": Class_STRIKE600.STRIKE600_JP_Number_Checked = 3; break;
                    case "RadioButton_JP_F4": Class_STRIKE600.STRIKE600_JP_Number_Checked = 4; break;
                    case "RadioButton_JP_F5": Class_STRIKE600.STRIKE600_JP_Number_Checked = 5; break;
                    case "RadioButton_JP_F6": Class_STRIKE600.STRIKE600_JP_Number_Checked = 6; break;
                    case "RadioButton_JP_F7": Class_STRIKE600.STRIKE600_JP_Number_Checked = 7; break;
                    case "RadioButton_JP_F8": Class_STRIKE600.STRIKE600_JP_Number_Checked = 8; break;
                    case "RadioButton_JP_F9": Class_STRIKE600.STRIKE600_JP_Number_Checked = 9; break;
                    case "RadioButton_JP_F10": Class_STRIKE600.STRIKE600_JP_Number_Checked = 10; break;
                    case "RadioButton_JP_F11": Class_STRIKE600.STRIKE600_JP_Number_Checked = 11; break;
                    case "RadioButton_JP_F12": Class_STRIKE600.STRIKE600_JP_Number_Checked = 12; break;
                    case "RadioButton_JP_PrintScreen": Class_STRIKE600.STRIKE600_JP_Number_Checked = 13; break;
                    case "RadioButton_JP_ScrollLock": Class_STRIKE600.STRIKE600_JP_Number_Checked = 14; break;
                    case "RadioButton_JP_PauseBreak": Class_STRIKE600.STRIKE600_JP_Number_Checked = 15; break;
                    case "RadioButton_JP_Insert": Class_STRIKE600.STRIKE600_JP_Number_Checked = 16; break;
                    case "RadioButton_JP_Home": Class_STRIKE600.STRIKE600_JP_Number_Checked = 17; break;
                    case "RadioButton_JP_PageUp": Class_STRIKE600.STRIKE600_JP_Number_Checked = 18; break;
                    case "RadioButton_JP_Delete": Class_STRIKE600.STRIKE600_JP_Number_Checked = 19; break;
                    case "RadioButton_JP_End": Class_STRIKE600.STRIKE600_JP_Number_Checked = 20; break;
                    case "RadioButton_JP_PageDown": Class_STRIKE600.STRIKE600_JP_Number_Checked = 21; break;
                    case "RadioButton_JP_UpArrow": Class_STRIKE600.STRIKE600_JP_Number_Checked = 22; break;
                    case "RadioButton_JP_LeftArrow": Class_STRIKE600.STRIKE600_JP_Number_Checked = 23; break;
                    case "RadioButton_JP_DownArrow": Class_STRIKE600.STRIKE600_JP_Number_Checked = 24; break;
                    case "RadioButton_JP_RightArrow": Class_STRIKE600.STRIKE600_JP_Number_Checked = 25; break;
                    case "RadioButton_JP_NumLock": Class_STRIKE600.STRIKE600_JP_Number_Checked = 26; break;
                    case "RadioButton_JP_KeypadSlash": Class_STRIKE600.STRIKE600_JP_Number_Checked = 27; break;
                    case "RadioButton_JP_KeypadAsterisk": Class_STRIKE600.STRIKE600_JP_Number_Checked = 28; break;
                    case "RadioButton_JP_KeypadMinus": Class_STRIKE600.STRIKE600_JP_Number_Checked = 29; break;
                    case "RadioButton_JP_Keypad7": Class_STRIKE600.STRIKE600_JP_Number_Checked = 30; break;
                    case "RadioButton_JP_Keypad8": Class_STRIKE600.STRIKE600_JP_Number_Checked = 31; break;
                    case "RadioButton_JP_Keypad9": Class_STRIKE600.STRIKE600_JP_Number_Checked = 32; break;
                    case "RadioButton_JP_KeypadPlus": Class_STRIKE600.STRIKE600_JP_Number_Checked = 33; break;
                    case "RadioButton_JP_Keypad4": Class_STRIKE600.STRIKE600_JP_Number_Checked = 34; break;
                    case "RadioButton_JP_Keypad5": Class_STRIKE600.STRIKE600_JP_Number_Checked = 35; break;
                    case "RadioButton_JP_Keypad6": Class_STRIKE600.STRIKE600_JP_Number_Checked = 36; break;
                    case "RadioButton_JP_Keypad1": Class_STRIKE600.STRIKE600_JP_Number_Checked = 37; break;
                    case "RadioButton_JP_Keypad2": Class_STRIKE600.STRIKE600_JP_Number_Checked = 38; break;
                    case "RadioButton_JP_Keypad3": Class_STRIKE600.STRIKE600_JP_Number_Checked = 39; break;
                    case "RadioButton_JP_Keypad0": Class_STRIKE600.STRIKE600_JP_Number_Checked = 40; break;
                    case "RadioButton_JP_KeypadComma": Class_STRIKE600.STRIKE600_JP_Number_Checked = 41; break;
                    case "RadioButton_JP_KeypadEnter": Class_STRIKE600.STRIKE600_JP_Number_Checked = 42; break;
                    case "RadioButton_JP_GraveAccentAndTilde": Class_STRIKE600.STRIKE600_JP_Number_Checked = 43; break;
                    case "RadioButton_JP_1": Class_STRIKE600.STRIKE600_JP_Number_Checked = 44; break;
                    case "RadioButton_JP_2": Class_STRIKE600.STRIKE600_JP_Number_Checked = 45; break;
                    case "RadioButton_JP_3": Class_STRIKE600.STRIKE600_JP_Number_Checked = 46; break;
                    case "RadioButton_JP_4": Class_STRIKE600.STRIKE600_JP_Number_Checked = 47; break;
                    case "RadioButton_JP_5": Class_STRIKE600.STRIKE600_JP_Number_Checked = 48; break;
                    case "RadioButton_JP_6": Class_STRIKE600.STRIKE600_JP_Number_Checked = 49; break;
                    case "RadioButton_JP_7": Class_STRIKE600.STRIKE600_JP_Number_Checked = 50; break;
                    case "RadioButton_JP_8": Class_STRIKE600.STRIKE600_JP_Number_Checked = 51; break;
                    case "RadioButton_JP_9": Class_STRIKE600.STRIKE600_JP_Number_Checked = 52; break;
                    case "RadioButton_JP_0": Class_STRIKE600.STRIKE600_JP_Number_Checked = 53; break;
                    case "RadioButton_JP_MinusAndUnderscore": Class_STRIKE600.STRIKE600_JP_Number_Checked = 54; break;
                    case "RadioButton_JP_EqualsAndPlus": Class_STRIKE600.STRIKE600_JP_Number_Checked = 55; break;
                    case "RadioButton_JP_Backspace": Class_STRIKE600.STRIKE600_JP_Number_Checked = 56; break;
                    case "RadioButton_JP_Tab": Class_STRIKE600.STRIKE600_JP_Number_Checked = 57; break;
                    case "RadioButton_JP_Q": Class_STRIKE600.STRIKE600_JP_Number_Checked = 58; break;
                    case "RadioButton_JP_W": Class_STRIKE600.STRIKE600_JP_Number_Checked = 59; break;
                    case "RadioButton_JP_E": Class_STRIKE600.STRIKE600_JP_Number_Checked = 60; break;
                    case "RadioButton_JP_R": Class_STRIKE600.STRIKE600_JP_Number_Checked = 61; break;
                    case "RadioButton_JP_T": Class_STRIKE600.STRIKE600_JP_Number_Checked = 62; break;
                    case "RadioButton_JP_Y": Class_STRIKE600.STRIKE600_JP_Number_Checked = 63; break;
                    case "RadioButton_JP_U": Class_STRIKE600.STRIKE600_JP_Number_Checked = 64; break;
                    case "RadioButton_JP_I": Class_STRIKE600.STRIKE600_JP_Number_Checked = 65; break;
                    case "RadioButton_JP_O": Class_STRIKE600.STRIKE600_JP_Number_Checked = 66; break;
                    case "RadioButton_JP_P": Class_STRIKE600.STRIKE600_JP_Number_Checked = 67; break;
                    case "RadioButton_JP_BracketLeft": Class_STRIKE600.STRIKE600_JP_Number_Checked = 68; break;
                    case "RadioButton_JP_BracketRight": Class_STRIKE600.STRIKE600_JP_Number_Checked = 69; break;
                    // The JP numbering has no Backslash case, so from CapsLock through Space each
                    // JP index is one below the US index of the same key name. For example,
                    // CapsLock is 70 here and 71 in the US switch, so indexes from the two layouts
                    // can't be used interchangeably.
                    case "RadioButton_JP_CapsLock": Class_STRIKE600.STRIKE600_JP_Number_Checked = 70; break;
                    case "RadioButton_JP_A": Class_STRIKE600.STRIKE600_JP_Number_Checked = 71; break;
                    case "RadioButton_JP_S": Class_STRIKE600.STRIKE600_JP_Number_Checked = 72; break;
                    case "RadioButton_JP_D": Class_STRIKE600.STRIKE600_JP_Number_Checked = 73; break;
                    case "RadioButton_JP_F": Class_STRIKE600.STRIKE600_JP_Number_Checked = 74; break;
                    case "RadioButton_JP_G": Class_STRIKE600.STRIKE600_JP_Number_Checked = 75; break;
                    case "RadioButton_JP_H": Class_STRIKE600.STRIKE600_JP_Number_Checked = 76; break;
                    case "RadioButton_JP_J": Class_STRIKE600.STRIKE600_JP_Number_Checked = 77; break;
                    case "RadioButton_JP_K": Class_STRIKE600.STRIKE600_JP_Number_Checked = 78; break;
                    case "RadioButton_JP_L": Class_STRIKE600.STRIKE600_JP_Number_Checked = 79; break;
                    case "RadioButton_JP_SemicolonAndColon": Class_STRIKE600.STRIKE600_JP_Number_Checked = 80; break;
                    case "RadioButton_JP_ApostropheAndDoubleQuote": Class_STRIKE600.STRIKE600_JP_Number_Checked = 81; break;
                    case "RadioButton_JP_Enter": Class_STRIKE600.STRIKE600_JP_Number_Checked = 82; break;
                    case "RadioButton_JP_LeftShift": Class_STRIKE600.STRIKE600_JP_Number_Checked = 83; break;
                    case "RadioButton_JP_Z": Class_STRIKE600.STRIKE600_JP_Number_Checked = 84; break;
                    case "RadioButton_JP_X": Class_STRIKE600.STRIKE600_JP_Number_Checked = 85; break;
                    case "RadioButton_JP_C": Class_STRIKE600.STRIKE600_JP_Number_Checked = 86; break;
                    case "RadioButton_JP_V": Class_STRIKE600.STRIKE600_JP_Number_Checked = 87; break;
                    case "RadioButton_JP_B": Class_STRIKE600.STRIKE600_JP_Number_Checked = 88; break;
                    case "RadioButton_JP_N": Class_STRIKE600.STRIKE600_JP_Number_Checked = 89; break;
                    case "RadioButton_JP_M": Class_STRIKE600.STRIKE600_JP_Number_Checked = 90; break;
                    case "RadioButton_JP_CommaAndLessThan": Class_STRIKE600.STRIKE600_JP_Number_Checked = 91; break;
                    case "RadioButton_JP_PeriodAndBiggerThan": Class_STRIKE600.STRIKE600_JP_Number_Checked = 92; break;
                    case "RadioButton_JP_SlashAndQuestionMark": Class_STRIKE600.STRIKE600_JP_Number_Checked = 93; break;
                    case "RadioButton_JP_RightShift": Class_STRIKE600.STRIKE600_JP_Number_Checked = 94; break;
                    case "RadioButton_JP_LeftCtrl": Class_STRIKE600.STRIKE600_JP_Number_Checked = 95; break;
                    case "RadioButton_JP_LeftGui": Class_STRIKE600.STRIKE600_JP_Number_Checked = 96; break;
                    case "RadioButton_JP_LeftAlt": Class_STRIKE600.STRIKE600_JP_Number_Checked = 97; break;
                    case "RadioButton_JP_Space": Class_STRIKE600.STRIKE600_JP_Number_Checked = 98; break;
                    // JP goes from Space at 98 straight to RightGui at 99 with no RightAlt case,
                    // so its right-hand modifiers sit two below the US values: RightGui is 99 here
                    // against 101, and RightCtrl is 100 against 102.
                    case "RadioButton_JP_RightGui": Class_STRIKE600.STRIKE600_JP_Number_Checked = 99; break;
                    case "RadioButton_JP_RightCtrl": Class_STRIKE600.STRIKE600_JP_Number_Checked = 100; break;
                    // Indexes 101 to 107 belong to shape names found only in the JP switch (dragon
                    // and JP1 to JP6); the US switch has no matching names.
                    case "RadioButton_JP_dragon": Class_STRIKE600.STRIKE600_JP_Number_Checked = 101; break;
                    case "RadioButton_JP_JP1": Class_STRIKE600.STRIKE600_JP_Number_Checked = 102; break;
                    case "RadioButton_JP_JP2": Class_STRIKE600.STRIKE600_JP_Number_Checked = 103; break;
                    case "RadioButton_JP_JP3": Class_STRIKE600.STRIKE600_JP_Number_Checked = 104; break;
                    case "RadioButton_JP_JP4": Class_STRIKE600.STRIKE600_JP_Number_Checked = 105; break;
                    case "RadioButton_JP_JP5": Class_STRIKE600.STRIKE600_JP_Number_Checked = 106; break;
                    case "RadioButton_JP_JP6": Class_STRIKE600.STRIKE600_JP_Number_Checked = 107; break;
                    case "RadioButton_JP_back": Class_STRIKE600.STRIKE600_JP_Number_Checked = 108; break;
                    case "RadioButton_JP_play_pause": Class_STRIKE600.STRIKE600_JP_Number_Checked = 109; break;
                    case "RadioButton_JP_next": Class_STRIKE600.STRIKE600_JP_Number_Checked = 110; break;
                    // mute is the last case, so JP indexes run from 0 to 111, which is 112 keys.
                    // STRIKE600_RadioButtonList_JP and the first dimension of STRIKE600_JP are
                    // indexed with these values, so both must hold at least 112 entries.
                    case "RadioButton_JP_mute": Class_STRIKE600.STRIKE600_JP_Number_Checked = 111; break;
                }

                // A key counts as painted when any of its stored channels in columns 2, 3 and 4 is
                // non-zero. A key stored as pure black (0, 0, 0) therefore reads as unpainted, and
                // the next click paints it again instead of clearing it.
                if (Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 2] != 0 ||
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 3] != 0 ||
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 4] != 0)
                {
                    // Cleared look: black fill, a stroke thickness of 0 so no outline is drawn,
                    // and 40% opacity. The stroke brush is left unchanged.
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].StrokeThickness = 0D;
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].Opacity = 0.4;

                    // Column 0 is set to 1 in both branches. Columns 2 to 5 are zeroed here, so
                    // column 5 goes back to 0, the opposite of the paint branch. Neither branch
                    // touches column 1.
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 0] = 1;
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 2] = 0;
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 3] = 0;
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 4] = 0;
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 5] = 0;

                    // After a clear, the checked index is set to 255, outside the 0..111 key
                    // range. The paint branch below keeps the index of the key it has just
                    // painted.
                    Class_STRIKE600.STRIKE600_JP_Number_Checked = 255; // Offset
                }
                else
                {
                    // Paint look: the fill takes the palette's current color. GetCurrentRGB
                    // channels 0, 1 and 2 are used as red, green and blue, and each is cast to
                    // byte for Color.FromRgb.
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb((byte)MainData.main_window.ColorPalette.GetCurrentRGB[0], (byte)MainData.main_window.ColorPalette.GetCurrentRGB[1], (byte)MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A stroke thickness of 4 shows the outline of a painted key, while the stroke
                    // brush itself is not changed here. Opacity stays at 0.4 in both branches, so
                    // only the fill and the outline thickness tell the two states apart on screen.
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].StrokeThickness = 4D;
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked].Opacity = 0.4;

                    // The same three channels go into columns 2 to 4 without the byte cast, and
                    // column 5 is set to 1. The test above reads columns 2 to 4 on the next click.
                    // For example, painting with (255, 0, 128) stores 255, 0 and 128, so the next
                    // click finds a non-zero channel and clears the key.
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 0] = 1;
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    Class_STRIKE600.STRIKE600_JP[Class_STRIKE600.STRIKE600_JP_Number_Checked, 5] = 1;
                }
            }
        }

        #endregion

        #region MouseEnter

        /// <summary>
        /// Mouse-enter handler for US-layout key shapes. It maps the Path's Name to an index from 0
        /// to 107, stores it in STRIKE600_US_Number, and gives the shape at that index in
        /// STRIKE600_RadioButtonList_US a hover style. It changes only that shape's brushes,
        /// thickness and opacity, not any per-key color table.
        /// </summary>
        private void STRIKE600_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same pattern as the JP click switch, again with no default case: an unknown name
            // keeps the previous STRIKE600_US_Number, and the highlight below is applied to that
            // earlier key.
            switch ((sender as System.Windows.Shapes.Path).Name)
            {
                // US numbering matches the JP numbering from Escape through BracketRight (0 to
                // 69); the two diverge from Backslash onward.
                case "RadioButton_Escape": Class_STRIKE600.STRIKE600_US_Number = 0; break;
                case "RadioButton_F1": Class_STRIKE600.STRIKE600_US_Number = 1; break;
                case "RadioButton_F2": Class_STRIKE600.STRIKE600_US_Number = 2; break;
                case "RadioButton_F3": Class_STRIKE600.STRIKE600_US_Number = 3; break;
                case "RadioButton_F4": Class_STRIKE600.STRIKE600_US_Number = 4; break;
                case "RadioButton_F5": Class_STRIKE600.STRIKE600_US_Number = 5; break;
                case "RadioButton_F6": Class_STRIKE600.STRIKE600_US_Number = 6; break;
                case "RadioButton_F7": Class_STRIKE600.STRIKE600_US_Number = 7; break;
                case "RadioButton_F8": Class_STRIKE600.STRIKE600_US_Number = 8; break;
                case "RadioButton_F9": Class_STRIKE600.STRIKE600_US_Number = 9; break;
                case "RadioButton_F10": Class_STRIKE600.STRIKE600_US_Number = 10; break;
                case "RadioButton_F11": Class_STRIKE600.STRIKE600_US_Number = 11; break;
                case "RadioButton_F12": Class_STRIKE600.STRIKE600_US_Number = 12; break;
                case "RadioButton_PrintScreen": Class_STRIKE600.STRIKE600_US_Number = 13; break;
                case "RadioButton_ScrollLock": Class_STRIKE600.STRIKE600_US_Number = 14; break;
                case "RadioButton_PauseBreak": Class_STRIKE600.STRIKE600_US_Number = 15; break;
                case "RadioButton_Insert": Class_STRIKE600.STRIKE600_US_Number = 16; break;
                case "RadioButton_Home": Class_STRIKE600.STRIKE600_US_Number = 17; break;
                case "RadioButton_PageUp": Class_STRIKE600.STRIKE600_US_Number = 18; break;
                case "RadioButton_Delete": Class_STRIKE600.STRIKE600_US_Number = 19; break;
                case "RadioButton_End": Class_STRIKE600.STRIKE600_US_Number = 20; break;
                case "RadioButton_PageDown": Class_STRIKE600.STRIKE600_US_Number = 21; break;
                case "RadioButton_UpArrow": Class_STRIKE600.STRIKE600_US_Number = 22; break;
                case "RadioButton_LeftArrow": Class_STRIKE600.STRIKE600_US_Number = 23; break;
                case "RadioButton_DownArrow": Class_STRIKE600.STRIKE600_US_Number = 24; break;
                case "RadioButton_RightArrow": Class_STRIKE600.STRIKE600_US_Number = 25; break;
                case "RadioButton_NumLock": Class_STRIKE600.STRIKE600_US_Number = 26; break;
                case "RadioButton_KeypadSlash": Class_STRIKE600.STRIKE600_US_Number = 27; break;
                case "RadioButton_KeypadAsterisk": Class_STRIKE600.STRIKE600_US_Number = 28; break;
                case "RadioButton_KeypadMinus": Class_STRIKE600.STRIKE600_US_Number = 29; break;
                case "RadioButton_Keypad7": Class_STRIKE600.STRIKE600_US_Number = 30; break;
                case "RadioButton_Keypad8": Class_STRIKE600.STRIKE600_US_Number = 31; break;
                case "RadioButton_Keypad9": Class_STRIKE600.STRIKE600_US_Number = 32; break;
                case "RadioButton_KeypadPlus": Class_STRIKE600.STRIKE600_US_Number = 33; break;
                case "RadioButton_Keypad4": Class_STRIKE600.STRIKE600_US_Number = 34; break;
                case "RadioButton_Keypad5": Class_STRIKE600.STRIKE600_US_Number = 35; break;
                case "RadioButton_Keypad6": Class_STRIKE600.STRIKE600_US_Number = 36; break;
                case "RadioButton_Keypad1": Class_STRIKE600.STRIKE600_US_Number = 37; break;
                case "RadioButton_Keypad2": Class_STRIKE600.STRIKE600_US_Number = 38; break;
                case "RadioButton_Keypad3": Class_STRIKE600.STRIKE600_US_Number = 39; break;
                case "RadioButton_Keypad0": Class_STRIKE600.STRIKE600_US_Number = 40; break;
                case "RadioButton_KeypadComma": Class_STRIKE600.STRIKE600_US_Number = 41; break;
                case "RadioButton_KeypadEnter": Class_STRIKE600.STRIKE600_US_Number = 42; break;
                case "RadioButton_GraveAccentAndTilde": Class_STRIKE600.STRIKE600_US_Number = 43; break;
                case "RadioButton_1": Class_STRIKE600.STRIKE600_US_Number = 44; break;
                case "RadioButton_2": Class_STRIKE600.STRIKE600_US_Number = 45; break;
                case "RadioButton_3": Class_STRIKE600.STRIKE600_US_Number = 46; break;
                case "RadioButton_4": Class_STRIKE600.STRIKE600_US_Number = 47; break;
                case "RadioButton_5": Class_STRIKE600.STRIKE600_US_Number = 48; break;
                case "RadioButton_6": Class_STRIKE600.STRIKE600_US_Number = 49; break;
                case "RadioButton_7": Class_STRIKE600.STRIKE600_US_Number = 50; break;
                case "RadioButton_8": Class_STRIKE600.STRIKE600_US_Number = 51; break;
                case "RadioButton_9": Class_STRIKE600.STRIKE600_US_Number = 52; break;
                case "RadioButton_0": Class_STRIKE600.STRIKE600_US_Number = 53; break;
                case "RadioButton_MinusAndUnderscore": Class_STRIKE600.STRIKE600_US_Number = 54; break;
                case "RadioButton_EqualsAndPlus": Class_STRIKE600.STRIKE600_US_Number = 55; break;
                case "RadioButton_Backspace": Class_STRIKE600.STRIKE600_US_Number = 56; break;
                case "RadioButton_Tab": Class_STRIKE600.STRIKE600_US_Number = 57; break;
                case "RadioButton_Q": Class_STRIKE600.STRIKE600_US_Number = 58; break;
                case "RadioButton_W": Class_STRIKE600.STRIKE600_US_Number = 59; break;
                case "RadioButton_E": Class_STRIKE600.STRIKE600_US_Number = 60; break;
                case "RadioButton_R": Class_STRIKE600.STRIKE600_US_Number = 61; break;
                case "RadioButton_T": Class_STRIKE600.STRIKE600_US_Number = 62; break;
                case "RadioButton_Y": Class_STRIKE600.STRIKE600_US_Number = 63; break;
                case "RadioButton_U": Class_STRIKE600.STRIKE600_US_Number = 64; break;
                case "RadioButton_I": Class_STRIKE600.STRIKE600_US_Number = 65; break;
                case "RadioButton_O": Class_STRIKE600.STRIKE600_US_Number = 66; break;
                case "RadioButton_P": Class_STRIKE600.STRIKE600_US_Number = 67; break;
                case "RadioButton_BracketLeft": Class_STRIKE600.STRIKE600_US_Number = 68; break;
                case "RadioButton_BracketRight": Class_STRIKE600.STRIKE600_US_Number = 69; break;
                // Backslash takes 70 here, which shifts every later US key one above the JP index
                // of the same name.
                case "RadioButton_Backslash": Class_STRIKE600.STRIKE600_US_Number = 70; break;
                case "RadioButton_CapsLock": Class_STRIKE600.STRIKE600_US_Number = 71; break;
                case "RadioButton_A": Class_STRIKE600.STRIKE600_US_Number = 72; break;
                case "RadioButton_S": Class_STRIKE600.STRIKE600_US_Number = 73; break;
                case "RadioButton_D": Class_STRIKE600.STRIKE600_US_Number = 74; break;
                case "RadioButton_F": Class_STRIKE600.STRIKE600_US_Number = 75; break;
                case "RadioButton_G": Class_STRIKE600.STRIKE600_US_Number = 76; break;
                case "RadioButton_H": Class_STRIKE600.STRIKE600_US_Number = 77; break;
                case "RadioButton_J": Class_STRIKE600.STRIKE600_US_Number = 78; break;
                case "RadioButton_K": Class_STRIKE600.STRIKE600_US_Number = 79; break;
                case "RadioButton_L": Class_STRIKE600.STRIKE600_US_Number = 80; break;
                case "RadioButton_SemicolonAndColon": Class_STRIKE600.STRIKE600_US_Number = 81; break;
                case "RadioButton_ApostropheAndDoubleQuote": Class_STRIKE600.STRIKE600_US_Number = 82; break;
                case "RadioButton_Enter": Class_STRIKE600.STRIKE600_US_Number = 83; break;
                case "RadioButton_LeftShift": Class_STRIKE600.STRIKE600_US_Number = 84; break;
                case "RadioButton_Z": Class_STRIKE600.STRIKE600_US_Number = 85; break;
                case "RadioButton_X": Class_STRIKE600.STRIKE600_US_Number = 86; break;
                case "RadioButton_C": Class_STRIKE600.STRIKE600_US_Number = 87; break;
                case "RadioButton_V": Class_STRIKE600.STRIKE600_US_Number = 88; break;
                case "RadioButton_B": Class_STRIKE600.STRIKE600_US_Number = 89; break;
                case "RadioButton_N": Class_STRIKE600.STRIKE600_US_Number = 90; break;
                case "RadioButton_M": Class_STRIKE600.STRIKE600_US_Number = 91; break;
                case "RadioButton_CommaAndLessThan": Class_STRIKE600.STRIKE600_US_Number = 92; break;
                case "RadioButton_PeriodAndBiggerThan": Class_STRIKE600.STRIKE600_US_Number = 93; break;
                case "RadioButton_SlashAndQuestionMark": Class_STRIKE600.STRIKE600_US_Number = 94; break;
                case "RadioButton_RightShift": Class_STRIKE600.STRIKE600_US_Number = 95; break;
                case "RadioButton_LeftCtrl": Class_STRIKE600.STRIKE600_US_Number = 96; break;
                case "RadioButton_LeftGui": Class_STRIKE600.STRIKE600_US_Number = 97; break;
                case "RadioButton_LeftAlt": Class_STRIKE600.STRIKE600_US_Number = 98; break;
                case "RadioButton_Space": Class_STRIKE600.STRIKE600_US_Number = 99; break;
                // RightAlt at 100 has no JP counterpart and shifts RightGui and RightCtrl one step
                // further, to 101 and 102.
                case "RadioButton_RightAlt": Class_STRIKE600.STRIKE600_US_Number = 100; break;
                case "RadioButton_RightGui": Class_STRIKE600.STRIKE600_US_Number = 101; break;
                case "RadioButton_RightCtrl": Class_STRIKE600.STRIKE600_US_Number = 102; break;
                // MM at 103 and the four media keys at 104 to 107 close the US list, so US indexes
                // run from 0 to 107, which is 108 keys. The same-named JP media keys sit at 108 to
                // 111 instead.
                case "RadioButton_MM": Class_STRIKE600.STRIKE600_US_Number = 103; break;
                case "RadioButton_back": Class_STRIKE600.STRIKE600_US_Number = 104; break;
                case "RadioButton_play_pause": Class_STRIKE600.STRIKE600_US_Number = 105; break;
                case "RadioButton_next": Class_STRIKE600.STRIKE600_US_Number = 106; break;
                case "RadioButton_mute": Class_STRIKE600.STRIKE600_US_Number = 107; break;
            }

            // The hover fill is white with an alpha of 33 out of 255, about 13% coverage, so the
            // key's base art shows through. Opacity is raised to 1 below, so this alpha alone sets
            // how faint the fill is.
            Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            // Unlike the click handler, hover sets the stroke brush itself, to opaque white. These
            // values replace whatever fill and stroke the shape had before, and this handler keeps
            // no copy of them.
            Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            // A thickness of 4 matches the outline width the JP click handler uses for a painted
            // key.
            Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].StrokeThickness = 4D;
            // Full opacity sets the hovered key apart from the 0.4 that the JP click handler uses
            // for both the painted and the cleared look.
            Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Opacity = 1D;
        }


        #endregion
        #endregion
    }
}
