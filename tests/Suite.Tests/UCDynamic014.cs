extern alias UC_Utility;
using Xunit;
using Versions = UC_Utility::UC_Utility.StringExtensions;

namespace Suite.Tests
{
    // 014 (UC_Utility, the Feature Sets page) keeps its state in DataCenter, which holds WPF pages, so
    // its pages and its monitor loop (EX_Main.T_MonitorStatus) are read through. What runs here is the
    // version rule that marks an installed package for update.
    public class UCDynamic014_Tests
    {
        [Theory]
        [InlineData("1.0.10.0", "1.0.9.0", 1)]
        [InlineData("2.0.0.1", "2.0.0.1", 0)]
        [InlineData("1.0.9", "1.0.10", -1)]
        public void An_online_version_numerically_above_the_local_one_is_an_update(string online, string local, int expected)
        {
            Assert.Equal(expected, Versions.CompareVersion(online, local));
        }
    }
}
