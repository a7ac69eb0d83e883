/*
 * Controls the lighting of a HID device with vendor ID 0x0DB0 and product ID 0x0B30 through 8-byte
 * feature reports that all begin with report ID 0x07. Init opens the public handle. Each SetLED_*
 * method then fills SetFeatureData with a command byte, a style from LED_Style, and the color,
 * direction, speed and brightness fields that style uses, and sends the report without checking
 * the result. GetLEDStyle requests the current state and unpacks the reply into the Current fields
 * and into column 2 of the GK30 key table.
 */
using System;
using System.Collections.Generic;
using PelravelHid;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace UC_Mystic_Light
{
    public class Class_GK30
    {
        #region Define
        private const int VID_GK30 = 0x0DB0;

        private const int PID_GK30 = 0x0B30;
        /// <summary>
        /// Each style value sits in the high nibble of the style byte. It is written at index 2 of
        /// a set request and read back at index 1 of a get reply.
        /// </summary>
        public enum LED_Style : byte
        {
            OFF = 0x00,
            Steady = 0x10,
            Breath = 0x20,
            Wave = 0x30,
            Radar = 0x40,
            Ripple = 0x50,
            Reactive = 0x60,
            Customize = 0x70
        };
        #endregion

        #region Member
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// SetFeatureData carries every request, and GetFeatureData receives the reply in
        /// GetLEDStyle.
        /// </summary>
        private byte[] SetFeatureData = new byte[8];
        private byte[] GetFeatureData = new byte[8];

        // Each LED path
        public List<Path> GK30_LED = new List<Path>();
        public List<Path> GK30_LED_Over = new List<Path>();
        public List<Path> GK30_LED_Line = new List<Path>();

        #endregion

        #region Function
        /// <summary>
        /// Passes interface 1 and collection 7 to the open call, and returns false when the handle
        /// comes back zero.
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice(VID_GK30, PID_GK30, 1, 7, 1);
            if (device != IntPtr.Zero)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The handle is cleared only when the close call returns 1.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        #region Key_Index
        /// <summary>
        /// Seven members, matching the seven rows of the GK30 table below.
        /// </summary>
        public enum GK30_LEDKeyIndex
        {
            User1,// right alt
            User2,// right shift, backspace, quote, vertically bar
            User3,// right ctrl, func, fn, Left/right arrow key
            User4,// left shift, enter, left alt
            User5,// 'capslock', 'delete'
            User6,// up arrow key
            User52,// 'shift', 'ctrl'
        }
        /// <summary>
        /// GetLEDStyle rewrites column 2 with the region read for each row. Row 6 takes the same
        /// region as row 4, which its initial value of 4 already matches.
        /// </summary>
        public uint[,] GK30 =
        { // user, GK30, big LED index, small LED index
                {0x0, 0x0,             0,              0},
                {0x0, 0x1,             1,              0},
                {0x0, 0x2,             2,              0},
                {0x0, 0x3,             3,              0},
                {0x0, 0x4,             4,              0},
                {0x0, 0x5,             5,              0},
                {0x0, 0x6,             4,            0x0},
        };
        #endregion

        #region Send_packet
        /// <summary>
        /// A set request uses index 1 for the command, 2 for the style, 3 for color, 4 for
        /// direction, 5 for speed and 6 for brightness. Fields a style does not use stay zero from
        /// the clear. Off still writes 0xFF as its color.
        /// </summary>
        public void SetLED_Off()
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            // Convert.ToByte on an enum member yields its underlying value, here 0x00.
            SetFeatureData[2] = Convert.ToByte(LED_Style.OFF);
            SetFeatureData[3] = 0xFF;          // default color
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        public void SetLED_Steady(byte Color, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = Convert.ToByte(LED_Style.Steady);
            SetFeatureData[3] = Color; // color
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        public void SetLED_Breath(byte Color, byte Speed, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = Convert.ToByte(LED_Style.Breath);
            SetFeatureData[3] = Color; // color
            SetFeatureData[5] = Speed; // speed
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        public void SetLED_Wave(byte Direction, byte Speed, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = Convert.ToByte(LED_Style.Wave);
            SetFeatureData[4] = Direction; // direction
            SetFeatureData[5] = Speed; // speed
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        public void SetLED_Radar(byte Direction, byte Speed, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = Convert.ToByte(LED_Style.Radar);
            SetFeatureData[4] = Direction; // direction
            SetFeatureData[5] = Speed; // speed
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        public void SetLED_Ripple(byte Direction, byte Speed, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = SetFeatureData[2] = Convert.ToByte(LED_Style.Ripple);
            SetFeatureData[4] = Direction; // direction
            SetFeatureData[5] = Speed; // speed
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        public void SetLED_Reactive(byte Color, byte Speed, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = SetFeatureData[2] = Convert.ToByte(LED_Style.Reactive);
            SetFeatureData[3] = Color; // color
            SetFeatureData[5] = Speed; // speed
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        /// <summary>
        /// Each argument fills one byte that covers two regions. GetLEDStyle reads such a byte back
        /// as two nibbles, with the high nibble for the first region of the pair.
        /// </summary>
        public void SetLED_Customize(byte Region12, byte Region34, byte Region56, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = SetFeatureData[2] = Convert.ToByte(LED_Style.Customize);
            SetFeatureData[3] = Region12; // color
            SetFeatureData[4] = Region34; // color
            SetFeatureData[5] = Region56; // color
            SetFeatureData[6] = Brightness;// Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        /// <summary>
        /// Sends command 0xFA with every byte after it zero; no style, color or brightness is set.
        /// </summary>
        public void SetDefault()
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFA;
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        /// <summary>
        /// General form of the SetLED_* methods: all five fields are written straight from the
        /// arguments, and Style is taken as a raw byte, such as an LED_Style value.
        /// </summary>
        public void SetLEDStyle(byte Style, byte Color, byte Direction, byte Speed, byte Brightness)
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;           // ID 07
            SetFeatureData[1] = 0xFF;           // CMD ID 0xFF
            SetFeatureData[2] = Style;          // Style
            SetFeatureData[3] = Color;          // color
            SetFeatureData[4] = Direction;      // direction
            SetFeatureData[5] = Speed;          // speed
            SetFeatureData[6] = Brightness;     // Brightness
            HID_Basic.SetFeature(device, SetFeatureData, 8);
        }

        #endregion

        #region Get_packet
        public byte CurrentStyle;
        public byte CurrentColor;
        public byte CurrentDirection;
        public byte CurrentSpeed;
        public byte CurrentBrightness;
        public byte CurrentRegion1;
        public byte CurrentRegion2;
        public byte CurrentRegion3;
        public byte CurrentRegion4;
        public byte CurrentRegion5;
        public byte CurrentRegion6;
        public int GK30_Number; // Determine the region quantity number
        public int GK30_Number_Checked = 0; // Determine the region status

        #region LayoutParse
        public object LayoutRoot { get; internal set; }
        #endregion LayoutParse
        /// <summary>
        /// Sends a set request with command 0xFD first, then calls GetFeature with a buffer
        /// prefilled with report ID 0x07 and the same command byte. The results of both calls are
        /// ignored, so on failure the Current fields are decoded from whatever the buffer holds.
        /// </summary>
        public void GetLEDStyle()
        {
            Array.Clear(SetFeatureData, 0, 8); // Clear array
            SetFeatureData[0] = 0x07;
            SetFeatureData[1] = 0xFD;   // GET style
            HID_Basic.SetFeature(device, SetFeatureData, 8);

            Array.Clear(GetFeatureData, 0, 8); // Clear array
            GetFeatureData[0] = 0x07;
            GetFeatureData[1] = 0xFD;   // GET style
            HID_Basic.GetFeature(device, GetFeatureData, 8);

            // The reply is laid out one byte earlier than a set request: style at index 1, data at
            // indices 2 to 4, and brightness at index 5.
            CurrentStyle = GetFeatureData[1];

            // For Customize, each of bytes 2 to 4 holds two regions: the high nibble (>> 4) is the
            // first and the low nibble (% 16) is the second, so 0x3A gives 3 and 10. Color,
            // direction and speed keep their previous values in this case.
            if (CurrentStyle == Convert.ToByte(LED_Style.Customize))
            {
                CurrentRegion1 = Convert.ToByte(GetFeatureData[2] >> 4);
                CurrentRegion2 = Convert.ToByte(GetFeatureData[2] % 16);
                CurrentRegion3 = Convert.ToByte(GetFeatureData[3] >> 4);
                CurrentRegion4 = Convert.ToByte(GetFeatureData[3] % 16);
                CurrentRegion5 = Convert.ToByte(GetFeatureData[4] >> 4);
                CurrentRegion6 = Convert.ToByte(GetFeatureData[4] % 16);
                GK30[0x0, 0x2] = CurrentRegion1;
                GK30[0x1, 0x2] = CurrentRegion2;
                GK30[0x2, 0x2] = CurrentRegion3;
                GK30[0x3, 0x2] = CurrentRegion4;
                GK30[0x4, 0x2] = CurrentRegion5;
                GK30[0x5, 0x2] = CurrentRegion6;
                GK30[0x6, 0x2] = CurrentRegion5;
            }
            else
            {
                // For any other style, the region fields and the GK30 table keep their previous
                // values.
                CurrentColor = GetFeatureData[2];
                CurrentDirection = GetFeatureData[3];
                CurrentSpeed = GetFeatureData[4];
            }
            CurrentBrightness = GetFeatureData[5];
        }

        #endregion
        #endregion

    }
}
