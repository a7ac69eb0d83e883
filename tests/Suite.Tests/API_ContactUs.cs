using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // The Contact Us page's (059) back end, loaded and reached through the central server. Quick
    // Assist is Windows' own from Windows 10 on; its installed check and install (the package
    // manager, winget) are read through.
    public class API_ContactUs_Tests : SdkBackendTests
    {
        private const string WindowsVersion = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        public API_ContactUs_Tests() : base("Contact Us", false)
        {
        }

        [Fact]
        public void Quick_assist_is_offered_from_windows_10_on_and_the_click_is_counted()
        {
            Assert.Equal("True", Send("\0\u0007"));
            Assert.Equal("True", Send("\0\u0007"));
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\Contact Us\Record\QuickAssist", "Click"));

            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + WindowsVersion, "CurrentMajorVersionNumber", 6, RegistryValueKind.DWord);
                Assert.Equal("False", Send("\0\u0001"));
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + WindowsVersion, "CurrentMajorVersionNumber", 10, RegistryValueKind.DWord);
                Assert.Equal("True", Send("\0\u0001"));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WindowsVersion, true))
                    key.DeleteValue("CurrentMajorVersionNumber", false);
            }
        }
    }
}
