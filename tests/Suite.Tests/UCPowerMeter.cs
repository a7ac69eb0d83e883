using CS_CommonAPI;
using UC_Power_Meter;
using Xunit;

namespace Suite.Tests
{
    // The pages are WPF and the profile reader's paths need the Windows folder; what runs here is
    // the record format the meter writes to Profile.cfg and the page reads back.
    public class UCPowerMeter_Tests
    {
        [Fact]
        public void Reads_the_yearly_records_and_their_day_chart_from_the_profile_text()
        {
            string json = "[{\"Time_Year\":2024,\"Time_Daily\":120,\"Time_Total\":7200,\"Wattage_Total\":360000,\"Pre_Wattage_Total\":0," +
                "\"DateChart\":[{\"DateTime\":\"03-07\",\"Tick\":638453952000000000,\"Seconds\":3600,\"Power\":180000}]}]";

            StructData_Power[] records = EX_JSON.JSONDeSerializer<StructData_Power[]>(json);

            StructData_Power record = Assert.Single(records);
            Assert.Equal(2024, record._Time_Year);
            Assert.Equal(360000, record._Wattage_Total);
            StructData_Power.StructData_YearPower day = Assert.Single(record._DateChart);
            Assert.Equal("03-07", day._DateTime);
            Assert.Equal(3600, day._Seconds);
            Assert.Equal(180000, day._Power);
        }
    }
}
