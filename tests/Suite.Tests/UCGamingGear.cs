extern alias UC_Gaming_Gear;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelravelHid;
using Xunit;
using ComboKeyMapping = UC_Gaming_Gear::UC_Gaming_Gear.ComboKeyMapping;
using DeviceStandIn = UC_Gaming_Gear::UC_Gaming_Gear.DeviceStandIn;
using FileReadManager = UC_Gaming_Gear::UC_Gaming_Gear.FileReadManager;
using GC300 = UC_Gaming_Gear::UC_Gaming_Gear.Class_GamePad_GC300;
using GM11 = UC_Gaming_Gear::UC_Gaming_Gear.Class_Mouse_GM11;
using GM20 = UC_Gaming_Gear::UC_Gaming_Gear.Class_Mouse_GM20;
using GM41W = UC_Gaming_Gear::UC_Gaming_Gear.Class_Mouse_GM41W;
using KeyMapping = UC_Gaming_Gear::UC_Gaming_Gear.KeyMapping;
using KeyMapping_UK = UC_Gaming_Gear::UC_Gaming_Gear.KeyMapping_UK;
using MacroProfileData = UC_Gaming_Gear::UC_Gaming_Gear.MacroProfileData;
using PadProfile = UC_Gaming_Gear::TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels.ProfileInfo;
using SavedStep = UC_Gaming_Gear::UC_Gaming_Gear.SavedStep;
using ScanCodeToHID = UC_Gaming_Gear::RalleRix.ScanCodeToHID;

namespace Suite.Tests
{
    // The gaming-gear plug-in (077): finding its devices over the HID stand-in, the pads' profiles, the
    // keyboard pages' macro and profile files and its key tables. Its pages need WPF, which Mono lacks,
    // so the rules are taken from the classes beneath them.
    public class UCGamingGear_Tests
    {
        private static readonly Func<IEnumerable<string>> SetupApiPaths = HID_Basic.ListDevicePaths;

        private static void WithPaths(params string[] paths)
        {
            HID_Basic.ListDevicePaths = () => paths;
        }

        private static string Path_(string vidPid, string mi = "")
        {
            return @"\\?\hid#" + vidPid + mi + @"#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        }

        [Fact]
        public void Devices_are_found_by_the_ids_of_the_detection_list()
        {
            try
            {
                WithPaths();
                Assert.False(new GM20().IsDeviceConnect());
                Assert.False(new GM11().IsDeviceConnect());

                // GM20 is PID 0D20; another mouse of the same maker does not count.
                WithPaths(Path_("vid_0db0&pid_0d21"));
                Assert.False(new GM20().IsDeviceConnect());
                WithPaths(Path_("VID_0DB0&PID_0D20", "&MI_00"));
                Assert.True(new GM20().IsDeviceConnect());

                // GM11 answers to either of its PIDs; the GM41 Wireless also through its dongle's
                // second interface.
                WithPaths(Path_("vid_0db0&pid_8022"));
                Assert.True(new GM11().IsDeviceConnect());
                WithPaths(Path_("vid_0db0&pid_0d4c", "&mi_01&col02"));
                Assert.True(new GM41W().IsDeviceConnect());
                Assert.Equal(new ushort[] { 0x0DB0, 0x0D4C, 1 }, DeviceStandIn.FindFirst(0x0DB0, 0x0D4B, 0x0DB0, 0x0D4C));

                // The GK70/GK80 keyboards are VID 0D22, not 0DB0.
                WithPaths(Path_("vid_0db0&pid_0b80"));
                Assert.False(DeviceStandIn.IsPresent(0x0D22, 0x0B80, 0x0D22, 0x0B70));
                WithPaths(Path_("vid_0d22&pid_0b70"));
                Assert.True(DeviceStandIn.IsPresent(0x0D22, 0x0B80, 0x0D22, 0x0B70));
            }
            finally
            {
                HID_Basic.ListDevicePaths = SetupApiPaths;
            }
        }

        [Fact]
        public void Commands_whose_bytes_are_not_known_fail_and_say_so()
        {
            var said = new List<string>();
            Action<string> listen = said.Add;
            DeviceStandIn.Refused += listen;
            try
            {
                GM20 mouse = new GM20();
                mouse.DPI_1[0] = 7;
                mouse.Set_DPI_Data(2);
                mouse.Get_DPI_Data();

                Assert.Equal("Class_Mouse_GM20.Set_DPI_Data", DeviceStandIn.Failures[DeviceStandIn.Failures.Count - 2]);
                Assert.Equal("Class_Mouse_GM20.Get_DPI_Data", DeviceStandIn.Failures.Last());
                Assert.Contains(said, s => s.StartsWith("Class_Mouse_GM20.Set_DPI_Data: not sent"));
                // A read that cannot be made leaves the values as they were.
                Assert.Equal(7, mouse.DPI_1[0]);
                Assert.False(DeviceStandIn.Fail("Class_Mouse_GM11", "SetDPI"));
            }
            finally
            {
                DeviceStandIn.Refused -= listen;
            }
        }

        [Fact]
        public void The_pad_keeps_trigger_ranges_and_back_buttons_in_its_active_profile()
        {
            GC300 pad = new GC300();
            pad.Profile = 1;
            pad.SetTriggerValue(10, 90, 20, 150);
            pad.SetButtonsValue(1, 2, 3, 4);

            Assert.Equal(10, pad.CurrentTriggerValue("Left", "Start"));
            Assert.Equal(90, pad.CurrentTriggerValue("Left", "End"));
            Assert.Equal(20, pad.CurrentTriggerValue("Right", "Start"));
            // The range stops at 100.
            Assert.Equal(100, pad.CurrentTriggerValue("Right", "End"));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { pad.GamePad_Profile[1].Mapping_M1, pad.GamePad_Profile[1].Mapping_M2, pad.GamePad_Profile[1].Mapping_M3, pad.GamePad_Profile[1].Mapping_M4 });
            // The other profiles keep their own values.
            Assert.Equal(0, pad.GamePad_Profile[0].Mapping_M1);
            Assert.Equal(100, pad.GamePad_Profile[0].LeftTrigger.EndValue);
        }

