/*
 * Gives hover feedback on the drawn keyboard. When the pointer enters a key shape, the EU or JP
 * enter handler turns the shape's Name into a row index and stores it in a shared field of
 * Class_STRIKE600. It then gives that entry of the matching shape list a faint white fill, a white
 * outline 4 wide and full opacity. The leave handlers ignore their sender and reread the stored
 * index, so a leave can only undo the key whose index is stored at that moment. On leave, the fill
 * is rebuilt from columns 2 to 4 of that key's colour-table row, opacity drops to 0.4, and column
 * 5 decides whether the outline stays. The disabled warning 1591 is the C# compiler notice for
 * publicly visible members that lack XML documentation comments.
 */
#pragma warning disable 1591

namespace UC_Mystic_Light.Animation_3rd {
    
    
    /// <summary>
    /// UC_Panel_STRIKE600
    /// </summary>
    public partial class UC_Panel_STRIKE600 : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Runs when the pointer enters one of the EU key shapes. It finds the key's position in
        /// STRIKE600_RadioButtonList_EU from the shape's Name and saves it in STRIKE600_EU_Number,
        /// where STRIKE600_MouseLeave_EU reads it back. Then it restyles that list entry. The entry
        /// at the stored index is restyled, not the sender itself, so the list order must agree
        /// with the case numbers below or a different shape lights up.
        /// </summary>
        private void STRIKE600_MouseEnter_EU(object sender, System.Windows.Input.MouseEventArgs e) {
            
            // The sender is cast with as, so a sender that is not a Path becomes null, and reading
            // Name throws NullReferenceException before anything is stored. Matching is exact,
            // case-sensitive string equality on the Name. A Name that matches no case leaves
            // STRIKE600_EU_Number at its earlier value, and the restyle below then falls on that
            // earlier key.
            switch ((sender as System.Windows.Shapes.Path).Name)
            {

                // Indices run from 0 for Escape up to 108 for mute, one per case with no gaps or
                // repeats. The EU list therefore needs at least 109 entries, and an index past its
                // end throws when the restyle lines read it.
                case "RadioButton_EU_Escape":
                    Class_STRIKE600.STRIKE600_EU_Number = 0;
                    break;

                // Each function key takes its own number as its index: F1 gives 1 and F12 gives
                // 12, with PrintScreen following at 13.
                case "RadioButton_EU_F1":
                    Class_STRIKE600.STRIKE600_EU_Number = 1;
                    break;

                case "RadioButton_EU_F2":
                    Class_STRIKE600.STRIKE600_EU_Number = 2;
                    break;

                case "RadioButton_EU_F3":
                    Class_STRIKE600.STRIKE600_EU_Number = 3;
                    break;

                case "RadioButton_EU_F4":
                    Class_STRIKE600.STRIKE600_EU_Number = 4;
                    break;

                case "RadioButton_EU_F5":
                    Class_STRIKE600.STRIKE600_EU_Number = 5;
                    break;

                case "RadioButton_EU_F6":
                    Class_STRIKE600.STRIKE600_EU_Number = 6;
                    break;

                case "RadioButton_EU_F7":
                    Class_STRIKE600.STRIKE600_EU_Number = 7;
                    break;

                case "RadioButton_EU_F8":
                    Class_STRIKE600.STRIKE600_EU_Number = 8;
                    break;

                case "RadioButton_EU_F9":
                    Class_STRIKE600.STRIKE600_EU_Number = 9;
                    break;

                case "RadioButton_EU_F10":
                    Class_STRIKE600.STRIKE600_EU_Number = 10;
                    break;

                case "RadioButton_EU_F11":
                    Class_STRIKE600.STRIKE600_EU_Number = 11;
                    break;

                case "RadioButton_EU_F12":
                    Class_STRIKE600.STRIKE600_EU_Number = 12;
                    break;

                case "RadioButton_EU_PrintScreen":
                    Class_STRIKE600.STRIKE600_EU_Number = 13;
                    break;

                case "RadioButton_EU_ScrollLock":
                    Class_STRIKE600.STRIKE600_EU_Number = 14;
                    break;

                case "RadioButton_EU_PauseBreak":
                    Class_STRIKE600.STRIKE600_EU_Number = 15;
                    break;

                case "RadioButton_EU_Insert":
                    Class_STRIKE600.STRIKE600_EU_Number = 16;
                    break;

                case "RadioButton_EU_Home":
                    Class_STRIKE600.STRIKE600_EU_Number = 17;
                    break;

                case "RadioButton_EU_PageUp":
                    Class_STRIKE600.STRIKE600_EU_Number = 18;
                    break;

                case "RadioButton_EU_Delete":
                    Class_STRIKE600.STRIKE600_EU_Number = 19;
                    break;

                case "RadioButton_EU_End":
                    Class_STRIKE600.STRIKE600_EU_Number = 20;
                    break;

                case "RadioButton_EU_PageDown":
                    Class_STRIKE600.STRIKE600_EU_Number = 21;
                    break;

                case "RadioButton_EU_UpArrow":
                    Class_STRIKE600.STRIKE600_EU_Number = 22;
                    break;

                case "RadioButton_EU_LeftArrow":
                    Class_STRIKE600.STRIKE600_EU_Number = 23;
                    break;

                case "RadioButton_EU_DownArrow":
                    Class_STRIKE600.STRIKE600_EU_Number = 24;
                    break;

                case "RadioButton_EU_RightArrow":
                    Class_STRIKE600.STRIKE600_EU_Number = 25;
                    break;

                // The keypad block runs from NumLock at 26 to KeypadEnter at 42 in the order
                // Slash, Asterisk, Minus, then 7, 8, 9, Plus, then 4, 5, 6, then 1, 2, 3, 0,
                // Comma, Enter.
                case "RadioButton_EU_NumLock":
                    Class_STRIKE600.STRIKE600_EU_Number = 26;
                    break;

                case "RadioButton_EU_KeypadSlash":
                    Class_STRIKE600.STRIKE600_EU_Number = 27;
                    break;

                case "RadioButton_EU_KeypadAsterisk":
                    Class_STRIKE600.STRIKE600_EU_Number = 28;
                    break;

                case "RadioButton_EU_KeypadMinus":
                    Class_STRIKE600.STRIKE600_EU_Number = 29;
                    break;

                case "RadioButton_EU_Keypad7":
                    Class_STRIKE600.STRIKE600_EU_Number = 30;
                    break;

                case "RadioButton_EU_Keypad8":
                    Class_STRIKE600.STRIKE600_EU_Number = 31;
                    break;

                case "RadioButton_EU_Keypad9":
                    Class_STRIKE600.STRIKE600_EU_Number = 32;
                    break;

                case "RadioButton_EU_KeypadPlus":
                    Class_STRIKE600.STRIKE600_EU_Number = 33;
                    break;

                case "RadioButton_EU_Keypad4":
                    Class_STRIKE600.STRIKE600_EU_Number = 34;
                    break;

                case "RadioButton_EU_Keypad5":
                    Class_STRIKE600.STRIKE600_EU_Number = 35;
                    break;

                case "RadioButton_EU_Keypad6":
                    Class_STRIKE600.STRIKE600_EU_Number = 36;
                    break;

                case "RadioButton_EU_Keypad1":
                    Class_STRIKE600.STRIKE600_EU_Number = 37;
                    break;

                case "RadioButton_EU_Keypad2":
                    Class_STRIKE600.STRIKE600_EU_Number = 38;
                    break;

                case "RadioButton_EU_Keypad3":
                    Class_STRIKE600.STRIKE600_EU_Number = 39;
                    break;

                case "RadioButton_EU_Keypad0":
                    Class_STRIKE600.STRIKE600_EU_Number = 40;
                    break;

                case "RadioButton_EU_KeypadComma":
                    Class_STRIKE600.STRIKE600_EU_Number = 41;
                    break;

                case "RadioButton_EU_KeypadEnter":
                    Class_STRIKE600.STRIKE600_EU_Number = 42;
                    break;

                case "RadioButton_EU_GraveAccentAndTilde":
                    Class_STRIKE600.STRIKE600_EU_Number = 43;
                    break;

                // The digit row starts at 44 for 1 and ends at 53 for 0, so digit d from 1 to 9
                // has index 43 + d. For example, 5 gives 48.
                case "RadioButton_EU_1":
                    Class_STRIKE600.STRIKE600_EU_Number = 44;
                    break;

                case "RadioButton_EU_2":
                    Class_STRIKE600.STRIKE600_EU_Number = 45;
                    break;

                case "RadioButton_EU_3":
                    Class_STRIKE600.STRIKE600_EU_Number = 46;
                    break;

                case "RadioButton_EU_4":
                    Class_STRIKE600.STRIKE600_EU_Number = 47;
                    break;

                case "RadioButton_EU_5":
                    Class_STRIKE600.STRIKE600_EU_Number = 48;
                    break;

                case "RadioButton_EU_6":
                    Class_STRIKE600.STRIKE600_EU_Number = 49;
                    break;

                case "RadioButton_EU_7":
                    Class_STRIKE600.STRIKE600_EU_Number = 50;
                    break;

                case "RadioButton_EU_8":
                    Class_STRIKE600.STRIKE600_EU_Number = 51;
                    break;

                case "RadioButton_EU_9":
                    Class_STRIKE600.STRIKE600_EU_Number = 52;
                    break;

                case "RadioButton_EU_0":
                    Class_STRIKE600.STRIKE600_EU_Number = 53;
                    break;

                case "RadioButton_EU_MinusAndUnderscore":
                    Class_STRIKE600.STRIKE600_EU_Number = 54;
                    break;

                case "RadioButton_EU_EqualsAndPlus":
                    Class_STRIKE600.STRIKE600_EU_Number = 55;
                    break;

                case "RadioButton_EU_Backspace":
                    Class_STRIKE600.STRIKE600_EU_Number = 56;
                    break;

                case "RadioButton_EU_Tab":
                    Class_STRIKE600.STRIKE600_EU_Number = 57;
                    break;

                // Letters follow the keyboard rows rather than the alphabet: Q is 58, A is 71 and
                // Z is 84. A hover on RadioButton_EU_A therefore stores 71 and restyles entry 71
                // of the list.
                case "RadioButton_EU_Q":
                    Class_STRIKE600.STRIKE600_EU_Number = 58;
                    break;

                case "RadioButton_EU_W":
                    Class_STRIKE600.STRIKE600_EU_Number = 59;
                    break;

                case "RadioButton_EU_E":
                    Class_STRIKE600.STRIKE600_EU_Number = 60;
                    break;

                case "RadioButton_EU_R":
                    Class_STRIKE600.STRIKE600_EU_Number = 61;
                    break;

                case "RadioButton_EU_T":
                    Class_STRIKE600.STRIKE600_EU_Number = 62;
                    break;

                case "RadioButton_EU_Y":
                    Class_STRIKE600.STRIKE600_EU_Number = 63;
                    break;

                case "RadioButton_EU_U":
                    Class_STRIKE600.STRIKE600_EU_Number = 64;
                    break;

                case "RadioButton_EU_I":
                    Class_STRIKE600.STRIKE600_EU_Number = 65;
                    break;

                case "RadioButton_EU_O":
                    Class_STRIKE600.STRIKE600_EU_Number = 66;
                    break;

                case "RadioButton_EU_P":
                    Class_STRIKE600.STRIKE600_EU_Number = 67;
                    break;

                case "RadioButton_EU_BracketLeft":
                    Class_STRIKE600.STRIKE600_EU_Number = 68;
                    break;

                case "RadioButton_EU_BracketRight":
                    Class_STRIKE600.STRIKE600_EU_Number = 69;
                    break;

                case "RadioButton_EU_CapsLock":
                    Class_STRIKE600.STRIKE600_EU_Number = 70;
                    break;

                case "RadioButton_EU_A":
                    Class_STRIKE600.STRIKE600_EU_Number = 71;
                    break;

                case "RadioButton_EU_S":
                    Class_STRIKE600.STRIKE600_EU_Number = 72;
                    break;

                case "RadioButton_EU_D":
                    Class_STRIKE600.STRIKE600_EU_Number = 73;
                    break;

                case "RadioButton_EU_F":
                    Class_STRIKE600.STRIKE600_EU_Number = 74;
                    break;

                case "RadioButton_EU_G":
                    Class_STRIKE600.STRIKE600_EU_Number = 75;
                    break;

                case "RadioButton_EU_H":
                    Class_STRIKE600.STRIKE600_EU_Number = 76;
                    break;

                case "RadioButton_EU_J":
                    Class_STRIKE600.STRIKE600_EU_Number = 77;
                    break;

                case "RadioButton_EU_K":
                    Class_STRIKE600.STRIKE600_EU_Number = 78;
                    break;

                case "RadioButton_EU_L":
                    Class_STRIKE600.STRIKE600_EU_Number = 79;
                    break;

                case "RadioButton_EU_SemicolonAndColon":
                    Class_STRIKE600.STRIKE600_EU_Number = 80;
                    break;

                case "RadioButton_EU_ApostropheAndDoubleQuote":
                    Class_STRIKE600.STRIKE600_EU_Number = 81;
                    break;

                case "RadioButton_EU_Enter":
                    Class_STRIKE600.STRIKE600_EU_Number = 82;
                    break;

                case "RadioButton_EU_LeftShift":
                    Class_STRIKE600.STRIKE600_EU_Number = 83;
                    break;

                case "RadioButton_EU_Z":
                    Class_STRIKE600.STRIKE600_EU_Number = 84;
                    break;

                case "RadioButton_EU_X":
                    Class_STRIKE600.STRIKE600_EU_Number = 85;
                    break;

                case "RadioButton_EU_C":
                    Class_STRIKE600.STRIKE600_EU_Number = 86;
                    break;

                case "RadioButton_EU_V":
                    Class_STRIKE600.STRIKE600_EU_Number = 87;
                    break;

                case "RadioButton_EU_B":
                    Class_STRIKE600.STRIKE600_EU_Number = 88;
                    break;

                case "RadioButton_EU_N":
                    Class_STRIKE600.STRIKE600_EU_Number = 89;
                    break;

                case "RadioButton_EU_M":
                    Class_STRIKE600.STRIKE600_EU_Number = 90;
                    break;

                case "RadioButton_EU_CommaAndLessThan":
                    Class_STRIKE600.STRIKE600_EU_Number = 91;
                    break;

                case "RadioButton_EU_PeriodAndBiggerThan":
                    Class_STRIKE600.STRIKE600_EU_Number = 92;
                    break;

                case "RadioButton_EU_SlashAndQuestionMark":
                    Class_STRIKE600.STRIKE600_EU_Number = 93;
                    break;

                case "RadioButton_EU_RightShift":
                    Class_STRIKE600.STRIKE600_EU_Number = 94;
                    break;

                case "RadioButton_EU_LeftCtrl":
                    Class_STRIKE600.STRIKE600_EU_Number = 95;
                    break;

                case "RadioButton_EU_LeftGui":
                    Class_STRIKE600.STRIKE600_EU_Number = 96;
                    break;

                case "RadioButton_EU_LeftAlt":
                    Class_STRIKE600.STRIKE600_EU_Number = 97;
                    break;

                case "RadioButton_EU_Space":
                    Class_STRIKE600.STRIKE600_EU_Number = 98;
                    break;

                // From here the EU order departs from the JP one. EU gives 99 to RightAlt, while
                // the JP handler gives 99 to RightGui, so indices from 99 upward name different
                // keys in the two lists and cannot be swapped between them.
                case "RadioButton_EU_RightAlt":
                    Class_STRIKE600.STRIKE600_EU_Number = 99;
                    break;

                case "RadioButton_EU_RightGui":
                    Class_STRIKE600.STRIKE600_EU_Number = 100;
                    break;

                case "RadioButton_EU_RightCtrl":
                    Class_STRIKE600.STRIKE600_EU_Number = 101;
                    break;

                case "RadioButton_EU_MM":
                    Class_STRIKE600.STRIKE600_EU_Number = 102;
                    break;

                case "RadioButton_EU_Backslash":
                    Class_STRIKE600.STRIKE600_EU_Number = 103;
                    break;

                case "RadioButton_EU_TildeHashtag":
                    Class_STRIKE600.STRIKE600_EU_Number = 104;
                    break;

                // The last four EU entries, 105 to 108, are the shapes named back, play_pause,
                // next and mute.
                case "RadioButton_EU_back":
                    Class_STRIKE600.STRIKE600_EU_Number = 105;
                    break;

                case "RadioButton_EU_play_pause":
                    Class_STRIKE600.STRIKE600_EU_Number = 106;
                    break;

                case "RadioButton_EU_next":
                    Class_STRIKE600.STRIKE600_EU_Number = 107;
                    break;

                case "RadioButton_EU_mute":
                    Class_STRIKE600.STRIKE600_EU_Number = 108;
                    break;
            }
            
            // An alpha of 33 out of 255 gives roughly 13 percent white coverage, so whatever lies
            // behind the shape shows through a faint white tint. Each call builds a new brush
            // rather than reusing one.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 255, 255));
            
            // The outline brush is opaque white, since FromRgb sets alpha to 255. The leave
            // handlers change only the outline thickness, so this white brush stays on the shape
            // after the pointer leaves.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            
            // A thickness of 4 marks the hovered key. On leave it is set back to 0 unless column 5
            // of the key's row holds 1, in which case this width is kept.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].StrokeThickness = 4;
            
            // Opacity 1 brings the shape to full strength during hover. The leave handlers set it
            // back to 0.4, so hovering raises the shape's opacity by a factor of 2.5.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].Opacity = 1;
        }
        
