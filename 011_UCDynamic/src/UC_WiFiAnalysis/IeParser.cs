namespace UC_WiFiAnalysis
{
    using System;

    /// <summary>
    /// Reads the operating channel of an access point from the 802.11 information elements of its
    /// BSS entry (each element: ID byte, length byte, then that many bytes of data).
    /// </summary>
    public static class IeParser
    {
        private const byte ElementDsParameterSet = 3;
        private const byte ElementHtOperation = 61;
        private const byte ElementVhtOperation = 192;
        private const byte ElementExtension = 255;
        private const byte ExtensionHeOperation = 36;

        /// <summary>
        /// 2.4 GHz: the primary channel and whether the BSS runs 40 MHz wide.
        /// </summary>
        public class HtSettings
        {
            public uint PrimaryChannel;

            public bool Is40Mhz;
        }

        /// <summary>
        /// The centre channel of each frequency segment and the width in MHz that it spans; a
        /// centre of 0 means the segment is not used.
        /// </summary>
        public class ChannelOperations
        {
            public uint CenterFreqCH0;

            public uint ChannelWidth0;

            public uint CenterFreqCH1;

            public uint ChannelWidth1;
        }

        /// <summary>
        /// 5 and 6 GHz: Operations stays null when the elements name no operating channel.
        /// </summary>
        public class WideSettings
        {
            public ChannelOperations Operations;
        }

        /// <summary>
        /// From the HT Operation element, else the DS Parameter Set (20 MHz); null when neither is
        /// present.
        /// </summary>
        public static HtSettings Parse(byte[] ies)
        {
            byte[] ht = FindElement(ies, ElementHtOperation, 0);
            if (ht != null && ht.Length >= 2)
            {
                return new HtSettings { PrimaryChannel = ht[0], Is40Mhz = HtSecondaryOffset(ht) != 0 };
            }
            byte[] ds = FindElement(ies, ElementDsParameterSet, 0);
            if (ds != null && ds.Length >= 1)
            {
                return new HtSettings { PrimaryChannel = ds[0], Is40Mhz = false };
            }
            return null;
        }

        /// <summary>
        /// From the VHT Operation element (802.11ac); a 20/40 MHz BSS, or one without that element,
        /// is read from its HT Operation element.
        /// </summary>
        public static WideSettings ParseAC(byte[] ies)
        {
            WideSettings settings = new WideSettings();
            byte[] vht = FindElement(ies, ElementVhtOperation, 0);
            if (vht != null && vht.Length >= 3 && vht[0] != 0)
            {
                settings.Operations = VhtOperations(vht[0], vht[1], vht[2]);
            }
            else
            {
                byte[] ht = FindElement(ies, ElementHtOperation, 0);
                if (ht != null && ht.Length >= 2)
                {
                    settings.Operations = HtOperations(ht);
                }
            }
            return settings;
        }

        /// <summary>
        /// From the 6 GHz Operation Information of the HE Operation element (802.11ax).
        /// </summary>
        public static WideSettings ParseAX(byte[] ies)
        {
            WideSettings settings = new WideSettings();
            byte[] he = FindElement(ies, ElementExtension, ExtensionHeOperation);
            // Extension ID, HE Operation Parameters (3 bytes), BSS Color (1), Basic HE-MCS And NSS
            // Set (2), then the optional parts in order: VHT Operation Information (3), Max
            // Co-Hosted BSSID Indicator (1), 6 GHz Operation Information (5).
            if (he == null || he.Length < 7)
            {
                return settings;
            }
            int parameters = he[1] | (he[2] << 8) | (he[3] << 16);
            int pos = 7;
            if ((parameters & (1 << 14)) != 0)
            {
                pos += 3;
            }
            if ((parameters & (1 << 15)) != 0)
            {
                pos += 1;
            }
            if ((parameters & (1 << 17)) == 0 || he.Length < pos + 5)
            {
                return settings;
            }
            // Primary Channel, Control (bits 0-1: 20, 40, 80, 160 or 80+80 MHz), Centre Frequency
            // Segment 0, Segment 1, Minimum Rate.
            int width = he[pos + 1] & 0x03;
            uint ccfs0 = he[pos + 2];
            uint ccfs1 = he[pos + 3];
            ChannelOperations operations = new ChannelOperations();
            if (width < 3)
            {
                operations.CenterFreqCH0 = ccfs0;
                operations.ChannelWidth0 = 20u << width;
            }
            else
            {
                SetWideSegments(operations, ccfs0, ccfs1);
            }
            settings.Operations = operations;
            return settings;
        }

        /// <summary>
        /// Channel Width 1 is 80 MHz, or 160 / 80+80 MHz when segment 1 is set; 2 (160 MHz) and
        /// 3 (80+80 MHz) are the older forms.
        /// </summary>
        private static ChannelOperations VhtOperations(byte width, byte ccfs0, byte ccfs1)
        {
            ChannelOperations operations = new ChannelOperations();
            if (width == 2)
            {
                operations.CenterFreqCH0 = ccfs0;
                operations.ChannelWidth0 = 160;
            }
            else if (width == 3)
            {
                operations.CenterFreqCH0 = ccfs0;
                operations.ChannelWidth0 = 80;
                operations.CenterFreqCH1 = ccfs1;
                operations.ChannelWidth1 = 80;
            }
            else if (ccfs1 == 0)
            {
                operations.CenterFreqCH0 = ccfs0;
                operations.ChannelWidth0 = 80;
            }
            else
            {
                SetWideSegments(operations, ccfs0, ccfs1);
            }
            return operations;
        }

        /// <summary>
        /// Segment 0 is an 80 MHz segment. Segment 1 is the centre of the whole 160 MHz channel
        /// when it lies 8 channels from segment 0, else a second 80 MHz segment (80+80).
        /// </summary>
        private static void SetWideSegments(ChannelOperations operations, uint ccfs0, uint ccfs1)
        {
            operations.CenterFreqCH0 = ccfs0;
            operations.ChannelWidth0 = 80;
            if (ccfs1 != 0)
            {
                operations.CenterFreqCH1 = ccfs1;
                operations.ChannelWidth1 = Math.Abs((int)ccfs1 - (int)ccfs0) == 8 ? 160u : 80u;
            }
        }

        /// <summary>
        /// A 40 MHz channel is centred 2 channel numbers above or below the primary one.
        /// </summary>
        private static ChannelOperations HtOperations(byte[] ht)
        {
            ChannelOperations operations = new ChannelOperations();
            int offset = HtSecondaryOffset(ht);
            operations.CenterFreqCH0 = (uint)(ht[0] + 2 * offset);
            operations.ChannelWidth0 = offset != 0 ? 40u : 20u;
            return operations;
        }

        /// <summary>
        /// +1 when the secondary channel is above the primary, -1 when below, 0 for 20 MHz
        /// (HT Operation Information: bits 0-1 Secondary Channel Offset, bit 2 STA Channel Width).
        /// </summary>
        private static int HtSecondaryOffset(byte[] ht)
        {
            if ((ht[1] & 0x04) == 0)
            {
                return 0;
            }
            switch (ht[1] & 0x03)
            {
                case 1:
                    return 1;
                case 3:
                    return -1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The data of the first element with this ID (and, for an extension element, this
        /// extension ID as its first data byte); null when absent. A truncated element ends the
        /// search.
        /// </summary>
        private static byte[] FindElement(byte[] ies, byte id, byte extensionId)
        {
            if (ies == null)
            {
                return null;
            }
            int pos = 0;
            while (pos + 2 <= ies.Length)
            {
                int length = ies[pos + 1];
                if (pos + 2 + length > ies.Length)
                {
                    return null;
                }
                if (ies[pos] == id && (id != ElementExtension || (length > 0 && ies[pos + 2] == extensionId)))
                {
                    byte[] data = new byte[length];
                    Array.Copy(ies, pos + 2, data, 0, length);
                    return data;
                }
                pos += 2 + length;
            }
            return null;
        }
    }
}
