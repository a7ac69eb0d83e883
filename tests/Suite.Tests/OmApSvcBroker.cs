using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using OmApSvcBroker.CS;
using OmApSvcBroker.PopWindow;
using Xunit;

namespace Suite.Tests
{
    // 082_OmApSvcBroker, the notebook event broker (OmApSvcBroker.exe). Its windows, WMI watchers, EC and
    // firmware calls need WPF and Windows and are read through; what runs here is the OSD theme that
    // follows the user's config file and the AI charger's two-week rule behind the battery-mode hook.
    public class OmApSvcBroker_Tests
    {
        [Fact]
        public void OSD_theme_follows_the_config_SkinID_and_calls_back_only_on_a_change()
        {
            string folder = Path.Combine(Path.GetTempPath(), "OmApSvcBroker_Tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string config = Path.Combine(folder, "user.config");
            var calls = new List<bool>();
            ConfigMonitor monitor = null;
            try
            {
                File.WriteAllText(config, "{\"Theme\":{\"SkinID\":\"1\"}}");
                monitor = new ConfigMonitor(config, isDark => { lock (calls) { calls.Add(isDark); } });
                Assert.Equal(new[] { true }, calls);

                // SkinID 2 is not dark: the theme turns light once, and the same value again is no change.
                File.WriteAllText(config, "{\"SkinID\": 2}");
                Assert.True(SpinWait.SpinUntil(() => { lock (calls) { return calls.Count == 2; } }, 10000));
                File.WriteAllText(config, "{\"SkinID\": 0, \"Other\": 1}");
                Thread.Sleep(1000);
                lock (calls)
                {
                    Assert.Equal(new[] { true, false }, calls);
                }
            }
            finally
            {
                monitor?.Dispose();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AI_charger_counts_as_long_on_from_fourteen_days_after_the_broker_first_saw_it()
        {
            const string subKey = @"SOFTWARE\OmApSvcBroker_Tests\Battery";
            try
            {
                Assert.False(Cfunction.AIChargerEnableOver2Weeks(subKey));
                Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture), Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + subKey, "AIChargerEnableDate", null));

                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + subKey, "AIChargerEnableDate", DateTime.Now.AddDays(-13).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
                Assert.False(Cfunction.AIChargerEnableOver2Weeks(subKey));
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + subKey, "AIChargerEnableDate", DateTime.Now.AddDays(-14).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
                Assert.True(Cfunction.AIChargerEnableOver2Weeks(subKey));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OmApSvcBroker_Tests", false);
            }
        }
    }
}
