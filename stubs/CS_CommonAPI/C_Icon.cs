// Stand-in for the host SDK's icon helper: the image for a game or app card, from an image file or
// from the icon of a program ("path" or "path,index", as an uninstall entry's DisplayIcon is).
using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CS_CommonAPI
{
    public static class C_Icon
    {
        /// <summary>The image, or null when there is no such file or it can't be read.</summary>
        public static ImageSource ImageIcon(string Path)
        {
            try
            {
                string file = Path.Split(',')[0].Trim().Trim('"');
                if (!File.Exists(file))
                {
                    return null;
                }
                string extension = System.IO.Path.GetExtension(file).ToLowerInvariant();
                if (extension == ".png" || extension == ".jpg" || extension == ".jpeg" || extension == ".bmp")
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri(file);
                    image.EndInit();
                    return image;
                }
                using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(file))
                {
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
