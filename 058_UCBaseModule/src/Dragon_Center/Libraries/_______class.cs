/*
 * Defines integer enums for system image list sizes, image list draw states and shell icon states.
 * The last two are flags, so their values combine with bitwise OR.
 */
using System;

namespace Dragon_Center.Libraries
{
    public enum SysImageListSize : int
    {
        largeIcons = 0x0,
        smallIcons = 0x1,
        extraLargeIcons = 0x2,
        jumbo = 0x4,
    }

    /// <summary>
    /// With Flags, states combine bit by bit: ILS_GLOW | ILS_SHADOW gives 3, and ILS_NORMAL (0)
    /// adds no bit.
    /// </summary>
    [Flags()]
    public enum ImageListDrawStateConstants : int
    {
        ILS_NORMAL = (0x00000000),
        ILS_GLOW = (0x00000001),
        ILS_SHADOW = (0x00000002),
        ILS_SATURATE = (0x00000004),
        ILS_ALPHA = (0x00000008)
    }

    [Flags()]
    public enum ShellIconStateConstants : int
    {
        ShellIconStateNormal = 0x0,
        ShellIconStateLinkOverlay = 0x8000,
        ShellIconStateSelected = 0x10000,
        ShellIconStateOpen = 0x000002,
        ShellIconAddOverlays = 0x000000020
    }
}
