extern alias API_Engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using API_Engine::API_Engine;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using DataCenter = API_Engine::API_Engine.DataCenter;

namespace Suite.Tests
{
    // The engine's state is static (DataCenter), so each test starts from a fresh registry root and
    // sets the engines it needs as MainEntry builds them. The vendor graphics libraries and the
    // board engine's API_Kernel.dll do not load under Mono: the cards here are of a maker neither
    // graphics library serves, and nothing below reaches a board command.
    public class APIEngine_Tests
    {
        private static readonly byte[] CMD_CC_Data_Cur = { 5, 3, 1, 8, 1, 0, 0, 1 };
        private static readonly byte[] CMD_CC_Data_Set = { 5, 3, 1, 8, 1, 0, 0, 2 };
        private static readonly byte[] CMD_CC_ReLoadFanData = { 5, 3, 1, 8, 1, 0, 3, 2 };
        private static readonly byte[] CMD_CoolingWizardUpdate = { 5, 3, 1, 8, 1, 0, 7, 1 };
        private static readonly byte[] CMD_VGA_GetCurDataV2 = { 5, 3, 1, 8, 2, 0, 0, 4 };
        private static readonly byte[] CMD_VGA_Transfer = { 5, 3, 1, 8, 2, 0, 1, 1 };
        private static readonly byte[] CMD_VGA_GetSnow = { 5, 3, 1, 8, 2, 0, 3, 4 };
        private static readonly byte[] CMD_VGA_LaunchSnow = { 5, 3, 1, 8, 2, 0, 3, 5 };
        private static readonly byte[] CMD_CheckMB_VGASupport = { 5, 3, 1, 8, 3, 1 };
        private static readonly byte[] CMD_GetDiskInfo = { 5, 3, 1, 8, 3, 2, 0, 1 };
        private static readonly byte[] CMD_RefreshDisk = { 5, 3, 1, 8, 3, 4, 0, 1 };
        private static readonly byte[] CMD_RefreshDisk_Check = { 5, 3, 1, 8, 3, 5, 0, 1 };

        private static PluginClass Start(Struct_PlatformInfo platformInfo)
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            DataCenter.IsRunning = true;
            DataCenter.SupportMB = false;
            DataCenter.SupportVGA = false;
            DataCenter.bCoolingWizard = false;
            DataCenter.currentusersid = "";
            DataCenter.CC_Engine = null;
            DataCenter.VGA_Engine = null;
            DataCenter.SmartFAN = null;
            DataCenter.GPUInfo = null;
            DataCenter.Disk_Engine = null;
            platformInfo.CPUInfo.IsIntel = true;
            var plugin = new PluginClass();
            plugin.Transfer_StructData(platformInfo);
            plugin.Transfer_ToAPI((Name, Data) => null);
            return plugin;
        }

        /// <summary>One card of a maker no graphics library serves, as if its library had started.</summary>
        private static Struct_VGA_EngineV2 OneCard(int hwIndex)
        {
            DataCenter.PlatformInfo.Graphics_CardSettings.Add(new Struct_PlatformInfo.Struct_GraphicsCardSettings { HWIndex = hwIndex, Manufacturer = Enum_Manufacturer.Intel });
            DataCenter.VGA_Engine = new C_VGA_Engine();
            var card = new Struct_VGA_EngineV2 { SDKIndex = 0, FanRPMs = new List<int>(), FanDutys = new List<int>() };
            DataCenter.VGA_Engine.ArrCurDataV2.Add(card);
            DataCenter.SupportVGA = true;
            return card;
        }

