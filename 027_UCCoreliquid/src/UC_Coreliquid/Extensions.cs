/*
 * Extension methods for saving a System.Drawing image as GIF with a chosen palette quantizer, and
 * for writing a whole byte array to a FileStream.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace UC_Coreliquid
{
    public static class Extensions
    {
        // 摘要:
        //    Save as gifImage
        public static void SaveGif(this Image img, Stream stream, GifQuality quality)
        {
            // Default goes straight to the built-in GIF encoder, so the switch below only meets
            // Default through its own label; its default branch serves other enum values.
            if (quality == GifQuality.Default) { img.Save(stream, ImageFormat.Gif); return; }

            Quantizer q;
            switch (quality)
            {
                case GifQuality.Grayscale:
                    q = new GrayscaleQuantizer(); break;
                case GifQuality.Bit4:
                    // Bit4 uses a 4-bit palette: 16 entries, one kept for transparency.
                    q = new OctreeQuantizer(15, 4); break;
                case GifQuality.Default:
                default:
                    q = new OctreeQuantizer(255, 8); break;
            }

            // The quantized bitmap is disposed once saved; the caller's stream stays open.
            using (Bitmap quantized = q.Quantize(img))
            {
                quantized.Save(stream, ImageFormat.Gif);
            }
        }

        public static void Write(this FileStream stream, byte[] array)
        {
            stream.Write(array, 0, array.Length);
        }

    }
}
