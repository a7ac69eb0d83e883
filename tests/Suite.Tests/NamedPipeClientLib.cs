using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using NamedPipeClientLib;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The client's requests reach the service's real handler: Mono has no message-type pipes, so
    /// the bytes the client would send over \\.\pipe\simple go to NativeNamedPipeServer.HandleMessage
    /// as if this process were on the other end of the pipe, and its reply comes back the same way.
    /// </summary>
    public class NamedPipeClientLib_Tests
    {
        private static readonly int ThisProcess = Process.GetCurrentProcess().Id;

        public NamedPipeClientLib_Tests()
        {
            NativeNamedPipeClient.Transact = message => TorvoLor.NativeNamedPipeServer.HandleMessage(message, ThisProcess);
        }

        [Fact]
        public void Registry_value_written_through_the_service_reads_back()
        {
            const string key = @"SOFTWARE\WOW6432Node\PELRAVEL\Suite.Tests";
            try
            {
                Assert.True(NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero));
                Assert.True(NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, key, "Mode", "2"));
                Assert.Equal("2", NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, key, "Mode", out bool existed));
                Assert.True(existed);

                // The older by-ref form; a missing value reads as "".
                bool missingExisted = true;
                Assert.Equal("", NativeNamedPipeClient.ReadRegistry(0, key, "Missing", ref missingExisted));
                Assert.False(missingExisted);

                Assert.True(NativeNamedPipeClient.DeleteRegistries(NativeNamedPipeClient.RegistryRoot.HKLM64, key, true));
                Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void Service_refuses_other_keys_unsigned_programs_and_answers_failed_reads_with_a_byte()
        {
            Assert.False(NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "x", "y"));

            string program = Path.GetTempFileName();
            try
            {
                string message = NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo(program), out int processId, out bool started);
                Assert.False(started);
                Assert.Equal(-1, processId);
                Assert.Contains("not trusted", message);
            }
            finally
            {
                File.Delete(program);
            }

            // No firmware here: the read fails, and callers still find data[0].
            byte[] data = NativeNamedPipeClient.WMI2.Get_Data(0xD9, out bool read);
            Assert.False(read);
            Assert.Equal(new byte[1], data);
        }

        [Fact]
        public void The_unknown_USB_power_block_is_never_sent_and_the_Win_Fn_block_is()
        {
            int sent = 0;
            NativeNamedPipeClient.Transact = message => { sent++; return TorvoLor.NativeNamedPipeServer.HandleMessage(message, ThisProcess); };

            Assert.False(NativeNamedPipeClient.WMI2.Set_Data(NativeNamedPipeClient.Command_Category.USBPower, new byte[] { 0x20 }));
            Assert.Equal(new byte[1], NativeNamedPipeClient.WMI2.Get_Data(NativeNamedPipeClient.Command_Category.USBPower, out bool read));
            Assert.False(read);
            Assert.Equal(0, sent);

            NativeNamedPipeClient.WMI2.Get_Data(NativeNamedPipeClient.Command_Category.EcRWControl, out read);
            Assert.Equal(1, sent);
        }

        [Fact]
        public void Request_keyed_for_another_process_is_not_served()
        {
            // The server keys on the process it finds on the pipe; one that cannot be found is
            // "Unknown", and this client's request means nothing under that key.
            NativeNamedPipeClient.Transact = message => TorvoLor.NativeNamedPipeServer.HandleMessage(message, -1);
            Assert.False(NativeNamedPipeClient.ConnectNamedPipeServer());
        }
    }
}
