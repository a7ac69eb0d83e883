/*
 * Reads the GK41 Lite keyboard's current lighting state through the shared Device_GK41Lite object
 * and copies it into the matching MainData.List_PartItem entry. Both loaders call Init and then
 * fill the device object's Current* fields, either with GetStyle or with GetLEDData and
 * GetRGBColor for a style picked in the main window. They then translate raw device codes into UI
 * values: a style index, a brightness level, a speed level from 1 to 3, a rainbow flag and an RGB
 * color. Fade-out and direction are not kept in the part item but in the static GK41Lite_Fadeout
 * and GK41Lite_Direction fields. The decoding tables are repeated in both methods, so a change to
 * one table needs the same change in the other.
 */
namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        #region 變數
        // GK41 Lite
        public static Class_GK41Lite Device_GK41Lite = new Class_GK41Lite();
        /// <summary>
        /// Fade-out level 0, 1 or 2, decoded only for styles 0x04, 0x05, 0x08 and 0x09. Nothing
        /// resets it, so when the style has no fade-out or the raw value matches no table entry, it
        /// keeps the value from the previous load.
        /// </summary>
        public static int GK41Lite_Fadeout;
        /// <summary>
        /// Direction decoded for styles 0x03 to 0x0A. Like the fade-out, it keeps its previous
        /// value when the style or the raw direction matches no case.
        /// </summary>
        public static int GK41Lite_Direction;
        #endregion

        // GK41 Lite
        #region public static void GK41Lite_LoadDataFromProfile(string main_device)
        public static void GK41Lite_LoadDataFromProfile(string main_device)
        {
            // These defaults survive whenever the device reports values the tables below don't
            // cover: red, speed level 3 and brightness level 1.
            byte r = 255, g = 0, b = 0, Speed = 3, Brightness = 1;
            int style = 0;
            bool RainbowMode = false;

            // The index is -1 when no part item has this MainDevice. In that case the final
            // write-back is skipped, but the device is still read and the static fields still
            // change.
            int i = MainData.List_PartItem.FindIndex(x => x.MainDevice == main_device);

            Device_GK41Lite.Init();

            // Every Current* field read below is read after GetStyle. The second loader reads the
            // same fields after GetLEDData and GetRGBColor instead.
            Device_GK41Lite.GetStyle();

            r = Device_GK41Lite.CurrentR;
            g = Device_GK41Lite.CurrentG;
            b = Device_GK41Lite.CurrentB;

            // Maps the device style code to a UI style index, using the same codes that
            // GK41Lite_LoadDataFromProfile2 assigns per EnumStyle (0x0C for Off, for example). The
            // pairs 0x04/0x05 and 0x06/0x07 each share one index, and only the direction tables
            // below tell the two codes apart.
            switch (Device_GK41Lite.CurrentStyle)
            {
                case 0x0C:
                    style = 0;
                    break;
                case 0x00:
                case 0x01:
                case 0x02:
                case 0x03:
                    // Codes 0x00 to 0x03 become indices 1 to 4. For example, 0x02 gives 3.
                    style = Device_GK41Lite.CurrentStyle + 1;
                    break;
                case 0x04:
                case 0x05:
                    style = 5;
                    break;
                case 0x06:
                case 0x07:
                    style = 6;
                    break;
                case 0x08:
                case 0x09:
                case 0x0A:
                case 0x0B:
                    // Codes 0x08 to 0x0B become indices 7 to 10, continuing after the two shared
                    // indices 5 and 6. For example, 0x0B gives 10.
                    style = Device_GK41Lite.CurrentStyle - 1;
                    break;
                default:
                    // Unknown codes fall back to index 0, the same index as 0x0C.
                    style = 0;
                    break;
            }

            // Raw brightness is divided by 0x33 (51) using integer division. So 255 gives 5, 153
            // gives 3, and anything under 51 gives 0.
            Brightness = (byte)(Device_GK41Lite.CurrentBrightness / 0x33);
            // A level of 0 is treated as lights off: the UI style becomes 0 and brightness is
            // raised to 1, so the stored level still passes the lower bound used in the
            // write-back.
            if (Brightness == 0)
            {
                style = 0;
                Brightness = 1;
            }

            // Converts the raw speed into a level from 1 to 3, with a separate table per style.
            // The direction of the scale differs: for 0x02 a larger raw value gives a higher level
            // (3→1, 5→2, 8→3), while for 0x04 a smaller raw value does (0x28→1, 0x1E→2, 0x0F→3). A
            // raw value missing from a style's table leaves Speed at 3, and styles 0x00, 0x01,
            // 0x0B and 0x0C have no table at all.
            switch (Device_GK41Lite.CurrentStyle)
            {
                case 0x02:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x03:
                            Speed = 1;
                            break;
                        case 0x05:
                            Speed = 2;
                            break;
                        case 0x08:
                            Speed = 3;
                            break;
                    }
                    break;
                case 0x03:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x02:
                            Speed = 1;
                            break;
                        case 0x03:
                            Speed = 2;
                            break;
                        case 0x06:
                            Speed = 3;
                            break;
                    }
                    break;
                case 0x04:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x1E:
                            Speed = 2;
                            break;
                        case 0x0F:
                            Speed = 3;
                            break;
                        case 0x28:
                            Speed = 1;
                            break;
                    }

                    // Fade-out for 0x04 maps 0x28→0, 0x1E→1 and 0x14→2. Any other raw value keeps
                    // the previous GK41Lite_Fadeout.
                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x1E:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x14:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x28:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x05:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x0A:
                            Speed = 2;
                            break;
                        case 0x05:
                            Speed = 3;
                            break;
                        case 0x14:
                            Speed = 1;
                            break;
                    }

                    // Style 0x05 uses the same three fade-out levels on a different raw scale
                    // (0x0F, 0x0A, 0x05 give 0, 1, 2). Style 0x08 uses this same scale below.
                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x0A:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x05:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x0F:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x06:
                case 0x07:
                    // Codes 0x06 and 0x07 share a single speed table.
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x03:
                            Speed = 2;
                            break;
                        case 0x01:
                            Speed = 3;
                            break;
                        case 0x06:
                            Speed = 1;
                            break;
                    }
                    break;
                case 0x08:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x09:
                            Speed = 2;
                            break;
                        case 0x0F:
                            Speed = 1;
                            break;
                        case 0x03:
                            Speed = 3;
                            break;
                    }

                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x0A:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x05:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x0F:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x09:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x05:
                            Speed = 1;
                            break;
                        case 0x03:
                            Speed = 2;
                            break;
                        case 0x01:
                            Speed = 3;
                            break;
                    }

                    // Style 0x09 has its own fade-out scale: 0x4B→0, 0x32→1 and 0x19→2.
                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x32:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x19:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x4B:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x0A:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x07:
                            Speed = 2;
                            break;
                        case 0x01:
                            Speed = 3;
                            break;
                        case 0x0E:
                            Speed = 1;
                            break;
                    }
                    break;
            }

            // Decodes the raw direction into GK41Lite_Direction. For the shared Radar and
            // Whirlpool indices, this value also records which code was active. Code 0x05 yields 4
            // or 3. For raw 0x03 and 0xFD, code 0x06 gives 0 or 1 while 0x07 gives 2 or 3, so a
            // single value from 0 to 3 covers both codes.
            switch (Device_GK41Lite.CurrentStyle)
            {
                case 0x03:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x00:
                            GK41Lite_Direction = 0;
                            break;
                        case 0x04:
                            GK41Lite_Direction = 1;
                            break;
                        case 0x02:
                            GK41Lite_Direction = 2;
                            break;
                        case 0x06:
                            GK41Lite_Direction = 3;
                            break;
                    }
                    break;
                case 0x04:
                    // Code 0x04 copies the raw direction unchanged, with no range check; codes
                    // 0x08 and 0x09 do the same below.
                    GK41Lite_Direction = Device_GK41Lite.CurrentDirection;
                    break;
                case 0x05:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x00:
                            GK41Lite_Direction = 4;
                            break;
                        case 0x01:
                            GK41Lite_Direction = 3;
                            break;
                    }
                    break;
                case 0x06:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x03:
                            GK41Lite_Direction = 0;
                            break;
                        case 0xFD:
                            GK41Lite_Direction = 1;
                            break;
                    }
                    break;
                case 0x07:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x03:
                            GK41Lite_Direction = 2;
                            break;
                        case 0xFD:
                            GK41Lite_Direction = 3;
                            break;
                    }
                    break;
                case 0x08:
                case 0x09:
                    GK41Lite_Direction = Device_GK41Lite.CurrentDirection;
                    break;
                case 0x0A:
                    // Code 0x0A swaps the values: raw 0 becomes 1 and raw 1 becomes 0.
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x00:
                            GK41Lite_Direction = 1;
                            break;
                        case 0x01:
                            GK41Lite_Direction = 0;
                            break;
                    }
                    break;
            }

            // Reads the color mode for the current style into CurrentRGBColor, which the rainbow
            // check uses next.
            Device_GK41Lite.GetRGBColor(Device_GK41Lite.CurrentStyle);
            // Only styles 0x02 to 0x05, 0x08 and 0x09 can be in rainbow mode, and for them a
            // CurrentRGBColor of 0 means rainbow. Every other style forces RainbowMode off.
            if (Device_GK41Lite.CurrentStyle == 0x02 || Device_GK41Lite.CurrentStyle == 0x03 || Device_GK41Lite.CurrentStyle == 0x04 || Device_GK41Lite.CurrentStyle == 0x05 || Device_GK41Lite.CurrentStyle == 0x08 || Device_GK41Lite.CurrentStyle == 0x09)
            {
                RainbowMode = Device_GK41Lite.CurrentRGBColor == 0x00;
            }
            else
            {
                RainbowMode = false;
            }

            // 彩蛋場合人工調整為紅色
            if (RainbowMode == true)
            {
                r = 255;
                g = 0;
                b = 0;
            }

            if (Device_GK41Lite.CurrentStyle == 0x0B)
            {
                // Customize (0x0B) reads its own data with GetCustomize. The single RGB value
                // stored for the part is then set to red instead of the color read from the
                // device.
                Device_GK41Lite.GetCustomize();

                r = 255;
                g = 0;
                b = 0;
            }


            // Loading
            if (i > -1 && MainData.List_PartItem[i].LEDEffect == true)
            {
                // The write-back runs only when a part item was found and has LEDEffect set. A
                // style index past the end of the part's style list falls back to 0; the index is
                // only compared against the upper bound.
                if (style < MainData.List_PartItem[i].Style.Count)
                {
                    MainData.List_PartItem[i].StyleSelectIndex = style;
                }
                else
                {
                    MainData.List_PartItem[i].StyleSelectIndex = 0;
                }

                // 設定 RGB
                MainData.List_PartItem[i].RGBValue[0] = r;
                MainData.List_PartItem[i].RGBValue[1] = g;
                MainData.List_PartItem[i].RGBValue[2] = b;
                
                // 設定 亮度
                if (Brightness < 1)
                {
                    Brightness = 1;
                }
                // Brightness[0] is used as the upper limit and Brightness[1] receives the level.
                // For example, a raw 255 gives level 5, which is cut to 3 when Brightness[0] is 3.
                if (Brightness > MainData.List_PartItem[i].Brightness[0])
                {
                    Brightness = (byte)MainData.List_PartItem[i].Brightness[0];
                }
                MainData.List_PartItem[i].Brightness[1] = Brightness;

                // 設定 速度
                if (Speed < 1)
                {
                    Speed = 1;
                }
                // Speed[0] is likewise the upper limit, and Speed[1] receives the clamped level.
                if (Speed > MainData.List_PartItem[i].Speed[0])
                {
                    Speed = (byte)MainData.List_PartItem[i].Speed[0];
                }
                MainData.List_PartItem[i].Speed[1] = Speed;

                // 設定 RGB 模式
                MainData.List_PartItem[i].RGBMode = RainbowMode;
            }
        }
        #endregion

        // GK41 Lite
        #region public static void GK41Lite_LoadDataFromProfile2(int style, string main_device)
        public static void GK41Lite_LoadDataFromProfile2(int style, string main_device)
        {
            // Same defaults as the first loader. Here the style argument is the UI index the
            // caller has already chosen, and it is replaced only when brightness reads as 0.
            byte r = 255, g = 0, b = 0, Speed = 3, Brightness = 1;
            bool RainbowMode = false;

            // A result of -1 again skips only the write-back at the end.
            int i = MainData.List_PartItem.FindIndex(x => x.MainDevice == main_device);

            Device_GK41Lite.Init();

            // The device style code comes from the part and style selected in the main window
            // (CurrentPartIndex, CurrentStyleIndex), not from index i or the style argument. That
            // selection must therefore be set before this call.
            EnumStyle eStyle = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[MainData.main_window.CurrentStyleIndex];

            // Converts the selected EnumStyle into the device style code, reversing the first
            // loader's style table. An EnumStyle value not listed here leaves CurrentStyle as it
            // was after Init.
            switch (eStyle)
            {
                case EnumStyle.Off:
                    Device_GK41Lite.CurrentStyle = 0x0C;
                    break;
                case EnumStyle.Overlap:
                    Device_GK41Lite.CurrentStyle = 0x00;
                    break;
                case EnumStyle.NoAnimation:
                    Device_GK41Lite.CurrentStyle = 0x01;
                    break;
                case EnumStyle.Breath:
                    Device_GK41Lite.CurrentStyle = 0x02;
                    break;
                case EnumStyle.Wave:
                    Device_GK41Lite.CurrentStyle = 0x03;
                    break;
                case EnumStyle.Radar:
                    // Radar has two device codes. GetStyle reads the code the device is using now,
                    // so 0x05 is kept when active and anything else becomes 0x04.
                    Device_GK41Lite.GetStyle();
                    if (Device_GK41Lite.CurrentStyle != 0x04 && Device_GK41Lite.CurrentStyle != 0x05)
                    {
                        Device_GK41Lite.CurrentStyle = 0x04;
                    }
                    break;
                case EnumStyle.Whirlpool:
                    // Whirlpool works the same way: 0x07 is kept when active, otherwise 0x06 is
                    // used.
                    Device_GK41Lite.GetStyle();
                    if (Device_GK41Lite.CurrentStyle != 0x06 && Device_GK41Lite.CurrentStyle != 0x07)
                    {
                        Device_GK41Lite.CurrentStyle = 0x06;
                    }
                    break;
                case EnumStyle.Horizon:
                    Device_GK41Lite.CurrentStyle = 0x08;
                    break;
                case EnumStyle.Ripple:
                    Device_GK41Lite.CurrentStyle = 0x09;
                    break;
                case EnumStyle.Reactive:
                    Device_GK41Lite.CurrentStyle = 0x0A;
                    break;
                case EnumStyle.Customize:
                    Device_GK41Lite.CurrentStyle = 0x0B;
                    break;
            }

            // Both reads take the chosen style code, and every Current* field below is read after
            // them. The first loader instead reads after GetStyle, which reports the style the
            // device is currently running.
            Device_GK41Lite.GetLEDData(Device_GK41Lite.CurrentStyle);
            Device_GK41Lite.GetRGBColor(Device_GK41Lite.CurrentStyle);

            // 獲取當前顏色
            r = Device_GK41Lite.CurrentR;
            g = Device_GK41Lite.CurrentG;
            b = Device_GK41Lite.CurrentB;

            // 獲取當前亮度 ( 30 / 51 = 0.58 ~ 0 )
            Brightness = (byte)(Device_GK41Lite.CurrentBrightness / 0x33);
            if (Brightness == 0)
            {
                // Lights off: the UI index becomes the position of "Off" in the selected part's
                // StyleText. FindIndex returns -1 when that list has no "Off" entry.
                style = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleText.FindIndex(x => x == "Off");
                Brightness = 1;
            }

            // Same speed and fade-out tables as the first loader, with the same fallbacks: Speed
            // stays 3 and GK41Lite_Fadeout keeps its previous value on unmatched raw values.
            switch (Device_GK41Lite.CurrentStyle)
            {
                case 0x02:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x03:
                            Speed = 1;
                            break;
                        case 0x05:
                            Speed = 2;
                            break;
                        case 0x08:
                            Speed = 3;
                            break;
                    }
                    break;
                case 0x03:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x02:
                            Speed = 1;
                            break;
                        case 0x03:
                            Speed = 2;
                            break;
                        case 0x06:
                            Speed = 3;
                            break;
                    }
                    break;
                case 0x04:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x1E:
                            Speed = 2;
                            break;
                        case 0x0F:
                            Speed = 3;
                            break;
                        case 0x28:
                            Speed = 1;
                            break;
                    }

                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x1E:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x14:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x28:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x05:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x0A:
                            Speed = 2;
                            break;
                        case 0x05:
                            Speed = 3;
                            break;
                        case 0x14:
                            Speed = 1;
                            break;
                    }

                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x0A:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x05:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x0F:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x06:
                case 0x07:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x03:
                            Speed = 2;
                            break;
                        case 0x01:
                            Speed = 3;
                            break;
                        case 0x06:
                            Speed = 1;
                            break;
                    }
                    break;
                case 0x08:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x09:
                            Speed = 2;
                            break;
                        case 0x0F:
                            Speed = 1;
                            break;
                        case 0x03:
                            Speed = 3;
                            break;
                    }

                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x0A:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x05:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x0F:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x09:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x05:
                            Speed = 1;
                            break;
                        case 0x03:
                            Speed = 2;
                            break;
                        case 0x01:
                            Speed = 3;
                            break;
                    }

                    switch (Device_GK41Lite.CurrentFadeOutSpeed)
                    {
                        case 0x32:
                            GK41Lite_Fadeout = 1;
                            break;
                        case 0x19:
                            GK41Lite_Fadeout = 2;
                            break;
                        case 0x4B:
                            GK41Lite_Fadeout = 0;
                            break;
                    }
                    break;
                case 0x0A:
                    switch (Device_GK41Lite.CurrentSpeed)
                    {
                        case 0x07:
                            Speed = 2;
                            break;
                        case 0x01:
                            Speed = 3;
                            break;
                        case 0x0E:
                            Speed = 1;
                            break;
                    }
                    break;
            }

            // Same direction table as the first loader: the shared Radar and Whirlpool indices are
            // told apart through values 0 to 4.
            switch (Device_GK41Lite.CurrentStyle)
            {
                case 0x03:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x00:
                            GK41Lite_Direction = 0;
                            break;
                        case 0x04:
                            GK41Lite_Direction = 1;
                            break;
                        case 0x02:
                            GK41Lite_Direction = 2;
                            break;
                        case 0x06:
                            GK41Lite_Direction = 3;
                            break;
                    }
                    break;
                case 0x04:
                    GK41Lite_Direction = Device_GK41Lite.CurrentDirection;
                    break;
                case 0x05:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x00:
                            GK41Lite_Direction = 4;
                            break;
                        case 0x01:
                            GK41Lite_Direction = 3;
                            break;
                    }
                    break;
                case 0x06:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x03:
                            GK41Lite_Direction = 0;
                            break;
                        case 0xFD:
                            GK41Lite_Direction = 1;
                            break;
                    }
                    break;
                case 0x07:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x03:
                            GK41Lite_Direction = 2;
                            break;
                        case 0xFD:
                            GK41Lite_Direction = 3;
                            break;
                    }
                    break;
                case 0x08:
                case 0x09:
                    GK41Lite_Direction = Device_GK41Lite.CurrentDirection;
                    break;
                case 0x0A:
                    switch (Device_GK41Lite.CurrentDirection)
                    {
                        case 0x00:
                            GK41Lite_Direction = 1;
                            break;
                        case 0x01:
                            GK41Lite_Direction = 0;
                            break;
                    }
                    break;
            }

            // Rainbow detection reuses the CurrentRGBColor that GetRGBColor read earlier for the
            // chosen style code.
            if (Device_GK41Lite.CurrentStyle == 0x02 || Device_GK41Lite.CurrentStyle == 0x03 || Device_GK41Lite.CurrentStyle == 0x04 || Device_GK41Lite.CurrentStyle == 0x05 || Device_GK41Lite.CurrentStyle == 0x08 || Device_GK41Lite.CurrentStyle == 0x09)
            {
                RainbowMode = Device_GK41Lite.CurrentRGBColor == 0x00;
            }
            else
            {
                RainbowMode = false;
            }

            // 彩蛋場合人工調整為紅色
            if (RainbowMode == true)
            {
                r = 255;
                g = 0;
                b = 0;
            }

            if (Device_GK41Lite.CurrentStyle == 0x0B)
            {
                // As in the first loader, Customize reads its own data and stores red as the
                // part's single color.
                Device_GK41Lite.GetCustomize();

                r = 255;
                g = 0;
                b = 0;
            }


            // Loading
            if (i > -1 && MainData.List_PartItem[i].LEDEffect == true)
            {
                // The write-back goes to index i, found from main_device, even though the style
                // code came from the main window's current part. The style index is still only
                // checked against the upper bound.
                if (style < MainData.List_PartItem[i].Style.Count)
                {
                    MainData.List_PartItem[i].StyleSelectIndex = style;
                }
                else
                {
                    MainData.List_PartItem[i].StyleSelectIndex = 0;
                }

                // 設定 RGB
                MainData.List_PartItem[i].RGBValue[0] = r;
                MainData.List_PartItem[i].RGBValue[1] = g;
                MainData.List_PartItem[i].RGBValue[2] = b;

                // 設定 亮度
                if (Brightness < 1)
                {
                    Brightness = 1;
                }
                // Brightness is clamped to the range from 1 to Brightness[0] before it is stored
                // in Brightness[1].
                if (Brightness > MainData.List_PartItem[i].Brightness[0])
                {
                    Brightness = (byte)MainData.List_PartItem[i].Brightness[0];
                }
                MainData.List_PartItem[i].Brightness[1] = Brightness;

                // 設定 速度
                if (Speed < 1)
                {
                    Speed = 1;
                }
                // Speed is clamped to the range from 1 to Speed[0] before it is stored in
                // Speed[1].
                if (Speed > MainData.List_PartItem[i].Speed[0])
                {
                    Speed = (byte)MainData.List_PartItem[i].Speed[0];
                }
                MainData.List_PartItem[i].Speed[1] = Speed;

                // 設定 RGB 模式
                MainData.List_PartItem[i].RGBMode = RainbowMode;
            }
        }
        #endregion
    }
}
