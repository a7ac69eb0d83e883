extern alias API_Engine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CS_CommonAPI;
using Xunit;
using API_System_Diagnosis;
using Engine = API_Engine::API_Engine;
using ServerData = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    /// <summary>
    /// The desktop System Diagnosis back end (API_System Diagnosis.dll), loaded by the central
    /// server and sent 043's two-byte codes through its router.
    /// </summary>
    public class API_SystemDiagnosis_Tests : SdkBackendTests
    {
        private const string Reg = @"Component\System Diagnosis";
        private readonly string Root = Path.Combine(Path.GetTempPath(), "SuiteTests_SD_" + Guid.NewGuid().ToString("N")) + "/";

        public API_SystemDiagnosis_Tests() : base("System Diagnosis", false)
        {
            ServerData.PlatformInfo.Path_Root = Root;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
        }

        private static string Code(byte Code, string Text = "")
        {
            return Encoding.UTF8.GetString(Send(Command(new byte[] { 0x00, Code }, Text)));
        }

        [Fact]
        public void The_start_up_scan_and_the_pages_init_raise_the_flags_it_waits_for()
        {
            Assert.Equal(1, Initialized);
            Assert.True(Wait(() => C_Registry.GetKeyIntValue(Reg, "init") == 2));

            Assert.Equal("True", Code(0x02));
            Assert.Equal(0, C_Registry.GetKeyIntValue(Reg, "InitDone"));
            Assert.Equal("", Code(0x03));
            Assert.Equal("True", Code(0x01));
            Assert.True(Wait(() => C_Registry.GetKeyIntValue(Reg, "InitDone") == 1));
            // Mono has no storage management WMI, so no disk is found.
            Assert.Equal("0", Code(0x05));
            Assert.StartsWith("DiskCount=0;Model=;IsSSD=;", Code(0x03));
        }

        [Fact]
        public void Without_the_image_engine_backup_and_restore_log_where_the_page_watches_and_the_page_ends_an_engine_by_its_ID()
        {
            // The page watches <root>System Diagnosis\ActiphyBackup\*.txt, and ends the process whose ID the reply gives.
            string watched = Root + "System Diagnosis/ActiphyBackup/";
            Assert.Equal("", Code(0x12, "0;D:\\Backup\\;disk0.aiv;Fast;High;secret"));
            Assert.True(File.Exists(watched + "Backup.txt"));
            Assert.Equal("", Code(0x13, "D:\\Backup\\disk0_d00.aiv;0"));
            Assert.True(File.Exists(watched + "Restore.txt"));

            using (Process engine = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                Assert.Equal("True", Code(0x16, engine.Id.ToString(CultureInfo.InvariantCulture)));
                Assert.True(engine.WaitForExit(5000));
            }
            Assert.Equal("False", Code(0x16, ""));
        }

        [Fact]
        public void The_supported_model_list_comes_from_the_components_package_data()
        {
            Assert.Equal("", Code(0x18));
            ServerData.PlatformInfo.PackageData.DefinePackage.Add(new PackageDetailV1
            {
                Component = "System Diagnosis",
                Support = new SupportContent { DeviceType = new[] { "SSD" }, DeviceID = new[] { new[] { "S280", "M480" } } }
            });
            var list = EX_JSON.JSONDeSerializer<List<UC_Dynamic.C_List_Struct>>(Code(0x18));
            Assert.Equal("SSD", list.Single().Type);
            Assert.Equal(new[] { "S280", "M480" }, list.Single().DeviceID);
        }

        [Fact]
        public void Each_disk_list_carries_the_kind_prefix_the_page_strips()
        {
            // The disks a scan leaves (Mono has no storage management to find them).
            var disks = new List<C_Disk>
            {
                new C_Disk { Kind = "SSD", Model = "Fast, Drive", Temperature = "41", LifeCycle = 97, TotalMB = 476940, FreeMB = 238470, BusType = 17, Letters = { "C:", "D:" } },
                new C_Disk { Kind = "HDD", Model = "Big", TotalMB = 1000, FreeMB = 250, BusType = 11 },
                new C_Disk { Kind = "RAD", Model = "Volume", TotalMB = 2000, FreeMB = 1000, BusType = 8 }
            };
            typeof(C_Disk).Assembly.GetType("API_System_Diagnosis.DataCenter").GetField("Disks", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, disks);
            Dictionary<string, string[]> lists = Code(0x03).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .ToDictionary(x => x.Split('=')[0], x => x.Split('=')[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

            Assert.Equal("3", lists["DiskCount"].Single());
            Assert.Equal(new[] { "SSD_Fast  Drive", "HDD_Big", "RAD_Volume" }, lists["Model"]);
            // 043 reads the SSD flag as the fifth character; it shows a RAID volume (a kind
            // beginning with "R") only when that flag is 1.
            Assert.Equal(new[] { "1", "0", "1" }, lists["IsSSD"].Select(x => x.Substring(4, 1)));
            Assert.Equal(new[] { "SSD_97", "HDD_100", "RAD_100" }, lists["LifeCycle"]);
            Assert.Equal(new[] { "SSD_50", "HDD_75", "RAD_50" }, lists["SizeUsage"]);
            Assert.Equal(new[] { "SSD_238470", "HDD_750", "RAD_1000" }, lists["UseSize"]);
            Assert.Equal(new[] { "SSD_NVMe", "HDD_SATA", "RAD_RAID" }, lists["TransferMode"]);
            Assert.Equal("SSD_C:D:,HDD_,RAD_,", Code(0x09));

            Assert.Equal("True", Code(0x02));
            Assert.Equal("0", Code(0x05));
        }

        [Fact]
        public void The_load_reply_gives_the_disk_counters_load_capped_at_100()
        {
            // The disk time counter that the page's load gauge reads (Mono has none: made here, for
            // this process only).
            if (!PerformanceCounterCategory.Exists("PhysicalDisk"))
            {
                var counters = new CounterCreationDataCollection { new CounterCreationData("% Disk Time", "", PerformanceCounterType.NumberOfItems32) };
                PerformanceCounterCategory.Create("PhysicalDisk", "", PerformanceCounterCategoryType.MultiInstance, counters);
            }
            var disk = new PerformanceCounter("PhysicalDisk", "% Disk Time", "_Total", false) { RawValue = 37 };
            try
            {
                Assert.Equal("True", Code(0x06));
                Assert.Equal(2, C_Registry.GetKeyIntValue(Reg, "Performance_init"));
                // The page splits the reply at '|' and strips each part's name.
                Assert.StartsWith("Disk Usage:37|RAM Usage:", Code(0x07));
                disk.RawValue = 250;
                Assert.StartsWith("Disk Usage:100|RAM Usage:", Code(0x07));
            }
            finally
            {
                disk.RawValue = 0;
                disk.Dispose();
            }
        }

        [Fact]
        public void Free_up_memory_is_answered_by_the_engine_through_the_kernel_route()
        {
            // Without the engine (016) nothing answers; loaded beside the back end, as the loader records it,
            // it answers the megabytes it freed (the machine's figure: only its being a number is asserted).
            Assert.Equal("", Code(0x22));
            ServerData.DynamicLoading.List_IPlugin_SDK.Add(new PELRAVEL.CentralServer.Struct_IPlugin_SDK { ComponentName = "Engine", ID = 1001, _IPlugin = new Engine.PluginClass(), Initialized = 1 });
            ServerData.IPlugin_Engine_Index = ServerData.DynamicLoading.List_IPlugin_SDK.Count - 1;
            Assert.True(double.TryParse(Code(0x22), NumberStyles.Float, CultureInfo.InvariantCulture, out double _));
        }
    }
}
