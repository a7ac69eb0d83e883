using System;
using System.Collections.Generic;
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

        [Fact]
        public void Year_record_is_the_plugins_own_and_reads_back_in_the_pages_record()
        {
            // The central server loads the plug-in alone: it must not need the UI assembly.
            Assert.DoesNotContain(typeof(API_Power_Meter.PluginClass).Assembly.GetReferencedAssemblies(), a => a.Name == "UC_Power Meter");

            var day = new API_Power_Meter.StructData_Power.StructData_YearPower { _DateTime = "12-13", _Tick = 42, _Seconds = 60, _Power = 7 };
            var year = new API_Power_Meter.StructData_Power { _Time_Year = 2026, _Wattage_Total = 5, _DateChart = new List<API_Power_Meter.StructData_Power.StructData_YearPower> { day } };
            string profile = EX_JSON.JSONSerializer(new[] { year });

            UC_Power_Meter.StructData_Power read = EX_JSON.JSONDeSerializer<UC_Power_Meter.StructData_Power[]>(profile).Single();
            Assert.Equal(2026, read._Time_Year);
            Assert.Equal(5, read._Wattage_Total);
            Assert.Equal(new long[] { 42, 60, 7 }, new[] { read._DateChart[0]._Tick, read._DateChart[0]._Seconds, read._DateChart[0]._Power });
        }
    }
}
