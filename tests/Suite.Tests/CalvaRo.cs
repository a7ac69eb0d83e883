extern alias CalvaRo;
using System.Reflection;
using Xunit;

namespace Suite.Tests
{
    public class CalvaRo_Tests
    {
        // The pop-up window (its theme, size and close on mains power) is WPF, which Mono lacks; it
        // is read through. Its language comes from this LCID rule, then Resource_<language>.

        private static string Culture(uint lcid)
        {
            MethodInfo pick = typeof(CalvaRo::UC_Dynamic.C_Localization).GetMethod("ChangeToSelectedLanguage",
                BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(uint) }, null);
            return (string)pick.Invoke(null, new object[] { lcid });
        }

        [Fact]
        public void The_popup_language_follows_the_suite_LCID_and_unlisted_ones_fall_back_to_english()
        {
            Assert.Equal("de-DE", Culture(1031));
            Assert.Equal("zh-CN", Culture(2052));
            Assert.Equal("es-ES", Culture(3082));
            Assert.Equal("en-US", Culture(1033));
            Assert.Equal("en-US", Culture(1046));
        }
    }
}
