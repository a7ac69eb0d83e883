/*
 * Controls the lighting of a HID device that may appear under either of two vendor/product ID
 * pairs. It exchanges 65-byte reports through HID_Basic on one static handle, which Init opens and
 * CloseDevice releases. Most effect and zone commands are sent between EnableRemoteControl and
 * DisableRemoteControl, and most exchanges are retried up to ten times until the reply echoes the
 * command bytes. Public byte fields such as Style, Speed, Brightness, the colours and the fade-out
 * are the shared state: level setters and converters fill them, and SetInitStyle or the SetLED_*
 * methods send them. Twelve LED_CustomData slots, three per profile, hold per-zone data for the
 * Customize effect, and helpers map between device effect codes, combo-box items and speed,
 * brightness and fade-out levels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Shapes;
using System.Windows.Controls;
using PelravelHid;

namespace UC_Dynamic
{
    public class Class_GM51W
    {
        /// <summary>
        /// Report buffers shared by every exchange in this class. SetFeatureData is the outgoing
        /// report and GetFeatureData receives the reply. After each Array.Clear, byte 0 stays zero
        /// and the command pair goes in bytes 1 and 2, which a matching reply echoes. Because one
        /// instance reuses these arrays, two exchanges on the same instance must not run at the
        /// same time.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        byte[] GetFeatureData = new byte[65];
        byte[] OutData = new byte[65];
        byte[] InData = new byte[65];
        /// <summary>
        /// First ID pair. IsDevice5BConnect checks only this pair, and Init tries it before the
        /// second pair.
        /// </summary>
        private const ushort VID_GM51W = 0x0DB0;
        private const ushort PID_GM51W = 0x0D5B;
        /// <summary>
        /// Second ID pair. IsDeviceConnect and Init use it when the first pair is not found or does
        /// not open.
        /// </summary>
        public const ushort VID_GM51W_1 = 0x0DB0;
        public const ushort PID_GM51W_1 = 0x0D5C;

        /// <summary>
        /// Effect codes sent to the device and read back from it, mostly in byte 5 of the style
        /// reports. Off is 0xFE, outside the 0 to 7 run of the other codes.
        /// </summary>
        public enum LED_Effect : byte
        {
            Steady = 0,
            ColorCycle = 1,
            Dance = 2,
            Radar = 3,
            Breath = 4,
            Wave = 5,
            Reactive = 6,
            Customize = 7,
            Off = 0xFE,
        }

        /// <summary>
        /// Combo-box order of the same effects, starting with Off at 0. SwitchStyleToItem and
        /// SwitchItemToStyle convert between this order and LED_Effect codes; for example, Breath
        /// is item 2 but device code 4.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Off = 0,
            Steady = 1,
            Breath = 2,
            ColorCycle = 3,
            Wave = 4,
            Reactive = 5,
            Dance = 6,
            Radar = 7,
        }

        public byte[] Selected_Key = new byte[32];

        /// <summary>
        /// Current device effect code. SetSpeed, SetBrightness, SetFadeOut and SetColor branch on
        /// it, so it must hold the intended effect before any of them is called.
        /// </summary>
        public byte Style;
        public byte Color_G;
        public byte Color_B;
        public byte Color_R = 0xFF;
        /// <summary>
        /// Raw RGB-mode byte, sent in byte 9 of the 81/43 report. SetColor sets it to 0x08, 0x01 or
        /// 0x00, but SetLED_Steady, Breath, ColorCycle, Wave and Dance overwrite it with 0xFF
        /// before sending.
        /// </summary>
        public byte Color_RGB;
        /// <summary>
        /// Read only by SetColor, to decide whether Color_RGB gets a nonzero RGB-mode value.
        /// </summary>
        public bool bColorRGB;
        public byte Speed;
        /// <summary>
        /// Raw fade-out byte. For Dance it also carries the speed choice, because SetInitStyle
        /// passes it to SetLED_Dance as the Speed argument.
        /// </summary>
        public byte FadeOutSpeed;
        public byte Brightness;
        public byte Direction;
        /// <summary>
        /// Zone effect codes last assigned by SetCustomize or SetProfileStyle_Customize.
        /// </summary>
        public byte LED_Zone_Middle;
        public byte LED_Zone_Left;
        public byte LED_Zone_Right;
        /// <summary>
        /// Zone codes that GetCustomize reads from reply bytes 5, 7 and 15. ReSetCustomize sends
        /// them back.
        /// </summary>
        public byte LED_Zone_Middle_init;
        public byte LED_Zone_Left_init;
        public byte LED_Zone_Right_init;
        /// <summary>
        /// The same three codes after CustomizeStyleToItem has turned them into list indices.
        /// </summary>
        public byte LED_Zone_Middle_Style;
        public byte LED_Zone_Left_Style;
        public byte LED_Zone_Right_Style;
        /// <summary>
        /// -1 means no snapshot has been taken. InitStyleData sets it to a byte value from 0 to
        /// 255, so after that call it can no longer be -1, and ReSetProfileStyle restores from
        /// InitData instead of querying the device.
        /// </summary>
        public int init_Style = -1;

        /// <summary>
        /// Static, so every instance shares this one handle. IntPtr.Zero means no device is open.
        /// </summary>
        private static IntPtr device = IntPtr.Zero;

        /// <summary>
        /// GetVersion fills these two strings, Version as one character, a dot, two characters, a
        /// dot and two more, and OldVersion as the last two characters only.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";
        public static List<Path> List_Zone_Path = new List<Path>();
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
        /// <summary>
        /// Zone data that SetProfileStyle_Customize reads. A null Zone_Left_Data there makes every
        /// zone code 0.
        /// </summary>
        public static ZoneData List_ZoneData = new ZoneData();
        /// <summary>
        /// Customize slots, three per profile: profile n uses slots (n-1)*3 to (n-1)*3+2, so
        /// profile 1 uses 0 to 2. The array starts with null entries, and SetProfileStyle_Customize
        /// fills all twelve slots with fresh defaults.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[12];

        public Class_GM51W()
        {

        }

        /// <summary>
        /// List entry for one zone: a display name, a selection flag and the index of the chosen
        /// entry in List_StyleItem.
        /// </summary>
        public class ZoneItem
        {
            public int Index { get; set; }
            public string ShowName { get; set; }
            public bool IsSelected { get; set; }
            public int StyleSelectedIndex { get; set; }
            public List<StyleItem> List_StyleItem { get; set; }
        }

        /// <summary>
        /// Per-style settings held as doubles for UI sliders, plus direction, wave mode and a list
        /// of colour balls.
        /// </summary>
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

        /// <summary>
        /// Zone codes and the LED_CustomData of the left, middle and right zones.
        /// SetProfileStyle_Customize places the three data objects into the current profile's
        /// slots.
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
        /// Raw parameter bytes of one effect in a customize group. They follow the eight-byte block
        /// that SetLED_Customize_Data writes and GetLED_Customize_Data reads: speed, direction,
        /// fade-out, RGB mode, brightness, then R, G and B.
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
        /// Default parameters for every effect of one zone group. Each field is initialised with
        /// its own new object, so two groups share style data only when the same reference is
        /// assigned to both.
        /// </summary>
        public class LED_CustomData
        {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData
            { Speed = 0x00, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0xFF, fadeout = 0x00 };
            public LED_Style_CustomData BreathData = new LED_Style_CustomData
            { Speed = 0x67, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0xFF, fadeout = 0x00 };
            public LED_Style_CustomData ColorCycleData = new LED_Style_CustomData
            { Speed = 0x30, Dir = 0x00, R = 0x00, G = 0x00, B = 0x00, RGB = 0x00, Brightness = 0x80, fadeout = 0x00 };
            public LED_Style_CustomData WaveData = new LED_Style_CustomData
            { Speed = 0x62, Dir = 0x00, R = 0x00, G = 0x00, B = 0x00, RGB = 0x00, Brightness = 0x80, fadeout = 0x00 };
            public LED_Style_CustomData ReactiveData = new LED_Style_CustomData
            { Speed = 0x08, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x01, Brightness = 0xFF, fadeout = 0x00 };
            /// <summary>
            /// Dance defaults to direction 0x80 and fade-out 0x40, the same fixed bytes
            /// SetLED_Customize_Data writes in the Dance block.
            /// </summary>
            public LED_Style_CustomData DanceData = new LED_Style_CustomData
            { Speed = 0x2D, Dir = 0x80, R = 0x00, G = 0x00, B = 0x00, RGB = 0x00, Brightness = 0xFF, fadeout = 0x40 };
            public LED_Style_CustomData RadarData = new LED_Style_CustomData
            { Speed = 0x36, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0x80, fadeout = 0x0A };

        }

        /// <summary>
        /// Snapshot of the device's effect settings, taken by InitStyleData. ReSetProfileStyle
        /// restores from it when the current profile has no entry for this device.
        /// </summary>
        public LED_Style_CustomData InitData = new LED_Style_CustomData
        { Speed = 0x00, Dir = 0x00, R = 0xFF, G = 0xFF, B = 0xFF, RGB = 0x00, Brightness = 0xFF, fadeout = 0x00 };

        public struct ColorBlock
        {
            public byte Position;
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Returns true when HID_Basic reports either ID pair as present. Only a return value of
        /// exactly 1 counts as present.
        /// </summary>
        public Boolean IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W, 0, 0) == 1)
            {
                return true;
            }

            if (HID_Basic.IsDeviceConnect(VID_GM51W_1, PID_GM51W_1, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks only the first ID pair, so a true result here tells that variant apart from the
        /// second one.
        /// </summary>
        public Boolean IsDevice5BConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the device, trying the first ID pair and then the second. The result goes into the
        /// static handle and replaces any earlier value. Returns true when either open gives a
        /// nonzero handle.
        /// </summary>
        public bool Init()
        {
            // Set before any open is attempted, so it stays true even when no device opens.
            MainData.main_window.bMouseHotkey_Device = true;
            device = HID_Basic.openMyDevice_Overlapped(VID_GM51W, PID_GM51W, 1, 0, 1);
            if (device == IntPtr.Zero)
            {
                device = HID_Basic.openMyDevice_Overlapped(VID_GM51W_1, PID_GM51W_1, 1, 0, 1);
            }
            else
            {
                // Cleared only when the first ID pair opens. With the second pair the flag keeps
                // its previous value.
                MainData.main_window.bMouseHotkey_F22_PopWindows = false;
            }

            if (device != IntPtr.Zero)
            {
                return true;
            }

            return false;
        }

        /*****************************************************************************/
        public int GetMACNumber()
        {
            // Returns 1 only when the first exchange succeeds and reply bytes 5 to 8 are not all
            // zero. iRet starts at 1 and each transfer result is ANDed into it.
            int iRet = 1;

            //get MAC number
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;

            // ANDing keeps iRet at 1 only while each call returns a value with bit 0 set, such as
            // 1. A result of 0 drops iRet to 0 for good.
            iRet &= HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            iRet &= HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

            // A value whose four bytes are all zero counts as a failed read, even when both
            // transfers reported success.
            if ((GetFeatureData[5].Equals(0)) && (GetFeatureData[6].Equals(0)) && (GetFeatureData[7].Equals(0)) && (GetFeatureData[8].Equals(0)))
            {
                iRet = 0;
            }

            // After a successful read, the four bytes are sent back with sub-command 41. The
            // results of this second exchange do not change the return value.
            if (iRet != 0)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 41;
                SetFeatureData[5] = GetFeatureData[5];
                SetFeatureData[6] = GetFeatureData[6];
                SetFeatureData[7] = GetFeatureData[7];
                SetFeatureData[8] = GetFeatureData[8];
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
            }

            return iRet;
        }

        /*****************************************************************************/
        public bool CloseDevice()
        {
            // The handle is cleared only when HID_Basic reports 1. On any other result the old
            // handle stays and false is returned.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }

            return false;
        }

        /*****************************************************************************/
        public void GetVersion()
        {
            // Retries up to ten times until the reply echoes 0x12 (18) and 32 in bytes 1 and 2.
            // After ten misses, the strings below are still built from the last reply.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 18;
                SetFeatureData[2] = 32;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 0x12 && GetFeatureData[2] == 32)
                {
                    break;
                }
            }
            // Each chosen reply byte becomes one character, and the bytes in between are skipped.
            // For example, bytes '1', '0', '2', '0' and '5' at positions 11, 15, 17, 21 and 23
            // give "1.02.05".
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();

            // Uses the same last two bytes, so the example above gives "05".
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
        }

        /*****************************************************************************/
        public void EnableRemoteControl()
        {
            // Sends command 65 with 128 and retries until both bytes are echoed. Style and zone
            // commands are wrapped between this call and DisableRemoteControl, and neither call
            // reports whether the echo ever arrived.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 65 && GetFeatureData[2] == 128)
                {
                    break;
                }
            }
        }

        /*****************************************************************************/
        public void DisableRemoteControl()
        {
            // Same command as EnableRemoteControl, with 0 in byte 2. It is retried up to ten
            // times, and the outcome is not reported.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 65 && GetFeatureData[2] == 0)
                {
                    break;
                }
            }
        }

        /*****************************************************************************/
        public void InitStyleData()
        {
            // Copies the current fields into InitData and records Style in init_Style, which also
            // marks the snapshot as taken. ReSetProfileStyle calls this after reading the device's
            // live settings.
            InitData.Speed = Speed;
            InitData.Dir = Direction;
            InitData.fadeout = FadeOutSpeed;
            InitData.RGB = Color_RGB;
            InitData.Brightness = Brightness;
            InitData.R = Color_R;
            InitData.G = Color_G;
            InitData.B = Color_B;
            init_Style = Style;
        }

        /*****************************************************************************/
        public void SetStyle()
        {
            // Selects the effect in Style with command 81/40 and sends no parameters. The loop
            // stops only when the reply echoes the command pair and the effect code.
            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 40;
                SetFeatureData[5] = Style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 40 && GetFeatureData[5] == Style)
                {
                    break;
                }
            }

            DisableRemoteControl();
        }

        /*****************************************************************************/
        public void GetCurrentStyle()
        {
            // Queries command 64/99 and takes the active effect code from reply byte 10. Style is
            // set from the last reply even if no try produced a matching echo.
            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 64;
                SetFeatureData[2] = 99;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 64 && GetFeatureData[2] == 99)
                {
                    break;
                }
            }
            Style = GetFeatureData[10];

            DisableRemoteControl();
        }

        /*****************************************************************************/
        public void GetStyle(byte Style)
        {
            // Reads the parameter block of one effect with command 82/43, placing the requested
            // code in byte 5. The parameter hides the Style field, so the field is written through
            // this.Style.
            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 43;
                SetFeatureData[5] = Style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 82 && GetFeatureData[2] == 43)
                {
                    break;
                }
            }

            // Reply bytes 5 to 13 hold the effect, speed, direction, fade-out, RGB mode,
            // brightness and R, G, B. This is the same layout SetIntoStyle writes.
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

        /*****************************************************************************/
        public void GetProfileStyle(int PartItem, byte Style)
        {
            // Fills the fields from saved UI levels instead of from the device, and sends nothing.
            // Speed and brightness levels come from element 1 of the part item's arrays, and
            // SwitchInttoSpeed and SwitchInttoBright convert them to raw bytes.
            int Speed_index = MainData.List_PartItem[PartItem].Speed[1];
            int Brightness_index = MainData.List_PartItem[PartItem].Brightness[1];
            // The fade-out level and the direction come from shared Multimedia values, not from
            // the part item.
            int fadeout_index = Multimedia.GM51W_Fadeout;

            this.Style = Style;
            // For example, Breath (4) at speed level 2 gives 0x70. An effect or level with no case
            // in the converter gives 0.
            Speed = SwitchInttoSpeed(Style, Speed_index);
            Direction = (byte)Multimedia.GM51W_Direction;
            // SwitchInttoFadeOut returns 0x0A for every effect other than Dance (2) and Radar (3).
            FadeOutSpeed = SwitchInttoFadeOut(Style, fadeout_index);
            // RGB mode is encoded as in SetColor: 0x08 for Reactive and 0x01 for the other
            // effects.
            if (MainData.List_PartItem[PartItem].RGBMode)
            {
                Color_RGB = (Style == 0x06) ? (byte)0x08 : (byte)0x01;
            }
            else
            {
                Color_RGB = 0x00;
            }
            // For example, Steady at level 3 gives 153, and Wave at level 3 gives 77. A result of
            // 0 is later raised to 0x33 by SetIntoStyle.
            Brightness = SwitchInttoBright(Style, Brightness_index);
            // RGBValue holds red, green and blue at indices 0, 1 and 2.
            Color_R = MainData.List_PartItem[PartItem].RGBValue[0];
            Color_G = MainData.List_PartItem[PartItem].RGBValue[1];
            Color_B = MainData.List_PartItem[PartItem].RGBValue[2];
        }

        /*****************************************************************************/
        public void Save()
        {
            // Sends command 80/85 up to ten times, waiting 100 ms after each try, until the pair
            // is echoed. It does not enable remote control itself; SetIntoCustomize calls it while
            // remote control is on.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 80;
                SetFeatureData[2] = 85;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(100);
                Console.WriteLine("0D5B Save");

                if (GetFeatureData[1] == 80 && GetFeatureData[2] == 85)
                {
                    break;
                }
            }
        }

        /*****************************************************************************/
        public void SetIntoStyle(byte style)
        {
            // Writes the full parameter block for an effect, then selects that effect. Both steps
            // retry until the reply echoes the command pair and the effect code.
            EnableRemoteControl();
            // A brightness of 0 is raised to 0x33 before sending, and the field keeps the raised
            // value afterwards.
            if (Brightness == 0)
            {
                Brightness = 0x33;
            }

                for (int i = 0; i < 10; i++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    // Command 81/43 carries the parameters in bytes 5 to 13, in the order GetStyle
                    // reads them back.
                    SetFeatureData[1] = 81;
                    SetFeatureData[2] = 43;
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
                    if (GetFeatureData[1] == 81 && GetFeatureData[2] == 43 && GetFeatureData[5] == style)
                    {
                        break;
                    }
                }

            // Second loop: the same 81/40 selection that SetStyle sends.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 40;
                SetFeatureData[5] = style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 40 && GetFeatureData[5] == style)
                {
                    break;
                }
            }
            // Style is taken from byte 5 of the last reply, not from the argument.
            Style = GetFeatureData[5];
            DisableRemoteControl();
        }

        /*****************************************************************************/
        public void SetLED_Off()
        {
            // Off needs only the selection command, so it goes through SetStyle, and the parameter
            // fields are not sent.
            Style = System.Convert.ToByte(LED_Effect.Off);
            SetStyle();
        }

        /*****************************************************************************/
        public void SetLED_Steady(byte Brightness, byte R, byte G, byte B)
        {
            // Color_RGB is forced to 0xFF, overriding anything SetColor set. Speed, Direction and
            // FadeOutSpeed are sent with whatever values they already hold.
            Style = System.Convert.ToByte(LED_Effect.Steady);
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /*****************************************************************************/
        public void SetLED_Breath(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            // Like Steady, with the speed byte taken from the argument. Direction and fade-out are
            // sent unchanged.
            Style = System.Convert.ToByte(LED_Effect.Breath);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /*****************************************************************************/
        public void SetLED_ColorCycle(byte Speed, byte Brightness, byte R, byte G, byte B)
        {
            // Fade-out is fixed at 0x0A, the value SetFadeOut also gives this effect.
            Style = System.Convert.ToByte(LED_Effect.ColorCycle);
            this.Speed = Speed;
            this.Brightness = Brightness;
            Color_RGB = 0xFF;
            FadeOutSpeed = 0x0A;

            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /*****************************************************************************/
        public void SetLED_Wave(byte Speed, byte Dir, byte Brightness, byte R, byte G, byte B)
        {
            // Also fixes fade-out at 0x0A and sends the given direction.
            Style = System.Convert.ToByte(LED_Effect.Wave);
            this.Speed = Speed;
            this.Direction = Dir;
            this.Brightness = Brightness;
            FadeOutSpeed = 0x0A;
            Color_RGB = 0xFF;

            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /*****************************************************************************/
        public void SetLED_Reactive(byte Speed, byte RGBColor, byte Brightness, byte R, byte G, byte B)
        {
            // Fade-out is fixed at 0x04, and the RGB-mode byte comes from the caller instead of
            // being forced to 0xFF.
            Style = System.Convert.ToByte(LED_Effect.Reactive);
            this.Speed = Speed;
            this.Brightness = Brightness;
            FadeOutSpeed = 0x04;
            Color_RGB = RGBColor;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            SetIntoStyle(Style);
        }

        /*****************************************************************************/
        public void SetLED_Dance(byte Speed, byte Brightness)
        {
            // The Speed argument is stored as the fade-out byte, while the speed byte is fixed at
            // 45 and the direction at 0x80. SetInitStyle passes FadeOutSpeed here, so that value
            // is sent back unchanged.
            Style = System.Convert.ToByte(LED_Effect.Dance);
            Color_RGB = 0xFF;
            this.Speed = 45;
            Direction = 0x80;
            this.Brightness = Brightness;
            FadeOutSpeed = Speed;
            SetIntoStyle(Style);
        }

        /*****************************************************************************/
        public void SetLED_Radar(byte Speed, byte Dir, byte Brightness, byte fadeout, byte RGBColor, byte R, byte G, byte B)
        {
            // Every parameter comes from the caller, including fade-out and RGB mode.
            Style = System.Convert.ToByte(LED_Effect.Radar);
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

        /*****************************************************************************/
        //Switch Style
        /*****************************************************************************/
        /// <summary>
        /// Quickly set style.
        /// </summary>
        /// <param name="Style"> LED_Effect</param>
        public void SetInitStyle(byte Style)
        {
            // Sends the current fields again through the setter for the given effect code. For
            // example, 0x05 calls SetLED_Wave with the current Speed, Direction and Brightness. A
            // code with no case does nothing.
            switch (Style)
            {
                case 0x00:
                    SetLED_Steady(Brightness, Color_R, Color_G, Color_B);
                    break;
                case 0x04:
                    SetLED_Breath(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 0x01:
                    SetLED_ColorCycle(Speed, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 0x05:
                    SetLED_Wave(Speed, Direction, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 0x06:
                    SetLED_Reactive(Speed, Color_RGB, Brightness, Color_R, Color_G, Color_B);
                    break;
                case 0x02:
                    SetLED_Dance(FadeOutSpeed, Brightness);
                    break;
                case 0x03:
                    SetLED_Radar(Speed, Direction, Brightness, FadeOutSpeed, Color_RGB, Color_R, Color_G, Color_B);
                    break;
                // Customize is selected without parameters. The zone groups keep whatever the
                // device already holds.
                case 0x07:
                    SetIntoCustomize();
                    break;
                case 0xFE:
                    SetLED_Off();
                    break;
            }
        }

        /*****************************************************************************/
        //Set Parameter
        /*****************************************************************************/
        /// <summary>
        /// Set Speed.
        /// </summary> 
        /// <param name="Speed">1: slow, 2: medium, 3: fast</param>
        public void SetSpeed(int Speed)
        {
            // Maps level 1 to 3 to a raw speed byte for the current Style. In every table a higher
            // level gives a smaller byte; for example, Breath at level 3 gives 104. Levels outside
            // 1 to 3, and Customize (0x07), leave Speed unchanged. Nothing is sent.
            switch (Style)
            {
                case 0x00:
                case 0x02:
                case 0x06:
                case 0xFE:
                    // Steady, Dance, Reactive and Off share one table.
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 121;
                            break;
                        case 2:
                            this.Speed = 111;
                            break;
                        case 3:
                            this.Speed = 101;
                            break;
                    }
                    break;
                case 0x04:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 120;
                            break;
                        case 2:
                            this.Speed = 112;
                            break;
                        case 3:
                            this.Speed = 104;
                            break;
                    }
                    break;
                case 0x01:
                    switch (Speed)
                    {
                        case 1:
                            this.Speed = 63;
                            break;
                        case 2:
                            this.Speed = 60;
                            break;
                        case 3:
                            this.Speed = 51;
                            break;
                    }
                    break;
                case 0x05:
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
                case 0x03:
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
        }

        /*****************************************************************************/
        /// <summary>
        /// Set Brightness.
        /// </summary> 
        /// <param name="Brightness">1: 20%, 2: 40%, 3: 60%, 4: 80%, 5: 100%</param>
        public void SetBrightness(int Brightness)
        {
            // Steady, Dance and Breath scale in steps of 0x33 up to 0xFF, while ColorCycle, Radar
            // and Wave top out at 0x80. For example, level 3 gives 0x99 in the first group and
            // 0x4C in the second. Reactive, Off and Customize have no case, so Brightness keeps
            // its value for them.
            switch (Style)
            {
                case 0x00:
                case 0x02:
                case 0x04:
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
                            this.Brightness = 0xCC;
                            break;
                        case 5:
                            this.Brightness = 0xFF;
                            break;
                    }
                    break;
                case 0x01:
                case 0x03:
                case 0x05:
                    switch (Brightness)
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
                    }
                    break;
            }
        }

        /*****************************************************************************/
        /// <summary>
        /// Set Fade-Out.
        /// </summary> 
        /// <param name="FadeOut">1 ~ 3</param>
        public void SetFadeOut(int FadeOut)
        {
            // Effects without a fade choice get 0x0A whatever the level. Dance goes from 0x40 down
            // to 0x10, Reactive from 0x04 up to 0x10, and Radar through 0x1E, 0x14 and 0x0A.
            // Customize has no case.
            switch (Style)
            {
                case 0x00:
                case 0x01:
                case 0x04:
                case 0x05:
                case 0xFE:
                    FadeOutSpeed = 0x0A;
                    break;
                case 0x02:
                    switch (FadeOut)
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
                    }
                    break;
                case 0x03:
                    switch (FadeOut)
                    {
                        case 1:
                            FadeOutSpeed = 0x1E;
                            break;
                        case 2:
                            FadeOutSpeed = 0x14;
                            break;
                        case 3:
                            FadeOutSpeed = 0x0A;
                            break;
                    }
                    break;
                case 0x06:
                    switch (FadeOut)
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
                    }
                    break;
            }
        }

        /// <summary>
        /// Set RGB to false, then using ColorR, ColorG and ColorB.
        /// Set RGB color.
        /// </summary> 
        /// <param name="ColorR (0~255)"> the RGB color (0xFF1212)</param>
        /// <param name="ColorG (0~255)"> the RGB color (0xFF1212)</param>
        /// <param name="ColorB (0~255)"> the RGB color (0xFF1212)</param>
        public void SetColor(byte ColorR, byte ColorG, byte ColorB)
        {
            // The RGB-mode byte depends on Style, so Style must already hold the target effect.
            // Reactive then gets 0x08 where every other effect gets 0x01.
            if (bColorRGB)
            {
                if (Style == 0x06)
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
            
            // Only fields change here; SetInitStyle or a SetLED_* call sends them later.
            Color_R = ColorR;
            Color_G = ColorG;
            Color_B = ColorB;
        }

        public void ReSetProfileStyle()
        {
            // Brings the device back to the settings of the current profile, or to the startup
            // snapshot when the profile has no entry for this device. Any exception is caught and
            // only logged, so a failure part-way can leave some fields changed and nothing sent.
            try
            {
                int index_GM51W = -1;
                int style_select_index = -1;
                int index_first_style = -1;

                // Profile index 0 returns at once, before any lookup, and the device is not
                // touched.
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;

                // Profile n is stored at index n-1. A null DeviceData list is treated like a
                // profile with no entry for this device.
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                {
                    index_GM51W = -1;
                }
                else
                {
                    // The entry is matched by a device name string that carries the first ID
                    // pair's hex values.
                    index_GM51W = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals("VID_0DB0&PID_0D5B"));
                }
                if (index_GM51W.Equals(-1))
                {
                    // The first time there is no profile entry, the live effect and its parameters
                    // are read from the device and snapshotted. Later calls reuse the snapshot
                    // without asking the device.
                    if (init_Style == -1)
                    {
                        GetCurrentStyle();
                        GetStyle(Style);
                        InitStyleData();
                    }
                    else
                    {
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
                    // StyleSelectIndex is a combo-box item index. When no StyleData entry has that
                    // index, the device's current effect and parameters are read back instead.
                    style_select_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_GM51W].StyleSelectIndex;
                    index_first_style = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index_GM51W].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(style_select_index));
                    if (index_first_style.Equals(-1))
                    {
                        GetCurrentStyle();
                        GetStyle(Style);
                    }
                    else
                    {
                        // The first argument is the device's position in the list plus one.
                        // GetProfileStyle then reads the part item at CurrentPartIndex.
                        MainData.main_window.profileFunction.LoadProfileData(index_GM51W + 1, MainData.main_window.CurrentProfileIndex - 1, index_GM51W, index_first_style);
                        // For example, saved item 2 becomes Breath code 4 through
                        // SwitchItemToStyle.
                        Style = SwitchItemToStyle((byte)style_select_index);
                        GetProfileStyle(MainData.main_window.CurrentPartIndex, Style);
                        // ProfileInfo.cfg records the profile last used for per-key settings. The
                        // per-key UI is locked when that value is set (not "-1") and differs from
                        // the current profile.
                        Class_INI inifilePerkey = new Class_INI("ProfileInfo.cfg");
                        if (MainData.main_window.CurrentProfileIndex.ToString() != inifilePerkey.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")
                            && inifilePerkey.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1" && MainData.main_window.CurrentProfileIndex != 0)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                }
                // Each path that reaches this line sends the resulting fields to the device
                // through SetInitStyle.
                SetInitStyle(Style);
            }
            catch
            {
                // The exception details are dropped; only this fixed text goes to the error log.
                MainData.LogMessage.WriteErrLog("-GM51W ReSetProfileStyle Fail");
            }
        }

        /*****************************************************************************/
        public void SetIntoCustomize(bool bSave = false)
        {
            // Selects Customize (0x07) with command 81/40. Unlike SetStyle, the loop needs only
            // the command pair to be echoed. With bSave, the Save command is sent before remote
            // control is turned off.
            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 40;
                SetFeatureData[5] = (byte)0x07;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 40)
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

        /*****************************************************************************/
        //Set Custom
        /*****************************************************************************/
        /// <summary>
        /// Set the styles of the middle, left and right zones.
        /// </summary>
        /// <param name="Group"> first group of the profile</param>
        public void SetCustomize(byte middle, byte left, byte right, byte Group)
        {
            // Assigns customize groups to zones with command 81/145, with 0xFF in byte 3. Init
            // runs first, so the handle is reopened on every call.
            Init();
            EnableRemoteControl();

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 145;
            SetFeatureData[3] = 0xFF;
            SetFeatureData[5] = middle;
            // Byte 5 holds the middle zone's code with group Group+1. Then four code/group pairs
            // for the left zone use Group, and four for the right zone use Group+2. For example,
            // profile 2 passes Group 3, so left uses 3, middle 4 and right 5.
            SetFeatureData[6] = (byte)(Group + 1);
            SetFeatureData[7] = left;
            SetFeatureData[8] = (byte)(Group + 0);
            SetFeatureData[9] = left;
            SetFeatureData[10] = (byte)(Group + 0);
            SetFeatureData[11] = left;
            SetFeatureData[12] = (byte)(Group + 0);
            SetFeatureData[13] = left;
            SetFeatureData[14] = (byte)(Group + 0);
            SetFeatureData[15] = right;
            SetFeatureData[16] = (byte)(Group + 2);
            SetFeatureData[17] = right;
            SetFeatureData[18] = (byte)(Group + 2);
            SetFeatureData[19] = right;
            SetFeatureData[20] = (byte)(Group + 2);
            SetFeatureData[21] = right;
            SetFeatureData[22] = (byte)(Group + 2);
            // The zone fields are updated before sending, whatever the device answers.
            LED_Zone_Middle = middle;
            LED_Zone_Left = left;
            LED_Zone_Right = right;

            // Sent once, without the retry loop the other commands use. The reply is read but not
            // checked.
            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
            DisableRemoteControl();
        }

        public void GetCustomize()
        {
            // Reads the zone assignment with command 82/145 and 0xFF in byte 3. Tries are made
            // back to back with no pause between them, up to ten times.
            EnableRemoteControl();

            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 145;
                SetFeatureData[3] = 0xFF;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                if ((GetFeatureData[1] == 82) && (GetFeatureData[2] == 145))
                {
                    break;
                }
            }

            // Only the first code of each zone is kept: byte 5 for the middle zone, byte 7 (the
            // first of four left pairs) and byte 15 (the first of four right pairs). These offsets
            // match the layout SetCustomize writes.
            LED_Zone_Middle_init = GetFeatureData[5];
            LED_Zone_Left_init = GetFeatureData[7];
            LED_Zone_Right_init = GetFeatureData[15];
            LED_Zone_Middle_Style = CustomizeStyleToItem(LED_Zone_Middle_init);
            LED_Zone_Left_Style = CustomizeStyleToItem(LED_Zone_Left_init);
            LED_Zone_Right_Style = CustomizeStyleToItem(LED_Zone_Right_init);
            System.Threading.Thread.Sleep(10);
            DisableRemoteControl();

            // Slots 9..11 are a scratch copy of the current profile's three zone groups (profile n
            // owns groups (n-1)*3 .. (n-1)*3+2, e.g. profile 2 owns 3,4,5). The slots hold
            // copies, so later edits to the profile group do not change slots 9..11.
            // CurrentProfileIndex 0 gives index -3 and throws.
            LED_Custom_Group[9] = CopyCustomData(LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + 0]);
            LED_Custom_Group[10] = CopyCustomData(LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + 1]);
            LED_Custom_Group[11] = CopyCustomData(LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + 2]);
        }

        /// <summary>
        /// Copies field by field, so the result shares no reference with the source. A null input
        /// gives null.
        /// </summary>
        private static LED_Style_CustomData CopyStyleData(LED_Style_CustomData s)
        {
            if (s == null)
                return null;
            return new LED_Style_CustomData
            { Speed = s.Speed, Dir = s.Dir, R = s.R, G = s.G, B = s.B, RGB = s.RGB, Brightness = s.Brightness, fadeout = s.fadeout };
        }

        /// <summary>
        /// Copies all seven effect blocks through CopyStyleData. A null block stays null in the
        /// copy.
        /// </summary>
        private static LED_CustomData CopyCustomData(LED_CustomData d)
        {
            if (d == null)
                return null;
            return new LED_CustomData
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

        public void SetLED_Customize_Data(byte Group, LED_CustomData data)
        {
            // Writes one group's seven effect blocks in a single 81/145 report, with the group
            // number in byte 3. Each block is eight bytes from byte 5 on, in the order Steady,
            // ColorCycle, Dance, Radar, Breath, Wave, Reactive. GetLED_Customize_Data reads the
            // same order. Init runs first, so the handle is reopened.
            Init();
            EnableRemoteControl();

            // In this loop the pause comes only after a try whose reply did not echo 81 and 145.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 145;
                SetFeatureData[3] = Group;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0xFF;
                SetFeatureData[8] = 0xFF;
                // data and every block inside it must be non-null, because each block's fields are
                // read here.
                SetFeatureData[9] = data.SteadyData.Brightness;
                SetFeatureData[10] = data.SteadyData.R;
                SetFeatureData[11] = data.SteadyData.G;
                SetFeatureData[12] = data.SteadyData.B;
                // The ColorCycle block at byte 13 takes only speed and brightness from data. Its
                // direction is 0x00, and its fade-out, RGB mode and colour bytes are all 0xFF.
                SetFeatureData[13] = data.ColorCycleData.Speed;
                SetFeatureData[14] = 0x00;
                SetFeatureData[15] = 0xFF;
                SetFeatureData[16] = 0xFF;
                SetFeatureData[17] = data.ColorCycleData.Brightness;
                SetFeatureData[18] = 0xFF;
                SetFeatureData[19] = 0xFF;
                SetFeatureData[20] = 0xFF;
                // The Dance block at byte 21 has direction 0x80 and fade-out 0x40 fixed, matching
                // the LED_CustomData defaults. Its RGB mode and colour bytes are 0xFF.
                SetFeatureData[21] = data.DanceData.Speed;
                SetFeatureData[22] = 0x80;
                SetFeatureData[23] = 0x40;
                SetFeatureData[24] = 0xFF;
                SetFeatureData[25] = data.DanceData.Brightness;
                SetFeatureData[26] = 0xFF;
                SetFeatureData[27] = 0xFF;
                SetFeatureData[28] = 0xFF;
                // The Radar block at byte 29 is the only block sent entirely from data.
                SetFeatureData[29] = data.RadarData.Speed;
                SetFeatureData[30] = data.RadarData.Dir;
                SetFeatureData[31] = data.RadarData.fadeout;
                SetFeatureData[32] = data.RadarData.RGB;
                SetFeatureData[33] = data.RadarData.Brightness;
                SetFeatureData[34] = data.RadarData.R;
                SetFeatureData[35] = data.RadarData.G;
                SetFeatureData[36] = data.RadarData.B;
                // The Breath block at byte 37 has direction 0x00, fade-out 0x22 and RGB mode 0xFF
                // fixed; speed, brightness and colour come from data.
                SetFeatureData[37] = data.BreathData.Speed;
                SetFeatureData[38] = 0x00;
                SetFeatureData[39] = 0x22;
                SetFeatureData[40] = 0xFF;
                SetFeatureData[41] = data.BreathData.Brightness;
                SetFeatureData[42] = data.BreathData.R;
                SetFeatureData[43] = data.BreathData.G;
                SetFeatureData[44] = data.BreathData.B;
                // The Wave block at byte 45 sends speed, direction, fade-out and brightness from
                // data, with RGB mode 0xFF and the colour as zeros.
                SetFeatureData[45] = data.WaveData.Speed;
                SetFeatureData[46] = data.WaveData.Dir;
                SetFeatureData[47] = data.WaveData.fadeout;
                SetFeatureData[48] = 0xFF;
                SetFeatureData[49] = data.WaveData.Brightness;
                SetFeatureData[50] = 0;
                SetFeatureData[51] = 0;
                SetFeatureData[52] = 0;
                // The Reactive block at byte 53 has direction 0x00 and fade-out 0x04 fixed.
                // Everything else comes from data.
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
                if ((GetFeatureData[1] == 81) && (GetFeatureData[2] == 145))
                {
                    break;
                }
                System.Threading.Thread.Sleep(10);
            }
            DisableRemoteControl();
        }

        /// <summary>
        /// Read the customize data of a group.
        /// </summary>
        /// <param name="Group"> 0 - 11</param>
        public void GetLED_Customize_Data(byte Group)
        {
            // Reads one group's seven blocks with command 82/145, with no retry and no
            // remote-control wrapping, and fills the fields from whatever reply arrives. Group
            // must index a non-null slot of LED_Custom_Group. The fourth byte of a block (RGB
            // mode) is stored only for Radar and Reactive.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;                                     //adjustLED
            SetFeatureData[2] = 145;                                    //adjustLED
            SetFeatureData[3] = Group;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

            //steady
            LED_Custom_Group[Group].SteadyData.Speed = GetFeatureData[5];
            LED_Custom_Group[Group].SteadyData.Dir = GetFeatureData[6];
            LED_Custom_Group[Group].SteadyData.fadeout = GetFeatureData[7];
            LED_Custom_Group[Group].SteadyData.Brightness = GetFeatureData[9];
            LED_Custom_Group[Group].SteadyData.R = GetFeatureData[10];
            LED_Custom_Group[Group].SteadyData.G = GetFeatureData[11];
            LED_Custom_Group[Group].SteadyData.B = GetFeatureData[12];

            //colorcycle
            LED_Custom_Group[Group].ColorCycleData.Speed = GetFeatureData[13];
            LED_Custom_Group[Group].ColorCycleData.Dir = GetFeatureData[14];
            LED_Custom_Group[Group].ColorCycleData.fadeout = GetFeatureData[15];
            LED_Custom_Group[Group].ColorCycleData.Brightness = GetFeatureData[17];
            LED_Custom_Group[Group].ColorCycleData.R = GetFeatureData[18];
            LED_Custom_Group[Group].ColorCycleData.G = GetFeatureData[19];
            LED_Custom_Group[Group].ColorCycleData.B = GetFeatureData[20];

            //Dance
            LED_Custom_Group[Group].DanceData.Speed = GetFeatureData[21];
            LED_Custom_Group[Group].DanceData.Dir = GetFeatureData[22];
            LED_Custom_Group[Group].DanceData.fadeout = GetFeatureData[23];
            LED_Custom_Group[Group].DanceData.Brightness = GetFeatureData[25];
            LED_Custom_Group[Group].DanceData.R = GetFeatureData[26];
            LED_Custom_Group[Group].DanceData.G = GetFeatureData[27];
            LED_Custom_Group[Group].DanceData.B = GetFeatureData[28];

            //Radar
            LED_Custom_Group[Group].RadarData.Speed = GetFeatureData[29];
            LED_Custom_Group[Group].RadarData.Dir = GetFeatureData[30];
            LED_Custom_Group[Group].RadarData.fadeout = GetFeatureData[31];
            LED_Custom_Group[Group].RadarData.RGB = GetFeatureData[32];
            LED_Custom_Group[Group].RadarData.Brightness = GetFeatureData[33];
            LED_Custom_Group[Group].RadarData.R = GetFeatureData[34];
            LED_Custom_Group[Group].RadarData.G = GetFeatureData[35];
            LED_Custom_Group[Group].RadarData.B = GetFeatureData[36];

            //BREATH
            LED_Custom_Group[Group].BreathData.Speed = GetFeatureData[37];
            LED_Custom_Group[Group].BreathData.Dir = GetFeatureData[38];
            LED_Custom_Group[Group].BreathData.fadeout = GetFeatureData[39];
            LED_Custom_Group[Group].BreathData.Brightness = GetFeatureData[41];
            LED_Custom_Group[Group].BreathData.R = GetFeatureData[42];
            LED_Custom_Group[Group].BreathData.G = GetFeatureData[43];
            LED_Custom_Group[Group].BreathData.B = GetFeatureData[44];

            //Wave
            LED_Custom_Group[Group].WaveData.Speed = GetFeatureData[45];
            LED_Custom_Group[Group].WaveData.Dir = GetFeatureData[46];
            LED_Custom_Group[Group].WaveData.fadeout = GetFeatureData[47];
            LED_Custom_Group[Group].WaveData.Brightness = GetFeatureData[49];
            LED_Custom_Group[Group].WaveData.R = GetFeatureData[50];
            LED_Custom_Group[Group].WaveData.G = GetFeatureData[51];
            LED_Custom_Group[Group].WaveData.B = GetFeatureData[52];

            //Reactive
            LED_Custom_Group[Group].ReactiveData.Speed = GetFeatureData[53];
            LED_Custom_Group[Group].ReactiveData.Dir = GetFeatureData[54];
            LED_Custom_Group[Group].ReactiveData.fadeout = GetFeatureData[55];
            LED_Custom_Group[Group].ReactiveData.RGB = GetFeatureData[56];
            LED_Custom_Group[Group].ReactiveData.Brightness = GetFeatureData[57];
            LED_Custom_Group[Group].ReactiveData.R = GetFeatureData[58];
            LED_Custom_Group[Group].ReactiveData.G = GetFeatureData[59];
            LED_Custom_Group[Group].ReactiveData.B = GetFeatureData[60];
        }

        public void SetLED_Customize_Color_Data(byte Group, int style, byte R, byte G, byte B, Boolean b_RGB)
        {
            // Changes the stored colour of one effect in a group and sends nothing;
            // SetLED_Customize_Data sends it later. style is a device effect code, and ColorCycle,
            // Dance and Wave take no colour. Codes with no case are ignored.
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
                case 1:
                case 2:
                case 5:
                    break;
                // For Reactive the RGB flag becomes 0x08, while for Radar below it becomes 0x01,
                // the same values SetColor uses.
                case 6:
                    LED_Custom_Group[Group].ReactiveData.R = R;
                    LED_Custom_Group[Group].ReactiveData.G = G;
                    LED_Custom_Group[Group].ReactiveData.B = B;
                    if (b_RGB)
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
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x01;
                    }
                    else
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x00;
                    }
                    break;
            }
        }

        public void SetLED_Customize_RGB_Data(byte Group, int style, Boolean b_RGB)
        {
            // Uses the same RGB-mode values as SetLED_Customize_Color_Data but leaves the colour
            // alone. Effect codes other than Radar and Reactive are ignored.
            switch (style)
            {
                case 3:
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x01;
                    }
                    else
                    {
                        LED_Custom_Group[Group].RadarData.RGB = 0x00;
                    }
                    break;
                case 6:
                    if (b_RGB)
                    {
                        LED_Custom_Group[Group].ReactiveData.RGB = 0x08;
                    }
                    else
                    {
                        LED_Custom_Group[Group].ReactiveData.RGB = 0x00;
                    }
                    break;
            }
        }

        public void SetLED_Customize_FadeOut_Data(byte Group, int FadeOut)
        {
            // Sets only Radar's fade-out, as 30, 20 or 10 for levels 1 to 3; these equal 0x1E,
            // 0x14 and 0x0A from SetFadeOut. Other levels change nothing. Call this before
            // SetLED_Customize_Speed_Data, which picks Radar's speed table from this value.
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

        
        //For ComboBox
        /*****************************************************************************/
        //Set Custom
        /*****************************************************************************/
        /// <summary>
        /// Set the speed of a style in a customize group.
        /// </summary>
        /// <param name="Speed"> speed level of the style</param>

        public void SetLED_Customize_Speed_Data(byte Group, int Speed, int Style)
        {
            // Turns a UI speed level into a raw byte for one effect in a group, keyed by device
            // effect code. Steady has no speed, and unknown levels leave the byte unchanged. The
            // level ranges are 1 to 15 for ColorCycle and Breath, 1 to 5 for Dance, 1 to 3 for
            // Radar, 1 to 6 for Wave and 1 to 8 for Reactive.
            switch (Style)
            {
                case 0:
                    switch (Speed)
                    {
                        default:
                            break;
                    }
                    break;
                case 1:
                    // ColorCycle rises by 5 per level up to level 4, by 2 up to level 7, then by
                    // 1. For example, level 4 gives 0x33 and level 15 gives 0x41.
                    switch (Speed)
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
                    }
                    break;
                case 2:
                    switch (Speed)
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
                    }
                    break;
                case 3:
                    // Radar's table depends on the stored fade-out, so a fade-out other than 10,
                    // 20 or 30 leaves the speed unchanged. For example, fade-out 20 at level 2
                    // gives 0x2E.
                    switch (LED_Custom_Group[Group].RadarData.fadeout)
                    {
                        case 10:
                            switch (Speed)
                            {
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x32;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x2A;
                                    break;
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x24;
                                    break;
                            }
                            break;
                        case 20:
                            switch (Speed)
                            {
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x34;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x2E;
                                    break;
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x28;
                                    break;
                            }
                            break;
                        case 30:
                            switch (Speed)
                            {
                                case 3:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x3C;
                                    break;
                                case 2:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x36;
                                    break;
                                case 1:
                                    LED_Custom_Group[Group].RadarData.Speed = 0x30;
                                    break;
                            }
                            break;
                    }
                    break;
                case 4:
                    // Breath is 0x62 plus 2 per level above 1. For example, level 8 gives 0x70.
                    switch (Speed)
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
                    }
                    break;
                case 5:
                    // Wave's speed rises by one per level from 0x61. It also sets fade-out, which
                    // is 0x08 at level 1 and halves each level until it reaches 0x01 at level 4
                    // and above.
                    switch (Speed)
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
                    }
                    break;
                case 6:
                    // Reactive is 0x65 plus 5 per level above 1. For example, level 8 gives 0x88.
                    switch (Speed)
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
                    }
                    break;
            }
        }

        public void ReSetCustomize()
        {
            // Sends the copies that GetCustomize saved in slots 9 to 11 back to the current
            // profile's three groups, then reapplies the zone codes GetCustomize read.
            // GetCustomize must have run first, because the slots and the _init codes come from
            // it.
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 0),LED_Custom_Group[9]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 1), LED_Custom_Group[10]);
            SetLED_Customize_Data((byte)((MainData.main_window.CurrentProfileIndex - 1) * 3 + 2), LED_Custom_Group[11]);
                SetCustomize(LED_Zone_Middle_init, LED_Zone_Left_init, LED_Zone_Right_init, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
        }

        public void SetProfileStyle_Customize()
        {
            // Resets all twelve slots to default LED_CustomData. When List_ZoneData has data, its
            // three zones go into the current profile's slots and each one is sent before
            // SetCustomize assigns the zones.
            string FileName = "Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg";

            Class_INI inifile_Profile = new Class_INI(FileName);
            int Group_Index = 0;

            for (int i = 0; i < 12; i++)
            {
                LED_Custom_Group[i] = new LED_CustomData();
            }

            // Only Zone_Left_Data is tested. With no data, every zone code is set to 0 and the
            // default groups are not sent.
            if (List_ZoneData.Zone_Left_Data == null)
            {
                LED_Zone_Middle = 0;
                LED_Zone_Left = 0;
                LED_Zone_Right = 0;
            }
            else
            {
                Group_Index = MainData.main_window.CurrentProfileIndex - 1;
                LED_Zone_Middle = List_ZoneData.Zone_Middle;
                LED_Zone_Left = List_ZoneData.Zone_Left;
                LED_Zone_Right = List_ZoneData.Zone_Right;
                // The slots receive references to List_ZoneData's objects, so later edits made
                // through LED_Custom_Group also change List_ZoneData.
                LED_Custom_Group[(Group_Index) * 3 + 0] = List_ZoneData.Zone_Middle_Data;
                LED_Custom_Group[(Group_Index) * 3 + 1] = List_ZoneData.Zone_Left_Data;
                LED_Custom_Group[(Group_Index) * 3 + 2] = List_ZoneData.Zone_Right_Data;

                SetLED_Customize_Data((byte)((Group_Index) * 3 + 0), LED_Custom_Group[Group_Index * 3 + 0]);
                SetLED_Customize_Data((byte)((Group_Index) * 3 + 1), LED_Custom_Group[Group_Index * 3 + 1]);
                SetLED_Customize_Data((byte)((Group_Index) * 3 + 2), LED_Custom_Group[Group_Index * 3 + 2]);
            }
            // Runs in both branches, and the zone assignment always uses the current profile's
            // first group number.
            SetCustomize(LED_Zone_Middle, LED_Zone_Left, LED_Zone_Right, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
        }

        public int SwitchFadeOuttoInt(byte style, byte FadeOut)
        {
            // Turns a raw fade-out byte back into a level, defaulting to 1 for unknown bytes or
            // styles. Style 7 maps 0x1E to 1, 0x14 to 2 and 0x0A to 3; style 6 maps 0x40 to 1,
            // 0x20 to 2 and 0x10 to 3.
            int iRetIndex = 1;

            switch (style)
            {
                case 7:
                    switch (FadeOut)
                    {
                        case 0x14:
                            iRetIndex = 2;
                            break;
                        case 0x0A:
                            iRetIndex = 3;
                            break;
                        case 0x1E:
                            iRetIndex = 1;
                            break;
                    }
                    break;
                case 6:
                    switch (FadeOut)
                    {
                        case 0x20:
                            iRetIndex = 2;
                            break;
                        case 0x10:
                            iRetIndex = 3;
                            break;
                        case 0x40:
                            iRetIndex = 1;
                            break;
                        default:
                            break;
                    }
                    break;
            }
            return iRetIndex;
        }

        public int SwitchSpeedtoInt(byte style, byte Speed)
        {
            // Reverse lookup from a raw speed byte to a level, defaulting to 1 when nothing
            // matches. Each style has its own small table, and style 1 always yields 1.
            int iRetIndex = 1;

            switch (style)
            {
                case 2:
                    switch (Speed)
                    {
                        case 0x67:
                            iRetIndex = 2;
                            break;
                        case 0x63:
                            iRetIndex = 3;
                            break;
                        case 0x6F:
                            iRetIndex = 1;
                            break;
                    }
                    break;
                // Any of three bytes counts for each level. 0x32, 0x34 or 0x3C give 1, 0x2A, 0x2E
                // or 0x36 give 2, and 0x24, 0x28 or 0x30 give 3.
                case 7:
                    switch (Speed)
                    {
                        case 0x32:
                        case 0x34:
                        case 0x3c:
                            iRetIndex = 1;
                            break;

                        case 0x2a:
                        case 0x2e:
                        case 0x36:
                            iRetIndex = 2;
                            break;

                        case 0x24:
                        case 0x28:
                        case 0x30:
                            iRetIndex = 3;
                            break;

                    }
                    break;
                case 4:
                    switch (Speed)
                    {
                        case 0x64:
                            iRetIndex = 1;
                            break;
                        case 0x62:
                            iRetIndex = 2;
                            break;
                        case 0x60:
                            iRetIndex = 3;
                            break;
                    }
                    break;
                case 6:
                    switch (Speed)
                    {
                        case 0x20:
                            iRetIndex = 2;
                            break;
                        case 0x10:
                            iRetIndex = 3;
                            break;
                        case 0x40:
                            iRetIndex = 1;
                            break;
                    }
                    break;
                case 3:
                    switch (Speed)
                    {
                        case 0x30:
                            iRetIndex = 2;
                            break;
                        case 0x29:
                            iRetIndex = 3;
                            break;
                        case 0x37:
                            iRetIndex = 1;
                            break;
                    }
                    break;
                case 5:
                    switch (Speed)
                    {
                        case 0x04:
                            iRetIndex = 1;
                            break;
                        case 0x08:
                            iRetIndex = 2;
                            break;
                        case 0x10:
                            iRetIndex = 3;
                            break;
                    }
                    break;
                case 1:
                    break;
            }
            return iRetIndex;
        }

        public byte SwitchInttoFadeOut(byte style, int index)
        {
            // Turns a level into a raw fade-out byte for Dance (2) and Radar (3), using the same
            // values SetFadeOut gives them. Every other effect, and any level outside 1 to 3, gets
            // 0x0A.
            byte ControlFadeOut = 0x0A;

            switch (style)
            {
                case 2:
                    switch (index)
                    {
                        case 1:
                            ControlFadeOut = 0x40;
                            break;
                        case 2:
                            ControlFadeOut = 0x20;
                            break;
                        case 3:
                            ControlFadeOut = 0x10;
                            break;
                    }
                    break;
                case 3:
                    switch (index)
                    {
                        case 1:
                            ControlFadeOut = 0x1E;
                            break;
                        case 2:
                            ControlFadeOut = 0x14;
                            break;
                        case 3:
                            ControlFadeOut = 0x0A;
                            break;
                    }
                    break;
            }
            return ControlFadeOut;
        }

        public byte SwitchInttoSpeed(byte style, int index)
        {
            // Turns a level into a raw speed byte for a device effect code. It returns 0 for
            // Steady, for codes with no case and for levels outside 1 to 3.
            byte ControlSpeed = 0;

            switch (style)
            {
                case 4:
                    switch (index)
                    {
                        case 1:
                            ControlSpeed = 0x78;
                            break;
                        case 2:
                            ControlSpeed = 0x70;
                            break;
                        case 3:
                            ControlSpeed = 0x68;
                            break;
                    }
                    break;

                case 3:
                    // Radar reads the shared Multimedia fade-out level instead of taking it as a
                    // parameter. Fade levels 1, 2 and 3 select the same tables
                    // SetLED_Customize_Speed_Data uses for fade-out 30, 20 and 10; for example,
                    // fade level 2 with speed level 2 gives 0x2E.
                    switch (Multimedia.GM51W_Fadeout)
                    {
                        case 1:
                            switch (index)
                            {
                                case 3:
                                    ControlSpeed = 0x3C;
                                    break;
                                case 2:
                                    ControlSpeed = 0x36;
                                    break;
                                case 1:
                                    ControlSpeed = 0x30;
                                    break;
                            }
                            break;
                        case 2:
                            switch (index)
                            {
                    
                                case 3:
                                    ControlSpeed = 0x34;
                                    break;
                                case 2:
                                    ControlSpeed = 0x2E;
                                    break;
                                case 1:
                                    ControlSpeed = 0x28;
                                    break;
                            }
                            break;
                        case 3:
                            switch (index)
                            {
                            
                                case 3:
                                    ControlSpeed = 0x32;
                                    break;
                                case 2:
                                    ControlSpeed = 0x2A;
                                    break;
                                case 1:
                                    ControlSpeed = 0x24;
                                    break;
                            }
                            break;
                    }
                    break;
                case 5:
                    switch (index)
                    {
                        case 1:
                            ControlSpeed = 0x64;
                            break;
                        case 2:
                            ControlSpeed = 0x62;
                            break;
                        case 3:
                            ControlSpeed = 0x60;
                            break;
                    }
                    break;

                case 6:
                    switch (index)
                    {
                        case 1:
                            ControlSpeed = 0x79;
                            break;
                        case 2:
                            ControlSpeed = 0x6F;
                            break;
                        case 3:
                            ControlSpeed = 0x65;
                            break;
                    }
                    break;

                case 1:
                    switch (index)
                    {
                        case 1:
                            ControlSpeed = 0x3F;
                            break;
                        case 2:
                            ControlSpeed = 0x3C;
                            break;
                        case 3:
                            ControlSpeed = 0x33;
                            break;
                    }
                    break;

                // Dance gives 0x40, 0x20 or 0x10, the same bytes SwitchInttoFadeOut returns for
                // Dance.
                case 2:
                    switch (index)
                    {
                        case 1:
                            ControlSpeed = 0x40;
                            break;
                        case 2:
                            ControlSpeed = 0x20;
                            break;
                        case 3:
                            ControlSpeed = 0x10;
                            break;
                    }
                    break;
                case 0:
                    break;
            }

            return ControlSpeed;
        }

        public byte SwitchInttoBright(byte style, int index)
        {
            // Turns a level from 1 to 5 into raw brightness. Steady, Breath, Dance and Reactive
            // use multiples of 51 up to 255, while ColorCycle, Radar and Wave step by about 26 up
            // to 128; for example, Wave at level 3 gives 77. Off, Customize and levels out of
            // range give 0, which SetIntoStyle raises to 0x33.
            byte ControlBrightness = 0;
            switch (style)
            {
                case 0:
                case 4:
                case 2:
                    switch (index)
                    {
                        case 1:
                            ControlBrightness = 51;
                            break;
                        case 2:
                            ControlBrightness = 102;
                            break;
                        case 3:
                            ControlBrightness = 153;
                            break;
                        case 4:
                            ControlBrightness = 204;
                            break;
                        case 5:
                            ControlBrightness = 255;
                            break;
                    }
                    break;
                case 1:
                case 3:
                case 5:
                    switch (index)
                    {
                        case 1:
                            ControlBrightness = 26;
                            break;
                        case 2:
                            ControlBrightness = 51;
                            break;
                        case 3:
                            ControlBrightness = 77;
                            break;
                        case 4:
                            ControlBrightness = 102;
                            break;
                        case 5:
                            ControlBrightness = 128;
                            break;
                    }
                    break;
                case 6:
                    switch (index)
                    {
                        case 1:
                            ControlBrightness = 51;
                            break;
                        case 2:
                            ControlBrightness = 102;
                            break;
                        case 3:
                            ControlBrightness = 153;
                            break;
                        case 4:
                            ControlBrightness = 204;
                            break;
                        case 5:
                            ControlBrightness = 255;
                            break;
                    }
                    break;
            }
            return ControlBrightness;
        }

        public byte SwitchStyleToItem(byte style)
        {
            // Turns a device effect code into a combo-box item. For example, Off (0xFE) becomes 0
            // and Breath (4) becomes 2. Customize and codes with no case come back unchanged.
            switch (style)
            {
                case (byte)LED_Effect.Off:
                    style = 0;
                    break;
                case (byte)LED_Effect.Steady:
                    style = 1;
                    break;
                case (byte)LED_Effect.ColorCycle:
                    style = 3;
                    break;
                case (byte)LED_Effect.Breath:
                    style = 2;
                    break;
                case (byte)LED_Effect.Wave:
                    style = 4;
                    break;
                case (byte)LED_Effect.Reactive:
                    style = 5;
                    break;
                case (byte)LED_Effect.Dance:
                    style = 6;
                    break;
                case (byte)LED_Effect.Radar:
                    style = 7;
                    break;
            }
            return style;
        }

        public byte SwitchItemToStyle(byte style)
        {
            // Turns a combo-box item into a device effect code, with item 8 for Customize. For
            // example, item 3 gives ColorCycle (1). Items with no case come back unchanged.
            switch (style)
            {
                case 0:
                    style = (byte)LED_Effect.Off;
                    break;
                case 1:
                    style = (byte)LED_Effect.Steady;
                    break;
                case 2:
                    style = (byte)LED_Effect.Breath;
                    break;
                case 3:
                    style = (byte)LED_Effect.ColorCycle;
                    break;
                case 4:
                    style = (byte)LED_Effect.Wave;
                    break;
                case 5:
                    style = (byte)LED_Effect.Reactive;
                    break;
                case 6:
                    style = (byte)LED_Effect.Dance;
                    break;
                case 7:
                    style = (byte)LED_Effect.Radar;
                    break;
                case 8:
                    style = (byte)LED_Effect.Customize;
                    break;
            }
            return style;
        }

        public int CustomizeItemToStyle(int style)
        {
            // Maps a customize-list index to a device effect code, in the order Steady, Breath,
            // ColorCycle, Wave, Reactive, Dance, Radar. For example, 3 gives Wave (5), and other
            // values pass through.
            switch (style)
            {
                case 0:
                    style = 0x00;
                    break;
                case 1:
                    style = 0x04;
                    break;
                case 2:
                    style = 0x01;
                    break;
                case 3:
                    style = 0x05;
                    break;
                case 4:
                    style = 0x06;
                    break;
                case 5:
                    style = 0x02;
                    break;
                case 6:
                    style = 0x03;
                    break;
            }
            return style;
        }

        public byte CustomizeStyleToItem(byte style)
        {
            // Reverse of CustomizeItemToStyle; GetCustomize uses it on the zone codes. For
            // example, Reactive (6) gives 4 and Wave (5) gives 3. Codes with no case pass through
            // unchanged.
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
    }
}
