using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    using SCM_Service.function;
    using SCM_Service.Libraries;

    public class SCMService_Tests
    {
        [Fact]
        public void Battery_log_appends_rows_under_one_header()
        {
            string folder = Path.Combine(Path.GetTempPath(), "q018_battery_" + Guid.NewGuid().ToString("N"));
            cfunction.AIBatteryFolder = folder;
            try
            {
                Assert.True(cfunction.InsertBatteryInfoToCSVFile("2024/01/02 03:04:05", "50000", "45000", "AC", "85"));
                Assert.True(cfunction.InsertBatteryInfoToCSVFile("2024/01/02 03:14:05", "50000", "45000", "DC", "84"));

                string[] lines = File.ReadAllLines(Path.Combine(folder, "BatteryInfo.csv"));
                Assert.Equal(3, lines.Length);
                Assert.StartsWith("Time,", lines[0]);
                Assert.Equal("2024/01/02 03:14:05,50000,45000,DC,84", lines[2]);
            }
            finally
            {
                cfunction.AIBatteryFolder = null;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Installed_programs_come_from_the_uninstall_keys()
        {
            string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\q018-test-app";
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (RegistryKey entry = baseKey.CreateSubKey(key))
                {
                    entry.SetValue("DisplayName", "Q018 Test App");
                    entry.SetValue("DisplayVersion", "1.2.3");
                }
                try
                {
                    Driver app = Driver.GetInstalledApplicationList().First(d => d.GUID == "q018-test-app");
                    Assert.Equal("Q018 Test App", app.DisplayName);
                    Assert.Equal("1.2.3", app.DisplayVersion);
                }
                finally
                {
                    baseKey.DeleteSubKeyTree(key);
                }
            }
        }

        [Fact]
        public void Stop_before_the_battery_timer_exists_does_not_throw()
        {
            // The service manager's stop, on a service whose start failed before its timers were made.
            Type service = typeof(SCM_Service.AlroVio);
            service.GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(service), null);
        }
    }
}
