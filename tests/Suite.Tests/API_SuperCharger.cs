using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // The Super Charger page's back end (API_Super Charger), loaded and reached through the
    // central server. Its charging controller is a stand-in that finds none.
    public class API_SuperCharger_Tests : SdkBackendTests
    {
        public API_SuperCharger_Tests() : base("Super Charger", false)
        {
        }

        [Fact]
        public void The_switch_is_kept_where_the_page_reads_it()
        {
            Send(new byte[] { 0x01 });
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Super Charger", "SwitchMode"));
            Send(new byte[] { 0x02 });
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Super Charger", "SwitchMode"));
        }
    }
}
