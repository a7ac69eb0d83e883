extern alias UC_OLED_Care;
using System.Globalization;
using System.Threading;
using Xunit;
using Localization = UC_OLED_Care::NB_Support.Localization;

namespace Suite.Tests
{
    public class UCOLEDCare_Tests
    {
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
