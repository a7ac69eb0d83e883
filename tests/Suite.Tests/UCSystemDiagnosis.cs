using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using UC_System_Diagnosis;
using Xunit;

namespace Suite.Tests
{
    // PluginClass (IPlugin_UI hands in a WPF Grid), the Battery Master page and the AI battery test
    // window are WPF, which Mono lacks; the SSD, embedded-controller and calibration requests go to
    // the component's SDK plug-in, which is not in the repo. They are read through. What runs here
    // is the fan check's register decoding and the monitoring data contract.
    public class UCSystemDiagnosis_Tests
    {
        [Fact]
        public void Fan_check_register_gives_support_and_each_fans_state()
        {
            // Bit 7 support, bit 6 second fan, bits 3..2 GPU fan (10: clean when convenient),
            // bits 1..0 CPU fan (11: clean urgently).
            byte[] register = { 0b1100_1011 };

            FanSmartTest.CheckFanSupportAndNumber(register);
            Assert.True(FanSmartTest.FanSupport);
            Assert.True(FanSmartTest.FanNumber);
            Assert.Equal("Recommended", FanSmartTest.GetGpuFanStatus(register).Item2);
            Assert.Equal("11", FanSmartTest.GetCpuFanStatus(register).Item2);
            Assert.Equal("Healthy", FanSmartTest.GetGpuFanStatus(new byte[] { 0b0000_0100 }).Item2);
            Assert.Equal("", FanSmartTest.GetGpuFanStatus(new byte[] { 0 }).Item2);
        }

        [Fact]
        public void Monitoring_data_reads_its_samples_and_disks()
        {
            string json = "{\"Define_MonitoringData\":[{\"CpuUsage\":35,\"MemoryUsage\":61,\"CPU_Name\":\"CPU\","
                + "\"UserDiskInfoList\":[{\"Disk_Name\":\"C:\",\"Available\":50.5,\"DiskSize\":200,\"Warn\":false}]}]}";

            Define_MonitoringDataList list;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                list = (Define_MonitoringDataList)new DataContractJsonSerializer(typeof(Define_MonitoringDataList)).ReadObject(stream);
            }

            Define_MonitoringData sample = Assert.Single(list.List_Define_MonitoringData);
            Assert.Equal(35, sample.CpuUsage);
            Assert.Equal(61, sample.MemoryUsage);
            // Members missing from the input keep their type defaults: the constructor does not run.
            Assert.Null(sample.PowerPlanName);
            var disk = Assert.Single(sample.UserDiskInfoList);
            Assert.Equal("C:", disk.Disk_Name);
            Assert.Equal(0.2525, disk.Available / disk.DiskSize, 4);
        }
    }
}
