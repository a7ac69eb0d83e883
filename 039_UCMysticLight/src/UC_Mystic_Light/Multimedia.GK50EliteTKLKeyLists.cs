/*
 * Fills two shared collections on Class_GK50ELITE_TKL with the per-key radio buttons of the main
 * window's Panel_GK50ELITE_TKL panel, one collection for the US layout and one for the EU layout.
 * Each method first empties its target collection and then adds the controls one at a time, so
 * calling it again rebuilds the collection instead of appending a second copy. The two methods
 * write to different collections and only read controls that already exist on the panel, so
 * neither depends on the other and they can run in either order. Both need MainData.main_window
 * and its panel to exist before they are called. The US method adds 87 controls and the EU method
 * 88; the two sequences pair key for key up to BracketRight and then diverge.
 */
namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        #region GK50 TKL Lists

        // GK50ELITE GK50 US listviews

        public static void List_GK50ELITE_TKL_US()
        {
            // Clearing first keeps this collection at the 87 entries added below however often the
            // method runs; without it, each call would append another full set. If
            // MainData.main_window or its panel is null, the first Add throws a
            // NullReferenceException after the Clear has already run, which leaves the collection
            // empty rather than holding the previous set.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Clear();
            // Entries are added in the order of these calls, so anything that reads the collection
            // by position sees Escape at index 0, F1 at 1 and F12 at 12. Reordering, inserting or
            // removing an Add shifts the position of every entry that follows it.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Escape);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F5);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F6);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F7);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F8);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F9);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F10);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F11);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F12);
            // PrintScreen, ScrollLock and PauseBreak follow the function row at indices 13 to 15,
            // ahead of the navigation keys.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_PrintScreen);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_ScrollLock);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_PauseBreak);
            // The six navigation keys go Insert, Home, PageUp, then Delete, End, PageDown, taking
            // indices 16 to 21.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Insert);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Home);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_PageUp);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Delete);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_End);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_PageDown);
            // The arrows are added Up, Left, Down, Right at indices 22 to 25, so any lookup by
            // position has to follow this sequence, not a clockwise or alphabetical one.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_UpArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_LeftArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_DownArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_RightArrow);
            // The main block starts here with the number row, running from GraveAccentAndTilde at
            // index 26 to Backspace at index 39.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_GraveAccentAndTilde);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_5);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_6);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_7);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_8);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_9);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_0);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_MinusAndUnderscore);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EqualsAndPlus);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Backspace);
            // Tab opens the upper letter row at index 40, with Q at 41 and P at 50, followed by
            // the two bracket keys at 51 and 52.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Tab);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Q);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_W);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_E);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_R);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_T);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Y);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_U);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_I);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_O);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_P);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_BracketLeft);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_BracketRight);
            // Backslash, at index 53, exists only in the US list. The EU list leaves it out, so
            // from CapsLock onward each shared key sits one position lower there. For example,
            // CapsLock is 54 here and 53 in the EU list.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Backslash);
            // The home row runs CapsLock (54), then A (55) through L (63), and then the two
            // punctuation keys at 64 and 65.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_CapsLock);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_A);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_S);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_D);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_F);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_G);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_H);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_J);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_K);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_L);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_SemicolonAndColon);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_ApostropheAndDoubleQuote);
            // Enter is at index 66 here and at 65 in the EU list, which is the one-position offset
            // caused by the missing Backslash.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Enter);
            // LeftShift at 67 starts the bottom letter row, with Z at 68 through M at 74, and the
            // row ends with RightShift at 78.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_LeftShift);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Z);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_X);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_C);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_V);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_B);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_N);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_M);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_CommaAndLessThan);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_PeriodAndBiggerThan);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_SlashAndQuestionMark);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_RightShift);
            // The bottom row is added left to right, LeftCtrl, LeftGui, LeftAlt, Space, RightAlt,
            // RightGui, RightCtrl, at indices 79 to 85.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_LeftCtrl);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_LeftGui);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_LeftAlt);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_Space);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_RightAlt);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_RightGui);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_RightCtrl);
            // RadioButton_MM is the last US entry, at index 86, and has no counterpart in the EU
            // list, which instead ends with three controls of its own.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_MM);
        }

        // GK50ELITE GK50 EU listviews

        public static void List_GK50ELITE_TKL_EU()
        {
            // Uses the same clear-then-add pattern as the US method, but targets
            // GK50_RadioButtonList_EU and only the controls whose names carry the EU_ prefix, so
            // refreshing one layout's collection leaves the other untouched. It adds 88 entries,
            // one more than the US list, because it drops Backslash and MM but appends three extra
            // controls at the end. The null behavior is the same: a missing main window or panel
            // throws at the first Add after this Clear has emptied the collection.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Clear();
            // Escape is index 0 here as well. Through BracketRight at index 52, the EU sequence
            // pairs one to one with the US sequence, so within that range a position refers to the
            // matching key in both collections.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Escape);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F5);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F6);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F7);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F8);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F9);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F10);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F11);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F12);
            // PrintScreen, ScrollLock and PauseBreak again take indices 13 to 15, and the
            // navigation keys and arrows that follow keep the same order and indices (16 to 25) as
            // the US list.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_PrintScreen);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_ScrollLock);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_PauseBreak);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Insert);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Home);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_PageUp);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Delete);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_End);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_PageDown);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_UpArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_LeftArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_DownArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_RightArrow);
            // The number row again spans GraveAccentAndTilde at 26 to Backspace at 39, matching
            // the US indices exactly.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_GraveAccentAndTilde);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_5);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_6);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_7);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_8);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_9);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_0);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_MinusAndUnderscore);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_EqualsAndPlus);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Backspace);
            // Tab at 40 and Q at 41 through P at 50 line up with the US list, because no key has
            // been dropped yet.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Tab);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Q);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_W);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_E);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_R);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_T);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Y);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_U);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_I);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_O);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_P);
            // BracketLeft and BracketRight close the upper letter row at 51 and 52, which are the
            // last positions shared index for index with the US list.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_BracketLeft);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_BracketRight);
            // No Backslash is added between BracketRight and CapsLock, so CapsLock takes index 53
            // and every later shared key is one lower than its US counterpart. RightCtrl, for
            // example, is 85 in the US list and 84 here.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_CapsLock);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_A);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_S);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_D);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_F);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_G);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_H);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_J);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_K);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_L);
            // The two punctuation keys after L sit at 63 and 64 here, against 64 and 65 in the US
            // list.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_SemicolonAndColon);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_ApostropheAndDoubleQuote);
            // Enter lands at 65 and LeftShift at 66, against 66 and 67 in the US list. The bottom
            // letter row then follows in the same key order, ending with RightShift at 77.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Enter);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_LeftShift);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Z);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_X);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_C);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_V);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_B);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_N);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_M);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_CommaAndLessThan);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_SlashAndQuestionMark);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_RightShift);
            // The bottom row keeps the US order from LeftCtrl to RightCtrl, here at indices 78 to
            // 84.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_LeftCtrl);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_LeftGui);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_LeftAlt);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Space);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_RightAlt);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_RightGui);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_RightCtrl);
            // The last three entries appear only in the EU list: RadioButton_EU_dragon at 85,
            // RadioButton_EU_Code45 at 86 and RadioButton_EU_Code42 at 87. Together with the
            // dropped Backslash and MM, they bring the count to 88 against the US list's 87.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_dragon);
            // RadioButton_EU_Code45 is added before RadioButton_EU_Code42. Their order comes only
            // from these calls, not from the digits in their names, so swapping the lines swaps
            // their positions.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Code45);
            // This is the final Add, so the EU collection ends at index 87. Any new EU-only
            // control appended below would take index 88.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_EU_Code42);
        }

        #endregion
    }
}
