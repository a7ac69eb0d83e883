using System.Timers;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// The keyboard page's state that its code uses and no file of this version declares, as its
    /// sibling page UC_Keyboard_Strike declares it.
    /// </summary>
    public partial class UC_GK50LP_All
    {
        public UC_GK50LP_All()
        {
            InitializeComponent();
        }

        /// <summary>The GK41's style as the keyboard reports it (1-3); 0 until it has answered.</summary>
        private int GK41_Type = 2;

        /// <summary>Set until the macro page has read the macros once after opening.</summary>
        private bool firstin = true;

        /// <summary>Ends the import state a few seconds after a macro import.</summary>
        private readonly Timer timer = new Timer();

        /// <summary>The macro names read back from the saved name file, one table a macro set.</summary>
        private string[] List_MacroName_1 = new string[29];
        private string[] List_MacroName_2 = new string[29];
        private string[] List_MacroName_3 = new string[29];

        /// <summary>
        /// The key shapes' names in the order of the keyboard class's key tables (GK50_US 103
        /// rows, GK50_EU 104, GK50_JP 108): list position i is table row i. The TKL models use the
        /// leading 86 (US) or 87 (EU) rows, which are the keys ahead of the number pad.
        /// </summary>
        private static readonly string[] KeyOrder_US =
        {
            "Escape", "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12",
            "PrintScreen", "ScrollLock", "PauseBreak", "GraveAccentAndTilde", "1", "2", "3", "4", "5", "6",
            "7", "8", "9", "0", "MinusAndUnderscore", "EqualsAndPlus", "Backspace", "Insert", "Home",
            "PageUp", "Tab", "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "BracketLeft", "BracketRight",
            "Backslash", "Delete", "End", "PageDown", "CapsLock", "A", "S", "D", "F", "G", "H", "J", "K", "L",
            "SemicolonAndColon", "ApostropheAndDoubleQuote", "LeftShift", "Z", "X", "C", "V", "B", "N", "M",
            "CommaAndLessThan", "PeriodAndBiggerThan", "SlashAndQuestionMark", "RightShift", "UpArrow",
            "LeftCtrl", "LeftGui", "LeftAlt", "Space", "RightAlt", "RightCtrl", "LeftArrow", "DownArrow",
            "RightArrow", "Enter", "RightGui", "NumLock", "KeypadSlash", "KeypadAsterisk", "KeypadMinus",
            "Keypad7", "Keypad8", "Keypad9", "KeypadPlus", "Keypad4", "Keypad5", "Keypad6", "Keypad1",
            "Keypad2", "Keypad3", "KeypadEnter", "Keypad0", "KeypadComma"
        };

        private static readonly string[] KeyOrder_EU =
        {
            "EU_Escape", "EU_F1", "EU_F2", "EU_F3", "EU_F4", "EU_F5", "EU_F6", "EU_F7", "EU_F8", "EU_F9",
            "EU_F10", "EU_F11", "EU_F12", "EU_PrintScreen", "EU_ScrollLock", "EU_PauseBreak",
            "EU_GraveAccentAndTilde", "EU_1", "EU_2", "EU_3", "EU_4", "EU_5", "EU_6", "EU_7", "EU_8", "EU_9",
            "EU_0", "EU_MinusAndUnderscore", "EU_EqualsAndPlus", "EU_Backspace", "EU_Insert", "EU_Home",
            "EU_PageUp", "EU_Tab", "EU_Q", "EU_W", "EU_E", "EU_R", "EU_T", "EU_Y", "EU_U", "EU_I", "EU_O",
            "EU_P", "EU_BracketLeft", "EU_BracketRight", "EU_Delete", "EU_End", "EU_PageDown", "EU_CapsLock",
            "EU_A", "EU_S", "EU_D", "EU_F", "EU_G", "EU_H", "EU_J", "EU_K", "EU_L", "EU_SemicolonAndColon",
            "EU_ApostropheAndDoubleQuote", "EU_EU1", "EU_LeftShift", "EU_EU2", "EU_Z", "EU_X", "EU_C", "EU_V",
            "EU_B", "EU_N", "EU_M", "EU_CommaAndLessThan", "EU_PeriodAndBiggerThan",
            "EU_SlashAndQuestionMark", "EU_RightShift", "EU_UpArrow", "EU_LeftCtrl", "EU_LeftGui",
            "EU_LeftAlt", "EU_Space", "EU_RightAlt", "EU_RightCtrl", "EU_LeftArrow", "EU_DownArrow",
            "EU_RightArrow", "EU_Enter", "EU_RightGui", "EU_NumLock", "EU_KeypadSlash", "EU_KeypadAsterisk",
            "EU_Keypad7", "EU_Keypad8", "EU_Keypad9", "EU_Keypad4", "EU_Keypad5", "EU_Keypad6", "EU_Keypad1",
            "EU_Keypad2", "EU_Keypad3", "EU_Keypad0", "EU_KeypadComma", "EU_KeypadMinus", "EU_KeypadPlus",
            "EU_KeypadEnter"
        };

        private static readonly string[] KeyOrder_JP =
        {
            "JP_Escape", "JP_F1", "JP_F2", "JP_F3", "JP_F4", "JP_F5", "JP_F6", "JP_F7", "JP_F8", "JP_F9",
            "JP_F10", "JP_F11", "JP_F12", "JP_PrintScreen", "JP_ScrollLock", "JP_PauseBreak",
            "JP_GraveAccentAndTilde", "JP_1", "JP_2", "JP_3", "JP_4", "JP_5", "JP_6", "JP_7", "JP_8", "JP_9",
            "JP_0", "JP_MinusAndUnderscore", "JP_EqualsAndPlus", "JP_JP1", "JP_Backspace", "JP_Insert",
            "JP_Home", "JP_PageUp", "JP_Tab", "JP_Q", "JP_W", "JP_E", "JP_R", "JP_T", "JP_Y", "JP_U", "JP_I",
            "JP_O", "JP_P", "JP_BracketLeft", "JP_BracketRight", "JP_Delete", "JP_End", "JP_PageDown",
            "JP_CapsLock", "JP_A", "JP_S", "JP_D", "JP_F", "JP_G", "JP_H", "JP_J", "JP_K", "JP_L",
            "JP_SemicolonAndColon", "JP_ApostropheAndDoubleQuote", "JP_JP2", "JP_LeftShift", "JP_Z", "JP_X",
            "JP_C", "JP_V", "JP_B", "JP_N", "JP_M", "JP_CommaAndLessThan", "JP_PeriodAndBiggerThan",
            "JP_SlashAndQuestionMark", "JP_JP3", "JP_RightShift", "JP_UpArrow", "JP_LeftCtrl", "JP_LeftGui",
            "JP_LeftAlt", "JP_JP4", "JP_Space", "JP_JP5", "JP_JP6", "JP_RightAlt", "JP_RightCtrl",
            "JP_LeftArrow", "JP_DownArrow", "JP_RightArrow", "JP_Enter", "JP_RightGui", "JP_NumLock",
            "JP_KeypadSlash", "JP_KeypadAsterisk", "JP_KeypadMinus", "JP_Keypad7", "JP_Keypad8", "JP_Keypad9",
            "JP_KeypadPlus", "JP_Keypad4", "JP_Keypad5", "JP_Keypad6", "JP_Keypad1", "JP_Keypad2",
            "JP_Keypad3", "JP_KeypadEnter", "JP_Keypad0", "JP_KeypadComma"
        };

        /// <summary>The prefix of the key shapes drawn for each keyboard this page serves.</summary>
        private static string KeyShapePrefix(MainWindow.EnumKeyboardType type)
        {
            switch (type)
            {
                case MainWindow.EnumKeyboardType.GK71_Sonic: return "GK71Sonic";
                case MainWindow.EnumKeyboardType.GK50_Elite: return "GK50Elite";
                case MainWindow.EnumKeyboardType.GK50_EliteTKL: return "GK50EliteTKL";
                case MainWindow.EnumKeyboardType.GK50_LPTKL: return "GK50LPTKL";
                case MainWindow.EnumKeyboardType.GK41_Lite: return "GK41_Lite";
                case MainWindow.EnumKeyboardType.GK41:
                case MainWindow.EnumKeyboardType.GK41_STALKER2: return "GK41";
                case MainWindow.EnumKeyboardType.STRIKE600: return "Strike600";
                default: return "GK50LP";
            }
        }

        /// <summary>
        /// Fills the keyboard's three key lists with this page's key shapes for the connected
        /// model, in key-table order. A key the model's drawing lacks gets a shape of its own that
        /// is never shown, so every position still lines up with its table row.
        /// </summary>
        private void RadioButtonList()
        {
            var kb = DataCenter._MainWindow.Device_Keyboard_GK50LP_All;
            string model = KeyShapePrefix(DataCenter._MainWindow.KeyboardType);
            Fill(kb.GK50_RadioButtonList_US, model, KeyOrder_US);
            Fill(kb.GK50_RadioButtonList_EU, model, KeyOrder_EU);
            Fill(kb.GK50_RadioButtonList_JP, model, KeyOrder_JP);
        }

        private void Fill(System.Collections.Generic.List<System.Windows.Shapes.Path> list, string model, string[] order)
        {
            list.Clear();
            foreach (string key in order)
            {
                list.Add(FindName(model + "_RadioButton_" + key) as System.Windows.Shapes.Path
                    ?? FindName(model + "_EU_RadioButton_" + EuKeyName(key)) as System.Windows.Shapes.Path
                    ?? new System.Windows.Shapes.Path());
            }
        }

        /// <summary>
        /// The GK41 family's EU drawings name their keys model_EU_RadioButton_key, and call the two
        /// ISO keys EU1 and EU2 TildeHashtag and Backslash.
        /// </summary>
        private static string EuKeyName(string key)
        {
            switch (key)
            {
                case "EU_EU1": return "TildeHashtag";
                case "EU_EU2": return "Backslash";
                default: return key.StartsWith("EU_") ? key.Substring(3) : key;
            }
        }
    }
}
