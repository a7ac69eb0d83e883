/*
 * Drives the lighting of a USB HID device (vendor ID 0x0DB0, product ID 0x0D51) through the
 * PelravelHid library, and converts between slider levels, combo-box items and device byte values.
 * Nearly every exchange writes a 65-byte request from SetFeatureData, reads a 65-byte reply into
 * GetFeatureData, and retries up to ten times until the reply echoes the command bytes.
 * EnableRemoteControl opens the shared static handle and DisableRemoteControl closes it, so Save,
 * SetCustomize, SetIntoCustomize and the per-group customize calls must run between the two. The
 * public effect fields are filled by the Set and GetProfileStyle methods, chosen by
 * ReSetProfileStyle and sent by SetInitStyle.
 */
using PelravelHid;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Xml.Serialization;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Each instance keeps its own request and reply buffers and its own effect fields, but the
    /// device handle, the version strings and the zone lists are static and shared by every
    /// instance.
    /// </summary>
    public class Class_GM51
    {
        /// <summary>
        /// Open device handle shared by all instances, with zero meaning closed. Init replaces it
        /// on each call, and CloseDevice resets it to zero only after the library reports a
        /// successful close, so a failed close leaves the old value in place.
        /// </summary>
        private static nint device = IntPtr.Zero;
        /// <summary>
        /// USB vendor and product IDs used for every presence check and open; ReSetProfileStyle
        /// matches the same pair as the text "VID_0DB0&amp;PID_0D51" in the part and profile lists.
        /// </summary>
        private const ushort VID_GM51 = 0x0DB0;
        private const ushort PID_GM51 = 0x0D51;
        /// <summary>
        /// Asks the library whether a device with this vendor and product ID is present, without
        /// opening it. Only a return value of exactly 1 counts as connected, so every other result,
        /// including any error code the library may return, yields false.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (PelravelHid.HID_Basic.IsDeviceConnect(VID_GM51, PID_GM51, 0, 0) == 1)
            {


                return true;


            }
            else
            {


                return false;


            }
        }
        /// <summary>
        /// Opens the device for overlapped I/O and stores the handle in the shared field, returning
        /// false when the library hands back a zero handle. The main window's bMouseHotkey_Device
        /// flag is set before the open attempt and stays set even when the open fails. The callers
        /// in this class go on with their exchanges whether or not the open succeeded.
        /// </summary>
        public bool Init()
        {
            MainData.main_window.bMouseHotkey_Device = true;
            device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_GM51, PID_GM51, 1, 0, 1);

            if (device != IntPtr.Zero)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Closes the shared handle and clears it to zero on success. On failure it returns false
        /// and keeps the handle value, so a later Init simply overwrites it with a new one.
        /// </summary>
        public bool CloseDevice()
        {
            if (PelravelHid.HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Version text built by GetVersion from single reply bytes; being static, every instance
        /// sees the value from the most recent read, and it stays empty until the first read.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";
        /// <summary>
        /// Opens the device, sends command bytes 0x12 and 0x20, retries until the reply repeats
        /// them in bytes 1 and 2, builds the version strings and closes the device again. Because
        /// it opens and closes the handle on its own, calling it between EnableRemoteControl and
        /// DisableRemoteControl would leave the shared handle zero for the rest of that pair.
        /// </summary>
        public void GetVersion()
        {
            Init();

            for (int i = 0; i < 10; i++)
            {
                // Both buffers are cleared on every attempt, so every request byte not set below
                // goes out as zero and a reply left from an earlier command cannot satisfy the
                // check after the read.
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);


                // Byte 0 is never set and stays zero; bytes 1 and 2 carry the command pair, and
                // the reply is recognised only by those two bytes coming back unchanged.
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;



                // One attempt is exactly one write of all 65 bytes followed by one read. The
                // return values of both calls are not examined, so success is judged solely by the
                // echo check below.
                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                // If none of the ten attempts is echoed the loop simply ends, and the version is
                // built from whatever the last reply left in the buffer.
                if (GetFeatureData[1] == 0x12 && GetFeatureData[2] == 0x20)
                {

                    break;
                }
            }

            // Takes the bytes at offsets 11, 15, 17, 21 and 23 as characters and joins them as
            // X.YY.ZZ; for example, the characters '1', '0', '2', '0', '5' at those offsets give
            // "1.02.05". OldVersion keeps only the last two characters, "05" in that example.
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]) + "." + Convert.ToChar(GetFeatureData[21]) + Convert.ToChar(GetFeatureData[23]);
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]);

            // The handle opened at the start of this method is closed here, so after GetVersion
            // the shared handle is zero if the close succeeded.
            CloseDevice();


        }
        /// <summary>
        /// Opens the device and sends 0x41 with 0x80, retrying until the pair is echoed. It
        /// deliberately leaves the handle open: every device call made after it uses that handle
        /// until DisableRemoteControl closes it, and it also runs when the open failed.
        /// </summary>
        public void EnableRemoteControl()
        {
            Init();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                // Byte 2 is the only difference from DisableRemoteControl, which sends 0x00 under
                // the same command byte 0x41 and checks for that value instead.
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;



                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);




                System.Threading.Thread.Sleep(10);

                // When none of the ten attempts is echoed, the handle still stays open and the
                // calling method carries on exactly as if the enable had been acknowledged.
                if (GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x80)
                {

                    break;
                }
            }

        }
        /// <summary>
        /// Sends 0x41 with 0x00 on the handle that EnableRemoteControl opened, then closes it. It
        /// never opens the device itself, so it only reaches the device after EnableRemoteControl;
        /// afterwards any further device call needs a fresh EnableRemoteControl or Init.
        /// </summary>
        public void DisableRemoteControl()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;



                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);


                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x00)
                {

                    break;
                }
            }

            CloseDevice();

        }

        /// <summary>
        /// Device effect code in the LED_Effect numbering, not the combo-box numbering. It selects
        /// the conversion tables in SetSpeed, SetBrightness and SetFadeOut and is sent as byte 5 of
        /// the style commands.
        /// </summary>
        public byte Style;
        /// <summary>
        /// The colour starts as pure red and keeps that value until a setter, a profile load or a
        /// device read replaces it.
        /// </summary>
        public byte Color_R = 0xff;
        public byte Color_G = 0x00;
        public byte Color_B = 0x00;
        /// <summary>
        /// Colour-mode byte sent at offset 9 of the parameter block. The SetLED_ helpers put 0xff
        /// here for Steady, Breath, ColorCycle, Wave and Dance; SetColor writes 1 or 8 when
        /// bColorRGB is set (8 only for Reactive) and 0 when it is not.
        /// </summary>
        public byte Color_RGB = 0x00;
        /// <summary>
        /// Read only by SetColor to choose between the mixed-mode value and 0; the flag itself is
        /// never sent to the device.
        /// </summary>
        public bool bColorRGB = false;
        /// <summary>
        /// These hold raw device bytes, not slider levels; SetSpeed, SetBrightness, SetFadeOut and
        /// GetProfileStyle turn levels into them before SetIntoStyle sends them.
        /// </summary>
        public byte Speed;
        public byte FadeOutSpeed;
        public byte Brightness;
        public byte Direction;
        /// <summary>
        /// Zone style codes from the last SetCustomize call, stored whether or not the device
        /// accepted that request.
        /// </summary>
        public byte LED_Zone_Middle;
        public byte LED_Zone_Left;
        public byte LED_Zone_Right;

        /// <summary>
        /// Zone codes captured by SetProfileStyle_Customize from the static List_ZoneData, or all
        /// zero when it holds no data; ReSetCustomize sends these back to the device.
        /// </summary>
        public byte LED_Zone_Middle_init;
        public byte LED_Zone_Left_init;
        public byte LED_Zone_Right_init;

        /// <summary>
        /// Zone styles read back by GetCustomize, already converted into the 0–6 zone-list
        /// numbering by CustomizeStyleToItem.
        /// </summary>
        public byte LED_Zone_Middle_Style;
        public byte LED_Zone_Left_Style;
        public byte LED_Zone_Right_Style;


        /// <summary>
        /// Copies the current effect fields into InitData and records Style in init_Style, which
        /// lets ReSetProfileStyle restore this state later without asking the device again. Once
        /// init_Style is no longer -1, ReSetProfileStyle uses this cache and never calls here
        /// again.
        /// </summary>
        public void InitStyleData()
        {
            InitData.Speed = Speed;
            InitData.Dir = Direction;
            InitData.fadeout = FadeOutSpeed;
            InitData.RGB = Color_RGB;
            InitData.Brightness = Brightness;
            InitData.R = Color_R;
            InitData.G = Color_G;
            InitData.B = Color_B;
            init_Style = (int)Style;
        }


        /// <summary>
        /// -1 means nothing is cached yet; any other value is the cached device effect code. It is
        /// an int so that -1 cannot collide with a real byte code such as 0 for Steady.
        /// </summary>
        public int init_Style = -1;

        /// <summary>
        /// Twelve slots indexed directly by device group number. Every slot starts null until
        /// SetProfileStyle_Customize fills all twelve, so the per-group setters and
        /// GetLED_Customize_Data throw before then, and a group above 11 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[12];

        /// <summary>
        /// Cache of the effect parameters read from the device on the first profile visit without
        /// saved data; the initialiser values hold only until InitStyleData first overwrites them.
        /// </summary>
        public LED_Style_CustomData InitData = new LED_Style_CustomData()
        {
            Speed = 0x00,
            Dir = 0x00,
            R = 0xff,
            G = 0xff,
            B = 0xff,
            RGB = 0x00,
            Brightness = 0xff,
            fadeout = 0x00
        };

        /// <summary>
        /// Switches the device to the effect code held in Style using command 0x51 with 0x28,
        /// inside its own EnableRemoteControl/DisableRemoteControl pair. Only byte 5 carries data,
        /// so no speed, colour or brightness bytes are sent with it.
        /// </summary>
        public void SetStyle()
        {

            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                // Only bytes 1, 2 and 5 are set here; the remaining bytes of the 65-byte request
                // go out as zero after the clear.
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = Style;


                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                // Unlike the version and remote-control checks, this one also requires byte 5 to
                // repeat the style code, so a reply naming a different effect counts as a failed
                // attempt and is retried.
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28 && GetFeatureData[5] == Style)
                {

                    break;
                }
            }

            DisableRemoteControl();
        }
        /// <summary>
        /// Sends 0x40 with 99 and reads the active effect code from reply byte 10 into Style,
        /// inside its own remote-control pair. If no attempt is echoed, Style takes whatever byte
        /// 10 of the last reply holds.
        /// </summary>
        public void GetCurrentStyle()
        {

            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                // 99 is written in decimal here and compared in decimal below; in this reply the
                // effect code comes back in byte 10, not in byte 5 as with the other style
                // commands.
                SetFeatureData[1] = 0x40;
                SetFeatureData[2] = 99;



                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x40 && GetFeatureData[2] == 99)
                {

                    break;
                }
            }
            Style = GetFeatureData[10];
            DisableRemoteControl();
        }
        /// <summary>
        /// Reads the stored parameters of one effect with command 0x52 and 0x2b. The reply uses the
        /// same byte layout that SetIntoStyle writes under 0x51 and 0x2b: 5 style, 6 speed, 7
        /// direction, 8 fade-out, 9 colour mode, 10 brightness, 11 to 13 red, green and blue.
        /// </summary>
        public void GetStyle(byte Style)
        {

            EnableRemoteControl();


            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                // 82 is 0x52, the same value that the echo check below compares in hexadecimal.
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 0x2b;
                SetFeatureData[5] = Style;


                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x2b)
                {
                    break;
                }
            }

            // The parameter named Style hides the field, so this.Style is needed to store the
            // code. The echo check does not compare byte 5, so the stored code is whatever the
            // device returned there, not necessarily the one requested.
            this.Style = GetFeatureData[5];
            Speed = GetFeatureData[6];
            Direction = GetFeatureData[7];
            FadeOutSpeed = GetFeatureData[8];
            Color_RGB = GetFeatureData[9];
            Brightness = GetFeatureData[10];
            Color_R = GetFeatureData[11];
            Color_G = GetFeatureData[12];
            Color_B = GetFeatureData[13];

            DisableRemoteControl();
        }
        /// <summary>
        /// Fills the fields from the profile list without touching the device. Speed and brightness
        /// come from index 1 of the part item's arrays, and direction and fade-out come from the
        /// shared Multimedia values. A colour-mode part is sent as RGB flag 8 for Reactive and 1
        /// for the other styles, as SetColor does, and any other part as 0.
        /// </summary>
        public void GetProfileStyle(int PartItem, byte Style)
        {
            // The part item's Speed and Brightness entries are slider levels, not device bytes;
            // the SwitchInto helpers below turn them into bytes for the chosen style.
            int speedselect = MainData.List_PartItem[PartItem].Speed[1];
            int brightnessselect = MainData.List_PartItem[PartItem].Brightness[1];
            int fadeoutselect = Multimedia.GM51_Fadeout;
            this.Style = Style;
            // SwitchInttoSpeed returns 0 for styles without a speed table (Steady, Customize, Off)
            // and for unmatched levels. For Radar the result also depends on
            // Multimedia.GM51_Fadeout, the same value read into fadeoutselect above.
            Speed = SwitchInttoSpeed(Style, speedselect);
            Direction = (byte)Multimedia.GM51_Direction;
            // Only Radar maps the fade-out level (1 to 30, 2 to 20, 3 to 10); every other style
            // comes back as 10 whatever the level.
            FadeOutSpeed = SwitchInttoFadeOut(Style, fadeoutselect);
            if (MainData.List_PartItem[PartItem].RGBMode == true)
            {
                Color_RGB = (byte)(Style == 6 ? 8 : 1);
            }
            else
            {
                Color_RGB = 0;
            }

            // Brightness becomes 0 for a style or level without a case. SetIntoStyle later
            // replaces 0 with 0x33, but the Off path through SetLED_Off never reaches that
            // replacement.
            Brightness = SwitchInttoBright(Style, brightnessselect);
            // RGBValue must hold at least three entries; indexes 0, 1 and 2 become red, green and
            // blue, and the bytes are copied for every style.
            Color_R = MainData.List_PartItem[PartItem].RGBValue[0];
            Color_G = MainData.List_PartItem[PartItem].RGBValue[1];
            Color_B = MainData.List_PartItem[PartItem].RGBValue[2];


        }



        /// <summary>
        /// Sends 0x50 with 0x55 and retries until echoed, waiting 100 ms per attempt instead of the
        /// usual 10. It neither opens nor closes the device, so it only reaches the device inside
        /// an EnableRemoteControl/DisableRemoteControl pair, as when SetIntoCustomize is called
        /// with bSave set.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;



                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                // Each attempt waits 100 ms and prints a line to the console, so up to ten
                // attempts can block the caller for about a second.
                System.Threading.Thread.Sleep(100);

                Console.WriteLine("0D51 Save");


                if (GetFeatureData[1] == 0x50 && GetFeatureData[2] == 0x55)
                {

                    break;
                }
            }
        }
        /// <summary>
        /// Sends a complete effect in two steps inside one remote-control pair: first the parameter
        /// block with 0x51 and 0x2b, then the switch to that effect with 0x51 and 0x28, the request
        /// SetStyle also sends. Callers must set the effect fields first; the style byte comes from
        /// the argument.
        /// </summary>
        public void SetIntoStyle(byte style)
        {
            EnableRemoteControl();
            //Confirm Style_Data
            if (Brightness == 0)//avoid Data abnorma
            {
                // A zero brightness, which SwitchInttoBright returns for unmatched input, is sent
                // as 0x33, the lowest level of the 0x33-step scale.
                Brightness = 0x33;
            }

            for (int i = 0; i < 10; i++)
            {

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x2b;
                // Bytes 5 to 13 follow the layout GetStyle reads back, so reading an effect with
                // GetStyle and sending it with SetIntoStyle resends the same values, apart from a
                // zero brightness.
                SetFeatureData[5] = style;
                SetFeatureData[6] = Speed;
                SetFeatureData[7] = Direction;
                SetFeatureData[8] = FadeOutSpeed;
                SetFeatureData[9] = Color_RGB;
                SetFeatureData[10] = Brightness;
                SetFeatureData[11] = Color_R;
                SetFeatureData[12] = Color_G;
                SetFeatureData[13] = Color_B;

                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x2b && GetFeatureData[5] == style)
                {

                    break;
                }
            }

            // The second step runs once the parameter loop has finished, whether or not that loop
            // saw an echo; each step has its own budget of ten attempts.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = style;


                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28 && GetFeatureData[5] == style)
                {

                    break;
                }
            }



            // Style takes the code echoed in the last reply of the second step, so if no attempt
            // matched it holds whatever byte 5 of that reply contained.
            Style = GetFeatureData[5];
            DisableRemoteControl();
        }


        /// <summary>
        /// Off (0xfe) is sent without a parameter block, through SetStyle only, so every other
        /// effect field keeps its current value.
        /// </summary>
        public void SetLED_Off()
        {
            Style = Convert.ToByte(LED_Effect.Off);
            SetStyle();

        }
        /// <summary>
        /// Stores the arguments in the fields and sends them through SetIntoStyle. Speed, Direction
        /// and FadeOutSpeed are left as they are, so their current values go out in the parameter
        /// block as well.
        /// </summary>
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Steady);
            this.Brightness = Brightness;
            Color_RGB = 0xff;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);

        }
        /// <summary>
        /// Breath updates speed, brightness and colour; Direction and FadeOutSpeed keep their
        /// earlier values and are sent along unchanged.
        /// </summary>
        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Breath);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xff;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);

        }
        /// <summary>
        /// ColorCycle pins FadeOutSpeed to 0x0A (10), the same value SetFadeOut gives this style at
        /// every level, and keeps the current Direction.
        /// </summary>
        public void SetLED_ColorCycle(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.ColorCycle);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xff;
            FadeOutSpeed = 0x0A;

            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);

        }
        /// <summary>
        /// Wave takes its direction from the caller and pins FadeOutSpeed to 0x0A (10), like
        /// ColorCycle.
        /// </summary>
        public void SetLED_Wave(byte Speed, byte Dir, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Wave);
            this.Speed = Speed;
            this.Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = 0x0A;
            Color_RGB = 0xff;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);

        }
        /// <summary>
        /// RGBColor goes straight into Color_RGB, and 1 or 8 also set Direction to 0x80 while any
        /// other value sets 0x00, the same pairing SetColor uses for Reactive. FadeOutSpeed is
        /// fixed at 0x10 (16), replacing any value SetFadeOut chose; 16 is SetFadeOut's level-3
        /// value for this style.
        /// </summary>
        public void SetLED_Reactive(byte Speed, byte RGBColor, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Reactive);
            this.Speed = Speed;
            this.Brightness = Brightness;
            FadeOutSpeed = 0x10;
            if (RGBColor == 1 || RGBColor == 8)
            {
                Direction = 0x80;
            }
            else
            {
                Direction = 0x00;

            }
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);

        }
        /// <summary>
        /// Dance takes no colour: the colour fields keep their current values and Color_RGB is
        /// 0xff. Direction is fixed at 0x80 and FadeOutSpeed at 0x0A, replacing the 64, 32 or 16
        /// that SetFadeOut may have chosen.
        /// </summary>
        public void SetLED_Dance(byte Speed, byte Brightness)
        {
            Style = Convert.ToByte(LED_Effect.Dance);
            Color_RGB = 0xff;
            this.Speed = Speed;
            Direction = 0x80;
            this.Brightness = Brightness;
            FadeOutSpeed = 0x0A;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Radar is the only helper that takes every parameter from its arguments, fade-out and
        /// colour mode included, so nothing set earlier by SetFadeOut or SetColor survives unless
        /// the caller passes it in.
        /// </summary>
        public void SetLED_Radar(byte Speed, byte Dir, byte Brightness, byte fadeout, byte RGBColor, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Radar);
            this.Speed = Speed;
            this.Direction = Dir;
            this.Brightness = Brightness;
            this.FadeOutSpeed = fadeout;
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);

        }


        /// <summary>
        /// Dispatches on a device effect code to the matching SetLED_ helper and feeds it the
        /// current fields, so it resends the state this object already holds. Codes without a case
        /// do nothing at all. Every branch opens and closes the device through the helpers it
        /// calls.
        /// </summary>
        public void SetInitStyle(byte Style)
        {
            switch (Style)
            {
                case 0:

                    // The cases pass the current fields back into the helpers, so the fields are
                    // rewritten with the same values plus each helper's fixed ones, such as
                    // ColorCycle's fade-out of 10.
                    SetLED_Steady(Brightness, Color_R, Color_G, Color_B);
                    break;
                case 4:
                    SetLED_Breath(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 1:
                    SetLED_ColorCycle(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 5:
                    SetLED_Wave(Speed, Direction, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 6:
                    SetLED_Reactive(Speed, Color_RGB, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 2:
                    SetLED_Dance(Speed, Brightness);
                    break;
                case 3:
                    SetLED_Radar(Speed, Direction, Brightness, FadeOutSpeed, Color_RGB, Color_R, Color_G, Color_B);
                    break;
                // Customize needs three device steps in one open session: the zone assignment,
                // then the switch to effect 7 through SetIntoCustomize, without saving. The group
                // base is (CurrentProfileIndex − 1) × 3, so profile 2 gives base 3 and the zones
                // use groups 3, 4 and 5; a profile index of 0 would wrap to (byte)(−3) = 253.
                case 7:
                    EnableRemoteControl();
                    SetCustomize(List_ZoneData.Zone_Middle, List_ZoneData.Zone_Left, List_ZoneData.Zone_Right, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
                    SetIntoCustomize();
                    DisableRemoteControl();
                    break;
                case 254:
                    SetLED_Off();
                    break;
            }


        }
        /// <summary>
        /// Turns a speed level of 1 to 3 into the device byte for the current Style. Levels outside
        /// 1 to 3 and styles without a case (Steady 0, Customize 7, Off 254) leave Speed unchanged.
        /// Each style has its own three values; for example level 2 on Breath (4) gives 103.
        /// </summary>
        public void SetSpeed(int Speed)
        {
            switch (this.Style)
            {
                // For Radar the value also depends on the fade-out slider, read here from the main
                // window. The three rows are the same ones SetFadeOut uses when it picks the speed
                // from the speed slider, so either order of moving the two sliders ends on the
                // same byte; fade-out 3 with speed 2 gives 54.
                case 3:
                    switch (Convert.ToInt32(MainData.main_window.Slider_FadeOut._slider.Value))
                    {
                        case 1:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 52;
                                    break;
                                case 2:
                                    this.Speed = 42;
                                    break;
                                case 3:
                                    this.Speed = 36;
                                    break;
                            }
                            break;
                        case 2:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 50;
                                    break;
                                case 2:
                                    this.Speed = 46;
                                    break;
                                case 3:
                                    this.Speed = 40;
                                    break;
                            }
                            break;
                        case 3:
                            switch (Speed)
                            {
                                case 1:
                                    this.Speed = 60;
                                    break;
                                case 2:
                                    this.Speed = 54;
                                    break;
                                case 3:
                                    this.Speed = 48;
                                    break;
                            }
                            break;
                    }
                    break;
                case 1:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 102;
                            break;
                        case 2:
                            this.Speed = 99;
                            break;
                        case 3:
                            this.Speed = 96;
                            break;
                    }
                    break;
                case 2:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 54;
                            break;
                        case 2:
                            this.Speed = 45;
                            break;
                        case 3:
                            this.Speed = 36;
                            break;
                    }
                    break;
                case 4:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 111;
                            break;
                        case 2:
                            this.Speed = 103;
                            break;
                        case 3:
                            this.Speed = 99;
                            break;
                    }
                    break;
                case 5:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 100;
                            break;
                        case 2:
                            this.Speed = 98;
                            break;
                        case 3:
                            this.Speed = 96;
                            break;
                    }
                    break;
                case 6:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 101;
                            break;
                        case 2:
                            this.Speed = 99;
                            break;
                        case 3:
                            this.Speed = 97;
                            break;
                    }
                    break;
            }


        }
        /// <summary>
        /// Maps a level of 1 to 5 to a device brightness by style. Steady, Dance, Breath and
        /// Reactive (0, 2, 4, 6) use steps of 0x33 up to 0xff, while ColorCycle, Radar and Wave (1,
        /// 3, 5) top out at 128; level 3 gives 0x99 (153) in the first group and 76 in the second.
        /// Other styles and levels leave Brightness unchanged.
        /// </summary>
        public void SetBrightness(int Brightness)
        {
            switch (this.Style)
            {
                case 0:
                case 2:
                case 4:
                case 6:
                    switch (Brightness)
                    {
                        case 1:
                            this.Brightness = 0x33;
                            break;
                        case 2:
                            this.Brightness = 0x66;
                            break;
                        case 3:
                            this.Brightness = 0x99;
                            break;
                        case 4:
                            this.Brightness = 0xcc;
                            break;
                        case 5:
                            this.Brightness = 0xff;
                            break;
                    }
                    break;
                case 1:
                case 3:
                case 5:
                    switch (Brightness)
                    {
                        case 1:
                            this.Brightness = 26;
                            break;
                        case 2:
                            this.Brightness = 51;
                            break;
                        case 3:
                            this.Brightness = 76;
                            break;
                        case 4:
                            this.Brightness = 106;
                            break;
                        case 5:
                            this.Brightness = 128;
                            break;
                    }
                    break;


            }
        }
        /// <summary>
        /// Converts a fade-out level into a device byte for the current Style. Steady, ColorCycle,
        /// Breath, Wave and Off get a fixed 10 whatever the level; Reactive uses 4, 8, 16 and Dance
        /// 64, 32, 16 for levels 1 to 3. Customize (7) and other codes leave both fields unchanged.
        /// </summary>
        public void SetFadeOut(int FadeOut)
        {



            switch (this.Style)
            {
                // Radar's levels run downwards (level 1 is 30, level 3 is 10), and because its
                // speed table depends on fade-out, the speed byte is re-picked from the speed
                // slider's current level using the matching row of SetSpeed.
                case 3:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 30;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    Speed = 52;
                                    break;
                                case 2:
                                    Speed = 42;
                                    break;
                                case 3:
                                    Speed = 36;
                                    break;
                            }
                            break;
                        case 2:
                            this.FadeOutSpeed = 20;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    Speed = 50;
                                    break;
                                case 2:
                                    Speed = 46;
                                    break;
                                case 3:
                                    Speed = 40;
                                    break;
                            }
                            break;
                        case 3:
                            this.FadeOutSpeed = 10;
                            switch (Convert.ToInt32(MainData.main_window.Slider_Speed._slider.Value))
                            {
                                case 1:
                                    Speed = 60;
                                    break;
                                case 2:
                                    Speed = 54;
                                    break;
                                case 3:
                                    Speed = 48;
                                    break;
                            }
                            break;
                    }
                    break;

                case 0:
                case 1:
                case 4:
                case 5:
                case 254:
                    FadeOutSpeed = 10;

                    break;
                case 6:
                    switch (FadeOut)
                    {
                        case 1:
                            this.FadeOutSpeed = 4;
                            break;
                        case 2:
                            this.FadeOutSpeed = 8;
                            break;
                        case 3:
                            this.FadeOutSpeed = 16;
                            break;
                    }
                    break;
                case 2:
                    switch (FadeOut)
                    {
                        case 1:
                            this.FadeOutSpeed = 64;
                            break;
                        case 2:
                            this.FadeOutSpeed = 32;
                            break;
                        case 3:
                            this.FadeOutSpeed = 16;
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Stores the colour and derives Color_RGB from bColorRGB: the mixed mode is 8 for Reactive
        /// and 1 for every other style, and the single mode is 0. Reactive also carries the mode in
        /// Direction (0x80 mixed, 0x00 single). Nothing is sent to the device here; a later
        /// SetIntoStyle or SetInitStyle sends it.
        /// </summary>
        public void SetColor(byte ColorR, byte ColorG, byte ColorB)
        {
            if (bColorRGB)
            {
                
                if (this.Style == 6)//reactive
                {
                    Color_RGB = 8;
                    Direction = 0x80;
                    
                }
                else
                { 
                    Color_RGB = 1;
                }
                
            }
            else
            {
                if (this.Style == 6)
                {
                    Color_RGB = 0;
                    Direction = 0x00;
                }
                else
                {
                    Color_RGB = 0;
                }
            }
            Color_R = ColorR;
            Color_G = ColorG;
            Color_B = ColorB;
        }
        /// <summary>
        /// Picks the source of the current profile's effect and sends it with SetInitStyle. With no
        /// saved entry for this device, the first call reads the device and caches the result, and
        /// later calls restore that cache. A saved entry with a found style is loaded from the
        /// profile list; a saved entry without one is read from the device again. Exceptions are
        /// logged and swallowed, so a failure partway leaves earlier field changes in place and
        /// nothing is sent.
        /// </summary>
        public void ReSetProfileStyle()
        {
            try
            {
                int style_index = -1;
                int SelectStyleIndex = -1;
                int profile_index = -1;
                int device_index = -1;
                // device_index is the position in the part list, later passed to LoadProfileData
                // and GetProfileStyle; -1 means this device is not in the list, which ends the
                // method below.
                device_index = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D51");
                // Profile 0 stops early because the profile arrays below are read at
                // CurrentProfileIndex − 1, which would be −1 for it.
                if (MainData.main_window.CurrentProfileIndex == 0)
                {
                    return;
                }
                if (device_index == -1)
                { 
                    return;
                }
                // A profile without any device list is handled exactly like one whose list has no
                // entry for this device.
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                {
                    profile_index = -1;
                }
                else
                {
                    profile_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals("VID_0DB0&PID_0D51"));
                }

                if (profile_index.Equals(-1))
                {
                    // First visit without saved data: the device is asked for its active effect
                    // code, then for that effect's parameters, and the result is cached.
                    // GetCurrentStyle and GetStyle each open and close the device on their own.
                    if (init_Style == -1)
                    {
                        GetCurrentStyle();
                        GetStyle(Style);
                        InitStyleData();
                    }
                    else
                    {
                        // Later visits restore the cached state field by field instead of reading
                        // the device again, and the per-key modified flag in DataCenter is cleared
                        // at the same time.
                        Speed = InitData.Speed;
                        Direction = InitData.Dir;
                        FadeOutSpeed = InitData.fadeout;
                        Color_RGB = InitData.RGB;
                        Brightness = InitData.Brightness;
                        Color_R = InitData.R;
                        Color_G = InitData.G;
                        Color_B = InitData.B;
                        Style = (byte)init_Style;
                        DataCenter.bModified_PerKey = false;
                    }
                   

                }
                else
                {
                    // SelectStyleIndex is a combo-box item number. Its StyleData entry is looked
                    // up by StyleIndex, and SwitchItemToStyle turns the same number into a device
                    // code below; for example item 2 (Breath) becomes code 4.
                    SelectStyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[profile_index].StyleSelectIndex;
                    style_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[profile_index].StyleData.FindIndex(x => x.StyleIndex.Equals(SelectStyleIndex));

                    // A selection without stored style data falls back to reading the device's
                    // current effect; unlike the branch above, the result is not cached in
                    // InitData.
                    if (style_index.Equals(-1))
                    {
                        GetCurrentStyle();
                        GetStyle(Style);
                    }
                    else
                    {
                        MainData.main_window.profileFunction.LoadProfileData(device_index, MainData.main_window.CurrentProfileIndex - 1, profile_index, style_index);
                        Style = SwitchItemToStyle((byte)SelectStyleIndex);

                        GetProfileStyle(device_index, Style);

                        // ProfileInfo.cfg holds the last per-key profile index. When that value is
                        // set (not "-1") and differs from the current profile, the main window's
                        // per-key UI is locked; the INI value is read twice with the same default.
                        Class_INI ini = new Class_INI("ProfileInfo.cfg");
                        if (MainData.main_window.CurrentProfileIndex.ToString() != ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                        {
                            if (MainData.main_window.CurrentProfileIndex != 0)
                            {
                                MainData.main_window.PerKey_UI_Lock();
                            }
                         

                        }
                    }
                }
                // Every path that gets past the early returns ends here, so whichever fields were
                // chosen are sent to the device; for code 7 this also sends the zone assignment.
                SetInitStyle(Style);
            }
            catch
            {
                MainData.LogMessage.WriteErrLog("-GM51 ReSetProfileStyle Fail");
            }


        }
        /// <summary>
        /// Switches the device to effect 7 (Customize) with 0x51 and 0x28 on the already-open
        /// handle, then saves when bSave is true. It has no open or close of its own, so it must
        /// run inside an EnableRemoteControl/DisableRemoteControl pair.
        /// </summary>
        public void SetIntoCustomize(bool bSave = false)
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                // Byte 5 is fixed at 7, LED_Effect.Customize, making this the same request
                // SetStyle would send with Style 7; the echo check below does not compare byte 5.
                SetFeatureData[5] = 0x07;


                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x28)
                {

                    break;
                }
            }
            if (bSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Assigns a style code and a stored group to each zone with 0x51 and 0x91, as a run of
        /// (style, group) pairs: the middle zone one pair at bytes 5–6 with Group + 1, the left
        /// zone four pairs at 7–14 with Group, the right zone four pairs at 15–22 with Group + 2.
        /// For Group 3 that gives middle 4, left 3, right 5. The caller must hold the open handle.
        /// </summary>
        public void SetCustomize(byte middle, byte left, byte right, byte Group)
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x91;
            // Byte 3 holds 0xff here, where the group commands under the same 0x51 and 0x91 pair
            // carry a group number instead.
            SetFeatureData[3] = 0xff;

            SetFeatureData[5] = middle;
            SetFeatureData[6] = (byte)(Group + 1);

            SetFeatureData[7] = left;
            SetFeatureData[8] = Group;
            SetFeatureData[9] = left;
            SetFeatureData[10] = Group;
            SetFeatureData[11] = left;
            SetFeatureData[12] = Group;
            SetFeatureData[13] = left;
            SetFeatureData[14] = Group;



            SetFeatureData[15] = right;
            SetFeatureData[16] = (byte)(Group + 2);

            SetFeatureData[17] = right;
            SetFeatureData[18] = (byte)(Group + 2);
            SetFeatureData[19] = right;
            SetFeatureData[20] = (byte)(Group + 2);
            SetFeatureData[21] = right;
            SetFeatureData[22] = (byte)(Group + 2);

            LED_Zone_Middle = middle;
            LED_Zone_Left = left;
            LED_Zone_Right = right;

            // Sent once, without retry or echo check; the reply is read into GetFeatureData and
            // not examined before the 10 ms pause.
            PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

        }
        /// <summary>
        /// Reads the zone assignment back with 0x52, 0x91 and 0xff inside its own remote-control
        /// pair. This loop has no pause between attempts; the 10 ms wait comes only after it,
        /// before the device is closed.
        /// </summary>
        public void GetCustomize()
        {
            EnableRemoteControl();
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);


                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = 0xff;


                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x91)
                {

                    break;
                }
            }
            // Bytes 5, 7 and 15 are the first style byte of the middle, left and right runs that
            // SetCustomize writes, so one byte per zone is enough to recover each zone's style.
            LED_Zone_Middle_Style = CustomizeStyleToItem(GetFeatureData[5]);
            LED_Zone_Left_Style = CustomizeStyleToItem(GetFeatureData[7]);
            LED_Zone_Right_Style = CustomizeStyleToItem(GetFeatureData[15]);
            System.Threading.Thread.Sleep(10);
            DisableRemoteControl();
        }
        /// <summary>
        /// Writes all seven effect settings of one stored group with 0x51, 0x91 and the group
        /// number in byte 3, on an already-open handle. From byte 5 the request holds 8-byte blocks
        /// ordered by device code, each starting at 5 + 8 × code: Steady 5, ColorCycle 13, Dance
        /// 21, Radar 29, Breath 37, Wave 45, Reactive 53. Each block holds speed, direction,
        /// fade-out, colour mode, brightness, red, green and blue.
        /// </summary>
        public void SetLED_Customize_Data(byte Group, LED_CustomData data)
        {


            //steady
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = Group;

                // Steady sends fixed bytes for speed and direction (0) and for fade-out and colour
                // mode (0xff); only its brightness and colour come from the data.
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0xff;
                SetFeatureData[8] = 0xff;
                SetFeatureData[9] = data.SteadyData.Brightness;
                SetFeatureData[10] = data.SteadyData.R;
                SetFeatureData[11] = data.SteadyData.G;
                SetFeatureData[12] = data.SteadyData.B;
                // ColorCycle takes speed and brightness from the data, but its colour bytes 18 to
                // 20 are always 0xff, so a colour stored in ColorCycleData is not sent.
                SetFeatureData[13] = data.ColorCycleData.Speed;
                SetFeatureData[14] = 0x00;
                SetFeatureData[15] = 0xff;
                SetFeatureData[16] = 0xff;
                SetFeatureData[17] = data.ColorCycleData.Brightness;
                SetFeatureData[18] = 0xff;
                SetFeatureData[19] = 0xff;
                SetFeatureData[20] = 0xff;
                // Dance
                SetFeatureData[21] = data.DanceData.Speed;
                // Dance's direction, fade-out, colour mode and colour are all fixed here, so only
                // its speed and brightness are taken from DanceData.
                SetFeatureData[22] = 0x80;
                SetFeatureData[23] = 0x0A;
                SetFeatureData[24] = 0xff;
                SetFeatureData[25] = data.DanceData.Brightness;
                SetFeatureData[26] = 0xff;
                SetFeatureData[27] = 0xff;
                SetFeatureData[28] = 0xff;
                // Radar
                SetFeatureData[29] = data.RadarData.Speed;
                // Radar is the only block whose eight bytes all come from the data, colour mode
                // and fade-out included.
                SetFeatureData[30] = data.RadarData.Dir;
                SetFeatureData[31] = data.RadarData.fadeout;
                SetFeatureData[32] = data.RadarData.RGB;
                SetFeatureData[33] = data.RadarData.Brightness;
                SetFeatureData[34] = data.RadarData.R;
                SetFeatureData[35] = data.RadarData.G;
                SetFeatureData[36] = data.RadarData.B;
                //Breath
                SetFeatureData[37] = data.BreathData.Speed;
                // Breath's fade-out is always sent as 0x22 (34), the same value as the BreathData
                // default, whatever BreathData.fadeout holds.
                SetFeatureData[38] = 0x00;
                SetFeatureData[39] = 0x22;
                SetFeatureData[40] = 0xff;
                SetFeatureData[41] = data.BreathData.Brightness;
                SetFeatureData[42] = data.BreathData.R;
                SetFeatureData[43] = data.BreathData.G;
                SetFeatureData[44] = data.BreathData.B;
                //Wave
                SetFeatureData[45] = data.WaveData.Speed;
                SetFeatureData[46] = data.WaveData.Dir;
                SetFeatureData[47] = data.WaveData.fadeout;
                // Wave takes speed, direction, fade-out and brightness from the data but always
                // sends colour mode 0xff and a colour of 0, 0, 0.
                SetFeatureData[48] = 0xff;
                SetFeatureData[49] = data.WaveData.Brightness;
                SetFeatureData[50] = 0x00;
                SetFeatureData[51] = 0x00;
                SetFeatureData[52] = 0x00;
                //Reactive
                SetFeatureData[53] = data.ReactiveData.Speed;
                SetFeatureData[54] = data.ReactiveData.Dir;
                // Reactive's fade-out is always sent as 0x04, the ReactiveData default, while its
                // direction carries the mixed-colour flag set by SetLED_Customize_Color_Data.
                SetFeatureData[55] = 0x04;
                SetFeatureData[56] = data.ReactiveData.RGB;
                SetFeatureData[57] = data.ReactiveData.Brightness;
                SetFeatureData[58] = data.ReactiveData.R;
                SetFeatureData[59] = data.ReactiveData.G;
                SetFeatureData[60] = data.ReactiveData.B;

                PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                // A matching echo ends the loop before the pause, so the 10 ms wait only separates
                // attempts that failed.
                if (GetFeatureData[1] == 0x51 && GetFeatureData[2] == 0x91)
                {

                    break;
                }
                System.Threading.Thread.Sleep(10);
            }


        }
        /// <summary>
        /// Reads one stored group with 0x52, 0x91 and the group in byte 3, in one exchange without
        /// retry or echo check, and unpacks the same 8-byte blocks into LED_Custom_Group[Group].
        /// The group number is also the array index, so that slot must exist and be non-null, and
        /// the handle must already be open. Colour mode (block offset 3) is read only for Radar and
        /// Reactive.
        /// </summary>
        public void GetLED_Customize_Data(byte Group)
        {
            Array.Clear(SetFeatureData, 0, 65);


            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x91;
            SetFeatureData[3] = Group;
            PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

            //steady

            LED_Custom_Group[Group].SteadyData.Speed = GetFeatureData[5];
            LED_Custom_Group[Group].SteadyData.Dir = GetFeatureData[6];
            LED_Custom_Group[Group].SteadyData.fadeout = GetFeatureData[7];
            LED_Custom_Group[Group].SteadyData.Brightness = GetFeatureData[9];
            LED_Custom_Group[Group].SteadyData.R = GetFeatureData[10];
            LED_Custom_Group[Group].SteadyData.G = GetFeatureData[11];
            LED_Custom_Group[Group].SteadyData.B = GetFeatureData[12];

            LED_Custom_Group[Group].ColorCycleData.Speed = GetFeatureData[13];
            LED_Custom_Group[Group].ColorCycleData.Dir = GetFeatureData[14];
            LED_Custom_Group[Group].ColorCycleData.fadeout = GetFeatureData[15];
            LED_Custom_Group[Group].ColorCycleData.Brightness = GetFeatureData[17];
            LED_Custom_Group[Group].ColorCycleData.R = GetFeatureData[18];
            LED_Custom_Group[Group].ColorCycleData.G = GetFeatureData[19];
            LED_Custom_Group[Group].ColorCycleData.B = GetFeatureData[20];

            LED_Custom_Group[Group].DanceData.Speed = GetFeatureData[21];
            LED_Custom_Group[Group].DanceData.Dir = GetFeatureData[22];
            LED_Custom_Group[Group].DanceData.fadeout = GetFeatureData[23];
            LED_Custom_Group[Group].DanceData.Brightness = GetFeatureData[25];
            LED_Custom_Group[Group].DanceData.R = GetFeatureData[26];
            LED_Custom_Group[Group].DanceData.G = GetFeatureData[27];
            LED_Custom_Group[Group].DanceData.B = GetFeatureData[28];

            LED_Custom_Group[Group].RadarData.Speed = GetFeatureData[29];
            LED_Custom_Group[Group].RadarData.Dir = GetFeatureData[30];
            LED_Custom_Group[Group].RadarData.fadeout = GetFeatureData[31];
            LED_Custom_Group[Group].RadarData.RGB = GetFeatureData[32];
            LED_Custom_Group[Group].RadarData.Brightness = GetFeatureData[33];
            LED_Custom_Group[Group].RadarData.R = GetFeatureData[34];
            LED_Custom_Group[Group].RadarData.G = GetFeatureData[35];
            LED_Custom_Group[Group].RadarData.B = GetFeatureData[36];

            LED_Custom_Group[Group].BreathData.Speed = GetFeatureData[37];
            LED_Custom_Group[Group].BreathData.Dir = GetFeatureData[38];
            LED_Custom_Group[Group].BreathData.fadeout = GetFeatureData[39];
            LED_Custom_Group[Group].BreathData.Brightness = GetFeatureData[41];
            LED_Custom_Group[Group].BreathData.R = GetFeatureData[42];
            LED_Custom_Group[Group].BreathData.G = GetFeatureData[43];
            LED_Custom_Group[Group].BreathData.B = GetFeatureData[44];


            LED_Custom_Group[Group].WaveData.Speed = GetFeatureData[45];
            LED_Custom_Group[Group].WaveData.Dir = GetFeatureData[46];
            LED_Custom_Group[Group].WaveData.fadeout = GetFeatureData[47];
            LED_Custom_Group[Group].WaveData.Brightness = GetFeatureData[49];
            LED_Custom_Group[Group].WaveData.R = GetFeatureData[50];
            LED_Custom_Group[Group].WaveData.G = GetFeatureData[51];
            LED_Custom_Group[Group].WaveData.B = GetFeatureData[52];

            LED_Custom_Group[Group].ReactiveData.Speed = GetFeatureData[53];
            LED_Custom_Group[Group].ReactiveData.Dir = GetFeatureData[54];
            LED_Custom_Group[Group].ReactiveData.fadeout = GetFeatureData[55];
            LED_Custom_Group[Group].ReactiveData.RGB = GetFeatureData[56];
            LED_Custom_Group[Group].ReactiveData.Brightness = GetFeatureData[57];
            LED_Custom_Group[Group].ReactiveData.R = GetFeatureData[58];
            LED_Custom_Group[Group].ReactiveData.G = GetFeatureData[59];
            LED_Custom_Group[Group].ReactiveData.B = GetFeatureData[60];

        }

        /// <summary>
        /// Updates one style's colour in a stored group's local copy, keyed by device code: Steady
        /// 0, Breath 4, Reactive 6, Radar 3; other codes are ignored. Reactive keeps its
        /// mixed-colour flag in Dir (0x80 or 0) and Radar in RGB (1 or 0). Nothing is sent until
        /// SetLED_Customize_Data writes the group.
        /// </summary>
        public void SetLED_Customize_Color_Data(byte Group, int style, byte R, byte G, byte B, bool b_RGB)
        {
            
            switch (style)
            {
                case 0:
                    LED_Custom_Group[Group].SteadyData.R = R;
                    LED_Custom_Group[Group].SteadyData.G = G;
                    LED_Custom_Group[Group].SteadyData.B = B;
                    break;
                case 4:
                    LED_Custom_Group[Group].BreathData.R = R;
                    LED_Custom_Group[Group].BreathData.G = G;
                    LED_Custom_Group[Group].BreathData.B = B;
                    break;
                case 6:
                    LED_Custom_Group[Group].ReactiveData.R = R;
                    LED_Custom_Group[Group].ReactiveData.G = G;
                    LED_Custom_Group[Group].ReactiveData.B = B;
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0x80;
                    }
                    else
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0;
                    }
                    break;
                case 3:
                    LED_Custom_Group[Group].RadarData.R = R;
                    LED_Custom_Group[Group].RadarData.G = G;
                    LED_Custom_Group[Group].RadarData.B = B;
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 1;
                    }
                    else
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0;
                    }
                    break;
            }
        }
        /// <summary>
        /// Changes only the mixed-colour flag, in the same Dir and RGB fields that
        /// SetLED_Customize_Color_Data uses; any style other than Reactive (6) or Radar (3) is
        /// ignored.
        /// </summary>
        public void SetLED_Customize_RGB_Data(byte Group, int style, bool b_RGB)
        {

            switch (style)
            {

                case 6:
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0x80;
                    }
                    else
                    {
                        LED_Custom_Group[Group].ReactiveData.Dir = 0;
                    }
                    break;
                case 3:
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 1;
                    }
                    else
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0;
                    }
                    break;
            }
        }
        /// <summary>
        /// Sets only Radar's fade-out, whatever style is being edited: level 1 gives 30, 2 gives
        /// 20, 3 gives 10. Radar's speed table keys on this stored byte, so
        /// SetLED_Customize_Speed_Data must run after it for the speed to follow the new fade-out.
        /// </summary>
        public void SetLED_Customize_FadeOut_Data(byte Group, int FadeOut)
        {


            switch (FadeOut)
            {
                case 1:

                    LED_Custom_Group[Group].RadarData.fadeout = 30;
                    break;
                case 2:

                    LED_Custom_Group[Group].RadarData.fadeout = 20;
                    break;
                case 3:

                    LED_Custom_Group[Group].RadarData.fadeout = 10;
                    break;
            }
        }

        /// <summary>
        /// Converts a speed level into a device byte for one style of a stored group, keyed by
        /// device code. ColorCycle levels 1–15 run from 36 to 65; Dance 1–5 gives 8 + 14 × (n − 1),
        /// Breath 1–15 gives 96 + 2n, Wave 1–6 gives 96 + n, Reactive 1–8 gives 96 + 5n. Reactive
        /// level 4 gives 116. Unmatched levels and styles change nothing.
        /// </summary>
        public void SetLED_Customize_Speed_Data(byte Group, int Speed, int Style)
        {
            switch (Style)
            {
                case 3:
                    // Radar is keyed by the stored fade-out byte rather than a level: 10 reads
                    // 60/54/48, 20 reads 52/46/40, 30 reads 50/42/36, and any other stored value
                    // leaves the speed unchanged.
                    switch (LED_Custom_Group[Group].RadarData.fadeout)
                    {
                        case 10:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 60;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 54;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 48;
                                    break;
                            }
                            break;
                        case 20:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 52;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 46;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 40;
                                    break;
                            }
                            break;
                        case 30:
                            switch (Speed)
                            {
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 50;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 42;
                                    break;
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 36;
                                    break;
                            }
                            break;
                    }
                    break;
                case 1:
                    switch (Speed)
                    {
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 36;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 41;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 46;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 51;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 53;
                            break;
                        case 6:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 55;
                            break;
                        case 7:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 57;
                            break;
                        case 8:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 58;
                            break;
                        case 9:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 59;
                            break;
                        case 10:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 60;
                            break;
                        case 11:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 61;
                            break;
                        case 12:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 62;
                            break;
                        case 13:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 63;
                            break;
                        case 14:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 64;
                            break;
                        case 15:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 65;
                            break;
                    }
                    break;
                case 2:
                    switch (Speed)
                    {
                        case 1:
                            LED_Custom_Group[Group].DanceData.Speed = 8;
                            break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Speed = 22;
                            break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Speed = 36;
                            break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Speed = 50;
                            break;
                        case 5:
                            LED_Custom_Group[Group].DanceData.Speed = 64;
                            break;

                    }
                    break;
                case 4:
                    switch (Speed)
                    {
                        case 1:
                            LED_Custom_Group[Group].BreathData.Speed = 98;
                            break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Speed = 100;
                            break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Speed = 102;
                            break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Speed = 104;
                            break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Speed = 106;
                            break;
                        case 6:
                            LED_Custom_Group[Group].BreathData.Speed = 108;
                            break;
                        case 7:
                            LED_Custom_Group[Group].BreathData.Speed = 110;
                            break;
                        case 8:
                            LED_Custom_Group[Group].BreathData.Speed = 112;
                            break;
                        case 9:
                            LED_Custom_Group[Group].BreathData.Speed = 114;
                            break;
                        case 10:
                            LED_Custom_Group[Group].BreathData.Speed = 116;
                            break;
                        case 11:
                            LED_Custom_Group[Group].BreathData.Speed = 118;
                            break;
                        case 12:
                            LED_Custom_Group[Group].BreathData.Speed = 120;
                            break;
                        case 13:
                            LED_Custom_Group[Group].BreathData.Speed = 122;
                            break;
                        case 14:
                            LED_Custom_Group[Group].BreathData.Speed = 124;
                            break;
                        case 15:
                            LED_Custom_Group[Group].BreathData.Speed = 126;
                            break;
                    }
                    break;
                case 5:

                    switch (Speed)
                    {
                        // Wave also pins its fade-out to 10 at every level, so a speed change
                        // resets any other fade-out value stored for it.
                        case 1:
                            LED_Custom_Group[Group].WaveData.Speed = 97;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Speed = 98;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Speed = 99;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 4:
                            LED_Custom_Group[Group].WaveData.Speed = 100;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Speed = 101;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;
                        case 6:
                            LED_Custom_Group[Group].WaveData.Speed = 102;
                            LED_Custom_Group[Group].WaveData.fadeout = 10;
                            break;

                    }
                    break;

                case 6:

                    switch (Speed)
                    {
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Speed = 101;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Speed = 106;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Speed = 111;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Speed = 116;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Speed = 121;
                            break;
                        case 6:
                            LED_Custom_Group[Group].ReactiveData.Speed = 126;
                            break;
                        case 7:
                            LED_Custom_Group[Group].ReactiveData.Speed = 131;
                            break;
                        case 8:
                            LED_Custom_Group[Group].ReactiveData.Speed = 136;
                            break;

                    }
                    break;

            }
        }

        /// <summary>
        /// Levels 1 to 5 map to 52, 102, 153, 204, 255 for Steady, Breath, Dance and Reactive, and
        /// to 26, 51, 76, 106, 128 for ColorCycle, Wave and Radar. Level 1 here is 52, one above
        /// the 51 SwitchBrightnesstoInt looks for, yet that lookup still gives level 1 because 1 is
        /// its default.
        /// </summary>
        public void SetLED_Customize_Brightness_Data(byte Group, int Brightness, int Style)
        {
            switch (Style)
            {
                case 0:
                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].SteadyData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].SteadyData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].SteadyData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].SteadyData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].SteadyData.Brightness = 255;
                            break;
                    }
                    break;
                case 4:

                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].BreathData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Brightness = 255;
                            break;
                    }
                    break;
                case 2:

                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].DanceData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].DanceData.Brightness = 255;
                            break;
                    }
                    break;
                case 6:

                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 52;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 102;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 153;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 204;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Brightness = 255;
                            break;
                    }
                    break;
                case 1:

                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 26;
                            break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 76;
                            break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 106;
                            break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Brightness = 128;
                            break;
                    }
                    break;
                case 5:

                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].WaveData.Brightness = 26;
                            break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Brightness = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Brightness = 76;
                            break;
                        case 4:
                            LED_Custom_Group[Group].WaveData.Brightness = 106;
                            break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Brightness = 128;
                            break;
                    }
                    break;
                case 3:

                    switch (Brightness)
                    {
                        case 1:
                            LED_Custom_Group[Group].RadarData.Brightness = 26;
                            break;
                        case 2:
                            LED_Custom_Group[Group].RadarData.Brightness = 51;
                            break;
                        case 3:
                            LED_Custom_Group[Group].RadarData.Brightness = 76;
                            break;
                        case 4:
                            LED_Custom_Group[Group].RadarData.Brightness = 106;
                            break;
                        case 5:
                            LED_Custom_Group[Group].RadarData.Brightness = 128;
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Within one remote-control session, sends the three customize slots 9, 10 and 11 (middle,
        /// left and right data from SetProfileStyle_Customize) to the current profile's groups
        /// base, base + 1 and base + 2, then the captured zone codes. It does not send the switch
        /// to effect 7 that SetIntoCustomize performs.
        /// </summary>
        public void ReSetCustomize()
        {
            EnableRemoteControl();
            // The base is (CurrentProfileIndex − 1) × 3, so profile 1 uses groups 0 to 2 and
            // profile 4 uses groups 9 to 11.
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3), LED_Custom_Group[9]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 1), LED_Custom_Group[10]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 2), LED_Custom_Group[11]);

            // The zone codes come from the _init fields rather than the current LED_Zone_ fields,
            // so the zones return to what SetProfileStyle_Customize captured.
            SetCustomize(LED_Zone_Middle_init, LED_Zone_Left_init, LED_Zone_Right_init, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
            DisableRemoteControl();
        }
        /// <summary>
        /// Replaces all twelve slots with new LED_CustomData objects carrying the class defaults,
        /// then copies the static zone data in. A null Zone_Left_Data means no saved zones: the
        /// init codes become 0 and slots 9 to 11 keep the defaults. Otherwise slots 9 to 11 take
        /// the zone data objects themselves, not copies, so edits through those slots also change
        /// List_ZoneData.
        /// </summary>
        public void SetProfileStyle_Customize()
        {
            string profile_file_name = "Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg";
            Class_INI profileini = new Class_INI(profile_file_name);
            for (int i = 0; i < 12; i++)
            {
                LED_Custom_Group[i] = new LED_CustomData();
            }
            if (List_ZoneData.Zone_Left_Data == null)
            {
                LED_Zone_Middle_init = 0;
                LED_Zone_Left_init = 0;
                LED_Zone_Right_init = 0;
                return;
            }


            int index = MainData.main_window.CurrentProfileIndex;
            LED_Zone_Middle_init = List_ZoneData.Zone_Middle;
            LED_Zone_Left_init = List_ZoneData.Zone_Left;
            LED_Zone_Right_init = List_ZoneData.Zone_Right;


            LED_Custom_Group[9] = List_ZoneData.Zone_Middle_Data;
            LED_Custom_Group[10] = List_ZoneData.Zone_Left_Data;
            LED_Custom_Group[11] = List_ZoneData.Zone_Right_Data;



        }
        /// <summary>
        /// Turns a stored fade-out byte back into a level, keyed by combo-box item number: Dance
        /// (6) reads 64, 32, 16 and Radar (7) reads 30, 20, 10 as levels 1, 2, 3. Anything
        /// unmatched, including every other style, gives level 1; the Radar default fade-out 0x14
        /// (20) gives 2.
        /// </summary>
        public int SwitchFadeOuttoInt(byte style, byte FadeOut)
        {
            int index = 1;

            switch (style)
            {
                case 6:
                    switch (FadeOut)
                    {
                        case 64:
                            index = 1;
                            break;
                        case 32:
                            index = 2;
                            break;
                        case 16:
                            index = 3;
                            break;
                    }
                    break;
                case 7:
                    switch (FadeOut)
                    {
                        case 30:
                            index = 1;
                            break;
                        case 20:
                            index = 2;
                            break;
                        case 10:
                            index = 3;
                            break;
                    }
                    break;
            }


            return index;
        }
        /// <summary>
        /// Inverse of the SetLED_Customize_Speed_Data tables, keyed by combo-box item (2 Breath, 3
        /// ColorCycle, 4 Wave, 5 Reactive, 6 Dance, 7 Radar); unknown bytes and styles give 1. The
        /// LED_CustomData default speeds 45 (Dance), 103 (Breath) and 99 (ColorCycle) are accepted
        /// as 3, 3 and 7. Radar accepts all nine bytes of its three fade-out rows, so 50, 52 and 60
        /// are all level 1.
        /// </summary>
        public int SwitchSpeedtoInt(byte style, byte Speed)
        {
            int index = 1;

            switch (style)
            {
                case 6:
                    switch (Speed)
                    {
                        case 8:
                            index = 1;
                            break;
                        case 22:
                            index = 2;
                            break;
                        case 36:
                        case 45:
                            index = 3;
                            break;
                        case 50:
                            index = 4;
                            break;
                        case 64:
                            index = 5;
                            break;
                    }
                    break;
                case 7:
                    switch (Speed)
                    {
                        case 50:
                        case 52:
                        case 60:
                            index = 1; break;

                        case 42:
                        case 46:
                        case 54:
                            index = 2; break;

                        case 36:
                        case 40:
                        case 48:
                            index = 3; break;
                    }
                    break;
                case 2:
                    switch (Speed)
                    {
                        case 98:
                            index = 1;
                            break;
                        case 100:
                            index = 2; break;

                        case 102:
                        case 103:
                            index = 3; break;

                        case 104:
                            index = 4; break;

                        case 106:
                            index = 5; break;

                        case 108:
                            index = 6; break;

                        case 110:
                            index = 7; break;

                        case 112:
                            index = 8; break;

                        case 114:
                            index = 9; break;

                        case 116:
                            index = 10; break;

                        case 118:
                            index = 11; break;

                        case 120:
                            index = 12; break;

                        case 122:
                            index = 13; break;

                        case 124:
                            index = 14; break;

                        case 126:
                            index = 15; break;
                    }
                    break;
                case 3:
                    switch (Speed)
                    {
                        case 36:
                            index = 1; break;
                        case 41:
                            index = 2; break;
                        case 46:
                            index = 3; break;
                        case 51:
                            index = 4; break;
                        case 53:
                            index = 5; break;
                        case 55:
                            index = 6; break;
                        case 57:
                        case 99:
                            index = 7; break;
                        case 58:
                            index = 8; break;
                        case 59:
                            index = 9; break;
                        case 60:
                            index = 10; break;
                        case 61:
                            index = 11; break;
                        case 62:
                            index = 12; break;
                        case 63:
                            index = 13; break;
                        case 64:
                            index = 14; break;

                        case 65:
                            index = 15; break;
                    }
                    break;
                case 4:
                    switch (Speed)
                    {
                        case 97:
                            index = 1;
                            break;
                        case 98:
                            index = 2; break;

                        case 99:
                            index = 3; break;

                        case 100:
                            index = 4; break;

                        case 101:
                            index = 5; break;

                        case 102:
                            index = 6; break;
                    }
                    break;
                case 5:
                    switch (Speed)
                    {
                        case 101:
                            index = 1; break;
                        case 106:
                            index = 2; break;
                        case 111:
                            index = 3; break;
                        case 116:
                            index = 4; break;

                        case 121:
                            index = 5; break;

                        case 126:
                            index = 6; break;

                        case 131:
                            index = 7; break;

                        case 136:
                            index = 8; break;

                    }
                    break;
            }

            return index;
        }
        /// <summary>
        /// Turns a brightness byte back into a level 1 to 5 by combo-box item. Steady, Breath,
        /// Reactive and Dance (1, 2, 5, 6) read the 51-step scale; ColorCycle, Wave and Radar (3,
        /// 4, 7) read the scale ending at 128. Unmatched input gives 1.
        /// </summary>
        public int SwitchBrightnesstoInt(byte style, byte Brightness)
        {
            int index = 1;
            switch (style)
            {
                case 1:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2; break;

                        case 153:
                            index = 3; break;

                        case 204:
                            index = 4; break;

                        case 255:
                            index = 5; break;
                    }
                    break;
                case 2:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2; break;

                        case 153:
                        case 166:
                            index = 3; break;

                        case 204:
                            index = 4; break;

                        case 255:
                            index = 5; break;


                    }


                    break;
                case 3:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2; break;

                        // Both 76 and 77 count as level 3, so the 76 written by the brightness
                        // setters and the 77 from SwitchInttoBright and the LED_CustomData
                        // defaults decode alike.
                        case 76:
                        case 77:
                            index = 3; break;

                        case 106:
                            index = 4; break;

                        case 128:
                            index = 5; break;
                    }
                    break;
                case 4:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2; break;

                        case 76:
                        case 77:
                            index = 3; break;

                        case 106:
                            index = 4; break;

                        case 128:
                            index = 5; break;
                    }
                    break;
                case 5:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2; break;

                        case 153:
                            index = 3; break;

                        case 204:
                            index = 4; break;

                        case 255:
                            index = 5; break;
                    }
                    break;
                case 6:
                    switch (Brightness)
                    {
                        case 51:
                            index = 1;
                            break;
                        case 102:
                            index = 2; break;

                        case 153:
                            index = 3; break;

                        case 204:
                            index = 4; break;

                        case 255:
                            index = 5; break;
                    }
                    break;
                case 7:
                    switch (Brightness)
                    {
                        case 26:
                            index = 1;
                            break;
                        case 51:
                            index = 2; break;

                        case 76:
                        case 77:
                            index = 3; break;

                        case 106:
                            index = 4; break;

                        case 128:
                            index = 5; break;
                    }


                    break;
            }


            return index;
        }
        /// <summary>
        /// Keyed by device code: only Radar (3) maps levels 1, 2, 3 to 30, 20, 10. Every other
        /// style, and a Radar level outside 1 to 3, returns 10 (0x0A).
        /// </summary>
        public byte SwitchInttoFadeOut(byte style, int index)
        {
            byte FadeOut = 0x0A;


            switch (style)
            {
                case 3:


                    switch (index)
                    {
                        case 1:
                            FadeOut = 30;
                            break;
                        case 2:
                            FadeOut = 20;
                            break;
                        case 3:
                            FadeOut = 10;
                            break;
                    }
                    break;

            }
            return FadeOut;
        }
        /// <summary>
        /// Turns a level 1 to 3 into a device speed byte by device code, with the same values
        /// SetSpeed writes; Wave (5) level 3 gives 96. Steady, Customize, Off and unmatched levels
        /// return 0.
        /// </summary>
        public byte SwitchInttoSpeed(byte style, int index)
        {
            byte Speed = 0;
            switch (style)
            {
                case 4:
                    switch (index)
                    {
                        case 1:
                            Speed = 111;
                            break;
                        case 2:
                            Speed = 103;
                            break;
                        case 3:
                            Speed = 99;
                            break;
                    }
                    break;
                case 3:
                    // Radar's row follows the shared Multimedia.GM51_Fadeout level instead of a
                    // slider: 3 gives 60/54/48, 2 gives 50/46/40, 1 gives 52/42/36, the same rows
                    // SetSpeed uses; any other fade-out level leaves 0.
                    switch (Multimedia.GM51_Fadeout)
                    {
                        case 3:
                            switch (index)
                            {
                                case 1:
                                    Speed = 60;
                                    break;
                                case 2:
                                    Speed = 54;
                                    break;
                                case 3:
                                    Speed = 48;
                                    break;
                            }
                            break;
                        case 2:
                            switch (index)
                            {
                                case 1:
                                    Speed = 50;
                                    break;
                                case 2:
                                    Speed = 46;
                                    break;
                                case 3:
                                    Speed = 40;
                                    break;
                            }
                            break;
                        case 1:
                            switch (index)
                            {
                                case 1:
                                    Speed = 52;
                                    break;
                                case 2:
                                    Speed = 42;
                                    break;
                                case 3:
                                    Speed = 36;
                                    break;
                            }
                            break;
                    }
                    break;
                case 5:
                    switch (index)
                    {
                        case 1:
                            Speed = 100;
                            break;
                        case 2:
                            Speed = 98;
                            break;
                        case 3:
                            Speed = 96;
                            break;
                    }
                    break;
                case 2:
                    switch (index)
                    {
                        case 1:
                            Speed = 54;
                            break;
                        case 2:
                            Speed = 45;
                            break;
                        case 3:
                            Speed = 36;
                            break;
                    }
                    break;
                case 1:
                    switch (index)
                    {
                        case 1:
                            Speed = 102;
                            break;
                        case 2:
                            Speed = 99;
                            break;
                        case 3:
                            Speed = 96;
                            break;
                    }
                    break;
                case 6:
                    switch (index)
                    {
                        case 1:
                            Speed = 101;
                            break;
                        case 2:
                            Speed = 99;
                            break;
                        case 3:
                            Speed = 97;
                            break;
                    }
                    break;
            }
            return Speed;
        }
        /// <summary>
        /// Turns a level 1 to 5 into a brightness byte by device code. Steady, Breath, Dance and
        /// Reactive use the 0x33-step scale that SetBrightness also uses; ColorCycle, Radar and
        /// Wave read 26, 51, 77, 102, 128, with 77 and 102 where SetBrightness has 76 and 106.
        /// Unmatched input returns 0.
        /// </summary>
        public byte SwitchInttoBright(byte style, int index)
        {
            byte Brightness = 0x00;
            switch (style)
            {
                case 0:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                    }
                    break;
                case 4:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                    }
                    break;
                case 3:
                    switch (index)
                    {
                        case 1:
                            Brightness = 26;
                            break;
                        case 2:
                            Brightness = 51;
                            break;
                        case 3:
                            Brightness = 77;
                            break;
                        case 4:
                            Brightness = 102;
                            break;
                        case 5:
                            Brightness = 128;
                            break;
                    }
                    break;
                case 5:
                    switch (index)
                    {
                        case 1:
                            Brightness = 26;
                            break;
                        case 2:
                            Brightness = 51;
                            break;
                        case 3:
                            Brightness = 77;
                            break;
                        case 4:
                            Brightness = 102;
                            break;
                        case 5:
                            Brightness = 128;
                            break;
                    }
                    break;
                case 2:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                    }
                    break;
                case 1:
                    switch (index)
                    {
                        case 1:
                            Brightness = 26;
                            break;
                        case 2:
                            Brightness = 51;
                            break;
                        case 3:
                            Brightness = 77;
                            break;
                        case 4:
                            Brightness = 102;
                            break;
                        case 5:
                            Brightness = 128;
                            break;
                    }
                    break;
                case 6:
                    switch (index)
                    {
                        case 1:
                            Brightness = 0x33;
                            break;
                        case 2:
                            Brightness = 0x66;
                            break;
                        case 3:
                            Brightness = 0x99;
                            break;
                        case 4:
                            Brightness = 0xcc;
                            break;
                        case 5:
                            Brightness = 0xff;
                            break;
                    }
                    break;
            }
            return Brightness;
        }

        /// <summary>
        /// Device effect code to combo-box item; for example Breath 4 becomes item 2 and Off 254
        /// becomes item 0. Code 7 (Customize) and any other unlisted value come back unchanged.
        /// </summary>
        public byte SwitchStyleToItem(byte style)
        {
            switch (style)
            {
                case 0:
                    style = 1;
                    break;
                case 1:
                    style = 3;
                    break;
                case 2:
                    style = 6;
                    break;
                case 3:
                    style = 7;
                    break;
                case 4:
                    style = 2;
                    break;
                case 5:
                    style = 4;
                    break;
                case 6:
                    style = 5;
                    break;
                case 254:
                    style = 0;
                    break;

            }
            return style;
        }
        /// <summary>
        /// Inverse of SwitchStyleToItem for items 0 to 7, plus item 8, which has no
        /// Enum_ComboBox_LED_Style member and maps to code 7 (Customize). Unlisted values are
        /// returned as given.
        /// </summary>
        public byte SwitchItemToStyle(byte style)
        {
            switch (style)
            {
                case 0:
                    style = 254;
                    break;
                case 1:
                    style = 0;
                    break;
                case 2:
                    style = 4;
                    break;
                case 3:
                    style = 1;
                    break;
                case 4:
                    style = 5;
                    break;
                case 5:
                    style = 6;
                    break;
                case 6:
                    style = 2;
                    break;
                case 7:
                    style = 3;
                    break;
                case 8:
                    style = 7;
                    break;

            }
            return style;
        }

        /// <summary>
        /// Zone-list item 0 to 6 to device code. Zone item n is combo-box item n + 1 with Off left
        /// out, so item 1 (Breath) gives 4 and item 6 (Radar) gives 3; other values pass through.
        /// </summary>
        public int CustomizeItemToStyle(int style)
        {
            switch (style)
            {
                case 0:
                    style = 0;
                    break;
                case 1:
                    style = 4;
                    break;
                case 2:
                    style = 1;
                    break;
                case 3:
                    style = 5;
                    break;
                case 4:
                    style = 6;
                    break;
                case 5:
                    style = 2;
                    break;
                case 6:
                    style = 3;
                    break;
            }
            return style;
        }
        /// <summary>
        /// Exact inverse of CustomizeItemToStyle on 0 to 6, for example code 3 (Radar) gives zone
        /// item 6; GetCustomize applies it to the raw zone bytes.
        /// </summary>
        public byte CustomizeStyleToItem(byte style)
        {
            switch (style)
            {
                case 0:
                    style = 0;
                    break;
                case 1:
                    style = 2;
                    break;
                case 2:
                    style = 5;
                    break;
                case 3:
                    style = 6;
                    break;
                case 4:
                    style = 1;
                    break;
                case 5:
                    style = 3;
                    break;
                case 6:
                    style = 4;
                    break;
            }
            return style;
        }

        /// <summary>
        /// Request and reply buffers shared by every exchange of this instance: 65 bytes, byte 0
        /// never set, bytes 1 and 2 the command pair that the reply echoes. Each exchange clears
        /// and refills them, so two exchanges on the same instance must not run at the same time.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        byte[] GetFeatureData = new byte[65];
        byte[] OutData = new byte[65];
        byte[] InData = new byte[65];

        public byte[] Selected_Key = new byte[32];
        /// <summary>
        /// Combo-box item numbers. They differ from the device codes in LED_Effect, so values must
        /// be converted with SwitchItemToStyle or SwitchStyleToItem.
        /// </summary>
        /// <summary>The fixed colours a mouse reports by index (as the GM50 reads them).</summary>
        public enum Color : byte
        {
            Red = 0,
            Yellow = 1,
            Green = 2,
            Cyan = 3,
            Blue = 4,
            Violet = 5,
            White = 6,
        }

        /// <summary>Whether the effect uses one colour or the mixed (rainbow) colours.</summary>
        public enum RGBMix : byte
        {
            Single = 0,
            Mix = 1,
        }

        /// <summary>
        /// Off is 0 here but 0xfe in LED_Effect, and the other items are shifted as well: Steady is
        /// item 1 but device code 0, Radar is item 7 but code 3.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04,
            Reactive = 0x05,
            Dance = 0x06,
            Radar = 0x07
        }

        /// <summary>
        /// Codes sent in byte 5 of the style commands and returned by the device. The same order
        /// places the 8-byte blocks of the group commands at 5 + 8 × code; Customize (7) and Off
        /// have no block there.
        /// </summary>
        public enum LED_Effect : byte
        {
            Steady = 0x00,
            ColorCycle = 0x01,
            Dance = 0x02,
            Radar = 0x03,
            Breath = 0x04,
            Wave = 0x05,
            Reactive = 0x06,
            Customize = 0x07,
            Off = 0xfe
        }
        public struct ColorBlock
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }
        public class ZoneItem
        {
            public int Index { get; set; }
            public string ShowName { get; set; }
            public bool IsSelected { get; set; }
            public int StyleSelectedIndex { get; set; }
            public List<StyleItem> List_StyleItem { get; set; }
        }
        public class StyleItem
        {
            public EnumStyle Style { get; set; }
            public double Brightness { get; set; }
            public double LightSpeed { get; set; }
            public double WaveLenth { get; set; }
            public byte WaveMode { get; set; }
            public byte Direction { get; set; }
            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }
        public class ColorBall_RGB

        {
            public byte R { get; set; }

            public byte G { get; set; }

            public byte B { get; set; }

            public bool ToggleButton { get; set; }

        }
        public static List<Path> List_Zone_Path = new List<Path>();
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
        /// <summary>
        /// Static, so all instances share these lists and the zone data; SetInitStyle reads
        /// List_ZoneData for Customize and SetProfileStyle_Customize copies from it.
        /// </summary>
        public static ZoneData List_ZoneData = new ZoneData();
        /// <summary>
        /// The zone codes are device effect codes as SetCustomize sends them. The data objects may
        /// be null, and a null Zone_Left_Data alone is read as no saved zones.
        /// </summary>
        public class ZoneData
        {



            public byte Zone_Left { get; set; }
            public byte Zone_Middle { get; set; }
            public byte Zone_Right { get; set; }
            public LED_CustomData Zone_Left_Data { get; set; }
            public LED_CustomData Zone_Middle_Data { get; set; }
            public LED_CustomData Zone_Right_Data { get; set; }

        }

        /// <summary>
        /// One effect's eight settings. The fields are declared in a different order from the wire
        /// order of the group commands, which is Speed, Dir, fadeout, RGB, Brightness, R, G, B.
        /// </summary>
        public class LED_Style_CustomData
        {
            public byte Speed;
            public byte Dir;
            public byte R;
            public byte G;
            public byte B;
            public byte RGB;
            public byte Brightness;
            public byte fadeout;
        }
        /// <summary>
        /// Settings of all seven effects for one group. Each instance builds its own block objects,
        /// so fresh instances never share them. The defaults decode to mid levels through the
        /// SwitchXtoInt helpers; Breath speed 103 gives level 3.
        /// </summary>
        public class LED_CustomData
        {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData()
            {

                Speed = 0x00,
                Dir = 0x00,
                R = 0xff,
                G = 0x00,
                B = 126,
                RGB = 255,
                Brightness = 153,
                fadeout = 255,
            };
            /// <summary>
            /// The fade-out of 34 equals the 0x22 that SetLED_Customize_Data always sends for
            /// Breath, so the stored value and the sent value agree.
            /// </summary>
            public LED_Style_CustomData BreathData = new LED_Style_CustomData()
            {

                Speed = 103,
                Dir = 0x00,
                R = 0xff,
                G = 0x00,
                B = 0x00,
                RGB = 255,
                Brightness = 255,
                fadeout = 34,
            };
            public LED_Style_CustomData ColorCycleData = new LED_Style_CustomData()
            {

                Speed = 99,
                Dir = 0x00,
                R = 0xff,
                G = 0xff,
                B = 0xff,
                RGB = 255,
                Brightness = 77,
                fadeout = 255,
            };
            public LED_Style_CustomData WaveData = new LED_Style_CustomData()
            {
                Speed = 98,
                Dir = 0x00,
                R = 0xff,
                G = 0xff,
                B = 0xff,
                RGB = 255,
                Brightness = 77,
                fadeout = 0x0a,
            };
            /// <summary>
            /// Colour mode 8 is the Reactive mixed value that SetColor also uses, and the fade-out
            /// of 4 equals the 0x04 that SetLED_Customize_Data always sends for Reactive.
            /// </summary>
            public LED_Style_CustomData ReactiveData = new LED_Style_CustomData()
            {
                Speed = 99,
                Dir = 0x00,
                R = 0xff,
                G = 0xff,
                B = 0xff,
                RGB = 8,
                Brightness = 153,
                fadeout = 4,
            };
            public LED_Style_CustomData DanceData = new LED_Style_CustomData()
            {
                Speed = 45,
                Dir = 0x80,
                R = 0xff,
                G = 0xff,
                B = 0xff,
                RGB = 255,
                Brightness = 255,
                fadeout = 0x0a,
            };
            /// <summary>
            /// Radar is the only block here with colour mode 1. Its speed 46 and fade-out 0x14 (20)
            /// belong together: the fade-out-20 row of SetLED_Customize_Speed_Data gives 46 at
            /// level 2.
            /// </summary>
            public LED_Style_CustomData RadarData = new LED_Style_CustomData()
            {

                Speed = 46,
                Dir = 0x03,
                R = 0xff,
                G = 0xff,
                B = 0xff,
                RGB = 0x01,
                Brightness = 77,
                fadeout = 0x14,
            };
        }
    }
}
