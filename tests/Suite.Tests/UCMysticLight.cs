extern alias UC_Mystic_Light;

using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using PelravelHid;
using Xunit;
using Class_F24 = UC_Mystic_Light::UC_Mystic_Light.Class_F24;
using Class_INI = UC_Mystic_Light::UC_Mystic_Light.Class_INI;
using MBLed = UC_Mystic_Light::UC_Mystic_Light.PELRAVEL_7B10Led;

namespace Suite.Tests
{
    // The lighting plug-in (039): its profile files, its motherboard lighting tables and the effect
    // report its motherboard controller class builds and hands to the HID stand-in.
    public class UCMysticLight_Tests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void Profile_files_save_and_load_by_section_and_key()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ml039-" + Guid.NewGuid().ToString("N"), "Profile");
            try
            {
                // A bare name lands in the profile folder, which is created on the first write.
                Class_INI.Folder = folder;
                Class_INI profile = new Class_INI("Profile_2.cfg");
                Assert.Equal(Path.Combine(folder, "Profile_2.cfg"), profile.FilePath);
                Assert.Equal("9", profile.IniReadValue("MB_1", "StyleSelectIndex", "9"));

                profile.IniWriteValue("MB_1", "StyleSelectIndex", "3");
                profile.IniWriteValue("MB_1", "Speed", "2");
                profile.IniWriteValue("Mouse_0", "Color", "255,0,64");
                profile.IniWriteValue("MB_1", "StyleSelectIndex", "5");

                // Another object on the same file sees the values; names match without regard to case.
                Class_INI again = new Class_INI("Profile_2.cfg");
                Assert.Equal("5", again.IniReadValue("mb_1", "styleselectindex"));
                Assert.Equal("2", again.IniReadValue("MB_1", "Speed"));
                Assert.Equal("255,0,64", again.IniReadValue("Mouse_0", "Color"));
                Assert.Equal("", again.IniReadValue("Mouse_0", "Speed"));
                Assert.Equal(new[] { "MB_1", "Mouse_0" }, again.IniGetSections());
                Assert.Equal(new[] { "[MB_1]", "StyleSelectIndex=5", "Speed=2", "[Mouse_0]", "Color=255,0,64" },
                    File.ReadAllLines(Path.Combine(folder, "Profile_2.cfg")));
            }
            finally
            {
                // Unset, the folder is the page's own profile folder again (read only when used).
                Class_INI.Folder = null;
                if (Directory.Exists(Path.GetDirectoryName(folder)))
                    Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }

        [Fact]
        public void Ctrl_shift_1_to_3_pick_the_profile()
        {
            Assert.Equal(1, Class_F24.ProfileOfKey('1', true, true));
            Assert.Equal(3, Class_F24.ProfileOfKey('3', true, true));
            Assert.Equal(0, Class_F24.ProfileOfKey('4', true, true));
            Assert.Equal(0, Class_F24.ProfileOfKey('2', true, false));
            Assert.Equal(0, Class_F24.ProfileOfKey('2', false, true));
        }

        [Fact]
        public void Board_tables_list_as_many_areas_and_leds_as_they_declare()
        {
            // By name, as the controller class finds them (the plug-in's views need WPF, which Mono lacks,
            // so its whole type list can't be loaded here).
            Assembly plugin = typeof(Class_INI).Assembly;
            var boards = new[] { "NuvotonMCU_7B10", "NuvotonMCU_7C34" }.Select(n => plugin.GetType("DeviceData.MB." + n, true)).ToList();
            foreach (Type board in boards)
            {
                object data = Activator.CreateInstance(board, true);
                Assert.Equal("MB", Field(data, "type"));
                IList areas = (IList)Field(data, "List_LedAreaData");
                Assert.Equal((int)Field(data, "LedAreaCount"), areas.Count);
                foreach (object area in areas)
                {
                    IList leds = (IList)Field(area, "List_LedData");
                    Assert.Equal((int)Field(area, "LedCount"), leds.Count);
                    Assert.Equal(Enumerable.Range(0, leds.Count), leds.Cast<object>().Select(l => (int)Field(l, "Index")));
                }
            }
            object godlike = Activator.CreateInstance(boards.First(t => t.Name == "NuvotonMCU_7B10"), true);
            Assert.Equal(new[] { "JONBOARD", "JRAINBOW1", "JRAINBOW2", "JCORSAIR" },
                ((IList)Field(godlike, "List_LedAreaData")).Cast<object>().Select(a => (string)Field(a, "LedAreaName")));
        }

        [Fact]
        public void Board_effect_bytes_are_laid_out_per_area_and_sent_only_to_a_present_board()
        {
            var saved = HID_Basic.ListDevicePaths;
            try
            {
                // No board on the HID stand-in: the controller is absent and a send reports failure.
                HID_Basic.ListDevicePaths = () => new string[0];
                Assert.False(MBLed.IsDeviceConnect(0x7B10));
                HID_Basic.ListDevicePaths = () => new[] { @"\\?\hid#vid_1462&pid_7b10#6&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" };
                Assert.True(MBLed.IsDeviceConnect(0x7B10));
                // A PID outside the supported list is not looked for.
                HID_Basic.ListDevicePaths = () => new[] { @"\\?\hid#vid_1462&pid_1234#6&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" };
                Assert.False(MBLed.IsDeviceConnect(0x1234));

                MBLed board = new MBLed();
                byte area = (byte)MBLed.Enum_LEDArea.OnboardLED;
                board.Set_AllStatic(0x11, 0x22, 0x33);
                byte[] report = board.FeatureData;
                Assert.Equal(0x52, report[0]);
                Assert.Equal((byte)MBLed.Enum_LightingMode.NoAnimation, report[area]);
                Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, report.Skip(area + 1).Take(3));
                Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, report.Skip(area + 5).Take(3));
                // Brightness 10 in bits 2-6, speed 1 in bits 0-1, the combine-JRGB flag in bit 7.
                Assert.Equal(0x80 | (10 << 2) | 1, report[area + 4]);
                Assert.Equal(0, report[184]);

                // Out-of-range values are clamped; the style reads back from the same bytes.
                byte jrainbow = (byte)MBLed.Enum_LEDArea.JRAINBOW1;
                board.Set_StyleSetting(jrainbow, 0xFF, 7, 40, 1);
                byte mode = 9, speed = 9, brightness = 99, selection = 9;
                board.Get_StyleSetting(jrainbow, ref mode, ref speed, ref brightness, ref selection);
                Assert.Equal((byte)MBLed.Enum_LightingMode.Disable, mode);
                Assert.Equal((byte)MBLed.Enum_Speed.High, speed);
                Assert.Equal((byte)MBLed.Enum_Brightness.Level_100, brightness);
                Assert.Equal(1, selection);

                // Saving sets the last byte of the 185-byte report; with no open board nothing is sent.
                Assert.False(board.Set_SendLedSetting(true));
                Assert.Equal(1, report[184]);
            }
            finally
            {
                HID_Basic.ListDevicePaths = saved;
            }
        }

        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, Any).GetValue(target);
        }
    }
}