        /// <summary>
        /// JP counterpart of the EU enter handler with the same steps. It writes
        /// STRIKE600_JP_Number and restyles STRIKE600_RadioButtonList_JP, so that list needs at
        /// least 112 entries for indices 0 to 111.
        /// </summary>
        private void STRIKE600_MouseEnter_JP(object sender, System.Windows.Input.MouseEventArgs e) {
            
            // Uses the same cast and matching rules as the EU switch: a non-Path sender throws on
            // Name, and an unknown Name keeps the previous STRIKE600_JP_Number.
            switch ((sender as System.Windows.Shapes.Path).Name)
            {

                // Entries 0 to 98, Escape through Space, use the same names in the same order as
                // the EU table. For example, RadioButton_JP_Q and RadioButton_EU_Q both map to 58.
                case "RadioButton_JP_Escape":
                    Class_STRIKE600.STRIKE600_JP_Number = 0;
                    break;

                case "RadioButton_JP_F1":
                    Class_STRIKE600.STRIKE600_JP_Number = 1;
                    break;

                case "RadioButton_JP_F2":
                    Class_STRIKE600.STRIKE600_JP_Number = 2;
                    break;

                case "RadioButton_JP_F3":
                    Class_STRIKE600.STRIKE600_JP_Number = 3;
                    break;

                case "RadioButton_JP_F4":
                    Class_STRIKE600.STRIKE600_JP_Number = 4;
                    break;

                case "RadioButton_JP_F5":
                    Class_STRIKE600.STRIKE600_JP_Number = 5;
                    break;

                case "RadioButton_JP_F6":
                    Class_STRIKE600.STRIKE600_JP_Number = 6;
                    break;

                case "RadioButton_JP_F7":
                    Class_STRIKE600.STRIKE600_JP_Number = 7;
                    break;

                case "RadioButton_JP_F8":
                    Class_STRIKE600.STRIKE600_JP_Number = 8;
                    break;

                case "RadioButton_JP_F9":
                    Class_STRIKE600.STRIKE600_JP_Number = 9;
                    break;

                case "RadioButton_JP_F10":
                    Class_STRIKE600.STRIKE600_JP_Number = 10;
                    break;

                case "RadioButton_JP_F11":
                    Class_STRIKE600.STRIKE600_JP_Number = 11;
                    break;

                case "RadioButton_JP_F12":
                    Class_STRIKE600.STRIKE600_JP_Number = 12;
                    break;

                case "RadioButton_JP_PrintScreen":
                    Class_STRIKE600.STRIKE600_JP_Number = 13;
                    break;

                case "RadioButton_JP_ScrollLock":
                    Class_STRIKE600.STRIKE600_JP_Number = 14;
                    break;

                case "RadioButton_JP_PauseBreak":
                    Class_STRIKE600.STRIKE600_JP_Number = 15;
                    break;

                case "RadioButton_JP_Insert":
                    Class_STRIKE600.STRIKE600_JP_Number = 16;
                    break;

                case "RadioButton_JP_Home":
                    Class_STRIKE600.STRIKE600_JP_Number = 17;
                    break;

                case "RadioButton_JP_PageUp":
                    Class_STRIKE600.STRIKE600_JP_Number = 18;
                    break;

                case "RadioButton_JP_Delete":
                    Class_STRIKE600.STRIKE600_JP_Number = 19;
                    break;

                case "RadioButton_JP_End":
                    Class_STRIKE600.STRIKE600_JP_Number = 20;
                    break;

                case "RadioButton_JP_PageDown":
                    Class_STRIKE600.STRIKE600_JP_Number = 21;
                    break;

                case "RadioButton_JP_UpArrow":
                    Class_STRIKE600.STRIKE600_JP_Number = 22;
                    break;

                case "RadioButton_JP_LeftArrow":
                    Class_STRIKE600.STRIKE600_JP_Number = 23;
                    break;

                case "RadioButton_JP_DownArrow":
                    Class_STRIKE600.STRIKE600_JP_Number = 24;
                    break;

                case "RadioButton_JP_RightArrow":
                    Class_STRIKE600.STRIKE600_JP_Number = 25;
                    break;

                case "RadioButton_JP_NumLock":
                    Class_STRIKE600.STRIKE600_JP_Number = 26;
                    break;

                case "RadioButton_JP_KeypadSlash":
                    Class_STRIKE600.STRIKE600_JP_Number = 27;
                    break;

                case "RadioButton_JP_KeypadAsterisk":
                    Class_STRIKE600.STRIKE600_JP_Number = 28;
                    break;

                case "RadioButton_JP_KeypadMinus":
                    Class_STRIKE600.STRIKE600_JP_Number = 29;
                    break;

                case "RadioButton_JP_Keypad7":
                    Class_STRIKE600.STRIKE600_JP_Number = 30;
                    break;

                case "RadioButton_JP_Keypad8":
                    Class_STRIKE600.STRIKE600_JP_Number = 31;
                    break;

                case "RadioButton_JP_Keypad9":
                    Class_STRIKE600.STRIKE600_JP_Number = 32;
                    break;

                case "RadioButton_JP_KeypadPlus":
                    Class_STRIKE600.STRIKE600_JP_Number = 33;
                    break;

                case "RadioButton_JP_Keypad4":
                    Class_STRIKE600.STRIKE600_JP_Number = 34;
                    break;

                case "RadioButton_JP_Keypad5":
                    Class_STRIKE600.STRIKE600_JP_Number = 35;
                    break;

                case "RadioButton_JP_Keypad6":
                    Class_STRIKE600.STRIKE600_JP_Number = 36;
                    break;

                case "RadioButton_JP_Keypad1":
                    Class_STRIKE600.STRIKE600_JP_Number = 37;
                    break;

                case "RadioButton_JP_Keypad2":
                    Class_STRIKE600.STRIKE600_JP_Number = 38;
                    break;

                case "RadioButton_JP_Keypad3":
                    Class_STRIKE600.STRIKE600_JP_Number = 39;
                    break;

                case "RadioButton_JP_Keypad0":
                    Class_STRIKE600.STRIKE600_JP_Number = 40;
                    break;

                case "RadioButton_JP_KeypadComma":
                    Class_STRIKE600.STRIKE600_JP_Number = 41;
                    break;

                case "RadioButton_JP_KeypadEnter":
                    Class_STRIKE600.STRIKE600_JP_Number = 42;
                    break;

                case "RadioButton_JP_GraveAccentAndTilde":
                    Class_STRIKE600.STRIKE600_JP_Number = 43;
                    break;

                case "RadioButton_JP_1":
                    Class_STRIKE600.STRIKE600_JP_Number = 44;
                    break;

                case "RadioButton_JP_2":
                    Class_STRIKE600.STRIKE600_JP_Number = 45;
                    break;

                case "RadioButton_JP_3":
                    Class_STRIKE600.STRIKE600_JP_Number = 46;
                    break;

                case "RadioButton_JP_4":
                    Class_STRIKE600.STRIKE600_JP_Number = 47;
                    break;

                case "RadioButton_JP_5":
                    Class_STRIKE600.STRIKE600_JP_Number = 48;
                    break;

                case "RadioButton_JP_6":
                    Class_STRIKE600.STRIKE600_JP_Number = 49;
                    break;

                case "RadioButton_JP_7":
                    Class_STRIKE600.STRIKE600_JP_Number = 50;
                    break;

                case "RadioButton_JP_8":
                    Class_STRIKE600.STRIKE600_JP_Number = 51;
                    break;

                case "RadioButton_JP_9":
                    Class_STRIKE600.STRIKE600_JP_Number = 52;
                    break;

                case "RadioButton_JP_0":
                    Class_STRIKE600.STRIKE600_JP_Number = 53;
                    break;

                case "RadioButton_JP_MinusAndUnderscore":
                    Class_STRIKE600.STRIKE600_JP_Number = 54;
                    break;

                case "RadioButton_JP_EqualsAndPlus":
                    Class_STRIKE600.STRIKE600_JP_Number = 55;
                    break;

                case "RadioButton_JP_Backspace":
                    Class_STRIKE600.STRIKE600_JP_Number = 56;
                    break;

                case "RadioButton_JP_Tab":
                    Class_STRIKE600.STRIKE600_JP_Number = 57;
                    break;

                case "RadioButton_JP_Q":
                    Class_STRIKE600.STRIKE600_JP_Number = 58;
                    break;

                case "RadioButton_JP_W":
                    Class_STRIKE600.STRIKE600_JP_Number = 59;
                    break;

                case "RadioButton_JP_E":
                    Class_STRIKE600.STRIKE600_JP_Number = 60;
                    break;

                case "RadioButton_JP_R":
                    Class_STRIKE600.STRIKE600_JP_Number = 61;
                    break;

                case "RadioButton_JP_T":
                    Class_STRIKE600.STRIKE600_JP_Number = 62;
                    break;

                case "RadioButton_JP_Y":
                    Class_STRIKE600.STRIKE600_JP_Number = 63;
                    break;

                case "RadioButton_JP_U":
                    Class_STRIKE600.STRIKE600_JP_Number = 64;
                    break;

                case "RadioButton_JP_I":
                    Class_STRIKE600.STRIKE600_JP_Number = 65;
                    break;

                case "RadioButton_JP_O":
                    Class_STRIKE600.STRIKE600_JP_Number = 66;
                    break;

                case "RadioButton_JP_P":
                    Class_STRIKE600.STRIKE600_JP_Number = 67;
                    break;

                case "RadioButton_JP_BracketLeft":
                    Class_STRIKE600.STRIKE600_JP_Number = 68;
                    break;

                case "RadioButton_JP_BracketRight":
                    Class_STRIKE600.STRIKE600_JP_Number = 69;
                    break;

                case "RadioButton_JP_CapsLock":
                    Class_STRIKE600.STRIKE600_JP_Number = 70;
                    break;

                case "RadioButton_JP_A":
                    Class_STRIKE600.STRIKE600_JP_Number = 71;
                    break;

                case "RadioButton_JP_S":
                    Class_STRIKE600.STRIKE600_JP_Number = 72;
                    break;

                case "RadioButton_JP_D":
                    Class_STRIKE600.STRIKE600_JP_Number = 73;
                    break;

                case "RadioButton_JP_F":
                    Class_STRIKE600.STRIKE600_JP_Number = 74;
                    break;

                case "RadioButton_JP_G":
                    Class_STRIKE600.STRIKE600_JP_Number = 75;
                    break;

                case "RadioButton_JP_H":
                    Class_STRIKE600.STRIKE600_JP_Number = 76;
                    break;

                case "RadioButton_JP_J":
                    Class_STRIKE600.STRIKE600_JP_Number = 77;
                    break;

                case "RadioButton_JP_K":
                    Class_STRIKE600.STRIKE600_JP_Number = 78;
                    break;

                case "RadioButton_JP_L":
                    Class_STRIKE600.STRIKE600_JP_Number = 79;
                    break;

                case "RadioButton_JP_SemicolonAndColon":
                    Class_STRIKE600.STRIKE600_JP_Number = 80;
                    break;

                case "RadioButton_JP_ApostropheAndDoubleQuote":
                    Class_STRIKE600.STRIKE600_JP_Number = 81;
                    break;

                case "RadioButton_JP_Enter":
                    Class_STRIKE600.STRIKE600_JP_Number = 82;
                    break;

                case "RadioButton_JP_LeftShift":
                    Class_STRIKE600.STRIKE600_JP_Number = 83;
                    break;

                case "RadioButton_JP_Z":
                    Class_STRIKE600.STRIKE600_JP_Number = 84;
                    break;

                case "RadioButton_JP_X":
                    Class_STRIKE600.STRIKE600_JP_Number = 85;
                    break;

                case "RadioButton_JP_C":
                    Class_STRIKE600.STRIKE600_JP_Number = 86;
                    break;

                case "RadioButton_JP_V":
                    Class_STRIKE600.STRIKE600_JP_Number = 87;
                    break;

                case "RadioButton_JP_B":
                    Class_STRIKE600.STRIKE600_JP_Number = 88;
                    break;

                case "RadioButton_JP_N":
                    Class_STRIKE600.STRIKE600_JP_Number = 89;
                    break;

                case "RadioButton_JP_M":
                    Class_STRIKE600.STRIKE600_JP_Number = 90;
                    break;

                case "RadioButton_JP_CommaAndLessThan":
                    Class_STRIKE600.STRIKE600_JP_Number = 91;
                    break;

                case "RadioButton_JP_PeriodAndBiggerThan":
                    Class_STRIKE600.STRIKE600_JP_Number = 92;
                    break;

                case "RadioButton_JP_SlashAndQuestionMark":
                    Class_STRIKE600.STRIKE600_JP_Number = 93;
                    break;

                case "RadioButton_JP_RightShift":
                    Class_STRIKE600.STRIKE600_JP_Number = 94;
                    break;

                case "RadioButton_JP_LeftCtrl":
                    Class_STRIKE600.STRIKE600_JP_Number = 95;
                    break;

                case "RadioButton_JP_LeftGui":
                    Class_STRIKE600.STRIKE600_JP_Number = 96;
                    break;

                case "RadioButton_JP_LeftAlt":
                    Class_STRIKE600.STRIKE600_JP_Number = 97;
                    break;

                case "RadioButton_JP_Space":
                    Class_STRIKE600.STRIKE600_JP_Number = 98;
                    break;

                // The JP table has no RightAlt entry. RightGui takes 99 and RightCtrl 100, one
                // lower than their EU values of 100 and 101.
                case "RadioButton_JP_RightGui":
                    Class_STRIKE600.STRIKE600_JP_Number = 99;
                    break;

                case "RadioButton_JP_RightCtrl":
                    Class_STRIKE600.STRIKE600_JP_Number = 100;
                    break;

                // Indices 101 to 107 hold the shapes named dragon and JP1 to JP6, which have no
                // counterpart among the EU names.
                case "RadioButton_JP_dragon":
                    Class_STRIKE600.STRIKE600_JP_Number = 101;
                    break;

                case "RadioButton_JP_JP1":
                    Class_STRIKE600.STRIKE600_JP_Number = 102;
                    break;

                case "RadioButton_JP_JP2":
                    Class_STRIKE600.STRIKE600_JP_Number = 103;
                    break;

                case "RadioButton_JP_JP3":
                    Class_STRIKE600.STRIKE600_JP_Number = 104;
                    break;

                case "RadioButton_JP_JP4":
                    Class_STRIKE600.STRIKE600_JP_Number = 105;
                    break;

                case "RadioButton_JP_JP5":
                    Class_STRIKE600.STRIKE600_JP_Number = 106;
                    break;

                case "RadioButton_JP_JP6":
                    Class_STRIKE600.STRIKE600_JP_Number = 107;
                    break;

                // The names back, play_pause, next and mute sit at 108 to 111 here. That is three
                // higher than their EU values of 105 to 108, because of the extra JP keys before
                // them.
                case "RadioButton_JP_back":
                    Class_STRIKE600.STRIKE600_JP_Number = 108;
                    break;

                case "RadioButton_JP_play_pause":
                    Class_STRIKE600.STRIKE600_JP_Number = 109;
                    break;

                case "RadioButton_JP_next":
                    Class_STRIKE600.STRIKE600_JP_Number = 110;
                    break;

                case "RadioButton_JP_mute":
                    Class_STRIKE600.STRIKE600_JP_Number = 111;
                    break;
            }
            
            // Applies the same faint white fill as the EU hover, an alpha of 33 over white, to the
            // JP list entry at the index just stored.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 255, 255));
            
            // Opaque white outline, matching the EU hover style.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            
            // Same outline width of 4 as the EU hover, so both layouts mark a hovered key
            // identically.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].StrokeThickness = 4;
            
            // Full opacity during hover, as in the EU handler.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP[Class_STRIKE600.STRIKE600_JP_Number].Opacity = 1;
        }
        
