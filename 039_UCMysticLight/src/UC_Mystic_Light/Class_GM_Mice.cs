using System;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The GM31 mouse (VID_0DB0&amp;PID_0D31). It answers the GM41's lighting commands, so it is that
    /// class on its own product ID.
    /// </summary>
    public class Class_GM31 : Class_GM41
    {
        protected override ushort ProductID => 0x0D31;
    }

    /// <summary>
    /// The GM30 mouse (VID_0DB0&amp;PID_0D30), on the GM41's lighting commands. Its page reads the
    /// effect through the Current* names; GetCustomize fills CurrentLED with the red, green and blue
    /// of each of its LEDs, three bytes a LED.
    /// </summary>
    public class Class_GM30 : Class_GM41
    {
        protected override ushort ProductID => 0x0D30;
        /// <summary>LEDs the customize colours are kept for.</summary>
        public const int LEDCount = 2;

        public byte CurrentFadeOutSpeed;
        public byte CurrentDirection;
        /// <summary>255 when the effect runs in RGB (rainbow) mode.</summary>
        public byte CurrentRGBColor;
        public byte[] CurrentLED = new byte[LEDCount * 3];

        public byte CurrentStyle { get { return Style; } }
        public byte CurrentR { get { return Color_R; } }
        public byte CurrentG { get { return Color_G; } }
        public byte CurrentB { get { return Color_B; } }
        public byte CurrentSpeed { get { return Speed; } }
        public byte CurrentBrightness { get { return Brightness; } }

        /// <summary>Reads the customize effect and keeps its colour for every LED.</summary>
        public void GetCustomize()
        {
            GetStyle((byte)LED_Style.Customize);
            for (int i = 0; i < LEDCount; i++)
            {
                CurrentLED[i * 3] = Color_R;
                CurrentLED[i * 3 + 1] = Color_G;
                CurrentLED[i * 3 + 2] = Color_B;
            }
        }
    }

    /// <summary>
    /// The GM11 mouse (VID_0DB0&amp;PID_0D11), on the GM41's lighting commands. It reports its colour
    /// as a code of its fixed colour list (CurrentColor) where the GM41 reports red, and its direction
    /// where the GM41 reports green.
    /// </summary>
    public class Class_GM11 : Class_GM41
    {
        protected override ushort ProductID => 0x0D11;

        public byte CurrentStyle;
        public byte CurrentBrightness;
        public byte CurrentSpeed;
        public byte CurrentDirection;
        public byte CurrentColor;

        /// <summary>Reads the mouse's current effect and its settings.</summary>
        public void GetLEDStyle()
        {
            GetCurrentStyle();
            GetLEDStyleForUI(Style);
        }

        /// <summary>Reads the settings the mouse keeps for the effect Style.</summary>
        public void GetLEDStyleForUI(byte Style)
        {
            GetStyle(Style);
            CurrentStyle = this.Style;
            CurrentBrightness = Brightness;
            CurrentSpeed = Speed;
            CurrentColor = Color_R;
            CurrentDirection = Color_G;
        }
    }
}
