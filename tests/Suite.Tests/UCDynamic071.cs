extern alias UC_Support;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Xunit;
using Page = UC_Support::UC_Support;

namespace Suite.Tests
{
    // 071 (UC_Support, the Live Update and System Info pages) keeps its state in DataCenter, which
    // holds WPF pages, so the pages are read through. What runs here: the update list the Support
    // plug-in (065) answers CMD_LU_Data_Get with, read into the page's own Define_Package as
    // C_Common.T_ParseData reads it.
    public class UCDynamic071_Tests
    {
        [Fact]
        public void The_support_plugins_update_list_reads_into_the_page_with_versions_and_install_state()
        {
            var sent = new List<API_Support.Define_Package>
            {
                new API_Support.Define_Package { Component = "VGA Driver", DisplayStr = "Graphics driver", TypeID = 3, TypeName = "Driver",
                    Level = 1, File = "vga.exe", CRC = "AB12", Parameter = "-s", WebPath = "drv/", HardwareId = "PCI\\VEN_10DE",
                    InstallReboot = 1, Size = 1572864, Description = "line[br]next", OnlineVer = "31.0.15.5222", LocalVer = "31.0.15.3000" },
                new API_Support.Define_Package { Component = "Live Update", TypeID = 1, OnlineVer = "6.2.0.1", LocalVer = "" }
            };
            byte[] reply = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(sent));

            List<Page.Define_Package> read = EX_JSON.JSONDeSerializer<List<Page.Define_Package>>(Encoding.UTF8.GetString(reply));

            Page.Define_Package driver = read[0];
            Assert.Equal(new object[] { "VGA Driver", 3, "Driver", 1, "vga.exe", "-s", "drv/", "PCI\\VEN_10DE", 1, 1572864L, "line[br]next" },
                new object[] { driver.Component, driver.TypeID, driver.TypeName, driver.Level, driver.File, driver.Parameter, driver.WebPath,
                    driver.HardwareId, driver.InstallReboot, driver.Size, driver.Description });
            Assert.Equal(new[] { 31, 0, 15, 5222 }, driver.Array_OnlineVer);
            Assert.Equal(new[] { 31, 0, 15, 3000 }, driver.Array_LocalVer);
            Assert.Equal(UC_Support::UC_Dynamic.Enum_UpdateStatus.None, driver.UpdateStatus);
            // Nothing installed yet: offered for install.
            Assert.Equal(UC_Support::UC_Dynamic.Enum_UpdateStatus.CanInstall, read[1].UpdateStatus);
            Assert.Equal(new int[4], read[1].Array_LocalVer);
        }
    }
}
