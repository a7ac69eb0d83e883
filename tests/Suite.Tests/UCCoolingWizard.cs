using System;
using System.IO;
using CS_CommonAPI;
using UC_Cooling_Wizard;
using Xunit;
using EX_Log = UC_Cooling_Wizard.EX_Log;

namespace Suite.Tests
{
    // PluginClass, DataCenter and the page need WPF, which Mono lacks; they are read through. What
    // runs here is the profile settings file (Settings.dat) and the page's log.
    public class UCCoolingWizard_Tests
    {
        [Fact]
        public void Settings_file_keeps_the_profile_index_names_and_rename_flags_under_their_keys()
        {
            string json = "{\"CurProfile\":2,\"ProfileNames\":[\"Silent\",\"Profile 2\",\"Game\",\"Profile 4\",\"Profile 5\"],\"ProfileChanges\":[1,0,1,0,0]}";

            var settings = EX_JSON.JSONDeSerializer<Class_CoolingWizard_Settings>(json);

            Assert.Equal(2, settings.iCurProfile);
            Assert.Equal("Game", settings.ArrProfileName[2]);
            Assert.Equal(new[] { 1, 0, 1, 0, 0 }, settings.ArrProfileChange);
            Assert.Equal(json, EX_JSON.JSONSerializer(settings));
        }

        [Fact]
        public void Log_writes_dated_lines_and_starts_a_file_over_5_MB_afresh()
        {
            string root = Path.Combine(Path.GetTempPath(), "p_cw_log_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                EX_Log.Init(root, "Cooling Wizard", "Cooling Wizard");
                string file = string.Format("{0}Cooling Wizard\\Cooling Wizard_{1}.txt", root, DateTime.Now.ToString("yyyy_MM_dd"));

                EX_Log.Print("first");
                Assert.EndsWith("      first", File.ReadAllLines(file)[0]);

                File.AppendAllText(file, new string('x', 5 * 1024 * 1024));
                EX_Log.Print("second");
                string[] lines = File.ReadAllLines(file);
                Assert.Single(lines);
                Assert.EndsWith("      second", lines[0]);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