        [Fact]
        public void A_pad_profile_reads_back_the_bytes_it_was_made_from()
        {
            byte[] raw = new byte[PadProfile.GetProfilePacketLength()];
            raw[32] = 1;     // lift-to-wake off
            raw[33] = 4;     // report rate
            PadProfile profile = new PadProfile(raw);
            Assert.False(profile.LiftToWakeupEn);
            Assert.Equal(4, profile.ReportRate);
            Assert.Equal(16, profile.KeyProfiles.Count());
            Assert.Equal(raw, profile.Serialize().ToArray());

            profile.ReportRate = 2;
            profile.LiftToWakeupEn = true;
            byte[] saved = profile.Serialize().ToArray();
            Assert.Equal(raw.Length, saved.Length);
            Assert.Equal(0, saved[32]);
            Assert.Equal(2, saved[33]);
            Assert.Equal(2, new PadProfile(saved).ReportRate);
        }

        [Fact]
        public void A_macro_saves_to_json_and_loads_back()
        {
            string folder = Path.Combine(Path.GetTempPath(), "gg077-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // As the keyboard page writes Macro_{slot}_{computer}.json.
                MacroProfileData macro = new MacroProfileData
                {
                    FileID = 3,
                    ProfileName = "Macro 4",
                    MacroMode = 1,
                    LoopTime = 2,
                    HardwareHex = "04 00 32",
                    UiSteps = { new SavedStep { Code = 0x04, Delay = 50, Instr = "A Down" }, new SavedStep { Code = 0x04, Delay = 0, Instr = "A Up" } }
                };
                string file = Path.Combine(folder, "Macro_3_PC.json");
                File.WriteAllText(file, JsonConvert.SerializeObject(macro, Formatting.Indented));

                MacroProfileData back = JsonConvert.DeserializeObject<MacroProfileData>(File.ReadAllText(file));
                Assert.Equal(3, back.FileID);
                Assert.Equal("Macro 4", back.ProfileName);
                Assert.Equal(2, back.LoopTime);
                Assert.Equal(new[] { "A Down", "A Up" }, back.UiSteps.Select(s => s.Instr));
                Assert.Equal(50, back.UiSteps[0].Delay);
                Assert.Equal(0x04, back.UiSteps[1].Code);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Deleting_a_macro_sends_the_keys_bound_to_it_to_macro_page_0()
        {
            // A saved keyboard profile: key 0x04 holds macro 3, key 0x05 macro 2, key 0x06 a plain key.
            string json = @"{ ""ProfileID"": 1, ""ProfileName"": ""P"", ""KeyCount"": 3, ""Keys"": [
                { ""HardwareID"": ""0x04"", ""KeyStatus"": ""Macro"", ""DataGroups"": [ ""09 00 03 00"", ""00 00 00 00"" ] },
                { ""HardwareID"": ""0x05"", ""KeyStatus"": ""Macro"", ""DataGroups"": [ ""09 00 02 00"" ] },
                { ""HardwareID"": ""0x06"", ""KeyStatus"": ""Normal"", ""DataGroups"": [ ""04 03 00 00"" ] } ] }";

            JObject edited = JObject.Parse(Encoding.UTF8.GetString(FileReadManager.TextFileReplace(json, 3)));
            string[] first = edited["Keys"].Select(k => (string)k["DataGroups"][0]).ToArray();
            Assert.Equal(new[] { "09 00 00 00", "09 00 02 00", "04 03 00 00" }, first);
            Assert.Equal("00 00 00 00", (string)edited["Keys"][0]["DataGroups"][1]);
            Assert.Equal("P", (string)edited["ProfileName"]);

            // Text that is not a profile comes back as it was.
            Assert.Equal("not json", Encoding.UTF8.GetString(FileReadManager.TextFileReplace("not json", 3)));
        }

