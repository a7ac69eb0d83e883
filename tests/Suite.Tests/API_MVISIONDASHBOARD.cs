using System;
using System.Collections.Generic;
using System.Linq;
using CS_CommonAPI;
using PelravelHid;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The M-VISION DASHBOARD page's back end (API_M-VISION DASHBOARD), the same code as the DYNAMIC
    // DASHBOARD's: what differs is where the page reads, the lighting component's key.
    public class API_MVISIONDASHBOARD_Tests : SdkBackendTests
    {
        private static readonly Func<IEnumerable<string>> SetupApiPaths = HID_Basic.ListDevicePaths;
        private const string LCD = @"Component\Mystic Light\LCD";

        public API_MVISIONDASHBOARD_Tests() : base("M-VISION DASHBOARD", false)
        {
        }

        public override void Dispose()
        {
            HID_Basic.ListDevicePaths = SetupApiPaths;
            CentralServer.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin.Release();
            base.Dispose();
        }

        [Fact]
        public void Screen_and_board_are_written_where_the_device_watcher_reads_them_and_so_are_the_settings()
        {
            HID_Basic.ListDevicePaths = () => new[]
            {
                @"\\?\hid#vid_1462&pid_4483&mi_00#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                @"\\?\hid#vid_1462&pid_7d26#7&2&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
            };
            CentralServer.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin.Transfer_Command(PELRAVEL.CentralServer.C_Features.CMD_USB_DeviceChange);
            Assert.Equal(1, C_Registry.GetKeyIntValue(LCD, "4483Connected"));
            Assert.Equal("1", C_Registry.GetKeyValue(LCD, "4483Ready"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(LCD, "7D26Connected"));
            Assert.NotEqual(1, C_Registry.GetKeyIntValue(LCD, "4483Controllable"));

            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 0x02, 0x01 }, "LCD;LCD_MuteSwitch;True")));
            Assert.Equal("True", C_Registry.GetKeyValue(LCD, "LCD_MuteSwitch"));
            // The screen is there, but its protocol is not known: the mute is refused.
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0C }, "True")));
        }
    }
}
