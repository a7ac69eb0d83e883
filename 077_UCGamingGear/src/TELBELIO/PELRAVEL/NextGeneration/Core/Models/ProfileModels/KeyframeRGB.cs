/*
 * Represents one RGB color as three bytes for the device, with conversions to and from WPF Color,
 * integer triples and hex strings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class KeyframeRGB : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 3;
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public KeyframeRGB(IEnumerable<byte> rawData) : base(rawData) { }
        /// <summary>
        /// Constructors that pass null do not parse; the components start at zero or at the given
        /// values.
        /// </summary>
        public KeyframeRGB() : base(null, false) { }
        public KeyframeRGB(int r, int g, int b) : base(null, false)
        {
            R = r; G = g; B = b;
        }

        public override void Parse()
        {
            R = TakeAInt();
            G = TakeAInt();
            B = TakeAInt();
        }

        public override IEnumerable<byte> Serialize()
        {
            return new byte[] { (byte)R, (byte)G, (byte)B };
        }

        public Color ToColor()
        {
            // Each component is cast to byte, so it should already be in the range 0–255.
            return Color.FromRgb((byte)R, (byte)G, (byte)B);
        }

        public static KeyframeRGB FromColor(Color color)
        {
            return new KeyframeRGB() { R = color.R, G = color.G, B = color.B };
        }
        public static KeyframeRGB FromRGB(int r, int g, int b)
        {
            return new KeyframeRGB() { R = r, G = g, B = b };
        }

        /// <summary>
        /// Accepts only "#" followed by six or three hex digits.
        /// </summary>
        static Regex HexRegex = new Regex("^#([0-9A-Fa-f]{6}|[0-9A-Fa-f]{3})$");
        public static KeyframeRGB FromHex(string hexColor)
        {
            // A string that does not match throws ArgumentException, and a null string makes
            // IsMatch throw ArgumentNullException.
            if (!HexRegex.IsMatch(hexColor))
                throw new ArgumentException("Invalid hex string: " + hexColor);

            int r, g, b;
            if (hexColor.Length == 4)
            {
                // The shorthand form doubles each digit: "#F80" gives FF, 88 and 00, which is 255,
                // 136 and 0.
                r = Convert.ToInt32($"{hexColor[1]}{hexColor[1]}", 16);
                g = Convert.ToInt32($"{hexColor[2]}{hexColor[2]}", 16);
                b = Convert.ToInt32($"{hexColor[3]}{hexColor[3]}", 16);
            }
            else
            {
                r = Convert.ToInt32($"{hexColor[1]}{hexColor[2]}", 16);
                g = Convert.ToInt32($"{hexColor[3]}{hexColor[4]}", 16);
                b = Convert.ToInt32($"{hexColor[5]}{hexColor[6]}", 16);
            }
            return new KeyframeRGB(r, g, b);
        }

        public override string ToString()
        {
            // Prints uppercase two-digit hex, so 255, 136, 0 prints as "#FF8800", which FromHex
            // can read back.
            return $"#{R:X2}{G:X2}{B:X2}";
        }
    }
}
