extern alias UC_Gaming_Gear;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using FileReadManager = UC_Gaming_Gear::UC_Gaming_Gear.FileReadManager;
using PadProfile = UC_Gaming_Gear::TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels.ProfileInfo;
using GM50 = UC_Gaming_Gear::RalleRix.Class_Mouse_GM50;
using ScanCodeToHID = UC_Gaming_Gear::RalleRix.ScanCodeToHID;

namespace Suite.Tests
{
    // The gaming-gear plug-in (077): the pads' profiles, the keyboard pages' profile files and its key
    // table. Its pages need WPF, which Mono lacks, so the rules are taken from the classes
    // beneath them.
    public class UCGamingGear_Tests
    {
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
        public void A_pad_profile_names_the_basic_keys_of_its_triggers_and_function_keys()
        {
            PadProfile profile = new PadProfile(new byte[PadProfile.GetProfilePacketLength()]);
            Assert.Equal("L2", profile["L2"].KeyName);
            Assert.Equal("R2", profile["R2"].KeyName);
            Assert.Equal("M1", profile["M1"].KeyName);
            Assert.Equal("M2", profile["M2"].KeyName);
        }

        [Fact]
        public void A_GM50_sensor_write_flags_only_the_current_DPI_stage()
        {
            // The sensor read leaves the DPI values in the same buffer (the third at index 9, the
            // second stage's flag slot). No mouse is attached, so nothing is sent or read back.
            GM50 mouse = new GM50();
            mouse.Sensor_Data[9] = 0x1F;
            mouse.DPILevel = 0;
            mouse.Set_Sensor_Data();
            Assert.Equal(1, mouse.Sensor_Data[7]);
            Assert.Equal(0, mouse.Sensor_Data[9]);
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
