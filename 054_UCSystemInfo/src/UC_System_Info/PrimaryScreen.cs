using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace UC_System_Info
{
    /// <summary>
    /// The primary screen's resolution in physical pixels (not scaled by the DPI setting).
    /// </summary>
    internal static class PrimaryScreen
    {
        private const int DESKTOPVERTRES = 117;
        private const int DESKTOPHORZRES = 118;

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        internal static Size DESKTOP
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);
                Size size = new Size(GetDeviceCaps(hdc, DESKTOPHORZRES), GetDeviceCaps(hdc, DESKTOPVERTRES));
                ReleaseDC(IntPtr.Zero, hdc);
                return size;
            }
        }
    }
}
