using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // The speed-up page's back end (API_Speed Up), loaded and reached through the central server.
    // The power plan API is Windows': under Mono nothing is applied, so the replies say "not
    // applied" (2) while the switches are kept as the page (097) reads them.
    public class API_SpeedUp_Tests : SdkBackendTests
    {
        public API_SpeedUp_Tests() : base("Speed Up", false)
        {
        }

        [Fact]
        public void Switches_are_kept_as_the_page_reads_them_and_the_start_marks_the_plugin_running()
        {
            Assert.Equal("open", C_Registry.GetKeyValue(@"Component\Speed Up", "RunState"));

            Assert.Equal(new byte[] { 2 }, Send(new byte[] { 0, 2 }));
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Speed Up", "USB_Boost"));
            Send(new byte[] { 0, 1 });
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Speed Up", "USB_Boost"));

            Send(new byte[] { 2, 2 });
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Speed Up", "Storage_Boost"));
            Send(new byte[] { 2, 1 });
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Speed Up", "Storage_Boost"));
        }
    }
}
