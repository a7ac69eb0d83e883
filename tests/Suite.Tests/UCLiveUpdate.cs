extern alias UC_NB_Live_Update;
using Microsoft.Win32;
using Xunit;
using NvidiaChecker = UC_NB_Live_Update::UC_Live_Update.NvidiaChecker;
using StringExtensions = UC_NB_Live_Update::NB_Support.StringExtensions;

namespace Suite.Tests
{
    /// <summary>
    /// The notebook Live Update page (007): the rules under its lists that run without WPF. The page
    /// itself, its tabs and dialogs are WPF and are read through.
    /// </summary>
    public class UCLiveUpdate_Tests
    {
        [Fact]
        public void Groups_items_only_when_every_word_is_found()
        {
            // The page picks the recommended apps with "PELRAVEL Recommend".Split(' ').
            string[] recommend = "PELRAVEL Recommend".Split(' ');
            Assert.True(StringExtensions.IgnoreCaseContains("pelravel recommend;Mods", recommend));
            Assert.False(StringExtensions.IgnoreCaseContains("Recommend", recommend));
            Assert.False(StringExtensions.IgnoreCaseContains(null, recommend));
            Assert.True(StringExtensions.IgnoreCaseContains("Intel(R) Dynamic Tuning", "dynamic tuning"));
        }

        [Fact]
        public void Finds_the_graphics_vendor_app_among_the_installed_programs()
        {
            const string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SuiteTests_UCLiveUpdate";
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            bool before = NvidiaChecker.IsNvidiaAppInstalled();
            Registry.SetValue(@"HKEY_CURRENT_USER\" + key, "DisplayName", "NVIDIA App 11.0.1");
            try
            {
                Assert.False(before);
                Assert.True(NvidiaChecker.IsNvidiaAppInstalled());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
