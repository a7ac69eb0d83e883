/*
 * Builds the GK50LP keyboard's lighting state for the UI and registers the keyboard panel's key
 * buttons in a fixed order. GK50LP_LoadDataFromProfile2 does the first part. It opens the shared
 * Device_GK50LP and maps the UI style index to a device style code. It fetches the LED data and
 * color for that code, then converts the device's speed, fade-out and direction codes into small
 * UI levels. It writes color, speed, brightness and RGB mode into the matching
 * MainData.List_PartItem entry, then closes the device. GK50LP_Fadeout and GK50LP_Direction are
 * static outputs of that load that other code reads. List_GK50LP_US rebuilds the static
 * radio-button list from the main window's GK50LP panel.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Single shared device object; the load method calls Init on it first and CloseDevice on
        /// it last, and everything it reads in between comes from this instance's Current* members.
        /// </summary>
        public static Class_GK50LP Device_GK50LP = new Class_GK50LP();

        /// <summary>
        /// Fade-out level 0 to 2 set by the load method only for device styles 4, 5, 8 and 9, and
        /// only when the fade-out code matches a listed case; otherwise it keeps whatever value an
        /// earlier call left, starting from 0.
        /// </summary>
        public static int GK50LP_Fadeout;

        /// <summary>
        /// Direction value set by the load method for device styles 3 to 10; codes not listed in a
        /// per-style table leave the previous value in place, and styles 4, 8 and 9 copy the device
        /// code unchanged.
        /// </summary>
        public static int GK50LP_Direction;

        //Multimedia

        public static void GK50LP_LoadDataFromProfile2(int style)
        {
            // Defaults are red, speed level 3 and brightness level 1; S stays 3 whenever a speed
            // table below has no matching case, before being clamped later against the part item's
            // maximum.
            byte R = 255, G = 0, B = 0, S = 3, BR = 1;
            bool RGBMode = false;
            // The same string is the INI section name read below and the MainDevice key used to
            // find the part item at the end, so both lookups depend on it matching.
            string device = "VID_0DB0&PID_0B5A";

            // Init runs before any Get call below, and the device is released only at the end of
            // the method.
            Device_GK50LP.Init();

            // Only read from the profile for UI styles 1 to 5; every other style leaves it at "0"
            // and never consults it.
            string radarStyle = "0";

            // Converts the UI style index into the device style code stored in CurrentStyle.
            // Example: 0 becomes 12, 2 becomes 1, 6 stays 6, 7 becomes 8 and 10 becomes 11. A
            // style outside 0 to 10 matches no case and leaves CurrentStyle as it was.
            switch (style)
            {
                case 0://Lightning
                    Device_GK50LP.CurrentStyle = 12;
                    break;

                case 1://Static
                case 2://Breath
                case 3://Spectrum Cycle
                case 4://Radar
                case 5://Starry Night
                    // The profile file is chosen by the main window's current profile index, for
                    // example index 2 opens "Profile_2.cfg", and it is read fresh on each call.
                    Class_INI INI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

                    // Falls back to "0" when the key is absent, which takes the shift-by-one
                    // branch below.
                    radarStyle = INI.IniReadValue(device, "GK50LP Radar_style", "0");
                    // For style 5, Radar_style values "3" and "4" make the shared style index equal
                    // the device style; styles 1 to 4, and any other value, including the default
                    // "0", shift it down by one. Example: style 5 with preset gives device style 5,
                    // without it gives 4.
                    if (style == 5 && (radarStyle == "3" || radarStyle == "4"))
                    {
                        //Preset
                        Device_GK50LP.CurrentStyle = (byte)style;
                    }
                    else
                    {
                        //original
                        Device_GK50LP.CurrentStyle = (byte)(style - 1);
                    }
                    break;

                case 6://Single-Key
                    Device_GK50LP.CurrentStyle = 6;
                    break;

                case 7://Ripple
                case 8://Wave
                case 9://Reactive
                case 10://Snake
                    // Shifts up by one, so Ripple 7 to Snake 10 become device codes 8 to 11, which
                    // the later switches and the Custom check at code 11 then act on.
                    Device_GK50LP.CurrentStyle = (byte)(style + 1);
                    break;
            }

            // Both calls take the style code chosen above, so the style switch has to run first;
            // the Current* values read below are read only after both have run.
            Device_GK50LP.GetLEDData(Device_GK50LP.CurrentStyle);
            Device_GK50LP.GetRGBColor(Device_GK50LP.CurrentStyle);

            // Integer division scales brightness into levels: 255 gives 5, 102 gives 2, and
            // anything below 51 gives 0, which the zero check further down turns into level 1 with
            // style 0.
            BR = (byte)(Device_GK50LP.CurrentBrightness / 51);

            // Turns the device's raw speed code into UI speed level 1 to 3 using a separate table
            // per style code; a code not listed keeps the default 3.
            switch (Device_GK50LP.CurrentStyle)
            {
                case 2://Breath
                    // Example for code 2: a speed code of 5 gives level 2, and an unlisted code
                    // such as 4 keeps S at 3.
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 3:
                            S = 1;
                            break;
                        case 5:
                            S = 2;
                            break;
                        case 8:
                            S = 3;
                            break;
                    }

                    break;//2

                case 3://Spectrum Cycle
                    // For code 3 a smaller device code means a higher level: 15 gives 1, 9 gives
                    // 2, 3 gives 3.
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 9:
                            S = 2;
                            break;
                        case 3:
                            S = 3;
                            break;
                        case 15:
                            S = 1;
                            break;
                    }
                    break;//3

                case 4://Radar
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 30:
                            S = 2;
                            break;
                        case 15:
                            S = 3;
                            break;
                        case 40:
                            S = 1;
                            break;
                    }

                    // Code 4 also maps fade-out: 40 gives 0, 30 gives 1, 20 gives 2; other codes
                    // leave GK50LP_Fadeout untouched.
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
                    break;//4

                case 5://Starry Night
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 10:
                            S = 2;
                            break;
                        case 5:
                            S = 3;
                            break;
                        case 20:
                            S = 1;
                            break;
                    }

                    // Code 5 fade-out table is 15 to 0, 10 to 1 and 5 to 2; code 8 further down
                    // uses the same table.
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
                    break;//5

                case 6://Single-Key
                    // Codes 6 and 7 share one speed table: 6 gives 1, 3 gives 2, 1 gives 3.
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 3:
                            S = 2;
                            break;
                        case 1:
                            S = 3;
                            break;
                        case 6:
                            S = 1;
                            break;
                    }
                    break;

                case 7://Ripple
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 3:
                            S = 2;
                            break;
                        case 1:
                            S = 3;
                            break;
                        case 6:
                            S = 1;
                            break;
                    }
                    break;

                case 8://Wave
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 9:
                            S = 2;
                            break;
                        case 3:
                            S = 3;
                            break;
                        case 15:
                            S = 1;
                            break;
                    }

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

                case 9://Reactive
                    // Code 9 speed: 5 gives 1, 3 gives 2, 1 gives 3. Its fade-out table below uses
                    // 75, 50 and 25 for levels 0, 1 and 2.
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 5:
                            S = 1;
                            break;
                        case 3:
                            S = 2;
                            break;
                        case 1:
                            S = 3;
                            break;
                    }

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

                case 10://Snake
                    // Code 10 speed: 14 gives 1, 7 gives 2, 1 gives 3; this code sets no fade-out.
                    switch (Device_GK50LP.CurrentSpeed)
                    {
                        case 7:
                            S = 2;
                            break;
                        case 1:
                            S = 3;
                            break;
                        case 14:
                            S = 1;
                            break;
                    }
                    break;
            } //switch

            // Second pass over the same style code maps the device direction into
            // GK50LP_Direction. Codes 0, 1, 2, 11 and 12 have no case here and leave the previous
            // direction.
            switch (Device_GK50LP.CurrentStyle)
            {
                case 3://Spectrum Cycle
                    // Code 3 maps direction codes 0, 4, 2 and 6 to 0, 1, 2 and 3 in that order.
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

                case 4://Radar
                    GK50LP_Direction = Device_GK50LP.CurrentDirection;
                    break;

                case 5://Starry Night
                    // Code 5 maps into values 4 and 3, 0 giving 4 and 1 giving 3.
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

                case 6://Single-Key
                    // Codes 6 and 7 both read direction codes 3 and 253 but give different
                    // results: code 6 gives 0 and 1, code 7 gives 2 and 3.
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

                case 7://Ripple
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

                case 8://Wave
                case 9://Reactive
                    GK50LP_Direction = Device_GK50LP.CurrentDirection;
                    break;

                case 10://Snake
                    // Code 10 swaps the two values, 0 giving 1 and 1 giving 0.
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
            } //switch

            //RGB Mode

            R = Device_GK50LP.CurrentR;
            // Device color is the starting point; the RGB mode and Custom checks below can still
            // replace it with fixed red.
            G = Device_GK50LP.CurrentG;
            B = Device_GK50LP.CurrentB;

            //Breath,Spectrum Cycle,Radar,Starry Night,Wave,Reactive,Snake
            if (Device_GK50LP.CurrentStyle == 2 || Device_GK50LP.CurrentStyle == 3 || Device_GK50LP.CurrentStyle == 4 || Device_GK50LP.CurrentStyle == 5 ||
                Device_GK50LP.CurrentStyle == 8 || Device_GK50LP.CurrentStyle == 9 || Device_GK50LP.CurrentStyle == 10)
            {
                // RGB mode is true only when the style code is in this list and CurrentRGBColor is
                // 0; every other style, including 0, 1, 6, 7, 11 and 12, is forced to false.
                RGBMode = Device_GK50LP.CurrentRGBColor == 0 ? true : false;
            }
            else
            {
                RGBMode = false;
            }

            // In RGB mode the stored color is fixed red 255, 0, 0, so the part item never holds
            // the device color for that case.
            if (RGBMode)
            {
                R = 255;
                G = 0;
                B = 0;
            }

            //Custom
            if (Device_GK50LP.CurrentStyle == 11)
            {
                // Code 11, reached from UI style 10, loads customize data and also stores fixed
                // red as the part item color.
                Device_GK50LP.GetCustomize();

                R = 255;
                G = 0;
                B = 0;
            }

            // A zero brightness level is raised to 1 and the style reported to the part item is
            // reset to 0. Example: brightness 40 gives 40 / 51 = 0, so BR becomes 1 and style
            // becomes 0. The style code already sent to GetLEDData and GetRGBColor is not changed.
            if (BR == 0)
            {
                BR = 1;
                style = 0;
            }

            //Using LINQ Find style of data in Part_List_Item
            int Selectindex = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            // FindIndex returns -1 when no entry has this MainDevice. Nothing is written unless an
            // entry exists and has LEDEffect set, but the device is still closed at the end.
            if (Selectindex > -1 && MainData.List_PartItem[Selectindex].LEDEffect)
            {
                //Style
                if (style < MainData.List_PartItem[Selectindex].Style.Count)
                {
                    // Applies the UI style only when it is a valid index into the entry's Style
                    // list; a larger value leaves the previous selection in place.
                    MainData.List_PartItem[Selectindex].StyleSelectIndex = style;
                }

                // RGBValue is indexed 0 to 2 as R, G, B, so it must already have at least three
                // elements.
                MainData.List_PartItem[Selectindex].RGBValue[0] = R;
                MainData.List_PartItem[Selectindex].RGBValue[1] = G;
                MainData.List_PartItem[Selectindex].RGBValue[2] = B;

                // Speed[0] acts as the maximum and Speed[1] receives the current level. S is
                // clamped to 1 through Speed[0]; for example S of 3 with a maximum of 2 becomes 2.
                // Because the upper clamp runs second, a maximum of 0 yields 0.
                if (S < 1)
                {
                    S = 1;
                }
                if (S > MainData.List_PartItem[Selectindex].Speed[0])
                {
                    S = (byte)MainData.List_PartItem[Selectindex].Speed[0];
                }

                // Same clamp for brightness against Brightness[0]; for example level 5 with a
                // maximum of 5 stays 5, and level 5 with a maximum of 3 becomes 3.
                if (BR < 1)
                {
                    BR = 1;
                }
                if (BR > MainData.List_PartItem[Selectindex].Brightness[0])
                {
                    BR = (byte)MainData.List_PartItem[Selectindex].Brightness[0];
                }

                // Only these fields, together with the color and style above, are written back;
                // fade-out and direction stay in the static fields and are not copied into the
                // part item.
                MainData.List_PartItem[Selectindex].Speed[1] = S;
                MainData.List_PartItem[Selectindex].Brightness[1] = BR;
                MainData.List_PartItem[Selectindex].RGBMode = RGBMode;
            }

            // Reached whether or not a part item was updated, ending the use of the device that
            // began at Init.
            Device_GK50LP.CloseDevice();
        }

        /// <summary>
        /// Rebuilds the shared key-button list from the main window's GK50LP panel, so the panel
        /// must already exist. A button's position in the list is its index for any code that
        /// indexes this list, and adding or moving a button shifts every index after it.
        /// </summary>
        public static void List_GK50LP_US()
        {
            // Clearing first means repeated calls rebuild the list instead of appending
            // duplicates.
            Class_GK50LP.GK50_RadioButtonList_US.Clear();

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Escape);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F1);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F2);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F3);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F4);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F5);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F6);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F7);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F8);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F9);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F10);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F11);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F12);

            // The list follows groups rather than one left-to-right scan: the function row first,
            // then the three keys after F12, then the insert and delete clusters, the arrows and
            // the keypad.
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_PrintScreen);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_ScrollLock);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_PauseBreak);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Insert);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Home);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_PageUp);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Delete);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_End);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_PageDown);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_UpArrow);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_LeftArrow);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_DownArrow);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_RightArrow);

            // Keypad entries come before the main typing block, row by row from Num Lock down to
            // Keypad Enter.
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_NumLock);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_KeypadSlash);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_KeypadAsterisk);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_KeypadMinus);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad7);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad8);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad9);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_KeypadPlus);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad4);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad5);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad6);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad1);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad2);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad3);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Keypad0);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_KeypadComma);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_KeypadEnter);

            // The main block starts here, one keyboard row at a time from the number row downward.
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_GraveAccentAndTilde);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_1);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_2);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_3);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_4);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_5);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_6);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_7);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_8);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_9);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_0);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_MinusAndUnderscore);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_EqualsAndPlus);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Backspace);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Tab);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Q);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_W);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_E);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_R);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_T);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Y);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_U);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_I);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_O);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_P);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_BracketLeft);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_BracketRight);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Backslash);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_CapsLock);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_A);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_S);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_D);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_F);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_G);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_H);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_J);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_K);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_L);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_SemicolonAndColon);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_ApostropheAndDoubleQuote);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Enter);

            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_LeftShift);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Z);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_X);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_C);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_V);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_B);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_N);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_M);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_CommaAndLessThan);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_PeriodAndBiggerThan);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_SlashAndQuestionMark);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_RightShift);

            // Bottom row in left-to-right order, Left Ctrl through Right Ctrl.
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_LeftCtrl);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_LeftGui);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_LeftAlt);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_Space);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_RightAlt);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_RightGui);
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_RightCtrl);

            // Added last, so it has the highest index in the list.
            Class_GK50LP.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP.RadioButton_dragon);
        }
    }
}