        [Fact]
        public void The_us_key_table_is_the_uk_table_without_the_iso_key()
        {
            Assert.Equal(KeyMapping.TotalKeys, KeyMapping.RawIds.Length);
            Assert.Equal(KeyMapping_UK.RawIds.Length - 1, KeyMapping.RawIds.Length);
            Assert.DoesNotContain((byte)0x0A, KeyMapping.RawIds);
            Assert.Equal(KeyMapping.RawIds.Length, KeyMapping.KeyNames.Length);
            Assert.Equal(KeyMapping.RawIds.Length, KeyMapping.KeyXPositions.Length);
            // Each remaining key keeps its name and place.
            for (int i = 0; i < KeyMapping.RawIds.Length; i++)
            {
                int uk = Array.IndexOf(KeyMapping_UK.RawIds, KeyMapping.RawIds[i]);
                Assert.Equal(KeyMapping_UK.KeyXPositions[uk], KeyMapping.KeyXPositions[i]);
                Assert.Equal(KeyMapping_UK.KeyNames[uk] == "~#" ? "\\|" : KeyMapping_UK.KeyNames[uk], KeyMapping.KeyNames[i]);
            }
            // The combo-key list's raw IDs are its tags read as hex, one per name.
            Assert.Equal(ComboKeyMapping.KeyNames.Length, ComboKeyMapping.RawIds.Length);
        }

        [Fact]
        public void The_key_table_maps_virtual_keys_to_names_scan_codes_and_hid_usages()
        {
            // Scan2Hid reads BaseDirectory + "Device\KeyConfig.txt" (beside the program on Windows);
            // the build copies the table there as Device/KeyConfig.txt. Here the runner's base
            // directory may lack its closing separator and '\' is no separator, so the table is
            // also put where that name points on this system, and removed afterwards.
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string shipped = Path.Combine(baseDir, "Device", "KeyConfig.txt");
            Assert.True(File.Exists(shipped));
            string opened = baseDir + "Device\\KeyConfig.txt";
            var made = new List<string>();
            foreach (string place in new[] { opened.Replace('\\', '/'), opened })
            {
                if (File.Exists(place))
                    continue;
                string dir = Path.GetDirectoryName(place);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                    made.Add(dir);
                }
                File.Copy(shipped, place);
                made.Insert(0, place);
            }
            try
            {
                ScanCodeToHID table = new ScanCodeToHID();
                Assert.Equal(260, table.ScanKeys.Length);
                Assert.Equal(0x04, table.Transfrom(0x41));          // VK 'A' -> usage 4
                Assert.Equal("A", table.Transfrom_string(0x41));
                Assert.Equal(0x28, table.Transfrom(0x0D));          // Enter
                Assert.Equal(0x3A, table.Transfrom(0x70));          // F1
                Assert.Equal(0xE5, table.Transfrom(0xA1));          // right Shift
                Assert.Equal(0x04, table.TransfromHID_PS2(0x1E));   // scan code of A
                Assert.Equal("Esc", table.GetKeyNameFromHid(0x29));
                Assert.Equal("Space", table.GetKeyNameFromPS2(0x39));
                Assert.Equal("", table.GetKeyNameFromHid(0xFF));
                // Without the UK file the UK layout falls back to this table.
                table.LoadXML_UK();
                Assert.Equal(0x04, table.Transfrom(0x41));
            }
            finally
            {
                foreach (string item in made)
                {
                    if (File.Exists(item))
                        File.Delete(item);
                    else if (Directory.Exists(item))
                        Directory.Delete(item);
                }
            }
        }
    }
}
