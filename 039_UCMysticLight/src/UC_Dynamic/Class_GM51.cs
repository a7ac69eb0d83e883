/*
 * Controls the RGB lighting of one HID device, found by a fixed vendor and product ID, by
 * exchanging 65-byte reports through HID_Basic. Init opens the device into a static handle, and
 * every later write and read uses that handle. Most operations bracket their request with
 * EnableRemoteControl and DisableRemoteControl, put a two-byte command pair in bytes 1 and 2, read
 * the reply, and retry up to ten times until the reply echoes the pair. The public fields are
 * shared state: the SetLED_* and Set* helpers fill them, SetIntoStyle sends them, and GetStyle
 * reads them back. Profile files and the twelve-slot LED_Custom_Group cache feed the customize
 * path.
 */
using System;
using System.Collections.Generic;
using PelravelHid;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

namespace UC_Dynamic
{
    /// <summary>
    /// Every instance shares the static device handle, so all instances talk to the same open
    /// device. The report buffers belong to each instance and every call reuses them, so calls on
    /// one instance must not overlap.
    /// </summary>
    public class Class_GM51
    {
        /// <summary>
        /// Every HID_Basic open and connect call uses this pair. ReSetProfileStyle and
        /// SetProfileStyle_Customize write the same IDs into their INI section name as a literal
        /// string, so changing these constants does not change the section that is read.
        /// </summary>
        const ushort VID_GM51 = 0x0DB0;
        const ushort PID_GM51 = 0x0D51;

        /// <summary>
        /// Every request clears SetFeatureData before filling it, and no method ever writes byte 0,
        /// so commands always start at index 1. Replies are parsed from GetFeatureData at the same
        /// indices.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        private byte[] GetFeatureData = new byte[65];
        private byte[] OutData = new byte[65];
        private byte[] InData = new byte[65];

        public byte[] Selected_Key = new byte[32];

        /// <summary>
        /// Holds a device style code in LED_Effect numbering (0..7, or 0xFE for off), not a combo
        /// item index. SetSpeed, SetBrightness, SetFadeOut and SetColor branch on it, so Style must
        /// be set before any of them is called.
        /// </summary>
        public byte Style;
        /// <summary>
        /// Color_R starts at 0xFF while G and B start at 0, so a style sent before any colour is
        /// chosen carries R=0xFF, G=0, B=0.
        /// </summary>
        public byte Color_R = 0xFF;
        public byte Color_G;
        public byte Color_B;
        /// <summary>
        /// Sent as byte 9 of the full style report. SetColor sets it to 0x08 for style 6 and to
        /// 0x01 for other styles when bColorRGB is true, and to 0x00 when it is false.
        /// SetLED_Steady, Breath, ColorCycle, Wave and Dance overwrite it with 0xFF.
        /// </summary>
        public byte Color_RGB;
        public bool bColorRGB;
        public byte Speed;
        public byte FadeOutSpeed;
        public byte Brightness;
        public byte Direction;

        /// <summary>
        /// Zone styles most recently passed to SetCustomize. They are assigned before the report is
        /// written, so they change even if the device does not accept it.
        /// </summary>
        public byte LED_Zone_Middle;
        public byte LED_Zone_Left;
        public byte LED_Zone_Right;

        /// <summary>
        /// Raw zone styles that GetCustomize read from reply bytes 5, 7 and 15. ReSetCustomize
        /// sends them back, so GetCustomize must run first in the same session.
        /// </summary>
        public byte LED_Zone_Middle_init;
        public byte LED_Zone_Left_init;
        public byte LED_Zone_Right_init;

        /// <summary>
        /// The _init values after CustomizeStyleToItem has turned them into customize menu items.
        /// For example, a raw value of 4 becomes item 1.
        /// </summary>
        public byte LED_Zone_Middle_Style;
        public byte LED_Zone_Left_Style;
        public byte LED_Zone_Right_Style;

        /// <summary>
        /// Entries stay null until SetProfileStyle_Customize fills all twelve slots. Slots 0..8
        /// hold three groups per profile at (CurrentProfileIndex-1)*3 + 0..2, so profile 2 uses
        /// slots 3, 4 and 5. Slots 9..11 hold the copies that GetCustomize takes and ReSetCustomize
        /// sends back.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[12];

        /// <summary>
        /// The numeric values are the codes written to byte 5 of the style reports. Off is 0xFE,
        /// not 8. SetInitStyle, SetSpeed and the other switches compare against these raw numbers
        /// rather than the enum names.
        /// </summary>
        public enum LED_Effect : byte
        {
            Steady = 0,
            ColorCycle,
            Dance,
            Radar,
            Breath,
            Wave,
            Reactive,
            Customize,
            Off = 0xFE
        }

        /// <summary>
        /// IntPtr.Zero means no device is open. Init sets the handle, and CloseDevice sets it back
        /// to zero only when the close succeeds.
        /// </summary>
        static IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Both are set only by GetVersion. Because they are static, every instance sees the last
        /// version that was read.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";

