/*
 * Copies the lighting settings of the keyboard with USB ID VID_0DB0&PID_0B5D into its PartItem in
 * MainData.List_PartItem, and also joins one per-language table of Class_GK50LP_TKL into a
 * comma-separated string. GK50E_TKL_LoadDataFromProfile asks the device for its current style.
 * GK50E_TKL_LoadDataFromProfile2 takes a UI style index, turns it into a device style code and
 * fetches that style's data. Both then turn raw device speed, fade-out, direction, brightness and
 * color values into the small ranges the PartItem holds, clamp them, write them and close the
 * device. The shared device object and the GK50E_TKL_Fadeout and GK50E_TKL_Direction fields keep
 * their values between calls.
 */
using System;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Both loaders work through this one static instance, calling Init on it first and
        /// CloseDevice on it last.
        /// </summary>
        public static Class_GK50ELITE_TKL Device_GK50ELITE_TKL = new Class_GK50ELITE_TKL();
        /// <summary>
        /// Fade-out level 0 to 2, set by the loaders only for device styles 4, 5, 8 and 9. For
        /// other styles, or for a raw fade-out value missing from the style's table, it keeps its
        /// previous value, which starts at 0.
        /// </summary>
        public static int GK50E_TKL_Fadeout;
        /// <summary>
        /// Direction code, set by the loaders only for device styles 3 through 10. Other styles and
        /// unmatched raw directions leave the earlier value in place. Styles 4, 8 and 9 copy the
        /// raw byte, and the rest remap it.
        /// </summary>
        public static int GK50E_TKL_Direction;

        /// <summary>
        /// Returns columns 1 to 4 of every row of the table chosen by Class_GK50LP_TKL.Language,
        /// joined by commas in row order, with column 0 left out. US and KR share the US table of
        /// 87 rows, EU reads 88 rows and JP reads 92, so a full result holds 348, 352 or 368
        /// numbers. For any other language nothing is appended and the empty string is returned.
        /// </summary>
        public static string GK50LP_TKL_SetCust()
        {
            string text = "";
            if (UC_Mystic_Light.Class_GK50LP_TKL.Language == UC_Mystic_Light.Class_GK50LP_TKL.EnumLanguage.US || UC_Mystic_Light.Class_GK50LP_TKL.Language == UC_Mystic_Light.Class_GK50LP_TKL.EnumLanguage.KR)
            {
                // Each row appends four values, each followed by a comma; a row holding 7, 255, 0,
                // 0 in columns 1 to 4 adds "7,255,0,0,".
                for (uint num = 0u; num < 87u; num++)
                {
                    text = text + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_US[(int)num, 1].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_US[(int)num, 2].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_US[(int)num, 3].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_US[(int)num, 4].ToString() + ",";
                }
            }
            else if (UC_Mystic_Light.Class_GK50LP_TKL.Language == UC_Mystic_Light.Class_GK50LP_TKL.EnumLanguage.EU)
            {
                // The EU loop bound is one higher than the US bound but reads the same four
                // columns.
                for (uint num2 = 0u; num2 < 88u; num2++)
                {
                    text = text + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_EU[(int)num2, 1].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_EU[(int)num2, 2].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_EU[(int)num2, 3].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_EU[(int)num2, 4].ToString() + ",";
                }
            }
            else if (UC_Mystic_Light.Class_GK50LP_TKL.Language == UC_Mystic_Light.Class_GK50LP_TKL.EnumLanguage.JP)
            {
                // Row counts are fixed in these loops, so each must not exceed its table's row
                // count, or the indexing throws; a bound lower than the row count drops the last
                // rows.
                for (uint num3 = 0u; num3 < 92u; num3++)
                {
                    text = text + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_JP[(int)num3, 1].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_JP[(int)num3, 2].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_JP[(int)num3, 3].ToString() + "," + UC_Mystic_Light.Class_GK50LP_TKL.GK50LP_TKL_JP[(int)num3, 4].ToString() + ",";
                }
            }

            // Strips the trailing comma left by the last value. The length check keeps Remove from
            // being called with index -1 on an empty string when no language matched.
            if (text.Length > 0)
            {
                text = text.Remove(text.Length - 1, 1);
            }

            return text;
        }

        /// <summary>
        /// Reads the device's active style and its settings and stores them on the keyboard's
        /// PartItem. The device style code becomes the UI style index num, speed becomes level 1 to
        /// 3 in b4, brightness becomes a 0 to 5 level in b5, and the color goes into b, b2 and b3.
        /// Nothing is written to MainData when no PartItem has this device ID or when its LEDEffect
        /// is false, but the device is still closed.
        /// </summary>
        public static void GK50E_TKL_LoadDataFromProfile()
        {
            // Speed level 3 and brightness level 1 are the fallbacks when nothing below matches.
            // The starting color is always replaced from the device further down.
            byte b = byte.MaxValue;
            byte b2 = 0;
            byte b3 = 0;
            byte b4 = 3;
            byte b5 = 1;
            int num = 0;
            bool flag = false;
            // This ID string is the key used to find the keyboard's PartItem; the same literal
            // appears in both loaders.
            string device = "VID_0DB0&PID_0B5D";
            // Init and then GetStyle run before CurrentStyle is read; unlike
            // GK50E_TKL_LoadDataFromProfile2, this method calls neither GetLEDData nor
            // GetRGBColor.
            Device_GK50ELITE_TKL.Init();
            Device_GK50ELITE_TKL.GetStyle();
            // Maps the device style code to the UI style index, the reverse direction of the
            // switch in GK50E_TKL_LoadDataFromProfile2. Code 12 gives 0, codes 0 to 3 give 1 to 4,
            // 4 and 5 both give 5, 6 and 7 both give 6, and 8 to 11 give 7 to 10. Any other code
            // falls back to 1. For example, device style 9 gives 9 - 1 = 8.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                case 12:
                    num = 0;
                    break;
                case 0:
                case 1:
                case 2:
                case 3:
                    num = Device_GK50ELITE_TKL.CurrentStyle + 1;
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
                    num = Device_GK50ELITE_TKL.CurrentStyle - 1;
                    break;
                default:
                    num = 1;
                    break;
            }

            // Brightness 0 to 255 is cut into steps of 51 by integer division: 255 gives 5, 153
            // gives 3, and anything below 51 gives 0, which is handled further down.
            b5 = (byte)(Device_GK50ELITE_TKL.CurrentBrightness / 51);
            // Turns the raw speed byte into level 1 to 3 through a per-style table of three raw
            // values. Only style 2 rises with the raw value, with 3, 5 and 8 giving 1, 2 and 3.
            // The others fall; for example, style 3 maps 3, 9 and 15 to 3, 2 and 1. A raw value
            // missing from the table, or a style with no case here (0, 1, 11, 12), keeps b4 at its
            // default of 3.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                case 2:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 3)
                        {
                            if (currentSpeed != 5)
                            {
                                if (currentSpeed == 8)
                                {
                                    b4 = 3;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 1;
                        }

                        break;
                    }
                case 3:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 3)
                        {
                            if (currentSpeed != 9)
                            {
                                if (currentSpeed == 15)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        break;
                    }
                case 4:
                    {
                        // Style 4 maps speeds 15, 30 and 40 to 3, 2 and 1, and it is one of the
                        // four styles that also carry a fade-out value.
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 15)
                        {
                            if (currentSpeed != 30)
                            {
                                if (currentSpeed == 40)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        // Fade-out speeds 20, 30 and 40 become GK50E_TKL_Fadeout 2, 1 and 0, so
                        // the smallest raw value gives the highest level. Any other value leaves
                        // the field unchanged.
                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 20)
                        {
                            if (currentSpeed != 30)
                            {
                                if (currentSpeed == 40)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                case 5:
                    {
                        // Style 5 maps speeds 5, 10 and 20 to 3, 2 and 1.
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 5)
                        {
                            if (currentSpeed != 10)
                            {
                                if (currentSpeed == 20)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        // Style 5 uses fade-out speeds 5, 10 and 15 for the same 2, 1, 0 scale.
                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 5)
                        {
                            if (currentSpeed != 10)
                            {
                                if (currentSpeed == 15)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                // Styles 6 and 7 share one speed table, in which 1, 3 and 6 give 3, 2 and 1, and
                // neither sets a fade-out.
                case 6:
                case 7:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 1)
                        {
                            if (currentSpeed != 3)
                            {
                                if (currentSpeed == 6)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        break;
                    }
                // Style 8 shares style 3's speed table (3, 9, 15) and style 5's fade-out table (5,
                // 10, 15).
                case 8:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 3)
                        {
                            if (currentSpeed != 9)
                            {
                                if (currentSpeed == 15)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 5)
                        {
                            if (currentSpeed != 10)
                            {
                                if (currentSpeed == 15)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                // Style 9 maps speeds 1, 3 and 5 to 3, 2 and 1.
                case 9:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 1)
                        {
                            if (currentSpeed != 3)
                            {
                                if (currentSpeed == 5)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        // Style 9 fade-out speeds 25, 50 and 75 give 2, 1 and 0.
                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 25)
                        {
                            if (currentSpeed != 50)
                            {
                                if (currentSpeed == 75)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                // Style 10 maps speeds 1, 7 and 14 to 3, 2 and 1 and has no fade-out step.
                case 10:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 1)
                        {
                            if (currentSpeed != 7)
                            {
                                if (currentSpeed == 14)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        break;
                    }
            }

            // Remaps the raw direction byte per style. Styles without a case here, and raw values
            // a case does not list, leave GK50E_TKL_Direction as it was.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                // Style 3 accepts only even raw directions: 0 gives 0, 2 gives 2, 4 gives 1 and 6
                // gives 3. An odd value keeps the old direction.
                case 3:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 0)
                        {
                            if (currentDirection != 2)
                            {
                                if (currentDirection != 4)
                                {
                                    if (currentDirection == 6)
                                    {
                                        GK50E_TKL_Direction = 3;
                                    }
                                }
                                else
                                {
                                    GK50E_TKL_Direction = 1;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Direction = 2;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 0;
                        }

                        break;
                    }
                // Style 4 stores the raw byte as is, so any value the device reports is kept.
                case 4:
                    GK50E_TKL_Direction = Device_GK50ELITE_TKL.CurrentDirection;
                    break;
                // Style 5 has two directions, with 0 stored as 4 and 1 stored as 3, so the field
                // holds 3 or 4 here rather than 0 or 1.
                case 5:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 0)
                        {
                            if (currentDirection == 1)
                            {
                                GK50E_TKL_Direction = 3;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 4;
                        }

                        break;
                    }
                // Style 6 stores 0 for raw 3 and 1 for raw 253.
                case 6:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 3)
                        {
                            if (currentDirection == 253)
                            {
                                GK50E_TKL_Direction = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 0;
                        }

                        break;
                    }
                // Style 7 uses the same raw codes 3 and 253 as style 6, but stores 2 and 3 instead
                // of 0 and 1.
                case 7:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 3)
                        {
                            if (currentDirection == 253)
                            {
                                GK50E_TKL_Direction = 3;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 2;
                        }

                        break;
                    }
                // Styles 8 and 9 pass the raw direction through unchanged, like style 4.
                case 8:
                case 9:
                    GK50E_TKL_Direction = Device_GK50ELITE_TKL.CurrentDirection;
                    break;
                // Style 10 swaps the two raw values: 0 is stored as 1, and 1 is stored as 0.
                case 10:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 0)
                        {
                            if (currentDirection == 1)
                            {
                                GK50E_TKL_Direction = 0;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 1;
                        }

                        break;
                    }
            }

            // The device color is taken first; the two overrides below may replace it.
            b = Device_GK50ELITE_TKL.CurrentR;
            b2 = Device_GK50ELITE_TKL.CurrentG;
            b3 = Device_GK50ELITE_TKL.CurrentB;
            // RGB mode applies only to styles 2, 3, 4, 5, 8, 9 and 10, and is on when
            // CurrentRGBColor is 0. All other styles, 11 included, store RGBMode false.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 8:
                case 9:
                case 10:
                    flag = Convert.ToBoolean(Device_GK50ELITE_TKL.CurrentRGBColor == 0);
                    break;
                default:
                    flag = false;
                    break;
            }

            // In RGB mode the stored color is reset to 255, 0, 0 in place of the color the device
            // reported.
            if (flag)
            {
                b = byte.MaxValue;
                b2 = 0;
                b3 = 0;
            }

            // Style 11 calls GetCustomize on the device and stores 255, 0, 0 as the color, while
            // RGBMode stays false.
            if (Device_GK50ELITE_TKL.CurrentStyle == 11)
            {
                Device_GK50ELITE_TKL.GetCustomize();
                b = byte.MaxValue;
                b2 = 0;
                b3 = 0;
            }

            // Brightness level 0 is stored as 1 and selects UI style 0, the index that device
            // style 12 maps to. For example, a raw brightness of 40 gives 40 / 51 = 0, so the item
            // shows style index 0 at brightness 1.
            if (b5 == 0)
            {
                b5 = 1;
                num = 0;
            }

            // Finds the PartItem whose MainDevice equals this keyboard's ID. FindIndex returns -1
            // when none does, and the first match wins if several share the ID.
            int num2 = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == device);
            if (num2 > -1 && MainData.List_PartItem[num2].LEDEffect)
            {
                // StyleSelectIndex changes only when num is a valid position in the item's Style
                // list. Otherwise the previous selection stays, while color, speed and brightness
                // are still written.
                if (num < MainData.List_PartItem[num2].Style.Count)
                {
                    MainData.List_PartItem[num2].StyleSelectIndex = num;
                }

                MainData.List_PartItem[num2].RGBValue[0] = b;
                MainData.List_PartItem[num2].RGBValue[1] = b2;
                MainData.List_PartItem[num2].RGBValue[2] = b3;
                // Speed is clamped to the range 1 to Speed[0], and the result goes into Speed[1].
                // The upper bound is applied last, so it wins: b4 = 3 with Speed[0] = 2 stores 2,
                // and a Speed[0] of 0 would store 0.
                if (b4 < 1)
                {
                    b4 = 1;
                }

                if (b4 > MainData.List_PartItem[num2].Speed[0])
                {
                    b4 = (byte)MainData.List_PartItem[num2].Speed[0];
                }

                // The same clamp is applied to brightness against Brightness[0]. b5 is already at
                // least 1 after the zero check above, so only the upper bound can change it here;
                // for example, level 5 with Brightness[0] = 4 stores 4.
                if (b5 < 1)
                {
                    b5 = 1;
                }

                if (b5 > MainData.List_PartItem[num2].Brightness[0])
                {
                    b5 = (byte)MainData.List_PartItem[num2].Brightness[0];
                }

                MainData.List_PartItem[num2].Speed[1] = b4;
                MainData.List_PartItem[num2].Brightness[1] = b5;
                // RGBMode takes the flag computed from CurrentRGBColor, so it can be true only for
                // the styles listed in that switch.
                MainData.List_PartItem[num2].RGBMode = flag;
            }

            // The device is closed whether or not a PartItem was updated.
            Device_GK50ELITE_TKL.CloseDevice();
        }

        /// <summary>
        /// Loads one style chosen by its UI index, instead of asking the device which style is
        /// active. The index becomes a device style code on CurrentStyle, and GetLEDData and
        /// GetRGBColor are called with that code. The rest follows GK50E_TKL_LoadDataFromProfile,
        /// except that the incoming index itself becomes StyleSelectIndex. An index outside 0 to 10
        /// assigns no CurrentStyle, so the fetches use whatever value the shared device object
        /// already holds.
        /// </summary>
        public static void GK50E_TKL_LoadDataFromProfile2(int style)
        {
            byte b = byte.MaxValue;
            byte b2 = 0;
            byte b3 = 0;
            byte b4 = 3;
            byte b5 = 1;
            bool flag = false;
            string device = "VID_0DB0&PID_0B5D";
            Device_GK50ELITE_TKL.Init();
            // Only the branch for indices 1 to 5 overwrites this default.
            string text = "0";
            // Maps the UI index to a device code: 0 gives 12, 6 gives 6, and 7 to 10 give 8 to 11
            // (style + 1, so 9 gives 10). Device code 7 is never chosen by this switch.
            switch (style)
            {
                case 0:
                    Device_GK50ELITE_TKL.CurrentStyle = 12;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    {
                        // The profile file name comes from the main window's current profile
                        // index, so index 2 opens Profile_2.cfg. The file is opened for all five
                        // indices, though only index 5 uses the value read.
                        Class_INI class_INI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
                        // UI indices 1–5 map to device styles 0–5, but two device codes share each
                        // of UI indices 5 and 6. UI 1–4 always use index - 1. For UI 5 the saved
                        // Radar_style value decides the offset:
                        // "3" or "4" uses the index as is, and anything else, including the "0"
                        // default, uses index - 1. For example, UI 5 becomes device 5 when
                        // Radar_style is "3", and device 4 otherwise.
                        text = class_INI.IniReadValue(device, "GK50ELITE_TKL Radar_style", "0");
                        if (style == 5 && (text == "3" || text == "4"))
                        {
                            Device_GK50ELITE_TKL.CurrentStyle = (byte)style;
                        }
                        else
                        {
                            Device_GK50ELITE_TKL.CurrentStyle = (byte)(style - 1);
                        }

                        break;
                    }
                case 6:
                    Device_GK50ELITE_TKL.CurrentStyle = 6;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    Device_GK50ELITE_TKL.CurrentStyle = (byte)(style + 1);
                    break;
            }

            // Both fetches receive the style code set above, and every Current* value read below
            // is read after these two calls.
            Device_GK50ELITE_TKL.GetLEDData(Device_GK50ELITE_TKL.CurrentStyle);
            Device_GK50ELITE_TKL.GetRGBColor(Device_GK50ELITE_TKL.CurrentStyle);
            // Same brightness steps as the other loader; for example, 204 / 51 gives 4.
            b5 = (byte)(Device_GK50ELITE_TKL.CurrentBrightness / 51);
            // The speed tables match GK50E_TKL_LoadDataFromProfile for every style, and unmatched
            // values again leave b4 at 3.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                case 2:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 3)
                        {
                            if (currentSpeed != 5)
                            {
                                if (currentSpeed == 8)
                                {
                                    b4 = 3;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 1;
                        }

                        break;
                    }
                case 3:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 3)
                        {
                            if (currentSpeed != 9)
                            {
                                if (currentSpeed == 15)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        break;
                    }
                case 4:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 15)
                        {
                            if (currentSpeed != 30)
                            {
                                if (currentSpeed == 40)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 20)
                        {
                            if (currentSpeed != 30)
                            {
                                if (currentSpeed == 40)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                case 5:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 5)
                        {
                            if (currentSpeed != 10)
                            {
                                if (currentSpeed == 20)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 5)
                        {
                            if (currentSpeed != 10)
                            {
                                if (currentSpeed == 15)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                case 6:
                case 7:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 1)
                        {
                            if (currentSpeed != 3)
                            {
                                if (currentSpeed == 6)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        break;
                    }
                case 8:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 3)
                        {
                            if (currentSpeed != 9)
                            {
                                if (currentSpeed == 15)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 5)
                        {
                            if (currentSpeed != 10)
                            {
                                if (currentSpeed == 15)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                case 9:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 1)
                        {
                            if (currentSpeed != 3)
                            {
                                if (currentSpeed == 5)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        // Style 9 fade-out here uses 13, 26 and 39 for levels 2, 1 and 0, where
                        // GK50E_TKL_LoadDataFromProfile uses 25, 50 and 75. A raw value accepted
                        // by one method is therefore not matched by the other.
                        currentSpeed = Device_GK50ELITE_TKL.CurrentFadeOutSpeed;
                        if (currentSpeed != 13)
                        {
                            if (currentSpeed != 26)
                            {
                                if (currentSpeed == 39)
                                {
                                    GK50E_TKL_Fadeout = 0;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Fadeout = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Fadeout = 2;
                        }

                        break;
                    }
                case 10:
                    {
                        byte currentSpeed = Device_GK50ELITE_TKL.CurrentSpeed;
                        if (currentSpeed != 1)
                        {
                            if (currentSpeed != 7)
                            {
                                if (currentSpeed == 14)
                                {
                                    b4 = 1;
                                }
                            }
                            else
                            {
                                b4 = 2;
                            }
                        }
                        else
                        {
                            b4 = 3;
                        }

                        break;
                    }
            }

            // Same direction table as GK50E_TKL_LoadDataFromProfile; for example, style 5 with raw
            // direction 0 stores 4.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                case 3:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 0)
                        {
                            if (currentDirection != 2)
                            {
                                if (currentDirection != 4)
                                {
                                    if (currentDirection == 6)
                                    {
                                        GK50E_TKL_Direction = 3;
                                    }
                                }
                                else
                                {
                                    GK50E_TKL_Direction = 1;
                                }
                            }
                            else
                            {
                                GK50E_TKL_Direction = 2;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 0;
                        }

                        break;
                    }
                case 4:
                    GK50E_TKL_Direction = Device_GK50ELITE_TKL.CurrentDirection;
                    break;
                case 5:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 0)
                        {
                            if (currentDirection == 1)
                            {
                                GK50E_TKL_Direction = 3;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 4;
                        }

                        break;
                    }
                case 6:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 3)
                        {
                            if (currentDirection == 253)
                            {
                                GK50E_TKL_Direction = 1;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 0;
                        }

                        break;
                    }
                case 7:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 3)
                        {
                            if (currentDirection == 253)
                            {
                                GK50E_TKL_Direction = 3;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 2;
                        }

                        break;
                    }
                case 8:
                case 9:
                    GK50E_TKL_Direction = Device_GK50ELITE_TKL.CurrentDirection;
                    break;
                case 10:
                    {
                        byte currentDirection = Device_GK50ELITE_TKL.CurrentDirection;
                        if (currentDirection != 0)
                        {
                            if (currentDirection == 1)
                            {
                                GK50E_TKL_Direction = 0;
                            }
                        }
                        else
                        {
                            GK50E_TKL_Direction = 1;
                        }

                        break;
                    }
            }

            b = Device_GK50ELITE_TKL.CurrentR;
            b2 = Device_GK50ELITE_TKL.CurrentG;
            b3 = Device_GK50ELITE_TKL.CurrentB;
            // The RGB-mode test and the 255, 0, 0 overrides below work as in
            // GK50E_TKL_LoadDataFromProfile.
            switch (Device_GK50ELITE_TKL.CurrentStyle)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 8:
                case 9:
                case 10:
                    flag = Convert.ToBoolean(Device_GK50ELITE_TKL.CurrentRGBColor == 0);
                    break;
                default:
                    flag = false;
                    break;
            }

            if (flag)
            {
                b = byte.MaxValue;
                b2 = 0;
                b3 = 0;
            }

            // Device style 11 is reached here from UI index 10 (10 + 1), and its color is stored
            // as 255, 0, 0.
            if (Device_GK50ELITE_TKL.CurrentStyle == 11)
            {
                Device_GK50ELITE_TKL.GetCustomize();
                b = byte.MaxValue;
                b2 = 0;
                b3 = 0;
            }

            // A zero brightness level overwrites the style parameter with 0, so the caller's index
            // is dropped. For example, index 3 loaded at raw brightness 30 gives 30 / 51 = 0 and
            // is stored as index 0 with brightness 1.
            if (b5 == 0)
            {
                b5 = 1;
                style = 0;
            }

            int num = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == device);
            if (num > -1 && MainData.List_PartItem[num].LEDEffect)
            {
                // The index written is the caller's UI index, or 0 from above, not a value derived
                // from CurrentStyle, and it is written only if it lies below Style.Count.
                if (style < MainData.List_PartItem[num].Style.Count)
                {
                    MainData.List_PartItem[num].StyleSelectIndex = style;
                }

                MainData.List_PartItem[num].RGBValue[0] = b;
                MainData.List_PartItem[num].RGBValue[1] = b2;
                MainData.List_PartItem[num].RGBValue[2] = b3;
                // Speed and brightness get the same clamps as in the other loader, with the upper
                // bound applied last.
                if (b4 < 1)
                {
                    b4 = 1;
                }

                if (b4 > MainData.List_PartItem[num].Speed[0])
                {
                    b4 = (byte)MainData.List_PartItem[num].Speed[0];
                }

                if (b5 < 1)
                {
                    b5 = 1;
                }

                if (b5 > MainData.List_PartItem[num].Brightness[0])
                {
                    b5 = (byte)MainData.List_PartItem[num].Brightness[0];
                }

                MainData.List_PartItem[num].Speed[1] = b4;
                MainData.List_PartItem[num].Brightness[1] = b5;
                MainData.List_PartItem[num].RGBMode = flag;
            }

            // Closes the shared device after the update, pairing with the Init at the start.
            Device_GK50ELITE_TKL.CloseDevice();
        }
    }
}