        [Fact]
        public void MainEntry_applies_its_launch_flags_and_stops_at_the_board_engine_library()
        {
            // The board engine's wait loop runs while IsRunning is set; cleared, MainEntry goes on
            // to the first board command, which needs API_Kernel.dll.
            var plugin = Start(new Struct_PlatformInfo());
            C_Registry.SetKeyValue(@"Component\Engine", "ZeroFrozrStatus", 1, RegistryValueKind.DWord);
            DataCenter.IsRunning = false;
            Assert.Throws<DllNotFoundException>(() => plugin.MainEntry());
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Engine", "LaunchStatus"));
            // No FirstLaunch marker: the saved values are cleared.
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Engine", "ClearMode"));
            Assert.True(DataCenter.IsClearRegValue);
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Engine", "ZeroFrozrStatus"));
            Assert.True(C_Registry.IsKeyExist("VGA"));
            Assert.False(DataCenter.SupportVGA);

            // A FirstLaunch marker is consumed once, without clearing.
            C_Registry.SetKeyValue(@"Component\Engine", "FirstLaunch", 1, RegistryValueKind.DWord);
            Assert.Throws<DllNotFoundException>(() => plugin.MainEntry());
            Assert.False(DataCenter.IsClearRegValue);
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Engine", "FirstLaunch"));
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Engine", "ClearMode"));

            // LaunchStatus 2 keeps the values.
            C_Registry.SetKeyValue(@"Component\Engine", "LaunchStatus", 2, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Engine", "ClearMode", 1, RegistryValueKind.DWord);
            Assert.Throws<DllNotFoundException>(() => plugin.MainEntry());
            Assert.False(DataCenter.IsClearRegValue);
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Engine", "ClearMode"));
        }

        [Fact]
        public void Page_switches_set_the_engine_flags_and_a_board_without_a_card_offers_no_graphics_modes()
        {
            var plugin = Start(new Struct_PlatformInfo());
            // The monitor page opens and closes.
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 1, 0, 5, 6 }));
            Assert.True(DataCenter.IsMonitorEnabled);
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 1, 0, 5, 7 }));
            Assert.False(DataCenter.IsMonitorEnabled);

            // The monitor, gaming and scenario pages' extended graphics query; the cooling page's AI Cooling switch.
            Assert.Equal(new byte[] { 0, 0 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 2, 0, 0, 2 }));
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 1, 0, 6, 1 }));
            Assert.True(DataCenter.IsAICoolingEnabled);
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 1, 0, 6, 2 }));
            Assert.False(DataCenter.IsAICoolingEnabled);
        }

        [Fact]
        public void Fan_boost_runs_thirty_ticks_then_cools_down_for_three_hundred()
        {
            var plugin = Start(new Struct_PlatformInfo());
            OneCard(1).Usage = 37;
            Assert.Equal(new byte[] { 2 }, plugin.Transfer_Command(CMD_CheckMB_VGASupport));
            Assert.Equal(new byte[] { 2 }, plugin.Transfer_Command(CMD_VGA_GetSnow));
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_VGA_LaunchSnow));
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(CMD_VGA_LaunchSnow));

            for (int i = 0; i < 30; i++) DataCenter.VGA_Engine.Monitor();
            Assert.True(DataCenter.VGA_Engine.Fan_VeryCool_Status);
            DataCenter.VGA_Engine.Monitor();
            Assert.False(DataCenter.VGA_Engine.Fan_VeryCool_Status);
            for (int i = 0; i < 299; i++) DataCenter.VGA_Engine.Monitor();
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_VGA_GetSnow));
            DataCenter.VGA_Engine.Monitor();
            Assert.Equal(new byte[] { 2 }, plugin.Transfer_Command(CMD_VGA_GetSnow));

            Assert.Equal(37, C_Registry.GetKeyIntValue("Monitor", "GPU_Usage_1"));
            var cards = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(plugin.Transfer_Command(CMD_VGA_GetCurDataV2)));
            Assert.Equal(37, cards.Single().Usage);
            var older = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 }));
            Assert.Equal(1, older.AdapterCounts);
            Assert.Equal(37, older.VGA_Info[0].Usage);
        }

        [Fact]
        public void A_desktop_app_newer_in_an_earlier_part_is_supported()
        {
            var check = typeof(C_CC_Engine).GetMethod("UI_Support", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.True((bool)check.Invoke(new C_CC_Engine(), new object[] { "2.1.0.0" }));
            Assert.False((bool)check.Invoke(new C_CC_Engine(), new object[] { "2.0.26.9" }));
        }

        [Fact]
        public void User_clocks_are_kept_for_the_next_start()
        {
            var plugin = Start(new Struct_PlatformInfo());
            OneCard(2);
            // A card, but no graphics library to set its modes.
            Assert.Equal(new byte[] { 1, 0 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 2, 0, 0, 2 }));
            byte[] command = CMD_VGA_Transfer.Concat(Encoding.UTF8.GetBytes("{\"iIndex\":0,\"Clock_Set\":1800,\"MemClock_Set\":7200}")).ToArray();
            // No graphics library serves the card, so nothing is applied, but the clocks are kept.
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(command));
            Assert.Equal(1800, C_Registry.GetKeyIntValue(@"Component\Engine\VGA_Data", "Clock_2"));
            Assert.Equal(7200, C_Registry.GetKeyIntValue(@"Component\Engine\VGA_Data", "MemClock_2"));

            var next = new C_VGA_Engine();
            next.ArrCurDataV2.Add(new Struct_VGA_EngineV2 { Clock_Base = 1500, MemClock_Base = 7000 });
            DataCenter.VGA_Engine = next;
            next.PreParseInfo();
            Assert.Equal(1800, next.ArrCurDataV2[0].Clock_Set);
            Assert.Equal(7200, next.ArrCurDataV2[0].MemClock_Set);
            Assert.Equal(1500, C_Registry.GetKeyIntValue(@"Component\Engine\VGA_Data", "GPUDefClock_2"));

            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(CMD_VGA_Transfer.Concat(Encoding.UTF8.GetBytes("{\"iIndex\":1,\"Clock_Set\":1,\"MemClock_Set\":1}")).ToArray()));
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(CMD_VGA_Transfer.Concat(Encoding.UTF8.GetBytes("{\"iIndex\":0}")).ToArray()));
        }

        private static Struct_CC_Engine ThreeFans()
        {
            Func<byte[], byte[], Struct_Info_SmartFAN> curve = (t, d) => new Struct_Info_SmartFAN { Level_T = t, Level_D = d };
            return new Struct_CC_Engine
            {
                MBSupport = 3,
                FanCounts = 3,
                CurFanID = new[] { 1, 4, 13 },
                FanControl = new[] { 1, 1, 1 },
                CurMode = new[] { 1, 2, 1 },
                CurManualDuty = new[] { 0, 60, 0 },
                SmartFAN_Level_Count = 2,
                SmartFAN_Info = new[] { curve(new byte[] { 30, 60 }, new byte[] { 20, 80 }), curve(new byte[2], new byte[2]), curve(new byte[2], new byte[2]) }
            };
        }

        [Fact]
        public void Reloads_the_controlled_fans_into_the_settings_and_queues_each_curve_once()
        {
            var plugin = Start(new Struct_PlatformInfo());
            DataCenter.CC_Engine = new C_CC_Engine { SM_Cur = ThreeFans(), SM_Set = ThreeFans() };
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(CMD_CC_ReLoadFanData));

            DataCenter.SupportMB = true;
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_CC_ReLoadFanData));
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_CC_ReLoadFanData));
            Assert.Equal(new[] { "SetSmartFAN;1;30;20;60;80;" }, DataCenter.CC_Engine.List_SendCommand);
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Setting\FAN1", "Mode"));
            Assert.Equal(60, C_Registry.GetKeyIntValue(@"Setting\FAN1", "Level_2_T"));
            Assert.Equal(80, C_Registry.GetKeyIntValue(@"Setting\FAN1", "Level_2_D"));
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Setting\FAN4", "Mode"));
            Assert.Equal(60, C_Registry.GetKeyIntValue(@"Setting\FAN4", "Duty"));
            // Fan ID 13 is a temperature source, not a fan.
            Assert.False(C_Registry.IsKeyExist(@"Setting\FAN13"));

            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_CheckMB_VGASupport));
            var current = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(plugin.Transfer_Command(CMD_CC_Data_Cur)));
            Assert.Equal(new[] { 1, 4, 13 }, current.CurFanID);
            var set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(plugin.Transfer_Command(CMD_CC_Data_Set)));
            Assert.Equal(new byte[] { 30, 60 }, set.SmartFAN_Info[0].Level_T);
        }

        /// <summary>The engine of gaming board "Board X", for "user", with the Cooling Wizard installed and these fans first.</summary>
        private static PluginClass StartCoolingWizard(params int[] fanIDs)
        {
            var plugin = Start(new Struct_PlatformInfo { MKT = "Board X", CurUser = "user", PlatformType = Enum_Platform.Gaming });
            C_Registry.SetKeyValue(@"Component\Cooling Wizard", "Version", "1.0");
            var fans = new int[15];
            fanIDs.CopyTo(fans, 0);
            DataCenter.CC_Engine = new C_CC_Engine { SM_Cur = new Struct_CC_Engine { CurFanID = fans } };
            DataCenter.SupportMB = true;
            return plugin;
        }

        [Fact]
        public void Takes_the_cooling_wizard_profile_of_this_board()
        {
            var plugin = StartCoolingWizard(1, 4);
            string curve = "{\"Level_T\":\"" + Convert.ToBase64String(new byte[] { 30, 50, 70, 90 }) + "\",\"Level_D\":\"" + Convert.ToBase64String(new byte[] { 20, 40, 60, 100 }) + "\"}";
            string profiles = "[{\"Model\":\"Other\",\"Profile\":0,\"Content\":[{\"US_Mode\":3}]}," +
                              "{\"Model\":\"Board X\",\"Profile\":1,\"Content\":[{\"US_Mode\":3},{\"US_Mode\":2,\"CurMode\":[1,2],\"CurManualDuty\":[0,70],\"SmartFAN_Info\":[" + curve + "," + curve + "]}]}]";
            C_Registry.SetKeyValue(@"Component\Engine\CW_Data", "user", profiles);

            // Mode 2 keeps the system default, so no fan mode goes to the board.
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_CoolingWizardUpdate));
            Assert.True(DataCenter.bCoolingWizard);
            Assert.Equal(2, DataCenter.iCoolingWizard_CurrentMode);
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\User Scenario\User Scenario", "CoolingWizardMode"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Setting\FAN1", "Mode"));
            Assert.Equal(90, C_Registry.GetKeyIntValue(@"Setting\FAN1", "Level_4_T"));
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Setting\FAN4", "Mode"));
            Assert.Equal(70, C_Registry.GetKeyIntValue(@"Setting\FAN4", "Duty"));
        }

        [Fact]
        public void Keeps_the_user_scenario_pages_fan_profiles_for_the_user_and_applies_them()
        {
            // 032 sends its profile list after 05 03 01 08 04 01 to the central server, which hands it on here.
            var plugin = StartCoolingWizard(5);
            string profiles = "[{\"Model\":\"Board X\",\"Profile\":0,\"Content\":[{\"US_Mode\":2,\"CurMode\":[2],\"CurManualDuty\":[55]}]}]";

            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 4, 1 }.Concat(Encoding.UTF8.GetBytes(profiles)).ToArray()));
            Assert.Equal(profiles, C_Registry.GetKeyValue(@"Component\Engine\CW_Data", "user"));
            Assert.Equal(55, C_Registry.GetKeyIntValue(@"Setting\FAN5", "Duty"));
        }

        [Fact]
        public void Picks_the_smart_fan_curves_of_this_board_and_card()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            var info = new Struct_PlatformInfo { MKT = "Board X", Path_Data = folder };
            info.CPUInfo.Name = "Test CPU";
            var plugin = Start(info);
            DataCenter.PlatformInfo.Graphics_CardSettings.Add(new Struct_PlatformInfo.Struct_GraphicsCardSettings { MKT = "Graphics 4090 Gaming" });
            File.WriteAllText(folder + "SmartFANv2.dat",
                "[{\"Model\":\"board x\",\"DetectGPU\":0,\"DetectDisk\":1," +
                "\"Device\":[{\"VGA_Series\":[\"4090\"],\"ControlType\":12,\"FAN\":[\"SYS1\"],\"Content\":[{\"Mode\":1,\"Value\":\"a\"},{\"Mode\":21,\"Value\":\"b\"}]}]," +
                "\"Base\":[{\"ControlType\":0,\"FAN\":[\"CPU\"],\"Content\":[{\"Mode\":1,\"Value\":\"c\"}]}]}]");

            var smartFAN = new C_SmartFAN();
            smartFAN.Parse_SmartFANData();
            var curves = smartFAN.List_Performance_SmartFAN.Single();
            Assert.Equal(new[] { "SYS1" }, curves._FAN);
            // Control type 12 keeps the 2x modes only.
            Assert.Equal(new[] { "b" }, curves.List_Content.Select(x => x._Value));
            Assert.True(smartFAN.bDetectDisk);
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Engine", "DetectDisk"));

            // Without a matching card the board's base curves apply.
            DataCenter.PlatformInfo.Graphics_CardSettings.Clear();
            smartFAN.Parse_SmartFANData();
            Assert.Equal(new[] { "CPU" }, smartFAN.List_Performance_SmartFAN.Single()._FAN);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Reports_the_fixed_disks_after_a_refresh()
        {
            var plugin = Start(new Struct_PlatformInfo());
            Assert.Equal("[]", Encoding.UTF8.GetString(plugin.Transfer_Command(CMD_GetDiskInfo)));
            DataCenter.Disk_Engine = new EX_Disk_Engine();
            Assert.Equal(new byte[] { 1 }, plugin.Transfer_Command(CMD_RefreshDisk));
            Assert.True(SpinWait.SpinUntil(() => plugin.Transfer_Command(CMD_RefreshDisk_Check)[0] == 0, 30000));
            // One entry per fixed drive that is ready (their sizes are the machine's).
            Assert.Equal(DriveInfo.GetDrives().Count(d => d.DriveType == DriveType.Fixed && d.IsReady),
                EX_JSON.JSONDeSerializer<Class_Disk_Info[]>(Encoding.UTF8.GetString(plugin.Transfer_Command(CMD_GetDiskInfo))).Length);
        }
    }
}
