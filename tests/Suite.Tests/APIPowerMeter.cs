using System;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // The supported start builds the meter, whose profile paths need the Windows folder (empty
    // under Mono), so only the unsupported start runs here.
    public class APIPowerMeter_Tests
    {
        [Fact]
        public void Does_not_start_unsupported_and_stores_the_calculator_rates()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            var plugin = new API_Power_Meter.PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo());
            plugin.Transfer_ToAPI((Name, Data) => null);
            Assert.Equal(0, plugin.MainEntry());

            byte[] calculate = new byte[] { 5, 3, 2, 0, 0, 7 }.Concat(Encoding.UTF8.GetBytes("12;34")).ToArray();
            Assert.Equal(new byte[1], plugin.Transfer_Command(calculate));
            Assert.Equal(12, C_Registry.GetKeyIntValue(@"Component\Power Meter", "CarbonEmissions"));
            Assert.Equal(34, C_Registry.GetKeyIntValue(@"Component\Power Meter", "Cost"));

            Assert.Equal(new byte[1], plugin.Transfer_Command(new byte[] { 5, 3, 2, 0, 0, 99 }));
            Assert.Equal(new byte[1], plugin.Transfer_Command(new byte[0]));
        }
    }
}
