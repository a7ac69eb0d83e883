using System.Windows.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Builds the ordered selector list for the STRIKE600 US layout. The class holds no state of
    /// its own; it fills Class_STRIKE600.STRIKE600_RadioButtonList_US from controls on
    /// MainData.main_window.Panel_STRIKE600.
    /// </summary>
    public static partial class Multimedia
    {
        /// <summary>
        /// Must run after MainData.main_window and its Panel_STRIKE600 exist, since every Add reads
        /// a control from that panel. It touches WPF controls and a shared list, so it belongs on
        /// the UI thread.
        /// </summary>
        public static void List_STRIKE600_US()
        {
            // Clearing first makes the method safe to call more than once. Without it, each call
            // would append a second full copy of the keys, and every index past the first pass
            // would point at a repeated selector.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Clear();

            // Escape Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Escape);//Escape Key

            // F Keys
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F1);//F1 Key
            // The list position, not the control name, is what identifies a key. Inserting,
            // removing or swapping any Add shifts the index of every key after it.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F2);//F2 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F3);//F3 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F4);//F4 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F5);//F5 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F6);//F6 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F7);//F7 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F8);//F8 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F9);//F9 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F10);//F10 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F11);//F11 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F12);//F12 Key

            // PrintScreen, ScrollLock and PauseBreak follow F12 directly, keeping the top row
            // contiguous before the navigation cluster begins.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_PrintScreen); //PrintScreen  Key

            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_ScrollLock); //ScrollLock Key

            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_PauseBreak);//PauseBreak Key

            // The navigation block goes upper row first (Insert, Home, PageUp), then lower row
            // (Delete, End, PageDown), all ahead of the arrows.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Insert);//Insert Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Home);//Home Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_PageUp);//PageUp Key

            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Delete);//Delete Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_End);//End Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_PageDown);//PageDown Key


            // Arrow Keys
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_UpArrow);//UpArrow Key
            // The arrow order is Up, Left, Down, Right. This is not clockwise, so keep it as
            // written when adding or moving arrow entries.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_LeftArrow);//LeftArrow Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_DownArrow);//DownArrow Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_RightArrow);//RightArrow Key

            // Numpad Lock Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_NumLock);//NumLock Key

            // Keypad 3
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_KeypadSlash);//KeypadSlash Key
            // The keypad comes before the main alphanumeric block, so its indices sit between the
            // arrows and the tilde key.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_KeypadAsterisk);//KeypadAsterisk Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_KeypadMinus);//KeypadMinus Key

            // The keypad rows run top to bottom. KeypadPlus closes the 7-8-9 row and KeypadEnter
            // closes the last row, each placed once at the end of the row where it starts.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad7);//Keypad7 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad8);//Keypad8 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad9);//Keypad9 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_KeypadPlus);//KeypadPlus Key

            // Keypad 2
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad4);//Keypad4 Key
            // This row has only three entries because KeypadPlus was already added at the end of
            // the row above.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad5);//Keypad5 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad6);//Keypad6 Key

            // Keypad 1
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad1);//Keypad1 Key
            // Keypad 1 to 3 follow 4 to 6, continuing the top-to-bottom row order.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad2);//Keypad2 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad3);//Keypad3 Key

            // Keypad 0
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Keypad0);//Keypad0 Key
            // The decimal key is named KeypadComma here and is placed between Keypad0 and
            // KeypadEnter, closing the bottom keypad row.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_KeypadComma);//KeypadComma Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_KeypadEnter);//KeypadEnter Key

            // tilde Row
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_GraveAccentAndTilde); // ` ~ Key

            // 1 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_1);

            // 2 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_2);

            // 3 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_3);

            // 4 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_4);

            // 5 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_5);

            // 6 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_6);

            // 7 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_7);

            // 8 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_8);

            // 9 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_9);

            // 0 Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_0);

            // MinusAndUnderscore Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_MinusAndUnderscore);//MinusAndUnderscore Key

            // EqualWithPlus
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EqualsAndPlus);//EqualWithPlus Key

            // Backspace
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Backspace);//Backspace Key

            // Tab
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Tab);//Tab Key

            // Q Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Q);//Q Key

            // W Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_W);//W Key

            // E Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_E);//E Key

            // R Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_R);//R Key

            // T Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_T);//T Key

            // Y Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Y);//Y Key

            // U Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_U);//U Key

            // I Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_I);//I Key

            // O Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_O);//O Key

            // P Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_P);//P Key

            // BracketLeft
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_BracketLeft);//BracketLeft Key

            // BracketRight
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_BracketRight);//BracketRight Key

            // Backslash
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Backslash); //Backslash Key

            // CapsLock
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_CapsLock);//CapsLock Key

            // A Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_A);//A Key

            // S Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_S);//S Key

            // D Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_D);//D Key

            // F Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_F);                  //F Key

            // G Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_G);//G Key

            // H Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_H);//H Key

            // J Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_J);//J Key

            // K Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_K);//K Key

            // L Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_L);//L Key

            // Semicolon
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_SemicolonAndColon);//Semicolon Key 

            // ApostropheWithDoubleQuote
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_ApostropheAndDoubleQuote);//ApostropheWithDoubleQuote Key

            // Enter
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Enter);//Enter Key

            // LeftShift
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_LeftShift);//LeftShift Key

            // Z Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Z);//Z Key

            // X Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_X);//X Key

            // C Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_C);//C Key

            // V Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_V);//V Key

            // B Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_B);//B Key

            // N Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_N);//N Key

            // M Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_M);//M Key

            // CommaBar
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_CommaAndLessThan);//CommaBar Key

            // PeriodDot
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_PeriodAndBiggerThan);//PeriodDot Key

            // SlashQuestion
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_SlashAndQuestionMark);//SlashQuestion Key

            // RightShift
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_RightShift);//RightShift Key


            // Left Ctrl
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_LeftCtrl);//LeftCtrl Key
            // The bottom-left order is Ctrl, Gui, Alt. The right side mirrors it outward from
            // Space as Alt, Gui, Ctrl.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_LeftGui);//LeftGui Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_LeftAlt);//LeftAlt Key

            // Space Key
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_Space);//Space Key

            // RightAlt
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_RightAlt);//RightAlt Key

            // RightGui
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_RightGui);//RightGui Key

            // RightCtrl
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_RightCtrl);//RightCtrl Key

            // Mode Manager / MM
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_MM);

            // Multimedia
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_back);
            // The four media selectors (back, play_pause, next, mute) come last, after MM. Adding
            // a new main-area key anywhere above them changes the media keys' indices as well.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_play_pause);
            // Media entries are kept in their physical order, with play_pause between back and
            // next.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_next);
            // mute is the final entry. The list ends with 105 selectors, so mute sits at index 104
            // in zero-based terms. Any code that uses a fixed count must change if keys are added
            // or removed.
            Class_STRIKE600.STRIKE600_RadioButtonList_US.Add(MainData.main_window.Panel_STRIKE600.RadioButton_mute);
        }
    }
}
