using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZalroVia
{
    /// <summary>
    /// The refresh rates the primary display offers at its current resolution and colour depth, and
    /// the switch to one of them.
    /// </summary>
    internal class DisplayMonitor
    {
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int DM_DISPLAYFREQUENCY = 0x400000;
        private const int CDS_UPDATEREGISTRY = 0x01;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ChangeDisplaySettings(ref DEVMODE lpDevMode, int dwFlags);

        /// <summary>How many different refresh rates EnumerateSupportedModes found.</summary>
        public int FrequencyCount { get; private set; }
        public int MaxDisplayFrequency { get; set; }
        public int MinDisplayFrequency { get; set; }

        public int CurrnetDisplayFrequency
        {
            get { return CurrentMode().dmDisplayFrequency; }
        }

        public void EnumerateSupportedModes()
        {
            DEVMODE current = CurrentMode();
            List<int> frequencies = new List<int>();
            DEVMODE mode = NewMode();
            for (int i = 0; EnumDisplaySettings(null, i, ref mode); i++)
            {
                if (mode.dmPelsWidth == current.dmPelsWidth && mode.dmPelsHeight == current.dmPelsHeight &&
                    mode.dmBitsPerPel == current.dmBitsPerPel && !frequencies.Contains(mode.dmDisplayFrequency))
                {
                    frequencies.Add(mode.dmDisplayFrequency);
                }
            }
            FrequencyCount = frequencies.Count;
            MaxDisplayFrequency = frequencies.Count > 0 ? frequencies.Max() : current.dmDisplayFrequency;
            MinDisplayFrequency = frequencies.Count > 0 ? frequencies.Min() : current.dmDisplayFrequency;
        }

        /// <summary>
        /// Switches the primary display to the refresh rate, keeping its resolution, and stores it.
        /// </summary>
        public void change(int Frequency)
        {
            DEVMODE mode = CurrentMode();
            mode.dmDisplayFrequency = Frequency;
            mode.dmFields = DM_DISPLAYFREQUENCY;
            ChangeDisplaySettings(ref mode, CDS_UPDATEREGISTRY);
        }

        private static DEVMODE NewMode()
        {
            DEVMODE mode = new DEVMODE();
            mode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            return mode;
        }

        private static DEVMODE CurrentMode()
        {
            DEVMODE mode = NewMode();
            EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref mode);
            return mode;
        }
    }
}
