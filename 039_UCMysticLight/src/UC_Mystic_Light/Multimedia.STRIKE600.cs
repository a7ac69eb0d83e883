/*
 * Reads the STRIKE600 device's lighting settings through Device_STRIKE600 and copies them into the
 * panel entry in MainData.List_PartItem whose MainDevice equals Class_STRIKE600.DeviceID. The
 * first method asks the device for its active style code. The second starts from a panel style
 * index, turns it into a device code, and loads that style's stored data. Both call Init before
 * any Get call. Both then convert the raw speed, brightness, colour and RGB flag into the panel's
 * scales. Fade-out and direction go into the shared static fields STRIKE600_Fadeout and
 * STRIKE600_Direction rather than the part item.
 */
using System;
using System.Management;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /////////////////////////////////////////////////////////////////////////////////////////
        #region "STRIKE600"
        public static void STRIKE600_LoadDataFromProfile()
        {
            // These defaults survive whenever no case below matches: red colour, panel speed 3,
            // brightness 1 and panel style 0.
            byte Red = 255;
            byte Green = 0;
            byte Blue = 0;
            byte Speed = 3;
            byte Brightness = 1;
            int Style = 0;
            bool RGBMode = false;

            // GetStyle fills CurrentStyle, and every switch below reads it, so it must run after
            // Init and before them.
            Device_STRIKE600.Init();
            Device_STRIKE600.GetStyle();

            // Turns the device style code into a panel style index, for example code 2 gives 3,
            // code 10 gives 9, and an unknown code such as 13 gives 1.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 0:
                    Style = Device_STRIKE600.CurrentStyle + 1;
                    break;
                case 1:
                    Style = Device_STRIKE600.CurrentStyle + 1;
                    break;
                case 2:
                    Style = Device_STRIKE600.CurrentStyle + 1;
                    break;
                case 3:
                    Style = Device_STRIKE600.CurrentStyle + 1;
                    break;
                // Codes 4 and 5 share panel index 5; LoadDataFromProfile2 chooses between them
                // from the saved radar style.
                case 4:
                    Style = 5;
                    break;
                case 5:
                    Style = 5;
                    break;
                // Codes 6 and 7 both show as panel index 6. Only the direction table below tells
                // them apart: code 6 yields directions 0 and 1, and code 7 yields 2 and 3.
                case 6:
                    Style = 6;
                    break;
                case 7:
                    Style = 6;
                    break;
                // Codes 8 to 11 shift down by one, so code 11 (customize) becomes panel index 10.
                case 8:
                    Style = Device_STRIKE600.CurrentStyle - 1;
                    break;
                case 9:
                    Style = Device_STRIKE600.CurrentStyle - 1;
                    break;
                case 10:
                    Style = Device_STRIKE600.CurrentStyle - 1;
                    break;
                case 11:
                    Style = Device_STRIKE600.CurrentStyle - 1;
                    break;
                // Code 12 is panel index 0, the inverse of the mapping of index 0 in
                // LoadDataFromProfile2.
                case 12:
                    Style = 0;
                    break;
                default:
                    Style = 1;
                    break;
            }


            // Integer division scales a 0-255 value to 0-5: 255 gives 5, 153 gives 3, and 50 gives
            // 0, which the zero check further down handles.
            Brightness = (byte)(Device_STRIKE600.CurrentBrightness / 51);

            // Each style has its own three raw speed values mapped to panel speeds 1-3. Breathing
            // gives a higher panel speed for a larger raw value, and every other style gives a
            // higher panel speed for a smaller one. A raw value outside a table, or styles 0, 1,
            // 11 and 12, which have no entry, leave Speed at 3.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 2: // STRIKE Breathing
                    switch (Device_STRIKE600.CurrentSpeed)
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

                case 3: // STRIKE Blink
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 15:
                            Speed = 1;
                            break;

                        case 9:
                            Speed = 2;
                            break;

                        case 3:
                            Speed = 3;
                            break;
                    }
                    break;

                case 4: // STRIKE Flash
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 40:
                            Speed = 1;
                            break;

                        case 30:
                            Speed = 2;
                            break;

                        case 15:
                            Speed = 3;
                            break;
                    }
                    // Fade-out goes to the static STRIKE600_Fadeout as 0-2. Only Flash, Flow,
                    // Meteor and Multi assign it. This method never resets it, so any other case
                    // keeps the value from an earlier call.
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 40:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 30:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 20:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                // Flow uses raw speeds 20/10/5 and raw fade-outs 15/10/5, for example raw speed 10
                // gives panel speed 2.
                case 5: // STRIKE Flow
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 20:
                            Speed = 1;
                            break;

                        case 10:
                            Speed = 2;
                            break;

                        case 5:
                            Speed = 3;
                            break;
                    }
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 15:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 10:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 5:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                // Code 7 falls through and shares the Lightning speed table.
                case 6: // STRIKE Lightning
                case 7:
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 6:
                            Speed = 1;
                            break;

                        case 3:
                            Speed = 2;
                            break;

                        case 1:
                            Speed = 3;
                            break;
                    }
                    break;

                case 8: // STRIKE Meteor
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 15:
                            Speed = 1;
                            break;

                        case 9:
                            Speed = 2;
                            break;

                        case 3:
                            Speed = 3;
                            break;
                    }
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 15:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 10:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 5:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                // Multi has the widest fade-out values, 75/50/25, giving panel fade-out 0/1/2.
                case 9: // STRIKE Multi
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 5:
                            Speed = 1;
                            break;

                        case 3:
                            Speed = 2;
                            break;

                        case 1:
                            Speed = 3;
                            break;
                    }
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 75:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 50:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 25:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                case 10: // STRIKE Ripple
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 14:
                            Speed = 1;
                            break;

                        case 7:
                            Speed = 2;
                            break;

                        case 1:
                            Speed = 3;
                            break;
                    }
                    break;

            }

            // Direction is stored in the static STRIKE600_Direction. Any raw value not listed
            // leaves the field as it was.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 3: // STRIKE Blink
                    // Blink's raw directions 0, 4, 2 and 6 become 0, 1, 2 and 3, so raw 4 gives 1.
                    switch ((int)Device_STRIKE600.CurrentDirection)
                    {
                        case 0:
                            STRIKE600_Direction = 0;
                            break;
                        case 4:
                            STRIKE600_Direction = 1;
                            break;

                        case 2:
                            STRIKE600_Direction = 2;
                            break;

                        case 6:
                            STRIKE600_Direction = 3;
                            break;
                    }
                    break;

                case 4: // STRIKE Flash
                    // Flash copies the raw direction without translation; Meteor and Multi do the
                    // same below.
                    STRIKE600_Direction = Device_STRIKE600.CurrentDirection;
                    break;

                case 5: // STRIKE Flow
                    // Flow maps raw 0 to 4 and raw 1 to 3.
                    switch (Device_STRIKE600.CurrentDirection)
                    {
                        case 0:
                            STRIKE600_Direction = 4;
                            break;
                        case 1:
                            STRIKE600_Direction = 3;
                            break;
                    }
                    break;

                case 6: // STRIKE Lightning
                    // Code 6 maps raw 3 to 0 and raw 253 to 1. Code 7 maps the same raw values to
                    // 2 and 3, so the four panel directions span both device codes behind panel
                    // style 6.
                    switch (Device_STRIKE600.CurrentDirection)
                    {
                        case 3:
                            STRIKE600_Direction = 0;
                            break;
                        case 253:
                            STRIKE600_Direction = 1;
                            break;
                    }
                    break;

                case 7:
                    switch ((int)Device_STRIKE600.CurrentDirection)
                    {
                        case 3:
                            STRIKE600_Direction = 2;
                            break;
                        case 253:
                            STRIKE600_Direction = 3;
                            break;
                    }
                    break;

                case 8: // STRIKE Meteor
                case 9: // STRIKE Multi
                    STRIKE600_Direction = Device_STRIKE600.CurrentDirection;
                    break;

                case 10: // STRIKE Ripple
                    // Ripple swaps the two raw values: 0 becomes 1 and 1 becomes 0.
                    switch ((int)Device_STRIKE600.CurrentDirection)
                    {
                        case 0:
                            STRIKE600_Direction = 1;
                            break;

                        case 1:
                            STRIKE600_Direction = 0;
                            break;
                    }
                    break;
            }


            // The device colour is read first and may be replaced by red in the two checks that
            // follow.
            Red = Device_STRIKE600.CurrentR;
            Green = Device_STRIKE600.CurrentG;
            Blue = Device_STRIKE600.CurrentB;
            // RGB mode can only be true for the listed styles, and only when CurrentRGBColor is 0.
            // Every other style, Lightning and customize included, forces it false.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 2: // STRIKE Breathing
                case 3: // STRIKE Blink
                case 4: // STRIKE Flash
                case 5: // STRIKE Flow
                case 8: // STRIKE Meteor
                case 9: // STRIKE Multi
                case 10: // STRIKE Ripple
                    if (Device_STRIKE600.CurrentRGBColor == 0)
                        RGBMode = true;
                    else
                        RGBMode = false;
                    break;
                default:
                    RGBMode = false;
                    break;
            }
            // In RGB mode the stored single colour is reset to red rather than kept from the
            // device.
            if (RGBMode)
            {
                Red = 255;
                Green = 0;
                Blue = 0;
            }


            // For the customize code, GetCustomize is called, and the panel colour is set to red
            // whatever CurrentR/G/B held.
            if (Device_STRIKE600.CurrentStyle == 11) // STRIKE Customize
            {
                Device_STRIKE600.GetCustomize();
                Red = 255;
                Green = 0;
                Blue = 0;
            }


            // A scaled brightness of 0 selects panel style 0. Brightness is raised to 1 so it
            // passes the lower clamp below.
            if (Brightness == 0)
            {
                Brightness = 1;
                Style = 0;
            }

            // FindIndex returns -1 when no part item belongs to this device, and then nothing is
            // written.
            int i = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_STRIKE600.DeviceID);
            if (i > -1)
            {
                // Nothing is stored unless the part item has LEDEffect set.
                if (MainData.List_PartItem[i].LEDEffect)
                {
                    // The bound check keeps StyleSelectIndex inside the Style list. An
                    // out-of-range index leaves the selection unchanged while colour, speed and
                    // brightness are still written.
                    if (Style < MainData.List_PartItem[i].Style.Count)
                        MainData.List_PartItem[i].StyleSelectIndex = Style;

                    MainData.List_PartItem[i].RGBValue[0] = Red;
                    MainData.List_PartItem[i].RGBValue[1] = Green;
                    MainData.List_PartItem[i].RGBValue[2] = Blue;

                    // Index 0 of Speed and of Brightness acts as the upper limit and index 1
                    // receives the value. For example, speed 3 with Speed[0] equal to 2 is stored
                    // as 2.
                    if (Speed < 1) Speed = 1;
                    if (Speed > MainData.List_PartItem[i].Speed[0]) Speed = (byte)MainData.List_PartItem[i].Speed[0];
                    if (Brightness < 1) Brightness = 1;
                    if (Brightness > MainData.List_PartItem[i].Brightness[0]) Brightness = (byte)MainData.List_PartItem[i].Brightness[0];

                    MainData.List_PartItem[i].Speed[1] = Speed;
                    MainData.List_PartItem[i].Brightness[1] = Brightness;

                    // The part item keeps the RGB flag next to the red placeholder colour, so
                    // readers can tell the two cases apart.
                    MainData.List_PartItem[i].RGBMode = RGBMode;
                }
            }
        }

        /// <summary>
        /// Takes a panel style index, converts it to a device style code, and loads that style's
        /// stored data instead of the device's active style. The same conversions as in
        /// LoadDataFromProfile then follow. The index passed in, not one recomputed from the code,
        /// ends up in StyleSelectIndex.
        /// </summary>
        public static void STRIKE600_LoadDataFromProfile2(int style)
        {
            byte Red = 255;
            byte Green = 0;
            byte Blue = 0;
            byte Speed = 3;
            byte Brightness = 1;
            bool RGBMode = false;

            // Init runs before CurrentStyle is assigned. An index outside 0-10 matches no case and
            // leaves CurrentStyle as it stood after Init.
            Device_STRIKE600.Init();

            // TStyle is only read from the profile for indexes 1-5. Elsewhere it stays "0" and is
            // not used.
            string TStyle = "0";
            // This is the reverse of the first method's style table: 0 gives 12, 6 gives 6, and
            // 7-10 give 8-11, so 9 becomes code 10.
            switch (style)
            {
                case 0:
                    Device_STRIKE600.CurrentStyle = 12;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    // The file name comes from the current profile index, so index 2 reads
                    // "Profile_2.cfg". The key is looked up in the section named by DeviceID, and
                    // "0" is returned when it is absent.
                    Class_INI Ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
                    TStyle = Ini.IniReadValue(Class_STRIKE600.DeviceID, "STRIKE600 Radar_style", "0");

                    // For index 5, a saved value of "3" or "4" keeps the panel index unchanged, so 5
                    // reads code 5. Indexes 1-4, and any other value, subtract one, so 5 reads code 4.
                    if (style == 5 && (TStyle == "3" || TStyle == "4"))
                    {
                        Device_STRIKE600.CurrentStyle = (byte)style;
                    }
                    else
                    {
                        Device_STRIKE600.CurrentStyle = (byte)(style - 1);
                    }
                    break;
                // Panel index 6 always loads code 6 and never code 7, although the first method
                // shows both codes as 6.
                case 6:
                    Device_STRIKE600.CurrentStyle = 6;
                    break;
                case 7:
                    Device_STRIKE600.CurrentStyle = (byte)(style + 1);
                    break;
                case 8:
                    Device_STRIKE600.CurrentStyle = (byte)(style + 1);
                    break;
                case 9:
                    Device_STRIKE600.CurrentStyle = (byte)(style + 1);
                    break;
                case 10:
                    Device_STRIKE600.CurrentStyle = (byte)(style + 1);
                    break;
            }

            // GetLEDData and GetRGBColor fill the Current* fields for the chosen code. Every
            // switch below reads those fields, so both calls must stay ahead of them.
            Device_STRIKE600.GetLEDData(Device_STRIKE600.CurrentStyle);
            Device_STRIKE600.GetRGBColor(Device_STRIKE600.CurrentStyle);

            
            // Uses the same 0-5 scaling as the profile loader, for example 204 gives 4.
            Brightness = (byte)(Device_STRIKE600.CurrentBrightness / 51);

            // These speed tables match the first method's entry for entry. Changing one without
            // the other makes the two loaders disagree for the same device state.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 2: // STRIKE Breathing
                    switch (Device_STRIKE600.CurrentSpeed)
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

                case 3: // STRIKE Blink
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 15:
                            Speed = 1;
                            break;

                        case 9:
                            Speed = 2;
                            break;

                        case 3:
                            Speed = 3;
                            break;
                    }
                    break;

                case 4: // STRIKE Flash
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 40:
                            Speed = 1;
                            break;

                        case 30:
                            Speed = 2;
                            break;

                        case 15:
                            Speed = 3;
                            break;
                    }
                    // This writes the same shared STRIKE600_Fadeout field as the first method. A
                    // raw value outside the table keeps the earlier value.
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 40:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 30:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 20:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                case 5: // STRIKE Flow
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 20:
                            Speed = 1;
                            break;

                        case 10:
                            Speed = 2;
                            break;

                        case 5:
                            Speed = 3;
                            break;
                    }
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 15:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 10:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 5:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                // Code 7 is only reachable here through panel index 6 if CurrentStyle is changed
                // elsewhere, because the switch above never assigns 7. It still shares the
                // Lightning speed table.
                case 6: // STRIKE Lightning
                case 7:
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 6:
                            Speed = 1;
                            break;

                        case 3:
                            Speed = 2;
                            break;

                        case 1:
                            Speed = 3;
                            break;
                    }
                    break;

                case 8: // STRIKE Meteor
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 15:
                            Speed = 1;
                            break;

                        case 9:
                            Speed = 2;
                            break;

                        case 3:
                            Speed = 3;
                            break;
                    }
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 15:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 10:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 5:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                case 9: // STRIKE Multi
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 5:
                            Speed = 1;
                            break;

                        case 3:
                            Speed = 2;
                            break;

                        case 1:
                            Speed = 3;
                            break;
                    }
                    switch (Device_STRIKE600.CurrentFadeOutSpeed)
                    {
                        case 75:
                            STRIKE600_Fadeout = 0;
                            break;

                        case 50:
                            STRIKE600_Fadeout = 1;
                            break;

                        case 25:
                            STRIKE600_Fadeout = 2;
                            break;
                    }
                    break;

                case 10: // STRIKE Ripple
                    switch (Device_STRIKE600.CurrentSpeed)
                    {
                        case 14:
                            Speed = 1;
                            break;

                        case 7:
                            Speed = 2;
                            break;

                        case 1:
                            Speed = 3;
                            break;
                    }
                    break;

            }

            // The direction tables match the first method's, writing the same STRIKE600_Direction
            // field, which is left unchanged for raw values not listed.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 3: // STRIKE Blink
                    switch ((int)Device_STRIKE600.CurrentDirection)
                    {
                        case 0:
                            STRIKE600_Direction = 0;
                            break;
                        case 4:
                            STRIKE600_Direction = 1;
                            break;

                        case 2:
                            STRIKE600_Direction = 2;
                            break;

                        case 6:
                            STRIKE600_Direction = 3;
                            break;
                    }
                    break;

                case 4: // STRIKE Flash
                    STRIKE600_Direction = Device_STRIKE600.CurrentDirection;
                    break;

                case 5: // STRIKE Flow
                    switch (Device_STRIKE600.CurrentDirection)
                    {
                        case 0:
                            STRIKE600_Direction = 4;
                            break;
                        case 1:
                            STRIKE600_Direction = 3;
                            break;
                    }
                    break;

                case 6: // STRIKE Lightning
                    switch (Device_STRIKE600.CurrentDirection)
                    {
                        case 3:
                            STRIKE600_Direction = 0;
                            break;
                        case 253:
                            STRIKE600_Direction = 1;
                            break;
                    }
                    break;

                case 7:
                    switch ((int)Device_STRIKE600.CurrentDirection)
                    {
                        case 3:
                            STRIKE600_Direction = 2;
                            break;
                        case 253:
                            STRIKE600_Direction = 3;
                            break;
                    }
                    break;

                case 8: // STRIKE Meteor
                case 9: // STRIKE Multi
                    STRIKE600_Direction = Device_STRIKE600.CurrentDirection;
                    break;

                case 10: // STRIKE Ripple
                    // Ripple again swaps raw 0 and 1.
                    switch ((int)Device_STRIKE600.CurrentDirection)
                    {
                        case 0:
                            STRIKE600_Direction = 1;
                            break;

                        case 1:
                            STRIKE600_Direction = 0;
                            break;
                    }
                    break;
            }


            // The colour comes from GetRGBColor for the chosen code and may be replaced by red
            // below.
            Red = Device_STRIKE600.CurrentR;
            Green = Device_STRIKE600.CurrentG;
            Blue = Device_STRIKE600.CurrentB;
            // RGB mode follows the same rule as the first method: only the listed styles, and only
            // when CurrentRGBColor is 0.
            switch (Device_STRIKE600.CurrentStyle)
            {
                case 2: // STRIKE Breathing
                case 3: // STRIKE Blink
                case 4: // STRIKE Flash
                case 5: // STRIKE Flow
                case 8: // STRIKE Meteor
                case 9: // STRIKE Multi
                case 10: // STRIKE Ripple
                    if (Device_STRIKE600.CurrentRGBColor == 0)
                        RGBMode = true;
                    else
                        RGBMode = false;
                    break;
                default:
                    RGBMode = false;
                    break;
            }
            if (RGBMode)
            {
                Red = 255;
                Green = 0;
                Blue = 0;
            }


            // This is reached when index 10 is passed, since 10 + 1 gives code 11. The colour is
            // then stored as red.
            if (Device_STRIKE600.CurrentStyle == 11) // STRIKE Customize
            {
                Device_STRIKE600.GetCustomize();
                Red = 255;
                Green = 0;
                Blue = 0;
            }


            // Here the parameter itself is set to 0, so StyleSelectIndex below receives panel
            // style 0 instead of the requested index.
            if (Brightness == 0)
            {
                Brightness = 1;
                style = 0;
            }

            // The part item is looked up by device ID as in the first method; no match means
            // nothing is written.
            int i = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_STRIKE600.DeviceID);
            if (i > -1)
            {
                if (MainData.List_PartItem[i].LEDEffect)
                {
                    // The requested index is stored unchanged, so index 5 is stored as 5 whether
                    // the device code became 4 or 5.
                    if (style < MainData.List_PartItem[i].Style.Count)
                        MainData.List_PartItem[i].StyleSelectIndex = style;

                    MainData.List_PartItem[i].RGBValue[0] = Red;
                    MainData.List_PartItem[i].RGBValue[1] = Green;
                    MainData.List_PartItem[i].RGBValue[2] = Blue;

                    // The same clamp applies to both fields: raised to at least 1, then capped at
                    // index 0 before being written to index 1.
                    if (Speed < 1) Speed = 1;
                    if (Speed > MainData.List_PartItem[i].Speed[0]) Speed = (byte)MainData.List_PartItem[i].Speed[0];
                    if (Brightness < 1) Brightness = 1;
                    if (Brightness > MainData.List_PartItem[i].Brightness[0]) Brightness = (byte)MainData.List_PartItem[i].Brightness[0];

                    MainData.List_PartItem[i].Speed[1] = Speed;
                    MainData.List_PartItem[i].Brightness[1] = Brightness;

                    // The RGB flag is stored last, beside the red placeholder colour set earlier
                    // when it is true.
                    MainData.List_PartItem[i].RGBMode = RGBMode;
                }
            }
        }
        #endregion
    }
}
