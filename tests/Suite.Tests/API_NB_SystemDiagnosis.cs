using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using API_System_Diagnosis;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The notebook System Diagnosis back end (API_NB_System Diagnosis.dll), loaded by the central
    /// server with the registry Type 1 and sent 006's text requests through its router; then the
    /// drive lists in the form 006's page splits them.
    /// </summary>
    public class API_NB_SystemDiagnosis_Tests : SdkBackendTests
    {
        public API_NB_SystemDiagnosis_Tests() : base("System Diagnosis", true)
        {
        }

        [Fact]
        public void A_battery_mode_is_refused_where_nothing_reaches_the_controller_and_the_test_reads_nothing()
        {
            Assert.Equal(1, Initialized);
            // The controller's byte is named nowhere: the battery page shows the write failed, and
            // the battery test gets no value to read.
            Assert.Equal("False", Send("WriteECtoBatteryMode;1"));
            Assert.Empty(Send(Encoding.UTF8.GetBytes("ReadECBatteryMemory")));
        }

        [Fact]
        public void Without_storage_management_or_the_calibration_program_the_page_gets_no_drives_and_false()
        {
            Assert.Equal("False", Send("SSD_InitDLL"));
            Assert.Equal("0", Send("SSD_GetDiskCount"));
            Assert.Equal("", Send("SSD_GetModel"));
            Assert.Equal("", Send("SSD_GetDirectStorageStatus"));
            Assert.Equal("False", Send("CallBatteryCalibration"));
            Assert.Empty(Send("Unknown"));
        }

        [Fact]
        public void The_drive_lists_carry_the_prefix_the_page_splits_off_and_direct_storage_pairs_per_drive()
        {
            var drives = new List<C_SSD>
            {
                new C_SSD { Kind = "SSD", Model = "Fast, Drive", BusType = 17, LifeCycle = 97, TotalMB = 476940, FreeMB = 238470.46, Letters = { "C:", "D:" } },
                new C_SSD { Kind = "HDD", Model = "Big", BusType = 11 }
            };
            string models = C_SSD.List(drives, x => x.Model);
            Assert.Equal("SSD_Fast  Drive,HDD_Big", models);
            // The page takes the prefix up to '_' and strips it from every list.
            Assert.Equal(new[] { "SSD", "HDD" }, models.Split(',').Select(x => x.Substring(0, x.IndexOf('_'))));
            Assert.Equal("SSD_C:D:,HDD_", C_SSD.List(drives, x => string.Concat(x.Letters)));

            // The page reads drive i's flag at index 2i+1.
            string[] status = C_NB_Feedback.DirectStorageStatus(drives, 22631).Split(',');
            Assert.Equal(new[] { "true", "false" }, new[] { status[1], status[3] });
            Assert.Equal("false", C_NB_Feedback.DirectStorageStatus(drives, 17763).Split(',')[1]);
        }
    }
}
