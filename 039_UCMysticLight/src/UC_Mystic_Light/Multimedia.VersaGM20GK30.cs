/*
 * Reads the current lighting settings back from several devices and writes them into the matching
 * entry of MainData.List_PartItem. Each loader follows the same path. It initialises or opens a
 * shared static device object and queries its style, colour, speed and brightness. It then
 * translates the device's raw codes into the part item's style index and small 1-based levels,
 * clamps those levels to the item's maxima and stores them. The VERSA loaders also keep direction
 * and fade-out codes in static fields, and the GM20Elite loader applies registry-stored custom
 * colours to its panel on the UI thread. GK30_SetCust joins one column of Device_GK30's GK30 array
 * into a comma-separated string.
 */
using System;
using System.Linq;
using RalleRix;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Shared wireless device object, created once when the class is first used and reused by
        /// both MLG loaders below instead of being rebuilt on each call.
        /// </summary>
        public static Class_VERSA_WIRELESS_MLG_EDITION Device_VERSA_WIRELESS_MLG_EDITION = new Class_VERSA_WIRELESS_MLG_EDITION();
        /// <summary>
        /// Single shared instance; GM20Eilte_LoadDataFromProfile calls HIDDeviceInit and
        /// HIDDeviceOpen on it every time it runs.
        /// </summary>
        public static Class_Mouse_GM20Elite Device_GM20Elite = new Class_Mouse_GM20Elite();
        /// <summary>
        /// Single shared instance; GK30_LoadDataFromProfile initialises it only while its device
        /// handle is IntPtr.Zero, and GK30_SetCust reads its GK30 array.
        /// </summary>
        public static Class_GK30 Device_GK30 = new Class_GK30();


        /// <summary>
        /// Fade-out level 1 to 3 decoded from FadeOutSpeed, written by both MLG loaders only when
        /// the style index is 7; any other style or an unlisted code leaves the previous value, so
        /// the last loader to see style 7 wins.
        /// </summary>
        public static int VERSA_WIRELESS_MLG_EDITION_Fadeout = 0;
        /// <summary>
        /// Raw Direction byte copied from the wireless device object on every MLG load, whatever
        /// the style, with no translation.
        /// </summary>
        public static int VERSA_WIRELESS_MLG_EDITION_Direction = 0;

        /// <summary>
        /// Raw LedDirect value from Device_GM20Elite, overwritten on each
        /// GM20Eilte_LoadDataFromProfile call.
        /// </summary>
        public static int GM20E_Direction = 0;

        /// <summary>
        /// Loads the settings of one caller-chosen style index (0 to 7) from Device_VERSA300Elite
        /// into its part item and saves nothing. The index order differs from the device's style
        /// codes, so the first switch translates it: index 2 asks for code 0x04 and index 6 for
        /// code 0x02.
        /// </summary>
        public static void VERSA300Elite_LoadDataFromProfile2(int style)
        {
            // While this window flag is set the method returns before touching the device, so the
            // part item keeps its old values.
            if (MainData.main_window.bMouseHotkey_F22_PopWindows)
                return;

            // Defaults kept when nothing usable is decoded: red, speed 3, brightness 1 and RGBMode
            // off.
            byte r = 0xFF;     //紅色
            byte g = 0x00;     //綠色
            byte b = 0x00;     //藍色
            byte s = 3;        //速度
            byte o = 1;        //亮度           
            bool m = false;    //漸進狀態

            // Init runs before GetStyle, and the Color, Speed, Brightness, FadeOutSpeed and
            // Direction values are only read after both calls.
            Device_VERSA300Elite.Init();

            // Index 0 asks for code 0xFE. An index outside 0 to 7 matches no case, so GetStyle is
            // not called and the values read below are whatever the device object holds after
            // Init.
            switch (style)
            {
                case 0:
                    Device_VERSA300Elite.GetStyle(0xFE);
                    break;
                case 1:
                    Device_VERSA300Elite.GetStyle(0x00);
                    break;
                case 2:
                    Device_VERSA300Elite.GetStyle(0x04);
                    break;
                case 3:
                    Device_VERSA300Elite.GetStyle(0x01);
                    break;
                case 4:
                    Device_VERSA300Elite.GetStyle(0x05);
                    break;
                case 5:
                    Device_VERSA300Elite.GetStyle(0x06);
                    break;
                case 6:
                    Device_VERSA300Elite.GetStyle(0x02);
                    break;
                case 7:
                    Device_VERSA300Elite.GetStyle(0x03);
                    break;
            }

            // Colour is copied for every index, including 0, before any style-specific decoding.
            r = Device_VERSA300Elite.Color_R;
            g = Device_VERSA300Elite.Color_G;
            b = Device_VERSA300Elite.Color_B;
      
            m = false;

            // Each case turns the raw Speed byte into level 1 to 3 and the raw Brightness byte
            // into level 1 to 5, using tables that differ by style. Brightness 0x33 is level 1 for
            // style 1 but level 2 for style 7. Index 0 has no case and keeps speed 3 and
            // brightness 1.
            switch (style)
            {
                case 1: //恆亮
                    // Brightness bytes are multiples of 0x33 mapped to levels 1 to 5 (0x99 gives
                    // 3). Any other byte sets 0, which later forces the style index back to 0.
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 2: //滑鼠移動
                    // Two raw bytes share each speed level, so both 0x67 and 0x70 give 2. An
                    // unlisted byte leaves s at its default 3.
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x6F:
                        case 0x78:
                            s = 1;
                            break;
                        case 0x67:
                        case 0x70:
                            s = 2;
                            break;
                        case 0x63:
                        case 0x68:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 7: //水中混色
                    // Three raw bytes per speed level here; 0x2E gives 2 and 0x28 gives 3.
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3C:
                            s = 1;
                            break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36:
                            s = 2;
                            break;
                        case 0x24:
                        case 0x28:
                        case 0x30:
                            s = 3;
                            break;
                    }
                    // This style uses a half-scale table from 0x1A to 0x80, and both 0x4D and 0x4C
                    // are accepted as level 3.
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    // Fade-out codes run inversely to level: 0x1E is 1, 0x14 is 2 and 0x0A is 3.
                    switch (Device_VERSA300Elite.FadeOutSpeed)
                    {
                        case 0x14:
                            VERSA300Elite_Fadeout = 2;
                            break;
                        case 0x0A:
                            VERSA300Elite_Fadeout = 3;
                            break;
                        case 0x1E:
                            VERSA300Elite_Fadeout = 1;
                            break;
                    }
                    // RGBMode is turned on only for Color_RGB codes 0x01, 0x08 and 0xFF; every
                    // other code stores false.
                    if (Device_VERSA300Elite.Color_RGB == 0x01 || Device_VERSA300Elite.Color_RGB == 0x08 || Device_VERSA300Elite.Color_RGB == 0xFF)
                    {
                        m = true;                      
                    }
                    else
                    {
                        m = false;
                    }
                    break;
                case 4: //變色雙閃                   
                    // One raw byte per level, and lower bytes give higher levels: 0x64 is 1 and
                    // 0x60 is 3.
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x64:
                            s = 1;
                            break;
                        case 0x62:
                            s = 2;
                            break;
                        case 0x60:
                            s = 3;
                            break;
                    }
                    // Same half-scale table as style 7, except that 0x6A is also accepted as level
                    // 4.
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                        case 0x6A:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 6: //呼吸
                    // The cases are not in level order: 0x36 is 1, 0x2D is 2 and 0x24 is 3.
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x2D:
                            s = 2;
                            break;
                        case 0x24:
                            s = 3;
                            break;
                        case 0x36:
                            s = 1;
                            break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 3: //變色跳接               
                    // 0x66 is 1, 0x63 is 2 and 0x60 is 3; note that 0x63 means speed 3 for style 2
                    // but speed 2 here.
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x63:
                            s = 2;
                            break;
                        case 0x60:
                            s = 3;
                            break;
                        case 0x66:
                            s = 1;
                            break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                        case 0x6A:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 5: //電競                   
                    // 0x65 is 1, 0x63 is 2 and 0x61 is 3; a byte between them, such as 0x64, keeps
                    // the default 3.
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x65:
                            s = 1;
                            break;
                        case 0x63:
                            s = 2;
                            break;
                        case 0x61:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }

                    // For this style RGBMode comes from Direction rather than Color_RGB, and only
                    // 0x80 turns it on.
                    if (Device_VERSA300Elite.Direction == 0x80)
                    {
                        m = true;
                    }
                    else
                    {
                        m = false;
                    }

                    break;
            }

            // Stored for every index, even when Direction played no part in choosing RGBMode.
            VERSA300Elite_Direction = Device_VERSA300Elite.Direction;

            // An unrecognised brightness byte is treated as an unreadable setting: brightness
            // becomes 1 and the style index falls back to 0. With style 1 and Brightness 0x40, o
            // is 0, so the item gets index 0 and brightness 1, while the colour and speed already
            // read are still stored.
            if (o == 0)
            {
                o = 1;
                style = 0;
            }

            // The part item is found by comparing MainDevice with the device ID. FindIndex returns
            // -1 when nothing matches, and then nothing below runs; the same holds when the item's
            // LEDEffect is false.
            int Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_VERSA300Elite.DeviceID);

            if (Index > -1 && MainData.List_PartItem[Index].LEDEffect)
            {
                // StyleSelectIndex changes only when the item lists more than style entries.
                // Otherwise the old selection stays, while colour, speed and brightness are still
                // written.
                if (style < MainData.List_PartItem[Index].Style.Count)
                {
                    MainData.List_PartItem[Index].StyleSelectIndex = style;
                }
                    
                // RGBValue holds the colour as R, G and B at indices 0, 1 and 2.
                MainData.List_PartItem[Index].RGBValue[0] = r;
                MainData.List_PartItem[Index].RGBValue[1] = g;
                MainData.List_PartItem[Index].RGBValue[2] = b;

                // Index 0 of Speed and Brightness is used as the item's maximum and index 1 as the
                // current level, and each level is clamped to 1..max before storing. With s = 3
                // and Speed[0] = 2, the stored speed is 2.
                if (s < 1) s = 1;
                if (s > MainData.List_PartItem[Index].Speed[0]) s = (byte)MainData.List_PartItem[Index].Speed[0]; //速度.Max

                // Brightness follows the same clamp, so o = 5 against Brightness[0] = 3 stores 3.
                if (o < 1) o = 1;
                if (o > MainData.List_PartItem[Index].Brightness[0]) o = (byte)MainData.List_PartItem[Index].Brightness[0];//亮度.Max

                MainData.List_PartItem[Index].Speed[1] = s;
                MainData.List_PartItem[Index].Brightness[1] = o;

                // RGBMode is overwritten on every load; indices other than 5 and 7 always store
                // false.
                MainData.List_PartItem[Index].RGBMode = m;
            }

         
        }
        /// <summary>
        /// Reads whichever style the wireless device currently runs and writes it into its part
        /// item, decoding and clamping it like the Profile2 loader. It then saves MainData. The
        /// style comes from the device itself, not from a parameter.
        /// </summary>
        public static void VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile()
        {
            if (MainData.main_window.bMouseHotkey_F22_PopWindows)
                return;

            byte r = 0xFF;     //紅色
            byte g = 0x00;     //綠色
            byte b = 0x00;     //藍色
            byte s = 3;        //速度
            byte o = 1;        //亮度
            // Part item style index derived from the device's style code; it can be changed to 0
            // below when brightness is unreadable.
            int st = 0;
            bool m = false;    //漸進狀態

            // GetCurrentStyle runs first; the Style property read right after it is passed to
            // GetStyle and then decoded by the switch below.
            Device_VERSA_WIRELESS_MLG_EDITION.Init();
            Device_VERSA_WIRELESS_MLG_EDITION.GetCurrentStyle();
            Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(Device_VERSA_WIRELESS_MLG_EDITION.Style);

            // Turns the device's style code into the part item's index, reversing the Profile2
            // table: 0x04 becomes 2, 0x02 becomes 6 and 0xFE becomes 0. Any other code is taken as
            // code + 1, so 0x07 becomes 8, which has no decoding case below and keeps speed 3 and
            // brightness 1.
            switch (Device_VERSA_WIRELESS_MLG_EDITION.Style)
            {
                case 0x00:
                    st = 1;
                    break;
                case 0x01:
                    st = 3;
                    break;
                case 0x02:
                    st = 6;
                    break;
                case 0x03:
                    st = 7;
                    break;
                case 0x04:
                    st = 2;
                    break;
                case 0x05:
                    st = 4;
                    break;
                case 0x06:
                    st = 5;
                    break;
                case 0xFE:
                    st = 0;
                    break;
                default:
                    st = Device_VERSA_WIRELESS_MLG_EDITION.Style + 1;
                    break;
            }

            // Colour is taken for every style, including index 0 and indices produced by the
            // default branch.
            r = Device_VERSA_WIRELESS_MLG_EDITION.Color_R;
            g = Device_VERSA_WIRELESS_MLG_EDITION.Color_G;
            b = Device_VERSA_WIRELESS_MLG_EDITION.Color_B;

            m = false;

            // Same per-style tables as VERSA300Elite_LoadDataFromProfile2, keyed on the translated
            // index st. For example, st 4 with Speed 0x62 and Brightness 0x6A gives speed 2 and
            // brightness 4.
            switch (st)
            {
                case 1: //恆亮
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 2: //滑鼠移動
                    // Paired bytes per level as in the other loaders; 0x78 gives speed 1.
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x6F:
                        case 0x78:
                            s = 1;
                            break;
                        case 0x67:
                        case 0x70:
                            s = 2;
                            break;
                        case 0x63:
                        case 0x68:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 7: //水中混色
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3C:
                            s = 1;
                            break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36:
                            s = 2;
                            break;
                        case 0x24:
                        case 0x28:
                        case 0x30:
                            s = 3;
                            break;
                    }
                    // Half-scale brightness table; 0x80 gives 5, and an unlisted byte such as 0x6A
                    // gives 0 here.
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    // Writes the shared fade-out static that
                    // VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile2 also writes.
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.FadeOutSpeed)
                    {
                        case 0x14:
                            VERSA_WIRELESS_MLG_EDITION_Fadeout = 2;
                            break;
                        case 0x0A:
                            VERSA_WIRELESS_MLG_EDITION_Fadeout = 3;
                            break;
                        case 0x1E:
                            VERSA_WIRELESS_MLG_EDITION_Fadeout = 1;
                            break;
                    }
                    // Only Color_RGB codes 0x01, 0x08 and 0xFF turn RGBMode on for this style.
                    if (Device_VERSA_WIRELESS_MLG_EDITION.Color_RGB == 0x01 || Device_VERSA_WIRELESS_MLG_EDITION.Color_RGB == 0x08 || Device_VERSA_WIRELESS_MLG_EDITION.Color_RGB == 0xFF)
                    {
                        m = true;                   
                    }
                    else
                    {
                        m = false;
                    }
                    break;
                case 4: //變色雙閃
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x64:
                            s = 1;
                            break;
                        case 0x62:
                            s = 2;
                            break;
                        case 0x60:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                        case 0x6A:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 6: //呼吸
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x2D:
                            s = 2;
                            break;
                        case 0x24:
                            s = 3;
                            break;
                        case 0x36:
                            s = 1;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 3: //变色跳接
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x63:
                            s = 2;
                            break;
                        case 0x60:
                            s = 3;
                            break;
                        case 0x66:
                            s = 1;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                        case 0x6A:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 5: //電競              
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x65:
                            s = 1;
                            break;
                        case 0x63:
                            s = 2;
                            break;
                        case 0x61:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }

                    // RGBMode for this style is on only when Direction is exactly 0x80.
                    if (Device_VERSA_WIRELESS_MLG_EDITION.Direction == 0x80)
                    {
                        m = true;
                    }
                    else
                    {
                        m = false;
                    }

                    break;
            }

            // Read after the style switch, so this stores the object's Direction as it stands
            // after GetStyle.
            VERSA_WIRELESS_MLG_EDITION_Direction = Device_VERSA_WIRELESS_MLG_EDITION.Direction;

            // An unreadable brightness resets the index to 0 and brightness to 1. For st 0 itself
            // o stays at its initial 1, so this branch does not apply.
            if (o == 0)
            {
                o = 1;
                st = 0;
            }        

            // Matched on Class_VERSA_WIRELESS_MLG_EDITION.DeviceID; a missing or LED-disabled item
            // skips all the writes below.
            int Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID);
                    
            if (Index > -1 && MainData.List_PartItem[Index].LEDEffect)
            {
                // An index from the code + 1 branch that is beyond the item's style list, such as
                // 8 against 8 listed styles, leaves the current selection unchanged.
                if (st < MainData.List_PartItem[Index].Style.Count)
                {
                    MainData.List_PartItem[Index].StyleSelectIndex = st;
                }
                    
                MainData.List_PartItem[Index].RGBValue[0] = r;
                MainData.List_PartItem[Index].RGBValue[1] = g;
                MainData.List_PartItem[Index].RGBValue[2] = b;
                        
                // Clamped to 1..Speed[0] and 1..Brightness[0] before storing, as in the other
                // loaders.
                if (s < 1) s = 1;
                if (s > MainData.List_PartItem[Index].Speed[0]) s = (byte)MainData.List_PartItem[Index].Speed[0]; //速度.Max

                if (o < 1) o = 1;
                if (o > MainData.List_PartItem[Index].Brightness[0]) o = (byte)MainData.List_PartItem[Index].Brightness[0];//亮度.Max

                MainData.List_PartItem[Index].Speed[1] = s;
                MainData.List_PartItem[Index].Brightness[1] = o;

                MainData.List_PartItem[Index].RGBMode = m;
            }

            // This save runs even when no part item matched and nothing was written. The flag
            // guard at the top is the only path that skips it.
            MainData.SaveData(true);
        }
        /// <summary>
        /// Loads the settings of a caller-chosen style index from the wireless device object into
        /// its part item. Decoding and clamping are the same as in
        /// VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile. There is no GetCurrentStyle call and no
        /// SaveData, so nothing is saved here.
        /// </summary>
        public static void VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile2(int style)
        {
            // With the flag set, neither the device object nor the part item is touched.
            if (MainData.main_window.bMouseHotkey_F22_PopWindows)
                return;

            byte r = 0xFF;     //紅色
            byte g = 0x00;     //綠色
            byte b = 0x00;     //藍色
            byte s = 3;        //速度
            byte o = 1;        //亮度           
            bool m = false;    //漸進狀態

            // Init runs before GetStyle; all the values decoded below are read after both calls.
            Device_VERSA_WIRELESS_MLG_EDITION.Init();

            // Index-to-code table, the reverse of the one in the loader above: 1 asks for 0x00, 3
            // for 0x01, 5 for 0x06 and 7 for 0x03. An index outside 0 to 7 calls no GetStyle.
            switch (style)
            {
                case 0:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0xFE);
                    break;
                case 1:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x00);
                    break;
                case 2:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x04);
                    break;
                case 3:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x01);
                    break;
                case 4:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x05);
                    break;
                case 5:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x06);
                    break;
                case 6:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x02);
                    break;
                case 7:
                    Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(0x03);
                    break;
            }

            // Colour is copied whatever the index, even when no GetStyle call was made.
            r = Device_VERSA_WIRELESS_MLG_EDITION.Color_R;
            g = Device_VERSA_WIRELESS_MLG_EDITION.Color_G;
            b = Device_VERSA_WIRELESS_MLG_EDITION.Color_B;
       
            m = false;

            // Decodes speed and brightness by index; index 0 and unknown indices have no case and
            // keep speed 3 and brightness 1.
            switch (style)
            {
                case 1: //恆亮
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 2: //滑鼠移動
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x6F:
                        case 0x78:
                            s = 1;
                            break;
                        case 0x67:
                        case 0x70:
                            s = 2;
                            break;
                        case 0x63:
                        case 0x68:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 7: //水中混色
                    // Three raw bytes per level; 0x3C gives speed 1 and 0x30 gives speed 3.
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3C:
                            s = 1;
                            break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36:
                            s = 2;
                            break;
                        case 0x24:
                        case 0x28:
                        case 0x30:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    // Only for index 7; the three listed codes set levels 2, 3 and 1, and anything
                    // else keeps the previous static value.
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.FadeOutSpeed)
                    {
                        case 0x14:
                            VERSA_WIRELESS_MLG_EDITION_Fadeout = 2;
                            break;
                        case 0x0A:
                            VERSA_WIRELESS_MLG_EDITION_Fadeout = 3;
                            break;
                        case 0x1E:
                            VERSA_WIRELESS_MLG_EDITION_Fadeout = 1;
                            break;
                    }
                    // RGBMode is on only for these three Color_RGB codes.
                    if (Device_VERSA_WIRELESS_MLG_EDITION.Color_RGB == 0x01 || Device_VERSA_WIRELESS_MLG_EDITION.Color_RGB == 0x08 || Device_VERSA_WIRELESS_MLG_EDITION.Color_RGB == 0xFF)
                    {
                        m = true;
                    }         
                    else
                    {
                        m = false;
                    }
                    break;
                case 4: //變色雙閃            
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x64:
                            s = 1;
                            break;
                        case 0x62:
                            s = 2;
                            break;
                        case 0x60:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                        case 0x6A:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 6: //呼吸
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x2D:
                            s = 2;
                            break;
                        case 0x24:
                            s = 3;
                            break;
                        case 0x36:
                            s = 1;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 3: //变色跳接
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x63:
                            s = 2;
                            break;
                        case 0x60:
                            s = 3;
                            break;
                        case 0x66:
                            s = 1;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x1A:
                            o = 1;
                            break;
                        case 0x33:
                            o = 2;
                            break;
                        case 0x4D:
                        case 0x4C:
                            o = 3;
                            break;
                        case 0x66:
                        case 0x6A:
                            o = 4;
                            break;
                        case 0x80:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }
                    break;
                case 5: //電競               
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Speed)
                    {
                        case 0x65:
                            s = 1;
                            break;
                        case 0x63:
                            s = 2;
                            break;
                        case 0x61:
                            s = 3;
                            break;
                    }
                    switch (Device_VERSA_WIRELESS_MLG_EDITION.Brightness)
                    {
                        case 0x33:
                            o = 1;
                            break;
                        case 0x66:
                            o = 2;
                            break;
                        case 0x99:
                            o = 3;
                            break;
                        case 0xCC:
                            o = 4;
                            break;
                        case 0xFF:
                            o = 5;
                            break;
                        default:
                            o = 0;
                            break;
                    }

                    // Direction 0x80 is the only value that enables RGBMode for index 5.
                    if (Device_VERSA_WIRELESS_MLG_EDITION.Direction == 0x80)
                    {
                        m = true;
                    }
                    else
                    {
                        m = false;
                    }                    

                    break;
            }

            // Stored on every call regardless of index.
            VERSA_WIRELESS_MLG_EDITION_Direction = Device_VERSA_WIRELESS_MLG_EDITION.Direction;

            // An unreadable brightness turns the caller's index into 0 and brightness into 1, so
            // the item never keeps a style whose brightness could not be decoded.
            if (o == 0)
            {
                o = 1;
                style = 0;
            }

            // Nothing below runs when no item matches the device ID or its LEDEffect is false.
            int Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID);

            if (Index > -1 && MainData.List_PartItem[Index].LEDEffect)
            {
                // The selection changes only when the item has an entry at this index.
                if (style < MainData.List_PartItem[Index].Style.Count)
                {
                    MainData.List_PartItem[Index].StyleSelectIndex = style;
                }

                MainData.List_PartItem[Index].RGBValue[0] = r;
                MainData.List_PartItem[Index].RGBValue[1] = g;
                MainData.List_PartItem[Index].RGBValue[2] = b;

                // Levels are clamped to 1..Speed[0] and 1..Brightness[0]; speed 3 with Speed[0] =
                // 3 is stored unchanged.
                if (s < 1) s = 1;
                if (s > MainData.List_PartItem[Index].Speed[0]) s = (byte)MainData.List_PartItem[Index].Speed[0]; //速度.Max

                if (o < 1) o = 1;
                if (o > MainData.List_PartItem[Index].Brightness[0]) o = (byte)MainData.List_PartItem[Index].Brightness[0];//亮度.Max

                MainData.List_PartItem[Index].Speed[1] = s;
                MainData.List_PartItem[Index].Brightness[1] = o;

                // Styles other than 5 and 7 always store false here.
                MainData.List_PartItem[Index].RGBMode = m;
            }      
        }
        /// <summary>
        /// Reads Device_GM20Elite's effect, colour, speed, brightness and direction over HID and
        /// writes them into the part item whose MainDevice equals its hardware ID string. It has no
        /// window-flag guard and saves nothing.
        /// </summary>
        public static void GM20Eilte_LoadDataFromProfile()
        {
            byte r = 0xFF;     //紅色
            byte g = 0x00;     //綠色
            byte b = 0x00;     //藍色
            byte speed = 3;        //速度
            byte brightness = 1;        //亮度
            int style = 0;

            // Hardware ID string compared with MainDevice to find this device's part item.
            string device = "VID_0DB0&PID_0D2E";

            // The device is initialised and opened on every call, and ReadLedEffect runs before
            // any Led* value is read.
            Device_GM20Elite.HIDDeviceInit();
            Device_GM20Elite.HIDDeviceOpen();

            Device_GM20Elite.ReadLedEffect();

            // Effect code 0x0A becomes style index 0, and every other code is used directly as the
            // index, so 0x03 gives index 3.
            if (Device_GM20Elite.LedEffect == 0x0A) //0x0A:Off
            {
                style = 0; //Off
            }
            else
            {
                style = Device_GM20Elite.LedEffect;
            }

            // For effect 9, custom colours stored in the registry are also applied to the panel,
            // in addition to the LedColor handling below.
            if (style == 0x09)
            {
                // When the panel does not exist yet, the stored custom colours are not applied on
                // this call.
                if (MainData.main_window.Panel_GM20ELITE != null)
                {
                    // BeginInvoke queues the work on the WPF UI thread and returns at once, so the
                    // registry read and SetPickColor may run after this method has finished.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        string val = MainData.GetRegKey("LED", "GM20ELITE_CustomColors");
                        // An empty registry value leaves the panel's colours as they are.
                        if (val != "")
                        {
                            // Entries are taken by position, so entry i of the split becomes byte
                            // i.
                            string[] st_color = val.Split(',');
                            // The stored value is 21 comma-separated bytes, seven R,G,B triples.
                            // 24 entries are read; a missing or non-numeric entry becomes 0, so a
                            // short list such as "255,0" still yields 24 bytes padded with zeros.
                            byte[] b_color = new byte[24];
                            for (int i = 0; i < 24; i++)
                            {
                                try
                                {
                                    // Convert.ToByte also throws for numbers outside 0 to 255, and
                                    // the catch turns those into 0 as well, so an entry of 300
                                    // stores 0.
                                    b_color[i] = Convert.ToByte(st_color[i]);
                                }
                                catch
                                {
                                    b_color[i] = 0;
                                }
                            }
                            // SetPickColor receives all 24 bytes, including any zero padding.
                            MainData.main_window.Panel_GM20ELITE.SetPickColor(b_color);
                        }
                    }));
                }
            }

            // Colour index 0 to 7 selects a fixed RGB triple, and any other index falls back to
            // red. LedColor 4 gives 00, FF, FF and LedColor 1 gives FF, 80, 00.
            switch (Device_GM20Elite.LedColor)
            {
                case 0: r = 0xff; g = 0x00; b = 0x00; break;
                case 1: r = 0xff; g = 0x80; b = 0x00; break;
                case 2: r = 0xff; g = 0xff; b = 0x00; break;
                case 3: r = 0x00; g = 0xff; b = 0x00; break;
                case 4: r = 0x00; g = 0xff; b = 0xff; break;
                case 5: r = 0x00; g = 0x00; b = 0xff; break;
                case 6: r = 0xff; g = 0x00; b = 0xff; break;
                case 7: r = 0xff; g = 0xff; b = 0xff; break;
                default: r = 0xff; g = 0x00; b = 0x00; break;
            }

            // The device values are 0-based; adding 1 gives the item's 1-based levels, so
            // LedBright 2 becomes brightness 3.
            brightness = (byte)(Device_GM20Elite.LedBright + 1);
            speed = (byte)(Device_GM20Elite.LedSpeed + 1);

            GM20E_Direction = Device_GM20Elite.LedDirect;

            // Only three brightness levels are accepted. A higher result, such as 4 from LedBright
            // 3, is treated as unreadable: brightness becomes 1 and the style index 0, while
            // colour and speed are still stored.
            if (brightness > 3)
            {
                brightness = 1;
                style = 0;
            }

            int Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            // Skipped when no item has this hardware ID or the item's LEDEffect is false.
            if (Index > -1 && MainData.List_PartItem[Index].LEDEffect)
            {
                // An effect code used directly as the index is applied only when the item lists a
                // style at that position.
                if (style < MainData.List_PartItem[Index].Style.Count)
                {
                    MainData.List_PartItem[Index].StyleSelectIndex = style;
                }

                MainData.List_PartItem[Index].RGBValue[0] = r;
                MainData.List_PartItem[Index].RGBValue[1] = g;
                MainData.List_PartItem[Index].RGBValue[2] = b;

                // Clamped to 1..Speed[0], so LedSpeed 4 gives 5 and is stored as 3 when Speed[0]
                // is 3.
                if (speed < 1) speed = 1;
                if (speed > MainData.List_PartItem[Index].Speed[0]) speed = (byte)MainData.List_PartItem[Index].Speed[0]; //速度.Max

                if (brightness < 1) brightness = 1;
                if (brightness > MainData.List_PartItem[Index].Brightness[0]) brightness = (byte)MainData.List_PartItem[Index].Brightness[0];//亮度.Max

                // Only the style, colour, speed and brightness are written; RGBMode and the
                // direction are not stored in the item.
                MainData.List_PartItem[Index].Speed[1] = speed;
                MainData.List_PartItem[Index].Brightness[1] = brightness;
            }
        }
        /// <summary>
        /// Reads Device_GK30's current LED style, brightness, speed and colour and writes them into
        /// the part item matched by its hardware ID string. Raw levels from 0 to 4 are folded into
        /// three, and nothing is saved.
        /// </summary>
        public static void GK30_LoadDataFromProfile()
        {
            byte r = 0xFF;     //紅色
            byte g = 0x00;     //綠色
            byte b = 0x00;     //藍色
            byte speed = 3;        //速度
            byte brightness = 1;        //亮度
            int style = 0;

            // Hardware ID string compared with MainDevice to find this device's part item.
            string device = "VID_0DB0&PID_0B30";

            // The handle is kept between calls, so Init runs on the first call or again only once
            // the handle is IntPtr.Zero.
            if (Device_GK30.device == IntPtr.Zero)
                Device_GK30.Init();

            // GetLEDStyle runs before the Current* values below are read.
            Device_GK30.GetLEDStyle();

            // The style index is the high nibble of CurrentStyle, because integer division by 0x10
            // drops the low four bits: 0x23 gives 2 and 0x0F gives 0.
            style = Device_GK30.CurrentStyle / 0x10;

            // Raw levels fold into three: 0 and 1 give 1, 2 gives 2, and 3 and 4 give 3. Any other
            // value keeps brightness at its default 1.
            switch (Device_GK30.CurrentBrightness)
            {
                case 0:
                case 1:
                    brightness = 1;
                    break;
                case 2:
                    brightness = 2;
                    break;
                case 3:
                case 4:
                    brightness = 3;
                    break;
            }

            // Speed uses the same folding, but an unlisted value keeps the default 3.
            switch (Device_GK30.CurrentSpeed)
            {
                case 0:
                case 1:
                    speed = 1;
                    break;
                case 2:
                    speed = 2;
                    break;
                case 3:
                case 4:
                    speed = 3;
                    break;
            }

            byte Color;

            // For style index 2 the colour number is one above the table index, so 1 is subtracted
            // and CurrentColor 3 selects index 2, green. A CurrentColor of 0 wraps to 255 in the
            // byte cast under the default unchecked arithmetic, matches no case, and leaves red.
            if (style == 0x02)
            {
                Color = (byte)(Device_GK30.CurrentColor - 1);
            }
            else
            {
                Color = Device_GK30.CurrentColor;
            }

            // This seven-entry table has no orange entry, so from index 1 on it differs from the
            // Device_GM20Elite table. Indices above 6 keep the red default.
            switch (Color)
            {
                case 0: r = 0xff; g = 0x00; b = 0x00; break;
                case 1: r = 0xff; g = 0xff; b = 0x00; break;
                case 2: r = 0x00; g = 0xff; b = 0x00; break;
                case 3: r = 0x00; g = 0xff; b = 0xff; break;
                case 4: r = 0x00; g = 0x00; b = 0xff; break;
                case 5: r = 0xff; g = 0x00; b = 0xff; break;
                case 6: r = 0xff; g = 0xff; b = 0xff; break;
            }

            // Nothing is written when no item has this hardware ID or its LEDEffect is false.
            int Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if (Index > -1 && MainData.List_PartItem[Index].LEDEffect)
            {
                // A high nibble beyond the item's style list leaves the selection unchanged.
                if (style < MainData.List_PartItem[Index].Style.Count)
                {
                    MainData.List_PartItem[Index].StyleSelectIndex = style;
                }

                MainData.List_PartItem[Index].RGBValue[0] = r;
                MainData.List_PartItem[Index].RGBValue[1] = g;
                MainData.List_PartItem[Index].RGBValue[2] = b;

                // Folded levels are clamped to 1..Speed[0] and 1..Brightness[0]; brightness 3
                // against Brightness[0] = 2 stores 2.
                if (speed < 1) speed = 1;
                if (speed > MainData.List_PartItem[Index].Speed[0]) speed = (byte)MainData.List_PartItem[Index].Speed[0]; //速度.Max

                if (brightness < 1) brightness = 1;
                if (brightness > MainData.List_PartItem[Index].Brightness[0]) brightness = (byte)MainData.List_PartItem[Index].Brightness[0];//亮度.Max

                MainData.List_PartItem[Index].Speed[1] = speed;
                MainData.List_PartItem[Index].Brightness[1] = brightness;
            }
        }
        /// <summary>
        /// Builds a comma-separated string from column index 2 of rows 0 to 5 of Device_GK30.GK30,
        /// so values 1 to 6 give "1,2,3,4,5,6". It only reads the array and sends nothing to the
        /// device.
        /// </summary>
        public static string GK30_SetCust()
        {
            string val = "";

            for (uint i = 0; i < 6; i++)
            {
                // Each value's ToString text is followed by a comma, leaving one trailing comma
                // after the sixth.
                val += Device_GK30.GK30[i, 2].ToString() + ",";
            }

            // After six appends the string is never empty, so the trailing comma is always the
            // character removed.
            if (val.Length > 0)
            {
                val = val.Remove(val.Length - 1, 1);
            }

            return val;
        }
    }
}
