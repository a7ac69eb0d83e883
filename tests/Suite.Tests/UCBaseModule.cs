extern alias UC_NB_Base_Module;
using System;
using System.Diagnostics;
using System.Text;
using NamedPipeClientLib;
using NamedPipeRpc;
using Xunit;
using C_Localization = UC_NB_Base_Module::UC_Base_Module.C_Localization;
using MemRwService = UC_NB_Base_Module::MemoryIO.MemRwService;

namespace Suite.Tests
{
    // The Base Module's PluginClass (IPlugin_UI), its DataCenter and pages, and the thin plug-ins
    // that show its pages (066, 074, 094, 095) need WPF, which Mono lacks: they are read through.
    // What runs here is the language choice and the EC RAM address rule other parts call.
    public class UCBaseModule_Tests
    {
        [Fact]
        public void Display_language_picks_the_culture_of_the_resource_dictionary()
        {
            Assert.Equal("zh-TW", C_Localization.ChangeToSelectedLanguage(1028u));
            Assert.Equal("zh-CN", C_Localization.ChangeToSelectedLanguage(2052u));
            Assert.Equal("de-DE", C_Localization.ChangeToSelectedLanguage(1031u));
            Assert.Equal("en-US", C_Localization.ChangeToSelectedLanguage(1081u));
        }

        [Fact]
        public void EC_RAM_offsets_other_than_two_hex_digits_read_nothing()
        {
            // The address is "FC0008" plus the offset; a wrong one never reaches the pipe service.
            Assert.Null(MemRwService.Read_To_Byte_Array("9"));
            Assert.Null(MemRwService.Read_To_Byte_Array("ZZ"));
            Assert.Equal("00000000", MemRwService.Read_To_Hex_String("A00", 16ul));
        }

        [Fact]
        public void A_zero_word_keeps_its_place_in_a_hex_read()
        {
            // Each word is a connect and a read; the service gives 0x11223344, a stored zero,
            // then 0x55667788.
            string[] words = { "287454020", "0", "1432778632" };
            int calls = 0;
            byte[] entropy = Encoding.UTF8.GetBytes(Process.GetCurrentProcess().ProcessName);
            Func<byte[], byte[]> transact = NativeNamedPipeClient.Transact;
            NativeNamedPipeClient.Transact = message => Protect.Encrypt(Encoding.UTF8.GetBytes(
                "{\"Result\":true,\"Value\":\"" + words[calls++ / 2] + "\"}"), entropy);
            try
            {
                Assert.Equal(new[] { "55", "66", "77", "88", "00", "00", "00", "00", "11", "22", "33", "44" }, MemRwService.Read_To_Hex_String_List("A0", 12ul));
            }
            finally
            {
                NativeNamedPipeClient.Transact = transact;
            }
        }

        [Fact]
        public void A_byte_write_whose_read_back_fails_writes_nothing()
        {
            // The service fails every request: a connect, the read and its three retries are
            // sent, and no write of a zeroed word follows.
            int calls = 0;
            Func<byte[], byte[]> transact = NativeNamedPipeClient.Transact;
            NativeNamedPipeClient.Transact = message => { calls++; return new byte[0]; };
            try
            {
                MemRwService.Write("98", "2");
                Assert.Equal(5, calls);
            }
            finally
            {
                NativeNamedPipeClient.Transact = transact;
            }
        }
    }
}
