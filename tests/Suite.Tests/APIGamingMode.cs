using System;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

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
            Assert.Null(plugin.Transfer_Command(CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("abc")).ToArray()));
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

        // Data\GameData.dat in the plug-in's folder (removed after), as the suite folder.
        private static string WriteOnlineList(string Games, string Options = "")
        {
            string root = CentralServer.Path_SDK_Root + "Gaming Mode" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(root + "Data");
            File.WriteAllText(Path.Combine(root, "Data", "GameData.dat"), "{\"Data\":[" + Games + "],\"DefaultIcon\":[],\"Option\":[" + Options + "]}");
            CentralServer.PlatformInfo.Path_Root = root;
            return root;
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

        [Fact]
        public void Other_pages_asking_for_the_game_data_get_the_list_with_its_options()
        {
            // 039's and 023's {00 01}: their option's index by its title, its flag in each game.
            WriteOnlineList("{\"GUID\":\"g1\",\"Data\":[]}", "{\"Title\":\"Mystic Light\"},{\"Title\":\"Voice Command\"}");
            JObject list = JObject.Parse(Encoding.UTF8.GetString(Send(new byte[] { 0, 1 })));
            Assert.Equal("Voice Command", (string)list["Option"][1]["Title"]);
            Assert.Equal("g1", (string)list["Data"][0]["GUID"]);
            Assert.Equal(2, list["Data"][0]["Option"].Count());
        }

        [Fact]
        public void A_game_recorded_under_the_32_bit_uninstall_key_is_installed()
        {
            string regName = "SuiteTests_" + Guid.NewGuid().ToString("N");
            string uninstall = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\" + regName;
            string root = WriteOnlineList("{\"GUID\":\"g1\",\"Data\":[{\"File\":\"game.exe\",\"RegName\":\"" + regName + "\"}]}");
            File.WriteAllText(root + "game.exe", "");
            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + uninstall, "InstallLocation", root);
                JToken game = JObject.Parse(Encoding.UTF8.GetString(Send(new byte[] { 0, 4 })))["Data"][0];
                Assert.True((bool)game["Installed"]);
                Assert.Equal(root + "game.exe", (string)game["FullPath"]);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(uninstall, false);
            }
        }
    }
}
