using System;
using System.IO;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The Duet Display page's back end (API_Duet Display), loaded and reached through the central
    // server. The app's own channel is a stand-in that takes nothing (answered 2); Windows' display
    // switch is not here, so a screen mode is not set either. No app runs here.
    public class API_DuetDisplay_Tests : SdkBackendTests
    {
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "SuiteTests_Duet");

        public API_DuetDisplay_Tests() : base("Duet Display", false)
        {
            Directory.CreateDirectory(Folder);
        }

        public override void Dispose()
        {
            Directory.Delete(Folder, true);
            base.Dispose();
        }

        [Fact]
        public void Profiles_are_read_and_saved_to_the_file_the_page_names()
        {
            string file = Path.Combine(Folder, "display_settings.xml");
            Assert.Empty(Send(Command(new byte[] { 1 }, file)));

            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 16 }, file)));
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 3 }, "<Settings />")));
            Assert.Equal("<Settings />", Encoding.UTF8.GetString(Send(Command(new byte[] { 1 }, file))));

            // The hotkey is saved in the same file.
            Send(Command(new byte[] { 4 }, "<Settings><Hotkey /></Settings>"));
            Assert.Equal("<Settings><Hotkey /></Settings>", File.ReadAllText(file));
        }

        [Fact]
        public void The_users_selection_is_kept_under_his_name_and_the_app_is_seen_closed()
        {
            Assert.Equal("1", Encoding.UTF8.GetString(Send(Command(new byte[] { 18 }, "tester"))));
            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 19 }));
            Assert.True(C_Registry.IsKeyNameExist(@"Component\Duet\tester", "SelectId"));

            // Mode 4 with a profile selects that profile.
            Send(Command(new byte[] { 5 }, "42"));
            Assert.Equal("2", C_Registry.GetKeyValue(@"Component\Duet\tester", "SelectId"));

        }

        [Fact]
        public void The_game_list_marks_the_games_whose_uninstall_key_leads_to_their_file()
        {
            Assert.Empty(Send(new byte[] { 12 }));

            string data = Path.Combine(CentralServer.PlatformInfo.Path_Root, "Data", "DuetData.dat");
            string regName = "SuiteTests_" + Guid.NewGuid().ToString("N");
            string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + regName;
            Directory.CreateDirectory(Path.GetDirectoryName(data));
            File.WriteAllText(data, "{\"Data\":[{\"Display\":\"Game A\",\"Type\":1,\"Data\":[{\"File\":\"a.exe\",\"RegName\":\"" + regName + "\",\"Platform\":2}]," +
                "\"DuetProfile\":[{\"ProfileName\":\"Map\",\"ProfileIndex\":3}]},{\"Display\":\"Game B\",\"Data\":[{\"File\":\"b.exe\",\"RegName\":\"none\"}]}],\"DefaultIcon\":[]}");
            File.WriteAllText(Path.Combine(Folder, "a.exe"), "");
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(uninstall))
                {
                    key.SetValue("InstallLocation", Folder);
                }
                JObject list = JObject.Parse(Encoding.UTF8.GetString(Send(new byte[] { 12 })));
                JToken a = list["Data"][0], b = list["Data"][1];
                Assert.True((bool)a["Installed"]);
                Assert.Equal(Path.Combine(Folder, "a.exe"), (string)a["FullPath"]);
                Assert.Equal("Map", (string)a["ProfileName"][0]);
                Assert.Equal(3, (int)a["ProfileIndex"][0]);
                Assert.False((bool)b["Installed"]);
            }
            finally
            {
                File.Delete(data);
                Registry.LocalMachine.DeleteSubKeyTree(uninstall, false);
            }
        }

        [Fact]
        public void The_display_count_is_the_central_servers_monitor_list()
        {
            for (int i = 1; i <= 3; i++)
            {
                CentralServer.PlatformInfo.MonitorInfo.Add(new Struct_MonitorInfo { DisplayID = @"\\.\DISPLAY" + i });
            }
            Send(Command(new byte[] { 18 }, "tester"));
            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 6 }));
            Assert.Equal(3, C_Registry.GetKeyIntValue(@"Component\Duet\tester", "MonitorCount"));
        }
    }
}
