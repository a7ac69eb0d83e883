/*
 * Reads the lighting state that several HID devices currently hold and copies it into the matching
 * entry of MainData.List_PartItem, overwriting that entry's StyleSelectIndex, RGBValue, Speed,
 * Brightness and, for some devices, RGBMode. Each loader follows the same path. It queries the
 * device, through raw feature reports for the first device and through wrapper objects for the
 * rest, and turns raw device codes into small UI numbers with lookup switches. It then finds the
 * list entry by its VID/PID string and writes only when that entry exists and has LEDEffect set.
 * The wrapper objects live in static fields, so open handles and last readings persist between
 * calls, and GM11_Direction, GM30_Direction and GM30_Fadeout are side outputs left for other code.
 * The "Profile2" variants take a UI style number and read the settings stored for that style
 * rather than the active one, while the GM loaders clamp speed and brightness and map an
 * unrecognised brightness code to the off style.
 */
using System;
using System.Windows;
using PelravelHid;
using Path = System.IO.Path;
using File = System.IO.File;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Must refer to a device object before UiLoadDataFromProfile_GH50 is called, because that
        /// method calls Init, GetLEDStyle and CloseDevice on it directly and never creates one
        /// itself.
        /// </summary>
        public static Class_GH50 gh50;
        /// <summary>
        /// Created once when the class is first used and shared by every GM11 call below; the GM11
        /// loaders open its handle only while device is still IntPtr.Zero, so one handle is reused
        /// across calls.
        /// </summary>
        public static Class_GM11 Device_GM11 = new Class_GM11();
        public static Class_GM30 Device_GM30 = new Class_GM30();
        public static Class_GM31 Device_GM31 = new Class_GM31();
        /// <summary>
        /// Set by both GM11 loaders from the device's direction reading, flipped for style 1, and
        /// never written to the part item, so other code must read it from here.
        /// </summary>
        public static int GM11_Direction;
        /// <summary>
        /// Changed only when the current style has a fade-out table and the device code matches one
        /// of its entries; any other case leaves the value from an earlier call in place.
        /// </summary>
        public static int GM30_Fadeout;
        /// <summary>
        /// Copied straight from the device's direction reading by both GM30 loaders, whatever the
        /// style.
        /// </summary>
        public static int GM30_Direction;

        /// <summary>
        /// Queries the device with VID 0x0D22 and PID 0x2871 through two feature-report round
        /// trips, one for the active effect and one for its colour, and turns the answers into a UI
        /// style index, RGB values, a speed derived from the effect's timing byte and a brightness
        /// from 1 to 5.
        /// </summary>
        public static void UiLoadDataFromProfile_GH70()
        {
            byte speed = 3;
            byte r, g, b;

            int style_index = 0;

            // The handle returned here is used for both SetFeature/GetFeature pairs below.
            IntPtr dev = HID_Basic.openMyDevice(0xd22, 0x2871, 0, 0, 1);
            
            //get style
            byte[] data = new byte[9];
            // The command code goes in byte 1; SetFeature sends the buffer, and GetFeature then
            // fills the same 9-byte buffer with the reply, whose bytes 3 to 6 are read as effect
            // id, brightness, timing value and on flag.
            data[1] = 0x83;
            // Each send and each read is preceded by a 25 ms pause, so the four report transfers
            // are spaced at least that far apart.
            System.Threading.Thread.Sleep(25);
            HID_Basic.SetFeature(dev, data, 9);
            System.Threading.Thread.Sleep(25);
            HID_Basic.GetFeature(dev, data, 9);
            byte led_id = data[3];
            byte brightness = data[4];
            byte direction = data[5];
            byte is_on = data[6];

            //get color
            data = new byte[9];
            // A fresh zeroed buffer keeps bytes of the style reply out of the colour request;
            // command 0x81 is sent with byte 3 set to 0, and the reply's bytes 3, 4 and 5 are
            // taken as red, green and blue.
            data[1] = 0x81;
            data[3] = 0;
            System.Threading.Thread.Sleep(25);
            HID_Basic.SetFeature(dev, data, 9);
            System.Threading.Thread.Sleep(25);
            HID_Basic.GetFeature(dev, data, 9);
            r = data[3];
            g = data[4];
            b = data[5];

            //select style_index & UI text value
            double gifspeed = 2;
            // An effect id that matches no case leaves style_index at 0.
            switch (led_id)
            {
                // Effect 1 is shown as static colour, except that a reported brightness of 0
                // selects UI style 0 instead of style 1.
                case 0x01:
                    if (brightness == 0)
                        style_index = 0;
                    else
                        style_index = 1;
                    break;
                case 0x06://color wave
                    style_index = 2;
                    break;
                case 0x07://jump
                    style_index = 3;
                    // direction / 9 is integer division done before the square root: a value of 36
                    // gives 4 and √4 = 2, so speed becomes 2; a value of 20 gives 2 and √2 ≈ 1.41.
                    gifspeed = Math.Sqrt(direction / 9);
                    break;
                case 0x08://marquee
                    style_index = 5;
                    gifspeed = Math.Sqrt(direction / 9);
                    break;
                case 0x09://meteor
                    style_index = 4;
                    gifspeed = Math.Sqrt(direction / 9);
                    break;
            }

            // Scales the raw brightness to 1–5 by rounding to the nearest step of 20: 100 gives
            // 110 / 20 = 5, 50 gives 60 / 20 = 3, 0 gives 0 and is raised to 1, and a large value
            // such as 255 gives 13 and is capped at 5.
            brightness = (byte)((brightness + 10) / 20);
            if (brightness < 1)
                brightness = 1;
            if (brightness >= 5)
                brightness = 5;

            // The UI speed is 4 − gifspeed, truncated by the byte cast: gifspeed 1.41 gives 2.59,
            // stored as 2.
            speed = (byte)(4 - gifspeed);

            // The entry is found by its VID/PID string; with no entry, or with LEDEffect false,
            // the readings are dropped. Unlike the GM loaders, this one does not check the style
            // count and does not limit speed or brightness against Speed[0] or Brightness[0].
            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0D22&PID_2871");
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    MainData.List_PartItem[ItemIndex].StyleSelectIndex = style_index;
                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;
                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                    MainData.List_PartItem[ItemIndex].Brightness[1] = brightness;
                }
            }
        }

        /// <summary>
        /// Reads the active style through the gh50 wrapper and writes style, colour and speed, but
        /// not brightness, to the entry for VID 0x0DB0 and PID 0x0750.
        /// </summary>
        public static void UiLoadDataFromProfile_GH50()
        {
            byte speed = 3;
            byte r, g, b;

            int style_index = 0;

            // The three calls run in this order, and the Current* values used below are the ones
            // GetLEDStyle left on the wrapper before the device was closed.
            gh50.Init();
            gh50.GetLEDStyle();
            gh50.CloseDevice();

            // Style 0 counts as static colour unless all three channels are 0, which selects UI
            // style 0; an unlisted style keeps index 0. Marquee maps to index 4 here, but to 5 for
            // the device above.
            switch (gh50.CurrentStyle)
            {
                case 0x00:
                    if (gh50.CurrentR == 0 && gh50.CurrentG == 0 && gh50.CurrentB == 0)
                        style_index = 0;
                    else
                        style_index = 1;
                    break;
                case 0x01://color wave
                    style_index = 2;
                    break;
                case 0x02://jump
                    style_index = 3;
                    break;
                case 0x03://marquee
                    style_index = 4;
                    break;
            }

            r = gh50.CurrentR;
            g = gh50.CurrentG;
            b = gh50.CurrentB;
            // Inverts the device speed into the UI scale: a CurrentSpeed of 80 gives 11 − 8 = 3,
            // and 100 gives 11 − 10 = 1.
            speed = (byte)((11 - gh50.CurrentSpeed / 10));

            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0750");
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    MainData.List_PartItem[ItemIndex].StyleSelectIndex = style_index;
                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;
                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                }
            }
        }

        /// <summary>
        /// Reads the active effect from the GM11 device (VID 0x0DB0, PID 0x0D11) through
        /// Device_GM11 and writes style, colour, clamped speed and brightness, and the RGB-mode
        /// flag to its entry; GM11_Direction is set even when no entry is found.
        /// </summary>
        public static void GM11_LoadDataFromProfile()
        {
            byte r = 0xff;
            byte g = 0x00;
            byte b = 0x00;
            byte speed = 0x03;
            byte brightness = 0x01;
            int style_index = 0;
            bool rgbmode = false;

            string device = "VID_0DB0&PID_0D11";

            // The device is opened only when no handle is held yet, so repeated loads reuse the
            // same handle.
            if (Device_GM11.device == IntPtr.Zero)
                Device_GM11.Init();

            Device_GM11.GetLEDStyle();

            // The device's style number is used unchanged as the UI style index.
            style_index = Device_GM11.CurrentStyle;

            //亮度
            switch (Device_GM11.CurrentBrightness)
            {
                // Only the three exact levels 76, 153 and 255 map to 1–3; any other value yields
                // 0, which is later turned into the off style.
                case 76: brightness = 1; break;
                case 153: brightness = 2; break;
                case 255: brightness = 3; break;
                default: brightness = 0; break;
            }

            //速度
            speed = Device_GM11.CurrentSpeed;
            // Shifts the device speed up by one, so 2 becomes 3; a reading of 255 wraps to 0 in
            // the byte and is later raised to 1 by the lower limit.
            speed++;

            //方向，2020/08/03之后的BIOS讀取順序為0,1
            if (style_index == 1)
            {
                // For style 1 the reading is flipped: 0 becomes 1 and any other value becomes 0.
                // Other styles pass it through unchanged.
                GM11_Direction = Device_GM11.CurrentDirection == 0 ? 1 : 0;
            }
            else
            {
                GM11_Direction = Device_GM11.CurrentDirection;
            }

            // The colour number is a palette position whose meaning depends on the style. In style
            // 7, position 0 sets RGB mode and 1–7 give red, yellow, green, cyan, blue, magenta and
            // white. In style 3, positions 0–6 give those colours and 7 sets RGB mode. Other
            // styles use only 0–6. A position with no case keeps the default red, and RGB mode
            // also leaves red in r, g and b.
            if (style_index == 7)
            {
                switch (Device_GM11.CurrentColor)
                {
                    case 0: rgbmode = true; break;
                    case 1: r = 255; g = 0; b = 0; break;
                    case 2: r = 255; g = 255; b = 0; break;
                    case 3: r = 0; g = 255; b = 0; break;
                    case 4: r = 0; g = 255; b = 255; break;
                    case 5: r = 0; g = 0; b = 255; break;
                    case 6: r = 255; g = 0; b = 255; break;
                    case 7: r = 255; g = 255; b = 255; break;
                }
            }
            else if (style_index == 3)
            {
                switch (Device_GM11.CurrentColor)
                {
                    case 0: r = 0xff; g = 0x00; b = 0x00; break;
                    case 1: r = 0xff; g = 0xff; b = 0x00; break;
                    case 2: r = 0x00; g = 0xff; b = 0x00; break;
                    case 3: r = 0x00; g = 0xff; b = 0xff; break;
                    case 4: r = 0x00; g = 0x00; b = 0xff; break;
                    case 5: r = 0xff; g = 0x00; b = 0xff; break;
                    case 6: r = 0xff; g = 0xff; b = 0xff; break;
                    case 7: rgbmode = true; break;
                }
            }
            else
            {
                switch (Device_GM11.CurrentColor)
                {
                    case 0: r = 0xff; g = 0x00; b = 0x00; break;
                    case 1: r = 0xff; g = 0xff; b = 0x00; break;
                    case 2: r = 0x00; g = 0xff; b = 0x00; break;
                    case 3: r = 0x00; g = 0xff; b = 0xff; break;
                    case 4: r = 0x00; g = 0x00; b = 0xff; break;
                    case 5: r = 0xff; g = 0x00; b = 0xff; break;
                    case 6: r = 0xff; g = 0xff; b = 0xff; break;
                }
            }

            // A brightness code outside the table makes the result the off style with brightness
            // 1; the check after this one also turns style 2 with colour 7 into style 0.
            if (brightness == 0)
            {
                brightness = 1;
                style_index = 0x00;
            }

            //RGB mode color=7
            if (style_index == 2 && Device_GM11.CurrentColor == 7)
                style_index = 0x00;

            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    // A style index at or beyond the entry's style count leaves StyleSelectIndex
                    // unchanged, while colour, speed and brightness are still written.
                    if (style_index < MainData.List_PartItem[ItemIndex].Style.Count)
                        MainData.List_PartItem[ItemIndex].StyleSelectIndex = style_index;

                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;

                    // Index 0 of Speed and Brightness is the upper limit and index 1 the current
                    // value; for example a speed of 5 with Speed[0] = 3 is stored as 3, and 0 is
                    // raised to 1.
                    if (speed < 1)
                        speed = 1;
                    if (speed > MainData.List_PartItem[ItemIndex].Speed[0])
                        speed = (byte)MainData.List_PartItem[ItemIndex].Speed[0];
                    if (brightness < 1)
                        brightness = 1;
                    if (brightness > MainData.List_PartItem[ItemIndex].Brightness[0])
                        brightness = (byte)MainData.List_PartItem[ItemIndex].Brightness[0];

                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                    MainData.List_PartItem[ItemIndex].Brightness[1] = brightness;

                    // RGBMode is written on every successful lookup, so a reading without RGB mode
                    // clears a flag set earlier.
                    MainData.List_PartItem[ItemIndex].RGBMode = rgbmode;
                }
            }
        }

        /// <summary>
        /// Works like GM11_LoadDataFromProfile, but asks the device for the settings stored under
        /// the given UI style rather than for the active effect, and uses that style number as the
        /// result index, which the off rules below can still reset to 0.
        /// </summary>
        public static void GM11_LoadDataFromProfile2(int style)
        {
            byte r = 0xff;
            byte g = 0x00;
            byte b = 0x00;
            byte speed = 0x03, brightness = 0x01;
            bool rgbmode = false;

            string device = "VID_0DB0&PID_0D11";
            if (Device_GM11.device == IntPtr.Zero)
                Device_GM11.Init();
            
            // The byte cast passes the UI style number straight to the device as its style number.
            Device_GM11.GetLEDStyleForUI((byte)style);

            //亮度
            switch (Device_GM11.CurrentBrightness)
            {
                case 76: brightness = 1; break;
                case 153: brightness = 2; break;
                case 255: brightness = 3; break;
                default: brightness = 0; break;
            }

            //速度
            speed = Device_GM11.CurrentSpeed;
            speed++;

            //方向，2020/08/03之后的BIOS讀取順序為0,1
            if (style == 1)
            {
                GM11_Direction = Device_GM11.CurrentDirection==0 ? 1 : 0;
            }
            else
            {
                GM11_Direction = Device_GM11.CurrentDirection;
            }

            // Palette positions are read as in GM11_LoadDataFromProfile, with the choice of table
            // keyed on the requested style.
            if (style == 7)
            {
                switch (Device_GM11.CurrentColor)
                {
                    case 0: rgbmode = true; break;
                    case 1: r = 255; g = 0; b = 0; break;
                    case 2: r = 255; g = 255; b = 0; break;
                    case 3: r = 0; g = 255; b = 0; break;
                    case 4: r = 0; g = 255; b = 255; break;
                    case 5: r = 0; g = 0; b = 255; break;
                    case 6: r = 255; g = 0; b = 255; break;
                    case 7: r = 255; g = 255; b = 255; break;
                }
            }
            else if (style == 3)
            {
                switch (Device_GM11.CurrentColor)
                {
                    case 0: r = 0xff; g = 0x00; b = 0x00; break;
                    case 1: r = 0xff; g = 0xff; b = 0x00; break;
                    case 2: r = 0x00; g = 0xff; b = 0x00; break;
                    case 3: r = 0x00; g = 0xff; b = 0xff; break;
                    case 4: r = 0x00; g = 0x00; b = 0xff; break;
                    case 5: r = 0xff; g = 0x00; b = 0xff; break;
                    case 6: r = 0xff; g = 0xff; b = 0xff; break;
                    case 7: rgbmode = true; break;
                }
            }
            else
            {
                switch (Device_GM11.CurrentColor)
                {
                    case 0: r = 0xff; g = 0x00; b = 0x00; break;
                    case 1: r = 0xff; g = 0xff; b = 0x00; break;
                    case 2: r = 0x00; g = 0xff; b = 0x00; break;
                    case 3: r = 0x00; g = 0xff; b = 0xff; break;
                    case 4: r = 0x00; g = 0x00; b = 0xff; break;
                    case 5: r = 0xff; g = 0x00; b = 0xff; break;
                    case 6: r = 0xff; g = 0xff; b = 0xff; break;
                }
            }

            // An unrecognised brightness code turns the result into the off style with brightness
            // 1, and the next check turns style 2 with colour 7 into 0 as well.
            if (brightness == 0)
            {
                brightness = 1;
                style = 0x00;
            }

            //RGB mode color=7
            if (style == 2 && Device_GM11.CurrentColor == 7)
                style = 0x00;

            // The write-back step with its limits is the same as in GM11_LoadDataFromProfile.
            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    if (style < MainData.List_PartItem[ItemIndex].Style.Count)
                        MainData.List_PartItem[ItemIndex].StyleSelectIndex = style;

                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;

                    if (speed < 1)
                        speed = 1;
                    if (speed > MainData.List_PartItem[ItemIndex].Speed[0])
                        speed = (byte)MainData.List_PartItem[ItemIndex].Speed[0];
                    if (brightness < 1)
                        brightness = 1;
                    if (brightness > MainData.List_PartItem[ItemIndex].Brightness[0])
                        brightness = (byte)MainData.List_PartItem[ItemIndex].Brightness[0];

                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                    MainData.List_PartItem[ItemIndex].Brightness[1] = brightness;

                    MainData.List_PartItem[ItemIndex].RGBMode = rgbmode;
                }
            }
        }

        /// <summary>
        /// Reads the active effect from the GM30 device (VID 0x0DB0, PID 0x0D30), turns its speed
        /// and fade-out codes into UI values through per-style tables, and writes style, colour,
        /// clamped speed and brightness, and the RGB-mode flag to its entry.
        /// </summary>
        public static void GM30_LoadDataFromProfile()
        {
            byte r = 0xff;
            byte g = 0x00;
            byte b = 0x00;
            byte speed = 0x03;
            byte brightness = 0x01;
            int style_index = 0;
            bool rgbmode = false;

            string device = "VID_0DB0&PID_0D30";

            // GetStyle must follow GetCurrentStyle because it receives the CurrentStyle that call
            // fills in; no Init call is made in this method.
            Device_GM30.GetCurrentStyle();
            Device_GM30.GetStyle(Device_GM30.CurrentStyle);
            
            // Device styles map to the UI index by adding one, so 4 becomes 5. The off code 0xFE
            // becomes 0, and 0x08 gives 9, the same as the rule would, but also loads the per-LED
            // colours.
            switch (Device_GM30.CurrentStyle)
            {
                case 0x02:
                default:
                    style_index = Device_GM30.CurrentStyle + 1;
                    break;
                case 0xFE://off
                    style_index = 0;
                    break;
                case 0x08://customize
                    style_index = 0x09;
                    // GetCustomize fills CurrentLED; when the panel exists it receives that array
                    // through Dispatcher.BeginInvoke, which queues the call on the UI thread and
                    // returns without waiting for it.
                    Device_GM30.GetCustomize();
                    if (MainData.main_window.Panel_GM30 != null)
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => MainData.main_window.Panel_GM30.SetPickColor(Device_GM30.CurrentLED)));
                    
                    break;
            }

            // This is the base colour; the user-define and RGB-mode cases below may replace it.
            r = Device_GM30.CurrentR;
            g = Device_GM30.CurrentG;
            b = Device_GM30.CurrentB;

            //亮度
            switch (Device_GM30.CurrentBrightness)
            {
                // The lowest level is 77 here, where the GM11 loaders use 76; any other value
                // gives 0, which later means the off style.
                case 77: brightness = 1; break;
                case 153: brightness = 2; break;
                case 255: brightness = 3; break;
                default: brightness = 0; break;
            }

            //速度
            switch (style_index)
            {
                // Each style has its own three raw speed codes for UI speeds 1–3, for example
                // colour change maps 111 to 1, 107 to 2 and 99 to 3. A code that matches none
                // keeps the default speed 3, and styles 0, 1 and 9 have no speed table.
                case 0x02://color change
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 107: speed = 2; break;
                        case 99: speed = 3; break;
                        case 111: speed = 1; break;
                    }
                    break;
                case 0x03:// color flash
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 99: speed = 1; break;
                        case 98: speed = 2; break;
                        case 96: speed = 3; break;
                    }
                    break;
                case 0x04:// color jump
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 101: speed = 2; break;
                        case 96: speed = 3; break;
                        case 103: speed = 1; break;
                    }
                    break;
                case 0x05:// color breath
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 110: speed = 1; break;
                    }
                    // Fade-out codes become a 0–2 setting in GM30_Fadeout. For breathing the order
                    // runs backwards, 2 to 0 and 0 to 2, while endless uses 10, 70 and 255, and
                    // audio and meteor map 15, 10 and 5 to 0, 1 and 2; styles 2 to 4 leave
                    // GM30_Fadeout untouched.
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 2: GM30_Fadeout = 0; break;
                        case 1: GM30_Fadeout = 1; break;
                        case 0: GM30_Fadeout = 2; break;
                    }
                    break;
                case 0x06:// endless
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 120: speed = 2; break;
                        case 110: speed = 3; break;
                        case 130: speed = 1; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10: GM30_Fadeout = 0; break;
                        case 70: GM30_Fadeout = 1; break;
                        case 255: GM30_Fadeout = 2; break;
                    }
                    break;
                case 0x07:// audio
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 100: speed = 1; break;
                        case 97: speed = 2; break;
                        case 96: speed = 3; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10: GM30_Fadeout = 1; break;
                        case 5: GM30_Fadeout = 2; break;
                        case 15: GM30_Fadeout = 0; break;
                    }
                    break;
                case 0x08:// meteor
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 107: speed = 1; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10: GM30_Fadeout = 1; break;
                        case 5: GM30_Fadeout = 2; break;
                        case 15: GM30_Fadeout = 0; break;
                    }
                    break;
                case 0x09:// user define

                    // pick_color_int selects which LED's colour is shown, and each LED takes three
                    // consecutive bytes of CurrentLED, so LED 2 reads bytes 6, 7 and 8; without
                    // the panel the first LED is used.
                    if (MainData.main_window.Panel_GM30 != null)
                    {
                        r = Device_GM30.CurrentLED[MainData.main_window.Panel_GM30.pick_color_int * 3];
                        g = Device_GM30.CurrentLED[(MainData.main_window.Panel_GM30.pick_color_int * 3) + 1];
                        b = Device_GM30.CurrentLED[(MainData.main_window.Panel_GM30.pick_color_int * 3) + 2];
                    }
                    else
                    {
                        r = Device_GM30.CurrentLED[0];
                        g = Device_GM30.CurrentLED[1];
                        b = Device_GM30.CurrentLED[2];
                    }
                    break;
                default:
                    break;
            }

            //方向
            GM30_Direction = Device_GM30.CurrentDirection;

            //rgb值
            if((style_index == 0x02 || style_index == 0x05 ||style_index == 0x06 || 
                style_index == 0x07 || style_index == 0x08) && Device_GM30.CurrentRGBColor == 255)
                rgbmode = true;
            else
                rgbmode = false;

            // RGB mode is set only for styles 2, 5, 6, 7 and 8 when the device's RGB colour code
            // is exactly 255, and in that case red is stored as the colour.
            if (rgbmode)
            {
                r = 0xff;
                g = 0x00;
                b = 0x00;
            }

            // An unrecognised brightness code turns the result into the off style, with brightness
            // 1 so the stored value stays within limits.
            if (brightness == 0)
            {
                brightness = 1;
                style_index = 0x00;
            }

            // The write-back step with its limits is the same as in the GM11 loaders.
            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    if (style_index < MainData.List_PartItem[ItemIndex].Style.Count)
                        MainData.List_PartItem[ItemIndex].StyleSelectIndex = style_index;

                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;

                    if (speed < 1)
                        speed = 1;
                    if (speed > MainData.List_PartItem[ItemIndex].Speed[0])
                        speed = (byte)MainData.List_PartItem[ItemIndex].Speed[0];
                    if (brightness < 1)
                        brightness = 1;
                    if (brightness > MainData.List_PartItem[ItemIndex].Brightness[0])
                        brightness = (byte)MainData.List_PartItem[ItemIndex].Brightness[0];

                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                    MainData.List_PartItem[ItemIndex].Brightness[1] = brightness;

                    MainData.List_PartItem[ItemIndex].RGBMode = rgbmode;
                }
            }
        }

        /// <summary>
        /// Works like GM30_LoadDataFromProfile but reads the settings the device holds for the
        /// given UI style, converting the UI number back into the device's numbering first.
        /// </summary>
        public static void GM30_LoadDataFromProfile2(int style)
        {
            byte r = 0xff;
            byte g = 0x00;
            byte b = 0x00;
            byte speed = 0x03;
            byte brightness = 0x01;
            bool rgbmode = false;

            string device = "VID_0DB0&PID_0D30";

            // UI style 0 requests the off code 0xFE; any other style requests style − 1, so UI
            // style 5 asks for device style 4.
            if (style == 0)
                Device_GM30.GetStyle(0xFE);
            else
                Device_GM30.GetStyle((byte)(style - 1));

            // These are read before GetCustomize; for style 9 the user-define case below replaces
            // them from CurrentLED.
            r = Device_GM30.CurrentR;
            g = Device_GM30.CurrentG;
            b = Device_GM30.CurrentB;

            // Only the user-define style loads the per-LED colours and hands them to the panel
            // asynchronously, as in the loader above.
            if (style == 9)
            {
                Device_GM30.GetCustomize();

                if (MainData.main_window.Panel_GM30 != null)
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => MainData.main_window.Panel_GM30.SetPickColor(Device_GM30.CurrentLED)));
            }

            //亮度
            switch (Device_GM30.CurrentBrightness)
            {
                case 77: brightness = 1; break;
                case 153: brightness = 2; break;
                case 255: brightness = 3; break;
                default: brightness = 0; break;
            }

            //速度
            switch (style)
            {
                // The speed and fade-out tables are the same as in GM30_LoadDataFromProfile, keyed
                // on the requested style, and unmatched codes likewise keep speed 3 and the
                // previous GM30_Fadeout.
                case 0x02://color change
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 107: speed = 2; break;
                        case 99: speed = 3; break;
                        case 111: speed = 1; break;
                    }
                    break;
                case 0x03:// color flash
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 99: speed = 1; break;
                        case 98: speed = 2; break;
                        case 96: speed = 3; break;
                    }
                    break;
                case 0x04:// color jump
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 101: speed = 2; break;
                        case 96: speed = 3; break;
                        case 103: speed = 1; break;
                    }
                    break;
                case 0x05:// color breath
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 110: speed = 1; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 2: GM30_Fadeout = 0; break;
                        case 1: GM30_Fadeout = 1; break;
                        case 0: GM30_Fadeout = 2; break;
                    }
                    break;
                case 0x06:// endless
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 120: speed = 2; break;
                        case 110: speed = 3; break;
                        case 130: speed = 1; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10: GM30_Fadeout = 0; break;
                        case 70: GM30_Fadeout = 1; break;
                        case 255: GM30_Fadeout = 2; break;
                    }
                    break;
                case 0x07:// audio
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 100: speed = 1; break;
                        case 97: speed = 2; break;
                        case 96: speed = 3; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10: GM30_Fadeout = 1; break;
                        case 5: GM30_Fadeout = 2; break;
                        case 15: GM30_Fadeout = 0; break;
                    }
                    break;
                case 0x08:// meteor
                    switch (Device_GM30.CurrentSpeed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 107: speed = 1; break;
                    }
                    switch (Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10: GM30_Fadeout = 1; break;
                        case 5: GM30_Fadeout = 2; break;
                        case 15: GM30_Fadeout = 0; break;
                    }
                    break;
                case 0x09:// user define

                    if (MainData.main_window.Panel_GM30 != null)
                    {
                        r = Device_GM30.CurrentLED[MainData.main_window.Panel_GM30.pick_color_int * 3];
                        g = Device_GM30.CurrentLED[(MainData.main_window.Panel_GM30.pick_color_int * 3) + 1];
                        b = Device_GM30.CurrentLED[(MainData.main_window.Panel_GM30.pick_color_int * 3) + 2];
                    }
                    else
                    {
                        r = Device_GM30.CurrentLED[0];
                        g = Device_GM30.CurrentLED[1];
                        b = Device_GM30.CurrentLED[2];
                    }
                    break;
                default:
                    break;
            }

            //方向
            GM30_Direction = Device_GM30.CurrentDirection;

            //rgb值
            if ((style == 0x02 || style == 0x05 || style == 0x06 ||
                style == 0x07 || style == 0x08) && Device_GM30.CurrentRGBColor == 255)
                rgbmode = true;
            else
                rgbmode = false;

            // As above, RGB mode stores red as the colour.
            if (rgbmode)
            {
                r = 0xff;
                g = 0x00;
                b = 0x00;
            }

            // Turns an unrecognised brightness code into the off style before the write-back step.
            if (brightness == 0)
            {
                brightness = 1;
                style = 0x00;
            }

            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    if (style < MainData.List_PartItem[ItemIndex].Style.Count)
                        MainData.List_PartItem[ItemIndex].StyleSelectIndex = style;

                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;

                    if (speed < 1)
                        speed = 1;
                    if (speed > MainData.List_PartItem[ItemIndex].Speed[0])
                        speed = (byte)MainData.List_PartItem[ItemIndex].Speed[0];
                    if (brightness < 1)
                        brightness = 1;
                    if (brightness > MainData.List_PartItem[ItemIndex].Brightness[0])
                        brightness = (byte)MainData.List_PartItem[ItemIndex].Brightness[0];

                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                    MainData.List_PartItem[ItemIndex].Brightness[1] = brightness;

                    MainData.List_PartItem[ItemIndex].RGBMode = rgbmode;
                }
            }
        }

        /// <summary>
        /// Reads the active effect from the GM31 device (VID 0x0DB0, PID 0x0D31), opening it on
        /// every call, then writes style, colour and clamped speed and brightness to its entry and
        /// saves the data.
        /// </summary>
        public static void GM31_LoadDataFromProfile()
        {
            byte r = 0xff;
            byte g = 0x00;
            byte b = 0x00;
            byte speed = 0x03;
            byte brightness = 0x01;
            int style_index = 0;
            bool rgbmode = false;

            string device = "VID_0DB0&PID_0D31";

            // GetStyle depends on the Style that GetCurrentStyle sets, so the three calls must
            // stay in this order.
            Device_GM31.Init();
            Device_GM31.GetCurrentStyle();
            Device_GM31.GetStyle(Device_GM31.Style);

            // The device numbers its first four styles differently from the UI: 0 to 1 (static), 1
            // to 3 (scan), 2 to 2 (pulsate), 3 to 4 (wheel). Other codes add one, and 0xFE becomes
            // 0.
            switch (Device_GM31.Style)
            {
                case 0:
                    style_index = 1;
                    break;
                case 1:
                    style_index = 3;
                    break;
                case 2:
                    style_index = 2;
                    break;
                case 3:
                    style_index = 4;
                    break;
                default:
                    style_index = Device_GM31.Style + 1;
                    break;
                case 0xFE://off
                    style_index = 0;
                    break;
            }

            // The colour is copied unchanged for every style; rgbmode is never set in this method,
            // so RGBMode is always written as false.
            r = Device_GM31.Color_R;
            g = Device_GM31.Color_G;
            b = Device_GM31.Color_B;

            //亮度 & 速度
            switch (style_index)
            {
                // The brightness scale depends on the style. Static, wheel and pulsate use 77, 153
                // and 255, and scan uses 38, 77 and 127. Styles outside 1–4 keep brightness 1 and
                // speed 3 and never reach the off rule below.
                case 1://static
                case 4://wheel
                    switch (Device_GM31.Brightness)
                    {
                        case 77: brightness = 1; break;
                        case 153: brightness = 2; break;
                        case 255: brightness = 3; break;
                        default: brightness = 0; break;
                    }
                    break;
                case 3://scan
                    // Scan speed codes 0x37, 0x2D and 0x23 (55, 45 and 35) map to UI speeds 1, 2
                    // and 3; an unmatched code keeps speed 3.
                    switch (Device_GM31.Speed)
                    {
                        case 0x2D: speed = 2; break;
                        case 0x23: speed = 3; break;
                        case 0x37: speed = 1; break;
                    }
                    switch (Device_GM31.Brightness)
                    {
                        case 38: brightness = 1; break;
                        case 77: brightness = 2; break;
                        case 127: brightness = 3; break;
                        default: brightness = 0; break;
                    }
                    break;
                case 2://pulsate
                    // Pulsate uses the speed codes 111, 103 and 99 for UI speeds 1, 2 and 3.
                    switch (Device_GM31.Speed)
                    {
                        case 103: speed = 2; break;
                        case 99: speed = 3; break;
                        case 111: speed = 1; break;
                    }
                    switch (Device_GM31.Brightness)
                    {
                        case 77: brightness = 1; break;
                        case 153: brightness = 2; break;
                        case 255: brightness = 3; break;
                        default: brightness = 0; break;
                    }
                    break;
            }

            // For styles 1–4 an unrecognised brightness code turns the result into the off style
            // with brightness 1.
            if (brightness == 0)
            {
                brightness = 1;
                style_index = 0x00;
            }

            int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (ItemIndex > -1)
            {
                if (MainData.List_PartItem[ItemIndex].LEDEffect)
                {
                    // A style index at or beyond the entry's style count leaves the selection as
                    // it was, while the other values are still written.
                    if (style_index < MainData.List_PartItem[ItemIndex].Style.Count)
                        MainData.List_PartItem[ItemIndex].StyleSelectIndex = style_index;

                    MainData.List_PartItem[ItemIndex].RGBValue[0] = r;
                    MainData.List_PartItem[ItemIndex].RGBValue[1] = g;
                    MainData.List_PartItem[ItemIndex].RGBValue[2] = b;

                    if (speed < 1)
                        speed = 1;
                    if (speed > MainData.List_PartItem[ItemIndex].Speed[0])
                        speed = (byte)MainData.List_PartItem[ItemIndex].Speed[0];
                    if (brightness < 1)
                        brightness = 1;
                    if (brightness > MainData.List_PartItem[ItemIndex].Brightness[0])
                        brightness = (byte)MainData.List_PartItem[ItemIndex].Brightness[0];

                    MainData.List_PartItem[ItemIndex].Speed[1] = speed;
                    MainData.List_PartItem[ItemIndex].Brightness[1] = brightness;

                    MainData.List_PartItem[ItemIndex].RGBMode = rgbmode;
                }
            }

            // SaveData(true) runs even when no entry was found or LEDEffect is false; no other
            // loader in this class calls it.
            MainData.SaveData(true);
        }
    }
}
