// Device stand-ins for the GM31, GM30 and GM11 mice, whose lighting protocol no file of the repo
// gives: each finds its mouse among the HID devices by its own IDs (the page's device names
// VID_0DB0&PID_0D31, _0D30, _0D11) and refuses each read, logging it once (DeviceStandIn); the values
// the page reads stay as they are.
using System;

namespace UC_Mystic_Light
{
    /// <summary>The GM31 mouse (VID_0DB0&amp;PID_0D31): a device stand-in.</summary>
    public class Class_GM31
    {
        public const ushort VID = 0x0DB0;
        public const ushort PID = 0x0D31;

        public byte Style;
        public byte Color_R;
        public byte Color_G;
        public byte Color_B;
        public byte Speed;
        public byte Brightness;

        /// <summary>True when the mouse is among the HID devices.</summary>
        public bool Init()
        {
            return UC_Gaming_Gear.DeviceStandIn.IsPresent(VID, PID);
        }

        public void GetCurrentStyle()
        {
            DeviceStandIn.Refuse(nameof(Class_GM31), nameof(GetCurrentStyle));
        }

        public void GetStyle(byte Style)
        {
            DeviceStandIn.Refuse(nameof(Class_GM31), nameof(GetStyle));
        }
    }

    /// <summary>
    /// The GM30 mouse (VID_0DB0&amp;PID_0D30): a device stand-in. Its page reads the effect through
    /// the Current* fields; CurrentLED holds the red, green and blue of each of its LEDs.
    /// </summary>
    public class Class_GM30
    {
        public const ushort VID = 0x0DB0;
        public const ushort PID = 0x0D30;
        /// <summary>LEDs the customize colours are kept for.</summary>
        public const int LEDCount = 2;

        public byte CurrentStyle;
        public byte CurrentR;
        public byte CurrentG;
        public byte CurrentB;
        public byte CurrentSpeed;
        public byte CurrentBrightness;
        public byte CurrentFadeOutSpeed;
        public byte CurrentDirection;
        /// <summary>255 when the effect runs in RGB (rainbow) mode.</summary>
        public byte CurrentRGBColor;
        public byte[] CurrentLED = new byte[LEDCount * 3];

        /// <summary>True when the mouse is among the HID devices.</summary>
        public bool Init()
        {
            return UC_Gaming_Gear.DeviceStandIn.IsPresent(VID, PID);
        }

        public void GetCurrentStyle()
        {
            DeviceStandIn.Refuse(nameof(Class_GM30), nameof(GetCurrentStyle));
        }

        public void GetStyle(byte Style)
        {
            DeviceStandIn.Refuse(nameof(Class_GM30), nameof(GetStyle));
        }

        public void GetCustomize()
        {
            DeviceStandIn.Refuse(nameof(Class_GM30), nameof(GetCustomize));
        }
    }

    /// <summary>
    /// The GM11 mouse (VID_0DB0&amp;PID_0D11): a device stand-in. Its page reads the colour as a code
    /// of its fixed colour list (CurrentColor).
    /// </summary>
    public class Class_GM11
    {
        public const ushort VID = 0x0DB0;
        public const ushort PID = 0x0D11;

        /// <summary>Stays IntPtr.Zero: nothing is opened.</summary>
        public IntPtr device = IntPtr.Zero;
        public byte CurrentStyle;
        public byte CurrentBrightness;
        public byte CurrentSpeed;
        public byte CurrentDirection;
        public byte CurrentColor;

        /// <summary>True when the mouse is among the HID devices.</summary>
        public bool Init()
        {
            return UC_Gaming_Gear.DeviceStandIn.IsPresent(VID, PID);
        }

        public void GetLEDStyle()
        {
            DeviceStandIn.Refuse(nameof(Class_GM11), nameof(GetLEDStyle));
        }

        public void GetLEDStyleForUI(byte Style)
        {
            DeviceStandIn.Refuse(nameof(Class_GM11), nameof(GetLEDStyleForUI));
        }
    }
}
