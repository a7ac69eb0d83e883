using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CorpImageLogic
{
    /// <summary>
    /// Prepares the user's animation for the knob's 240x240 screen in the animation\animation_User
    /// folder beside the program: the frames of a GIF, or JPEG files copied there, become
    /// baseline JPEG frames of the screen's size.
    /// </summary>
    public class CorpImage
    {
        private const int ScreenSize = 240;

        private static string FolderPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(CorpImage).Assembly.Location), "animation", "animation_User"); }
        }

        /// <summary>Writes each frame of the GIF as 0000.jpg, 0001.jpg, ... into the folder.</summary>
        public Task ProcessGif(string GifPath)
        {
            return Task.Run(() =>
            {
                Directory.CreateDirectory(FolderPath);
                using (Image gif = Image.FromFile(GifPath))
                {
                    int frames = gif.GetFrameCount(FrameDimension.Time);
                    for (int i = 0; i < frames; i++)
                    {
                        gif.SelectActiveFrame(FrameDimension.Time, i);
                        SaveFrame(gif, Path.Combine(FolderPath, i.ToString("D4") + ".jpg"));
                    }
                }
            });
        }

        /// <summary>Writes every JPEG in the folder again as a baseline JPEG of the screen's size.</summary>
        public Task JpegFormatToBaseline()
        {
            return Task.Run(() =>
            {
                foreach (string file in Directory.GetFiles(FolderPath, "*.jpg", SearchOption.TopDirectoryOnly))
                {
                    using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
                    {
                        SaveFrame(image, file);
                    }
                }
            });
        }

        // GDI+ writes baseline (not progressive) JPEGs.
        private static void SaveFrame(Image Source, string FilePath)
        {
            using (Bitmap frame = new Bitmap(ScreenSize, ScreenSize))
            {
                using (Graphics graphics = Graphics.FromImage(frame))
                {
                    graphics.Clear(Color.Black);
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(Source, 0, 0, ScreenSize, ScreenSize);
                }
                ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Jpeg.Guid);
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
                    frame.Save(FilePath, jpeg, parameters);
                }
            }
        }
    }
}
