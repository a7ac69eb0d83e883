// Stand-in for the small USB displays the EZ Display back end drives (side screens, the liquid
// cooler's and the graphics card's LCDs), whose protocols are not known, and for the vendor's
// download of their companion apps. It finds no display: the list is empty, nothing is set and
// nothing is downloaded. Compiled into API_EZDisplay, in its namespace.
using System.Collections.Generic;

namespace API_EZ_Display
{
    internal static class C_DisplayDevices
    {
        /// <summary>The attached displays; the stand-in finds none.</summary>
        internal static List<C_DeviceInfo> Find() => new List<C_DeviceInfo>();

        /// <summary>Brightness in percent of the display with this serial number; true when it took it.</summary>
        internal static bool SetBrightness(string SN, int Brightness) => false;

        /// <summary>Rotation in degrees of the display with this serial number.</summary>
        internal static bool SetDirection(string SN, int Degree) => false;

        /// <summary>Every display's picture on or off (off while a driver update runs).</summary>
        internal static bool SetAllEnabled(bool Enabled) => false;

        /// <summary>Downloads and installs the displays' companion apps.</summary>
        internal static bool DownloadApps() => false;
    }
}
