/*
 * Fills the button collections kept on the shared GK7080 keyboard object with this user control's
 * radio buttons. The one method reads the device's current Language through DataCenter._MainWindow
 * and picks one of six cases: GK80 or GK70, each crossed with US, EU and JP. That case empties its
 * own collection and appends the matching buttons in a fixed sequence, so a button's position in
 * insertion order depends on the layout. Only the collection for the current Language is rebuilt;
 * the other five keep whatever an earlier call put in them. Each case clears before it adds, so
 * calling again with the same Language gives the same contents rather than duplicates.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;
using static System.Windows.Forms.AxHost;
using Windows.UI.Popups;

namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rebuilds exactly one of the six button collections from this control's radio button
        /// fields. The collections belong to DataCenter._MainWindow.Device_Keyboard_GK7080, not to
        /// the control, so any code holding that device object sees the new contents once this
        /// returns. DataCenter._MainWindow and its Device_Keyboard_GK7080 must be non-null, because
        /// the switch dereferences both before any case runs. The radio button fields should
        /// already exist, since each Add passes whatever reference the field holds at that moment,
        /// null included.
        /// </summary>
        private void RadioButtonList()
        {
            // Language is read once and decides both which collection is rebuilt and which group
            // of fields goes into it. The pairing is fixed: GK80_EU always pairs
            // GK80_RadioButtonList_EU with the GK80_RadioButton_EU_ fields, never with another
            // group. If Language changes later, this method must run again to fill the collection
            // for the new value. The collection for the old value is left as it was and still
            // holds its buttons.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                // GK80 US case, 102 buttons, added from Escape through the keypad to Enter.
                // Positions in insertion order count from zero: Escape is 0 and F1 to F12 are 1 to
                // 12. The number row starts with GraveAccentAndTilde at 16, then 1 at 17 through 0
                // at 26. The keypad buttons fill 84 to 100, and the main Enter button comes last
                // at 101, after KeypadComma.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    // Clearing first keeps repeated calls from piling up entries. Without it, a
                    // second call with GK80_US would append another 102 references, giving 204
                    // entries with every button present twice. Only the US list of the GK80 group
                    // is emptied here; the EU and JP lists and all three GK70 lists are untouched
                    // in this case.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Clear();
                    // Escape goes in first, at position 0. Each later Add appends after it, so any
                    // entry's position equals the number of Add calls made before it in this case.
                    // For example, F1 has one call before it and sits at 1.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Escape);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F11);
                    // F12 is the 13th button added, position 12. This completes F1 to F12 at
                    // positions 1 to 12, a block that all six cases fill in the same order right
                    // after their first button.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PrintScreen);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_ScrollLock);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PauseBreak);
                    // GraveAccentAndTilde takes position 16. The GK80 EU, GK70 US and GK70 EU
                    // lists fill this slot with their _earthworm buttons, and both JP lists fill
                    // it with HalfAndFull.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_GraveAccentAndTilde);
                    // The number row follows at once: 1 at 17, counting up to 9 at 25.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_9);
                    // 0 is added after 9, so it sits at 26 rather than before 1. The same order
                    // holds in every case, so 0 is at position 26 in all six lists.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_MinusAndUnderscore);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_EqualsAndPlus);
                    // Backspace lands at position 29, after MinusAndUnderscore at 27 and
                    // EqualsAndPlus at 28. In the GK80 JP list an extra Or button comes before
                    // backspace and moves it to 30.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Insert);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PageUp);
                    // Tab is position 33, and the letters Q to P follow at 34 to 43.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_P);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_BracketLeft);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_BracketRight);
                    // Backslash sits at position 46, between BracketRight (45) and Delete. The
                    // GK80 EU list has no button in this slot, so its del is at 46 while this
                    // list's Delete is at 47.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Backslash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Delete);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_End);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PageDown);
                    // CapsLock is position 50 here and in the GK80 JP list, but 49 in the GK80 EU
                    // list. So a position taken from one list does not name the same key in
                    // another; the list for the active Language gives the right mapping.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_CapsLock);
                    // A to L run from 51 to 59, with SemicolonAndColon at 60 and
                    // ApostropheAndDoubleQuote at 61.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_SemicolonAndColon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_ApostropheAndDoubleQuote);
                    // LeftShift is position 62, with Z to M following at 63 to 69 and
                    // CommaAndLessThan at 70.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftShift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_CommaAndLessThan);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PeriodAndBiggerThan);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_SlashAndQuestionMark);
                    // RightShift is position 73, after SlashAndQuestionMark at 72, and UpArrow
                    // follows at 74.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightShift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_UpArrow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftCtrl);
                    // LeftGui is position 76, between LeftCtrl at 75 and LeftAlt at 77. No
                    // right-hand counterpart is added, so RightAlt at 79 is followed directly by
                    // RightCtrl at 80.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftGui);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftAlt);
                    // Space is position 78 in this list. In the GK80 EU list, EUR1 and EUR2
                    // together move space to 79, one position on.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightAlt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightCtrl);
                    // LeftArrow, DownArrow and RightArrow take 81, 82 and 83. This is the last
                    // point where the GK70 US list follows the same count; after 83 it goes
                    // straight to enter.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftArrow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_DownArrow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightArrow);
                    // NumLock opens the keypad block at position 84. The 17 buttons from NumLock
                    // through KeypadComma fill 84 to 100. The GK70 US list has none of them, which
                    // is why it stops at 85 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_NumLock);
                    // KeypadSlash, KeypadAsterisk and KeypadMinus take 85 to 87, and the digit
                    // rows start after them with Keypad7 at 88.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadSlash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadAsterisk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadMinus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad9);
                    // KeypadPlus is added after Keypad9, at 91, so the digit order is not
                    // sequential. Keypad4 to Keypad6 follow at 92 to 94, and Keypad1 to Keypad3 at
                    // 95 to 97.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadPlus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad3);
                    // KeypadEnter is position 98 and is a separate entry from the main Enter
                    // button added last. Keypad0 follows at 99 and KeypadComma at 100.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadEnter);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadComma);
                    // Enter is the final entry, position 101, so the list holds 102 buttons when
                    // this case finishes.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Enter);
                    // The break ends the GK80 US case and nothing else in the switch runs, so one
                    // call rebuilds one collection.
                    break;
                // GK80 EU case, 103 buttons, one more than the GK80 US list. It has no button
                // between rightparentheses and del, but adds EUR1 after doublequotes and EUR2
                // after leftshift. So letters from A to L sit one position lower than in the US
                // list, leftshift is level at 62, and from Z onward every position is one higher:
                // Z is 64 here and 63 there. Key names here use another spelling style, such as
                // ESC, prtscn and pgup.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    // Only GK80_RadioButtonList_EU is emptied and then rebuilt by the 103 Add
                    // calls that follow. The other five lists keep whatever an earlier call for
                    // their own Language left in them.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Clear();
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_pause);
                    // _earthworm is position 16, the slot that GraveAccentAndTilde fills in the
                    // GK80 US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_earthworm);
                    // The number row runs 1 at 17 through 0 at 26, the same positions as in every
                    // other case.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_0);
                    // minus and plus take positions 27 and 28, then backspace 29, ins 30, home 31
                    // and pgup 32. These match the US numbering for this stretch.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_plus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_pgup);
                    // tab is position 33 and Q to P follow at 34 to 43, still level with the US
                    // list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_P);
                    // leftparentheses and rightparentheses are positions 44 and 45. del follows at
                    // 46 with no backslash button between them, which is where this list falls one
                    // behind the US numbering.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_pgdn);
                    // caps is position 49, one lower than CapsLock in the GK80 US list, because of
                    // the missing slot before del.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_caps);
                    // A to L run from 50 to 58, and colon follows at 59.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_doublequotes);
                    // EUR1 is position 61, after doublequotes at 60. It has no counterpart in
                    // either US list, and it brings leftshift back level with the US list at 62.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_EUR1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftshift);
                    // EUR2 is added between leftshift (62) and Z, taking position 63. This pushes
                    // Z to 64 and M to 70.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_EUR2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_more);
                    // question is position 73, so rightshift lands at 74 and up at 75.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftctrl);
                    // win is position 77, between leftctrl at 76 and leftalt at 78.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftalt);
                    // space is position 79, one higher than Space in the GK80 US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_down);
                    // right is position 84, the last button before the keypad block. The GK70 EU
                    // list puts its enter at the next position, 85, instead.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_right);
                    // num opens the keypad block at position 85. The 17 keypad buttons run from
                    // num to num_del at 85 to 101.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_multi);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_minus);
                    // num_7 is position 89, after num, num_question and num_multi at 85 to 87 and
                    // num_minus at 88.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_9);
                    // num_add is position 92, then num_4 to num_6 at 93 to 95 and num_1 to num_3
                    // at 96 to 98.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_add);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_3);
                    // num_enter is position 99, num_0 is 100 and num_del is 101. These follow the
                    // same keypad order as the GK80 US list, each one position higher.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_enter);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_del);
                    // enter is the last of 103 entries, at position 102.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_enter);
                    // Ends the GK80 EU case; the other five collections were not touched.
                    break;
                // GK80 JP case, 106 buttons, the largest of the six. It adds an Or button between
                // plus and backspace and a Mouse button after P. Semicolon and rightparentheses
                // follow colon, Backslash follows question, and Unchange, Change and Unknow sit
                // around space. These extras move most later positions up compared with the US
                // list: rightctrl is 84 here and RightCtrl is 80 there.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    // Empties GK80_RadioButtonList_JP before the 106 Add calls, so a repeated call
                    // for GK80_JP leaves exactly 106 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Clear();
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_pause);
                    // HalfAndFull takes position 16, the slot held by GraveAccentAndTilde in the
                    // GK80 US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_HalfAndFull);
                    // The number row runs 1 at 17 through 0 at 26, as in every case.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_plus);
                    // Or is position 29, between plus at 28 and backspace, so backspace here is 30
                    // rather than 29 as in the US and EU lists.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Or);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_pgup);
                    // tab is position 34, one later than in the US and EU lists because of Or. Q
                    // to P follow at 35 to 44.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_P);
                    // Mouse is position 45, right after P at 44. leftparentheses follows at 46 and
                    // del at 47.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Mouse);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_pgdn);
                    // caps is position 50, the same as CapsLock in the GK80 US list. The extra Or
                    // earlier and the one fewer button between P and del balance out: two here
                    // against BracketLeft, BracketRight and Backslash there.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_caps);
                    // A to L run from 51 to 59 and colon follows at 60, as in the US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_colon);
                    // Semicolon and rightparentheses follow colon at positions 61 and 62, so
                    // leftshift lands at 63 here.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Semicolon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftshift);
                    // Z to M run from 64 to 70, followed by less, more and question at 71 to 73.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_question);
                    // Backslash is position 74, added after question (73) and before rightshift
                    // (75).
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Backslash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_up);
                    // leftctrl is 77, win 78 and leftalt 79. These are two higher than in the US
                    // list, after Backslash and the shifts earlier.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftalt);
                    // Unchange is position 80, between leftalt (79) and space (81). Change (82)
                    // and Unknow (83) follow space, and rightctrl comes at 84.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Unchange);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Change);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Unknow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_rightctrl);
                    // left, down and right take 85, 86 and 87, just before the keypad block.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_right);
                    // num opens the keypad block at position 88. The 17 keypad buttons run to
                    // num_del at 104.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_multi);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_minus);
                    // num_7 is position 92, after num, num_question, num_multi and num_minus at 88
                    // to 91.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_add);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_3);
                    // num_enter is position 102, then num_0 at 103 and num_del at 104.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_enter);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_del);
                    // enter closes the list at position 105, the 106th entry.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_enter);
                    // Ends the GK80 JP case.
                    break;

                // GK70 US case, 85 buttons. Up to right at position 83 it has the same number of
                // buttons as the GK80 US list, and keys named alike sit at equal positions: caps
                // and CapsLock at 50, space and Space at 78. It has no keypad buttons, so enter
                // follows right directly at 84.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US: //GK7080
                    // Empties GK70_RadioButtonList_US. The GK80 lists are separate collections and
                    // are unaffected when a GK70 Language is chosen.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Clear();
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_pause);
                    // _earthworm is position 16 here, as in both EU lists.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_earthworm);
                    // The number row runs 1 at 17 through 0 at 26.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_plus);
                    // backspace is position 29, after minus (27) and plus (28), level with the
                    // GK80 US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_pgup);
                    // tab is position 33 and Q to P follow at 34 to 43.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_P);
                    // leftparentheses (44), rightparentheses (45) and or (46) fill the three slots
                    // before del. So del is 47, as Delete is in the GK80 US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_or);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_pgdn);
                    // caps is position 50, and A to L follow at 51 to 59.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_doublequotes);
                    // leftshift is position 62 with no EUR2 entry after it, so Z is 63 and M is
                    // 69.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_more);
                    // question is position 72, then rightshift 73 and up 74.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftctrl);
                    // win is position 76, between leftctrl (75) and leftalt (77).
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftalt);
                    // space is position 78, followed by rightalt at 79 and rightctrl at 80.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_down);
                    // right is position 83, the last arrow button; the next Add is enter, not a
                    // keypad block.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_right);
                    // enter is the 85th and final entry, at position 84. None of the GK70 cases
                    // adds any num or keypad field.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_enter);
                    // Ends the GK70 US case.
                    break;
                // GK70 EU case, 86 buttons. It follows the GK80 EU sequence entry for entry from
                // ESC through right, positions 0 to 84, including EUR1 at 61 and EUR2 at 63. It
                // then adds enter at 85, where the GK80 EU list starts its keypad block.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU: //GK7080
                    // Empties GK70_RadioButtonList_EU before refilling it with 86 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Clear();
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_pause);
                    // _earthworm is position 16, as in the GK80 EU list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_earthworm);
                    // The number row runs 1 at 17 through 0 at 26.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_plus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_pgup);
                    // tab is position 33 and Q to P follow at 34 to 43.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_P);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightparentheses);
                    // del is position 46, directly after rightparentheses at 45, matching the GK80
                    // EU numbering.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_pgdn);
                    // caps is position 49, and A to L follow at 50 to 58 with colon at 59.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_doublequotes);
                    // EUR1 at 61, leftshift at 62 and EUR2 at 63 repeat the GK80 EU arrangement.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_EUR1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftshift);
                    // EUR2 pushes Z to position 64 and M to 70.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_EUR2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftctrl);
                    // win is position 77, between leftctrl (76) and leftalt (78), and space
                    // follows at 79.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_down);
                    // right is position 84, the same as in the GK80 EU list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_right);
                    // enter is the final entry, at position 85.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_enter);
                    // Ends the GK70 EU case.
                    break;
                // GK70 JP case, 89 buttons. From ESC through right (positions 0 to 87) it fills
                // the same number of slots as the GK80 JP list. That includes HalfAndFull at 16,
                // Mouse at 45, Backslash at 74, and Unchange, Change and Unknow at 80, 82 and 83.
                // With no keypad block, Enter is added at 88.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP: //GK7080
                    // Empties GK70_RadioButtonList_JP, so repeated calls leave exactly 89 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Clear();
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_pause);
                    // HalfAndFull is position 16, as in the GK80 JP list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_HalfAndFull);
                    // The number row runs 1 at 17 through 0 at 26.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_minus);
                    // GraveAccentAndTilde is position 28, between minus (27) and Or (29). The GK80
                    // JP list puts its plus button at that position.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_GraveAccentAndTilde);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Or);
                    // backspace is position 30, after Or, so tab is 34 and Q to P run from 35 to
                    // 44.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_pgup);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_P);
                    // Mouse is position 45, after P (44), with leftparentheses at 46 and del at
                    // 47.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Mouse);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_pgdn);
                    // caps is position 50 here, as in the GK80 JP list, and A to L follow at 51 to
                    // 59.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_colon);
                    // Semicolon (61) and rightparentheses (62) follow colon, so leftshift is 63
                    // and Z is 64.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Semicolon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_question);
                    // Backslash is position 74, after question (73) and before rightshift (75).
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Backslash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftalt);
                    // Unchange, space, Change and Unknow fill positions 80 to 83, between leftalt
                    // at 79 and RightCtrl at 84.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Unchange);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Change);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Unknow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_RightCtrl);
                    // left, down and right take 85, 86 and 87.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_right);
                    // Enter is the 89th and final entry, at position 88.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Enter);
                    // Ends the GK70 JP case.
                    break;
    
                // Any Language value other than these six reaches this default. The method then
                // returns without clearing or adding to any collection, so all six keep their
                // earlier contents.
                default:
                    break;
            }
        }
    
    }
}
