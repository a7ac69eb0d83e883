// Stand-in for the AnimatedGif package (animated GIF writer and its colour quantizers), which no
// registry here serves. Called members only; compiled into 027_UCCoreliquid in its namespace,
// where UC_Panel_ImageEditor and Extensions name them. The writer does the real work: each frame
// is encoded by GDI+ as a GIF (Extensions.SaveGif), its colour table becomes the frame's local
// table, and the frames are joined into one looping GIF89a with their delays. The quantizers hand
// GDI+ a full-colour (or grey) copy and leave the palette reduction to its GIF encoder.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UC_Coreliquid
{
    public enum GifQuality
    {
        Default,
        Grayscale,
        Bit4,
        Bit8
    }

    public abstract class Quantizer
    {
        public abstract Bitmap Quantize(Image source);
    }

    public class OctreeQuantizer : Quantizer
    {
        public OctreeQuantizer(int maxColors, int maxColorBits)
        {
        }

        public override Bitmap Quantize(Image source)
        {
            return new Bitmap(source);
        }
    }

    public class GrayscaleQuantizer : Quantizer
    {
        public override Bitmap Quantize(Image source)
        {
            var gray = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
            var matrix = new ColorMatrix(new[]
            {
                new[] { 0.299f, 0.299f, 0.299f, 0f, 0f },
                new[] { 0.587f, 0.587f, 0.587f, 0f, 0f },
                new[] { 0.114f, 0.114f, 0.114f, 0f, 0f },
                new[] { 0f, 0f, 0f, 1f, 0f },
                new[] { 0f, 0f, 0f, 0f, 1f }
            });
            using (var attributes = new ImageAttributes())
            using (var g = Graphics.FromImage(gray))
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
            }
            return gray;
        }
    }

    public static class AnimatedGif
    {
        /// <param name="delay">Default delay between frames, in milliseconds.</param>
        /// <param name="repeat">Loop count written to the file; 0 loops for ever.</param>
        public static AnimatedGifCreator Create(string filePath, int delay, int repeat = 0)
        {
            return new AnimatedGifCreator(filePath, delay, repeat);
        }
    }

    public class AnimatedGifCreator : IDisposable
    {
        private readonly FileStream stream;
        private readonly int delay;
        private readonly int repeat;
        private bool headerWritten;

        public AnimatedGifCreator(string filePath, int delay, int repeat = 0)
        {
            this.delay = delay;
            this.repeat = repeat;
            stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
        }

        /// <param name="delay">This frame's delay in milliseconds; -1 takes the default.</param>
        public void AddFrame(Image img, int delay = -1, GifQuality quality = GifQuality.Default)
        {
            byte[] gif;
            using (var ms = new MemoryStream())
            {
                img.SaveGif(ms, quality);
                gif = ms.ToArray();
            }

            // Logical screen descriptor at 6; its colour table follows at 13.
            int width = BitConverter.ToUInt16(gif, 6);
            int height = BitConverter.ToUInt16(gif, 8);
            byte packed = gif[10];
            int tableBits = packed & 0x07;
            int tableLength = (packed & 0x80) != 0 ? 3 * (1 << (tableBits + 1)) : 0;
            int pos = 13 + tableLength;

            // Skip GDI+'s own extensions up to the image descriptor.
            while (gif[pos] == 0x21)
            {
                pos += 2;
                while (gif[pos] != 0)
                    pos += gif[pos] + 1;
                pos++;
            }

            if (!headerWritten)
            {
                Write(new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a' });
                Write(BitConverter.GetBytes((ushort)width));
                Write(BitConverter.GetBytes((ushort)height));
                Write(new byte[] { 0x00, 0x00, 0x00 });
                // NETSCAPE2.0 application extension: loop count.
                Write(new byte[] { 0x21, 0xFF, 0x0B });
                Write(System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0"));
                Write(new byte[] { 0x03, 0x01 });
                Write(BitConverter.GetBytes((ushort)repeat));
                Write(new byte[] { 0x00 });
                headerWritten = true;
            }

            // Graphic control extension: delay in hundredths of a second.
            int frameDelay = (delay < 0 ? this.delay : delay) / 10;
            Write(new byte[] { 0x21, 0xF9, 0x04, 0x00 });
            Write(BitConverter.GetBytes((ushort)frameDelay));
            Write(new byte[] { 0x00, 0x00 });

            // Image descriptor with the frame's colour table as its local table.
            Write(new byte[] { 0x2C });
            stream.Write(gif, pos + 1, 8);
            Write(new byte[] { (byte)(tableLength > 0 ? 0x80 | tableBits : 0x00) });
            stream.Write(gif, 13, tableLength);

            // LZW code size and data sub-blocks, up to the trailer.
            int dataStart = pos + 10;
            int end = dataStart + 1;
            while (gif[end] != 0)
                end += gif[end] + 1;
            end++;
            stream.Write(gif, dataStart, end - dataStart);
        }

        private void Write(byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (headerWritten)
                stream.WriteByte(0x3B);
            stream.Dispose();
        }
    }
}
