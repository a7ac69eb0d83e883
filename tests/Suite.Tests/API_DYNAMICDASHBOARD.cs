using System.Linq;
using CS_CommonAPI;
using PelravelHid;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The DYNAMIC DASHBOARD page's back end (API_DYNAMIC DASHBOARD), loaded and reached through the
    // central server. Its 4490 screen is found among the HID paths handed to HID_Basic; the screen's
    // protocol is not known, so its commands are refused.
    public class API_DYNAMICDASHBOARD_Tests : SdkBackendTests
    {
        private const string LCD = @"Component\DYNAMIC DASHBOARD\LCD";

        public API_DYNAMICDASHBOARD_Tests() : base("DYNAMIC DASHBOARD", false)
        {
        }

        public override void Dispose()
        {
            CentralServer.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin.Release();
            base.Dispose();
        }

        [Fact]
        public void Settings_are_kept_where_the_page_reads_them_and_screen_commands_release_the_mask()
        {
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 0x02, 0x01 }, "LCD;Banner Text;one;two")));
            Assert.Equal("one;two", C_Registry.GetKeyValue(LCD, "Banner Text"));
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 0x02, 0x01 }, ";CurrentLCDPage;3")));
            Assert.Equal(3, C_Registry.GetKeyIntValue(@"Component\DYNAMIC DASHBOARD", "CurrentLCDPage"));

            // A default image above 6 keeps the page masked until IsControlDone is 1, whatever the screen answers.
            Send(Command(new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x05 }, "7"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(LCD, "IsControlDone"));
            Assert.Empty(Send(new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x03 }));
        }

        [Fact]
        public void Screen_found_by_its_ids_is_written_as_connected_and_ready_where_the_page_watches()
        {
            IPlugin_SDK plugin = CentralServer.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin;
            HID_Basic.ListDevicePaths = () => new[] { @"\\?\hid#vid_1462&pid_4490#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" };
            plugin.Transfer_Command(PELRAVEL.CentralServer.C_Features.CMD_USB_DeviceChange);
            Assert.Equal(1, C_Registry.GetKeyIntValue(LCD, "4490Connected"));
            Assert.Equal("1", C_Registry.GetKeyValue(LCD, "4490Ready"));

            HID_Basic.ListDevicePaths = () => new[] { @"\\?\hid#vid_1462&pid_4491#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" };
            plugin.Transfer_Command(PELRAVEL.CentralServer.C_Features.CMD_USB_DeviceChange);
            Assert.Equal(0, C_Registry.GetKeyIntValue(LCD, "4490Connected"));
            Assert.Equal(0, C_Registry.GetKeyIntValue(LCD, "4490Ready"));
        }
    }
}
