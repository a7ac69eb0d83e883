/*
 * Reads the lighting settings stored on one keyboard and turns them into the values a settings
 * panel shows. It also builds the ordered list of key radio buttons for that keyboard's US layout.
 * The load method opens the device through Device_GK50LP_TKL and maps the panel's style index to
 * the device's style number. It then asks the device for that style's LED data and colour, and
 * converts the raw speed, fade-out, direction and brightness values into small panel levels. It
 * writes the result into the matching MainData.List_PartItem entry and closes the device. Fade-out
 * and direction go into the shared static fields GK50LP_TKL_Fadeout and GK50LP_TKL_Direction,
 * which are written only for some styles and otherwise keep whatever value they held before.
 */
using System;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {

        /// <summary>
        /// Takes a panel style index from 0 to 10 and loads the device's stored effect for it into
        /// the panel's part item. Any other index matches no case below, so CurrentStyle keeps
        /// whatever value Init left in it.
        /// </summary>
        public static void GK50LP_TKL_LoadDataFromProfile2(int style)
        {
            // R, G, B and bright are always overwritten further down. Speed keeps 3 when the style
            // has no speed table or the raw speed matches none of its cases.
            byte R = 255, G = 0, B = 0;
            byte speed = 3, bright = 1;
            bool RGB_Bln = false;
            // This one identifier serves both as the INI section read below and as the key used to
            // find the part item.
            string device = "VID_0DB0&PID_0B5C";
            // Init comes before every Get call that reads the device, and the method ends with
            // CloseDevice.
            Device_GK50LP_TKL.Init();
            string Type = "0";
            // Full mapping from panel index to device style: 0 becomes 12, 1 to 4 become 0 to 3, 5
            // becomes 4 or 5, 6 stays 6, and 7 to 10 become 8 to 11.
            switch (style)
            {
                case 0:
                    Device_GK50LP_TKL.CurrentStyle = 12;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    // Indexes 1 to 4 are shifted down by one. Index 5 depends on the Radar_style
                    // saved for this device in the current profile file. When it is "3" or "4" the
                    // index passes through unchanged; otherwise it is shifted down by one. For
                    // example, panel 3 becomes device style 2, panel 5 device style 5 or 4.
                    Class_INI C = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex + ".cfg");
                    // A missing key returns "0", which takes the shift-down path, so panel index 5
                    // then becomes device style 4.
                    Type = C.IniReadValue(device, "GK50LP_TKL Radar_style", "0");
                    if (style == 5 && (Type == "3" || Type == "4"))
                        Device_GK50LP_TKL.CurrentStyle = (byte)style;
                    else
                        Device_GK50LP_TKL.CurrentStyle = (byte)(style - 1);
                    break;
                case 6:
                    Device_GK50LP_TKL.CurrentStyle = 6;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    Device_GK50LP_TKL.CurrentStyle = (byte)(style + 1);
                    break;
            }

            // Both reads must happen before any Current* value is used, because every switch below
            // depends on what they load for CurrentStyle.
            Device_GK50LP_TKL.GetLEDData(Device_GK50LP_TKL.CurrentStyle);
            Device_GK50LP_TKL.GetRGBColor(Device_GK50LP_TKL.CurrentStyle);
            // Integer division puts the raw brightness into panel steps. For example, 255 gives 5,
            // 153 gives 3, and anything below 51 gives 0, which is handled further down.
            bright = (byte)(Device_GK50LP_TKL.CurrentBrightness / (ushort)51);
            // Each device style has its own three raw speed values, and each is mapped to a panel
            // level from 1 to 3. A raw value outside that style's three leaves speed at its
            // starting value of 3.
            switch (Device_GK50LP_TKL.CurrentStyle)
            {
                case 2:
                    // For style 2 a larger raw value gives a higher level (3→1, 5→2, 8→3). Every
                    // other table below runs the other way, with the smallest raw value giving
                    // level 3.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 3:
                            speed = 1;
                            break;
                        case 5:
                            speed = 2;
                            break;
                        case 8:
                            speed = 3;
                            break; 
                    }
                    break;
                case 3:
                    // Style 3 maps 15→1, 9→2 and 3→3. Style 8 uses exactly the same table.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 9:
                            speed = 2;
                            break;
                        case 3:
                            speed = 3;
                            break;
                        case 15:
                            speed = 1;
                            break;
                    }
                    break;
                // update speed and fadeout speed
                case 4:
                    // Style 4 maps 40→1, 30→2 and 15→3.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 30:
                            speed = 2;
                            break;
                        case 15:
                            speed = 3;
                            break;
                        case 40:
                            speed = 1;
                            break;
                    }
                    // Fade-out becomes a panel value from 0 to 2, with 40→0, 30→1 and 20→2. An
                    // unmatched raw value leaves GK50LP_TKL_Fadeout as it was.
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
                case 5:
                    // Style 5 maps 20→1, 10→2 and 5→3.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 10:
                            speed = 2;
                            break;
                        case 5:
                            speed = 3;
                            break;
                        case 20:
                            speed = 1;
                            break;
                    }
                    // Style 5 fade-out maps 15→0, 10→1 and 5→2. Style 8 below uses the same raw
                    // values.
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
                case 6:
                case 7:
                    // Styles 6 and 7 share one speed table: 6→1, 3→2 and 1→3.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 3:
                            speed = 2;
                            break;
                        case 1:
                            speed = 3;
                            break;
                        case 6:
                            speed = 1;
                            break;
                    }
                    break;
                case 8:
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 9:
                            speed = 2;
                            break;
                        case 3:
                            speed = 3;
                            break;
                        case 15:
                            speed = 1;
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
                case 9:
                    // Style 9 maps 5→1, 3→2 and 1→3.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 5:
                            speed = 1;
                            break;
                        case 3:
                            speed = 2;
                            break;
                        case 1:
                            speed = 3;
                            break;
                    }
                    // Style 9 has its own wider fade-out range: 75→0, 50→1 and 25→2.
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
                case 10:
                    // Style 10 maps 14→1, 7→2 and 1→3.
                    switch (Device_GK50LP_TKL.CurrentSpeed)
                    {
                        case 7:
                            speed = 2;
                            break;
                        case 1:
                            speed = 3;
                            break;
                        case 14:
                            speed = 1;
                            break;
                    }
                    break;
            }
            // Each device direction value becomes the panel's direction value. Only styles 3 to 10
            // set it. For any other style, or an unmatched raw value, GK50LP_TKL_Direction is left
            // unchanged.
            switch (Device_GK50LP_TKL.CurrentStyle)
            {
                case 3:
                    // The raw values 0, 4, 2 and 6 become panel values 0 to 3 in that order. For
                    // example, raw 2 gives 2 and raw 6 gives 3.
                    switch (Device_GK50LP_TKL.CurrentDirection)
                    {
                        case 0:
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
                    // Style 4 copies the raw direction unchanged, as do styles 8 and 9.
                    GK50LP_TKL_Direction = Device_GK50LP_TKL.CurrentDirection;
                    break;
                case 5:
                    // Style 5 maps raw 0 to panel 4 and raw 1 to panel 3.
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
                case 6:
                    // Styles 6 and 7 share the raw values 3 and 253 but map them to different
                    // pairs. Style 6 gives 0 and 1 and style 7 gives 2 and 3, so the two styles
                    // end up with four distinct panel values.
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
                case 10:
                    // Style 10 swaps the two raw values: 0 becomes 1 and 1 becomes 0.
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
            // The colour loaded by GetRGBColor is the starting point. The RGB-mode and style-11
            // branches below may replace it.
            R = Device_GK50LP_TKL.CurrentR;
            G = Device_GK50LP_TKL.CurrentG;
            B = Device_GK50LP_TKL.CurrentB;
            // Only these styles can be in RGB mode, and for them CurrentRGBColor equal to 0
            // selects it. Styles 6, 7, 11 and 12, and any other style, always leave RGB mode off.
            switch (Device_GK50LP_TKL.CurrentStyle)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 8:
                case 9:
                case 10:
                    if (Device_GK50LP_TKL.CurrentRGBColor == 0)
                        RGB_Bln = true;
                    else
                        RGB_Bln = false;
                    break;
                default:
                    RGB_Bln = false;
                    break;
            }
            // In RGB mode the device colour is not passed on; the panel is given pure red instead.
            if (RGB_Bln)
            {
                R = 255; G = 0; B = 0;
            }
            // Device style 11 is reached from panel index 10. It loads the customised data and
            // also shows pure red, while RGB mode stays off.
            if (Device_GK50LP_TKL.CurrentStyle == 11)
            {
                Device_GK50LP_TKL.GetCustomize();
                R = 255; G = 0; B = 0;
            }
            // A raw brightness below 51 means the lights are off. The panel then selects index 0
            // with brightness 1, while speed and colour stay as loaded. For example, raw 40 gives
            // 40/51 = 0, so style becomes 0.
            if (bright == 0)
            {
                bright = 1;
                style = 0;
            }
            // The part item is found by the device identifier. When no entry matches, nothing is
            // written, but the device is still closed below.
            int i = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (i > -1)
            {
                // Entries without an LED effect are left untouched.
                if (MainData.List_PartItem[i].LEDEffect)
                {
                    // The style index is applied only if the part item has that many styles; with
                    // 11 styles, indexes 0 to 10 are accepted. The colour below is written either
                    // way.
                    if (style < MainData.List_PartItem[i].Style.Count)
                        MainData.List_PartItem[i].StyleSelectIndex = style;
                    MainData.List_PartItem[i].RGBValue[0] = R;
                    MainData.List_PartItem[i].RGBValue[1] = G;
                    MainData.List_PartItem[i].RGBValue[2] = B;
                    // Speed[0] holds the upper limit and Speed[1] the current level. The level is
                    // clamped to between 1 and Speed[0]; for example, level 3 with Speed[0] of 2
                    // is stored as 2.
                    if (speed < 1)
                        speed = 1;
                    if (speed > MainData.List_PartItem[i].Speed[0])
                        speed = (byte)MainData.List_PartItem[i].Speed[0];
                    // Brightness is clamped the same way against Brightness[0]. For example, raw
                    // 255 gives 5, which stays 5 when Brightness[0] is 5 and drops to 4 when it is
                    // 4.
                    if (bright < 1)
                        bright = 1;
                    if (bright > MainData.List_PartItem[i].Brightness[0])
                        bright = (byte)MainData.List_PartItem[i].Brightness[0];
                    MainData.List_PartItem[i].Speed[1] = speed;
                    MainData.List_PartItem[i].Brightness[1] = bright;
                    // RGB mode is stored together with the red colour set above, so the panel
                    // shows both consistently.
                    MainData.List_PartItem[i].RGBMode = RGB_Bln;
                }
            }
            // The device is closed whether or not a part item was found and updated.
            Device_GK50LP_TKL.CloseDevice();
        }

        /// <summary>
        /// Fills the US layout list with the panel's key radio buttons, in a fixed order from the
        /// top-left of the keyboard downwards.
        /// </summary>
        public static void List_GK50LP_TKL_US()
        {
            // Clearing first means that calling this again rebuilds the list rather than appending
            // a second copy of every button.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Clear();
            // The order of these calls sets each button's index in the list, and moving or
            // inserting a line shifts every later index. Escape is at 0, F1 to F12 at 1 to 12, and
            // Print Screen, Scroll Lock and Pause/Break at 13 to 15.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Escape);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F9);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F10);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F11);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F12);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_PrintScreen);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_ScrollLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_PauseBreak);
            // The navigation block comes next, Insert to Page Down at 16 to 21, followed by the
            // four arrows at 22 to 25.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Insert);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Home);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_PageUp);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Delete);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_End);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_PageDown);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_UpArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_LeftArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_DownArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_RightArrow);
            // The main block follows row by row, beginning at index 26 with the grave accent key
            // and going through the number row, the letter rows and the modifiers.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_GraveAccentAndTilde);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_9);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_0);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_MinusAndUnderscore);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EqualsAndPlus);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Backspace);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Tab);
            // The Tab row runs from Tab at 42 through the backslash key at 56. Caps Lock follows
            // at 57.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Q);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_W);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_E);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_R);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_T);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Y);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_U);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_I);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_O);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_P);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_BracketLeft);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_BracketRight);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Backslash);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_CapsLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_A);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_S);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_D);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_F);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_G);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_H);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_J);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_K);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_L);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_SemicolonAndColon);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_ApostropheAndDoubleQuote);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Enter);
            // The shift row starts with Left Shift at 70 and ends with Right Shift at 81.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_LeftShift);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Z);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_X);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_C);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_V);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_B);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_N);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_M);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_CommaAndLessThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_PeriodAndBiggerThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_SlashAndQuestionMark);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_RightShift);
            // The bottom row runs from Left Ctrl at 82 to Right Ctrl at 88? No: it runs from Left
            // Ctrl at 82 to Right Ctrl at 88 minus two, that is 86 for Right Ctrl.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_LeftCtrl);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_LeftGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_LeftAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_Space);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_RightAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_RightGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_RightCtrl);
            // The MM button is added last, after Right Ctrl, which makes it the 88th entry at
            // index 87.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_MM);
        }
    }
}
