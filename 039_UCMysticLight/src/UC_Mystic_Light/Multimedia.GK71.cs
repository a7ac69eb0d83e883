/*
 * Reads the GK71 keyboard's current lighting state into the values the main window's part list
 * shows, and builds the ordered list of GK71 key radio buttons for the US layout.
 * GK71_LoadDataFromProfile2 turns a list index into a device style byte, checking the saved
 * profile file for indexes 1 to 5. It passes that byte to Device_GK71, reads back the raw speed,
 * fade-out, direction, colour and brightness values, and reduces them to the small level numbers
 * the UI uses before writing them into the matching List_PartItem entry. Along the way it sets the
 * shared GK71_Fadeout and GK71_Direction fields, which keep their old values whenever a raw value
 * matches no case. List_GK71_US only rebuilds Class_GK71.GK71_RadioButtonList_US from the GK71
 * panel's controls.
 */
using System.Windows.Controls;


namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {

        /// <summary>
        /// style is the effect's list index. Only indexes 0 to 10 have a case below; any other
        /// value assigns nothing, so CurrentStyle keeps whatever it held after Init. The method
        /// returns nothing. Its results go into the List_PartItem entry, GK71_Fadeout and
        /// GK71_Direction, and the last two are set even when no list entry is found.
        /// </summary>
        public static void GK71_LoadDataFromProfile2(int style)
        {
            // Speed starts at 3 and keeps that value for styles without a speed table and for raw
            // speeds no table matches. R, G, B and Brightness are always overwritten from
            // Device_GK71 before use, so their starting values here never reach the list.
            byte R = 255, G = 0, B = 0, Speed = 0x03, Brightness = 0x01;
            bool RGBMode = false;
            // The same identifier is the section name in the profile file and the key used to find
            // this keyboard's entry in MainData.List_PartItem.
            string Device = "VID_0DB0&PID_0B7A";
            // Init runs on every load, before CurrentStyle is assigned and before any Current
            // value is read.
            Device_GK71.Init();
            // key only affects the result for index 5. For the other indexes it is read but not
            // checked.
            string key = "0";
            // Index to device style: 0 becomes 12, 1 to 4 become 0 to 3, 5 becomes 4 or 5, 6 stays
            // 6, and 7 to 10 become 8 to 11.
            switch (style)
            {
                case 0:
                    Device_GK71.CurrentStyle = 0x0c;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    // The profile file is named after the current profile index, so profile 2
                    // reads Profile_2.cfg. The file is opened only for indexes 1 to 5.
                    Class_INI ini = new Class_INI(string.Format("Profile_{0}.cfg", MainData.main_window.CurrentProfileIndex));
                    // The saved radar style is read from the device's own section, so other
                    // devices in the same profile file do not interfere.
                    key = ini.IniReadValue(Device, "GK71 Radar_style", "0");
                    // For index 5 with the saved radar style at "3" or "4", the list index is used
                    // as the device style without the minus one, so index 5 becomes device style 5
                    // rather than 4. Indexes 1 to 4 always take the minus one.
                    if (style == 5 && (key == "3" || key == "4"))
                    {
                        Device_GK71.CurrentStyle = ((byte)style);
                    }
                    else
                    {
                        // Example: index 3 gives device style 2, and index 5 with any saved value
                        // other than "3" or "4" gives device style 4.
                        Device_GK71.CurrentStyle = ((byte)(style - 1));
                    }
                    break;
                case 6:
                    Device_GK71.CurrentStyle = 0x06;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    // Example: index 7 gives device style 8 and index 10 gives device style 11.
                    // Style 11 is the one that gets the GetCustomize call further down.
                    Device_GK71.CurrentStyle = ((byte)(style + 1));
                    break;
            }
            // Both calls take the style chosen above as their argument, so the switch must run
            // first. Every Current value read after this point belongs to that style.
            Device_GK71.GetLEDData(Device_GK71.CurrentStyle);
            Device_GK71.GetRGBColor(Device_GK71.CurrentStyle);
            // Device brightness is scaled by 51, so 255 becomes 5 and 102 becomes 2. Anything
            // below 51 gives 0, which the zero check further down turns into 1 and also resets the
            // style index.
            Brightness = (byte)(Device_GK71.CurrentBrightness / 51);
            // Each device style has its own three raw speed values, each mapped to a level from 1
            // to 3. The direction of the mapping differs: for some styles the larger raw value is
            // the higher level, for others the smaller one is. Styles 0, 1, 11 and 12 have no
            // table, and Speed stays 3 for them.
            switch (Device_GK71.CurrentStyle)
            {
                case 2:
                    // For style 2 a larger raw value gives a higher level: 3 gives 1, 5 gives 2, 8
                    // gives 3.
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 3:
                            Speed = 1;
                            break;
                        case 5:
                            Speed = 2;
                            break;
                        case 8:
                            Speed = 3;
                            break;
                    }
                    break;
                case 3:
                    // For style 3 the order is reversed: raw 15 gives level 1, 9 gives 2, and 3
                    // gives 3.
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 9:
                            Speed = 2;
                            break;
                        case 3:
                            Speed = 3;
                            break;
                        case 15:
                            Speed = 1;
                            break;
                    }
                    break;
                case 4:
                    switch (Device_GK71.CurrentSpeed)
                    {
                        // For style 4 raw 40 is level 1 and raw 15 is level 3.
                        case 15:
                            Speed = 3;
                            break;
                        case 30:
                            Speed = 2;
                            break;
                        case 40:
                            Speed = 1;
                            break;
                    }
                    // Fade-out is converted only for styles 4, 5, 8 and 9. Here 40 gives 0, 30
                    // gives 1 and 20 gives 2. Any other raw value leaves GK71_Fadeout as an
                    // earlier call set it.
                    switch (Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 30:
                            GK71_Fadeout = 1;
                            break;
                        case 20:
                            GK71_Fadeout = 2;
                            break;
                        case 40:
                            GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 5:
                    // For style 5 raw 20 is level 1, 10 is 2 and 5 is 3.
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 5:
                            Speed = 3;
                            break;
                        case 10:
                            Speed = 2;
                            break;
                        case 20:
                            Speed = 1;
                            break;
                    }
                    // Style 5 uses the fade-out values 15, 10 and 5 for 0, 1 and 2. Style 8 shares
                    // the same table below.
                    switch (Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK71_Fadeout = 1;
                            break;
                        case 5:
                            GK71_Fadeout = 2;
                            break;
                        case 15:
                            GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 6:
                // Styles 6 and 7 share one speed table: raw 6 gives 1, 3 gives 2 and 1 gives 3.
                case 7:
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 1:
                            Speed = 3;
                            break;
                        case 3:
                            Speed = 2;
                            break;
                        case 6:
                            Speed = 1;
                            break;
                    }
                    break;
                case 8:
                    // For style 8 raw 15 is level 1, 9 is 2 and 3 is 3.
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 3:
                            Speed = 3;
                            break;
                        case 9:
                            Speed = 2;
                            break;
                        case 15:
                            Speed = 1;
                            break;
                    }
                    switch (Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK71_Fadeout = 1;
                            break;
                        case 5:
                            GK71_Fadeout = 2;
                            break;
                        case 15:
                            GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 9:
                    // For style 9 raw 5 is level 1, 3 is 2 and 1 is 3.
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 1:
                            Speed = 3;
                            break;
                        case 3:
                            Speed = 2;
                            break;
                        case 5:
                            Speed = 1;
                            break;
                    }
                    // For style 9 a larger fade-out value gives a lower number: 25 gives 2, 50
                    // gives 1 and 75 gives 0.
                    switch (Device_GK71.CurrentFadeOutSpeed)
                    {
                        case 25:
                            GK71_Fadeout = 2;
                            break;
                        case 50:
                            GK71_Fadeout = 1;
                            break;
                        case 75:
                            GK71_Fadeout = 0;
                            break;
                    }
                    break;
                case 10:
                    // For style 10 raw 14 is level 1, 7 is 2 and 1 is 3.
                    switch (Device_GK71.CurrentSpeed)
                    {
                        case 1:
                            Speed = 3;
                            break;
                        case 7:
                            Speed = 2;
                            break;
                        case 14:
                            Speed = 1;
                            break;
                    }
                    break;
            }
            // Direction is converted per style in the nested branches below. Style 3 takes the
            // outer else branch and style 4 the inner one, and every other style is tested in the
            // innermost chain. Styles with no branch, or raw values with no case, leave
            // GK71_Direction unchanged.
            byte currentStyle = Device_GK71.CurrentStyle;
            if (currentStyle != 3)
            {
                if (currentStyle != 4)
                {
                    if (currentStyle == 5)
                    {
                        // For style 5 raw 0 becomes 4 and raw 1 becomes 3, so this style's
                        // direction values sit above those used by the other styles.
                        switch (Device_GK71.CurrentDirection)
                        {
                            case 0:
                                GK71_Direction = 4;
                                break;
                            case 1:
                                GK71_Direction = 3;
                                break;
                        }
                    }
                    else if (currentStyle == 6)
                    {
                        // Only the raw values 3 and 253 are recognised for style 6, giving 0 and
                        // 1.
                        switch (Device_GK71.CurrentDirection)
                        {
                            case 3:
                                GK71_Direction = 0;
                                break;
                            case 253:
                                GK71_Direction = 1;
                                break;
                        }
                    }
                    else if (currentStyle == 7)
                    {
                        // Style 7 reads the same raw values as style 6 but maps them to 2 and 3.
                        switch (Device_GK71.CurrentDirection)
                        {
                            case 3:
                                GK71_Direction = 2;
                                break;
                            case 253:
                                GK71_Direction = 3;
                                break;
                        }
                    }
                    else if (currentStyle == 8 || currentStyle == 9)
                    {
                        // Styles 8 and 9 pass the raw direction through unchanged.
                        GK71_Direction = Device_GK71.CurrentDirection;
                    }
                    else if (currentStyle == 10)
                    {
                        // For style 10 the raw values 0 and 1 are swapped.
                        switch (Device_GK71.CurrentDirection)
                        {
                            case 0:
                                GK71_Direction = 1;
                                break;
                            case 1:
                                GK71_Direction = 0;
                                break;
                        }
                    }
                }
                else
                {
                    // Style 4 also passes the raw direction through unchanged.
                    GK71_Direction = Device_GK71.CurrentDirection;
                }
            }
            else
            {
                // Style 3 uses even raw values: 0 gives 0, 2 gives 2, 4 gives 1 and 6 gives 3.
                switch (Device_GK71.CurrentDirection)
                {
                    case 0:
                        GK71_Direction = 0;
                        break;
                    case 2:
                        GK71_Direction = 2;
                        break;
                    case 4:
                        GK71_Direction = 1;
                        break;
                    case 6:
                        GK71_Direction = 3;
                        break;
                }
            }
            R = Device_GK71.CurrentR;
            G = Device_GK71.CurrentG;
            B = Device_GK71.CurrentB;
            currentStyle = Device_GK71.CurrentStyle;
            // RGBMode can be true only for styles 2, 3, 4, 5, 8, 9 and 10, and then only when
            // CurrentRGBColor is 0. Every other style gives false.
            RGBMode = (((currentStyle == 2) || (currentStyle == 3)) || (currentStyle == 4)) || (currentStyle == 5)
                || (currentStyle == 8) || (currentStyle == 9) || (currentStyle == 10) ? Device_GK71.CurrentRGBColor == 0 : false;
            // When RGBMode is set, the device's stored colour is replaced by 255, 0, 0. For
            // example, style 8 with CurrentRGBColor 0 shows red in the list regardless of
            // CurrentR, CurrentG and CurrentB.
            if (RGBMode)
            {
                R = 255;
                G = 0;
                B = 0;
            }
            // Style 11 comes from index 10. It gets GetCustomize, and its list colour is likewise
            // fixed at 255, 0, 0.
            if (Device_GK71.CurrentStyle == 11)
            {
                Device_GK71.GetCustomize();
                R = 255;
                G = 0;
                B = 0;
            }
            // A zero brightness is stored as 1, and the index is reset to 0 so the list selects
            // its first entry. Zero comes from any device brightness below 51.
            if (Brightness == 0)
            {
                Brightness = 1;
                style = 0;
            }
            // If no entry has this device as MainDevice, or the entry has LEDEffect off, nothing
            // is written to the list, but GK71_Fadeout and GK71_Direction have already been
            // updated.
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == Device);
            if ((index > -1) && MainData.List_PartItem[index].LEDEffect)
            {
                // The index is written only when the entry's Style list has that many items.
                // Otherwise the previous selection stays.
                if (style < MainData.List_PartItem[index].Style.Count)
                {
                    MainData.List_PartItem[index].StyleSelectIndex = style;
                }
                MainData.List_PartItem[index].RGBValue[0x00] = R;
                MainData.List_PartItem[index].RGBValue[0x01] = G;
                MainData.List_PartItem[index].RGBValue[0x02] = B;
                // Speed[0] holds the entry's upper limit and Speed[1] the current value. The level
                // is clamped into 1..Speed[0] before it is stored.
                if (Speed < 1)
                {
                    Speed = 1;
                }
                if (Speed > MainData.List_PartItem[index].Speed[0])
                {
                    Speed = (byte)MainData.List_PartItem[index].Speed[0];
                }
                if (Brightness < 1)
                {
                    Brightness = 1;
                }
                // Brightness is clamped the same way. If Brightness[0] holds 3, a computed
                // brightness of 5 is stored as 3.
                if (Brightness > MainData.List_PartItem[index].Brightness[0])
                {
                    Brightness = (byte)MainData.List_PartItem[index].Brightness[0];
                }
                MainData.List_PartItem[index].Speed[0x01] = Speed;
                MainData.List_PartItem[index].Brightness[0x01] = Brightness;
                MainData.List_PartItem[index].RGBMode = RGBMode;
            }
        }

        /// <summary>
        /// Clears the list first, so repeated calls rebuild it rather than append duplicates. Each
        /// button's position is fixed by the order of the Add calls, so inserting or moving a line
        /// shifts every later index. The list holds 108 buttons.
        /// </summary>
        public static void List_GK71_US()
        {
            Class_GK71.GK71_RadioButtonList_US.Clear();
            // The order runs Escape, then F1 to F12, Print Screen, Scroll Lock, Pause, the six-key
            // navigation block, the arrows, and then the keypad.
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Escape);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F1);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F2);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F3);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F4);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F5);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F6);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F7);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F8);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F9);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F10);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F11);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F12);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_PrintScreen);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_ScrollLock);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_PauseBreak);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Insert);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Home);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_PageUp);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Delete);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_End);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_PageDown);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_UpArrow);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_LeftArrow);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_DownArrow);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_RightArrow);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_NumLock);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_KeypadSlash);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_KeypadAsterisk);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_KeypadMinus);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad7);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad8);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad9);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_KeypadPlus);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad4);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad5);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad6);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad1);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad2);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad3);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Keypad0);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_KeypadComma);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_KeypadEnter);
            // The main key block starts here, row by row from the grave accent and number row down
            // to the bottom row's modifiers and Space.
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_GraveAccentAndTilde);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_1);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_2);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_3);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_4);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_5);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_6);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_7);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_8);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_9);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_0);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_MinusAndUnderscore);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_EqualsAndPlus);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Backspace);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Tab);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Q);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_W);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_E);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_R);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_T);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Y);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_U);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_I);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_O);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_P);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_BracketLeft);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_BracketRight);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Backslash);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_CapsLock);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_A);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_S);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_D);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_F);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_G);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_H);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_J);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_K);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_L);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_SemicolonAndColon);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_ApostropheAndDoubleQuote);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Enter);
            // Left Shift comes before Z and Right Shift after the slash key, following the
            // physical bottom row.
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_LeftShift);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Z);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_X);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_C);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_V);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_B);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_N);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_M);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_CommaAndLessThan);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_PeriodAndBiggerThan);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_SlashAndQuestionMark);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_RightShift);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_LeftCtrl);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_LeftGui);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_LeftAlt);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_Space);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_RightAlt);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_RightGui);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_RightCtrl);
            // The last five entries, MM and the four media buttons, sit at zero-based positions
            // 103 to 107.
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_MM);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_back);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_play_pause);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_next);
            Class_GK71.GK71_RadioButtonList_US.Add(MainData.main_window.Panel_GK71.RadioButton_mute);
        }
    }
}
