/*
 * Extracts an application's icon at a requested size through User32 and turns it into a managed
 * Icon, and finds an image encoder by MIME type. GetIcon first asks PrivateExtractIcons how many
 * icons the file holds, then extracts them at cxIcon by cyIcon, keeps a clone of the first and
 * frees the native handles. A path containing ".url" or ".URL" falls back to the shell's
 * associated icon when nothing was extracted.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace LanneRia
{
    internal class GetAppIcon
    {
        public GetAppIcon()
        {
        }

        /// <summary>
        /// Frees a native icon handle; Icon.FromHandle does not take ownership, so extracted
        /// handles have to be released here.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        public static bool GetIcon(string AppPath, int cxIcon, int cyIcon, out Icon outputIcon)
        {
            string appPath = AppPath;
            bool flag = false;
            outputIcon = null;
            // With null arrays and a zero count the call only reports how many icons the file
            // contains, which sizes the arrays below.
            int iconCount = GetAppIcon.PrivateExtractIcons(appPath, 0, 0, 0, null, null, 0, 0);
            IntPtr[] iconHandles = new IntPtr[iconCount];
            int[] iconIds = new int[iconCount];
            int extractedCount = GetAppIcon.PrivateExtractIcons(appPath, 0, cxIcon, cyIcon, iconHandles, iconIds, iconCount, 0);
            if (extractedCount >= 1)
            {
                // Only the first icon is converted; the rest are freed by the following loop.
                extractedCount = 1;
            }
            for (int i = 0; i < extractedCount; i++)
            {
                if (iconHandles[i] != IntPtr.Zero)
                {
                    using (Icon icon = Icon.FromHandle(iconHandles[i]))
                    {
                        // Cloned so the returned Icon stays valid after the handle it wraps is
                        // destroyed below; the caller owns outputIcon.
                        outputIcon = (Icon)icon.Clone();
                        flag = true;
                    }
                    GetAppIcon.DestroyIcon(iconHandles[i]);
                }
            }
            // The other extracted icons are not used, but their native handles are freed.
            for (int i = 1; i < iconHandles.Length; i++)
            {
                if (iconHandles[i] != IntPtr.Zero)
                {
                    GetAppIcon.DestroyIcon(iconHandles[i]);
                }
            }
            if (extractedCount < 1 && (AppPath.Contains(".url") || AppPath.Contains(".URL")))
            {
                try
                {
                    Icon associatedIcon = Icon.ExtractAssociatedIcon(AppPath);
                    associatedIcon = Icon.ExtractAssociatedIcon(AppPath);
                    if (associatedIcon != null)
                    {
                        outputIcon = (Icon)associatedIcon.Clone();
                        flag = true;
                    }
                }
                catch
                {
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns the first installed encoder whose MIME type matches exactly, e.g. "image/png",
        /// or null.
        /// </summary>
        internal static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < imageEncoders.Length; i++)
            {
                if (imageEncoders[i].MimeType == mimeType)
                {
                    return imageEncoders[i];
                }
            }
            return null;
        }

        [DllImport("User32.dll")]
        public static extern int PrivateExtractIcons(string lpszFile, int nIconIndex, int cxIcon, int cyIcon, IntPtr[] phicon, int[] piconid, int nIcons, int flags);
    }
}
