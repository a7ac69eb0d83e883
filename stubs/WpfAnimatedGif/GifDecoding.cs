// Stand-in for the GIF metadata reader of the WpfAnimatedGif package (its internal Decoding types
// GifFile, GifFrame, GifGraphicControlExtension ... and FrameMetadata/FrameDisposalMethod), which
// no served package exposes. Called members only; compiled into 027_UCCoreliquid in its namespace,
// where ImageMethods names them. It reads a GIF's block structure for real: logical screen size,
// each frame's position and size, and its graphic control extension (delay in ms, disposal).
using System;
using System.Collections.Generic;
using System.IO;

namespace UC_Coreliquid
{
    public enum FrameDisposalMethod
    {
        None = 0,
        DoNotDispose = 1,
        RestoreBackground = 2,
        RestorePrevious = 3
    }

    public class FrameMetadata
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public TimeSpan Delay { get; set; }
        public FrameDisposalMethod DisposalMethod { get; set; }
    }

    public class GifLogicalScreenDescriptor
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }

    public class GifHeader
    {
        public GifLogicalScreenDescriptor LogicalScreenDescriptor { get; internal set; }
    }

    public class GifImageDescriptor
    {
        public int Left { get; internal set; }
        public int Top { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }

    public abstract class GifExtension
    {
    }

    public class GifGraphicControlExtension : GifExtension
    {
        /// <summary>Delay before the next frame, in milliseconds.</summary>
        public int Delay { get; internal set; }
        public int DisposalMethod { get; internal set; }
    }

    public class GifFrame
    {
        public GifImageDescriptor Descriptor { get; internal set; }
        public IList<GifExtension> Extensions { get; internal set; }
    }

    public class GifFile
    {
        public GifHeader Header { get; private set; }
        public IList<GifFrame> Frames { get; private set; }

        /// <summary>Reads the GIF in the stream; metadataOnly skips the frames' pixel data.</summary>
        public static GifFile ReadGifFile(Stream stream, bool metadataOnly)
        {
            var file = new GifFile();
            var reader = new BinaryReader(stream);
            string signature = new string(reader.ReadChars(6));
            if (signature != "GIF87a" && signature != "GIF89a")
                throw new InvalidDataException("Not a GIF file");

            var screen = new GifLogicalScreenDescriptor { Width = reader.ReadUInt16(), Height = reader.ReadUInt16() };
            byte packed = reader.ReadByte();
            reader.ReadByte(); // background colour index
            reader.ReadByte(); // pixel aspect ratio
            if ((packed & 0x80) != 0)
                reader.ReadBytes(3 * (1 << ((packed & 0x07) + 1)));
            file.Header = new GifHeader { LogicalScreenDescriptor = screen };
            file.Frames = new List<GifFrame>();

            var extensions = new List<GifExtension>();
            while (true)
            {
                int block = stream.ReadByte();
                if (block == -1 || block == 0x3B)
                    break;
                if (block == 0x21)
                {
                    int label = reader.ReadByte();
                    if (label == 0xF9)
                    {
                        reader.ReadByte(); // block size (4)
                        byte flags = reader.ReadByte();
                        int delay = reader.ReadUInt16();
                        reader.ReadByte(); // transparent colour index
                        SkipSubBlocks(stream);
                        extensions.Add(new GifGraphicControlExtension { Delay = delay * 10, DisposalMethod = (flags & 0x1C) >> 2 });
                    }
                    else
                    {
                        SkipSubBlocks(stream);
                    }
                }
                else if (block == 0x2C)
                {
                    var descriptor = new GifImageDescriptor
                    {
                        Left = reader.ReadUInt16(),
                        Top = reader.ReadUInt16(),
                        Width = reader.ReadUInt16(),
                        Height = reader.ReadUInt16()
                    };
                    byte imagePacked = reader.ReadByte();
                    if ((imagePacked & 0x80) != 0)
                        reader.ReadBytes(3 * (1 << ((imagePacked & 0x07) + 1)));
                    reader.ReadByte(); // LZW minimum code size
                    SkipSubBlocks(stream);
                    file.Frames.Add(new GifFrame { Descriptor = descriptor, Extensions = extensions });
                    extensions = new List<GifExtension>();
                }
                else
                {
                    throw new InvalidDataException("Unknown GIF block 0x" + block.ToString("X2"));
                }
            }
            return file;
        }

        private static void SkipSubBlocks(Stream stream)
        {
            int size;
            while ((size = stream.ReadByte()) > 0)
                stream.Seek(size, SeekOrigin.Current);
        }
    }
}
