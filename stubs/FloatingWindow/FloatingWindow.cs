// Stand-in for the layered floating-window class (FloatingWindow, AnimateMode, User32) that the
// gaming-gear plug-in's on-screen display derives from; the library is not in the repo. Compiled
// into 077 in the display's namespace. It does the work: a topmost, click-through layered window
// (WS_EX_LAYERED) whose content a derived class paints in PerformPaint onto a 32-bit bitmap, pushed
// with UpdateLayeredWindow at the window's Alpha.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RalleRix
{
    /// <summary>How a floating window appears; the display shows itself without animation.</summary>
    public enum AnimateMode
    {
        None,
        Blend,
        SlideLeftToRight,
        SlideRightToLeft,
        SlideTopToBottom,
        SlideBottomToTop,
        ExpandCollapse
    }

    public class FloatingWindow : NativeWindow, IDisposable
    {
        private Point _location;
        private Size _size = new Size(1, 1);
        private bool _disposed;

        /// <summary>Opacity of the whole window, 0 (invisible) to 255.</summary>
        public byte Alpha { get; set; } = 255;

        public Point Location
        {
            get { return _location; }
            set { _location = value; Repaint(); }
        }

        public Size Size
        {
            get { return _size; }
            set { _size = new Size(Math.Max(1, value.Width), Math.Max(1, value.Height)); Repaint(); }
        }

        /// <summary>Creates the window if needed, paints it and shows it without taking focus.</summary>
        public void Show()
        {
            if (Handle == IntPtr.Zero)
            {
                var cp = new CreateParams
                {
                    Caption = "",
                    X = _location.X,
                    Y = _location.Y,
                    Width = _size.Width,
                    Height = _size.Height,
                    Style = unchecked((int)WS_POPUP),
                    ExStyle = WS_EX_LAYERED | WS_EX_TOPMOST | WS_EX_TOOLWINDOW | WS_EX_TRANSPARENT | WS_EX_NOACTIVATE
                };
                CreateHandle(cp);
            }
            Repaint();
            User32.ShowWindow(Handle, SW_SHOWNOACTIVATE);
        }

        public void Hide()
        {
            if (Handle != IntPtr.Zero)
                User32.ShowWindow(Handle, 0);
        }

        public void Close()
        {
            if (Handle != IntPtr.Zero)
                DestroyHandle();
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            Close();
            GC.SuppressFinalize(this);
        }

        /// <summary>Draws the window's content; the area is the window's Size.</summary>
        protected virtual void PerformPaint(PaintEventArgs e)
        {
        }

        private void Repaint()
        {
            if (Handle == IntPtr.Zero)
                return;
            using (var bitmap = new Bitmap(_size.Width, _size.Height, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Transparent);
                    PerformPaint(new PaintEventArgs(g, new Rectangle(Point.Empty, _size)));
                }
                IntPtr screenDc = User32.GetDC(IntPtr.Zero);
                IntPtr memDc = CreateCompatibleDC(screenDc);
                IntPtr hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                IntPtr old = SelectObject(memDc, hBitmap);
                try
                {
                    var size = new SIZE { cx = _size.Width, cy = _size.Height };
                    var src = new POINT();
                    var dst = new POINT { x = _location.X, y = _location.Y };
                    var blend = new BLENDFUNCTION { BlendOp = 0, BlendFlags = 0, SourceConstantAlpha = Alpha, AlphaFormat = 1 };
                    UpdateLayeredWindow(Handle, screenDc, ref dst, ref size, memDc, ref src, 0, ref blend, ULW_ALPHA);
                }
                finally
                {
                    SelectObject(memDc, old);
                    DeleteObject(hBitmap);
                    DeleteDC(memDc);
                    User32.ReleaseDC(IntPtr.Zero, screenDc);
                }
            }
        }

        private const uint WS_POPUP = 0x80000000;
        private const int WS_EX_LAYERED = 0x00080000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_TRANSPARENT = 0x00000020;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int ULW_ALPHA = 2;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT { public int x; public int y; }

        [StructLayout(LayoutKind.Sequential)]
        private struct SIZE { public int cx; public int cy; }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct BLENDFUNCTION { public byte BlendOp; public byte BlendFlags; public byte SourceConstantAlpha; public byte AlphaFormat; }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr ho);
    }

    /// <summary>The user32 calls the display makes directly.</summary>
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }
}
