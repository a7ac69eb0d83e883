/*
 * Fills a shared radio-button list for the GK50 Elite TKL JP panel, turns the GK50 per-key tables
 * into one comma-separated string, and loads the GK71 device's current lighting state into its
 * entry in the main device list. The list method reads controls from MainData.main_window, so the
 * window and its panel must already be built. The string method picks one of three tables from
 * Class_GK50ELITE_TKL.Language and reads columns 1 to 4 of each row. The GK71 loader calls
 * Device_GK71.Init and then GetStyle, turns the raw style, speed, fade-out, direction and
 * brightness codes into UI indexes, and writes them to MainData.List_PartItem and to the static
 * GK71_Fadeout and GK71_Direction fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Rebuilds GK50_RadioButtonList_JP from the JP panel's key buttons, so a button's position
        /// in the list is set only by the order of the Add calls below. There are 91 calls, so
        /// indexes run from 0 (Escape) to 90 (JP5). Any code that indexes this list in step with a
        /// per-key table relies on this order, so inserting or reordering a line shifts every later
        /// index.
        /// </summary>
        public static void List_GK50ELITE_TKL_JP()
        {
            // Clearing first makes repeated calls rebuild the list instead of appending a second
            // copy of every button. MainData.main_window and Panel_GK50ELITE_TKL are dereferenced
            // on every line, so calling this before the window exists throws a
            // NullReferenceException.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Clear();
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Escape);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F5);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F6);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F7);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F8);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F9);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F10);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F11);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F12);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_PrintScreen);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_ScrollLock);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_PauseBreak);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Insert);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Home);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_PageUp);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Delete);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_End);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_PageDown);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_UpArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_LeftArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_DownArrow);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_RightArrow);
            // Indexes 27 onward follow the row below the function keys; the arrows before this
            // line sit at indexes 23 to 26.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_GraveAccentAndTilde);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_5);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_6);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_7);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_8);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_9);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_0);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_MinusAndUnderscore);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_EqualsAndPlus);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Backspace);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Tab);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Q);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_W);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_E);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_R);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_T);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Y);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_U);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_I);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_O);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_P);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_BracketLeft);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_BracketRight);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_CapsLock);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_A);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_S);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_D);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_F);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_G);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_H);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_J);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_K);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_L);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_SemicolonAndColon);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_ApostropheAndDoubleQuote);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Enter);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_LeftShift);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Z);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_X);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_C);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_V);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_B);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_N);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_M);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_CommaAndLessThan);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_PeriodAndBiggerThan);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_SlashAndQuestionMark);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_RightShift);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_LeftCtrl);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_LeftGui);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_LeftAlt);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_Space);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_RightAlt);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_RightGui);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_RightCtrl);
            // The last six buttons take indexes 85 to 90, after RightCtrl at index 84.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_dragon);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_JP1);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_JP2);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_JP3);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_JP4);
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50ELITE_TKL.RadioButton_JP_JP5);
        }

        /// <summary>
        /// Returns every row of the per-key table that matches the current language as a flat
        /// comma-separated string. Each row contributes four values from columns 1 to 4, and column
        /// 0 is never read. With N rows the result holds 4×N values and has no trailing comma. The
        /// table and row count depend on the language: US and KR use GK50ELITE_TKL_US with 87 rows,
        /// EU uses GK50LP_EU with 88 rows, and JP uses GK50LP_JP with 92 rows. Any other value
        /// falls back to the US table.
        /// </summary>
        public static string GK50ELITE_TKL_SetCust()
        {
            // Each loop pass appends one row to this accumulator, so the result keeps the table's
            // row order.
            string text = "";
            // US and KR share one table. The final else branch runs the same loop for any language
            // not tested here.
            if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.US || Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.KR)
            {
                // The row count is fixed at 87 rather than read from the array, so the table must
                // have at least 87 rows or the indexer throws IndexOutOfRangeException.
                for (uint num = 0U; num < 87U; num += 1U)
                {
                    // Appends "c1,c2,c3,c4," for this row. For example, a row holding
                    // 0,10,20,30,40 adds "10,20,30,40," because column 0 is skipped.
                    string text2 = string.Concat(new string[]
                    {
                    text,
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num, 1].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num, 2].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num, 3].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num, 4].ToString(),
                    ","
                    });
                    text = text2;
                }
            }
            else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.EU)
            {
                // The EU table is walked for 88 rows with the same four-column layout.
                for (uint num2 = 0U; num2 < 88U; num2 += 1U)
                {
                    string text2 = string.Concat(new string[]
                    {
                    text,
                    Class_GK50ELITE_TKL.GK50LP_EU[(int)num2, 1].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50LP_EU[(int)num2, 2].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50LP_EU[(int)num2, 3].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50LP_EU[(int)num2, 4].ToString(),
                    ","
                    });
                    text = text2;
                }
            }
            else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.JP)
            {
                // The JP table is walked for 92 rows.
                for (uint num3 = 0U; num3 < 92U; num3 += 1U)
                {
                    string text2 = string.Concat(new string[]
                    {
                    text,
                    Class_GK50ELITE_TKL.GK50LP_JP[(int)num3, 1].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50LP_JP[(int)num3, 2].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50LP_JP[(int)num3, 3].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50LP_JP[(int)num3, 4].ToString(),
                    ","
                    });
                    text = text2;
                }
            }
            else
            {
                // This is the fallback for any language value not matched above, and it produces
                // the same output as the US/KR branch.
                for (uint num4 = 0U; num4 < 87U; num4 += 1U)
                {
                    string text2 = string.Concat(new string[]
                    {
                    text,
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num4, 1].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num4, 2].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num4, 3].ToString(),
                    ",",
                    Class_GK50ELITE_TKL.GK50ELITE_TKL_US[(int)num4, 4].ToString(),
                    ","
                    });
                    text = text2;
                }
            }
            // Each row ends with a comma, so the last character is dropped. For example, rows
            // 1,2,3,4 and 5,6,7,8 build "1,2,3,4,5,6,7,8," and the result is "1,2,3,4,5,6,7,8".
            // The length check stops Remove from being called with index -1 on an empty string.
            if (text.Length > 0)
            {
                text = text.Remove(text.Length - 1, 1);
            }
            return text;
        }

        /// <summary>
        /// Reads the GK71 device's active lighting settings and copies them into the matching
        /// PartItem so the UI shows the device's state. Raw device codes are converted to small UI
        /// values: a style index, a speed level from 1 to 3, a brightness level and a direction
        /// index. Fade-out and direction go into static fields and are not part of the PartItem.
        /// When a raw code matches no case, the local default or the static field's previous value
        /// is kept.
        /// </summary>
        public static void GK71_LoadDataFromProfile()
        {
            // Red, speed 3 and brightness 1 are the starting values. The colour is always
            // overwritten from the device further down, but effectSpeed stays 3 when the style or
            // speed code matches no case below.
            byte currentR = 255;
            byte currentG = 0;
            byte currentB = 0;
            byte effectSpeed = 3;
            byte effectBrightness = 1;
            int num = 0;
            bool flag = false;
            // This identifier string is matched against PartItem.MainDevice to find the list entry
            // to update. The lambda below captures it.
            string device = "VID_0DB0&PID_0B7A";
            // Init and then GetStyle must run before any Current* property is read, because every
            // later step reads those properties.
            Multimedia.Device_GK71.Init();
            Multimedia.Device_GK71.GetStyle();
            // Converts the device style code into the UI style index num. Codes 0–3 become 1–4,
            // codes 4–5 become 5, codes 6–7 become 6, codes 8–11 become 7–10, code 12 becomes 0,
            // and anything else becomes 1. For example, code 9 gives 9 − 1 = 8. The index is
            // applied only if it is below the item's Style count.
            switch (Multimedia.Device_GK71.CurrentStyle)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    num = (int)(Multimedia.Device_GK71.CurrentStyle + 1);
                    break;
                case 4:
                case 5:
                    num = 5;
                    break;
                case 6:
                case 7:
                    num = 6;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                    num = (int)(Multimedia.Device_GK71.CurrentStyle - 1);
                    break;
                case 12:
                    num = 0;
                    break;
                default:
                    num = 1;
                    break;
            }
            // Integer division by 51 turns the raw brightness into a level. For example, 0–50
            // gives 0, 153 gives 3, and 255 gives 5. A level of 0 is handled further down by
            // forcing both the style index and the brightness.
            effectBrightness = (byte)(Multimedia.Device_GK71.CurrentBrightness / 51);
            // Converts the raw speed into a level from 1 to 3, using a separate set of three codes
            // for each style. For style 2, a larger code gives a larger level (8 gives 3). For the
            // other styles, a larger code gives a smaller level (style 4: 15 gives 3 and 40 gives
            // 1). Styles not listed, and codes not listed, leave effectSpeed at 3.
            switch (Multimedia.Device_GK71.CurrentStyle)
            {
                case 2:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 3:
                            effectSpeed = 1;
                            break;
                        case 5:
                            effectSpeed = 2;
                            break;
                        case 8:
                            effectSpeed = 3;
                            break;
                    }
                    break;
                case 3:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 3:
                            effectSpeed = 3;
                            break;
                        case 9:
                            effectSpeed = 2;
                            break;
                        case 15:
                            effectSpeed = 1;
                            break;
                    }
                    break;
                case 4:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 15:
                            effectSpeed = 3;
                            break;
                        case 30:
                            effectSpeed = 2;
                            break;
                        case 40:
                            effectSpeed = 1;
                            break;
                    }
                    // Fade-out codes 20, 30 and 40 become 2, 1 and 0. An unmatched code leaves
                    // GK71_Fadeout at whatever value it held before this call.
                    switch (Multimedia.Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 20:
                            Multimedia.GK71_Fadeout = 2;
                            break;
                        case 30:
                            Multimedia.GK71_Fadeout = 1;
                            break;
                        case 40:
                            Multimedia.GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 5:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 5:
                            effectSpeed = 3;
                            break;
                        case 10:
                            effectSpeed = 2;
                            break;
                        case 20:
                            effectSpeed = 1;
                            break;
                    }
                    // Style 5 uses fade-out codes 5, 10 and 15 for levels 2, 1 and 0. Style 8 uses
                    // the same codes below.
                    switch (Multimedia.Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 5:
                            Multimedia.GK71_Fadeout = 2;
                            break;
                        case 10:
                            Multimedia.GK71_Fadeout = 1;
                            break;
                        case 15:
                            Multimedia.GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 6:
                case 7:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 1:
                            effectSpeed = 3;
                            break;
                        case 3:
                            effectSpeed = 2;
                            break;
                        case 6:
                            effectSpeed = 1;
                            break;
                    }
                    break;
                case 8:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 3:
                            effectSpeed = 3;
                            break;
                        case 9:
                            effectSpeed = 2;
                            break;
                        case 15:
                            effectSpeed = 1;
                            break;
                    }
                    switch (Multimedia.Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 5:
                            Multimedia.GK71_Fadeout = 2;
                            break;
                        case 10:
                            Multimedia.GK71_Fadeout = 1;
                            break;
                        case 15:
                            Multimedia.GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 9:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 1:
                            effectSpeed = 3;
                            break;
                        case 3:
                            effectSpeed = 2;
                            break;
                        case 5:
                            effectSpeed = 1;
                            break;
                    }
                    // Style 9's fade-out codes are 25, 50 and 75, again from the fastest level (2)
                    // down to 0.
                    switch (Multimedia.Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 25:
                            Multimedia.GK71_Fadeout = 2;
                            break;
                        case 50:
                            Multimedia.GK71_Fadeout = 1;
                            break;
                        case 75:
                            Multimedia.GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 10:
                    switch (Multimedia.Device_GK71.CurrentSpeed)
                    {
                        case 1:
                            effectSpeed = 3;
                            break;
                        case 7:
                            effectSpeed = 2;
                            break;
                        case 14:
                            effectSpeed = 1;
                            break;
                    }
                    break;
            }
            // Converts the raw direction into the UI direction index. Styles 4, 8 and 9 pass the
            // raw value through unchanged. Style 3 maps 0, 2, 4 and 6 to 0, 2, 1 and 3. Styles 6
            // and 7 share the codes 3 and 253 but give 0/1 and 2/3 respectively. Style 10 swaps 0
            // and 1. Any other style or unmatched code leaves GK71_Direction unchanged.
            switch (Multimedia.Device_GK71.CurrentStyle)
            {
                case 3:
                    switch (Multimedia.Device_GK71.CurrentDirection)
                    {
                        case 0:
                            Multimedia.GK71_Direction = 0;
                            break;
                        case 2:
                            Multimedia.GK71_Direction = 2;
                            break;
                        case 4:
                            Multimedia.GK71_Direction = 1;
                            break;
                        case 6:
                            Multimedia.GK71_Direction = 3;
                            break;
                    }
                    break;
                case 4:
                    Multimedia.GK71_Direction = (int)Multimedia.Device_GK71.CurrentDirection;
                    break;
                case 5:
                    switch (Multimedia.Device_GK71.CurrentDirection)
                    {
                        case 0:
                            Multimedia.GK71_Direction = 4;
                            break;
                        case 1:
                            Multimedia.GK71_Direction = 3;
                            break;
                    }
                    break;
                case 6:
                    switch (Multimedia.Device_GK71.CurrentDirection)
                    {
                        case 3:
                            Multimedia.GK71_Direction = 0;
                            break;
                        case 253:
                            Multimedia.GK71_Direction = 1;
                            break;
                    }
                    break;
                case 7:
                    switch (Multimedia.Device_GK71.CurrentDirection)
                    {
                        case 3:
                            Multimedia.GK71_Direction = 2;
                            break;
                        case 253:
                            Multimedia.GK71_Direction = 3;
                            break;
                    }
                    break;
                case 8:
                case 9:
                    Multimedia.GK71_Direction = (int)Multimedia.Device_GK71.CurrentDirection;
                    break;
                case 10:
                    switch (Multimedia.Device_GK71.CurrentDirection)
                    {
                        case 0:
                            Multimedia.GK71_Direction = 1;
                            break;
                        case 1:
                            Multimedia.GK71_Direction = 0;
                            break;
                    }
                    break;
            }
            // The device colour replaces the red default here. The steps below may still force
            // red.
            currentR = Multimedia.Device_GK71.CurrentR;
            currentG = Multimedia.Device_GK71.CurrentG;
            currentB = Multimedia.Device_GK71.CurrentB;
            // flag marks a style running in multi-colour mode: it is true for the listed styles
            // when the device reports CurrentRGBColor 0. Styles 6 and 7 always clear it, and every
            // other style keeps it false. The value is later stored as RGBMode.
            switch (Multimedia.Device_GK71.CurrentStyle)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 8:
                case 9:
                case 10:
                    flag = (Multimedia.Device_GK71.CurrentRGBColor == 0);
                    break;
                case 6:
                case 7:
                    flag = false;
                    break;
            }
            // In multi-colour mode the single colour has no meaning, so the stored colour is reset
            // to red.
            if (flag)
            {
                currentR = 255;
                currentG = 0;
                currentB = 0;
            }
            // For style 11, GetCustomize is called on the device and the colour is forced to red.
            // flag keeps its value, which is false for this style.
            if (Multimedia.Device_GK71.CurrentStyle == 11)
            {
                Multimedia.Device_GK71.GetCustomize();
                currentR = 255;
                currentG = 0;
                currentB = 0;
            }
            // A brightness level of 0 comes from a raw brightness below 51. It is stored as style
            // index 0 with brightness 1 rather than brightness 0. For example, raw 30 gives 30 /
            // 51 = 0, so num becomes 0.
            if (effectBrightness == 0)
            {
                effectBrightness = 1;
                num = 0;
            }
            // FindIndex returns -1 when no PartItem has this MainDevice. In that case nothing is
            // written, although GK71_Fadeout and GK71_Direction have already been updated.
            int num2 = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == device);
            // Items whose LEDEffect flag is false are left untouched.
            if (num2 > -1 && MainData.List_PartItem[num2].LEDEffect)
            {
                // An out-of-range style index is skipped, so the previous StyleSelectIndex stays
                // while colour, speed and brightness are still written.
                if (num < MainData.List_PartItem[num2].Style.Count)
                {
                    MainData.List_PartItem[num2].StyleSelectIndex = num;
                }
                // RGBValue holds red, green and blue at indexes 0, 1 and 2.
                MainData.List_PartItem[num2].RGBValue[0] = currentR;
                MainData.List_PartItem[num2].RGBValue[1] = currentG;
                MainData.List_PartItem[num2].RGBValue[2] = currentB;
                // Clamps the speed to the range 1 to Speed[0], where Speed[0] serves as the item's
                // maximum and Speed[1] as its current value. For example, with Speed[0] = 2 a
                // level of 3 is stored as 2.
                if (effectSpeed < 1)
                {
                    effectSpeed = 1;
                }
                if (effectSpeed > MainData.List_PartItem[num2].Speed[0])
                {
                    effectSpeed = (byte)MainData.List_PartItem[num2].Speed[0];
                }
                // Brightness is clamped the same way against Brightness[0]. For example, raw 255
                // gives level 5, which becomes 3 if Brightness[0] is 3.
                if (effectBrightness < 1)
                {
                    effectBrightness = 1;
                }
                if (effectBrightness > MainData.List_PartItem[num2].Brightness[0])
                {
                    effectBrightness = (byte)MainData.List_PartItem[num2].Brightness[0];
                }
                MainData.List_PartItem[num2].Speed[1] = (int)effectSpeed;
                MainData.List_PartItem[num2].Brightness[1] = (int)effectBrightness;
                // RGBMode receives the multi-colour flag computed above, so it is false for styles
                // 6, 7, 11 and any style not listed in that switch.
                MainData.List_PartItem[num2].RGBMode = flag;
            }
        }
    }
}
