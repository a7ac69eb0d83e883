extern alias API_NB_Base_Module;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using API_NB_Base_Module::API_Base_Module;
using DataCenter = API_NB_Base_Module::API_Base_Module.DataCenter;

namespace Suite.Tests
{
    public class APIBaseModule_Tests : IDisposable
    {
        private readonly PluginClass plugin = new PluginClass();
        private readonly string root = Path.Combine(Path.GetTempPath(), "APIBaseModule_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public APIBaseModule_Tests()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(root + "Data");
            plugin.Transfer_StructData(new Struct_PlatformInfo { Path_Root = root });
            DataCenter.BaseBoardProduct = "";
            DataCenter.scenarioIndex = -1;
            DataCenter.isGaming = true;
            DataCenter.supportAI_Engine = false;
            DataCenter._Gaming_Mode = null;
            DataCenter._New_Creator = null;
            SetInitialized(false);
        }

        public void Dispose()
        {
            SetInitialized(false);
            Directory.Delete(root, true);
        }

        // MainEntry sets this flag once its start has run. Mono cannot run MainEntry (it subscribes
        // to the WinRT battery report, and the Windows metadata assembly does not load), so the
        // data-command tests set it as MainEntry would.
        private static void SetInitialized(bool value)
        {
            typeof(PluginClass).GetField("isInit_Success", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        private string Send(byte[] command, string payload = "")
        {
            return Encoding.UTF8.GetString(plugin.Transfer_Command(command.Concat(Encoding.UTF8.GetBytes(payload)).ToArray()));
        }

        [Fact]
        public void Commands_before_the_start_are_answered_with_1_and_manual_mode_switches_the_power_entry()
        {
            byte[] version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
            Assert.Equal("1", Send(version, "2.1.0"));
            Assert.Equal("1", Send(version, "abc"));
            Assert.Equal("1", Send(new byte[] { 0, 5 }));

            Assert.Equal("1", Send(new byte[] { 0x02, 0x00, 0x02, 0x05, 0x00, 0x01, 0x01, 0x16 }));
            Assert.True(UserScenario.Support_TDP);
            Assert.Equal(6, C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario", "Performance"));
            Send(new byte[] { 0x02, 0x00, 0x02, 0x05, 0x00, 0x01, 0x01, 0x17 });
            Assert.False(UserScenario.Support_TDP);
            Assert.Equal(3, C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario", "Performance"));
        }

        [Fact]
        public void AI_scene_requests_during_a_pending_switch_only_retarget_it()
        {
            UserScenario.shiftTimer = new System.Timers.Timer { AutoReset = false, Interval = 60000 };
            DataCenter.scenarioIndex = 2;

            Send(new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x03 });
            Assert.Equal(4, DataCenter.scenarioIndex);
            Assert.True(UserScenario.shiftTimer.Enabled);

            // Work goes to scenario 1, on the 15M3 and 15M4 boards to 2.
            Send(new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x02 });
            Assert.Equal(1, DataCenter.scenarioIndex);
            DataCenter.BaseBoardProduct = "MS-15M3";
            Send(new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x02 });
            Assert.Equal(2, DataCenter.scenarioIndex);
            UserScenario.shiftTimer.Stop();
        }

        [Fact]
        public void A_failed_EC_read_on_leaving_turbo_releases_the_scenario_switch_guard()
        {
            // Here the firmware has no WMI methods, so the EC is read over the service pipe, which
            // does not answer.
            DataCenter._wmiAcpiLib2 = new IXTERIO.WmiAcpiLib2();
            UserScenario.Support_TDP = false;
            UserScenario.Scenario_Info = new Scenario_Index { Index = 3 };
            try
            {
                UserScenario.SetScenarioMode("{\"Index\":1}");
                Assert.False(UserScenario.seting_UserScenarioMode);
            }
            finally
            {
                UserScenario.seting_UserScenarioMode = false;
            }
        }

        [Fact]
        public void Data_commands_after_the_start_unknown_ones_get_an_empty_reply()
        {
            SetInitialized(true);
            Assert.Equal("", Send(new byte[] { 0x07, 0x07 }));
            // The settings page's "IsSupport" marks the app present; its release clears the mark.
            DataCenter.exists_UWP = true;
            Assert.Equal("1", Send(new byte[] { 0, 36 }));
            Assert.False(DataCenter.exists_UWP);
        }

        [Fact]
        public void A_machine_without_keyboard_backlight_support_is_answered_NotSupported()
        {
            // No backlight board name and no firmware support bit here.
            SetInitialized(true);
            DataCenter._wmiAcpiLib2 = new IXTERIO.WmiAcpiLib2();
            DataCenter._generalSettings = new C_GeneralSettings();
            Assert.False(DataCenter._generalSettings.SupportedBackLight);
            Assert.Equal("IsSupport;Backlight;NotSupported", Send(new byte[] { 0, 19 }, "IsSupport;Backlight"));
        }

        [Fact]
        public void Gaming_mode_lists_the_games_keeps_the_choices_and_flags_a_running_game()
        {
            SetInitialized(true);
            string game = root + "MyGame.exe";
            File.WriteAllText(game, "");
            File.WriteAllText(root + @"Data\GameData.dat", "{\"Data\":[{\"GUID\":\"g1\",\"Display\":\"Online Game\",\"Type\":1,\"Data\":[{\"File\":\"og.exe\",\"RegName\":\"OnlineGame\",\"Platform\":0}]}],\"DefaultIcon\":[],\"Option\":[]}");
            DataCenter._Gaming_Mode = new C_Gaming_Mode { existsGameingMode = true };
            Assert.Equal(1, DataCenter._Gaming_Mode.Parse_GameData());
            DataCenter._Gaming_Mode.Parse_Installed();
            DataCenter._Gaming_Mode.Parse_Reg();

            // A game the user adds by its path is installed and shown beside the online one.
            Send(new byte[] { 0, 35 }, "{\"Atcion\":\"Add\",\"Path\":\"" + game.Replace("\\", "\\\\") + "\"}");
            string list = Send(new byte[] { 0, 1 });
            Assert.Contains("\"Online Game\"", list);
            Assert.Contains("\"MyGame\"", list);

            // Switched on, the list is stored and the user's game is watched.
            Send(new byte[] { 0, 2 }, list.Replace("{\"Enabled\":false", "{\"Enabled\":true"));
            Assert.Contains("\"Enabled\":true", C_Registry.GetKeyValue(@"Component\Base Module\GameData", "GameData"));
            plugin.ProcessChange("START", "mygame.exe", 4242);
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "RunGameApp"));
            plugin.ProcessChange("START", "og.exe", 4243);
            plugin.ProcessChange("STOP", "mygame.exe", 4242);
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "RunGameApp"));
        }

        [Fact]
        public void Creator_mode_watches_the_priority_apps_in_user_mode_and_deletes_by_name()
        {
            SetInitialized(true);
            string app = root + "Studio.exe";
            File.WriteAllText(app, "");
            DataCenter._Gaming_Mode = new C_Gaming_Mode();
            DataCenter._New_Creator = new C_New_Creator { existsGameingMode = true };
            string data = "{\"Enabled\":true,\"Mode\":1,\"DefaultIcon\":[],\"Data\":[{\"Display\":\"Studio\",\"File\":\"" + app.Replace("\\", "\\\\") + "\",\"AppIndex\":-1}]}";

            Assert.Equal("1", Send(new byte[] { 0, 16 }, data));
            plugin.ProcessChange("START", "studio.exe", 5151);
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "RunApp"));

            Send(new byte[] { 0, 16 }, data.Replace("\"AppIndex\":-1", "\"AppIndex\":0"));
            plugin.ProcessChange("START", "studio.exe", 5151);
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "RunApp"));
            plugin.ProcessChange("STOP", "studio.exe", 5151);
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "RunApp"));

            Send(new byte[] { 0, 25 }, "\"Studio\"");
            Assert.DoesNotContain("Studio", Send(new byte[] { 0, 9 }));
        }

        [Fact]
        public void Setting_an_audio_effects_profile_stores_it_and_clears_the_busy_flag()
        {
            // The service holds no audio-effects engine; the settings page applies the stored index.
            // The worker is run on this thread, as Process_Set's thread would run it.
            DataCenter._generalSettings = new C_GeneralSettings();
            DataCenter.IsThreadBusy = true;
            typeof(C_GeneralSettings).GetMethod("SetStatus", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(DataCenter._generalSettings, new object[] { new[] { "Set", "Obnenex", "2" } });
            Assert.False(DataCenter.IsThreadBusy);
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Obnenex"));
        }
    }
}
