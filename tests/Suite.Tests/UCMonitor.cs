using Xunit;

namespace Suite.Tests
{
    public class UCMonitor_Tests
    {
        // The rest of the Monitor plug-in (PluginClass, DataCenter, CC_Data, the timer and the pages)
        // holds WPF types that Mono cannot load; it is read through.

        [Fact]
        public void The_arm64_gate_of_MainEntry_lets_the_page_load_where_the_system_cannot_say()
        {
            // MainEntry returns 0 (no page) only on native ARM64. Where kernel32 cannot answer (here,
            // as on an old kernel), the check falls back to "not ARM64" instead of throwing.
            Assert.False(UC_Monitor.Arm64Checker.IsNativeArm64System());
        }
    }
}
