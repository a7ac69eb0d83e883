using CS_CommonAPI;
using UC_Super_Charger;
using Xunit;

namespace Suite.Tests
{
    // 051_UCSuperCharger, the "Super Charger" UI plug-in (UC_Super Charger.dll). Its page, entry and
    // DataCenter are WPF and read through; this is the reading of the "+" build's charging values.
    public class UCSuperCharger_Tests
    {
        [Fact]
        public void Charging_value_reply_gives_the_power_the_page_shows()
        {
            // As MainWindow.SCP_ValueDetection_Init reads the back end's reply to CMD_SuperChargerPlus_GetValue:
            // a power above zero shows the values, an unreadable reply keeps the previous ones.
            Class_SCP_Value value = EX_JSON.JSONDeSerializer<Class_SCP_Value>("{\"Voltage\":20,\"Current\":3.25}");
            Assert.Equal(65, value.Power);
            Assert.Equal(0, EX_JSON.JSONDeSerializer<Class_SCP_Value>("{\"Voltage\":5}").Power);
            Assert.Null(EX_JSON.JSONDeSerializer<Class_SCP_Value>("not json"));
        }
    }
}
