extern alias UC_OLED_Care;
using System.Globalization;
using System.Threading;
using CS_CommonAPI;
using Xunit;
using Localization = UC_OLED_Care::NB_Support.Localization;
using SupportModels = UC_OLED_Care::UC_OLED_Care.SupportModels;

namespace Suite.Tests
{
    public class UCOLEDCare_Tests
    {
        [Fact]
        public void Support_list_file_fills_the_models_under_their_keys()
        {
            string json = "{\"UpdateDate\":\"20240105\",\"Models\":[{\"Platform\":\"MNT\",\"DeviceID\":\"PELRAVEL3DD2\",\"ModelIndex\":2,"
                + "\"ModelName\":\"MAG 321UP\",\"PanelProtect\":1}],\"PixelCareSlowSpeed\":[\"MAG 271QP\"]}";
            SupportModels models = EX_JSON.JSONDeSerializer<SupportModels>(json);
            Assert.Equal("PELRAVEL3DD2", models.oledDatas[0].DeviceID);
            Assert.Equal(2, models.oledDatas[0].ModelIndex);
            Assert.Equal("MAG 321UP", models.oledDatas[0].ModelName);
            Assert.Equal(new[] { "MAG 271QP" }, models.SlowModels);
        }

        [Fact]
        public void Page_language_follows_the_UI_culture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                foreach (var pair in new[] { ("zh-HK", "Resx_Lang_zh-TW"), ("zh-SG", "Resx_Lang_zh-CN"), ("de-AT", "Resx_Lang_de"),
                    ("nl-NL", "Resx_Lang_nl"), ("en-GB", "Resx_Lang_en-US") })
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(pair.Item1);
                    Assert.Equal(pair.Item2, Localization.GetCurrentUILanguageResourceName());
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
