// Stand-in for the icon extraction library (IconExtractor, SystemIcon; not served as a package):
// reads the icons of a file through shell32, called members only. Windows only: elsewhere a file
// has no icons (IconCount 0, GetIcon null).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

public class IconExtractor : IDisposable
{
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr hIcon);

    private readonly List<Icon> icons = new List<Icon>();

    public IconExtractor(string fileName)
    {
        uint count = 0;
        try
        {
            count = ExtractIconEx(fileName, -1, null, null, 0);
        }
        catch (Exception)
        {
        }
        for (int i = 0; i < count; i++)
        {
            IntPtr[] large = new IntPtr[1];
            if (ExtractIconEx(fileName, i, large, null, 1) == 1 && large[0] != IntPtr.Zero)
            {
                icons.Add((Icon)Icon.FromHandle(large[0]).Clone());
                DestroyIcon(large[0]);
            }
        }
    }

    public int IconCount
    {
        get { return icons.Count; }
    }

    public Icon GetIcon(int index)
    {
        return icons[index];
    }

    /// <summary>
    /// The largest image the icon holds, as an icon of its own.
    /// </summary>
    public static Icon SplitIcon(Icon icon)
    {
        if (icon == null)
        {
            throw new ArgumentNullException(nameof(icon));
        }
        return new Icon(icon, 256, 256);
    }

    public void Dispose()
    {
        foreach (Icon icon in icons)
        {
            icon.Dispose();
        }
        icons.Clear();
    }
}

public static class SystemIcon
{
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

    private const uint SHGFI_ICON = 0x100;
    private const uint SHGFI_LARGEICON = 0x0;
    private const uint SHGFI_SMALLICON = 0x1;

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr hIcon);

    /// <summary>
    /// The icon the shell shows for the file, large or small; null when it has none.
    /// </summary>
    public static Icon GetIcon(string fileName, bool large)
    {
        SHFILEINFO info = new SHFILEINFO();
        try
        {
            SHGetFileInfo(fileName, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | (large ? SHGFI_LARGEICON : SHGFI_SMALLICON));
        }
        catch (Exception)
        {
            return null;
        }
        if (info.hIcon == IntPtr.Zero)
        {
            return null;
        }
        Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
        DestroyIcon(info.hIcon);
        return icon;
    }
}
