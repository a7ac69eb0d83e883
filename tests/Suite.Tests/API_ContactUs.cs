using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // The Contact Us page's (059) back end, loaded and reached through the central server. Quick
    // Assist is Windows' (10 or later): here it is refused, so the page's button does nothing.
    public class API_ContactUs_Tests : SdkBackendTests
    {
        public API_ContactUs_Tests() : base("Contact Us", false)
        {
        }

        [Fact]
        public void Quick_assist_is_refused_off_windows_and_the_click_is_counted()
        {
            Assert.Equal("True", Send("\0\u0007"));
            Assert.Equal("True", Send("\0\u0007"));
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\Contact Us\Record\QuickAssist", "Click"));

            Assert.Equal("False", Send("\0\u0001"));
            Assert.Equal("False", Send("\0\u0002"));
            Assert.Equal("False", Send("\0\u0004"));
        }
    }
}
