extern alias UC_DYNAMIC_DASHBOARD;

using CS_CommonAPI;
using DataCenter = UC_DYNAMIC_DASHBOARD::UC_DYNAMIC_DASHBOARD.DataCenter;
using Xunit;

namespace Suite.Tests
{
    // 036_UCDYNAMICDASHBOARD, the "DYNAMIC DASHBOARD" UI plug-in (UC_DYNAMIC DASHBOARD.dll). Its entry,
    // window, LCD panel, and also its DataCenter and MainData (static fields of WPF types, which Mono
    // cannot load) are read through; its registry watchers are WMI. What runs here is the online
    // content list the window installs from.
    public class UCDYNAMICDASHBOARD_Tests
    {
        [Fact]
        public void The_online_content_list_reads_into_the_install_list_types()
        {
            // list_4490_1p0.dat as MainWIndow.Sync4490Package reads it before comparing with the
            // backup list by FileName and VerifyDate.
            var list = EX_JSON.JSONDeSerializer<DataCenter.OnlinePackage_4490>(
                "{\"List_4490\":[{\"FileName\":\"Clock\",\"VerifyDate\":\"20240101\",\"DownloadPath\":\"https://example.invalid/Clock.zip\",\"InstallPath\":\"PELRAVEL Center\\\\DYNAMIC DASHBOARD\"}]}");

            var item = Assert.Single(list.List_4490);
            Assert.Equal("Clock", item.FileName);
            Assert.Equal("20240101", item.VerifyDate);
            Assert.Equal("https://example.invalid/Clock.zip", item.DownloadPath);
            Assert.Equal(@"PELRAVEL Center\DYNAMIC DASHBOARD", item.InstallPath);
        }
    }
}
