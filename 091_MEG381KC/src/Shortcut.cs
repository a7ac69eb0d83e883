/*
 * Renders an application's icon, or a default image, as a 176×48 GIF and uploads it to shortcut
 * slots on every OLED device. ShortcutIconUpload extracts the icon with GetAppIcon, centers it
 * with IconToBmp, converts it with BmpToGifStream, and sends the bytes with a 16-bit checksum.
 * bUpload is true for the whole call; the hardware monitor and weather code check it before
 * sending their own data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace MEG381_KC
{
    internal static class Shortcut
    {
        [DllImport("User32.dll")]
        private static extern int PrivateExtractIcons(string szFileName, int nIconIndex, int cxIcon, int cyIcon, IntPtr[] phicon, uint[] piconid, uint nIcons, uint flags);

        [DllImport("User32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);


        /// <summary>
        /// Read by other threads. It is cleared on the normal exit and on the empty-image exit.
        /// </summary>
        public static bool bUpload = false;

        static OLED.HierarchyNum HNum_Shortcut;

        public static void ShortcutIconUpload(string AppName, char H2)
        {
            bUpload = true;
            Icon appIcon = null;
            MemoryStream OutStream = new MemoryStream();
            try
            {
                // A blank name skips extraction, so the default image is used.
                if (!string.IsNullOrWhiteSpace(AppName))
                {
                    appIcon = GetAppIcon(AppName, 38, 38);
                }

                Bitmap appBitmap;
                if (appIcon == null)
                {
                    appBitmap = new Bitmap((Image.FromFile(Reg.GearFolder + @"MEG381_KC\ShortcutDefault.png")), 176, 48);
                }
                else
                {
                    appBitmap = IconToBmp(appIcon, 176, 48);
                }

                // A failure anywhere above leaves OutStream empty, and the size check below then
                // returns early.
                OutStream = (MemoryStream)BmpToGifStream(appBitmap);
            }
            catch { }


            byte[] File_Data;
            uint File_Size;
            ushort File_Checksum = 0;

            HNum_Shortcut.H1 = 0x02;
            // H2 is a digit character, so '3' becomes 3.
            HNum_Shortcut.H2 = (byte)(H2 - '0');
            File_Data = OutStream.ToArray();
            File_Size = (uint)File_Data.Length;
            if (File_Size == 0)
            {
                OutStream.Close();
                bUpload = false;
                return;
            }
            // The sum wraps at 16 bits: bytes 200 and 100 give 300, but a total of 65,600 becomes
            // 64.
            for (int i = 0; i < File_Size; i += 1)
            {
                File_Checksum += File_Data[i];
            }

            for (int j = 0; j < Program.MEG381_Index.Count; j++)
            {
                // Each device receives the same image in H3 slots 1, 2 and 3.
                for (byte i = 1; i <= 3; i += 1)
                {
                    HNum_Shortcut.H3 = i;
                    OLED._UploadShortcutGIF(ref Program.Handle, Program.MEG381_Index[j], ref HNum_Shortcut, File_Size, File_Checksum, ref File_Data[0]);
                }
            }


            OutStream.Close();
            bUpload = false;
        }


        private static Icon GetAppIcon(string AppPath, int cxIcon, int cyIcon)
        {
            Icon icon = null;
            // The first call, with zero sizes and null arrays, returns the icon count. The second
            // call extracts that many icons at the requested size.
            uint nIcons = (uint)PrivateExtractIcons(AppPath, 0, 0, 0, null, null, 0, 0);
            if (nIcons < 1)
                return null;
            IntPtr[] phicon = new IntPtr[nIcons];

            uint[] niconid = new uint[nIcons];

            int nI = PrivateExtractIcons(AppPath, 0, cxIcon, cyIcon, phicon, niconid, nIcons, 0);
            if (nI < 1)
            {
                return null;
            }

            for (int i = 0; i < nI; i++)
            {
                if (phicon[i] != System.IntPtr.Zero)
                {
                    if (icon == null)
                    {
                        // The first valid icon is cloned so it survives DestroyIcon, which frees
                        // every extracted handle, including the one it came from.
                        icon = (Icon)System.Drawing.Icon.FromHandle(phicon[i]).Clone();
                    }
                    DestroyIcon(phicon[i]);
                }
            }


            return icon;
        }



        /// <summary>
        /// Icon to Bitmap
        /// </summary>
        private static Bitmap IconToBmp(Icon ico, int width, int height)
        {
            Bitmap bitPublic = new Bitmap(width, height);
            Graphics gPublic = Graphics.FromImage(bitPublic);
            gPublic.Clear(Color.FromArgb(0)); //background color
            // Centers the icon: a 38×38 icon on a 176×48 bitmap is drawn at x 69, y 5.
            int x = (width - ico.Width) / 2;
            int y = (height - ico.Height) / 2; //In this way, the picture is centered

            gPublic.DrawImage(new Bitmap(ico.ToBitmap(), ico.Width, ico.Height), x, y);
            return bitPublic;
        }


        static private Stream BmpToGifStream(Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);//This can truly realize the transparent background

            GifBitmapEncoder encoder = new GifBitmapEncoder();

            // The PNG data is decoded into a frame and re-encoded as GIF into a new stream. The
            // caller's ToArray reads the whole buffer regardless of the stream position.
            encoder.Frames.Add(BitmapFrame.Create(ms));

            ms = new MemoryStream();
            encoder.Save(ms);

            return ms;
        }
    }
}