        /// <summary>
        /// Returns true only when HID_Basic.IsDeviceConnect returns exactly 1, and any other value
        /// counts as not connected. It does not open the device or touch the handle.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM51, PID_GM51, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the main window's bMouseHotkey_Device flag before the open is tried, so the flag
        /// stays true even when the open fails. The result is true whenever a non-zero handle comes
        /// back.
        /// </summary>
        public bool Init()
        {
            MainData.main_window.bMouseHotkey_Device = true;
            device = HID_Basic.openMyDevice_Overlapped(VID_GM51, PID_GM51, 1, 0, 1);
            if (IntPtr.Zero != device)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The handle is cleared only when HID_Basic.CloseDevice returns 1. On any other result,
        /// device keeps its old value and the method returns false.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends pair 0x12,0x20 without the remote-control bracket, for up to ten tries. After each
        /// read it waits 10 ms, and it stops as soon as the reply echoes the pair. The version
        /// strings are built after the loop whether or not a reply matched, so after ten misses
        /// they come from the last reply.
        /// </summary>
        public void GetVersion()
        {
            int i;
            // 先執行一次試試狀況
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x12) && (GetFeatureData[2] == 0x20))
                {
                    break;
                }
            }
            // Treats reply bytes as single characters, giving b11 "." b15 b17 "." b21 b23. For
            // example, ASCII bytes '1','0','2','0','5' at those positions give "1.02.05", and
            // OldVersion keeps only b21 b23, giving "05".
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." +
                Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
        }

        /// <summary>
        /// Sends pair 0x41,0x80 using the same ten-try echo loop. Nothing is returned, so a caller
        /// cannot tell whether all ten tries went unanswered. Most style and customize calls run
        /// this first and DisableRemoteControl last.
        /// </summary>
        public void EnableRemoteControl()
        {
            int i;
            // 先執行一次試試狀況
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x41) && (GetFeatureData[2] == 0x80))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Sends pair 0x41,0x00 and stops when the reply echoes both bytes. It ends the bracket
        /// that EnableRemoteControl opens.
        /// </summary>
        public void DisableRemoteControl()
        {
            int i;
            // 先執行一次試試狀況
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x41) && (GetFeatureData[2] == 0x00))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Sends only the Style byte at index 5, with pair 0x51,0x28. A reply counts only when it
        /// echoes both the pair and the same style byte. Speed, colour and brightness are not part
        /// of this report; SetLED_Off uses it.
        /// </summary>
        public void SetStyle()
        {
            int i;

            EnableRemoteControl();
            // 先執行一次試試狀況
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = Style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x28) && (GetFeatureData[5] == Style))
                {
                    break;
                }
            }
            DisableRemoteControl();
        }

        /// <summary>
        /// Asks with pair 0x40,0x63 and takes the style from reply byte 10, not byte 5. The loop
        /// checks only the pair, so after ten misses Style takes byte 10 of the last reply.
        /// </summary>
        public void GetCurrentStyle()
        {
            int i;
            EnableRemoteControl();
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x40;
                SetFeatureData[2] = 0x63;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x40) && (GetFeatureData[2] == 0x63))
                {
                    break;
                }
            }
            Style = GetFeatureData[10];
            DisableRemoteControl();
        }

        /// <summary>
        /// The parameter hides the Style field. It is sent in byte 5 to ask for that style's stored
        /// settings, and the reply then overwrites the field through this.Style.
        /// </summary>
        public void GetStyle(	byte Style	)
        {
            int i;
            EnableRemoteControl();
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x2B;
                SetFeatureData[5] = Style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x52) && (GetFeatureData[2] == 0x2B))
                {
                    break;
                }
            }
            // Reply bytes 5..13 are copied in the same order SetIntoStyle writes them: style,
            // speed, direction, fade-out, RGB flag, brightness, R, G, B. A GetStyle followed by
            // SetIntoStyle therefore sends back what was read.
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
        /// Sends pair 0x50,0x55 without the remote-control bracket. It waits 100 ms per try instead
        /// of 10 and logs on every try, including tries that do not match. SetIntoCustomize calls
        /// it inside its own bracket when bSave is true.
        /// </summary>
        public void Save()
        {
            int i;
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(100);
                Console.WriteLine("0D51 Save");
                if ((GetFeatureData[1] == 0x50) && (GetFeatureData[2] == 0x55))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Sends the full parameter block for the style in two phases: pair 0x51,0x2B carrying all
        /// the fields, then pair 0x51,0x28 carrying only the style. Each phase retries until the
        /// reply echoes the pair and the style.
        /// </summary>
        public void SetIntoStyle(byte style)
        {
            int i;

            EnableRemoteControl();

            // A zero brightness is replaced by 0x33 and stays in the field. For example,
            // SetLED_Steady(0, ...) sends 0x33 and leaves Brightness at 0x33.
            if (Brightness == 0x00)
            {
                Brightness = 0x33;
            }

            // 先執行一次試試狀況
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                // Byte layout 5..13: style, Speed, Direction, FadeOutSpeed, Color_RGB, Brightness,
                // R, G, B. GetStyle reads these same indices.
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x2B;
                SetFeatureData[5] = style;
                SetFeatureData[6] = Speed;
                SetFeatureData[7] = Direction;
                SetFeatureData[8] = FadeOutSpeed;
                SetFeatureData[9] = Color_RGB;
                SetFeatureData[10] = Brightness;
                SetFeatureData[11] = Color_R;
                SetFeatureData[12] = Color_G;
                SetFeatureData[13] = Color_B;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x2B) && (GetFeatureData[5] == style))
                {
                    break;
                }
            }

            // 2019/11/20
            // 雖然有設定，但感應器燈效不會出現，必須另外再執行一次 set style
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = style;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x28) && (GetFeatureData[5] == style))
                {
                    break;
                }
            }

            // On a match this equals style. After ten misses of the second loop, it is byte 5 of
            // the last reply.
            Style = GetFeatureData[5];
            DisableRemoteControl();
        }

        /// <summary>
        /// Goes through SetStyle, so only the 0xFE code is sent, and the speed, colour and
        /// brightness fields are neither changed nor transmitted.
        /// </summary>
        public void SetLED_Off()
        {
            Style = Convert.ToByte(LED_Effect.Off);
            SetStyle();
        }

        /// <summary>
        /// The parameter Brightness hides the field, which is why this.Brightness is used.
        /// Color_RGB is forced to 0xFF, and the call ends in SetIntoStyle, which also rewrites
        /// Style from the reply.
        /// </summary>
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Steady);
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Same as Steady, but Speed is also set. FadeOutSpeed and Direction keep whatever earlier
        /// calls left in them and are sent unchanged.
        /// </summary>
        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style =Convert.ToByte( LED_Effect.Breath);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Sets FadeOutSpeed to 10 (0x0A), the same value SetFadeOut assigns to this style. Colours
        /// are still sent, even though SetColor treats this style like the others.
        /// </summary>
        public void SetLED_ColorCycle(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.ColorCycle);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            FadeOutSpeed = 10;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }
        /// <summary>
        /// Direction is taken from Dir, and FadeOutSpeed is fixed at 10, as in ColorCycle.
        /// </summary>
        public void SetLED_Wave(byte Speed, byte Dir, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Wave);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = 10;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Unlike Steady, Breath, ColorCycle and Wave, the caller supplies the RGB flag here, for
        /// example 0x08 as SetColor produces for style 6, instead of it being forced to 0xFF.
        /// </summary>
        public void SetLED_Reactive(byte Speed, byte RGBColor, byte Brightness, byte R, byte G, byte B)
        {
            Style = Convert.ToByte(LED_Effect.Reactive);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// The Speed argument is stored in FadeOutSpeed, while the Speed field is fixed at 0x2D and
        /// Direction at 0x80, the same values as DanceData's defaults. Colours are not touched, so
        /// SetIntoStyle sends whatever R, G and B the fields already hold.
        /// </summary>
        public void SetLED_Dance(byte Speed, byte Brightness)
        {
            Style = Convert.ToByte(LED_Effect.Dance);
            Color_RGB = 0xFF;
            this.Speed = 0x2d;
            Direction = 0x80;
            this.Brightness = Brightness;
            FadeOutSpeed = Speed;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// All eight values come from the caller. Compare SetLED_Customize_Speed_Data and
        /// SetLED_Customize_FadeOut_Data, which only fill the cached Radar group and send nothing.
        /// </summary>
        public void SetLED_Radar(byte Speed, byte Dir, byte Brightness, byte fadeout, byte RGBColor, byte R, byte G, byte B)
        {
            Style =Convert.ToByte( LED_Effect.Radar);
            this.Speed = Speed;
            Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = fadeout;
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /// <summary>
        /// The parameter hides the Style field and picks the branch. Each branch re-sends the
        /// current field values through the matching SetLED_* method. Code 7 and any unlisted code
        /// fall through to default, and nothing is sent.
        /// </summary>
        public void SetInitStyle(byte Style)
        {
            switch (Style)
            {
                case 0:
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
                    // FadeOutSpeed is passed as the speed argument because SetLED_Dance stores
                    // that argument back into FadeOutSpeed, so the value survives the round trip.
                    SetLED_Dance(FadeOutSpeed, Brightness);
                    break;
                case 3:
                    SetLED_Radar(Speed, Direction, Brightness, FadeOutSpeed, Color_RGB, Color_R, Color_G, Color_B);
                    break;
                case 0xfe:
                    SetLED_Off();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps level 1..3 to a raw speed for the current Style, and only styles 1, 3, 4 and 5 are
        /// covered. Other styles, and levels outside 1..3, leave Speed unchanged. In each table the
        /// raw value falls as the level rises; for example, Style 4 at level 2 gives 0x67.
        /// </summary>
        public void SetSpeed(int Speed)
	    {
		    switch( Style )
		    {
                case 1:
    			    switch( Speed )
			        {
                        case 1:
                            this.Speed = 0x37;
                            break;
                        case 2:
                            this.Speed = 0x30;
                            break;
                        case 3:
                            this.Speed = 0x29;
                            break;
                        default:
					    break;
				    }
				    break;
                case 4:
    			    switch( Speed )
			        {
                        case 1:
                            this.Speed = 0x6F;
                            break;
                        case 2:
                            this.Speed = 0x67;
                            break;
                        case 3:
                            this.Speed = 0x63;
                            break;
                        default:
					    break;
				    }
				    break;
                case 5:
    			    switch( Speed )
			        {
                        case 1:
                            this.Speed = 0x64;
                            break;
                        case 2:
                            this.Speed = 0x62;
                            break;
                        case 3:
                            this.Speed = 0x60;
                            break;
                        default:
					    break;
				    }
				    break;
                case 3:
    			    switch( Speed )
			        {
                        case 1:
                            this.Speed = 0x3C;
                            break;
                        case 2:
                            this.Speed = 0x36;
                            break;
                        case 3:
                            this.Speed = 0x30;
                            break;
                        default:
					    break;
				    }
				    break;
                default:
				    break;
		    }
	    }

	    /// <summary>
	    /// Maps level 1..5 to a raw brightness. Styles 0, 2 and 4 step by 0x33 up to 0xFF, while
	    /// styles 1, 3 and 5 use a lower table that tops out at 0x80. Style 6, 0xFE and levels
	    /// outside 1..5 leave Brightness unchanged. For example, Style 1 at level 3 gives 0x4C.
	    /// </summary>
	    public void SetBrightness(int Brightness)
	    {
		    switch( Style )
		    {
                case 0:
                case 2:
                case 4:
    		        switch( Brightness )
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
                            this.Brightness = 0xCC;
                            break;
                        case 5:
                            this.Brightness = 0xFF;
                            break;
                        default:
					    break;
				    }
				    break;
                case 1:
                case 3:
                case 5:
    		        switch( Brightness )
			        {
                        case 1:
                            this.Brightness = 0x1A;
                            break;
                        case 2:
                            this.Brightness = 0x33;
                            break;
                        case 3:
                            this.Brightness = 0x4C;
                            break;
                        case 4:
                            this.Brightness = 0x6A;
                            break;
                        case 5:
                            this.Brightness = 0x80;
                            break;
                        default:
					    break;
				    }
				    break;
                default:
				    break;
		    }
	    }

	    /// <summary>
	    /// Styles 0, 1, 4, 5 and 0xFE always get 0x0A, whatever the argument. Style 6 maps 1..3 to
	    /// rising values, and style 2 maps 1..3 to falling values. Style 3 maps levels 0..2 rather
	    /// than 1..3, so level 3 leaves FadeOutSpeed unchanged there, and the profile default "1"
	    /// gives 0x14.
	    /// </summary>
	    public void SetFadeOut(int FadeOut)
	    {
		    switch( Style )
		    {
                case 0:
                case 1:
                case 4:
                case 5:
                case 0xfe:
                    FadeOutSpeed = 0x0A;
                    break;
                case 6:
    		        switch( FadeOut )
			        {
                        case 1:
                            FadeOutSpeed = 0x04;
                            break;
                        case 2:
                            FadeOutSpeed = 0x08;
                            break;
                        case 3:
                            FadeOutSpeed = 0x10;
                            break;
                        default:
					    break;
				    }
				    break;
                case 2:
    		        switch( FadeOut )
			        {
                        case 1:
                            FadeOutSpeed = 0x40;
                            break;
                        case 2:
                            FadeOutSpeed = 0x20;
                            break;
                        case 3:
                            FadeOutSpeed = 0x10;
                            break;
                        default:
					    break;
				    }
				    break;
                case 3:
    		        switch( FadeOut )
			        {
                        case 0:
                            FadeOutSpeed = 0x1E;
                            break;
                        case 1:
                            FadeOutSpeed = 0x14;
                            break;
                        case 2:
                            FadeOutSpeed = 0x0A;
                            break;
                        default:
					    break;
				    }
				    break;
                default:
				    break;
		    }
	    }

        /// <summary>
        /// Only Color_RGB depends on Style and bColorRGB, and the three colour bytes are stored as
        /// given. Set Style and bColorRGB first, as ReSetProfileStyle does. Nothing is sent to the
        /// device here.
        /// </summary>
        public void SetColor(byte ColorR, byte ColorG, byte ColorB)
        {
            if (bColorRGB)
            {
                if (Style == 6)
                {
                    Color_RGB = 0x08;
                }
                else
                {
                    Color_RGB = 0x01;
                }
            }
            else
            {
                Color_RGB = 0x00;
            }
            Color_R = ColorR;
            Color_G = ColorG;
            Color_B = ColorB;
        }

        /// <summary>
        /// Loads the profile file for CurrentProfileIndex and sends its lighting. Convert.ToByte
        /// and Convert.ToInt32 throw when an entry is not a number, or when a byte entry is above
        /// 255.
        /// </summary>
        public void ReSetProfileStyle()
        {
            Class_INI pINI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
            string vid_pid = "VID_0DB0&PID_0D51";
            // StyleSelectIndex stores a combo item index. The default "4" becomes device style 5
            // through SwitchItemToStyle.
            Style = Convert.ToByte(pINI.IniReadValue(vid_pid, "StyleSelectIndex", "4"));
            Style = SwitchItemToStyle(Style);
            Color_R = Convert.ToByte(pINI.IniReadValue(vid_pid, "ColorR", "255"));
            Color_G = Convert.ToByte(pINI.IniReadValue(vid_pid, "ColorG", "0"));
            Color_B = Convert.ToByte(pINI.IniReadValue(vid_pid, "ColorB", "0"));
            bColorRGB = (pINI.IniReadValue(vid_pid, "RGBMode", "False") == "True");
            Direction = Convert.ToByte(pINI.IniReadValue(vid_pid, "GM51 Direction", "0"));

            // These run after Style is converted because each one branches on it. The stored
            // values are levels that get translated into raw bytes, for example Speed "2" becomes
            // 0x67 when Style is 4.
            SetSpeed(Convert.ToInt32(pINI.IniReadValue(vid_pid, "Speed", "2")));
            SetBrightness(Convert.ToInt32(pINI.IniReadValue(vid_pid, "Brightness", "3")));
            SetFadeOut(Convert.ToInt32(pINI.IniReadValue(vid_pid, "GM51 Fadeout", "1")));
            // SetColor sets Color_RGB from the RGB mode and the style; the colour stays as read.
            SetColor(Color_R, Color_G, Color_B);

            // The three strings read into s are overwritten in turn and not used afterwards.
            string s;
            // 取得 Middle LED
            s = pINI.IniReadValue(vid_pid, "GM51 Customize_Style_Middle", "0");
            s = pINI.IniReadValue(vid_pid, "GM51 Customize_Style_Left", "0");
            s = pINI.IniReadValue(vid_pid, "GM51 Customize_Style_Right", "0");
            // Only item 8 maps to device style 7. That path sends just the customize style code,
            // and the zone styles are not sent from here.
            if (Style == 7)
            {
                SetIntoCustomize();
                return;
            }
            SetIntoStyle(Style);
        }

        /// <summary>
        /// Sends style code 0x07 with pair 0x51,0x28. Unlike SetStyle, a reply is accepted on the
        /// pair alone, without checking byte 5. When bSave is true, Save runs before the bracket is
        /// closed.
        /// </summary>
        public void SetIntoCustomize(bool bSave=false)
        {
            int i;

            EnableRemoteControl();

            // 先執行一次試試狀況
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = 0x07;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x28))
                {
                    break;
                }
            }

            if (bSave)
            {
                Save();
            }
            DisableRemoteControl();
        }

        /// <summary>
        /// Makes one unchecked attempt: no retry, and the reply is read but not examined. Byte 3 is
        /// 0xFF. Group is the profile's base group, and the cast wraps if Group + 2 exceeds 255.
        /// </summary>
        public void SetCustomize(	byte middle,	byte left,	byte right,	byte Group)
	    {
		    EnableRemoteControl();
		    Array.Clear(SetFeatureData, 0x00, 65);
		    Array.Clear(GetFeatureData, 0x00, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x91;
            SetFeatureData[3] = 0xFF;
            // The middle zone gets Group+1, the four left pairs get Group and the four right pairs
            // get Group+2. For example, Group 3 (profile 2) writes 4 at byte 6, 3 at bytes 8..14
            // and 5 at bytes 16..22.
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
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
            DisableRemoteControl();
        }

        /// <summary>
        /// Asks with pair 0x52,0x91 and byte 3 set to 0xFF. The zones are read from bytes 5, 7 and
        /// 15, the first middle, left and right slots that SetCustomize writes. There is no pause
        /// inside the loop; the single 10 ms sleep comes after it.
        /// </summary>
        public void GetCustomize()
        {
            int i;

            EnableRemoteControl();
            for (i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = 0xFF;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if ((GetFeatureData[1] == 0x52) && (GetFeatureData[2] == 0x91))
                {
                    break;
                }
            }
            LED_Zone_Middle_init = GetFeatureData[5];
            LED_Zone_Left_init = GetFeatureData[7];
            LED_Zone_Right_init = GetFeatureData[15];
            LED_Zone_Middle_Style = CustomizeStyleToItem(LED_Zone_Middle_init);
            LED_Zone_Left_Style = CustomizeStyleToItem(LED_Zone_Left_init);
            LED_Zone_Right_Style = CustomizeStyleToItem(LED_Zone_Right_init);
            System.Threading.Thread.Sleep(10);
            DisableRemoteControl();

            // Slots 9..11 hold copies of the profile's groups, so later edits to those groups do
            // not change slots 9..11.
            // CurrentProfileIndex must be 1 to 3 and the slots must be filled, or the index falls
            // outside 0..8 or the copy is null.
            LED_Custom_Group[9] = CopyCustomData(LED_Custom_Group[(MainData.main_window.CurrentProfileIndex-1) * 3]);
            LED_Custom_Group[10] = CopyCustomData(LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + 1]);
            LED_Custom_Group[11] = CopyCustomData(LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + 2]);
        }

        /// <summary>
        /// Copies field by field into a new object, so the copy shares nothing with s. Passing null
        /// throws.
        /// </summary>
        private static LED_Style_CustomData CopyStyleData(LED_Style_CustomData s)
        {
            return new LED_Style_CustomData() { Speed = s.Speed, Dir = s.Dir, R = s.R, G = s.G, B = s.B, RGB = s.RGB, Brightness = s.Brightness, fadeout = s.fadeout };
        }

        /// <summary>
        /// Null passes straight through. Otherwise each of the seven style records is copied with
        /// CopyStyleData, so the result shares no record with d.
        /// </summary>
        private static LED_CustomData CopyCustomData(LED_CustomData d)
        {
            if (d == null)
            {
                return null;
            }
            return new LED_CustomData()
            {
                SteadyData = CopyStyleData(d.SteadyData),
                BreathData = CopyStyleData(d.BreathData),
                ColorCycleData = CopyStyleData(d.ColorCycleData),
                WaveData = CopyStyleData(d.WaveData),
                ReactiveData = CopyStyleData(d.ReactiveData),
                DanceData = CopyStyleData(d.DanceData),
                RadarData = CopyStyleData(d.RadarData)
            };
        }

        /// <summary>
        /// Packs the seven style records into eight-byte blocks from byte 5: Steady 5..12,
        /// ColorCycle 13..20, Dance 21..28, Radar 29..36, Breath 37..44, Wave 45..52, Reactive
        /// 53..60. Within each block the order is speed, dir, fade-out, RGB, brightness, R, G, B.
        /// data and all seven records must be non-null.
        /// </summary>
        public void SetLED_Customize_Data(byte Group, LED_CustomData data)
	    {
            int i;

            EnableRemoteControl();
		    for( i = 0; i < 10; i++ )
		    {

		        Array.Clear(SetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x91;
                SetFeatureData[3] = Group;
                // Several block slots are fixed constants rather than record fields, for example
                // the Steady speed and dir (0), the ColorCycle and Dance colours (0xFF) and the
                // Reactive fade-out (0x04). Record values in those slots are never sent.
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0xFF;
                SetFeatureData[8] = 0xFF;
                SetFeatureData[9] = data.SteadyData.Brightness;
                SetFeatureData[10] = data.SteadyData.R;
                SetFeatureData[11] = data.SteadyData.G;
                SetFeatureData[12] = data.SteadyData.B;
                SetFeatureData[13] = data.ColorCycleData.Speed;
                SetFeatureData[14] = 0x00;
                SetFeatureData[15] = 0xFF;
                SetFeatureData[16] = 0xFF;
                SetFeatureData[17] = data.ColorCycleData.Brightness;
                SetFeatureData[18] = 0xFF;
                SetFeatureData[19] = 0xFF;
                SetFeatureData[20] = 0xFF;
                SetFeatureData[21] = data.DanceData.Speed;
                SetFeatureData[22] = 0x80;
                SetFeatureData[23] = 0x0A;
                SetFeatureData[24] = 0xFF;
                SetFeatureData[25] = data.DanceData.Brightness;
                SetFeatureData[26] = 0xFF;
                SetFeatureData[27] = 0xFF;
                SetFeatureData[28] = 0xFF;
                SetFeatureData[29] = data.RadarData.Speed;
                SetFeatureData[30] = data.RadarData.Dir;
                SetFeatureData[31] = data.RadarData.fadeout;
                SetFeatureData[32] = data.RadarData.RGB;
                SetFeatureData[33] = data.RadarData.Brightness;
                SetFeatureData[34] = data.RadarData.R;
                SetFeatureData[35] = data.RadarData.G;
                SetFeatureData[36] = data.RadarData.B;
                SetFeatureData[37] = data.BreathData.Speed;
                SetFeatureData[38] = 0x00;
                SetFeatureData[39] = 0x22;
                SetFeatureData[40] = 0xFF;
                SetFeatureData[41] = data.BreathData.Brightness;
                SetFeatureData[42] = data.BreathData.R;
                SetFeatureData[43] = data.BreathData.G;
                SetFeatureData[44] = data.BreathData.B;
                SetFeatureData[45] = data.WaveData.Speed;
                SetFeatureData[46] = data.WaveData.Dir;
                SetFeatureData[47] = data.WaveData.fadeout;
                SetFeatureData[48] = 0xFF;
                SetFeatureData[49] = data.WaveData.Brightness;
                SetFeatureData[50] = 0x00;
                SetFeatureData[51] = 0x00;
                SetFeatureData[52] = 0x00;
                SetFeatureData[53] = data.ReactiveData.Speed;
                SetFeatureData[54] = 0x00;
                SetFeatureData[55] = 0x04;
                SetFeatureData[56] = data.ReactiveData.RGB;
                SetFeatureData[57] = data.ReactiveData.Brightness;
                SetFeatureData[58] = data.ReactiveData.R;
                SetFeatureData[59] = data.ReactiveData.G;
                SetFeatureData[60] = data.ReactiveData.B;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if ((GetFeatureData[1] == 0x51) && (GetFeatureData[2] == 0x91))
                {
                    break;
                }
                // The sleep comes after the echo check, so it runs only after a reply that did not
                // match.
                System.Threading.Thread.Sleep(10);
		    }
            DisableRemoteControl();
        }

        /// <summary>
        /// Makes one request with no remote-control bracket, no retry and no echo check.
        /// GetFeatureData is not cleared before the read, and the blocks are parsed using the same
        /// offsets SetLED_Customize_Data writes. LED_Custom_Group[Group] must be non-null and Group
        /// must be below 12.
        /// </summary>
        public void GetLED_Customize_Data(byte Group)
	    {
			Array.Clear(SetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x91;
            SetFeatureData[3] = Group;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
		    System.Threading.Thread.Sleep(10);

            LED_Custom_Group[Group].SteadyData.Speed = GetFeatureData[5];
            LED_Custom_Group[Group].SteadyData.Dir = GetFeatureData[6];
            LED_Custom_Group[Group].SteadyData.fadeout = GetFeatureData[7];
            // Block offset 3 (bytes 8, 16, 24, 40 and 48) is skipped, so the RGB field is
            // refreshed only for Radar (byte 32) and Reactive (byte 56).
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
        /// Updates only the cached group; SetLED_Customize_Data must be called afterwards to send
        /// it. style uses device codes. The RGB flag becomes 0x08 for Reactive and 0x01 for Radar,
        /// the same values SetColor uses. Styles 1, 2 and 5 ignore the colour.
        /// </summary>
        public void SetLED_Customize_Color_Data(byte Group, int style, byte R, byte G, byte B, bool b_RGB)
	    {
		    switch(style)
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
				    if(b_RGB)
				    {
                        LED_Custom_Group[Group].ReactiveData.RGB = 0x08;
				    }
				    else
				    {
                        LED_Custom_Group[Group].ReactiveData.RGB = 0x00;
				    }
				    break;
                case 3:
                    LED_Custom_Group[Group].RadarData.R = R;
                    LED_Custom_Group[Group].RadarData.G = G;
                    LED_Custom_Group[Group].RadarData.B = B;
				    if(b_RGB)
				    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x01;
				    }
				    else
				    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x00;
				    }
				    break;
                case 1:
                case 2:
                case 5:
                default:
				    break;
		    }
	    }

	    /// <summary>
	    /// Sets the same RGB flags as SetLED_Customize_Color_Data, but leaves the cached colour
	    /// bytes as they are. Other styles are ignored.
	    /// </summary>
	    public void SetLED_Customize_RGB_Data(byte Group, int style, bool b_RGB)
	    {
		    switch(style)
		    {
                case 6:
				    if(b_RGB)
				    {
                        LED_Custom_Group[Group].ReactiveData.RGB = 0x08;
				    }
				    else
				    {
                        LED_Custom_Group[Group].ReactiveData.RGB = 0x00;
				    }
				    break;
                case 3:
				    if(b_RGB)
				    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x01;
				    }
				    else
				    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x00;
				    }
				    break;
                default:
				    break;
		    }
	    }

	    /// <summary>
	    /// Only the cached Radar record changes. Levels 1..3 give 0x1E, 0x14 and 0x0A, the values
	    /// SetFadeOut gives Radar for levels 0..2. Other levels leave the record unchanged.
	    /// </summary>
	    public void SetLED_Customize_FadeOut_Data(byte Group, int FadeOut)
	    {
		    switch( FadeOut )
		    {
                case 1:
                    LED_Custom_Group[Group].RadarData.fadeout = 0x1E;
				    break;
                case 2:
                    LED_Custom_Group[Group].RadarData.fadeout = 0x14;
				    break;
                case 3:
                    LED_Custom_Group[Group].RadarData.fadeout = 0x0A;
				    break;
                default:
				    break;
		    }
	    }

	    /// <summary>
	    /// The arguments come in the order Group, Speed, Style, and Style uses device codes. Unlike
	    /// SetSpeed, the raw value here rises with the level. For example, Breath level 8 gives
	    /// 0x62 + 2*7 = 0x70, and Dance steps by 3 from 0x36.
	    /// </summary>
	    public void SetLED_Customize_Speed_Data(byte Group, int Speed, int Style)
	    {
		    switch( Style )
		    {
                case 2:
                    switch( Speed )
				    {
                        case 5:
                            LED_Custom_Group[Group].DanceData.Speed = 0x42;
						    break;
                        case 4:
                            LED_Custom_Group[Group].DanceData.Speed = 0x3F;
						    break;
                        case 3:
                            LED_Custom_Group[Group].DanceData.Speed = 0x3C;
						    break;
                        case 2:
                            LED_Custom_Group[Group].DanceData.Speed = 0x39;
						    break;
                        case 1:
                            LED_Custom_Group[Group].DanceData.Speed = 0x36;
						    break;
                        default:
						    break;
				    }
				    break;
                case 4:
                    switch( Speed )
				    {
                        case 15:
                            LED_Custom_Group[Group].BreathData.Speed = 0x7E;
						    break;
                        case 14:
                            LED_Custom_Group[Group].BreathData.Speed = 0x7C;
						    break;
                        case 13:
                            LED_Custom_Group[Group].BreathData.Speed = 0x7A;
						    break;
                        case 12:
                            LED_Custom_Group[Group].BreathData.Speed = 0x78;
						    break;
                        case 11:
                            LED_Custom_Group[Group].BreathData.Speed = 0x76;
						    break;
                        case 10:
                            LED_Custom_Group[Group].BreathData.Speed = 0x74;
						    break;
                        case 9:
                            LED_Custom_Group[Group].BreathData.Speed = 0x72;
						    break;
                        case 8:
                            LED_Custom_Group[Group].BreathData.Speed = 0x70;
						    break;
                        case 7:
                            LED_Custom_Group[Group].BreathData.Speed = 0x6E;
						    break;
                        case 6:
                            LED_Custom_Group[Group].BreathData.Speed = 0x6C;
						    break;
                        case 5:
                            LED_Custom_Group[Group].BreathData.Speed = 0x6A;
						    break;
                        case 4:
                            LED_Custom_Group[Group].BreathData.Speed = 0x68;
						    break;
                        case 3:
                            LED_Custom_Group[Group].BreathData.Speed = 0x66;
						    break;
                        case 2:
                            LED_Custom_Group[Group].BreathData.Speed = 0x64;
						    break;
                        case 1:
                            LED_Custom_Group[Group].BreathData.Speed = 0x62;
						    break;
                        default:
						    break;
				    }
				    break;
                case 1:
                    switch( Speed )
				    {
                        case 15:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x41;
						    break;
                        case 14:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x40;
						    break;
                        case 13:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x3F;
						    break;
                        case 12:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x3E;
						    break;
                        case 11:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x3D;
						    break;
                        case 10:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x3C;
						    break;
                        case 9:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x3B;
						    break;
                        case 8:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x3A;
						    break;
                        case 7:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x39;
						    break;
                        case 6:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x37;
						    break;
                        case 5:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x35;
						    break;
                        case 4:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x33;
						    break;
                        case 3:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x2E;
						    break;
                        case 2:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x29;
						    break;
                        case 1:
                            LED_Custom_Group[Group].ColorCycleData.Speed = 0x24;
						    break;
                        default:
						    break;
				    }
				    break;
                case 5:
                    // Wave also sets the cached fade-out: 0x08 at level 1, 0x04 at 2, 0x02 at 3,
                    // and 0x01 at levels 4..6.
                    switch( Speed )
				    {
                        case 6:
                            LED_Custom_Group[Group].WaveData.Speed = 0x66;
                            LED_Custom_Group[Group].WaveData.fadeout = 0x01;
						    break;
                        case 5:
                            LED_Custom_Group[Group].WaveData.Speed = 0x65;
                            LED_Custom_Group[Group].WaveData.fadeout = 0x01;
						    break;
                        case 4:
                            LED_Custom_Group[Group].WaveData.Speed = 0x64;
                            LED_Custom_Group[Group].WaveData.fadeout = 0x01;
						    break;
                        case 3:
                            LED_Custom_Group[Group].WaveData.Speed = 0x63;
                            LED_Custom_Group[Group].WaveData.fadeout = 0x02;
						    break;
                        case 2:
                            LED_Custom_Group[Group].WaveData.Speed = 0x62;
                            LED_Custom_Group[Group].WaveData.fadeout = 0x04;
						    break;
                        case 1:
                            LED_Custom_Group[Group].WaveData.Speed = 0x61;
                            LED_Custom_Group[Group].WaveData.fadeout = 0x08;
						    break;
                        default:
						    break;
				    }
				    break;
                case 6:
                    switch( Speed )
				    {
                        case 8:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x88;
						    break;
                        case 7:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x83;
						    break;
                        case 6:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x7E;
						    break;
                        case 5:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x79;
						    break;
                        case 4:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x74;
						    break;
                        case 3:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x6F;
						    break;
                        case 2:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x6A;
						    break;
                        case 1:
                            LED_Custom_Group[Group].ReactiveData.Speed = 0x65;
						    break;
                        default:
						    break;
				    }
				    break;
                case 3:
                    switch( Speed )
				    {
                        case 3:
                            LED_Custom_Group[Group].RadarData.Speed = 0x36;
						    break;
                        case 2:
                            LED_Custom_Group[Group].RadarData.Speed = 0x32;
						    break;
                        case 1:
                            LED_Custom_Group[Group].RadarData.Speed = 0x28;
						    break;
                        default:
						    break;
				    }
				    break;
                default:
				    break;
		    }
	    }

        /// <summary>
        /// Writes the copies in slots 9..11 back into the profile's three groups, then sends the
        /// zone styles that GetCustomize read. For profile 1 the groups are 0, 1 and 2, and for
        /// profile 3 they are 6, 7 and 8. GetCustomize must have run first, or the slots may be
        /// null.
        /// </summary>
        public void ReSetCustomize()
        {
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex-1)*3) , LED_Custom_Group[9]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 1), LED_Custom_Group[10]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 2), LED_Custom_Group[11]);
            SetCustomize(LED_Zone_Middle_init, LED_Zone_Left_init, LED_Zone_Right_init, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
        }

        /// <summary>
        /// Replaces all twelve slots with fresh default records, which drops any cached edits and
        /// the copies in slots 9..11. The zone styles read from the profile are sent raw with the
        /// profile's base group.
        /// </summary>
        public void SetProfileStyle_Customize()
        {
            Class_INI pINI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");
            string vid_pid = "VID_0DB0&PID_0D51";
            int i;
            for (i = 0; i < 12; i++)
            {
                LED_Custom_Group[i] = new LED_CustomData();
            }
            LED_Zone_Middle = Convert.ToByte(pINI.IniReadValue(vid_pid, "GM51 Customize_Style_Middle", "0"));
            LED_Zone_Left = Convert.ToByte(pINI.IniReadValue(vid_pid, "GM51 Customize_Style_Left", "0"));
            LED_Zone_Right = Convert.ToByte(pINI.IniReadValue(vid_pid, "GM51 Customize_Style_Right", "0"));
            SetCustomize(LED_Zone_Middle, LED_Zone_Left, LED_Zone_Right, (byte)((MainData.main_window.CurrentProfileIndex-1)*3));
        }

        /// <summary>
        /// Turns a stored fade-out byte back into level 1..3, and returns 1 for any value it does
        /// not list. The style cases follow combo item numbering: case 6 checks the Dance table
        /// from SetFadeOut, and case 7 checks 30, 20 and 10, which are 0x1E, 0x14 and 0x0A.
        /// </summary>
        public int SwitchFadeOuttoInt(byte style, byte FadeOut)
        {
            int i = 1;
            switch (style)
            {
                case 6:
                    switch (FadeOut)
                    {
                        case 0x20:
                            i = 2;
                            break;
                        case 0x10:
                            i = 3;
                            break;
                        default:
                            if (FadeOut == 0x40)
                            {
                                i = 1;
                            }
                            break;
                    }
                    break;
                case 7:
                    switch (FadeOut)
                    {
                        case 20:
                            i = 2;
                            break;
                        case 10:
                            i = 3;
                            break;
                        default:
                            if (FadeOut == 30)
                            {
                                i = 1;
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
            return i;
        }

        /// <summary>
        /// Turns a raw speed byte back into level 1..3, and returns 1 for any unlisted value. style
        /// uses combo item numbering: case 2 (Breath) checks the bytes SetSpeed gives device style
        /// 4, and case 5 (Reactive) checks 4, 8 and 0x10, the values SetFadeOut gives style 6. Case
        /// 1 always returns 1.
        /// </summary>
        public int SwitchSpeedtoInt(byte style, byte Speed)
        {
            int i = 1;
            switch (style)
            {
                case 1:
                    break;
                case 2:
                    switch (Speed)
                    {
                        case 0x67:
                            i = 2;
                            break;
                        case 0x63:
                            i = 3;
                            break;
                        default:
                            if (Speed == 0x6f)
                            {
                                i = 1;
                            }
                            break;
                    }
                    break;
                case 3:
                    switch (Speed)
                    {
                        case 0x30:
                            i = 2;
                            break;
                        case 0x29:
                            i = 3;
                            break;
                        default:
                            if (Speed == 0x37)
                            {
                                i = 1;
                            }
                            break;
                    }
                    break;
                case 4:
                    switch (Speed)
                    {
                        case 100:
                            i = 1;
                            break;
                        case 0x62:
                            i = 2;
                            break;
                        case 0x60:
                            i = 3;
                            break;
                    }
                    break;
                case 5:
                    switch (Speed)
                    {
                        case 4:
                            i = 1;
                            break;
                        case 8:
                            i = 2;
                            break;
                        case 0x10:
                            i = 3;
                            break;
                    }
                    break;
                case 6:
                    switch (Speed)
                    {
                        case 0x20:
                            i = 2;
                            break;
                        case 0x10:
                            i = 3;
                            break;
                        default:
                            if (Speed == 0x40)
                            {
                                i = 1;
                            }
                            break;
                    }
                    break;
                case 7:
                    switch (Speed)
                    {
                        // Each level accepts three raw bytes; for example, 42, 46 and 54 all give
                        // level 2.
                        case 50:
                        case 52:
                        case 60:
                            i = 1;
                            break;
                        case 42:
                        case 46:
                        case 54:
                            i = 2;
                            break;
                        case 36:
                        case 40:
                        case 48:
                            i = 3;
                            break;
                    }
                    break;
                default:
                    break;
            }
            return i;
        }

        /// <summary>
        /// Maps a device style code to its combo item index, the reverse of SwitchItemToStyle for
        /// codes 0..6 and 0xFE. For example, code 6 gives item 5 and 0xFE gives 0. Code 7, like any
        /// unlisted value, is returned unchanged.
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
                default:
                    if (style == 0xfe)
                    {
                        style = 0;
                    }
                    break;
            }
            return style;
        }

        /// <summary>
        /// Maps a combo item index to a device style code: item 0 gives 0xFE, item 8 gives 7, and
        /// item 5 gives 6. Values above 8 are returned unchanged.
        /// </summary>
        public byte SwitchItemToStyle(byte style)
        {
            switch (style)
            {
                case 0:
                    style = 0xFE;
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
                default:
                    break;
            }
            return style;
        }

        /// <summary>
        /// Maps a customize menu item to a device style code. The menu has no Off entry, so items
        /// 0..6 give 0, 4, 1, 5, 6, 2, 3, and any other value is returned unchanged.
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
        /// The exact inverse of CustomizeItemToStyle for 0..6; for example, device code 2 gives
        /// item 5 and item 5 gives back 2. GetCustomize uses it on the raw zone bytes.
        /// </summary>
        public byte CustomizeStyleToItem(byte style)
        {
            switch (style)
            {
                case 0:
                    style =0;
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
        #region struct
        public struct ColorBlock
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Item order for the style list. ReSetProfileStyle stores these numbers, and
        /// SwitchItemToStyle turns them into LED_Effect codes; for example, Radar (7) becomes 3.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0,
            Steady,
            Breath,
            ColorCycle,
            Wave,
            Reactive,
            Dance,
            Radar
        }

        /// <summary>
        /// One style's block in the customize report, where the byte order is speed, dir, fade-out,
        /// RGB, brightness, R, G, B, which differs from the field order here.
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
        /// Each instance creates its own seven records, so groups never share a record. These are
        /// the values that SetProfileStyle_Customize resets all twelve slots to.
        /// </summary>
        public class LED_CustomData
        {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData() { Speed = 0x00, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0xFF, fadeout = 0x00 };
            public LED_Style_CustomData BreathData = new LED_Style_CustomData() { Speed = 0x67, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0xFF, fadeout = 0x00 };
            public LED_Style_CustomData ColorCycleData = new LED_Style_CustomData() { Speed = 0x30, Dir = 0x00, R = 0x00, G = 0x00, B = 0x00, RGB = 0x00, Brightness = 0x80, fadeout = 0x00 };
            public LED_Style_CustomData WaveData = new LED_Style_CustomData() { Speed = 0x62, Dir = 0x00, R = 0x00, G = 0x00, B = 0x00, RGB = 0x00, Brightness = 0x80, fadeout = 0x00 };
            public LED_Style_CustomData ReactiveData = new LED_Style_CustomData() { Speed = 0x08, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x01, Brightness = 0xFF, fadeout = 0x00 };
            public LED_Style_CustomData DanceData = new LED_Style_CustomData() { Speed = 0x2D, Dir = 0x80, R = 0x00, G = 0x00, B = 0x00, RGB = 0x00, Brightness = 0xFF, fadeout = 0x40 };
            public LED_Style_CustomData RadarData = new LED_Style_CustomData() { Speed = 0x36, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0x80, fadeout = 0x0A };
        }

        // Profile Setting part
        public class StyleItem
        {
            public EnumStyle Style { get; set; }
            public double Brightness { get; set; }
            public double LightSpeed { get; set; }
            public double Center_X { get; set; }
            public double Center_Y { get; set; }
            public double WaveLenth { get; set; }
            public byte WaveMode { get; set; }
            public byte Direction { get; set; }

            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }

        public class ZoneItem
        {
            public int Index { get; set; }
            public string ShowName { get; set; }
            public bool IsSelected { get; set; }
            public int StyleSelectedIndex { get; set; } // Default 0
            public List<StyleItem> List_StyleItem { get; set; }
        }

        public class ColorBall_RGB
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
            public bool ToggleButton { get; set; }
        }

        #endregion struct

        public static List<Path> List_Zone_Path = new List<Path>();
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
    }
}
