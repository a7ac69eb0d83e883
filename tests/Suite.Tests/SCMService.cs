using System;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    using SCM_Service.Controls;
    using SCM_Service.Controls.PerfMon;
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
        public void Usage_sample_lists_the_running_processes()
        {
            PerformanceMonitor monitor = new PerformanceMonitor();
            monitor.UpdateAll();

            string self = Process.GetCurrentProcess().ProcessName;
            Usage usage = monitor.GetProcessUsage().First(u => u.ProcessName == self);
            Assert.True(usage.Memory_Usage > 0);
            Assert.InRange(monitor.CpuUsage, 0, 100);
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
        public void Smart_block_gives_named_counters_checked_against_thresholds()
        {
            byte[] data = new byte[512];
            byte[] thresholds = new byte[512];
            // Entry 0 at offset 2: power cycle count, current 100, worst 99, raw 1234.
            data[2] = 0x0C; data[5] = 100; data[6] = 99;
            BitConverter.GetBytes(1234).CopyTo(data, 7);
            thresholds[2] = 0x0C; thresholds[3] = 20;
            // Entry 1 at offset 14: load/unload count below its threshold.
            data[14] = 0xC1; data[17] = 5; data[18] = 5;
            thresholds[14] = 0xC1; thresholds[15] = 10;

            var attributes = HDSmart.ParseAttributes(data, thresholds);

            Assert.Equal(2, attributes.Count);
            Assert.Equal("Power cycle count", attributes[0x0C].Attribute);
            Assert.Equal(1234, attributes[0x0C].Data);
            Assert.True(attributes[0x0C].IsOK && attributes[0x0C].HasData);
            Assert.Equal("Load/Unload cycle count", attributes[0xC1].Attribute);
            Assert.False(attributes[0xC1].IsOK);
        }
    }
}
