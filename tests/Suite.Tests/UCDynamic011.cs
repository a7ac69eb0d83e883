using System;
using System.Reflection;
using Xunit;

namespace Suite.Tests
{
    // 011_UCDynamic, the "WiFi Analysis" UI plug-in (UC_WiFi Analysis.dll). Its page, plug-in class and
    // DataCenter hold WPF types and the scan needs wlanapi.dll, so under Mono they are read through; what
    // runs here is the reading of the access points' information elements that the scan's channel list
    // and graph rest on. Types are reached by name (the assembly name holds a space).
    public class UCDynamic011_Tests
    {
        private static object Parse(string method, params byte[] ies)
        {
            return Type.GetType("UC_WiFiAnalysis.IeParser, UC_WiFi Analysis", true).GetMethod(method).Invoke(null, new object[] { ies });
        }

        private static object Field(object obj, string name)
        {
            return obj.GetType().GetField(name).GetValue(obj);
        }

        private static byte[] Concat(params byte[][] parts)
        {
            int length = 0;
            foreach (byte[] part in parts)
            {
                length += part.Length;
            }
            byte[] all = new byte[length];
            int pos = 0;
            foreach (byte[] part in parts)
            {
                Array.Copy(part, 0, all, pos, part.Length);
                pos += part.Length;
            }
            return all;
        }

        private static readonly byte[] Ssid = { 0, 3, (byte)'a', (byte)'b', (byte)'c' };

        // HT Operation: primary channel, then HT Operation Information (secondary offset, width bit), 22 bytes.
        private static byte[] HtOperation(byte primary, byte info)
        {
            byte[] element = new byte[24];
            element[0] = 61;
            element[1] = 22;
            element[2] = primary;
            element[3] = info;
            return element;
        }

        [Fact]
        public void Channel_and_40_MHz_on_2_4_GHz_come_from_HT_Operation_else_from_the_DS_channel()
        {
            object ht40 = Parse("Parse", Concat(Ssid, new byte[] { 3, 1, 6 }, HtOperation(6, 0x07)));
            Assert.Equal(6u, Field(ht40, "PrimaryChannel"));
            Assert.True((bool)Field(ht40, "Is40Mhz"));

            object dsOnly = Parse("Parse", Concat(Ssid, new byte[] { 3, 1, 11 }));
            Assert.Equal(11u, Field(dsOnly, "PrimaryChannel"));
            Assert.False((bool)Field(dsOnly, "Is40Mhz"));

            // Nothing names the channel: the scan then counts it from the frequency.
            Assert.Null(Parse("Parse", Ssid));
        }

        [Fact]
        public void Segments_on_5_GHz_come_from_VHT_Operation_and_a_20_40_MHz_BSS_from_HT_Operation()
        {
            object ops80 = Field(Parse("ParseAC", Concat(Ssid, new byte[] { 192, 5, 1, 42, 0, 0xfc, 0xff })), "Operations");
            Assert.Equal(42u, Field(ops80, "CenterFreqCH0"));
            Assert.Equal(80u, Field(ops80, "ChannelWidth0"));
            Assert.Equal(0u, Field(ops80, "CenterFreqCH1"));

            // 160 MHz: segment 1 is the centre of the whole channel, 8 channels from segment 0.
            object ops160 = Field(Parse("ParseAC", Concat(Ssid, new byte[] { 192, 5, 1, 42, 50, 0xfc, 0xff })), "Operations");
            Assert.Equal(42u, Field(ops160, "CenterFreqCH0"));
            Assert.Equal(80u, Field(ops160, "ChannelWidth0"));
            Assert.Equal(50u, Field(ops160, "CenterFreqCH1"));
            Assert.Equal(160u, Field(ops160, "ChannelWidth1"));

            // VHT width 0 (20/40 MHz): primary 36 with the secondary channel above is centred on 38.
            object ops40 = Field(Parse("ParseAC", Concat(Ssid, HtOperation(36, 0x05), new byte[] { 192, 5, 0, 0, 0, 0xfc, 0xff })), "Operations");
            Assert.Equal(38u, Field(ops40, "CenterFreqCH0"));
            Assert.Equal(40u, Field(ops40, "ChannelWidth0"));

            Assert.Null(Field(Parse("ParseAC", Ssid), "Operations"));
        }

        [Fact]
        public void Channel_on_6_GHz_comes_from_the_HE_Operation_6_GHz_information_past_its_optional_parts()
        {
            // HE Operation with the VHT Operation Information (bit 14) and 6 GHz Operation Information
            // (bit 17) present: primary 5, 80 MHz, centre 7.
            byte[] he = { 255, 15, 36, 0x00, 0x40, 0x02, 0x01, 0xfc, 0xff, 0, 0, 0, 5, 0x02, 7, 0, 6 };
            object ops = Field(Parse("ParseAX", Concat(Ssid, he)), "Operations");
            Assert.Equal(7u, Field(ops, "CenterFreqCH0"));
            Assert.Equal(80u, Field(ops, "ChannelWidth0"));

            // Without the 6 GHz part, or behind a truncated element, no channel is named.
            byte[] heNo6GHz = { 255, 7, 36, 0x00, 0x00, 0x00, 0x01, 0xfc, 0xff };
            Assert.Null(Field(Parse("ParseAX", Concat(Ssid, heNo6GHz)), "Operations"));
            Assert.Null(Field(Parse("ParseAX", Concat(new byte[] { 0, 40, 1 }, he)), "Operations"));
        }
    }
}
