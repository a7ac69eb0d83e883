using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    public class APIGamingMode_Tests
    {
        private static readonly byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        [Fact]
        public void Acknowledges_the_version_command_and_ignores_others()
        {
            var plugin = new API_Gaming_Mode.PluginClass();
            Assert.Equal(1003, plugin.MainEntry());
            byte[] reply = plugin.Transfer_Command(CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("1.2.3")).ToArray());
            Assert.Equal("1", Encoding.ASCII.GetString(reply));
            Assert.Null(plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 7, 0, 0, 7 }));
            Assert.Null(plugin.Transfer_Command(new byte[0]));
        }
    }

    // The gaming page's (060) game list, through 030's loader and router as the page sends it.
    public class APIGamingMode_GameList_Tests : SdkBackendTests
    {
        public APIGamingMode_GameList_Tests() : base("Gaming Mode", false)
        {
        }

        [Fact]
        public void A_users_game_is_added_listed_switched_and_deleted()
        {
            string game = Path.Combine(Path.GetTempPath(), "SuiteTests_MyGame.exe");
            File.WriteAllText(game, "");
            try
            {
                Assert.Equal(new byte[] { 0x80 }, Send(Command(new byte[] { 0, 3 }, "Add," + game)));
                Assert.Equal(new byte[] { 0x01 }, Send(Command(new byte[] { 0, 3 }, "Add," + game)));
                string list = Encoding.UTF8.GetString(Send(new byte[] { 0, 4 }));
                Assert.Contains("\"Display\":\"SuiteTests_MyGame\"", list);
                Assert.Contains("\"Installed\":true", list);

                // The page's switch: stored, and "Enabled" written where the page watches it.
                Assert.Equal("1", Encoding.ASCII.GetString(Send(Command(new byte[] { 0, 2 }, list.Replace("{\"Enabled\":false", "{\"Enabled\":true")))));
                Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Gaming Mode\GameData", "Enabled"));
                Assert.StartsWith("{\"Enabled\":true", Encoding.UTF8.GetString(Send(new byte[] { 0, 4 })));

                Assert.Equal(new byte[] { 0x80 }, Send(Command(new byte[] { 0, 3 }, "Delete," + game)));
                Assert.DoesNotContain("SuiteTests_MyGame", Encoding.UTF8.GetString(Send(new byte[] { 0, 4 })));
            }
            finally
            {
                File.Delete(game);
            }
        }
    }
}
