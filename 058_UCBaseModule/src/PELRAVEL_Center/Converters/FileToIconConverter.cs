// The file-icon look-up the creator and gaming pages call (addToDic, IssmallSize): a file's
// icon from the shell's system image list at the asked size, as a frozen WPF image.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PELRAVEL_Center.Converters
{
    public class FileToIconConverter
    {
        /// <summary>The shell image lists (SHIL_SMALL, SHIL_LARGE, SHIL_EXTRALARGE, SHIL_JUMBO).</summary>
        public enum IconSize
        {
            small = 0x1,
            large = 0x0,
            extraLarge = 0x2,
            jumbo = 0x4,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_SYSICONINDEX = 0x4000;
        private const int ILD_TRANSPARENT = 0x1;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", EntryPoint = "#727")]
        private static extern int SHGetImageList(int iImageList, ref Guid riid, out IntPtr ppv);

        [DllImport("comctl32.dll")]
        private static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int flags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private static Guid IID_IImageList = new Guid("46EB5926-582E-4017-9FDF-E8998DAA0950");

        /// <summary>
        /// True when the last image drawn holds no more than a 48x48 picture (the file has no
        /// large icon, so the shell centred a small one in the big image).
        /// </summary>
        public bool IssmallSize { get; private set; }

        /// <summary>
        /// The file's icon at the given size, or null when the shell has none for it.
        /// </summary>
        public ImageSource addToDic(string fileName, IconSize size)
        {
            IssmallSize = false;
            SHFILEINFO info = new SHFILEINFO();
            if (SHGetFileInfo(fileName, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_SYSICONINDEX) == IntPtr.Zero)
            {
                return null;
            }
            IntPtr imageList;
            if (SHGetImageList((int)size, ref IID_IImageList, out imageList) != 0 || imageList == IntPtr.Zero)
            {
                return null;
            }
            IntPtr hIcon = ImageList_GetIcon(imageList, info.iIcon, ILD_TRANSPARENT);
            if (hIcon == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                BitmapSource image = Imaging.CreateBitmapSourceFromHIcon(hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                IssmallSize = DrawnSize(image) <= 48;
                image.Freeze();
                return image;
            }
            finally
            {
                DestroyIcon(hIcon);
            }
        }

        /// <summary>
        /// The larger side of the box around the image's non-transparent pixels.
        /// </summary>
        private static int DrawnSize(BitmapSource image)
        {
            FormatConvertedBitmap bgra = new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);
            int width = bgra.PixelWidth, height = bgra.PixelHeight;
            byte[] pixels = new byte[width * height * 4];
            bgra.CopyPixels(pixels, width * 4, 0);
            int left = width, right = -1, top = height, bottom = -1;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (pixels[(y * width + x) * 4 + 3] != 0)
                    {
                        left = Math.Min(left, x);
                        right = Math.Max(right, x);
                        top = Math.Min(top, y);
                        bottom = Math.Max(bottom, y);
                    }
                }
            }
            return right < 0 ? 0 : Math.Max(right - left + 1, bottom - top + 1);
        }
    }
}
