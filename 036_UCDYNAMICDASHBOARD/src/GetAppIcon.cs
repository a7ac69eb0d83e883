using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// Reads the icon of a file or .url shortcut, and finds an image encoder by MIME type.
    /// </summary>
    class GetAppIcon
    {
        [DllImport("User32.dll")]
        //Function: Extract an array of icons from a specific file and put all the extracted icons in memory.
        public static extern int PrivateExtractIcons(string lpszFile, int nIconIndex, int cxIcon, int cyIcon, IntPtr[] phicon, int[] piconid, int nIcons, int flags);

        [DllImport("User32.dll")]
        //Function: release the memory occupied by the specified icon
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Method: Get Icon for Program and Document
        /// </summary>
        /// <param name="AppPath">Program of type.exe etc. Document or freehand.jpg and others</param>
        /// <param name="cxIcon">The width you want to extract Snap:</param>
        /// <param name="cyIcon">The height of the Icon you want to extract Snap:</param>
        /// <param name="outputIcon">Storing the Icon in memory</param>
        /// <returns>Is the icon successfully obtained</returns>
        public static bool GetIcon(string AppPath, int cxIcon, int cyIcon, out Icon outputIcon)
        {
            string myFile = AppPath;
            bool flag = false;
            outputIcon = null;
            // Called with null arrays, it returns the number of icons in the file, which sizes the
            // arrays below.
            int iFileIconsCount = PrivateExtractIcons(myFile, 0, 0, 0, null, null, 0, 0);
            IntPtr[] hIcon = new IntPtr[iFileIconsCount];
            int[] ids = new int[iFileIconsCount];
            int n = PrivateExtractIcons(myFile, 0, cxIcon, cyIcon, hIcon, ids, iFileIconsCount, 0);
            // Only the first icon is used.
            if (n >= 1) n = 1;
            for (int i = 0; i < n; i++)
            {
                if (hIcon[i] == IntPtr.Zero) continue;
                // Icon.FromHandle does not own the handle, so a clone is taken before DestroyIcon
                // frees the native icon.
                using (Icon icon = Icon.FromHandle(hIcon[i]))
                {
                    outputIcon = (Icon)icon.Clone();
                    flag = true;
                }
                DestroyIcon(hIcon[i]);
            }
            // The other extracted icons are not used, but their native handles are freed.
            for (int i = 1; i < hIcon.Length; i++)
            {
                if (hIcon[i] != IntPtr.Zero) DestroyIcon(hIcon[i]);
            }

            // The icon of a .url file may not be obtained above, so fall back to ExtractAssociatedIcon for it.
            if (n < 1)
            {
                // The match is on ".url" or ".URL" anywhere in the path; mixed case does not
                // match.
                if (AppPath.Contains(".url") || AppPath.Contains(".URL"))
                {
                    try
                    {
                        Icon icon = Icon.ExtractAssociatedIcon(AppPath);
                        icon = Icon.ExtractAssociatedIcon(AppPath);
                        if (icon != null)
                        {
                            outputIcon = (Icon)icon.Clone();
                            flag = true;
                        }
                    }
                    catch { }
                }
            }
            return flag;
        }
        /// <summary>
        /// The comparison is exact and case-sensitive; it returns null when no encoder has that
        /// MIME type.
        /// </summary>
        internal static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
    }
}
