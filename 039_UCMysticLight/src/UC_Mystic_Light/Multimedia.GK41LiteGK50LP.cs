/*
 * Builds the EU-layout key button list for the GK41 Lite panel, turns the current layout's per-key
 * table into one comma-separated string, and loads the lighting state of a GK50LP device into the
 * matching part item in MainData. List_GK41Lite_EU and GK41Lite_SetCust work on static state of
 * Class_GK41Lite: its radio-button list, its Language value and one two-dimensional table per
 * layout. GK50LP_LoadDataFromProfile opens the device with Init, reads its state with GetStyle,
 * converts the raw style, speed, fade-out, direction, brightness and colour values into the part
 * item's selection indices, and closes the device with CloseDevice. Along the way it also writes
 * the static GK50LP_Fadeout and GK50LP_Direction fields of this partial class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {

        /// <summary>
        /// Rebuilds GK41_RadioButtonList_EU from the EU key buttons on the main window's GK41 Lite
        /// panel, so a key's position in the list is its order of addition. The list gets 105
        /// buttons, the same count as the rows the EU branch of GK41Lite_SetCust serializes. Any
        /// insert, removal or reordering here shifts the index of every later button.
        /// </summary>
        public static void List_GK41Lite_EU()
        {
            // Clearing first means a repeated call rebuilds the list instead of appending a second
            // set of 105 buttons after the first.
            Class_GK41Lite.GK41_RadioButtonList_EU.Clear();
            // The order runs from Escape through the function row to the print, scroll and pause
            // keys, then the navigation cluster, arrows and keypad, and finally the main block row
            // by row from the grave-accent row down to the bottom modifiers.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Escape);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F1);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F2);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F3);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F4);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F5);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F6);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F7);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F8);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F9);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F10);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F11);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F12);
            // Print Screen, Scroll Lock and Pause/Break follow F12 directly, at positions 13 to
            // 15.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_PrintScreen);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_ScrollLock);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_PauseBreak);
            // The six-key navigation cluster is added in two rows of three: Insert, Home and Page
            // Up, then Delete, End and Page Down.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Insert);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Home);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_PageUp);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Delete);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_End);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_PageDown);
            // The arrows are added Up, Left, Down, Right, which is not the order used elsewhere
            // for the main block.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_UpArrow);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_LeftArrow);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_DownArrow);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_RightArrow);
            // The keypad goes top row first: Num Lock, slash, asterisk and minus, then 7 to 9 with
            // plus, then 4 to 6, 1 to 3 with Enter, and 0 with comma. This matches the physical
            // rows rather than numeric order.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_NumLock);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_KeypadSlash);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_KeypadAsterisk);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_KeypadMinus);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad7);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad8);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad9);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_KeypadPlus);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad4);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad5);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad6);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad1);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad2);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad3);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_KeypadEnter);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Keypad0);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_KeypadComma);
            // The main alphanumeric block starts here at position 43, after all 43 earlier
            // buttons.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_GraveAccentAndTilde);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_1);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_2);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_3);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_4);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_5);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_6);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_7);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_8);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_9);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_0);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_MinusAndUnderscore);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_EqualsAndPlus);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Backspace);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Tab);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Q);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_W);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_E);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_R);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_T);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Y);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_U);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_I);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_O);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_P);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_BracketLeft);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_BracketRight);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Enter);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_CapsLock);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_A);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_S);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_D);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_F);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_G);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_H);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_J);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_K);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_L);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_SemicolonAndColon);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_ApostropheAndDoubleQuote);
            // This extra key between the apostrophe and Enter sits only in this EU list, before
            // Left Shift.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_TildeHashtag);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_LeftShift);
            // Backslash comes after Left Shift and before Z here, so on this layout it is a
            // separate key beside Left Shift.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Backslash);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Z);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_X);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_C);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_V);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_B);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_N);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_M);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_CommaAndLessThan);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_SlashAndQuestionMark);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_RightShift);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_LeftCtrl);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_LeftGui);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_LeftAlt);
            // The bottom row is added left to right: Left Ctrl, Left Gui, Left Alt, Space, Right
            // Alt, MM, Right Gui and Right Ctrl.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_Space);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_RightAlt);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_MM);
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_RightGui);
            // This is the 105th and last entry, index 104.
            Class_GK41Lite.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EU_RightCtrl);
        }

        /// <summary>
        /// Serializes columns 1 to 4 of every row of the table chosen by Class_GK41Lite.Language
        /// into one comma-separated string. Column 0 is never written. Rows are visited in order,
        /// four values each: 104 rows give 416 values, 105 rows give 420 and 108 rows give 432. For
        /// example, a first row holding 7, 0, 255, 0 in columns 1 to 4 starts the result with
        /// "7,0,255,0,", and the comma after the final value of the last row is stripped before
        /// returning.
        /// </summary>
        public static string GK41Lite_SetCust()
        {
            // Stays empty, and is returned empty, when Language matches none of the branches
            // below.
            string GK41Lite_Cust = "";

            // US and KR share the GK41LP_US table and its row count of 104.
            if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.US || Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.KR)
            {
                // The bounds 104, 105 and 108 are fixed in the code and are not read from the
                // table. Each table must have at least that many rows and at least five columns,
                // or indexing throws.
                for (uint i = 0; i < 104; i++)
                {
                    // Each value gets a trailing comma, so after the loops the string always ends
                    // in one extra comma that is removed below.
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_US[i, 1].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_US[i, 2].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_US[i, 3].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_US[i, 4].ToString() + ",";

                }
            }
            else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.EU)
            {
                // EU uses 105 rows, one more than US/KR and the same count as the radio-button
                // list built by List_GK41Lite_EU.
                for (uint i = 0; i < 105; i++)
                {
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_EU[i, 1].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_EU[i, 2].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_EU[i, 3].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_EU[i, 4].ToString() + ",";

                }
            }
            else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.JP)
            {
                // JP uses 108 rows, the most of the three layouts.
                for (uint i = 0; i < 108; i++)
                {
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_JP[i, 1].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_JP[i, 2].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_JP[i, 3].ToString() + ",";
                    GK41Lite_Cust += Class_GK41Lite.GK41LP_JP[i, 4].ToString() + ",";

                }
            }


            // This guard handles an unmatched language. With an empty string, Remove(Length - 1,
            // 1) would receive a start index of -1 and throw.
            if (GK41Lite_Cust.Length > 0)
            {
                // Drops only the final trailing comma. For example, "1,2,3,4," becomes "1,2,3,4".
                GK41Lite_Cust = GK41Lite_Cust.Remove(GK41Lite_Cust.Length - 1, 1);
            }



            return GK41Lite_Cust;
        }
        /// <summary>
        /// Reads the current lighting state from the GK50LP device and writes the converted values
        /// into the part item whose MainDevice matches DeviceInf. Raw device values are mapped
        /// through fixed tables into the UI's style index, a speed level (PowerX), a fade-out
        /// level, a direction index, a brightness level, a colour and an RGB-mode flag. The device
        /// is closed at the end whether or not a matching part item exists.
        /// </summary>
        public static void GK50LP_LoadDataFromProfile()
        {
            // These defaults survive whenever a raw value matches no case below. For example, a
            // style with no speed table keeps PowerX at 3, and the colour stays red unless the
            // device colour is copied in.
            byte R = 0xFF, G = 0x00, B = 0x00, PowerX = 0x03, Brightness = 0x01;
            int StyleIndex = 0;
            bool RGBMode = false;
            // This string is the key used to find the part item in MainData.List_PartItem; no
            // other lookup is done.
            string DeviceInf = "VID_0DB0&PID_0B5A";


            // Init and GetStyle must run before any Device_GK50LP.Current… value is read below,
            // and CloseDevice at the end pairs with Init.
            Device_GK50LP.Init();
            Device_GK50LP.GetStyle();

            // Converts the device style code to the UI style index. Code 12 maps to 0; codes 0 to
            // 3 map to 1 to 4; codes 4 and 5 both map to 5; codes 6 and 7 both map to 6; codes 8
            // to 11 map to 7 to 10. Any other code maps to 1. For example, code 9 becomes 9 - 1 =
            // 8.
            switch (Device_GK50LP.CurrentStyle)
            {

                case 12:
                    StyleIndex = 0;
                    break;
                case 0:
                case 1:
                case 2:
                case 3:
                    StyleIndex = Device_GK50LP.CurrentStyle + 1;
                    break;
                case 4:
                case 5:
                    StyleIndex = 5;
                    break;
                case 6:
                case 7:
                    StyleIndex = 6;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                    StyleIndex = Device_GK50LP.CurrentStyle - 1;
                    break;
                default:
                    StyleIndex = 1;
                    break;

            }
            // Integer division by 51 turns a raw brightness into a level: 255 gives 5, 204 gives
            // 4, 102 gives 2, and anything below 51 gives 0, which is handled further down.
            Brightness = (byte)(Device_GK50LP.CurrentBrightness / 51);

            // Converts the raw speed into PowerX, with a separate table for each style code. Most
            // tables map the largest raw value to 1 and the smallest to 3; for style 3, 15 gives
            // 1, 9 gives 2 and 3 gives 3. Style 2 is the exception, mapping 3, 5 and 8 in
            // ascending order to 1, 2 and 3. Styles 0, 1, 11 and 12, and any raw speed not listed,
            // leave PowerX at its default of 3.
            switch (Device_GK50LP.CurrentStyle)
            {
                case 2:
                    switch (Device_GK50LP.CurrentSpeed)
                    {

                        case 3:
                            PowerX = 1;
                            break;
                        case 5:
                            PowerX = 2;
                            break;
                        case 8:
                            PowerX = 3;
                            break;

                    }
                    break;
                case 3:
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 9:
                            PowerX = 2;
                            break;
                        case 3:
                            PowerX = 3;
                            break;
                        case 15:
                            PowerX = 1;
                            break;

                    }
                    break;
                case 4:
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 30:
                            PowerX = 2;
                            break;
                        case 15:
                            PowerX = 3;
                            break;
                        case 40:
                            PowerX = 1;
                            break;

                    }
                    // The fade-out level goes to the static GK50LP_Fadeout field: 40 gives 0, 30
                    // gives 1 and 20 gives 2 for style 4. An unlisted raw value leaves the field
                    // holding whatever it had before this call.
                    switch (Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 30:
                            GK50LP_Fadeout = 1;
                            break;
                        case 20:
                            GK50LP_Fadeout = 2;
                            break;
                        case 40:
                            GK50LP_Fadeout = 0;
                            break;

                    }
                    break;
                case 5:
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 10:
                            PowerX = 2;
                            break;
                        case 5:
                            PowerX = 3;
                            break;
                        case 20:
                            PowerX = 1;
                            break;

                    }
                    // Style 5 uses a different fade-out scale from style 4 (15, 10 and 5 give 0, 1
                    // and 2), so the tables cannot be merged.
                    switch (Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50LP_Fadeout = 1;
                            break;
                        case 5:
                            GK50LP_Fadeout = 2;
                            break;
                        case 15:
                            GK50LP_Fadeout = 0;
                            break;

                    }
                    break;
                case 6:
                case 7:
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 3:
                            PowerX = 2;
                            break;
                        case 1:
                            PowerX = 3;
                            break;
                        case 6:
                            PowerX = 1;
                            break;

                    }
                    break;
                case 8:
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 9:
                            PowerX = 2;
                            break;
                        case 3:
                            PowerX = 3;
                            break;
                        case 15:
                            PowerX = 1;
                            break;
                    }
                    // Style 8 shares style 5's fade-out values, but its speed values differ, so it
                    // keeps its own case.
                    switch (Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50LP_Fadeout = 1;
                            break;
                        case 5:
                            GK50LP_Fadeout = 2;
                            break;
                        case 15:
                            GK50LP_Fadeout = 0;
                            break;

                    }
                    break;
                case 9:
                    // Unlike the other tables, style 9 maps raw speed 5 to 1 and 1 to 3 without a
                    // middle raw value of 9 or 10, so each style's numbers must be kept as they
                    // are.
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 5:
                            PowerX = 1;
                            break;
                        case 3:
                            PowerX = 2;
                            break;
                        case 1:
                            PowerX = 3;
                            break;

                    }
                    // Style 9 has the widest fade-out scale: 75 gives 0, 50 gives 1 and 25 gives
                    // 2.
                    switch (Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 50:
                            GK50LP_Fadeout = 1;
                            break;
                        case 25:
                            GK50LP_Fadeout = 2;
                            break;
                        case 75:
                            GK50LP_Fadeout = 0;
                            break;

                    }
                    break;
                case 10:
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 7:
                            PowerX = 2;
                            break;
                        case 1:
                            PowerX = 3;
                            break;
                        case 14:
                            PowerX = 1;
                            break;

                    }
                    break;


            }

            // Converts the raw direction into GK50LP_Direction, with a separate table per style.
            // Styles 4, 8 and 9 copy the raw value unchanged. Style 10 swaps 0 and 1. Styles
            // without a case, and unlisted raw values, leave the static field unchanged from
            // before.
            switch (Device_GK50LP.CurrentStyle)
            {
                case 3:

                    // Style 3 accepts only the raw values 0, 4, 2 and 6, which map to indices 0,
                    // 1, 2 and 3 in that order.
                    switch (Device_GK50LP.CurrentDirection)
                    {
                        case 0:
                            GK50LP_Direction = 0;
                            break;
                        case 4:
                            GK50LP_Direction = 1;
                            break;
                        case 2:
                            GK50LP_Direction = 2;
                            break;
                        case 6:
                            GK50LP_Direction = 3;
                            break;

                    }
                    break;
                case 4:

                    GK50LP_Direction = Device_GK50LP.CurrentDirection;

                    break;
                case 5:

                    // Style 5 maps raw 0 to 4 and raw 1 to 3, which are higher indices than the
                    // ones style 3 uses.
                    switch (Device_GK50LP.CurrentDirection)
                    {
                        case 0:
                            GK50LP_Direction = 4;
                            break;
                        case 1:
                            GK50LP_Direction = 3;
                            break;

                    }
                    break;
                case 6:

                    // Styles 6 and 7 read the same raw values, 3 and 253. Style 6 maps them to 0
                    // and 1 and style 7 to 2 and 3, so the style code decides the direction's
                    // index range.
                    switch (Device_GK50LP.CurrentDirection)
                    {
                        case 3:
                            GK50LP_Direction = 0;
                            break;
                        case 253:
                            GK50LP_Direction = 1;
                            break;

                    }
                    break;
                case 7:

                    switch (Device_GK50LP.CurrentDirection)
                    {
                        case 3:
                            GK50LP_Direction = 2;
                            break;
                        case 253:
                            GK50LP_Direction = 3;
                            break;

                    }
                    break;
                case 8:
                case 9:
                    GK50LP_Direction = Device_GK50LP.CurrentDirection;
                    break;
                case 10:

                    switch (Device_GK50LP.CurrentDirection)
                    {
                        case 0:
                            GK50LP_Direction = 1;
                            break;
                        case 1:
                            GK50LP_Direction = 0;
                            break;

                    }
                    break;
            }


            // The device colour is copied first and may then be replaced by red in the two checks
            // below.
            R = Device_GK50LP.CurrentR;
            G = Device_GK50LP.CurrentG;
            B = Device_GK50LP.CurrentB;

            // Only styles 2 to 5 and 8 to 10 read CurrentRGBColor. A value of 0 sets RGBMode and
            // overwrites the colour with red, FF/00/00. Every other style forces RGBMode to false.
            if ((Device_GK50LP.CurrentStyle >= 2 && Device_GK50LP.CurrentStyle <= 5) || (Device_GK50LP.CurrentStyle >= 8 && Device_GK50LP.CurrentStyle <= 10))
            {
                RGBMode = Device_GK50LP.CurrentRGBColor == 0 ? true : false;
                if (true == RGBMode)
                {
                    R = 0xFF;
                    G = 0x00;
                    B = 0x00;
                    
                }

            }
            else
            {
                RGBMode = false;
            }
            // Style 11 fetches its customized data from the device with GetCustomize and shows red
            // as the single colour. Its style index was already set to 10 above.
            if (Device_GK50LP.CurrentStyle == 11)
            {
                Device_GK50LP.GetCustomize();
                R = 0xFF;
                G = 0x00;
                B = 0x00;
            }

            // A brightness level of 0 (raw value under 51) is shown as style index 0, the same
            // index used for style code 12, with brightness raised to 1 so the level stays in
            // range.
            if (Brightness==0)
            {
                Brightness = 1;
                StyleIndex = 0;
            }

            // If no part item has this MainDevice, FindIndex returns -1, nothing is written, and
            // the device is still closed.
            int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == DeviceInf);
            if (DeviceIndex > -1)
            {
                // The part item is updated only when its LEDEffect flag is true; otherwise every
                // value computed above is discarded.
                if (MainData.List_PartItem[DeviceIndex].LEDEffect == true)
                {
                    // A style index outside the part item's Style list is ignored, so the previous
                    // selection stays rather than an out-of-range index being stored.
                    if (StyleIndex < MainData.List_PartItem[DeviceIndex].Style.Count)
                    {
                        MainData.List_PartItem[DeviceIndex].StyleSelectIndex = StyleIndex;
                    }
                    // RGBValue is indexed 0, 1 and 2 for R, G and B, so it must have at least
                    // three elements.
                    MainData.List_PartItem[DeviceIndex].RGBValue[0] = R;
                    MainData.List_PartItem[DeviceIndex].RGBValue[1] = G;
                    MainData.List_PartItem[DeviceIndex].RGBValue[2] = B;

                    // PowerX and Brightness are clamped to 1 through element [0] of Speed and
                    // Brightness, which act as upper bounds; the result goes into element [1]. For
                    // example, a brightness level of 5 against Brightness[0] = 3 stores 3.
                    if (PowerX < 1) { PowerX = 1; }
                    if (PowerX > MainData.List_PartItem[DeviceIndex].Speed[0]) { PowerX = (byte)MainData.List_PartItem[DeviceIndex].Speed[0]; }
                    if (Brightness < 1) { Brightness = 1; }
                    if (Brightness > MainData.List_PartItem[DeviceIndex].Brightness[0]) { Brightness = (byte)MainData.List_PartItem[DeviceIndex].Brightness[0]; }
                    MainData.List_PartItem[DeviceIndex].Speed[1] = PowerX;
                    MainData.List_PartItem[DeviceIndex].Brightness[1] = Brightness;

                    // RGBMode is written even when the style index was rejected above.
                    MainData.List_PartItem[DeviceIndex].RGBMode = RGBMode;



                }
                
            }

            // This line is reached on every path that does not throw, so the device opened by Init
            // is always closed after a normal run.
            Device_GK50LP.CloseDevice();
            
        }

    }
}
