using System;
using System.Collections.Generic;
using System.Linq;
using OmApSvcBroker.CS;
using DEVMODE = OmApSvcBroker.CS.DisplayMode.DEVMODE;

namespace ZalroVia
{
    /// <summary>
    /// The refresh rates the primary display offers at its current resolution and colour depth, and
    /// the switch to one of them.
    /// </summary>
    internal class DisplayMonitor
    {
        private const int DM_DISPLAYFREQUENCY = 0x400000;
        private const uint CDS_UPDATEREGISTRY = 0x01;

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
            for (int i = 0; DisplayMode.Read(null, i, out DEVMODE mode); i++)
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
            DisplayMode.ChangeDisplaySettingsEx(null, ref mode, IntPtr.Zero, CDS_UPDATEREGISTRY, IntPtr.Zero);
        }

        private static DEVMODE CurrentMode()
        {
            DisplayMode.Read(null, DisplayMode.ENUM_CURRENT_SETTINGS, out DEVMODE mode);
            return mode;
        }
    }
}
