using System;
using System.IO;

namespace QuavaZa.Helper
{
    /// <summary>
    /// Reads what the thumbnail loaders need from an image file: whether it exists, its pixel size,
    /// its EXIF orientation (1 when it has none) and the URI to decode the thumbnail from.
    /// </summary>
    public class ThumbnailGenerator
    {
        /// <summary>EXIF tag 0x0112, Orientation.</summary>
        private const int OrientationTag = 0x0112;

        public bool Exist { get; }
        public int ImageWidth { get; }
        public int ImageHight { get; }
        public int Orientation { get; } = 1;
        public Uri Thumbnail { get; }

        public ThumbnailGenerator(string FilePath)
        {
            Exist = File.Exists(FilePath);
            if (!Exist)
            {
                return;
            }
            Thumbnail = new Uri(Path.GetFullPath(FilePath));
            using (FileStream stream = File.OpenRead(FilePath))
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream, false, false))
            {
                ImageWidth = image.Width;
                ImageHight = image.Height;
                if (Array.IndexOf(image.PropertyIdList, OrientationTag) > -1)
                {
                    byte[] value = image.GetPropertyItem(OrientationTag).Value;
                    Orientation = BitConverter.ToUInt16(value, 0);
                }
            }
        }
    }
}
