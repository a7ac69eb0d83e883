/*
 * Reads the current lighting state of a keyboard device, identified by the "VID_0DB0&PID_0B5B"
 * key, and copies it into the matching part item in MainData.List_PartItem, and it also builds a
 * comma-separated custom-colour string for a related keyboard model. Both load methods drive the
 * one shared Device_GK50ELITE object in the same order: Init, read the style and LED data,
 * translate the device's codes into the app's style, speed, brightness and colour values, write
 * them to the part item, then CloseDevice. Fade-out and direction results do not go to the part
 * item; they are left in the static fields GK50E_Fadeout and GK50E_Direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {

        #region Define

        #region Device
        /// <summary>
        /// The one device object shared by both load methods; each call runs Init on it, reads its
        /// Current* fields and ends with CloseDevice.
        /// </summary>
        public static Class_GK50ELITE Device_GK50ELITE = new Class_GK50ELITE();
        #endregion

        #region Rainbow
        #region GK50ELITE
        /// <summary>
        /// App-side fade-out level (0, 1 or 2) that the load methods set for Radar, Ripple,
        /// Raindrop and Snake. It is only written when the device value matches a known case, so
        /// otherwise it keeps the value from an earlier call.
        /// </summary>
        public static int GK50E_Fadeout = 0;
        /// <summary>
        /// App-side direction index that the load methods set for the directional styles. Like
        /// GK50E_Fadeout, it keeps its previous value when the device style or direction matches no
        /// case.
        /// </summary>
        public static int GK50E_Direction = 0;
        #endregion
        #endregion

        #endregion

        #region Method

        #region GK50LP
        /// <summary>
        /// Builds one flat comma-separated string from columns 1 to 4 of each row of the layout
        /// table chosen by Class_GK50LP.Language, with four numbers per key in row order. Column 0
        /// of each row is skipped. For rows (x,1,2,3,4) and (x,5,6,7,8) the result is
        /// "1,2,3,4,5,6,7,8".
        /// </summary>
        public static string GK50LP_SetCust()
        {
            string mode;

            mode = "";
            // US and KR both read the GK50LP_US table, so those two layouts give the same string.
            // A language other than US, KR, EU or JP matches no branch and the method returns an
            // empty string.
            if ((Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US)
                || (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR))
            {
                // The US/KR loop reads exactly 104 rows; each row appends four values and a
                // trailing comma.
                for (uint i = 0; i < 104; i++)
                {
                    mode = mode + Class_GK50LP.GK50LP_US[i, 1].ToString() + "," + Class_GK50LP.GK50LP_US[i, 2].ToString() + "," + Class_GK50LP.GK50LP_US[i, 3].ToString() + "," + Class_GK50LP.GK50LP_US[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
            {
                // The EU loop reads 105 rows from GK50LP_EU.
                for (uint i = 0; i < 105; i++)
                {
                    mode = mode + Class_GK50LP.GK50LP_EU[i, 1].ToString() + "," + Class_GK50LP.GK50LP_EU[i, 2].ToString() + "," + Class_GK50LP.GK50LP_EU[i, 3].ToString() + "," + Class_GK50LP.GK50LP_EU[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
            {
                // The JP loop reads 109 rows from GK50LP_JP.
                for (uint i = 0; i < 109; i++)
                {
                    mode = mode + Class_GK50LP.GK50LP_JP[i, 1].ToString() + "," + Class_GK50LP.GK50LP_JP[i, 2].ToString() + "," + Class_GK50LP.GK50LP_JP[i, 3].ToString() + "," + Class_GK50LP.GK50LP_JP[i, 4].ToString() + ",";
                }
            }
            // Drops the last trailing comma. The length check keeps Remove from running on an
            // empty string when no language branch ran.
            if (mode.Length > 0)
            {
                mode = mode.Remove(mode.Length - 1, 1);
            }
            return mode;
        }
        #endregion
        #region GK50ELITE
        /// <summary>
        /// Asks the device for its active style and that style's settings, then maps them onto the
        /// part item's style index, RGB value, speed, brightness and colour mode. Fade-out and
        /// direction go into GK50E_Fadeout and GK50E_Direction instead.
        /// </summary>
        public static void GK50E_LoadDataFromProfile()
        {
            byte R;
            byte G;
            byte B;
            byte Speed;
            byte Bright;
            int Style;
            bool ColorMode;
            // Hardware key that both picks the part item in MainData.List_PartItem and names the
            // profile INI section in LoadDataFromProfile2.
            string Device = "VID_0DB0&PID_0B5B";
            int index;

            // Defaults are red, speed 3 and brightness 1. Any value the device reply does not
            // override stays at its default; for example, Static and Breath never change Speed, so
            // it stays 3 before clamping.
            R = 255;
            G = 0;
            B = 0;
            Speed = 3;
            Bright = 1;
            Style = 0; //0:off 1:static 2:breath
            ColorMode = false;
            // Init must run before GetStyle, and GetStyle must run before any Current* field is
            // read, because every switch below reads the values they fill in.
            Device_GK50ELITE.Init();
            Device_GK50ELITE.GetStyle();
            // Converts the device style code to the app's style index. Examples: 12 becomes 0
            // (off); 0 to 3 become 1 to 4; 4 and 5 both become 5; 6 and 7 both become 6; 8 to 11
            // become 7 to 10, so 11 (Customize) becomes 10.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 12://Off
                    Style = 0;
                    break;
                case 0://Static
                case 1://Breath
                case 2://Cycle
                case 3://Wave
                    Style = Device_GK50ELITE.CurrentStyle + 1;
                    break;
                case 4://Radar
                case 5://Ripple
                    Style = 5;
                    break;
                case 6://Reaction
                case 7://Stars
                    Style = 6;
                    break;
                case 8://Raindrop
                case 9://Snake
                case 10://Ladder
                case 11://Customize
                    Style = Device_GK50ELITE.CurrentStyle - 1;
                    break;
                // An unknown device code is shown as app style 1 rather than as off.
                default:
                    Style = 1;
                    break;
            }
            // Integer division by 51 scales the device brightness to the app's steps. For example,
            // 255 gives 5, 102 gives 2 and 50 gives 0; a result of 0 turns the style off further
            // down.
            Bright = (byte)((int)Device_GK50ELITE.CurrentBrightness / 51);
            // Each style uses its own device speed values, and each is translated to the app's
            // speed level 1, 2 or 3. A speed that matches no case leaves Speed at its default of
            // 3. Example: Cycle with device speed 8 gives 3, and Wave with 15 gives 1.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 2://GK50ELITE Cycle
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 3://Fast
                            Speed = 1;
                            break;
                        case 5://Medium
                            Speed = 2;
                            break;
                        case 8://Slow
                            Speed = 3;
                            break;
                    }
                    break;
                case 3://GK50ELITE Wave
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 9://Slow
                            Speed = 2;
                            break;
                        case 3://Fast
                            Speed = 3;
                            break;
                        case 15://Faster
                            Speed = 1;
                            break;
                    }
                    break;
                case 4://GK50ELITE Radar
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 30://Hexagon Slow
                            Speed = 2;
                            break;
                        case 15://Hexagon Fast
                            Speed = 3;
                            break;
                        case 40://Pentagon
                            Speed = 1;
                            break;
                    }
                    // The fade-out values are checked only for Radar, Ripple, Raindrop and Snake,
                    // each with its own three device values. Example: Radar 30 gives 1, 20 gives 2
                    // and 40 gives 0.
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 30:
                            GK50E_Fadeout = 1;
                            break;
                        case 20:
                            GK50E_Fadeout = 2;
                            break;
                        case 40:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 5://GK50ELITE Ripple
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 10://Slow
                            Speed = 2;
                            break;
                        case 5://Fast
                            Speed = 3;
                            break;
                        case 20:
                            Speed = 1;
                            break;
                    }
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50E_Fadeout = 1;
                            break;
                        case 5:
                            GK50E_Fadeout = 2;
                            break;
                        case 15:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 6://GK50ELITE Reaction
                // Reaction and Stars share one speed table: device 6 gives 1, 3 gives 2 and 1
                // gives 3.
                case 7://Stars
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 3://Fast
                            Speed = 2;
                            break;
                        case 1://Fastest
                            Speed = 3;
                            break;
                        case 6://Medium
                            Speed = 1;
                            break;
                    }
                    break;
                case 8://Raindrop
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 9://Slow
                            Speed = 2;
                            break;
                        case 3://Fast
                            Speed = 3;
                            break;
                        case 15:
                            Speed = 1;
                            break;
                    }
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50E_Fadeout = 1;
                            break;
                        case 5:
                            GK50E_Fadeout = 2;
                            break;
                        case 15:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 9://Snake
                    switch (Device_GK50ELITE.CurrentSpeed)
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
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 50:
                            GK50E_Fadeout = 1;
                            break;
                        case 25:
                            GK50E_Fadeout = 2;
                            break;
                        case 75:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 10://GK50ELITE Ladder    
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 7://Slow
                            Speed = 2;
                            break;
                        case 1://Fast
                            Speed = 3;
                            break;
                        case 14:
                            Speed = 1;
                            break;
                    }
                    break;
            }
            // Translates the device direction into GK50E_Direction for each directional style.
            // Styles not listed here, and values not listed, leave the field unchanged.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 3://Wave
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        // Wave's four corner codes 0, 4, 2 and 6 become 0, 1, 2 and 3.
                        case 0://Lefttop
                            GK50E_Direction = 0;
                            break;
                        case 4://Righttop
                            GK50E_Direction = 1;
                            break;
                        case 2://Leftbottom
                            GK50E_Direction = 2;
                            break;
                        case 6://Rightbottom
                            GK50E_Direction = 3;
                            break;
                    }
                    break;
                case 4://Radar
                    // Radar takes the device direction unchanged; Raindrop and Snake do the same
                    // further down.
                    GK50E_Direction = Device_GK50ELITE.CurrentDirection;
                    break;
                case 5://Ripple
                    // Ripple gives 4 for device 0 and 3 for device 1. These are the same values as
                    // the Radar_style settings "4" and "3" that make LoadDataFromProfile2 pick
                    // Ripple.
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 0://Center
                            GK50E_Direction = 4;
                            break;
                        case 1://Left
                            GK50E_Direction = 3;
                            break;
                    }
                    break;
                case 6://Reaction
                    // Reaction and Stars both map to app style 6, so the direction values keep
                    // them apart. Reaction uses 0 and 1 and Stars uses 2 and 3, each for device
                    // directions 3 and 253.
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 3://Up
                            GK50E_Direction = 0;
                            break;
                        case 253://Down
                            GK50E_Direction = 1;
                            break;
                    }
                    break;
                case 7://Stars
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 3://Up
                            GK50E_Direction = 2;
                            break;
                        case 253://Down
                            GK50E_Direction = 3;
                            break;
                    }
                    break;
                case 8://Raindrop
                case 9://Snake
                    GK50E_Direction = Device_GK50ELITE.CurrentDirection;
                    break;
                case 10://Ladder
                    // Ladder swaps the two directions, so device 0 becomes 1 and device 1 becomes
                    // 0.
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 0:
                            GK50E_Direction = 1;
                            break;
                        case 1:
                            GK50E_Direction = 0;
                            break;
                    }
                    break;
            }
            // The device colour is the starting point; the colour-mode and Customize checks below
            // may replace it.
            R = Device_GK50ELITE.CurrentR;
            G = Device_GK50ELITE.CurrentG;
            B = Device_GK50ELITE.CurrentB;
            // Colour mode is only possible for the animated styles listed here. It is on when
            // CurrentRGBColor is 0; Static, Breath, Reaction, Stars, Customize and Off always set
            // it to false.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 2://GK50Elite Cycle
                case 3://GK50Elite Wave
                case 4://GK50Elite Radar
                case 5://GK50Elite Ripple
                case 8://GK5Raindrop
                case 9://GK50Elite Snake
                case 10://GK50Elite Ladder
                    ColorMode = (Device_GK50ELITE.CurrentRGBColor == 0);
                    break;
                default:
                    ColorMode = false;
                    break;
            }
            // When colour mode is on, the stored RGB is reset to red (255,0,0) instead of keeping
            // the device's single colour.
            if (ColorMode)
            {
                R = 255;
                G = 0;
                B = 0;
            }
            // Customize (device code 11) reads the per-key data with GetCustomize, which needs the
            // device to still be open. The single RGB value is then set to red.
            if (Device_GK50ELITE.CurrentStyle == 11)
            {
                Device_GK50ELITE.GetCustomize();
                R = 255;
                G = 0;
                B = 0;
            }
            // A brightness that scales to 0 is shown as style 0 (off) with brightness 1, so the
            // clamp below never sees a 0.
            if (Bright == 0)
            {
                Bright = 1;
                Style = 0;
            }

            // FindIndex returns -1 when no part item has this MainDevice key. In that case nothing
            // is written, but the device is still closed.
            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == Device);
            // Part items whose LEDEffect is false are skipped completely, so none of their values
            // change.
            if ((index > -1) && (MainData.List_PartItem[index].LEDEffect))
            {
                // The style index is only applied when it is a valid position in the item's Style
                // list; otherwise the old selection stays.
                if (Style < MainData.List_PartItem[index].Style.Count)
                {
                    MainData.List_PartItem[index].StyleSelectIndex = Style;
                }
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                // Speed is clamped to the range 1 to Speed[0], where Speed[0] holds the item's
                // maximum and Speed[1] its current value. Example: with Speed[0] = 2, a mapped
                // speed of 3 is stored as 2.
                if (Speed < 1)
                {
                    Speed = 1;
                }
                if (Speed > MainData.List_PartItem[index].Speed[0])
                {
                    Speed = (byte)MainData.List_PartItem[index].Speed[0];
                }
                // Brightness is clamped in the same way to the range 1 to Brightness[0]. Example:
                // 5 steps with Brightness[0] = 4 is stored as 4.
                if (Bright < 1)
                {
                    Bright = 1;
                }
                if (Bright > MainData.List_PartItem[index].Brightness[0])
                {
                    Bright = (byte)MainData.List_PartItem[index].Brightness[0];
                }
                // Only index 1 of Speed and Brightness is written; index 0 stays as the upper
                // bound used by the clamps.
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Bright;
                MainData.List_PartItem[index].RGBMode = ColorMode;
            }
            // CloseDevice runs whether or not a matching part item was found.
            Device_GK50ELITE.CloseDevice();
        }

        /// <summary>
        /// Loads the device's stored settings for an app style given by the caller, instead of for
        /// the style active on the device. It converts the index to a device code, asks the device
        /// for that code's LED data and colour, and then uses the same translation and part-item
        /// update as GK50E_LoadDataFromProfile.
        /// </summary>
        public static void GK50E_LoadDataFromProfile2(int style)
        {
            byte R;
            byte G;
            byte B;
            byte Speed;
            byte Bright;
            bool ColorMode;
            string Device = "VID_0DB0&PID_0B5B";
            int index;

            R = 255;
            G = 0;
            B = 0;
            Speed = 3;
            Bright = 1;
            ColorMode = false;
            // Only Init is called here, not GetStyle, so CurrentStyle comes from the conversion
            // below. The device is not asked which style is active.
            Device_GK50ELITE.Init();
            // The "0" default means app style 5 becomes Radar when no profile value is read.
            string Radar_style = "0";
            // Converts the app index to a device code. 0 becomes 12 (off), 1-4 become 0-3, 6 stays
            // 6, and 7-10 become 8-11. For 5 the result depends on the profile's Radar_style setting. Any
            // index outside 0-10 leaves CurrentStyle as Init set it.
            switch (style)
            {
                case 0:
                    Device_GK50ELITE.CurrentStyle = 12;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    // The profile file name is built from the current profile index, for example
                    // "Profile_2.cfg". Its section is the hardware key, and the "GK50ELITE
                    // Radar_style" value defaults to "0" when missing. It is read for app styles 1
                    // to 5, but only style 5 uses it.
                    Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() +".cfg");
                    Radar_style = ini.IniReadValue(Device, "GK50ELITE Radar_style", "0");
                    // For app style 5 with Radar_style "3" or "4", the app index is used directly as
                    // the device code. Otherwise it is reduced by one. For example, app style 5 becomes
                    // device 5 (Ripple) with "3" or "4", and device 4 (Radar) otherwise.
                    if (style == 5 && (Radar_style == "3" || Radar_style == "4"))
                    {
                        Device_GK50ELITE.CurrentStyle = (byte)style;
                    }
                    else
                    {
                        Device_GK50ELITE.CurrentStyle = (byte)(style - 1);
                    }
                    
                    break;
                case 6:
                    Device_GK50ELITE.CurrentStyle = 6;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    Device_GK50ELITE.CurrentStyle = (byte)(style + 1);
                    break;
            }
            // Both reads take the converted CurrentStyle. They must run after the switch above, so
            // the speed, brightness, direction and colour fields hold that style's data.
            Device_GK50ELITE.GetLEDData(Device_GK50ELITE.CurrentStyle);
            Device_GK50ELITE.GetRGBColor(Device_GK50ELITE.CurrentStyle);
            // The same brightness scaling as in GK50E_LoadDataFromProfile: integer division by 51,
            // where 0 turns the style off further down.
            Bright = (byte)((int)Device_GK50ELITE.CurrentBrightness / 51);
            // These speed and fade-out tables are the same as in GK50E_LoadDataFromProfile, so a
            // change to one should be made to both.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 2://GK50ELITE Cycle
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 3://Fast
                            Speed = 1;
                            break;
                        case 5://Medium
                            Speed = 2;
                            break;
                        case 8://Slow
                            Speed = 3;
                            break;
                    }
                    break;
                case 3://GK50ELITE Wave
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 9://Slow
                            Speed = 2;
                            break;
                        case 3://Fast
                            Speed = 3;
                            break;
                        case 15://Faster
                            Speed = 1;
                            break;
                    }
                    break;
                case 4://GK50ELITE Radar
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 30://Hexagon Slow
                            Speed = 2;
                            break;
                        case 15://Hexagon Fast
                            Speed = 3;
                            break;
                        case 40://Pentagon
                            Speed = 1;
                            break;
                    }
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 30:
                            GK50E_Fadeout = 1;
                            break;
                        case 20:
                            GK50E_Fadeout = 2;
                            break;
                        case 40:
                            GK50E_Fadeout = 0;
                            break;
                    }

                    break;
                case 5://GK50ELITE Ripple
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 10://Slow
                            Speed = 2;
                            break;
                        case 5://Fast
                            Speed = 3;
                            break;
                        case 20:
                            Speed = 1;
                            break;
                    }
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50E_Fadeout = 1;
                            break;
                        case 5:
                            GK50E_Fadeout = 2;
                            break;
                        case 15:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 6://GK50ELITE Reaction
                case 7://Stars
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 3://Fast
                            Speed = 2;
                            break;
                        case 1://Fastest
                            Speed = 3;
                            break;
                        case 6://Medium
                            Speed = 1;
                            break;
                    }
                    break;
                case 8://Raindrop
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 9://Slow
                            Speed = 2;
                            break;
                        case 3://Fast
                            Speed = 3;
                            break;
                        case 15:
                            Speed = 1;
                            break;
                    }
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 10:
                            GK50E_Fadeout = 1;
                            break;
                        case 5:
                            GK50E_Fadeout = 2;
                            break;
                        case 15:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 9://Snake
                    switch (Device_GK50ELITE.CurrentSpeed)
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
                    switch (Device_GK50ELITE.CurrentFadeOutSpeed)
                    {
                        case 50:
                            GK50E_Fadeout = 1;
                            break;
                        case 25:
                            GK50E_Fadeout = 2;
                            break;
                        case 75:
                            GK50E_Fadeout = 0;
                            break;
                    }
                    break;
                case 10://GK50ELITE Ladder      
                    switch (Device_GK50ELITE.CurrentSpeed)
                    {
                        case 7://Slow
                            Speed = 2;
                            break;
                        case 1://Fast
                            Speed = 3;
                            break;
                        case 14:
                            Speed = 1;
                            break;
                    }
                    break;
            }
            // These direction translations are the same as in GK50E_LoadDataFromProfile, and they
            // write the shared GK50E_Direction field.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 3://Wave
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 0://Lefttop
                            GK50E_Direction = 0;
                            break;
                        case 4://Righttop
                            GK50E_Direction = 1;
                            break;
                        case 2://Leftbottom
                            GK50E_Direction = 2;
                            break;
                        case 6://Rightbottom
                            GK50E_Direction = 3;
                            break;
                    }
                    break;
                case 4://Radar
                    GK50E_Direction = Device_GK50ELITE.CurrentDirection;
                    break;
                case 5://Ripple
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 0://Center
                            GK50E_Direction = 4;
                            break;
                        case 1://Left
                            GK50E_Direction = 3;
                            break;
                    }
                    break;
                case 6://Reaction
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 3://Up
                            GK50E_Direction = 0;
                            break;
                        case 253://Down
                            GK50E_Direction = 1;
                            break;
                    }
                    break;
                case 7://Stars
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 3://Up
                            GK50E_Direction = 2;
                            break;
                        case 253://Down
                            GK50E_Direction = 3;
                            break;
                    }
                    break;
                case 8://Raindrop
                case 9://Snake
                    GK50E_Direction = Device_GK50ELITE.CurrentDirection;
                    break;
                case 10://Ladder
                    switch (Device_GK50ELITE.CurrentDirection)
                    {
                        case 0:
                            GK50E_Direction = 1;
                            break;
                        case 1:
                            GK50E_Direction = 0;
                            break;
                    }
                    break;
            }
            R = Device_GK50ELITE.CurrentR;
            G = Device_GK50ELITE.CurrentG;
            B = Device_GK50ELITE.CurrentB;
            // Colour mode and the red reset follow the same rules as in GK50E_LoadDataFromProfile.
            switch (Device_GK50ELITE.CurrentStyle)
            {
                case 2://GK50Elite Cycle
                case 3://GK50Elite Wave
                case 4://GK50Elite Radar
                case 5://GK50Elite Ripple
                case 8://GK5Raindrop
                case 9://GK50Elite Snake
                case 10://GK50Elite Ladder
                    ColorMode = (Device_GK50ELITE.CurrentRGBColor == 0);
                    break;
                default:
                    ColorMode = false;
                    break;
            }
            if (ColorMode)
            {
                R = 255;
                G = 0;
                B = 0;
            }
            // As in GK50E_LoadDataFromProfile, Customize reads per-key data with GetCustomize
            // while the device is open, then sets the single colour to red.
            if (Device_GK50ELITE.CurrentStyle == 11)
            {
                Device_GK50ELITE.GetCustomize();
                R = 255;
                G = 0;
                B = 0;
            }
            // Here a zero brightness overwrites the caller's style argument with 0, so the off
            // style is selected instead of the requested one.
            if (Bright == 0)
            {
                Bright = 1;
                style = 0;
            }

            // The requested app style index is used as StyleSelectIndex directly; no reverse
            // mapping is done, unlike the first method.
            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == Device);
            if ((index > -1) && (MainData.List_PartItem[index].LEDEffect))
            {
                // The style index is only applied when it is a valid position in the item's Style
                // list; otherwise the old selection stays.
                if (style < MainData.List_PartItem[index].Style.Count)
                {
                    MainData.List_PartItem[index].StyleSelectIndex = style;
                }
                MainData.List_PartItem[index].RGBValue[0] = R;
                MainData.List_PartItem[index].RGBValue[1] = G;
                MainData.List_PartItem[index].RGBValue[2] = B;
                // Speed and brightness are clamped to 1 through the item's maximum in element 0
                // and then stored in element 1, as in GK50E_LoadDataFromProfile.
                if (Speed < 1)
                {
                    Speed = 1;
                }
                if (Speed > MainData.List_PartItem[index].Speed[0])
                {
                    Speed = (byte)MainData.List_PartItem[index].Speed[0];
                }
                if (Bright < 1)
                {
                    Bright = 1;
                }
                if (Bright > MainData.List_PartItem[index].Brightness[0])
                {
                    Bright = (byte)MainData.List_PartItem[index].Brightness[0];
                }
                MainData.List_PartItem[index].Speed[1] = Speed;
                MainData.List_PartItem[index].Brightness[1] = Bright;
                MainData.List_PartItem[index].RGBMode = ColorMode;
            }
            // CloseDevice runs whether or not a matching part item was found.
            Device_GK50ELITE.CloseDevice();
        }
        #endregion
        #endregion
    }
}
