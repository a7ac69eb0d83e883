/*
 * Gets the first icon embedded in a file through shell32's ExtractIcon and converts a
 * System.Drawing icon into a frozen WPF ImageSource. GetIconFromFilePath returns null when no icon
 * can be taken, so callers check its result before ConvertIconToImageSource, which dereferences
 * its argument.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace UC_Liberator
{
    public class IconExtractor
    {
        [DllImport("shell32.dll", EntryPoint = "ExtractIcon")]
        public static extern IntPtr ExtractIcon(IntPtr hInst, string lpszExeFileName, int nIconIndex);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        public static System.Drawing.Icon GetIconFromFilePath(string filePath)
        {
            // ExtractIcon returns zero when no icon is found, and 1 when the file is not an icon source.
            IntPtr iconHandle = ExtractIcon(IntPtr.Zero, filePath, 0); // 0 is the index of the icon
            if (iconHandle != IntPtr.Zero && iconHandle != new IntPtr(1))
            {
                using (var icon = System.Drawing.Icon.FromHandle(iconHandle))
                {
                    // Icon.FromHandle does not take ownership of the handle, so a clone is kept
                    // and the native icon is freed with DestroyIcon; the caller owns the returned
                    // clone.
                    var owned = (System.Drawing.Icon)icon.Clone();
                    DestroyIcon(iconHandle);
                    return owned;
                }
            }
            else
            {
                //这里可以返回一个默认图标或者空
                return null;
            }
        }

        public static ImageSource ConvertIconToImageSource(System.Drawing.Icon icon)
        {
            // The temporary bitmap is disposed on return; the MemoryStream is not, but OnLoad
            // decodes it completely during EndInit.
            using (var bitmap = icon.ToBitmap())
            {
                var ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png); // 使用PNG格式以保持透明性
                ms.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad; // 加载后即刻释放流
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                bitmapImage.Freeze(); // 冻结对象以便于在线程间传递

                return bitmapImage;
            }
        }
    }
}
