extern alias UC_General_Settings;
using CS_CommonAPI;
using Xunit;
using DT_GeneralSettings_List = UC_General_Settings::UC_General_Settings.DT_GeneralSettings_List;

namespace Suite.Tests
{
    // 002 (UC_General Settings) shares its namespace and class names with 095 (UC_NB_General Settings):
    // reached through an alias. PluginClass, DataCenter (it holds the page), the page, the eye-care
    // window and the log (it reads DataCenter) need WPF, which Mono lacks; they are read through.
    // What runs here is the support list the page reads to show its PowerLink and Eye-Q tiles.
    public class UCGeneralSettings002_Tests
    {
        [Fact]
        public void Support_list_file_gives_the_models_of_each_tile()
        {
            string json = "{\"UpdateDate\":\"20240105\",\"PowerLink\":[\"MAG 1\"],\"PowerLink_New\":[\"MAG 2\",\"MAG 3\"],\"Eye-Q\":[\"MKT-9\"]}";
            DT_GeneralSettings_List list = EX_JSON.JSONDeSerializer<DT_GeneralSettings_List>(json);
            Assert.Equal("20240105", list.UpdateDate);
            Assert.Equal(new[] { "MAG 1" }, list.PowerLink);
            Assert.Equal(new[] { "MAG 2", "MAG 3" }, list.PowerLink_New);
            Assert.Equal(new[] { "MKT-9" }, list.Eye_Q);
        }
    }
}
