using System;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    public class CS_CommonAPI_Tests
    {
        [Fact]
        public void A_command_reaches_the_server_handler_and_its_answer_comes_back()
        {
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47601");
            Struct_RequestData received = null;
            C_Server.Start(request => { received = request; return Encoding.ASCII.GetBytes("ok:" + request.Data.Length); });
            try
            {
                byte[] reply = C_Client.SendData(1003, 1005, new byte[] { 5, 3, 1, 8 });
                Assert.Equal("ok:4", Encoding.ASCII.GetString(reply));
                Assert.Equal(1003, received.SourceID);
                Assert.Equal(1005, received.DestID);

                // A handler that answers null still gives the client an empty reply.
                C_Server.Start(request => null);
                Assert.Empty(C_Client.SendData(9999, new byte[] { 1 }));
            }
            finally
            {
                C_Server.Stop();
            }
            // No server: an empty reply, not an exception.
            Assert.Empty(C_Client.SendData(9999, new byte[] { 1 }));
        }

        [Fact]
        public void Registry_values_live_under_the_root_and_missing_ones_read_as_empty_or_minus_one()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            Assert.Equal("", C_Registry.GetKeyValue(@"Component\Speed Up", "Version"));
            Assert.Equal(-1, C_Registry.GetKeyIntValue(@"Component\Speed Up", "ID"));
            Assert.False(C_Registry.IsKeyExist(@"Component\Speed Up"));

            Assert.True(C_Registry.SetKeyValue(@"Component\Speed Up", "ID", "1003", RegistryValueKind.DWord));
            Assert.True(C_Registry.SetKeyValue(@"Component\Speed Up\", "Version", "1.0.0.1", RegistryValueKind.String));
            Assert.Equal(1003, C_Registry.GetKeyIntValue(@"Component\Speed Up", "ID"));
            Assert.Equal("1.0.0.1", C_Registry.GetKeyValue(@"Component\Speed Up", "Version"));
            Assert.True(C_Registry.IsKeyNameExist(@"Component\Speed Up", "Version"));
            Assert.Equal("speed up", Assert.Single(C_Registry.GetSubKeyNames("Component")).ToLowerInvariant());

            C_Registry.DeleteKey(@"Component\Speed Up", "Version");
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Speed Up", "Version"));
            C_Registry.DeleteSubKeyTree("", "Component");
            Assert.False(C_Registry.IsKeyExist("Component"));
        }

        [Fact]
        public void Commands_match_on_their_bytes()
        {
            byte[] command = { 5, 3, 1, 8, 0, 0, 8, 1 };
            Assert.Equal(0, CS_CommonAPI.C_API.CompareBytes(new byte[] { 5, 3, 1, 8, 0, 0, 8, 1, 0x41 }, command, 0, 8));
            Assert.NotEqual(0, CS_CommonAPI.C_API.CompareBytes(new byte[] { 5, 3, 1, 8, 0, 0, 8, 2 }, command, 0, 8));
            Assert.NotEqual(0, CS_CommonAPI.C_API.CompareBytes(new byte[] { 5, 3, 1 }, command, 0, 8));
            Assert.Equal(0, CS_CommonAPI.C_API.CompareBytes((byte[])command.Clone(), command));
            Assert.NotEqual(0, CS_CommonAPI.C_API.CompareBytes(new byte[] { 5, 3, 1, 8, 0, 0, 8, 1, 0x41 }, command));
        }

        public class Settings
        {
            public int Mode;
            public string Name;
        }

        [Fact]
        public void JSON_round_trips_and_unreadable_text_gives_default()
        {
            string text = EX_JSON.JSONSerializer(new Settings { Mode = 2, Name = "Silent" });
            Settings back = EX_JSON.JSONDeSerializer<Settings>(text);
            Assert.Equal(2, back.Mode);
            Assert.Equal("Silent", back.Name);
            Assert.Null(EX_JSON.JSONDeSerializer<Settings>("{not json"));
            Assert.Null(EX_JSON.JSONDeSerializer<Settings>(""));
        }
    }
}
