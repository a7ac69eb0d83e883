/*
 * Collects the Japanese-layout key radio buttons of the GK50 Elite panel into a shared list, turns
 * the GK50 Elite per-key customize table for the selected language into one comma-separated
 * string, and reads the lighting state of the GK50LP TKL keyboard into its UI part item. The load
 * path opens the shared device object, asks it for its style, maps each raw value to the index or
 * level the UI uses, clamps them to the part item's limits, writes them back and closes the
 * device. Fade-out and direction results go into two static fields instead of the part item, so
 * they keep their last value when a style does not set them.
 */
using System;
using System.Linq;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        #region GK50LP TKL
        /// <summary>
        /// Created once with the static class and reused by every load; each load calls Init on it
        /// first and CloseDevice on it last.
        /// </summary>
        public static Class_GK50LP_TKL Device_GK50LP_TKL = new Class_GK50LP_TKL();
        /// <summary>
        /// UI fade-out level 0 to 2, set only for device styles 4, 5, 8 and 9 and only when the
        /// device value matches a known code; otherwise it keeps whatever an earlier load left.
        /// </summary>
        public static int GK50LP_TKL_Fadeout;
        /// <summary>
        /// UI direction value, set only for device styles 3 to 10; styles 4, 8 and 9 copy the raw
        /// device value unchanged, the others translate it through small tables below.
        /// </summary>
        public static int GK50LP_TKL_Direction;
        #endregion
        /* Func *******************************************************************************************/
        #region Create RadioButton GK50ELITE JP List
        public static void List_GK50ELITE_JP()
        {
            // Clearing first lets the method run again without doubling entries, since every call
            // re-adds the same controls.
            Class_GK50ELITE.GK50_RadioButtonList_JP.Clear();
            // The order of these Adds is the list's index order, starting at 0 with Escape; any
            // code that reaches a button by position depends on it, and the 108 entries match the
            // 108 rows the JP branch of GK50ELITE_SetCust serializes.
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Escape);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F1);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F2);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F3);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F4);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F5);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F6);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F7);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F8);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F9);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F10);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F11);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F12);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_PrintScreen);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_ScrollLock);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_PauseBreak);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Insert);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Home);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_PageUp);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Delete);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_End);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_PageDown);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_UpArrow);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_LeftArrow);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_DownArrow);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_RightArrow);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_NumLock);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_KeypadSlash);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_KeypadAsterisk);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_KeypadMinus);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad7);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad8);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad9);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_KeypadPlus);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad4);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad5);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad6);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad1);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad2);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad3);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Keypad0);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_KeypadComma);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_KeypadEnter);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_GraveAccentAndTilde);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_1);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_2);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_3);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_4);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_5);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_6);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_7);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_8);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_9);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_0);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_MinusAndUnderscore);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_EqualsAndPlus);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Backspace);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Tab);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Q);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_W);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_E);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_R);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_T);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Y);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_U);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_I);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_O);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_P);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_BracketLeft);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_BracketRight);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_CapsLock);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_A);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_S);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_D);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_F);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_G);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_H);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_J);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_K);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_L);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_SemicolonAndColon);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_ApostropheAndDoubleQuote);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Enter);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_LeftShift);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Z);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_X);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_C);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_V);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_B);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_N);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_M);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_CommaAndLessThan);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_PeriodAndBiggerThan);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_SlashAndQuestionMark);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_RightShift);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_LeftCtrl);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_LeftGui);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_LeftAlt);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_Space);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_RightAlt);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_RightCtrl);
            // The last seven buttons sit at indices 101 to 107, after the right Ctrl at index 100.
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_dragon);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_JP1);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_JP2);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_JP3);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_JP4);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_JP5);
            Class_GK50ELITE.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_JP_JP6);
        }
        #endregion
        #region Keyboard GK50ELITE Set Customize
        /// <summary>
        /// Emits columns 1 to 4 of each row of the language's table, in row order, joined by
        /// commas; column 0 is never written. US and KR share the US table, so they give the same
        /// output. For example, a single row holding 7, 0, 2, 9 in columns 1 to 4 yields "7,0,2,9".
        /// A full result holds 416 numbers for US or KR, 420 for EU and 432 for JP, and any other
        /// language gives an empty string.
        /// </summary>
        public static string GK50ELITE_SetCust()
        {
            // Starts empty so that a language matching no branch returns an empty string, which
            // the length check below relies on.
            string data = "";

            if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US ||
                Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
            {
                // Row counts are written into each loop bound (104 here, 105 for EU, 108 for JP),
                // so a table with fewer rows than its bound would throw on indexing.
                for (uint i = 0; i < 104; i++)
                {
                    // Each row adds four values, each followed by a comma, so the string always
                    // ends in one comma that is stripped later.
                    data += Class_GK50ELITE.GK50LP_US[i, 1].ToString() + "," +
                            Class_GK50ELITE.GK50LP_US[i, 2].ToString() + "," +
                            Class_GK50ELITE.GK50LP_US[i, 3].ToString() + "," +
                            Class_GK50ELITE.GK50LP_US[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
            {
                for (uint i = 0; i < 105; i++)
                {
                    data += Class_GK50ELITE.GK50LP_EU[i, 1].ToString() + "," +
                            Class_GK50ELITE.GK50LP_EU[i, 2].ToString() + "," +
                            Class_GK50ELITE.GK50LP_EU[i, 3].ToString() + "," +
                            Class_GK50ELITE.GK50LP_EU[i, 4].ToString() + ",";
                }
            }
            else if(Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
            {
                for (uint i = 0; i < 108; i++)
                {
                    data += Class_GK50ELITE.GK50LP_JP[i, 1].ToString() + "," +
                            Class_GK50ELITE.GK50LP_JP[i, 2].ToString() + "," +
                            Class_GK50ELITE.GK50LP_JP[i, 3].ToString() + "," +
                            Class_GK50ELITE.GK50LP_JP[i, 4].ToString() + ",";
                }
            }

            // Drops the final comma; the guard matters because Remove with a start index of -1 on
            // an empty string throws ArgumentOutOfRangeException.
            if (data.Length > 0)
                data = data.Remove(data.Length - 1, 1);

            return data;
        }
        #endregion
        #region GK50LP TKL Load Data From Profile
        /// <summary>
        /// Values not matched by any mapping below keep these defaults: red 255, 0, 0, speed level
        /// 3, brightness 1, style index 0 and RGB mode off. The results are written into the part
        /// item only if one matches the device string and has LEDEffect set, but the device is
        /// closed in either case.
        /// </summary>
        public static void GK50LP_TKL_LoadDataFromProfile()
        {
            byte css = 255,
                 csg = 000,
                 csb = 000,
                 csp = 3,
                 csbr = 1;
            int stylemode = 0;
            bool rgbmode = false;
            // Compared as an exact string with each part item's MainDevice to find the entry to
            // update.
            string device = "VID_0DB0&PID_0B5C";

            // Init comes before GetStyle, and every Current value below is read only after both
            // calls.
            Device_GK50LP_TKL.Init();
            Device_GK50LP_TKL.GetStyle();
            int index;
            // Translates the device style code into the UI style index: 12 gives 0, 0 to 3 give 1
            // to 4, 4 and 5 both give 5, 6 and 7 both give 6, 8 to 11 give 7 to 10, and any other
            // code gives 1. Where two codes share an index, only the direction field set below
            // tells them apart.
            switch (Device_GK50LP_TKL.CurrentStyle)
            {
                case 12:
                    stylemode = 0;
                    break;
                case 0:
                case 1:
                case 2:
                    // For example, device style 2 becomes index 3 and style 0 becomes index 1.
                    stylemode = Device_GK50LP_TKL.CurrentStyle + 1;
                    break;
                case 3:
                    stylemode = Device_GK50LP_TKL.CurrentStyle + 1;
                    break;
                case 4:
                case 5:
                    stylemode = 5;
                    break;
                case 6:
                case 7:
                    stylemode = 6;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                    // For example, device style 8 becomes index 7 and style 11 becomes index 10.
                    stylemode = Device_GK50LP_TKL.CurrentStyle - 1;
                    break;
                // An unknown code falls back to index 1, the same index device style 0 gets.
                default:
                    stylemode = 1;
                    break;
            }
            // Integer division puts a 0 to 255 brightness into steps: 0 to 50 give 0, 51 gives 1,
            // 204 gives 4 and 255 gives 5. A result of 0 is turned into "off" further down.
            csbr = (byte)(Device_GK50LP_TKL.CurrentBrightness / 51);


            // Maps the raw speed to UI levels 1 to 3 with a separate table per style, and the
            // direction of the scale differs. In style 2 a larger code gives a higher level (8
            // gives 3), while in style 3 a smaller code does (3 gives 3, 15 gives 1). Unmatched
            // codes, and styles 0, 1, 11 and 12, keep the default of 3.
            switch (Device_GK50LP_TKL.CurrentStyle)
            {
                case 2:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 3:
                            csp = 1;
                            break;
                        case 5:
                            csp = 2;
                            break;
                        case 8:
                            csp = 3;
                            break;
                    }
                    break;
                // Style 3 uses the same speed table as style 8: 15, 9 and 3 give 1, 2 and 3.
                case 3:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 9:
                            csp = 2;
                            break;
                        case 3:
                            csp = 3;
                            break;
                        case 15:
                            csp = 1;
                            break;
                    }
                    break;
                // Style 4: speed 15, 30 and 40 give 3, 2 and 1.
                case 4:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 15:
                            csp = 3;
                            break;
                        case 30:
                            csp = 2;
                            break;
                        case 40:
                            csp = 1;
                            break;
                    }
                    // The fade-out codes for style 4 are 20, 30 and 40, giving 2, 1 and 0. Any
                    // other code leaves the static field unchanged.
                    switch (Device_GK50LP_TKL.CurrentFadeOutSpeed)
                    {
                        case 30:
                            GK50LP_TKL_Fadeout = 1;
                            break;
                        case 20:
                            GK50LP_TKL_Fadeout = 2;
                            break;
                        case 40:
                            GK50LP_TKL_Fadeout = 0;
                            break;
                    }
                    break;
                // Style 5: speed 5, 10 and 20 give 3, 2 and 1.
                case 5:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 5:
                            csp = 3;
                            break;
                        case 10:
                            csp = 2;
                            break;
                        case 20:
                            csp = 1;
                            break;
                    }
                    // Style 5 fade-out: 5 gives 2, 10 gives 1, 15 gives 0. Style 8 uses the same
                    // table.
                    switch (Device_GK50LP_TKL.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50LP_TKL_Fadeout = 1;
                            break;
                        case 5:
                            GK50LP_TKL_Fadeout = 2;
                            break;
                        case 15:
                            GK50LP_TKL_Fadeout = 0;
                            break;
                    }
                    break;
                // Styles 6 and 7 share one speed table: 1 gives 3, 3 gives 2, 6 gives 1.
                case 6:
                case 7:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 3:
                            csp = 2;
                            break;
                        case 1:
                            csp = 3;
                            break;
                        case 6:
                            csp = 1;
                            break;
                    }
                    break;
                case 8:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 9:
                            csp = 2;
                            break;
                        case 3:
                            csp = 3;
                            break;
                        case 15:
                            csp = 1;
                            break;
                    }
                    switch (Device_GK50LP_TKL.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50LP_TKL_Fadeout = 1;
                            break;
                        case 5:
                            GK50LP_TKL_Fadeout = 2;
                            break;
                        case 15:
                            GK50LP_TKL_Fadeout = 0;
                            break;
                    }
                    break;
                // Style 9 speed: 1 gives 3, 3 gives 2, 5 gives 1.
                case 9:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 5:
                            csp = 1;
                            break;
                        case 3:
                            csp = 2;
                            break;
                        case 1:
                            csp = 3;
                            break;
                    }
                    // Style 9 fade-out uses 25, 50 and 75, giving 2, 1 and 0.
                    switch (Device_GK50LP_TKL.CurrentFadeOutSpeed)
                    {
                        case 50:
                            GK50LP_TKL_Fadeout = 1;
                            break;
                        case 25:
                            GK50LP_TKL_Fadeout = 2;
                            break;
                        case 75:
                            GK50LP_TKL_Fadeout = 0;
                            break;
                    }
                    break;
                // Style 10 speed: 1 gives 3, 7 gives 2, 14 gives 1.
                case 10:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 7:
                            csp = 2;
                            break;
                        case 1:
                            csp = 3;
                            break;
                        case 14:
                            csp = 1;
                            break;
                    }
                    break;
            }


            // Translates the raw direction into the UI direction value. Unmatched codes, and
            // styles without a case here, leave the static field as it was.
            switch (Device_GK50LP_TKL.CurrentStyle)
            {
                // Style 3 turns 0, 4, 2 and 6 into 0, 1, 2 and 3.
                case  3:
                    switch (Device_GK50LP_TKL.CurrentDirection)
                    {
                        case  0:
                            GK50LP_TKL_Direction = 0;
                            break;
                        case 4:
                            GK50LP_TKL_Direction = 1;
                            break;
                        case 2:
                            GK50LP_TKL_Direction = 2;
                            break;
                        case 6:
                            GK50LP_TKL_Direction = 3;
                            break;
                    }
                    break;
                case 4:
                    GK50LP_TKL_Direction = Device_GK50LP_TKL.CurrentDirection;
                    break;
                // Style 5 turns 0 into 4 and 1 into 3. Both lie outside the 0 to 1 range that
                // style 6 produces.
                case 5:
                    switch (Device_GK50LP_TKL.CurrentDirection)
                    {
                        case 0:
                            GK50LP_TKL_Direction = 4;
                            break;
                        case 1:
                            GK50LP_TKL_Direction = 3;
                            break;
                    }
                    break;
                // Style 6 gives 0 or 1 and style 7 gives 2 or 3 from the same raw codes 3 and 253.
                // Because both styles share UI index 6, this direction range is the only record of
                // which one was active.
                case 6:
                    switch (Device_GK50LP_TKL.CurrentDirection)
                    {
                        case 3:
                            GK50LP_TKL_Direction = 0;
                            break;
                        case 253:
                            GK50LP_TKL_Direction = 1;
                            break;
                    }
                    break;
                case 7:
                    switch (Device_GK50LP_TKL.CurrentDirection)
                    {
                        case 3:
                            GK50LP_TKL_Direction = 2;
                            break;
                        case 253:
                            GK50LP_TKL_Direction = 3;
                            break;
                    }
                    break;
                case 8:
                case 9:
                    GK50LP_TKL_Direction = Device_GK50LP_TKL.CurrentDirection;
                    break;
                // Style 10 swaps the raw values, so 0 becomes 1 and 1 becomes 0.
                case 10:
                    switch (Device_GK50LP_TKL.CurrentDirection)
                    {
                        case 0:
                            GK50LP_TKL_Direction = 1;
                            break;
                        case 1:
                            GK50LP_TKL_Direction = 0;
                            break;
                    }
                    break;
            }


            // The device colour is taken as read, then overridden below for RGB-cycle styles and
            // for style 11.
            css = Device_GK50LP_TKL.CurrentR;
            csg = Device_GK50LP_TKL.CurrentG;
            csb = Device_GK50LP_TKL.CurrentB;
            // Only device styles 2 to 5 and 8 to 10 look at the RGB-colour flag; every other style
            // ends with RGB mode off.
            if ((Device_GK50LP_TKL.CurrentStyle >= 2 && 
                 Device_GK50LP_TKL.CurrentStyle <= 5) ||
                (Device_GK50LP_TKL.CurrentStyle >= 8 &&
                 Device_GK50LP_TKL.CurrentStyle <= 10))
            {
                // A flag value of 0 means RGB mode is on. In that case the stored colour is set
                // back to the red default instead of using the device colour.
                rgbmode = Device_GK50LP_TKL.CurrentRGBColor == 0x00 ? true : false;
                if (rgbmode)
                {
                    css = 255;
                    csg = 000;
                    csb = 000;
                }
            }
            else
                rgbmode = false;
            // Device style 11 (UI index 10) also calls GetCustomize on the open device, and its
            // colour is always stored as red 255, 0, 0.
            if(Device_GK50LP_TKL.CurrentStyle == 11)
            {
                Device_GK50LP_TKL.GetCustomize();
                css = 255;
                csg = 000;
                csb = 000;
            }


            // A brightness below 51 becomes 0 after the division above and is treated as lighting
            // off. The style index is forced to 0 and brightness to 1, whatever style the device
            // reported. For example, CurrentBrightness 40 gives style index 0 and brightness 1.
            if (csbr == 0) { csbr = 1; stylemode = 0; }

            // FindIndex returns -1 when no part item matches. In that case nothing is written, but
            // the device is still closed at the end.
            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && MainData.List_PartItem[index].LEDEffect)
            {
                // The style index is applied only if it exists in the item's Style list; otherwise
                // the previous selection stays.
                if(stylemode < MainData.List_PartItem[index].Style.Count)
                    MainData.List_PartItem[index].StyleSelectIndex = stylemode;
                MainData.List_PartItem[index].RGBValue[0] = css;
                MainData.List_PartItem[index].RGBValue[1] = csg;
                MainData.List_PartItem[index].RGBValue[2] = csb;
                // Element 0 of Speed holds the maximum and element 1 the current level. The value
                // is clamped to 1 through that maximum, so a level of 3 with a maximum of 2 is
                // stored as 2.
                if (csp < 1)
                    csp = 1;
                if (csp > MainData.List_PartItem[index].Speed[0])
                    csp = (byte)MainData.List_PartItem[index].Speed[0];
                // After the off-check above the value is already at least 1, so in practice only
                // the upper clamp to Brightness[0] can change it. For example, 5 becomes 4 when
                // the maximum is 4.
                if (csbr < 1)
                    csbr = 1;
                if (csbr > MainData.List_PartItem[index].Brightness[0])
                    csbr = (byte)MainData.List_PartItem[index].Brightness[0];
                MainData.List_PartItem[index].Speed[1] = csp;
                MainData.List_PartItem[index].Brightness[1] = csbr;
                MainData.List_PartItem[index].RGBMode = rgbmode;
            }

            // Runs whether or not a part item was updated, pairing with the Init call at the
            // start.
            Device_GK50LP_TKL.CloseDevice();
        }
        #endregion
    }
}
