using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // The Service page's (081) back end, loaded and reached through the central server.
    public class API_Service_Tests : SdkBackendTests
    {
        public API_Service_Tests() : base("Service", false)
        {
        }

        [Fact]
        public void The_tiles_cache_languages_and_the_hotline_location_are_kept_where_the_page_reads_them()
        {
            Assert.Equal("True", Send("\u0070\u0001\u0001de"));
            Assert.Equal("True", Send("\u0070\u0001\u0002fr"));
            Assert.Equal("True", Send("\u0070\u0001\u0003tw"));
            Assert.Equal("True", Send("\u0070\u0001\u000412"));
            Assert.Equal("de", C_Registry.GetKeyValue(@"Component\Service", "LanguageSelected4"));
            Assert.Equal("fr", C_Registry.GetKeyValue(@"Component\Service", "LanguageSelected6"));
            Assert.Equal("tw", C_Registry.GetKeyValue(@"Component\Service", "LanguageSelected8"));
            Assert.Equal("12", C_Registry.GetKeyValue(@"Component\Service", "Selected_Hotline_Location"));
        }
    }
}
