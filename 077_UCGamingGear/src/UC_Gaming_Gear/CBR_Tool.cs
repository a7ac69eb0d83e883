/*
 * Declares plain sequential structs laid out like the Win32 `RECT`, `POINT`, `SIZE` and
 * `TRACKMOUSEEVENT`, so native calls can read and fill them.
 */
using System;
using System.Security.AccessControl;
using System.Web.UI.WebControls;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using UC_Gaming_Gear;

namespace UC_Gaming_Gear
{
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    internal struct POINT
    {
        public int x;
        public int y;
    }

    internal struct SIZE
    {
        public int cx;
        public int cy;
    }

    /// <summary>
    /// `cbSize` must hold this struct's marshaled size, or the native call rejects it.
    /// </summary>
    internal struct TRACKMOUSEEVENTS
    {
        public uint cbSize;
        public uint dwFlags;
        public IntPtr hWnd;
        public uint dwHoverTime;
    }
}
