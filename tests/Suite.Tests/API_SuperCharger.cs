using System.Text;
using CS_CommonAPI;
using UC_Super_Charger;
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
        public void Switch_is_kept_for_the_page_and_without_a_controller_neither_card_shows()
        {
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Super Charger", "ChargerSupport"));

            Assert.Equal(new byte[] { 2 }, Send(new byte[] { 0x01 }));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Super Charger", "SwitchMode"));
            Send(new byte[] { 0x02 });
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Super Charger", "SwitchMode"));
        }

        [Fact]
        public void Output_reply_is_what_the_plus_page_reads()
        {
            Class_SCP_Value value = EX_JSON.JSONDeSerializer<Class_SCP_Value>(Encoding.UTF8.GetString(Send(new byte[] { 0x01, 0x01 })));
            Assert.Equal(0, value.Power);
            Assert.Empty(Send(new byte[] { 0x03 }));
        }
    }
}
