/*
 * Rebuilds one ordered collection of this control's key radio buttons, stored on the device object
 * reached through DataCenter._MainWindow. Which collection is rebuilt depends on the keyboard
 * layout language set on that device. An outer switch on Language picks the target: US and KR
 * share GK50_RadioButtonList_US, while EU and JP each have their own collection. An inner switch
 * on the main window's KeyboardType lets only Strike_Pro and Interceptor_Streak do any work. The
 * chosen collection is cleared and refilled in a fixed sequence, so its contents afterwards depend
 * only on the Add calls below. The other two collections keep whatever they held before.
 */
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_Strike : UserControl
    {
        #region "Basic - RadioButtonList"
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is on one of the three
        /// collections held by DataCenter._MainWindow.Device_Keyboard_Strike. Both
        /// DataCenter._MainWindow and Device_Keyboard_Strike must be non-null when it runs, because
        /// the first switch dereferences them and would throw a NullReferenceException otherwise.
        /// The collections outlive the call and are shared with any code that holds the device
        /// object. That code sees the new contents as soon as this method returns.
        /// </summary>
        private void RadioButtonList()
        {
            // The language comes from the device object, not from this control. Whatever value
            // Device_Keyboard_Strike.Language holds at call time decides the target collection. A
            // language value with no case label below leaves the switch without touching any
            // collection.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
            {
                // US and KR are stacked labels with nothing between them, so a KR device takes
                // exactly the same path as a US device. There is no separate KR collection or KR
                // control set in this method; both fill GK50_RadioButtonList_US with the
                // Strike_Pro_RadioButton_ controls.
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                    // This inner switch reads KeyboardType from the main window rather than from
                    // the device. For any keyboard type other than the two labels below, no case
                    // matches. The US collection is then neither cleared nor refilled and keeps
                    // its earlier entries, possibly from a previous call made under another type.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        // Strike_Pro and Interceptor_Streak share one set of controls and one
                        // order. The same pair of stacked labels gates each of the three language
                        // branches in this method.
                        case MainWindow.EnumKeyboardType.Strike_Pro:
                        case MainWindow.EnumKeyboardType.Interceptor_Streak:
                            // Clearing first is what makes the method repeatable. Without it, a
                            // second call would append all 103 controls again, and a second Escape
                            // entry would follow the first KeypadComma at index 103. Every reader
                            // of the collection would then see doubled keys.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Clear();
                            // Entries take positions in Add order. Escape lands at index 0 and the
                            // final Add, KeypadComma, at index 102, so this branch yields 103
                            // entries. Code that reads the collection by position depends on this
                            // order. Inserting, removing or moving a single line shifts the index
                            // of every control after it.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Escape);
                            // F1 through F12 take indices 1 to 12, so each function key's index
                            // equals its number. For example, F7 is added seventh after Escape and
                            // sits at index 7.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F10);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F11);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F12);
                            // PrintScreen, ScrollLock and PauseBreak take indices 13, 14 and 15.
                            // The EU and JP branches put their own controls of the same names at
                            // the same three indices.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_PrintScreen);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_ScrollLock);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_PauseBreak);
                            // GraveAccentAndTilde sits at index 16, the same as in the EU branch.
                            // In the JP branch, index 16 goes to a control named FHK instead.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_GraveAccentAndTilde);
                            // The digit row runs 1 to 9 and then 0, occupying indices 17 to 26.
                            // Digit d from 1 to 9 therefore sits at 16 plus d, so 5 is at 21,
                            // while 0 comes last at 26.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_0);
                            // MinusAndUnderscore is at 27, EqualsAndPlus at 28 and Backspace at
                            // 29, matching the EU branch. JP adds three entries after 0 rather
                            // than two, which moves its Backspace up to 30.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_MinusAndUnderscore);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_EqualsAndPlus);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Backspace);
                            // Insert, Home and PageUp take 30, 31 and 32, and Tab follows at 33.
                            // Up to this point the US and EU orders are identical entry for entry.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Insert);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Home);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_PageUp);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Tab);
                            // Q through P fill indices 34 to 43 in the order written, so Q is 34,
                            // T is 38 and P is 43.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Q);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_W);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_E);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_R);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_T);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Y);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_U);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_I);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_O);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_P);
                            // BracketLeft is at 44, BracketRight at 45 and Backslash at 46. The EU
                            // branch leaves Backslash out at this point, so index 46 holds Delete
                            // there. The same position therefore names different keys in different
                            // collections.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_BracketLeft);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_BracketRight);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Backslash);
                            // Delete, End and PageDown take 47, 48 and 49, and CapsLock follows at
                            // 50. In EU each of these sits one lower; JP lands on the same 47 to
                            // 50.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Delete);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_End);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_PageDown);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_CapsLock);
                            // A through L fill indices 51 to 59. For example, G is the fifth
                            // letter added here and sits at 55.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_A);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_S);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_D);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_F);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_G);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_H);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_J);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_K);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_L);
                            // SemicolonAndColon is at 60 and ApostropheAndDoubleQuote at 61. EU
                            // holds these at 59 and 60 and then adds TildeAndPoundsign at 61, an
                            // entry with no counterpart in this list.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_SemicolonAndColon);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_ApostropheAndDoubleQuote);
                            // LeftShift at 62 is where the US and EU indices line up again. Before
                            // this point EU has one entry fewer (no Backslash after BracketRight)
                            // and one extra (TildeAndPoundsign), so the net difference is zero.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_LeftShift);
                            // Z through M take 63 to 69. CommaAndLessThan, PeriodAndBiggerThan and
                            // SlashAndQuestionMark follow at 70, 71 and 72.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Z);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_X);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_C);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_V);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_B);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_N);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_M);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_CommaAndLessThan);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_PeriodAndBiggerThan);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_SlashAndQuestionMark);
                            // RightShift is at 73 and UpArrow at 74. UpArrow comes before the
                            // modifier row and is not next to the other three arrows at 81 to 83,
                            // so the arrow keys do not form a contiguous range.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_RightShift);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_UpArrow);
                            // The bottom row in this order is LeftCtrl 75, LeftGui 76, LeftAlt 77,
                            // Space 78, RightAlt 79 and RightCtrl 80. EU keeps the same sequence
                            // one index higher.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_LeftCtrl);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_LeftGui);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_LeftAlt);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Space);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_RightAlt);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_RightCtrl);
                            // LeftArrow, DownArrow and RightArrow take 81, 82 and 83.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_LeftArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_DownArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_RightArrow);
                            // Enter is added after the arrows at 84, and RightGui follows it at
                            // 85. The order here is not grouped by key kind, so keep these
                            // positions as they are when editing.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Enter);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_RightGui);
                            // NumLock is at 86, KeypadSlash at 87, KeypadAsterisk at 88 and
                            // KeypadMinus at 89. KeypadMinus comes before the keypad digits here,
                            // whereas the EU branch adds it near the very end.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_NumLock);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_KeypadSlash);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_KeypadAsterisk);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_KeypadMinus);
                            // Keypad7, Keypad8 and Keypad9 take 90 to 92, and KeypadPlus sits
                            // between them and Keypad4 at 93.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_KeypadPlus);
                            // Keypad4, Keypad5 and Keypad6 take 94 to 96, and Keypad1, Keypad2 and
                            // Keypad3 follow at 97 to 99.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad3);
                            // KeypadEnter is at 100, ahead of Keypad0 at 101, so the keypad digits
                            // are not added in numeric order.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_KeypadEnter);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_Keypad0);
                            // KeypadComma closes the list at index 102, for a count of 103. This
                            // is one fewer than EU and four fewer than JP.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US.Add(Strike_Pro_RadioButton_KeypadComma);
                            // This break leaves the inner switch, and the brace on the same line
                            // closes it. Control then reaches the outer break below.
                            break; }
                    // C# forbids falling from one switch section into the next. This break is what
                    // keeps a US or KR device from running on into the EU section, and the
                    // compiler rejects the code without it.
                    break;
                // EU fills GK50_RadioButtonList_EU with controls named Strike_Pro_EU_RadioButton_.
                // These are a separate set from the US/KR controls even where the key names match,
                // so no US control ends up in this collection.
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                    // The same keyboard-type gate applies here. For any type other than the two
                    // labels below, the EU collection is left exactly as it was.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.Strike_Pro:
                        case MainWindow.EnumKeyboardType.Interceptor_Streak:
                            // The EU collection is emptied first and then receives 104 entries, at
                            // indices 0 to 103, one more than the US branch.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Clear();
                            // Escape at 0, F1 to F12 at 1 to 12, PrintScreen, ScrollLock and
                            // PauseBreak at 13 to 15, and GraveAccentAndTilde at 16 all match the
                            // US indices exactly.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Escape);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F10);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F11);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F12);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_PrintScreen);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_ScrollLock);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_PauseBreak);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_GraveAccentAndTilde);
                            // The digits at 17 to 26, minus 27, equals 28, Backspace 29, Insert
                            // 30, Home 31, PageUp 32 and Tab 33 all mirror the US positions.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_0);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_MinusAndUnderscore);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_EqualsAndPlus);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Backspace);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Insert);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Home);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_PageUp);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Tab);
                            // Q through P take 34 to 43, as in US. This is the last stretch where
                            // the two collections agree before the backslash difference below.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Q);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_W);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_E);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_R);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_T);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Y);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_U);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_I);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_O);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_P);
                            // BracketLeft is at 44 and BracketRight at 45, but no Backslash
                            // follows here. Delete therefore lands at 46 instead of 47.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_BracketLeft);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_BracketRight);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Delete);
                            // End is at 47, PageDown at 48 and CapsLock at 49, each one index
                            // lower than its US counterpart.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_End);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_PageDown);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_CapsLock);
                            // A through L take 50 to 58, and SemicolonAndColon and
                            // ApostropheAndDoubleQuote follow at 59 and 60. Each is one below the
                            // US index; A is 50 here and 51 in US.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_A);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_S);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_D);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_F);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_G);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_H);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_J);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_K);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_L);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_SemicolonAndColon);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_ApostropheAndDoubleQuote);
                            // TildeAndPoundsign at 61 has no US counterpart. It brings the count
                            // back level, so LeftShift lands at 62 in both collections.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_TildeAndPoundsign);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_LeftShift);
                            // Backslash is added here, right after LeftShift, at 63. This pushes Z
                            // through M up to 64 to 70, one above US; for example, M is 69 in US
                            // and 70 here.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Backslash);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Z);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_X);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_C);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_V);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_B);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_N);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_M);
                            // CommaAndLessThan is at 71, PeriodAndBiggerThan at 72,
                            // SlashAndQuestionMark at 73, RightShift at 74 and UpArrow at 75. Each
                            // is one above US.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_CommaAndLessThan);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_PeriodAndBiggerThan);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_SlashAndQuestionMark);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_RightShift);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_UpArrow);
                            // The bottom row keeps the US sequence shifted up by one: LeftCtrl 76,
                            // LeftGui 77, LeftAlt 78, Space 79, RightAlt 80 and RightCtrl 81.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_LeftCtrl);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_LeftGui);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_LeftAlt);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Space);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_RightAlt);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_RightCtrl);
                            // LeftArrow, DownArrow and RightArrow take 82 to 84, then Enter is at
                            // 85, RightGui at 86 and NumLock at 87.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_LeftArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_DownArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_RightArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Enter);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_RightGui);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_NumLock);
                            // KeypadSlash is at 88 and KeypadAsterisk at 89, and the keypad digits
                            // start right after them. KeypadMinus does not come next as it does in
                            // US.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_KeypadSlash);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_KeypadAsterisk);
                            // Keypad7, Keypad8 and Keypad9 take 90 to 92, the same indices as in
                            // US. EU has one more main-area entry but no KeypadMinus before them,
                            // so the two offsets cancel.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad9);
                            // Keypad4, Keypad5 and Keypad6 take 93 to 95. US has KeypadPlus at 93,
                            // so from here on the keypad indices of the two collections differ
                            // again.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad6);
                            // Keypad1, Keypad2 and Keypad3 take 96 to 98, then Keypad0 is at 99
                            // and KeypadComma at 100.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_Keypad0);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_KeypadComma);
                            // KeypadMinus at 101, KeypadPlus at 102 and KeypadEnter at 103 come
                            // last in this collection. US places the same key names at 89, 93 and
                            // 100, so any lookup from a keypad key to an index has to be done per
                            // language.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_KeypadMinus);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_KeypadPlus);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU.Add(Strike_Pro_EU_RadioButton_KeypadEnter);
                        // This break leaves the inner switch after the EU collection is filled,
                        // and the brace on this line closes that switch.
                        break; }
                    // This break ends the EU section. Without it the compiler would reject the
                    // fall into the JP section.
                    break;
                // JP fills GK50_RadioButtonList_JP with controls named Strike_Pro_RadioButton_JP_.
                // This branch produces the longest collection of the three.
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                    // Only the two keyboard types below rebuild the JP collection. Any other type
                    // leaves it unchanged, including any stale entries.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.Strike_Pro:
                        case MainWindow.EnumKeyboardType.Interceptor_Streak:
                            // The JP collection is emptied first and then receives 107 entries, at
                            // indices 0 to 106.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Clear();
                            // ESC, named differently from the Escape controls of the other sets,
                            // is at 0. F1 to F12 follow at 1 to 12, then PrintScreen, ScrollLock
                            // and PauseBreak at 13 to 15.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_ESC);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F10);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F11);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F12);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_PrintScreen);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_ScrollLock);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_PauseBreak);
                            // FHK takes index 16, where the other two collections hold
                            // GraveAccentAndTilde. The digits 1 to 9 and 0 then fill 17 to 26, the
                            // same as in US and EU.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_FHK);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_3);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_0);
                            // Minus at 27, AndTilde at 28 and Underscore at 29 make three entries
                            // after 0, one more than US and EU have. Backspace therefore lands at
                            // 30.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Minus);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_AndTilde);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Underscore);
                            // Backspace 30, Insert 31, Home 32, PageUp 33 and Tab 34 all sit one
                            // above their US indices.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Backspace);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Insert);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Home);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_PageUp);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Tab);
                            // Q through P take 35 to 44, so P here is at 44 while the US P is at
                            // 43.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Q);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_W);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_E);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_R);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_T);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Y);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_U);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_I);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_O);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_P);
                            // GraveAccent at 45 and LeftParenthesis at 46 follow P, in the places
                            // where US has the two brackets. No backslash comes before Delete
                            // here, so Delete lands on 47, the same index as in US.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_GraveAccent);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_LeftParenthesis);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Delete);
                            // End at 48, PageDown at 49 and CapsLock at 50 match the US indices.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_End);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_PageDown);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_CapsLock);
                            // A through L take 51 to 59, again matching US, so L is at 59 in both
                            // collections.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_A);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_S);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_D);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_F);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_G);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_H);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_J);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_K);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_L);
                            // PlusSign at 60, Asterisk at 61 and RightParenthesis at 62 make three
                            // entries after L where US has two. This moves LeftShift to 63, one
                            // above its US and EU index of 62.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_PlusSign);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Asterisk);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_RightParenthesis);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_LeftShift);
                            // Z through M take 64 to 70, and the comma, period and slash keys
                            // follow at 71, 72 and 73. These match the EU indices rather than the
                            // US ones.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Z);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_X);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_C);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_V);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_B);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_N);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_M);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_CommaAndLessThan);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_PeriodAndBiggerThan);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_SlashAndQuestionMark);
                            // Backslash sits at 74, right after the slash key. That is a third
                            // placement for this key name: US adds it at 46 after BracketRight and
                            // EU at 63 after LeftShift.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Backslash);
                            // RightShift is at 75 and UpArrow at 76. As in the other branches,
                            // UpArrow comes before the bottom row rather than beside the other
                            // arrows.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_RightShift);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_UpArrow);
                            // LeftCtrl is at 77, LeftWin at 78 and LeftAlt at 79. This set names
                            // the key Win where the US and EU sets use Gui.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_LeftCtrl);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_LeftWin);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_LeftAlt);
                            // MubhenkanKey at 80 and HenkanKey at 82 flank Space at 81, and
                            // KanaKey follows at 83. None of these three has a counterpart in the
                            // other collections, so Space ends up at 81 rather than 78 (US) or 79
                            // (EU).
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_MubhenkanKey);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Space);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_HenkanKey);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KanaKey);
                            // RightAlt is at 84 and RightCtrl at 85, then LeftArrow, DownArrow and
                            // RightArrow take 86 to 88.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_RightAlt);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_RightCtrl);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_LeftArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_DownArrow);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_RightArrow);
                            // Enter is at 89 and NumLock follows directly at 90. This collection
                            // has no RightGui entry, unlike US and EU, which add it right after
                            // Enter.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Enter);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_NumLock);
                            // The keypad follows the US sequence rather than EU's: KeypadSlash 91,
                            // KeypadAsterisk 92 and KeypadMinus 93 come before the digits. Each is
                            // four above its US index; for example, KeypadSlash is 87 in US and 91
                            // here.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KeypadSlash);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KeypadAsterisk);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KeypadMinus);
                            // Keypad7, Keypad8 and Keypad9 take 94 to 96, with KeypadPlus between
                            // them and Keypad4 at 97, mirroring US plus four.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad7);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad8);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad9);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KeypadPlus);
                            // Keypad4, Keypad5 and Keypad6 take 98 to 100, and Keypad1, Keypad2
                            // and Keypad3 follow at 101 to 103.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad4);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad5);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad6);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad1);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad2);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad3);
                            // KeypadEnter at 104, Keypad0 at 105 and KeypadComma at 106 close the
                            // collection. These are the US indices 100, 101 and 102 plus four, for
                            // a count of 107.
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KeypadEnter);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_Keypad0);
                            DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP.Add(Strike_Pro_RadioButton_JP_KeypadComma);
                            // This break leaves the inner switch once the JP collection is
                            // complete, and the brace on the same line closes that switch.
                            break; }
                    // C# requires even the last section of a switch to end without reaching its
                    // end point, so this break is needed even though no case follows.
                    break;
            }
        }
        #endregion
    }
}
