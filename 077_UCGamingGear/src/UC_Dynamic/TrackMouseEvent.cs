/*
 * Plain structs laid out for native Win32 interop: blend settings, window messages, paint data,
 * points, brushes, rectangles, sizes and mouse-tracking requests. C# structs are sequential by
 * default, so field order and field types are the native layout, and reordering or retyping a
 * field changes what native code reads.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace UC_Dynamic
{
	/// <summary>
	/// Pack = 1 keeps the four bytes contiguous with no padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct BLENDFUNCTION
	{
		public byte BlendOp;

		public byte BlendFlags;

		public byte SourceConstantAlpha;

		public byte AlphaFormat;
	}
	internal struct MSG
	{
		public IntPtr hwnd;

		public int message;

		public IntPtr wParam;

		public IntPtr lParam;

		public int time;

		public int pt_x;

		public int pt_y;
	}
	internal struct PAINTSTRUCT
	{
		public IntPtr hdc;

		public int fErase;

		public Rectangle rcPaint;

		public int fRestore;

		public int fIncUpdate;

		public int Reserved1;

		public int Reserved2;

		public int Reserved3;

		public int Reserved4;

		public int Reserved5;

		public int Reserved6;

		public int Reserved7;

		public int Reserved8;
	}
	internal struct POINT
	{
		public int x;

		public int y;
	}
	public struct LOGBRUSH
	{
		public uint lbStyle;

		public uint lbColor;

		public uint lbHatch;
	}
	internal struct RECT
	{
		public int left;

		public int top;

		public int right;

		public int bottom;
	}
	internal struct SIZE
	{
		public int cx;

		public int cy;
	}
	internal struct TRACKMOUSEEVENTS
	{
		/// <summary>
		/// Win32 reads cbSize as the structure's byte size, so it has to be filled, e.g. from
		/// Marshal.SizeOf, before use.
		/// </summary>
		public uint cbSize;

		public uint dwFlags;

		public IntPtr hWnd;

		public uint dwHoverTime;
	}
}
