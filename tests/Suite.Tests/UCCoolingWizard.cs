using System;
using System.IO;
using Xunit;
using EX_Log = UC_Cooling_Wizard.EX_Log;

namespace Suite.Tests
{
    // PluginClass, DataCenter and the page need WPF, which Mono lacks; they are read through. What
    // runs here is the page's log.
    public class UCCoolingWizard_Tests
    {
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
