/*
 * Saves an image as GIF in one of several qualities. Default quality goes straight to the GDI+ GIF
 * encoder. Any other quality first reduces the image to a palette with a quantizer, then saves
 * that result. A FileStream helper writes a whole byte array, and a grayscale quantizer maps each
 * pixel to one of 256 gray palette entries by its luma.
 */
using System;
using System.Resources;
using System.IO;
using System.Security.Cryptography;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace UC_Dynamic
{
    public static class Extensions
    {

        /// <summary>
        /// Only GifQuality.Default skips quantizing; every other value builds a quantizer, and the
        /// quantized image it returns is disposed once it has been saved.
        /// </summary>
        public static void SaveGif(this System.Drawing.Image img, System.IO.Stream stream, GifQuality quality)
        {
            if (quality == GifQuality.Default)
            {
                img.Save(stream, System.Drawing.Imaging.ImageFormat.Gif);
            }
            else
            {
                Quantizer quantizer;

                switch (quality)
                {
                    case GifQuality.Grayscale:
                        quantizer = new GrayscaleQuantizer();
                        break;
                    // Bit4 uses a 4-bit palette: 16 entries, one kept for transparency.
                    case GifQuality.Bit4:
                        quantizer = new OctreeQuantizer(15, 4);
                        break;
                    // Any other non-Default value, including Grayscale-like values not listed
                    // here, falls to a 255-colour, 8-bit octree palette.
                    default:
                        quantizer = new OctreeQuantizer(255, 8);
                        break;
                }

                using (var quantized = quantizer.Quantize(img))
                {
                    quantized.Save(stream, System.Drawing.Imaging.ImageFormat.Gif);
                }
            }
        }

        /// <summary>
        /// Writes the full array from offset 0, so callers don't pass offset and count.
        /// </summary>
        public static void Write(this FileStream stream, byte[] array)
        {
            stream.Write(array, 0, array.Length);
        }

    }

    public class GrayscaleQuantizer : PaletteQuantizer
    {
        public GrayscaleQuantizer() :
            base(new System.Collections.ArrayList())
        {

            Colors = new System.Drawing.Color[256];
            for (uint i = 0; i < 256; ++i)
            {
                // (i * 255) / 255 equals i, so entry i is gray level i; for example i = 128 gives
                // ARGB (255, 128, 128, 128).
                uint value = System.Convert.ToUInt32(((i * 255) / (256 - 1)));
                Colors[i] = System.Drawing.Color.FromArgb(255, (int)value, (int)value, (int)value);
            }
        }

        protected override byte QuantizePixel(Color32 pixel)
        {
            // The weights sum to 1, so luma stays within 0..255 and rounds directly to a palette
            // index. For example, pure red 255 gives 76.245, plus 0.5, truncated to 76.
            double luma = ((pixel.Red * 0.299) + (pixel.Green * 0.587) + (pixel.Blue * 0.114));
            byte luma0 = (byte)(luma + 0.5);
            return luma0;
        }
    }
}
