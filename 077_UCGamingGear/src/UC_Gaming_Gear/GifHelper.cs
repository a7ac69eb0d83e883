/*
 * Declares enums for GIF frame handling and a struct laid out like the Win32 `LOGBRUSH`.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Security.Cryptography;
using System.Windows.Media.TextFormatting;
using UC_Gaming_Gear.Properties;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Values 0 to 3 match the disposal field of a GIF graphic control extension, so they cast
    /// directly to and from it.
    /// </summary>
    public enum FrameDisposalMethod
    {
        None = 0,
        DoNotDispose = 1,
        RestoreBackground = 2,
        RestorePrevious = 3
    }
    /// <summary>
    /// Field order follows `LOGBRUSH`: style, then color, then hatch.
    /// </summary>
    public struct LOGBRUSH
    {
        public uint lbStyle;
        public uint lbColor;
        public uint lbHatch;
    }

    public enum GifBlockKind
    {
        Control,
        GraphicRendering,
        SpecialPurpose,
        Other
    }
    public enum GifQuality
    {
        Default,
        Bit8,
        Bit4,
        Grayscale
    }
}
