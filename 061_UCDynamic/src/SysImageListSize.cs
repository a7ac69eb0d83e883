using System;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Resources;

namespace UC_Dynamic  
{  
   /// <summary>
   /// jumbo is set explicitly to 4, so the value 3 is unused. These values are passed through as
   /// numbers and must not be renumbered.
   /// </summary>
   public enum SysImageListSize  
    {  
        largeIcons, smallIcons, extraLargeIcons, jumbo = 4  
    }
    /// <summary>
   /// Parameters can be used in any combination.
   /// </summary>

    [Flags]  
    public enum ImageListDrawItemConstants  
    {
        /// <summary>
        /// ILD_NORMAL -- Draw the image using the background color for the image list. If the background color is the CLR_NONE, the image is drawn transparently using the mask.
        /// </summary>
        ILD_NORMAL = 0x00000000,  
        /// <summary>
        /// The draw flags combine bitwise. ILD_NORMAL is zero, so testing for it with a bitwise AND
        /// never matches.
        /// </summary>
        ILD_TRANSPARENT = 0x00000001,  
        ILD_BLEND25 = 0x00000002,  
        ILD_SELECTED = 0x00000004,  
        ILD_MASK = 0x00000010,
        /// <summary>
        /// ILD_IMAGE -- Draw the icon's image.
        /// </summary>
        ILD_IMAGE = 0x00000020,  
        ILD_ROP = 0x00000040,  
        /// <summary>
        /// Bits from 0x1000 up are the newer draw options. They can be combined with the style bits
        /// below them.
        /// </summary>
        ILD_PRESERVEALPHA = 0x00001000,  
        ILD_SCALE = 0x00002000,  
        ILD_DPISCALE = 0x00004000  
    }

    [Flags]  
    public enum ImageListDrawStateConstants  
    {
        /// <summary>
        /// Draw-state effects. ILS_NORMAL is zero and means no effect.
        /// </summary>
        ILS_NORMAL = 0x00000000,  
        ILS_GLOW = 0x00000001,  
        ILS_SHADOW = 0x00000002,  
        ILS_SATURATE = 0x00000004,  
        ILS_ALPHA = 0x00000008  
    }

    /// <summary>
    /// The shell icon state bits share one flags word with each other, so each value must stay a
    /// distinct bit.
    /// </summary>
    [Flags]
    public enum ShellIconStateConstants
    {
        ShellIconStateNormal = 0x00000000,
        ShellIconStateLinkOverlay = 0x00008000,
        ShellIconStateSelected = 0x00010000,
        /// <summary>
        /// Only applies when the icon is not drawn through ILD_DRAW.
        /// </summary>
        ShellIconStateOpen = 0x00000002, //Open folder icon(not used with ILD_DRAW)
        ShellIconAddOverlays = 0x00000020,
    }
}
