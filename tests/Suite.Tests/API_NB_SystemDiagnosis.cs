using System.Collections.Generic;
using System.Reflection;
using API_System_Diagnosis;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The notebook System Diagnosis back end (API_NB_System Diagnosis.dll), loaded by the central
    /// server with the registry Type 1 and sent 006's text requests through its router. Mono has no
    /// storage management, so the drives a scan would find are handed to the back end as its scan
    /// leaves them.
    /// </summary>
    public class API_NB_SystemDiagnosis_Tests : SdkBackendTests
    {
        private const string WindowsVersion = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        public API_NB_SystemDiagnosis_Tests() : base("System Diagnosis", true)
        {
        }

        [Fact]
        public void The_drive_lists_carry_the_prefix_the_page_splits_off_and_direct_storage_pairs_per_drive()
        {
            Assert.Equal(1, Initialized);
            var drives = new List<C_SSD>
            {
                new C_SSD { Kind = "SSD", Model = "Fast, Drive", BusType = 17, LifeCycle = 97, TotalMB = 476940, FreeMB = 238470.46, Letters = { "C:", "D:" } },
                new C_SSD { Kind = "HDD", Model = "Big", BusType = 11 }
            };
            typeof(C_SSD).Assembly.GetType("API_System_Diagnosis.DataCenter").GetField("Drives", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, drives);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + WindowsVersion, "CurrentBuildNumber", "22631");
            try
            {
                Assert.Equal("True", Send("SSD_InitDLL"));
                Assert.Equal("2", Send("SSD_GetDiskCount"));
                // The page takes the prefix up to '_' and strips it from every list.
                Assert.Equal("SSD_Fast  Drive,HDD_Big", Send("SSD_GetModel"));
                Assert.Equal("SSD_238470.5,HDD_0", Send("SSD_GetFreeDiskSize"));
                Assert.Equal("SSD_C:D:,HDD_", Send("SSD_GetDriveMap"));
                // The page reads drive i's flag at index 2i+1: only the NVMe drive, on Windows 10 1909 or later.
                Assert.Equal("SSD_Fast  Drive,true,HDD_Big,false", Send("SSD_GetDirectStorageStatus"));

                Assert.Equal("True", Send("SSD_ReleaseDLL"));
                Assert.Equal("0", Send("SSD_GetDiskCount"));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WindowsVersion, true))
                    key.DeleteValue("CurrentBuildNumber", false);
            }
        }
    }
}
