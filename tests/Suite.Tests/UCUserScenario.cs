using Xunit;

namespace Suite.Tests
{
    public class UCUserScenario_Tests
    {
        // The User Scenario page, its DataCenter (which holds the page and WPF elements) and its
        // profile code need WPF, which Mono lacks; they are read through.

        [Fact]
        public void The_arm64_gate_of_MainEntry_lets_the_page_load_where_the_system_cannot_say()
        {
            // MainEntry returns 0 (no page) only on native ARM64. Where kernel32 cannot answer (here),
            // both checks fall back to "not ARM64" instead of throwing.
            Assert.False(UC_User_Scenario.Arm64Checker.IsNativeArm64System());
        }
    }
}
