/*
 * Reads the current lighting setup of three devices (GM51, GM51W and VERSA300Elite) from shared
 * device objects and copies it into the matching entry of MainData.List_PartItem. Each loader
 * calls Init on its static device object and fetches one style's data with GetStyle. Per-style
 * lookup tables turn the raw speed and brightness bytes into small level numbers; fade-out and
 * direction go into this class's static fields. The levels are clamped to the entry's limits
 * before they are written. The parameterless loaders ask the device which style is active, turn
 * its code into a UI index and end with MainData.SaveData(true), while the loaders that take a
 * style index map the other way and do not save.
 */
using System;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// One shared instance per device model, reused by every loader in this class. Each loader
        /// reads Color_R, Speed, Brightness and the other properties from this same object right
        /// after its own Init and GetStyle calls.
        /// </summary>
        public static Class_GM51 Device_GM51 = new Class_GM51();
        public static Class_GM51W Device_GM51W = new Class_GM51W();
        public static Class_VERSA300Elite Device_VERSA300Elite = new Class_VERSA300Elite();

        /// <summary>
        /// Fade-out level decoded only in the Music style (0x1E → 1, 0x14 → 2, 0x0A → 3). It keeps
        /// its earlier value across calls when the style is not Music or the raw byte matches none
        /// of these.
        /// </summary>
        public static int GM51_Fadeout;
        /// <summary>
        /// Raw Direction byte copied from Device_GM51 on every GM51_LoadDataFromProfile2 call,
        /// whatever the style, with no translation to a level.
        /// </summary>
        public static int GM51_Direction;

        /// <summary>
        /// Fade-out level for the GM51W, written by both GM51W loaders with the same 0x1E/0x14/0x0A
        /// → 1/2/3 table. It is otherwise left unchanged.
        /// </summary>
        public static int GM51W_Fadeout;
        /// <summary>
        /// Raw Direction byte of the GM51W, overwritten on each completed GM51W load.
        /// </summary>
        public static int GM51W_Direction;

        /// <summary>
        /// Fade-out level for the VERSA300Elite, set only when the active style is Music and the
        /// raw byte is one of the three known values.
        /// </summary>
        public static int VERSA300Elite_Fadeout;
        /// <summary>
        /// Raw Direction byte of the VERSA300Elite, copied on each completed
        /// VERSA300Elite_LoadDataFromProfile call.
        /// </summary>
        public static int VERSA300Elite_Direction;

        /////////////////////////////////////////////
        /// GM51
        /////////////////////////////////////////////
        #region "GM51 Function"

        public static void GM51_LoadDataFromProfile2(int style)
        {
            // The colour defaults are always replaced by the Color_R/G/B read below. The speed
            // default of 3 and brightness default of 1 survive for style 0 and for any raw byte a
            // table does not list.
            byte _R = 0xFF;
            byte _G = 0x00;
            byte _B = 0x00;
            byte _Speed = 0x03;
            byte _Brightness = 0x01;
            bool rgb = false;

            // USB hardware ID string compared with MainDevice to find this device's entry in
            // MainData.List_PartItem. The comparison is an exact string match.
            string device = "VID_0DB0&PID_0D51";

            // Init runs before GetStyle here; the colour and level properties are read from the
            // device object after that GetStyle call.
            Device_GM51.Init();

            // Turns the UI style index into the device style code and requests that style's data:
            // 0→0xFE, 1→0x00, 2→0x04, 3→0x01, 4→0x05, 5→0x06, 6→0x02, 7→0x03. This is the inverse
            // of the table in GM51W_LoadDataFromProfile. An index outside 0..7 requests nothing,
            // so the values read below are whatever the device object already holds.
            switch (style)
            {
                case 0:
                    Device_GM51.GetStyle(0xFE);
                    break;
                case 1:
                    Device_GM51.GetStyle(0x00);
                    break;
                case 2:
                    Device_GM51.GetStyle(0x04);
                    break;
                case 3:
                    Device_GM51.GetStyle(0x01);
                    break;
                case 4:
                    Device_GM51.GetStyle(0x05);
                    break;
                case 5:
                    Device_GM51.GetStyle(0x06);
                    break;
                case 6:
                    Device_GM51.GetStyle(0x02);
                    break;
                case 7:
                    Device_GM51.GetStyle(0x03);
                    break;
            }           

            // Colour is taken for every style, including style 0 and indexes with no GetStyle
            // call.
            _R = Device_GM51.Color_R;
            _G = Device_GM51.Color_G;
            _B = Device_GM51.Color_B;

            // rgb is set true only in the Music and Wave branches; every other style stores
            // RGBMode false.
            rgb = false;

            // Each branch decodes its style's raw bytes: speed becomes 1..3 and brightness 1..5,
            // with brightness 0 meaning an unknown byte. Style 0 has no branch, so it keeps speed
            // 3 and brightness 1. Within each single series of raw speed bytes, a smaller byte
            // gives a higher level.
            switch (style)
            {
                case 1: // Pulsing
                    // Pulsing decodes brightness only, in steps of 0x33 from 0x33 → 1 up to 0xFF →
                    // 5. Speed stays at its default of 3.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 2: // Colorful
                    // Two raw bytes map to each Colorful speed level, e.g. 0x78 and 0x6F both give
                    // 1. Any other byte leaves speed at 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x6F: case 0x78: { _Speed = 1; } break;
                        case 0x67: case 0x70: { _Speed = 2; } break;
                        case 0x63: case 0x68: { _Speed = 3; } break;
                    }
                    // Same 0x33-step brightness scale as Pulsing; anything else, such as 0x40,
                    // decodes to 0 and later forces style 0.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 7: // Music
                    // Music accepts three raw speed bytes per level, e.g. 0x3C, 0x34 or 0x32 give
                    // level 1 and 0x30, 0x28 or 0x24 give level 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x32: case 0x34: case 0x3C: { _Speed = 1; } break;
                        case 0x2A: case 0x2E: case 0x36: { _Speed = 2; } break;
                        case 0x24: case 0x28: case 0x30: { _Speed = 3; } break;
                    }
                    // Music uses the smaller brightness scale 0x1A, 0x33, 0x4C/0x4D, 0x66, 0x80
                    // for levels 1 to 5, not the 0x33-step scale.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Fade-out goes straight into the static GM51_Fadeout, not into a local. It is
                    // not clamped and is not copied into the part item.
                    switch (Device_GM51.FadeOutSpeed)
                    {
                        case 0x14: { GM51_Fadeout = 2; } break;
                        case 0x0A: { GM51_Fadeout = 3; } break;
                        case 0x1E: { GM51_Fadeout = 1; } break;
                    }

                    // Music counts as RGB mode when Color_RGB is 0x01, 0x08 or 0xFF.
                    if (Device_GM51.Color_RGB == 0x01 || Device_GM51.Color_RGB == 0x08 || Device_GM51.Color_RGB == 0xFF) { rgb = true; } else { rgb = false; }

                    break;
                case 4: // RGB
                    // RGB speed: 0x64 → 1, 0x62 → 2, 0x60 → 3, two raw units per level.
                    switch (Device_GM51.Speed)
                    {
                        case 0x64: { _Speed = 1; } break;
                        case 0x62: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                    }
                    // 0x66 and 0x6A both decode to brightness level 4 in this table, as do 0x4C
                    // and 0x4D for level 3.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 6: // Rainbow
                    // Rainbow speed, listed out of order: 0x36 → 1, 0x2D → 2, 0x24 → 3, nine raw
                    // units per level.
                    switch (Device_GM51.Speed)
                    {
                        case 0x2D: { _Speed = 2; } break;
                        case 0x24: { _Speed = 3; } break;
                        case 0x36: { _Speed = 1; } break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 3: // Breathing
                    // Breathing speed: 0x66 → 1, 0x63 → 2, 0x60 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x63: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                        case 0x66: { _Speed = 1; } break;
                    }
                    // Breathing shares the 0x1A-based brightness table of the RGB style.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 5: // Wave
                    // Wave speed: 0x65 → 1, 0x63 → 2, 0x61 → 3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x65: { _Speed = 1; } break;
                        case 0x63: { _Speed = 2; } break;
                        case 0x61: { _Speed = 3; } break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // In Wave, RGB mode is taken from Direction being exactly 0x80. The whole
                    // Direction byte is also stored just below.
                    if (Device_GM51.Direction == 0x80) { rgb = true; } else { rgb = false; }

                    break;
            }

            // Direction is copied for every style, not only Wave, so the static always reflects
            // the last load.
            GM51_Direction = Device_GM51.Direction;

            // An unrecognised brightness byte makes the method fall back to style 0 with
            // brightness 1. For example, Pulsing with raw brightness 0x40 decodes to 0 and is
            // stored as style 0. The colour and decoded speed are still written.
            if (_Brightness == 0) { _Brightness = 1; style = 0; }

            // FindIndex returns -1 when no entry has this MainDevice. All writes below are then
            // skipped, and they are also skipped when the entry's LEDEffect is false.
            int find = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if (find > -1 && MainData.List_PartItem[find].LEDEffect == true)
            {
                // The style index is stored only when it lies inside the entry's Style list.
                // Otherwise the previous selection stays, while colour, speed and brightness are
                // still updated.
                if (style < MainData.List_PartItem[find].Style.Count)
                {
                    MainData.List_PartItem[find].StyleSelectIndex = style;
                }

                // RGBValue holds red, green and blue at indexes 0, 1 and 2.
                MainData.List_PartItem[find].RGBValue[0] = _R;
                MainData.List_PartItem[find].RGBValue[1] = _G;
                MainData.List_PartItem[find].RGBValue[2] = _B;

                // Speed[0] serves as the upper bound and Speed[1] receives the level, so the level
                // is clamped into 1..Speed[0]. Example: decoded 3 with Speed[0] = 2 stores 2.
                // Brightness is clamped the same way against Brightness[0].
                if (_Speed < 1) { _Speed = 1; }
                if (_Speed > MainData.List_PartItem[find].Speed[0]) { _Speed = (byte)MainData.List_PartItem[find].Speed[0]; }
                if (_Brightness < 1) { _Brightness = 1; }
                if (_Brightness > MainData.List_PartItem[find].Brightness[0]) { _Brightness = (byte)MainData.List_PartItem[find].Brightness[0]; }

                MainData.List_PartItem[find].Speed[1] = _Speed;
                MainData.List_PartItem[find].Brightness[1] = _Brightness;

                // RGBMode comes from the Music Color_RGB test or the Wave Direction test, and is
                // false otherwise.
                MainData.List_PartItem[find].RGBMode = rgb;
            }
        }


        #endregion

        /////////////////////////////////////////////
        /// GM51W
        /////////////////////////////////////////////
        #region "GM51W Function"

        public static void GM51W_LoadDataFromProfile()
        {
            /// 右鍵開啟選單過久 遇到滑鼠快捷會關閉 解決暫時關閉此詢問
            if (MainData.main_window.bMouseHotkey_F22_PopWindows == true) { return; }

            // Reached only when the hotkey-popup flag above is clear. The colour defaults are
            // overwritten from the device; the speed 3 and brightness 1 defaults remain for style
            // codes and raw bytes not in the tables.
            byte _R = 0xFF;
            byte _G = 0x00;
            byte _B = 0x00;
            byte _Speed = 0x03;
            byte _Brightness = 0x01;

            // style is the UI index, derived below from the style code the device reports rather
            // than passed in.
            int style = 0;
            bool rgb = false;

            // Hardware ID string matched exactly against MainDevice to locate the GM51W entry.
            string device = "VID_0DB0&PID_0D5B";

            // GetCurrentStyle is called before GetStyle, and Device_GM51W.Style is then passed to
            // GetStyle, so the data read below belongs to the style the device reports as active.
            Device_GM51W.Init();
            Device_GM51W.GetCurrentStyle();
            Device_GM51W.GetStyle(Device_GM51W.Style);
            
            // Device style code to UI index, the inverse of GM51W_LoadDataFromProfile2's table.
            // For example, code 0x01 gives 3 (Breathing) and 0xFE gives 0. Any other code becomes
            // code + 1, e.g. 7 → 8, which has no branch below and keeps speed 3 and brightness 1.
            switch (Device_GM51W.Style)
            {
                case 0: { style = 1; } break;
                case 1: { style = 3; } break;
                case 2: { style = 6; } break;
                case 3: { style = 7; } break;
                case 4: { style = 2; } break;
                case 5: { style = 4; } break;
                case 6: { style = 5; } break;
                case 0xFE: { style = 0; } break;
                default: { style = Device_GM51W.Style + 1; } break;
            }


            // Colour is read for every style, including 0 and unmapped codes.
            _R = Device_GM51W.Color_R;
            _G = Device_GM51W.Color_G;
            _B = Device_GM51W.Color_B;

            rgb = false;

            // Same decoding tables as GM51_LoadDataFromProfile2, applied to Device_GM51W and
            // writing fade-out and direction into the GM51W statics.
            switch (style)
            {
                case 1: // Pulsing
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 2: // Colorful
                    // Colorful speed: two raw bytes per level, any other byte leaves 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x6F: case 0x78: { _Speed = 1; } break;
                        case 0x67: case 0x70: { _Speed = 2; } break;
                        case 0x63: case 0x68: { _Speed = 3; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 7: // Music
                    // Music speed: three raw bytes per level; an unmatched byte keeps the default
                    // 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x32: case 0x34: case 0x3C: { _Speed = 1; } break;
                        case 0x2A: case 0x2E: case 0x36: { _Speed = 2; } break;
                        case 0x24: case 0x28: case 0x30: { _Speed = 3; } break;
                    }
                    // Music brightness uses the 0x1A-based scale, with 0x4C and 0x4D both level 3.
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Fade-out goes only to the static GM51W_Fadeout and keeps its old value on an
                    // unmatched byte.
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x14: { GM51W_Fadeout = 2; } break;
                        case 0x0A: { GM51W_Fadeout = 3; } break;
                        case 0x1E: { GM51W_Fadeout = 1; } break;
                    }

                    // Music RGB mode is on for Color_RGB 0x01, 0x08 or 0xFF.
                    if (Device_GM51W.Color_RGB == 0x01 || Device_GM51W.Color_RGB == 0x08 || Device_GM51W.Color_RGB == 0xFF) { rgb = true; } else { rgb = false; }

                    break;
                case 4: // RGB
                    switch (Device_GM51W.Speed)
                    {
                        case 0x64: { _Speed = 1; } break;
                        case 0x62: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                    }
                    // RGB and Breathing both accept 0x66 or 0x6A as brightness level 4.
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 6: // Rainbow
                    // Rainbow speed runs 0x36 → 1, 0x2D → 2, 0x24 → 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x2D: { _Speed = 2; } break;
                        case 0x24: { _Speed = 3; } break;
                        case 0x36: { _Speed = 1; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 3: // Breathing
                    switch (Device_GM51W.Speed)
                    {
                        case 0x63: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                        case 0x66: { _Speed = 1; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 5: // Wave
                    switch (Device_GM51W.Speed)
                    {
                        case 0x65: { _Speed = 1; } break;
                        case 0x63: { _Speed = 2; } break;
                        case 0x61: { _Speed = 3; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Wave RGB mode depends on Direction being exactly 0x80.
                    if (Device_GM51W.Direction == 0x80) { rgb = true; } else { rgb = false; }

                    break;
            }

            // The raw Direction byte is stored for every style.
            GM51W_Direction = Device_GM51W.Direction;

            // An unknown brightness byte resets the UI style to 0 with brightness 1; colour and
            // speed are still written.
            if (_Brightness == 0) { _Brightness = 1; style = 0; }

            // FindIndex gives -1 when the device has no entry, and the writes below are then
            // skipped.
            int find = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            if (find > -1 && MainData.List_PartItem[find].LEDEffect == true)
            {
                // A style index outside the entry's Style list leaves StyleSelectIndex unchanged.
                if (style < MainData.List_PartItem[find].Style.Count)
                {
                    MainData.List_PartItem[find].StyleSelectIndex = style;
                }

                MainData.List_PartItem[find].RGBValue[0] = _R;
                MainData.List_PartItem[find].RGBValue[1] = _G;
                MainData.List_PartItem[find].RGBValue[2] = _B;

                // Levels are clamped into 1..Speed[0] and 1..Brightness[0] and stored at index 1.
                // Example: brightness 5 with Brightness[0] = 3 stores 3.
                if (_Speed < 1) { _Speed = 1; }
                if (_Speed > MainData.List_PartItem[find].Speed[0]) { _Speed = (byte)MainData.List_PartItem[find].Speed[0]; }
                if (_Brightness < 1) { _Brightness = 1; }
                if (_Brightness > MainData.List_PartItem[find].Brightness[0]) { _Brightness = (byte)MainData.List_PartItem[find].Brightness[0]; }

                MainData.List_PartItem[find].Speed[1] = _Speed;
                MainData.List_PartItem[find].Brightness[1] = _Brightness;

                MainData.List_PartItem[find].RGBMode = rgb;
            }

            // SaveData(true) runs even when no entry matched or LEDEffect was false, so every call
            // that passes the popup check ends with a save. GM51W_LoadDataFromProfile2 has no such
            // call.
            MainData.SaveData(true);
        }

        /// <summary>
        /// Loads the data of one given UI style index from the GM51W into its part item, without
        /// asking which style is active and without calling SaveData. It returns early under the
        /// same popup flag as GM51W_LoadDataFromProfile.
        /// </summary>
        public static void GM51W_LoadDataFromProfile2(int style)
        {
            /// 右鍵開啟選單過久 遇到滑鼠快捷會關閉 解決暫時關閉此詢問
            if (MainData.main_window.bMouseHotkey_F22_PopWindows == true) { return; }

            // The colour defaults are replaced below; the speed and brightness defaults apply to
            // style 0 and to raw bytes not in the tables.
            byte _R = 0xFF;
            byte _G = 0x00;
            byte _B = 0x00;
            byte _Speed = 0x03;
            byte _Brightness = 0x01;
            bool rgb = false;

            // Same hardware ID string as GM51W_LoadDataFromProfile, so both loaders update the
            // same entry.
            string device = "VID_0DB0&PID_0D5B";

            // Init is called before the style request so the properties read afterwards come from
            // this call's GetStyle.
            Device_GM51W.Init();

            // UI index to device code: 0→0xFE, 1→0x00, 2→0x04, 3→0x01, 4→0x05, 5→0x06, 6→0x02,
            // 7→0x03. An index outside 0..7 requests nothing, and the device object's existing
            // values are read instead.
            switch (style)
            {
                case 0:
                    Device_GM51W.GetStyle(0xFE);
                    break;
                case 1:
                    Device_GM51W.GetStyle(0x00);
                    break;
                case 2:
                    Device_GM51W.GetStyle(0x04);
                    break;
                case 3:
                    Device_GM51W.GetStyle(0x01);
                    break;
                case 4:
                    Device_GM51W.GetStyle(0x05);
                    break;
                case 5:
                    Device_GM51W.GetStyle(0x06);
                    break;
                case 6:
                    Device_GM51W.GetStyle(0x02);
                    break;
                case 7:
                    Device_GM51W.GetStyle(0x03);
                    break;
            }

            // Colour is read whatever the index, even when no GetStyle call was made.
            _R = Device_GM51W.Color_R;
            _G = Device_GM51W.Color_G;
            _B = Device_GM51W.Color_B;

            rgb = false;

            // Decoding is keyed on the caller's index, not on any code reported by the device.
            switch (style)
            {
                case 1: // Pulsing
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 2: // Colorful
                    // Colorful speed accepts 0x78/0x6F → 1, 0x70/0x67 → 2, 0x68/0x63 → 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x6F: case 0x78: { _Speed = 1; } break;
                        case 0x67: case 0x70: { _Speed = 2; } break;
                        case 0x63: case 0x68: { _Speed = 3; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 7: // Music
                    // Music speed: three raw bytes per level, e.g. 0x2E → 2.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x32: case 0x34: case 0x3C: { _Speed = 1; } break;
                        case 0x2A: case 0x2E: case 0x36: { _Speed = 2; } break;
                        case 0x24: case 0x28: case 0x30: { _Speed = 3; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Only the Music style updates GM51W_Fadeout, shared with
                    // GM51W_LoadDataFromProfile.
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x14: { GM51W_Fadeout = 2; } break;
                        case 0x0A: { GM51W_Fadeout = 3; } break;
                        case 0x1E: { GM51W_Fadeout = 1; } break;
                    }

                    // Music RGB mode is on for Color_RGB 0x01, 0x08 or 0xFF.
                    if (Device_GM51W.Color_RGB == 0x01 || Device_GM51W.Color_RGB == 0x08 || Device_GM51W.Color_RGB == 0xFF) { rgb = true; } else { rgb = false; }

                    break;
                case 4: // RGB
                    // RGB speed: 0x64 → 1, 0x62 → 2, 0x60 → 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x64: { _Speed = 1; } break;
                        case 0x62: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 6: // Rainbow
                    switch (Device_GM51W.Speed)
                    {
                        case 0x2D: { _Speed = 2; } break;
                        case 0x24: { _Speed = 3; } break;
                        case 0x36: { _Speed = 1; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 3: // Breathing
                    // Breathing speed: 0x66 → 1, 0x63 → 2, 0x60 → 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x63: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                        case 0x66: { _Speed = 1; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 5: // Wave
                    switch (Device_GM51W.Speed)
                    {
                        case 0x65: { _Speed = 1; } break;
                        case 0x63: { _Speed = 2; } break;
                        case 0x61: { _Speed = 3; } break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Wave RGB mode is on only for Direction 0x80.
                    if (Device_GM51W.Direction == 0x80) { rgb = true; } else { rgb = false; }

                    break;
            }

            // Direction is stored after every style branch, overwriting the value from the other
            // GM51W loader.
            GM51W_Direction = Device_GM51W.Direction;

            // An unknown brightness byte turns the requested index into style 0 with brightness 1.
            if (_Brightness == 0) { _Brightness = 1; style = 0; }

            int find = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);

            // Nothing is written when the entry is missing (FindIndex -1) or its LEDEffect is
            // false.
            if (find > -1 && MainData.List_PartItem[find].LEDEffect == true)
            {
                // The index is applied only if it is below the entry's Style count.
                if (style < MainData.List_PartItem[find].Style.Count)
                {
                    MainData.List_PartItem[find].StyleSelectIndex = style;
                }

                MainData.List_PartItem[find].RGBValue[0] = _R;
                MainData.List_PartItem[find].RGBValue[1] = _G;
                MainData.List_PartItem[find].RGBValue[2] = _B;

                // Clamp into 1..Speed[0] and 1..Brightness[0]; the results go into Speed[1] and
                // Brightness[1].
                if (_Speed < 1) { _Speed = 1; }
                if (_Speed > MainData.List_PartItem[find].Speed[0]) { _Speed = (byte)MainData.List_PartItem[find].Speed[0]; }
                if (_Brightness < 1) { _Brightness = 1; }
                if (_Brightness > MainData.List_PartItem[find].Brightness[0]) { _Brightness = (byte)MainData.List_PartItem[find].Brightness[0]; }

                MainData.List_PartItem[find].Speed[1] = _Speed;
                MainData.List_PartItem[find].Brightness[1] = _Brightness;

                // RGBMode is false unless the Music or Wave test set it.
                MainData.List_PartItem[find].RGBMode = rgb;
            }
        }


        #endregion

        /////////////////////////////////////////////
        /// VERSA300Elite
        /////////////////////////////////////////////
        #region "VERSA300Elite Function"

        public static void VERSA300Elite_LoadDataFromProfile()
        {
            /// 右鍵開啟選單過久 遇到滑鼠快捷會關閉 解決暫時關閉此詢問
            if (MainData.main_window.bMouseHotkey_F22_PopWindows == true) { return; }

            // Reached only when the popup flag above is clear. Speed 3 and brightness 1 are the
            // values kept when nothing decodes.
            byte _R = 0xFF;
            byte _G = 0x00;
            byte _B = 0x00;
            byte _Speed = 0x03;
            byte _Brightness = 0x01;

            // The UI index is derived from the device's reported style code below.
            int style = 0;
            bool rgb = false;

            // Same sequence as GM51W_LoadDataFromProfile: Init, GetCurrentStyle, then GetStyle
            // with the reported Style.
            Device_VERSA300Elite.Init();
            Device_VERSA300Elite.GetCurrentStyle();
            Device_VERSA300Elite.GetStyle(Device_VERSA300Elite.Style);

            // Device code to UI index, e.g. 0x05 → 4 (RGB) and 0xFE → 0. An unmapped code becomes
            // code + 1 and falls through every branch below.
            switch (Device_VERSA300Elite.Style)
            {
                case 0: { style = 1; } break;
                case 1: { style = 3; } break;
                case 2: { style = 6; } break;
                case 3: { style = 7; } break;
                case 4: { style = 2; } break;
                case 5: { style = 4; } break;
                case 6: { style = 5; } break;
                case 0xFE: { style = 0; } break;
                default: { style = Device_VERSA300Elite.Style + 1; } break;
            }

            // Colour is taken for every style.
            _R = Device_VERSA300Elite.Color_R;
            _G = Device_VERSA300Elite.Color_G;
            _B = Device_VERSA300Elite.Color_B;

            rgb = false;

            // Same decoding tables as the GM51 loaders, read from Device_VERSA300Elite.
            switch (style)
            {
                case 1: // Pulsing
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 2: // Colorful
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x6F: case 0x78: { _Speed = 1; } break;
                        case 0x67: case 0x70: { _Speed = 2; } break;
                        case 0x63: case 0x68: { _Speed = 3; } break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 7: // Music
                    switch (Device_VERSA300Elite.Speed)
                    {
                        // Music speed: three raw bytes per level; unmatched bytes keep 3.
                        case 0x32: case 0x34: case 0x3C: { _Speed = 1; } break;
                        case 0x2A: case 0x2E: case 0x36: { _Speed = 2; } break;
                        case 0x24: case 0x28: case 0x30: { _Speed = 3; } break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        // Music brightness: 0x1A → 1 up to 0x80 → 5, with 0x4C and 0x4D both level
                        // 3.
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Fade-out is written only to the static VERSA300Elite_Fadeout and keeps its
                    // old value on an unknown byte.
                    switch (Device_VERSA300Elite.FadeOutSpeed)
                    {
                        case 0x14: { VERSA300Elite_Fadeout = 2; } break;
                        case 0x0A: { VERSA300Elite_Fadeout = 3; } break;
                        case 0x1E: { VERSA300Elite_Fadeout = 1; } break;
                    }

                    // Music RGB mode is on for Color_RGB 0x01, 0x08 or 0xFF.
                    if (Device_VERSA300Elite.Color_RGB == 0x01 || Device_VERSA300Elite.Color_RGB == 0x08 || Device_VERSA300Elite.Color_RGB == 0xFF) { rgb = true; } else { rgb = false; }

                    break;
                case 4: // RGB
                    switch (Device_VERSA300Elite.Speed)
                    {
                        // RGB speed: two raw units per level, 0x64 down to 0x60.
                        case 0x64: { _Speed = 1; } break;
                        case 0x62: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 6: // Rainbow
                    switch (Device_VERSA300Elite.Speed)
                    {
                        // Rainbow speed: 0x36 → 1, 0x2D → 2, 0x24 → 3.
                        case 0x2D: { _Speed = 2; } break;
                        case 0x24: { _Speed = 3; } break;
                        case 0x36: { _Speed = 1; } break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 3: // Breathing
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x63: { _Speed = 2; } break;
                        case 0x60: { _Speed = 3; } break;
                        case 0x66: { _Speed = 1; } break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x1A: { _Brightness = 1; } break;
                        case 0x33: { _Brightness = 2; } break;
                        case 0x4C: case 0x4D: { _Brightness = 3; } break;
                        case 0x66: case 0x6A: { _Brightness = 4; } break;
                        case 0x80: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }
                    break;
                case 5: // Wave
                    switch (Device_VERSA300Elite.Speed)
                    {
                        case 0x65: { _Speed = 1; } break;
                        case 0x63: { _Speed = 2; } break;
                        case 0x61: { _Speed = 3; } break;
                    }
                    switch (Device_VERSA300Elite.Brightness)
                    {
                        case 0x33: { _Brightness = 1; } break;
                        case 0x66: { _Brightness = 2; } break;
                        case 0x99: { _Brightness = 3; } break;
                        case 0xCC: { _Brightness = 4; } break;
                        case 0xFF: { _Brightness = 5; } break;
                        default: { _Brightness = 0; } break;
                    }

                    // Wave RGB mode is on only for Direction exactly 0x80.
                    if (Device_VERSA300Elite.Direction == 0x80) { rgb = true; } else { rgb = false; }

                    break;
            }

            // The raw Direction byte is stored for every style.
            VERSA300Elite_Direction = Device_VERSA300Elite.Direction;

            // An unknown brightness byte gives style 0 with brightness 1, while colour and speed
            // are still written.
            if (_Brightness == 0) { _Brightness = 1; style = 0; }

            // The entry is matched on Class_VERSA300Elite.DeviceID rather than on a literal string
            // as in the GM51 loaders. A miss returns -1 and skips the writes.
            int find = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_VERSA300Elite.DeviceID);

            if (find > -1 && MainData.List_PartItem[find].LEDEffect == true)
            {
                // The style index is applied only when it is inside the entry's Style list.
                if (style < MainData.List_PartItem[find].Style.Count)
                {
                    MainData.List_PartItem[find].StyleSelectIndex = style;
                }

                MainData.List_PartItem[find].RGBValue[0] = _R;
                MainData.List_PartItem[find].RGBValue[1] = _G;
                MainData.List_PartItem[find].RGBValue[2] = _B;

                // Clamp into 1..Speed[0] and 1..Brightness[0] before storing at index 1. Example:
                // speed 3 with Speed[0] = 3 is stored unchanged.
                if (_Speed < 1) { _Speed = 1; }
                if (_Speed > MainData.List_PartItem[find].Speed[0]) { _Speed = (byte)MainData.List_PartItem[find].Speed[0]; }
                if (_Brightness < 1) { _Brightness = 1; }
                if (_Brightness > MainData.List_PartItem[find].Brightness[0]) { _Brightness = (byte)MainData.List_PartItem[find].Brightness[0]; }

                MainData.List_PartItem[find].Speed[1] = _Speed;
                MainData.List_PartItem[find].Brightness[1] = _Brightness;

                MainData.List_PartItem[find].RGBMode = rgb;
            }

            // SaveData(true) runs after every call that passes the popup check, even when no entry
            // was updated.
            MainData.SaveData(true);
        }

        #endregion

    }
}
