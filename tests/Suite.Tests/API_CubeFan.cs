using System.Linq;
using CS_CommonAPI;
using PelravelHid;
using Xunit;
using ServerData = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    /// <summary>
    /// The Cube Fan back end (API_Cube Fan.dll), loaded by the central server and sent 078's
    /// two-byte commands through its router. The hub is looked for among HID interface paths handed
    /// to HID_Basic (Mono has no SetupAPI).
    /// </summary>
    public class API_CubeFan_Tests : SdkBackendTests
    {
        private const string Hub = @"\\?\hid#vid_0db0&pid_1f1e#6&2&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        public API_CubeFan_Tests() : base("Cube Fan", false)
        {
            ServerData.PlatformInfo.CurUser = "tester";
        }

        private static byte[] Fan(byte Code, string Text = "")
        {
            return Command(new byte[] { 0x01, Code }, Text);
        }

        private static int IsConnected => C_Registry.GetKeyIntValue(@"Component\Cube Fan", "IsConnected");

        [Fact]
        public void The_connected_query_answers_the_byte_the_page_reads_and_keeps_it_where_the_page_watches()
        {
            Assert.Equal(1, Initialized);
            // The page's MainEntry reads _result[0]: one byte, 0 while no hub is plugged in.
            Assert.Equal(0, IsConnected);
            Assert.Equal(new byte[] { 0x00 }, Send(new byte[] { 0x00, 0x01 }));

            HID_Basic.ListDevicePaths = () => new[] { Hub };
            Assert.Equal(new byte[] { 0x01 }, Send(new byte[] { 0x00, 0x01 }));
            Assert.Equal(1, IsConnected);

            // Unplugged: the central server's USB change notice updates the value the page's watcher waits on.
            HID_Basic.ListDevicePaths = () => new string[0];
            ServerData.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin.Transfer_Command(PELRAVEL.CentralServer.C_Features.CMD_USB_DeviceChange);
            Assert.Equal(0, IsConnected);
        }

        [Fact]
        public void Profiles_and_the_fan_count_land_where_the_pages_read_them()
        {
            string json = "{\"Device\":[{\"Device\":1,\"Profile\":0,\"Content\":[]}]}";
            Assert.Equal(new byte[] { 0x01 }, Send(Fan(0x04, json)));
            Assert.Equal(json, C_Registry.GetKeyValue(@"Component\Cube Fan\Data", "tester"));

            Assert.Equal(new byte[] { 0x01 }, Send(Fan(0x07, "12")));
            Assert.Equal("12", C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "CubeFanCount"));
            Assert.Equal(new byte[] { 0x00 }, Send(Fan(0x07, "twelve")));
        }
    }
}