        /// <summary>
        /// Restores the key named by STRIKE600_US_Number in the US list and colour table. It
        /// ignores its sender and reads the shared index as it stands when the pointer leaves, so
        /// the shape restored is whichever key that index names at that moment.
        /// </summary>
        private void STRIKE600_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            
            // Rebuilds the resting fill from the key's row, with column 2 as red, 3 as green and 4
            // as blue. Each value is cast to byte, so table values meant as colours must lie in 0
            // to 255. For a row holding 0, 128 and 255 in those columns, the fill becomes opaque
            // RGB(0, 128, 255), shown at the 0.4 opacity set next.
            Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(((byte)(Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 2])), ((byte)(Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 3])), ((byte)(Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 4]))));
            
            // 0.4 is the resting opacity, against 1 during hover.
            Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Opacity = 0.4;
            
            // Column 5 decides whether the outline survives the leave. Only a value of exactly 1
            // keeps the current thickness, while 0, 2 or any other value clears it. Either way the
            // stroke brush itself is left unchanged.
            if (Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 5] != 1)
            {
                // A thickness of 0 hides the outline but keeps its brush, so setting a nonzero
                // thickness later shows it again in the same colour.
                Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].StrokeThickness = 0;
            }
        }
        
        /// <summary>
        /// EU counterpart of the US leave handler. It depends on STRIKE600_MouseEnter_EU having
        /// stored the hovered key's index first, so when enter and leave come as a pair for one
        /// shape, the leave undoes exactly the key the enter highlighted.
        /// </summary>
        private void STRIKE600_MouseLeave_EU(object sender, System.Windows.Input.MouseEventArgs e) {
            
            // Reads the resting colour from STRIKE600_EU at the stored index, using columns 2 to 4
            // as red, green and blue. After a hover on Q, for example, row 58 supplies the three
            // values.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(((byte)(Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number, 2])), ((byte)(Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number, 3])), ((byte)(Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number, 4]))));
            
            // Returns the key from full hover opacity to the resting 0.4.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].Opacity = 0.4;
            
            // If row 58 holds 1 in column 5, Q keeps its white outline 4 wide after the pointer
            // leaves. Any other value sets the thickness to 0.
            if (Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number, 5] != 1)
            {
                Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number].StrokeThickness = 0;
            }
        }
    }
}
