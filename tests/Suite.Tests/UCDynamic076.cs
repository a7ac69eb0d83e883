extern alias UC_NB_Monitor;
using System.Collections.Generic;
using CS_CommonAPI;
using Xunit;
using Page = UC_NB_Monitor::UC_Dynamic;
using Sdk = API_Monitor;

namespace Suite.Tests
{
    // PluginClass (it creates the P1 key control), DataCenter and the pages need WPF, which Mono lacks;
    // they are read through. What runs here is the monitor page's reading of the samples the SDK
    // Monitor plug-in 001 answers to "GetFirstData" and "UpdateAll", in the page's own data classes.
    public class UCDynamic076_Tests
    {
        [Fact]
        public void Page_reads_the_support_data_and_samples_of_the_SDK_Monitor()
        {
            var support = EX_JSON.JSONDeSerializer<Page.SupportDetailData>(EX_JSON.JSONSerializer(new Sdk.SupportDetailData { IsSupportGPU = 1, FanCount = 3 }));
            Assert.Equal(1, support.IsSupportGPU);
            Assert.Equal(3, support.FanCount);

            var sent = new Sdk.Define_MonitoringData
            {
                CpuUsage = 37, GpuUsage = 12, MemoryUsage = 64, CpuTemperature_int = 55, CPU_Name = "Test CPU", TotalMemoryInMB = 16384,
                CpuFanSpeed = "2400", UserDiskInfoList = new List<Sdk.Disk_Info> { new Sdk.Disk_Info { Disk_Name = "C:", Available = 120.5, DiskSize = 476.9, IsSSD = true } }
            };
            var sample = EX_JSON.JSONDeSerializer<Page.Define_MonitoringData>(EX_JSON.JSONSerializer(sent));
            Assert.Equal(37, sample.CpuUsage);
            Assert.Equal(64, sample.MemoryUsage);
            Assert.Equal(55, sample.CpuTemperature_int);
            Assert.Equal("Test CPU", sample.CPU_Name);
            Assert.Equal(16384, sample.TotalMemoryInMB);
            Assert.Equal("2400", sample.CpuFanSpeed);
            Page.Disk_Info disk = Assert.Single(sample.UserDiskInfoList);
            Assert.Equal("C:", disk.Disk_Name);
            Assert.Equal(120.5, disk.Available);
            Assert.True(disk.IsSSD);
        }
    }
}
