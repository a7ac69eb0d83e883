/*
 * Reads the lighting state held by four device helpers (Device_GM51, Device_GM51W,
 * Device_GM20Elite, Device_GK30) and copies it into the matching entry of MainData.List_PartItem.
 * The entry is found by comparing its MainDevice with a fixed hardware ID string. Each loader
 * first initialises or opens its helper and asks it for a style, then turns raw color, speed and
 * brightness codes into small level numbers through lookup switches. Those levels are clamped
 * between 1 and the entry's maxima in Speed[0] and Brightness[0], then written into Speed[1] and
 * Brightness[1]. Direction and fade-out values go into static fields of this class instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonAPI;
using UC_Dynamic;

namespace UC_Dynamic
{
    public static partial class Multimedia
    {

        #region [GM51]

        //1:同上 2:同上 3:彩色漸變 4:眼睛開關 5:慢速呼吸 6:彩色合成 7:顯示器 8:中速呼吸
        public static void GM51_LoadDataFromProfile2(int style)
        {
            // Defaults used when the device reports a code that none of the switches below knows:
            // red, speed level 3 and brightness level 1. Style 0 has no decoding case at all, so
            // it always keeps speed 3 and brightness 1.
            byte CurrentR = 255;
            byte CurrentG = 0;
            byte CurrentB = 0;
            byte CurrentSpeed = 3;
            byte CurrentBrightness = 1;
            bool bRgbMode = false;
            // Hardware ID of the GM51 entry. It must equal the MainDevice string of a
            // List_PartItem entry, or nothing is written back.
            string device = "VID_0DB0&PID_0D51";

            // Init is called on every load, ahead of GetStyle, and the Color_*, Speed, Brightness,
            // FadeOutSpeed and Direction fields are read only after the GetStyle call for the
            // chosen slot.
            Device_GM51.Init();

            // Maps the caller's style index to the slot number passed to GetStyle. The mapping is
            // not in order: style 3 reads slot 1 and style 0 reads slot 254. An index outside 0–7
            // skips GetStyle entirely, so the fields read afterwards hold whatever the helper
            // already had.
            switch (style)
            {
                case 0://顯示器-> 255
                    Device_GM51.GetStyle(254);
                    break;
                case 1://紅色 -> 070037xx
                    Device_GM51.GetStyle(0);
                    break;
                case 2://彩色漸變 -> 070004xx
                    Device_GM51.GetStyle(4);
                    break;
                case 3://慢速呼吸 -> 070001xx
                    Device_GM51.GetStyle(1);
                    break;
                case 4://眼睛開關 -> 070005xx
                    Device_GM51.GetStyle(5);
                    break;
                case 5://中速呼吸 -> 070006xx
                    Device_GM51.GetStyle(6);
                    break;
                case 6://塗鴉-> 070002xx
                    Device_GM51.GetStyle(2);
                    break;
                case 7://汽車-> 070003xx
                    Device_GM51.GetStyle(3);
                    break;
            }

            // The reported color is copied for every style, including styles whose decoding case
            // below never looks at color.
            CurrentR = Device_GM51.Color_R;
            CurrentG = Device_GM51.Color_G;
            CurrentB = Device_GM51.Color_B;
            // RGB mode starts off; only styles 7 and 5 can switch it on.
            bRgbMode = false;

            // Second pass over the same style index, in which each style decodes its own raw
            // encodings. The speed switches have no default, but every brightness switch maps an
            // unlisted code to 0, and a 0 later marks the whole read as unusable.
            switch (style)
            {
                // Style 1 decodes only brightness, so its speed stays at the default 3. This table
                // steps by 0x33 (51): 0x33→1, 0x66→2, 0x99→3, 0xCC→4, 0xFF→5.
                case 1://紅色
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 2://彩色漸變 
                    // An unknown raw speed keeps level 3 rather than invalidating the read. Here a
                    // larger code means a lower level: 0x6F→1, 0x67→2, 0x63→3.
                    switch (Device_GM51.Speed)
                    {
                        case 0x67:
                            CurrentSpeed = 2;
                            break;
                        case 0x63:
                            CurrentSpeed = 3;
                            break;
                        case 0x6F:
                            CurrentSpeed = 1;
                            break;
                    }
                    // Brightness for style 2 uses the same 0x33-step scale. For example, raw 0x99
                    // gives level 3.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                // Style 7 decodes four things: speed, brightness, the fade-out level and RGB mode.
                case 7://顯示器
                    switch (Device_GM51.Speed)
                    {
                        // Three raw codes share each speed level, so both 0x34 and 0x3C give level
                        // 1 and 0x28 gives level 3.
                        case 0x32:
                        case 0x34:
                        case 0x3C:
                            CurrentSpeed = 1;
                            break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36:
                            CurrentSpeed = 2;
                            break;
                        case 0x24:
                        case 0x28:
                        case 0x30:
                            CurrentSpeed = 3;
                            break;
                    }
                    // This brightness table runs at about half the 0x33 scale: 0x1A, 0x33, 0x4C or
                    // 0x4D, 0x66 and 0x80 give levels 1–5. Level 3 accepts both 0x4C and 0x4D,
                    // which are 153/2 rounded down and up.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    // The fade-out level goes into the static GM51_Fadeout, not into the part
                    // entry, and it is written even if no entry matches later. An unlisted code
                    // leaves GM51_Fadeout at its previous value. Codes 0x1E, 0x14 and 0x0A give
                    // levels 1, 2 and 3.
                    switch (Device_GM51.FadeOutSpeed)
                    {
                        case 0x14:
                            GM51_Fadeout = 2;
                            break;
                        case 0x0A:
                            GM51_Fadeout = 3;
                            break;
                        case 0x1E:
                            GM51_Fadeout = 1;
                            break;
                    }
                    // Color codes 1, 8 and 255 count as RGB mode; any other code turns it off.
                    if ((Device_GM51.Color_RGB == 1) || (Device_GM51.Color_RGB == 8) || (Device_GM51.Color_RGB == 255))
                    {
                        bRgbMode = true;
                    }
                    else
                    {
                        bRgbMode = false;
                    }
                    break;
                // Style 4 uses descending speed codes (0x64→1, 0x62→2, 0x60→3) and the half-scale
                // brightness table.
                case 4://慢速呼吸 
                    switch (Device_GM51.Speed)
                    {
                        case 0x64:
                            CurrentSpeed = 1;
                            break;
                        case 0x62:
                            CurrentSpeed = 2;
                            break;
                        case 0x60:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                // Style 6 takes its speed level from FadeOutSpeed rather than Speed: 0x40→1,
                // 0x20→2, 0x10→3.
                case 6://中速呼吸
                    switch (Device_GM51.FadeOutSpeed)
                    {
                        case 0x20:
                            CurrentSpeed = 2;
                            break;
                        case 0x10:
                            CurrentSpeed = 3;
                            break;
                        case 0x40:
                            CurrentSpeed = 1;
                            break;
                    }
                    // Style 6 uses the full 0x33-step brightness scale.
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                // Style 3 maps speed 0x37→1, 0x30→2, 0x29→3 and uses the half-scale brightness
                // table.
                case 3://汽車
                    switch (Device_GM51.Speed)
                    {
                        case 0x30:
                            CurrentSpeed = 2;
                            break;
                        case 0x29:
                            CurrentSpeed = 3;
                            break;
                        case 0x37:
                            CurrentSpeed = 1;
                            break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                // Style 5 also derives speed from FadeOutSpeed, but here the codes rise with the
                // level: 0x04→1, 0x08→2, 0x10→3.
                case 5://眼睛開關
                    switch (Device_GM51.FadeOutSpeed)
                    {
                        case 0x04:
                            CurrentSpeed = 1;
                            break;
                        case 0x08:
                            CurrentSpeed = 2;
                            break;
                        case 0x10:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    // Style 5 is the second style that can switch RGB mode on, using the same
                    // three codes.
                    if ((Device_GM51.Color_RGB == 1) || (Device_GM51.Color_RGB == 8) || (Device_GM51.Color_RGB == 255))
                    {
                        bRgbMode = true;
                    }
                    else
                    {
                        bRgbMode = false;
                    }
                    break;
            }

            // Direction is stored before any validity check, so it changes even when the read is
            // rejected or no part entry exists.
            GM51_Direction = Device_GM51.Direction;
            // Brightness 0 means the raw brightness matched no table entry, so the read falls back
            // to brightness 1 and style 0. For example, style 2 with raw brightness 0x40 ends up
            // as style 0 at brightness 1. The color and speed are still written.
            if (CurrentBrightness == 0)
            {
                CurrentBrightness = 1;
                style = 0;
            }
            // FindIndex returns -1 when no entry has this MainDevice, and then nothing below is
            // written.
            int res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (res > -1)
            {
                // Entries with LEDEffect off are left untouched, although the device was still
                // read and the static direction and fade-out fields have already changed.
                if (MainData.List_PartItem[res].LEDEffect == true)
                {
                    // The style is selected only if the entry's style list is long enough;
                    // otherwise the previous selection stays. For example, style 7 with a
                    // five-item Style list keeps the old index.
                    if (style < MainData.List_PartItem[res].Style.Count)
                    {
                        MainData.List_PartItem[res].StyleSelectIndex = style;
                    }

                    // RGBValue takes the reported color as it is, without any clamping.
                    MainData.List_PartItem[res].RGBValue[0] = CurrentR;
                    MainData.List_PartItem[res].RGBValue[1] = CurrentG;
                    MainData.List_PartItem[res].RGBValue[2] = CurrentB;
                    // Clamps the speed level into 1..Speed[0], where Speed[0] holds the entry's
                    // maximum. With the default 3 and a maximum of 2, the stored level becomes 2.
                    if (CurrentSpeed < 1)
                    {
                        CurrentSpeed = 1;
                    }
                    if (CurrentSpeed > MainData.List_PartItem[res].Speed[0])
                    {
                        CurrentSpeed = (byte)MainData.List_PartItem[res].Speed[0];
                    }
                    // Brightness gets the same clamp against Brightness[0]: a decoded level 5 on
                    // an entry whose maximum is 3 is stored as 3.
                    if (CurrentBrightness < 1)
                    {
                        CurrentBrightness = 1;
                    }
                    if (CurrentBrightness > MainData.List_PartItem[res].Brightness[0])
                    {
                        CurrentBrightness = (byte)MainData.List_PartItem[res].Brightness[0];
                    }
                    // Only index 1 of Speed and Brightness is written; the maxima at index 0 stay
                    // as configured.
                    MainData.List_PartItem[res].Speed[1] = CurrentSpeed;
                    MainData.List_PartItem[res].Brightness[1] = CurrentBrightness;
                    // RGBMode is written for every style, and styles other than 5 and 7 always
                    // store false.
                    MainData.List_PartItem[res].RGBMode = bRgbMode;
                }
            }
        }

        #endregion [GM51]

        #region [GM51W]

        /// <summary>
        /// Reads the style the GM51W is showing right now, decodes it much like the GM51 loader,
        /// and saves MainData afterwards. The style index is not passed in by the caller but
        /// derived from the device's own Style number.
        /// </summary>
        public static void GM51W_LoadDataFromProfile()
        {
            // While the F22 hotkey popup flag is set, the method returns at once: the device is
            // not queried, nothing is stored and nothing is saved.
            if (MainData.main_window.bMouseHotkey_F22_PopWindows == true)
                return;

            //1:同上 2:同上 3:彩色漸變 4:眼睛開關 5:慢速呼吸 6:彩色合成 7:顯示器 8:中速呼吸
            byte CurrentR = 255;
            byte CurrentG = 0;
            byte CurrentB = 0;
            byte CurrentSpeed = 3;
            byte CurrentBrightness = 1;

            // mStyle is the part entry's style index and is set below from the device's slot
            // number.
            int mStyle = 0;
            bool bRgbMode = false;
            string device = "VID_0DB0&PID_0D5B";

            // The calls run in this order: Init, then GetCurrentStyle to learn Device_GM51W.Style,
            // then GetStyle on that same slot, so the fields read below belong to the active
            // style.
            Device_GM51W.Init();
            Device_GM51W.GetCurrentStyle();
            Device_GM51W.GetStyle(Device_GM51W.Style);

            // Translates the device's slot number into this program's style index: for example,
            // slot 1→3, slot 4→2 and slot 254→0. Unlisted slots are shifted up by one, so slot 7
            // gives index 8, which has no decoding case below and keeps the default levels.
            switch (Device_GM51W.Style)
            {
                case 0://顯示器-> 255
                    mStyle = 1;
                    break;
                case 1://紅色 -> 070001XX
                    mStyle = 3;
                    break;
                case 2://汽車-> 070003XX
                    mStyle = 6;
                    break;
                case 3://中速呼吸 -> 070006XX
                    mStyle = 7;
                    break;
                case 4://塗鴉-> 070002XX
                    mStyle = 2;
                    break;
                case 5://彩色漸變 -> 070004XX
                    mStyle = 4;
                    break;
                case 6://眼睛開關 -> 070005XX
                    mStyle = 5;
                    break;
                case 254:
                    mStyle = 0;
                    break;
                default:
                    mStyle = Device_GM51W.Style + 1;
                    break;
            }

            CurrentR = Device_GM51W.Color_R;
            CurrentG = Device_GM51W.Color_G;
            CurrentB = Device_GM51W.Color_B;
            bRgbMode = false;

            // Decoding is keyed by the translated mStyle, not by the raw slot number.
            switch (mStyle)
            {
                // Index 1 decodes brightness only, on the 0x33-step scale; its speed keeps the
                // default 3.
                case 1://顯示器
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }

                    break;
                case 2://彩色漸變 
                    // The GM51W accepts two raw codes per speed level. For example, 0x6F or 0x78
                    // both mean level 1, whereas the GM51 loader knows only 0x6F.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x6F:
                        case 0x78:
                            CurrentSpeed = 1;
                            break;
                        case 0x67:
                        case 0x70:
                            CurrentSpeed = 2;
                            break;
                        case 0x63:
                        case 0x68:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 7://顯示器
                    // The same three-codes-per-level speed table as the GM51 loader.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3C:
                            CurrentSpeed = 1;
                            break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36:
                            CurrentSpeed = 2;
                            break;
                        case 0x24:
                        case 0x28:
                        case 0x30:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    // Updates GM51W_Fadeout, a separate static from the GM51 one; an unknown code
                    // keeps its previous value.
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x14:
                            GM51W_Fadeout = 2;
                            break;
                        case 0x0A:
                            GM51W_Fadeout = 3;
                            break;
                        case 0x1E:
                            GM51W_Fadeout = 1;
                            break;
                    }
                    // As with the GM51, Color_RGB 1, 8 or 255 sets RGB mode.
                    if ((Device_GM51W.Color_RGB == 1) || (Device_GM51W.Color_RGB == 8) || (Device_GM51W.Color_RGB == 255))
                    {
                        bRgbMode = true;
                    }
                    else
                    {
                        bRgbMode = false;
                    }
                    break;
                // Index 4 maps descending speed codes 0x64, 0x62 and 0x60 to levels 1–3.
                case 4://慢速呼吸 
                    switch (Device_GM51W.Speed)
                    {
                        case 0x64:
                            CurrentSpeed = 1;
                            break;
                        case 0x62:
                            CurrentSpeed = 2;
                            break;
                        case 0x60:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                // Index 6 reads speed from FadeOutSpeed, with larger codes meaning lower levels.
                case 6://中速呼吸
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x20:
                            CurrentSpeed = 2;
                            break;
                        case 0x10:
                            CurrentSpeed = 3;
                            break;
                        case 0x40:
                            CurrentSpeed = 1;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 3://汽車
                    // Two raw speed codes per level here: 0x37 or 0x3F→1, 0x30 or 0x3C→2, 0x29 or
                    // 0x33→3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x37:
                        case 0x3F:
                            CurrentSpeed = 1;
                            break;
                        case 0x30:
                        case 0x3C:
                            CurrentSpeed = 2;
                            break;
                        case 0x29:
                        case 0x33:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 5://眼睛開關
                    // Index 5 decodes speed twice, first from FadeOutSpeed and then from Speed. A
                    // recognised Speed code overrides the first result; if Speed matches nothing,
                    // the FadeOutSpeed level stays. For example, FadeOutSpeed 0x08 with Speed 0x79
                    // gives level 3.
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x04:
                            CurrentSpeed = 1;
                            break;
                        case 0x08:
                            CurrentSpeed = 2;
                            break;
                        case 0x10:
                            CurrentSpeed = 3;
                            break;
                    }

                    switch (Device_GM51W.Speed)
                    {
                        case 0x65:
                            CurrentSpeed = 1;
                            break;
                        case 0x6F:
                            CurrentSpeed = 2;
                            break;
                        case 0x79:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    if ((Device_GM51W.Color_RGB == 1) || (Device_GM51W.Color_RGB == 8) || (Device_GM51W.Color_RGB == 255))
                    {
                        bRgbMode = true;
                    }
                    else
                    {
                        bRgbMode = false;
                    }
                    break;
            }

            // Direction is stored unconditionally, ahead of the validity and entry checks.
            GM51W_Direction = Device_GM51W.Direction;
            // An unrecognised brightness resets the read to style 0 with brightness 1.
            if (CurrentBrightness == 0)
            {
                CurrentBrightness = 1;
                mStyle = 0;
            }

            // Looks up the entry by the GM51W hardware ID. A result of -1 skips every write, but
            // SaveData below still runs.
            int res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (res > -1)
            {
                if (MainData.List_PartItem[res].LEDEffect == true)
                {
                    // An index past the end of the entry's style list leaves StyleSelectIndex
                    // unchanged.
                    if (mStyle < MainData.List_PartItem[res].Style.Count)
                    {
                        MainData.List_PartItem[res].StyleSelectIndex = mStyle;
                    }

                    MainData.List_PartItem[res].RGBValue[0] = CurrentR;
                    MainData.List_PartItem[res].RGBValue[1] = CurrentG;
                    MainData.List_PartItem[res].RGBValue[2] = CurrentB;
                    // Clamps speed into 1..Speed[0] before storing it as the current level.
                    if (CurrentSpeed < 1)
                    {
                        CurrentSpeed = 1;
                    }
                    if (CurrentSpeed > MainData.List_PartItem[res].Speed[0])
                    {
                        CurrentSpeed = (byte)MainData.List_PartItem[res].Speed[0];
                    }
                    // Clamps brightness into 1..Brightness[0].
                    if (CurrentBrightness < 1)
                    {
                        CurrentBrightness = 1;
                    }
                    if (CurrentBrightness > MainData.List_PartItem[res].Brightness[0])
                    {
                        CurrentBrightness = (byte)MainData.List_PartItem[res].Brightness[0];
                    }
                    MainData.List_PartItem[res].Speed[1] = CurrentSpeed;
                    MainData.List_PartItem[res].Brightness[1] = CurrentBrightness;
                    MainData.List_PartItem[res].RGBMode = bRgbMode;
                }
            }
            // Saves MainData even when no entry matched or LEDEffect was off. The popup-guard
            // return is the only path that skips this save.
            MainData.SaveData(true);
        }

        /// <summary>
        /// Loads one GM51W style slot chosen by the caller rather than the active one. The
        /// structure matches the GM51 loader above, but this version has the popup guard and the
        /// two-code speed tables, and it does not call SaveData.
        /// </summary>
        public static void GM51W_LoadDataFromProfile2(int style)
        {
            // Same popup guard as above: no device access and no changes while the flag is set.
            if (MainData.main_window.bMouseHotkey_F22_PopWindows == true)
                return;

            byte CurrentR = 255;
            byte CurrentG = 0;
            byte CurrentB = 0;
            byte CurrentSpeed = 3;
            byte CurrentBrightness = 1;
            bool bRgbMode = false;
            string device = "VID_0DB0&PID_0D5B";

            // Init runs before GetStyle. There is no GetCurrentStyle call here because the slot
            // comes from the caller's index.
            Device_GM51W.Init();
            // Maps the caller's index to a slot: 0→254, 1→0, 2→4, 3→1, 4→5, 5→6, 6→2, 7→3. Any
            // other index skips GetStyle, and the fields read afterwards are whatever the helper
            // already held.
            switch (style)
            {
                case 0://顯示器-> 255
                    Device_GM51W.GetStyle(254);
                    break;
                case 1://紅色 -> 070037xx
                    Device_GM51W.GetStyle(0);
                    break;
                case 2://塗鴉 -> 070004xx
                    Device_GM51W.GetStyle(4);
                    break;
                case 3://汽車 -> 070001xx
                    Device_GM51W.GetStyle(1);
                    break;
                case 4://眼睛開關 -> 070005xx
                    Device_GM51W.GetStyle(5);
                    break;
                case 5://彩色漸變 -> 070006xx
                    Device_GM51W.GetStyle(6);
                    break;
                case 6://慢速呼吸-> 070002xx
                    Device_GM51W.GetStyle(2);
                    break;
                case 7://中速呼吸-> 070003xx
                    Device_GM51W.GetStyle(3);
                    break;
            }
            // The color is taken as reported for every style.
            CurrentR = Device_GM51W.Color_R;
            CurrentG = Device_GM51W.Color_G;
            CurrentB = Device_GM51W.Color_B;
            bRgbMode = false;

            // Decodes by the caller's index. Index 0 has no case here and keeps speed 3 and
            // brightness 1.
            switch (style)
            {
                // Index 1 reads brightness only, on the 0x33-step scale.
                case 1://紅色
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 2://彩色漸變 
                    // Two raw codes are accepted per speed level, with larger codes meaning lower
                    // levels: 0x78 gives 1 and 0x68 gives 3.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x6F:
                        case 0x78:
                            CurrentSpeed = 1;
                            break;
                        case 0x67:
                        case 0x70:
                            CurrentSpeed = 2;
                            break;
                        case 0x63:
                        case 0x68:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 7://顯示器
                    // Three codes share each speed level, as in the GM51 table.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3C:
                            CurrentSpeed = 1;
                            break;
                        case 0x2A:
                        case 0x2E:
                        case 0x36:
                            CurrentSpeed = 2;
                            break;
                        case 0x24:
                        case 0x28:
                        case 0x30:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    // The fade-out level goes into GM51W_Fadeout, the same static the
                    // current-style loader writes.
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x14:
                            GM51W_Fadeout = 2;
                            break;
                        case 0x0A:
                            GM51W_Fadeout = 3;
                            break;
                        case 0x1E:
                            GM51W_Fadeout = 1;
                            break;
                    }
                    // Color_RGB 1, 8 or 255 sets RGB mode for index 7.
                    if ((Device_GM51W.Color_RGB == 1) || (Device_GM51W.Color_RGB == 8) || (Device_GM51W.Color_RGB == 255))
                    {
                        bRgbMode = true;
                    }
                    else
                    {
                        bRgbMode = false;
                    }
                    break;
                // Index 4 reads Speed codes 0x64, 0x62 and 0x60 as levels 1, 2 and 3, with
                // half-scale brightness.
                case 4://汽車 
                    switch (Device_GM51W.Speed)
                    {
                        case 0x64:
                            CurrentSpeed = 1;
                            break;
                        case 0x62:
                            CurrentSpeed = 2;
                            break;
                        case 0x60:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 6://彩色漸變
                    // Index 6 takes speed from FadeOutSpeed: 0x40→1, 0x20→2, 0x10→3.
                    switch (Device_GM51W.FadeOutSpeed)
                    {
                        case 0x20:
                            CurrentSpeed = 2;
                            break;
                        case 0x10:
                            CurrentSpeed = 3;
                            break;
                        case 0x40:
                            CurrentSpeed = 1;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 3://顯示器
                    // Index 3 uses the paired raw speed codes, so both 0x30 and 0x3C give level 2.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x37:
                        case 0x3F:
                            CurrentSpeed = 1;
                            break;
                        case 0x30:
                        case 0x3C:
                            CurrentSpeed = 2;
                            break;
                        case 0x29:
                        case 0x33:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x1A:
                            CurrentBrightness = 1;
                            break;
                        case 0x33:
                            CurrentBrightness = 2;
                            break;
                        case 0x4C:
                        case 0x4D:
                            CurrentBrightness = 3;
                            break;
                        case 0x66:
                            CurrentBrightness = 4;
                            break;
                        case 0x80:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    break;
                case 5://眼睛開關
                    // Index 5 decodes speed from Speed only (0x65→1, 0x6F→2, 0x79→3), without the
                    // FadeOutSpeed pass that the current-style loader runs first.
                    switch (Device_GM51W.Speed)
                    {
                        case 0x65:
                            CurrentSpeed = 1;
                            break;
                        case 0x6F:
                            CurrentSpeed = 2;
                            break;
                        case 0x79:
                            CurrentSpeed = 3;
                            break;
                    }
                    switch (Device_GM51W.Brightness)
                    {
                        case 0x33:
                            CurrentBrightness = 1;
                            break;
                        case 0x66:
                            CurrentBrightness = 2;
                            break;
                        case 0x99:
                            CurrentBrightness = 3;
                            break;
                        case 0xCC:
                            CurrentBrightness = 4;
                            break;
                        case 0xFF:
                            CurrentBrightness = 5;
                            break;
                        default:
                            CurrentBrightness = 0;
                            break;
                    }
                    // Index 5 can switch RGB mode on with the same three color codes.
                    if ((Device_GM51W.Color_RGB == 1) || (Device_GM51W.Color_RGB == 8) || (Device_GM51W.Color_RGB == 255))
                    {
                        bRgbMode = true;
                    }
                    else
                    {
                        bRgbMode = false;
                    }
                    break;
            }

            // Direction is recorded before the entry checks.
            GM51W_Direction = Device_GM51W.Direction;
            // An unknown brightness falls back to style 0 with brightness 1.
            if (CurrentBrightness == 0)
            {
                CurrentBrightness = 1;
                style = 0;
            }
            // Looks up the entry by the GM51W ID; no match, or LEDEffect off, leaves the entry
            // untouched. This method never calls SaveData.
            int res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (res > -1)
            {
                if (MainData.List_PartItem[res].LEDEffect == true)
                {
                    if (style < MainData.List_PartItem[res].Style.Count)
                    {
                        MainData.List_PartItem[res].StyleSelectIndex = style;
                    }

                    MainData.List_PartItem[res].RGBValue[0] = CurrentR;
                    MainData.List_PartItem[res].RGBValue[1] = CurrentG;
                    MainData.List_PartItem[res].RGBValue[2] = CurrentB;
                    // Clamps speed into 1..Speed[0].
                    if (CurrentSpeed < 1)
                    {
                        CurrentSpeed = 1;
                    }
                    if (CurrentSpeed > MainData.List_PartItem[res].Speed[0])
                    {
                        CurrentSpeed = (byte)MainData.List_PartItem[res].Speed[0];
                    }
                    // Clamps brightness into 1..Brightness[0].
                    if (CurrentBrightness < 1)
                    {
                        CurrentBrightness = 1;
                    }
                    if (CurrentBrightness > MainData.List_PartItem[res].Brightness[0])
                    {
                        CurrentBrightness = (byte)MainData.List_PartItem[res].Brightness[0];
                    }
                    MainData.List_PartItem[res].Speed[1] = CurrentSpeed;
                    MainData.List_PartItem[res].Brightness[1] = CurrentBrightness;
                    MainData.List_PartItem[res].RGBMode = bRgbMode;
                }
            }
        }

        #endregion [GM51W]

        #region [GM20_Elite]
        /// <summary>
        /// Reads the GM20 Elite's active effect over HID and copies it into its part entry. The
        /// color arrives as an index into a fixed eight-color palette, and speed and brightness
        /// arrive as levels that the code treats as zero-based.
        /// </summary>
        public static void GM20Eilte_LoadDataFromProfile()
        {
            // Defaults for color, speed and brightness; the palette switch and level conversions
            // below overwrite all of them.
            byte CurrentR = 255;
            byte CurrentG = 0;
            byte CurrentB = 0;
            byte CurrentSpeed = 3;
            byte CurrentBrightness = 1;

            int mStyle = 0;
            string device = "VID_0DB0&PID_0D2E";

            // The three calls run in this order, and the Led* fields are read only after
            // ReadLedEffect.
            Device_GM20Elite.HIDDeviceInit();
            Device_GM20Elite.HIDDeviceOpen();
            Device_GM20Elite.ReadLedEffect();

            // Effect number 10 maps to style index 0. Every other effect number is used directly
            // as the style index, so effect 3 selects style 3.
            if (Device_GM20Elite.LedEffect == 10)
            {
                mStyle = 0;
            }
            else
            {
                mStyle = Device_GM20Elite.LedEffect;
            }

            //GM20-Elite選擇自訂顏色，部份跳色問題
            if ((mStyle == 9) && (MainData.main_window.Panel_GM20ELITE != null))   //自訂
            {
                // For style 9, when the GM20 Elite panel exists, the saved custom colors are
                // pushed into it on the UI thread. BeginInvoke only queues the work and its result
                // is discarded, so this method carries on and may return before the panel is
                // updated.
                _ = System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The registry value under LED/GM20ELITE_CustomColors is a comma-separated
                    // list of numbers. An empty value leaves the panel's colors as they are.
                    string strKeys = MainData.GetRegKey("LED", "GM20ELITE_CustomColors");
                    if (strKeys != "")
                    {
                        string[] tmpKeys = strKeys.Split(',');
                        byte[] RegKeys = new byte[24];

                        // Exactly 24 bytes are always built. An entry missing from the list (the
                        // array index runs out) becomes 0, so "255,128" yields 255, 128 and then
                        // 22 zeros, and entries beyond the 24th are ignored.
                        for (int i = 0; i < 24; i++)
                        {
                            try
                            {
                                // Convert.ToByte throws on empty text, non-digits or numbers
                                // outside 0–255, and the catch stores 0 for that position instead.
                                RegKeys[i] = Convert.ToByte(tmpKeys[i]);
                            }
                            catch
                            {
                                RegKeys[i] = 0;
                            }
                        }
                        // Hands the full 24-byte array to the panel.
                        MainData.main_window.Panel_GM20ELITE.SetPickColor(RegKeys);
                    }
                }));
            }
            // LedColor selects one of eight fixed colors: 0 red, 1 orange (255,128,0), 2 yellow, 3
            // green, 4 cyan, 5 blue, 6 purple (255,0,255), 7 white. Any other index falls back to
            // red.
            switch (Device_GM20Elite.LedColor)
            {
                case 0x00://紅色
                    CurrentR = 255;
                    CurrentG = 0;
                    CurrentB = 0;
                    break;
                case 0x01://橙色
                    CurrentR = 255;
                    CurrentG = 128;
                    CurrentB = 0;
                    break;
                case 0x02://黃色
                    CurrentR = 255;
                    CurrentG = 255;
                    CurrentB = 0;
                    break;
                case 0x03://綠色
                    CurrentR = 0;
                    CurrentG = 255;
                    CurrentB = 0;
                    break;
                case 0x04://青色
                    CurrentR = 0;
                    CurrentG = 255;
                    CurrentB = 255;
                    break;
                case 0x05://藍色
                    CurrentR = 0;
                    CurrentG = 0;
                    CurrentB = 255;
                    break;
                case 0x06://紫色
                    CurrentR = 255;
                    CurrentG = 0;
                    CurrentB = 255;
                    break;
                case 0x07://白色
                    CurrentR = 255;
                    CurrentG = 255;
                    CurrentB = 255;
                    break;
                default://紅色
                    CurrentR = 255;
                    CurrentG = 0;
                    CurrentB = 0;
                    break;
            }

            // One is added to turn the device levels into 1-based levels: raw brightness 0 becomes
            // level 1 and raw speed 2 becomes level 3.
            CurrentBrightness = (byte)(Device_GM20Elite.LedBright + 1);
            CurrentSpeed = (byte)(Device_GM20Elite.LedSpeed + 1);
            // Direction goes into the static GM20E_Direction regardless of the entry lookup.
            GM20E_Direction = Device_GM20Elite.LedDirect;

            // Only brightness levels 1–3 are accepted. A larger level, such as raw 3 becoming 4,
            // marks the read as unusable and resets it to brightness 1 and style 0.
            if (CurrentBrightness > 3)
            {
                CurrentBrightness = 1;
                mStyle = 0;
            }

            // Matches the entry by the GM20 Elite hardware ID; with no match, or with LEDEffect
            // off, nothing is written.
            int res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (res > -1)
            {
                if (MainData.List_PartItem[res].LEDEffect == true)
                {
                    // The effect number is used as the style index only when the entry's list has
                    // that many styles.
                    if (mStyle < MainData.List_PartItem[res].Style.Count)
                    {
                        MainData.List_PartItem[res].StyleSelectIndex = mStyle;
                    }

                    MainData.List_PartItem[res].RGBValue[0] = CurrentR;
                    MainData.List_PartItem[res].RGBValue[1] = CurrentG;
                    MainData.List_PartItem[res].RGBValue[2] = CurrentB;
                    // Speed is clamped into 1..Speed[0]. For example, raw speed 4 gives level 5,
                    // which is stored as Speed[0] if that maximum is smaller.
                    if (CurrentSpeed < 1)
                    {
                        CurrentSpeed = 1;
                    }
                    if (CurrentSpeed > MainData.List_PartItem[res].Speed[0])
                    {
                        CurrentSpeed = (byte)MainData.List_PartItem[res].Speed[0];
                    }
                    if (CurrentBrightness < 1)
                    {
                        CurrentBrightness = 1;
                    }
                    // Brightness is at most 3 here but is still clamped against the entry's own
                    // Brightness[0].
                    if (CurrentBrightness > MainData.List_PartItem[res].Brightness[0])
                    {
                        CurrentBrightness = (byte)MainData.List_PartItem[res].Brightness[0];
                    }
                    // RGBMode is not written for this device, so the entry keeps its previous
                    // value.
                    MainData.List_PartItem[res].Speed[1] = CurrentSpeed;
                    MainData.List_PartItem[res].Brightness[1] = CurrentBrightness;
                }
            }
        }
        #endregion [GM20_Elite]

        #region [GK30]
        /// <summary>
        /// Reads the GK30's LED state and copies it into its part entry. Unlike the other loaders,
        /// it opens the device only when no handle is held yet. It also has no fallback for an
        /// invalid read: unknown raw values simply keep their defaults.
        /// </summary>
        public static void GK30_LoadDataFromProfile()
        {
            // Defaults: red, speed 3, brightness 1 and style 0. Any raw value outside the tables
            // below leaves these in place.
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Brightness = 1;
            int Style = 0;

            string device = "VID_0DB0&PID_0B30";

            // Init runs only while the device handle is IntPtr.Zero, so an existing handle is
            // reused across calls.
            if (Device_GK30.device == System.IntPtr.Zero)
                Device_GK30.Init();

            // The Current* fields are read only after GetLEDStyle.
            Device_GK30.GetLEDStyle();
            // The style index is the high nibble of CurrentStyle, because integer division by 0x10
            // drops the low four bits: 0x23 gives style 2 and 0x0F gives style 0.
            Style = Device_GK30.CurrentStyle / 0x10;
            // Five raw brightness values fold into three levels: 0 or 1→1, 2→2, 3 or 4→3. Any
            // other value keeps level 1.
            switch (Device_GK30.CurrentBrightness)
            {
                case 0:
                case 1:
                    Brightness = 1;
                    break;
                case 2:
                    Brightness = 2;
                    break;
                case 3:
                case 4:
                    Brightness = 3;
                    break;
            }
            // Speed folds the same way from 0–4 to levels 1–3; an unknown value keeps level 3.
            switch (Device_GK30.CurrentSpeed)
            {
                case 0:
                case 1:
                    Speed = 1;
                    break;
                case 2:
                    Speed = 2;
                    break;
                case 3:
                case 4:
                    Speed = 3;
                    break;
            }

            // For style 2, the device color index is one higher than the palette index, so it is
            // shifted down first: CurrentColor 3 gives palette 2, green. Any result outside 0–6,
            // in either branch, leaves the default red.
            byte temp;
            if (Style == 2)
                temp = (byte)(Device_GK30.CurrentColor - 1);
            else
                temp = (byte)Device_GK30.CurrentColor;

            // A seven-entry palette: 0 red, 1 yellow, 2 green, 3 cyan, 4 blue, 5 purple, 6 white.
            // There is no orange as in the GM20 Elite table, so the same index can mean a
            // different color on the two devices.
            switch (temp)
            {
                case 0x00:
                    R = 255;
                    G = 0;
                    B = 0;
                    break;
                case 0x01:
                    R = 255;
                    G = 255;
                    B = 0;
                    break;
                case 0x02:
                    R = 0;
                    G = 255;
                    B = 0;
                    break;
                case 0x03:
                    R = 0;
                    G = 255;
                    B = 255;
                    break;
                case 0x04:
                    R = 0;
                    G = 0;
                    B = 255;
                    break;
                case 0x05:
                    R = 255;
                    G = 0;
                    B = 255;
                    break;
                case 0x06:
                    R = 255;
                    G = 255;
                    B = 255;
                    break;
                default:
                    break;
            }

            // Matches the GK30 entry by hardware ID; a missing entry or LEDEffect off skips every
            // write.
            int res = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (res > -1)
            {
                if (MainData.List_PartItem[res].LEDEffect == true)
                {
                    // A style index beyond the entry's list, such as a high nibble of 0xF on a
                    // short list, keeps the previous selection.
                    if (Style < MainData.List_PartItem[res].Style.Count)
                    {
                        MainData.List_PartItem[res].StyleSelectIndex = Style;
                    }

                    MainData.List_PartItem[res].RGBValue[0] = R;
                    MainData.List_PartItem[res].RGBValue[1] = G;
                    MainData.List_PartItem[res].RGBValue[2] = B;
                    // Clamps speed into 1..Speed[0].
                    if (Speed < 1)
                    {
                        Speed = 1;
                    }
                    if (Speed > MainData.List_PartItem[res].Speed[0])
                    {
                        Speed = (byte)MainData.List_PartItem[res].Speed[0];
                    }
                    // Clamps brightness into 1..Brightness[0].
                    if (Brightness < 1)
                    {
                        Brightness = 1;
                    }
                    if (Brightness > MainData.List_PartItem[res].Brightness[0])
                    {
                        Brightness = (byte)MainData.List_PartItem[res].Brightness[0];
                    }
                    // Stores the current levels; RGBMode is left alone for this device too.
                    MainData.List_PartItem[res].Speed[1] = Speed;
                    MainData.List_PartItem[res].Brightness[1] = Brightness;
                }
            }
        }

        /// <summary>
        /// Builds comma-separated text from column 2 of the first six rows of Device_GK30.GK30.
        /// Each value is turned into text by string concatenation, so column values 1 to 6 give
        /// "1,2,3,4,5,6".
        /// </summary>
        public static string GK30_SetCust()
        {
            string mstr;
            mstr = "";
            {
                uint i = 0;
                while (true)
                {
                    // The uint counter covers rows 0 to 5 and stops when it reaches 6.
                    if (i >= 6u) break;
                    mstr = mstr + Device_GK30.GK30[i, 2] + ",";
                    ++i;
                }
            }

            // Removes the trailing comma that the loop leaves after the last value.
            if (mstr.Length > 0)
                mstr = mstr.Remove(mstr.Length - 1, 1);
            return mstr;
        }
        #endregion [GK30]
    }
}
