using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace KnobController
{
    /// <summary>
    /// Images for the knob's screen: an application's icon, the JPEG encoder, and animations made
    /// from a folder of default frames ("<folder>_Default") with a number or an application's
    /// logo drawn on each frame. Frames keep their file names, so they play in the same order.
    /// </summary>
    internal static class AppIcon
    {
        [DllImport("User32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("User32.dll")]
        private static extern int PrivateExtractIcons(string lpszFile, int nIconIndex, int cxIcon, int cyIcon, IntPtr[] phicon, int[] piconid, int nIcons, int flags);

        /// <summary>
        /// The first icon of the file at the size asked (for a link, its associated icon); false
        /// with a null icon when it has none. The caller disposes the icon.
        /// </summary>
        internal static bool GetIcon(string AppPath, int cxIcon, int cyIcon, out Icon outputIcon)
        {
            outputIcon = null;
            int iconCount = PrivateExtractIcons(AppPath, 0, 0, 0, null, null, 0, 0);
            IntPtr[] iconHandles = new IntPtr[iconCount];
            int[] iconIds = new int[iconCount];
            if (iconCount > 0 && PrivateExtractIcons(AppPath, 0, cxIcon, cyIcon, iconHandles, iconIds, iconCount, 0) >= 1 && iconHandles[0] != IntPtr.Zero)
            {
                using (Icon icon = Icon.FromHandle(iconHandles[0]))
                {
                    outputIcon = (Icon)icon.Clone();
                }
                DestroyIcon(iconHandles[0]);
                // The other extracted icons are not used, but their native handles are freed.
                for (int i = 1; i < iconHandles.Length; i++)
                {
                    if (iconHandles[i] != IntPtr.Zero)
                    {
                        DestroyIcon(iconHandles[i]);
                    }
                }
                return true;
            }
            if (AppPath.EndsWith(".url", StringComparison.OrdinalIgnoreCase) && File.Exists(AppPath))
            {
                outputIcon = Icon.ExtractAssociatedIcon(AppPath);
            }
            return outputIcon != null;
        }

        /// <summary>The encoder of that MIME type (e.g. "image/jpeg"), as GameDatas finds it.</summary>
        internal static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            return GameDatas.GetEncoderInfo(mimeType);
        }

        /// <summary>
        /// The frames of SourceFolder with Text drawn at (x, y), written to OutputFolder (the
        /// brightness value on the brightness animation).
        /// </summary>
        internal static void GetBrightnessAnimate(string SourceFolder, string OutputFolder, string Text, int x, int y, byte r, byte g, byte b, int FontSize)
        {
            DrawOnFrames(SourceFolder, OutputFolder, (graphics, frame) =>
            {
                using (Font font = new Font("Trebuchet MS", FontSize, FontStyle.Regular, GraphicsUnit.World))
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(r, g, b)))
                {
                    graphics.DrawString(Text, font, brush, x, y);
                }
            });
        }

        /// <summary>
        /// The macro key's animation (AppLogoFilePath, and its "_Apply" animation) under the macro
        /// key image folder, made from its default frames with the key's application logo in the
        /// middle: the icon image the settings stored (DisplayIcon), else the icon of the file it
        /// runs. With neither, the default frames are used as they are.
        /// </summary>
        internal static void GetAppAnimate(MacroKey macroKeyPath, string AppLogoFilePath, int index)
        {
            Image logo = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(macroKeyPath.DisplayIcon) && File.Exists(macroKeyPath.DisplayIcon))
                {
                    logo = Image.FromStream(new MemoryStream(File.ReadAllBytes(macroKeyPath.DisplayIcon)));
                }
                else if (!string.IsNullOrWhiteSpace(macroKeyPath.Execution) && GetIcon(macroKeyPath.Execution, 114, 114, out Icon icon))
                {
                    using (icon)
                    {
                        logo = icon.ToBitmap();
                    }
                }
            }
            catch (Exception ex)
            {
                Class_API.Class_Log.Print("GetAppAnimate MacroKey" + index + " logo Error : " + ex.Message);
            }

            foreach (string folder in new[] { AppLogoFilePath, AppLogoFilePath + "_Apply" })
            {
                string path = Class_KC013.MainMenu.ImageFloderPath_MacroKey + "\\" + folder;
                DrawOnFrames(path + "_Default", path, (graphics, frame) =>
                {
                    if (logo != null)
                    {
                        graphics.DrawImage(logo, (frame.Width - logo.Width) / 2, (frame.Height - logo.Height) / 2, logo.Width, logo.Height);
                    }
                });
            }
            logo?.Dispose();
        }

        private static void DrawOnFrames(string SourceFolder, string OutputFolder, Action<Graphics, Bitmap> Draw)
        {
            if (!Directory.Exists(SourceFolder))
            {
                return;
            }
            Directory.CreateDirectory(OutputFolder);
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
            foreach (string file in Directory.GetFiles(SourceFolder, "*.jpg", SearchOption.TopDirectoryOnly))
            {
                using (Bitmap frame = new Bitmap(file))
                {
                    using (Graphics graphics = Graphics.FromImage(frame))
                    {
                        Draw(graphics, frame);
                    }
                    frame.Save(Path.Combine(OutputFolder, Path.GetFileName(file)), GetEncoderInfo("image/jpeg"), parameters);
                }
            }
        }
    }
}
