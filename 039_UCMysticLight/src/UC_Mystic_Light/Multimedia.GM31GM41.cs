/*
 * Reads the current lighting state back from several device families and copies it into the
 * matching entry of MainData.List_PartItem, so the stored settings follow what the hardware
 * reports. The devices are reached through the Device_GM31, Device_GM31W, Device_GM41,
 * Device_GM41W and Device_GM51 wrappers, plus Class_GM41W. Most methods follow the same path. They
 * query the device, turn its style code into the UI style index, and turn raw speed and brightness
 * bytes into small level numbers through lookup switches. They then clamp those levels against the
 * part item's Speed[0] and Brightness[0] and write them to index 1. The GM31W loaders read twice
 * per attempt and retry until the two reads agree. GM31W_LoadDataFromProfile and
 * GM51_LoadDataFromProfile also call MainData.SaveData(true) at the end.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Function for Multimedia product
    /// </summary>
    public static partial class Multimedia
    {
        /// <summary>
        /// Update GM31 LED status from profile
        /// 1st read: R=255, G=0, B=0, Speed=3, Brightness=3 why ? because the default is disable LED then load from profile is incorrect.
        /// 2nd read: Correct Status
        /// </summary>
        public static void GM31_LoadDataFromProfile2(int style)
        {
            // R, G and B are always overwritten from the device below. Speed stays 3 unless the
            // style's speed table matches the reported byte. cnt stays 1 only for styles that have
            // no brightness table, that is style 0 and anything above 4.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            // Nothing in this method changes backup_RGB, so the item's RGBMode is always written
            // as false.
            bool backup_RGB = false;

            // Identifier compared with PartItem.MainDevice to pick the item to update. If no item
            // carries it, the device is still queried but nothing is stored.
            string device = "VID_0DB0&PID_0D31";

            // Init precedes the query. The Color_R/G/B, Speed and Brightness fields read
            // afterwards are taken as the result of the GetStyle call.
            Device_GM31.Init();

            // The UI style index is mapped to a device style code: 0 → 0xFE, 1 → 0x00, 2 → 0x02, 3
            // → 0x01, 4 → 0x03, and any higher index n → n − 1. So indexes 2 and 3 are swapped
            // compared with the plain n − 1 rule. For example, style 5 queries code 4 and style 3
            // queries code 1.
            if (style == 0)
                Device_GM31.GetStyle(0xFE);
            else if (style == 1)
                Device_GM31.GetStyle(0x00);
            else if (style == 2)
                Device_GM31.GetStyle(0x02);
            else if (style == 3)
                Device_GM31.GetStyle(0x01);
            else if (style == 4)
                Device_GM31.GetStyle(0x03);
            else
                Device_GM31.GetStyle((byte)(style - 1));

            R = Device_GM31.Color_R;
            G = Device_GM31.Color_G;
            B = Device_GM31.Color_B;

            // The tables depend on the UI style. Styles 1 and 4 only decode brightness. Style 3
            // decodes speed bytes 0x23/0x2D/0x37 with a lower brightness set, and style 2 decodes
            // speed bytes 0x63/0x67/0x6F. Speed levels run inversely: the smallest byte gives the
            // highest level 3.
            switch (style)
            {
                case 1:
                case 4:
                    // Brightness byte to level: 0x4D → 1, 0x99 → 2, 0xFF → 3. Any other byte gives
                    // 0, which triggers the fallback after the switch.
                    switch (Device_GM31.Brightness)
                    {
                        case 0x4D: cnt = 1; break;
                        case 0x99: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 3:
                    // There is no default case here, so an unrecognised speed byte leaves speed at
                    // its initial 3.
                    switch (Device_GM31.Speed)
                    {
                        case 0x23: speed = 3; break;
                        case 0x2D: speed = 2; break;
                        case 0x37: speed = 1; break;
                    }
                    // Style 3 uses its own brightness set: 0x26 → 1, 0x4D → 2, 0x7F → 3. The byte
                    // 0x4D therefore means level 2 here but level 1 for styles 1, 2 and 4.
                    switch (Device_GM31.Brightness)
                    {
                        case 0x26: cnt = 1; break;
                        case 0x4D: cnt = 2; break;
                        case 0x7F: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 2:
                    switch (Device_GM31.Speed)
                    {
                        case 0x63: speed = 3; break;
                        case 0x67: speed = 2; break;
                        case 0x6F: speed = 1; break;
                    }
                    switch (Device_GM31.Brightness)
                    {
                        case 0x4D: cnt = 1; break;
                        case 0x99: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
            }

            // A brightness byte outside the table makes the item fall back to style 0 at level 1.
            // For example, style 1 reporting brightness 0x10 ends as style 0 with cnt 1. Styles
            // without a brightness table never reach this branch, because cnt stays 1 for them.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // FindIndex returns -1 when no item matches, which the next check rejects.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            // Only an existing item with LEDEffect set is updated. Otherwise the values read from
            // the device are discarded.
            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                // The style index is applied only if the item lists more styles than that index.
                // If not, the previous selection is kept, while colour, speed and brightness are
                // still written.
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                // RGBValue holds red, green and blue at indexes 0, 1 and 2.
                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                // Index 0 of Speed and Brightness is used as the upper bound and index 1 receives
                // the current level, clamped into 1..bound. Example: speed 3 with Speed[0] = 2 is
                // stored as 2.
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }
        }
        /// <summary>
        /// Find and transfer the data from Mystic Light to EChost
        /// </summary>
        public static void GM31W_LoadDataFromProfile()
        {
            // While the main window's bMouseHotkey_F22_PopWindows flag is set, the method returns
            // without querying the device or saving.
            if (MainData.main_window.bMouseHotkey_F22_PopWindows)
                return;

            // Every value here is replaced from the device after the read loop. Speed and cnt keep
            // their initial values only when no table below matches.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            // Two snapshots of colour, brightness, speed and style are taken back to back. The
            // loop accepts the reading once both snapshots agree.
            byte R_Read_cnt1 = 0;
            byte G_Read_cnt1 = 0;
            byte B_Read_cnt1 = 0;
            byte Brightness_Read_cnt1 = 0;
            byte Speed_Read_cnt1 = 0;
            byte Style_Read_cnt1 = 0;

            byte R_Read_cnt2 = 0;
            byte G_Read_cnt2 = 0;
            byte B_Read_cnt2 = 0;
            byte Brightness_Read_cnt2 = 0;
            byte Speed_Read_cnt2 = 0;
            byte Style_Read_cnt2 = 0;

            bool backup_RGB = false;

            int style = 0;

            string device = "VID_0DB0&PID_0D3B";

            //Sometime (i7-9700 on Fliter = true) can't read the all of profile correctly. Have to increase the init times and compare the COLOR, BRIGHTNESS and SPEED value.
            for (int i = 0; i < 3; i++)
            {
                // Each snapshot runs the full sequence Init, GetCurrentStyle, then GetStyle on the
                // code left in Device_GM31W.Style. The loop makes at most three attempts. If the
                // reads still differ after the third, the values from the last read are used
                // anyway, and each mismatch writes a retry line to the error log.
                Device_GM31W.Init();

                Device_GM31W.GetCurrentStyle();

                Device_GM31W.GetStyle(Device_GM31W.Style);

                R_Read_cnt1 = Device_GM31W.Color_R;
                G_Read_cnt1 = Device_GM31W.Color_G;
                B_Read_cnt1 = Device_GM31W.Color_B;
                Brightness_Read_cnt1 = Device_GM31W.Brightness;
                Speed_Read_cnt1 = Device_GM31W.Speed;
                Style_Read_cnt1 = Device_GM31W.Style;

                // The second snapshot repeats the whole Init sequence instead of re-reading the
                // fields, so the two reads come from separate queries.
                Device_GM31W.Init();

                Device_GM31W.GetCurrentStyle();

                Device_GM31W.GetStyle(Device_GM31W.Style);

                R_Read_cnt2 = Device_GM31W.Color_R;
                G_Read_cnt2 = Device_GM31W.Color_G;
                B_Read_cnt2 = Device_GM31W.Color_B;
                Brightness_Read_cnt2 = Device_GM31W.Brightness;
                Speed_Read_cnt2 = Device_GM31W.Speed;
                Style_Read_cnt2 = Device_GM31W.Style;

                // All six byte fields must match for the loop to stop early. A single differing
                // field causes another attempt.
                if (R_Read_cnt1.Equals(R_Read_cnt2) && G_Read_cnt1.Equals(G_Read_cnt2) && B_Read_cnt1.Equals(B_Read_cnt2) && Brightness_Read_cnt1.Equals(Brightness_Read_cnt2) && Speed_Read_cnt1.Equals(Speed_Read_cnt2) && Style_Read_cnt1.Equals(Style_Read_cnt2))
                    break;
                else
                    MainData.LogMessage.WriteErrLog("Retry GM31W LoadProfile: " + (i + 1).ToString() + " Times");
            }

            // The device style code is mapped to the UI index: 0xFE → 0, 0 → 1, 1 → 3, 2 → 2, 3 →
            // 4, and any other code c → c + 1. This is the inverse of the index-to-code table in
            // the Profile2 methods. For example, code 5 gives style 6.
            switch (Device_GM31W.Style)
            {
                case 0xFE: style = 0; break;
                case 0: style = 1; break;
                case 1: style = 3; break;
                case 2: style = 2; break;
                case 3: style = 4; break;
                default: style = Device_GM31W.Style + 1; break;
            }

            // Colour comes from whatever the last snapshot left in the wrapper.
            R = Device_GM31W.Color_R;
            G = Device_GM31W.Color_G;
            B = Device_GM31W.Color_B;

            // The tables have the same structure as GM31 but use GM31W's bytes. Brightness is
            // 127/0xA6/0xFF for styles 1, 2 and 4, and 38/77/127 for style 3. Speed is 35/45/55
            // for style 3 and 99/103/111 for style 2, each giving levels 3/2/1.
            switch (style)
            {
                case 1:
                case 4:
                    switch (Device_GM31W.Brightness)
                    {
                        case 127: cnt = 1; break;
                        case 0xA6: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 3:
                    switch (Device_GM31W.Speed)
                    {
                        case 45: speed = 2; break;
                        case 35: speed = 3; break;
                        case 55: speed = 1; break;
                    }
                    switch (Device_GM31W.Brightness)
                    {
                        case 38: cnt = 1; break;
                        case 77: cnt = 2; break;
                        case 127: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 2:
                    switch (Device_GM31W.Speed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 111: speed = 1; break;
                    }
                    switch (Device_GM31W.Brightness)
                    {
                        case 127: cnt = 1; break;
                        case 0xA6: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
            }

            // An unmatched brightness byte resets the item to style 0 with level 1, just as in the
            // GM31 loader.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // The item is looked up by the GM31W identifier. The update below applies the same
            // existence, LEDEffect and clamping rules as the GM31 loader.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }

            // The updated part list is persisted. Among the loaders in this class, only this one
            // and the GM51 loader call SaveData.
            MainData.SaveData(true);
        }
        /// <summary>
        /// Update GM31W LED status from profile (Manual)
        /// </summary>
        public static void GM31W_LoadDataFromProfile2(int style)
        {
            // The method exits early under the same popup-window flag as
            // GM31W_LoadDataFromProfile.
            if (MainData.main_window.bMouseHotkey_F22_PopWindows)
                return;

            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            // Each attempt takes two snapshots of colour, brightness and speed. The style is not
            // compared, because the caller fixes it through the argument.
            byte R_Read_cnt1 = 0;
            byte G_Read_cnt1 = 0;
            byte B_Read_cnt1 = 0;
            byte Brightness_Read_cnt1 = 0;
            byte Speed_Read_cnt1 = 0;

            byte R_Read_cnt2 = 0;
            byte G_Read_cnt2 = 0;
            byte B_Read_cnt2 = 0;
            byte Brightness_Read_cnt2 = 0;
            byte Speed_Read_cnt2 = 0;

            bool backup_RGB = false;

            string device = "VID_0DB0&PID_0D3B";

            //Sometime (i7-9700 on Fliter = true) can't read the all of profile correctly. Have to increase the init times and compare the COLOR, BRIGHTNESS and SPEED value.
            for (int i = 0; i < 3; i++)
            {
                // The index-to-code mapping matches GM31_LoadDataFromProfile2, so 2 and 3 are
                // swapped and higher indexes use n − 1. It is repeated verbatim for the second
                // snapshot.
                Device_GM31W.Init();

                if (style == 0)
                    Device_GM31W.GetStyle(0xFE);
                else if (style == 1)
                    Device_GM31W.GetStyle(0x00);
                else if (style == 2)
                    Device_GM31W.GetStyle(0x02);
                else if (style == 3)
                    Device_GM31W.GetStyle(0x01);
                else if (style == 4)
                    Device_GM31W.GetStyle(0x03);
                else
                    Device_GM31W.GetStyle((byte)(style - 1));

                R_Read_cnt1 = Device_GM31W.Color_R;
                G_Read_cnt1 = Device_GM31W.Color_G;
                B_Read_cnt1 = Device_GM31W.Color_B;
                Brightness_Read_cnt1 = Device_GM31W.Brightness;
                Speed_Read_cnt1 = Device_GM31W.Speed;

                // The second snapshot re-runs Init and the same GetStyle call, so the five
                // compared fields come from independent queries.
                Device_GM31W.Init();

                if (style == 0)
                    Device_GM31W.GetStyle(0xFE);
                else if (style == 1)
                    Device_GM31W.GetStyle(0x00);
                else if (style == 2)
                    Device_GM31W.GetStyle(0x02);
                else if (style == 3)
                    Device_GM31W.GetStyle(0x01);
                else if (style == 4)
                    Device_GM31W.GetStyle(0x03);
                else
                    Device_GM31W.GetStyle((byte)(style - 1));

                R_Read_cnt2 = Device_GM31W.Color_R;
                G_Read_cnt2 = Device_GM31W.Color_G;
                B_Read_cnt2 = Device_GM31W.Color_B;
                Brightness_Read_cnt2 = Device_GM31W.Brightness;
                Speed_Read_cnt2 = Device_GM31W.Speed;

                // The loop stops once all five fields match. Otherwise it logs under the
                // LoadProfile2 label and tries again, up to three attempts in total.
                if (R_Read_cnt1.Equals(R_Read_cnt2) && G_Read_cnt1.Equals(G_Read_cnt2) && B_Read_cnt1.Equals(B_Read_cnt2) && Brightness_Read_cnt1.Equals(Brightness_Read_cnt2) && Speed_Read_cnt1.Equals(Speed_Read_cnt2))
                    break;
                else
                    MainData.LogMessage.WriteErrLog("Retry GM31W LoadProfile2: " + (i + 1).ToString() + " Times");
            }

            // The last snapshot's colour is used, whether or not the reads converged.
            R = Device_GM31W.Color_R;
            G = Device_GM31W.Color_G;
            B = Device_GM31W.Color_B;

            // These tables are identical to GM31W_LoadDataFromProfile but keyed on the caller's
            // style index rather than on a decoded device code.
            switch (style)
            {
                case 1:
                case 4:
                    switch (Device_GM31W.Brightness)
                    {
                        case 127: cnt = 1; break;
                        case 0xA6: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 3:
                    switch (Device_GM31W.Speed)
                    {
                        case 45: speed = 2; break;
                        case 35: speed = 3; break;
                        case 55: speed = 1; break;
                    }
                    switch (Device_GM31W.Brightness)
                    {
                        case 38: cnt = 1; break;
                        case 77: cnt = 2; break;
                        case 127: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 2:
                    switch (Device_GM31W.Speed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 111: speed = 1; break;
                    }
                    switch (Device_GM31W.Brightness)
                    {
                        case 127: cnt = 1; break;
                        case 0xA6: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
            }

            // The brightness fallback can replace the caller's requested style with 0.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // The item is found and updated with the shared clamping rules. Unlike
            // GM31W_LoadDataFromProfile, there is no SaveData call here.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }
        }
        /// <summary>
        /// Update GM41 LED status from profile
        /// 1st read: R=255, G=0, B=0, Speed=3, Brightness=3 why ? because the default is disable LED then load from profile is incorrect.
        /// </summary>
        public static void GM41_LoadDataFromProfile()
        {
            // Colour is always replaced from the device. Speed and cnt keep these values only when
            // the style has no matching table entry.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            int style = 0;

            bool backup_RGB = false;

            string device = "VID_0DB0&PID_0D41";

            // Device_GM41 is queried with Init, GetCurrentStyle, then GetStyle on the code the
            // wrapper reports as current.
            Device_GM41.Init();

            Device_GM41.GetCurrentStyle();

            Device_GM41.GetStyle(Device_GM41.Style);

            // GM41 uses a plain offset rather than a reordering table: 0xFE → 0, and any other
            // code c → c + 1. For example, code 2 gives style 3.
            if (Device_GM41.Style == 0xFE)
                style = 0;
            else
                style = Device_GM41.Style + 1;

            R = Device_GM41.Color_R;
            G = Device_GM41.Color_G;
            B = Device_GM41.Color_B;

            // Compared with GM31, the tables for styles 2 and 3 trade places. Here style 2 decodes
            // speed 0x23/0x2D/0x37 with brightness 0x26/0x4D/0x7F, and style 3 decodes speed
            // 0x63/0x67/0x6F with brightness 0x4D/0x99/0xFF.
            switch (style)
            {
                case 1:
                case 4:
                    switch (Device_GM41.Brightness)
                    {
                        case 0x4D: cnt = 1; break;
                        case 0x99: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 2:
                    // Speed byte to level for style 2: 0x23 → 3, 0x2D → 2, 0x37 → 1. An unknown
                    // byte keeps speed at 3.
                    switch (Device_GM41.Speed)
                    {
                        case 0x23: speed = 3; break;
                        case 0x2D: speed = 2; break;
                        case 0x37: speed = 1; break;
                    }
                    switch (Device_GM41.Brightness)
                    {
                        case 0x26: cnt = 1; break;
                        case 0x4D: cnt = 2; break;
                        case 0x7F: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 3:
                    // Speed byte to level for style 3: 0x63 → 3, 0x67 → 2, 0x6F → 1.
                    switch (Device_GM41.Speed)
                    {
                        case 0x63: speed = 3; break;
                        case 0x67: speed = 2; break;
                        case 0x6F: speed = 1; break;
                    }
                    switch (Device_GM41.Brightness)
                    {
                        case 0x4D: cnt = 1; break;
                        case 0x99: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
            }

            // Brightness outside the table falls back to style 0 with level 1.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // The item is found by the GM41 identifier and updated with the shared rules. This
            // loader does not save.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }
        }
        /// <summary>
        /// Update GM41 LED status from profile (Manual)
        /// </summary>
        public static void GM41_LoadDataFromProfile2(int style)
        {
            // Colour is replaced from the device. Speed and cnt defaults survive only when no
            // table entry matches.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            bool backup_RGB = false;

            string device = "VID_0DB0&PID_0D41";

            // The index-to-code mapping is the inverse of GM41_LoadDataFromProfile: 0 → 0xFE, and
            // n → n − 1, so style 3 queries code 2. No Init call comes before this query.
            if (style == 0)
                Device_GM41.GetStyle(0xFE);
            else
                Device_GM41.GetStyle((byte)(style - 1));

            R = Device_GM41.Color_R;
            G = Device_GM41.Color_G;
            B = Device_GM41.Color_B;

            // These tables are the same as GM41_LoadDataFromProfile, keyed on the caller's style
            // index.
            switch (style)
            {
                case 1:
                case 4:
                    switch (Device_GM41.Brightness)
                    {
                        case 0x4D: cnt = 1; break;
                        case 0x99: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 2:
                    switch (Device_GM41.Speed)
                    {
                        case 0x23: speed = 3; break;
                        case 0x2D: speed = 2; break;
                        case 0x37: speed = 1; break;
                    }
                    switch (Device_GM41.Brightness)
                    {
                        case 0x26: cnt = 1; break;
                        case 0x4D: cnt = 2; break;
                        case 0x7F: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 3:
                    switch (Device_GM41.Speed)
                    {
                        case 0x63: speed = 3; break;
                        case 0x67: speed = 2; break;
                        case 0x6F: speed = 1; break;
                    }
                    switch (Device_GM41.Brightness)
                    {
                        case 0x4D: cnt = 1; break;
                        case 0x99: cnt = 2; break;
                        case 0xFF: cnt = 3; break;
                        default: cnt = 0; break;
                    }
                    break;
            }

            // The fallback can replace the requested style with 0 when the brightness byte is
            // unrecognised.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // The update follows the same existence, LEDEffect and clamp rules, with no save.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }
        }
        /// <summary>
        /// Update GM41W LED status from profile
        /// </summary>
        public static void GM41W_LoadDataFromProfile()
        {
            // Every one of these defaults is overwritten from Class_GM41W before use.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            int style = 0;

            bool backup_RGB = false;

            string device = "VID_0DB0&PID_0D4B";

            // Init runs only when the wrapper's device handle is IntPtr.Zero, so an already opened
            // handle is reused across loads.
            if (Device_GM41W.device == IntPtr.Zero)
                Device_GM41W.Init();

            // GetProfile_LED issues the request. The values are then read from Class_GM41W rather
            // than from the Device_GM41W wrapper.
            Device_GM41W.GetProfile_LED();

            // The calling thread blocks for 100 ms between the request and reading Class_GM41W's
            // fields.
            System.Threading.Thread.Sleep(100);

            // This loader has no lookup tables. Style and brightness are taken as levels directly,
            // and speed is shifted up by one. For example, Class_GM41W.Speed 2 becomes speed 3.
            // The byte cast wraps 255 + 1 to 0, which the clamp below raises to 1.
            style = Class_GM41W.Style;
            R = Class_GM41W.R;
            G = Class_GM41W.G;
            B = Class_GM41W.B;
            cnt = Class_GM41W.Brightness;
            speed = (byte)(Class_GM41W.Speed + 1);

            // A brightness of 0 falls back to style 0 at level 1.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // The item is found by the GM41W identifier and updated with the shared clamping
            // rules. This loader does not save.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }
        }
        /// <summary>
        /// Update GM51 LED status from profile
        /// 1st read: R=255, G=0, B=0, Speed=3, Brightness=3 why ? because the default is disable LED then load from profile is incorrect.
        /// </summary>
        public static void GM51_LoadDataFromProfile()
        {
            // Colour is always replaced from the device. Speed and cnt keep these values only
            // where no table entry matches; style 1 has no speed table at all.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte speed = 3;
            byte cnt = 1;

            int style = 0;

            bool backup_RGB = false;

            string device = "VID_0DB0&PID_0D51";

            // Device_GM51 is queried with Init, GetCurrentStyle, then GetStyle on the reported
            // code.
            Device_GM51.Init();

            Device_GM51.GetCurrentStyle();

            Device_GM51.GetStyle(Device_GM51.Style);

            // The device code is reordered to the UI index: 0xFE → 0, 0 → 1, 1 → 3, 2 → 6, 3 → 7,
            // 4 → 2, 5 → 4, 6 → 5, and any other code c → c + 1. For example, device code 2
            // appears as UI style 6 and code 9 as style 10.
            switch (Device_GM51.Style)
            {
                case 0xFE: style = 0; break;
                case 0: style = 1; break;
                case 1: style = 3; break;
                case 2: style = 6; break;
                case 3: style = 7; break;
                case 4: style = 2; break;
                case 5: style = 4; break;
                case 6: style = 5; break;
                default: style = Device_GM51.Style + 1; break;
            }

            R = Device_GM51.Color_R;
            G = Device_GM51.Color_G;
            B = Device_GM51.Color_B;
            // backup_RGB starts false, and only the style 7 and style 5 branches can set it true.
            backup_RGB = false;

            // GM51 decodes five brightness levels. Styles 1, 2, 5 and 6 use
            // 0x33/0x66/0x99/0xCC/0xFF for levels 1–5. Styles 3, 4 and 7 use 0x1A/0x33/0x4C or
            // 0x4D/0x66/0x80, and for styles 3 and 4 the byte 0x6A also means level 4.
            switch (style)
            {
                case 1:
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: cnt = 1; break;
                        case 0x66: cnt = 2; break;
                        case 0x99: cnt = 3; break;
                        case 0xCC: cnt = 4; break;
                        case 0xFF: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 2:
                    // Two device bytes are accepted per speed level: 0x6F or 0x78 → 1, 0x67 or
                    // 0x70 → 2, 0x63 or 0x68 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x6F:
                        case 0x78: speed = 1; break;
                        case 0x67:
                        case 0x70: speed = 2; break;
                        case 0x63:
                        case 0x68: speed = 3; break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: cnt = 1; break;
                        case 0x66: cnt = 2; break;
                        case 0x99: cnt = 3; break;
                        case 0xCC: cnt = 4; break;
                        case 0xFF: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 7:
                    // Three bytes are accepted per speed level: 0x32/0x34/0x3C → 1, 0x2A/0x2E/0x36
                    // → 2, 0x24/0x28/0x30 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3C: speed = 1; break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36: speed = 2; break;
                        case 0x24:
                        case 0x28:
                        case 0x30: speed = 3; break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A: cnt = 1; break;
                        case 0x33: cnt = 2; break;
                        case 0x4C:
                        case 0x4D: cnt = 3; break;
                        case 0x66: cnt = 4; break;
                        case 0x80: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    // The fade-out byte is stored as a level in the class field GM51_Fadeout: 0x1E
                    // → 1, 0x14 → 2, 0x0A → 3. An unknown byte leaves GM51_Fadeout at its previous
                    // value.
                    switch (Device_GM51.FadeOutSpeed)
                    {
                        case 0x14: GM51_Fadeout = 2; break;
                        case 0x0A: GM51_Fadeout = 3; break;
                        case 0x1E: GM51_Fadeout = 1; break;
                    }
                    // A Color_RGB of 0x01, 0x08 or 0xFF sets backup_RGB, which ends up as the
                    // item's RGBMode.
                    if (Device_GM51.Color_RGB == 0x01 || Device_GM51.Color_RGB == 0x08 || Device_GM51.Color_RGB == 0xFF)
                        backup_RGB = true;
                    else
                        backup_RGB = false;
                    break;
                case 4:
                    // Style 4 speed: 0x64 → 1, 0x62 → 2, 0x60 → 3. Here the levels rise as the
                    // byte falls.
                    switch (Device_GM51.Speed)
                    {
                        case 0x64: speed = 1; break;
                        case 0x62: speed = 2; break;
                        case 0x60: speed = 3; break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A: cnt = 1; break;
                        case 0x33: cnt = 2; break;
                        case 0x4C:
                        case 0x4D: cnt = 3; break;
                        case 0x66:
                        case 0x6A: cnt = 4; break;
                        case 0x80: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 6:
                    // Style 6 speed: 0x36 → 1, 0x2D → 2, 0x24 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x2D: speed = 2; break;
                        case 0x24: speed = 3; break;
                        case 0x36: speed = 1; break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: cnt = 1; break;
                        case 0x66: cnt = 2; break;
                        case 0x99: cnt = 3; break;
                        case 0xCC: cnt = 4; break;
                        case 0xFF: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 3:
                    // Style 3 speed: 0x66 → 1, 0x63 → 2, 0x60 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x63: speed = 2; break;
                        case 0x60: speed = 3; break;
                        case 0x66: speed = 1; break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A: cnt = 1; break;
                        case 0x33: cnt = 2; break;
                        case 0x4C:
                        case 0x4D: cnt = 3; break;
                        case 0x66:
                        case 0x6A: cnt = 4; break;
                        case 0x80: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    break;
                case 5:
                    // Style 5 speed: 0x65 → 1, 0x63 → 2, 0x61 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x65: speed = 1; break;
                        case 0x63: speed = 2; break;
                        case 0x61: speed = 3; break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: cnt = 1; break;
                        case 0x66: cnt = 2; break;
                        case 0x99: cnt = 3; break;
                        case 0xCC: cnt = 4; break;
                        case 0xFF: cnt = 5; break;
                        default: cnt = 0; break;
                    }
                    // For style 5, backup_RGB is set only when Direction is exactly 0x80.
                    if (Device_GM51.Direction == 0x80)
                        backup_RGB = true;
                    else
                        backup_RGB = false;
                    break;
            }
            // Direction is copied into the class field GM51_Direction for every style, not only
            // style 5. The copy happens before the brightness fallback.
            GM51_Direction = Device_GM51.Direction;

            // An unmatched brightness byte resets the style to 0 and cnt to 1, but backup_RGB
            // keeps whatever style 5 or 7 set.
            if (cnt == 0)
            {
                cnt = 1;
                style = 0;
            }

            // The item is found by the GM51 identifier. Levels are clamped to 1..Speed[0] and
            // 1..Brightness[0], which for GM51 allows brightness up to 5 if the item's bound
            // permits it.
            var res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if ((res > -1) && MainData.List_PartItem[res].LEDEffect)
            {
                if (style < MainData.List_PartItem[res].Style.Count)
                    MainData.List_PartItem[res].StyleSelectIndex = style;

                MainData.List_PartItem[res].RGBValue[0] = R;
                MainData.List_PartItem[res].RGBValue[1] = G;
                MainData.List_PartItem[res].RGBValue[2] = B;
                if (speed < 1)
                    speed = 1;
                if (speed > MainData.List_PartItem[res].Speed[0])
                    speed = (byte)MainData.List_PartItem[res].Speed[0];
                if (cnt < 1)
                    cnt = 1;
                if (cnt > MainData.List_PartItem[res].Brightness[0])
                    cnt = (byte)MainData.List_PartItem[res].Brightness[0];
                MainData.List_PartItem[res].Speed[1] = speed;
                MainData.List_PartItem[res].Brightness[1] = cnt;
                MainData.List_PartItem[res].RGBMode = backup_RGB;
            }

            // The updated part list is persisted, as in GM31W_LoadDataFromProfile.
            MainData.SaveData(true);
        }
    }
}
