using Xunit;

namespace Suite.Tests
{
    // 010_PriveNo (UC_NB_AI Engine) shares its class names in namespace PriveNo with 041_PriveNo;
    // this file uses only C_Localization, which 041 lacks. The pages and PluginClass need WPF,
    // which Mono lacks, so those are read through.
    public class PriveNo010_Tests
    {
        [Fact]
        public void Display_language_picks_its_culture_and_unlisted_ones_fall_back_to_english()
        {
            Assert.Equal("zh-TW", PriveNo.C_Localization.ChangeToSelectedLanguage(0x404));
            Assert.Equal("ja-JP", PriveNo.C_Localization.ChangeToSelectedLanguage(0x411));
            Assert.Equal("pt-PT", PriveNo.C_Localization.ChangeToSelectedLanguage(0x816));
            Assert.Equal("en-US", PriveNo.C_Localization.ChangeToSelectedLanguage(0x408));
            Assert.Equal("en-US", PriveNo.C_Localization.ChangeToSelectedLanguage(0x416));
        }
    }
}
