using UC_System_Diagnosis;
using Xunit;

namespace Suite.Tests
{
    // PluginClass (IPlugin_UI hands in a WPF Grid), the Battery Master page and the AI battery test
    // window are WPF, which Mono lacks; the SSD, embedded-controller and calibration requests go to
    // the component's SDK plug-in, which is not in the repo. They are read through. What runs here
    // is the fan check's register decoding.
    public class UCSystemDiagnosis_Tests
    {
        [Fact]
        public void Fan_check_register_gives_support_and_each_fans_state()
        {
            // Bit 7 support, bit 6 second fan, bits 3..2 GPU fan (10: clean when convenient),
            // bits 1..0 CPU fan (11: clean urgently).
            byte[] register = { 0b1100_1011 };

            FanSmartTest.CheckFanSupportAndNumber(register);
            Assert.True(FanSmartTest.FanSupport);
            Assert.True(FanSmartTest.FanNumber);
            Assert.Equal("Recommended", FanSmartTest.GetGpuFanStatus(register).Item2);
            Assert.Equal("11", FanSmartTest.GetCpuFanStatus(register).Item2);
            Assert.Equal("Healthy", FanSmartTest.GetGpuFanStatus(new byte[] { 0b0000_0100 }).Item2);
            Assert.Equal("", FanSmartTest.GetGpuFanStatus(new byte[] { 0 }).Item2);
        }
    }
}
