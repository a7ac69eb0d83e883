using System;
using System.IO;
using UC_Burn_Recovery;
using Xunit;

namespace Suite.Tests
{
    // PluginClass (IPlugin_UI hands in a WPF Grid) and the recovery page, its warnings and result
    // views are WPF, which Mono lacks; the USB list comes from WMI and the recovery work from the
    // SDK plug-in 056 (its tests). They are read through. What runs here is the page's log.
    public class UCBurnRecovery_Tests
    {
        [Fact]
        public void Log_lines_carry_time_caller_and_text()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var log = new LogWriter();
                log.WriteLine("PELRAVEL Recovery button click.", path);
                string line = Assert.Single(File.ReadAllLines(path));
                Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} \[UC_NB_Burn Recovery[^\]]*\] : PELRAVEL Recovery button click\.$", line);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
