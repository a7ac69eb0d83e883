using System;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    public class APIGeneralSettings_Tests
    {
        [Fact]
        public void Starts_only_where_the_host_registered_the_component_and_answers_no_command()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            var plugin = new API_General_Settings.PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo { MKT = "Modern 14" });
            Assert.Equal(-1, plugin.MainEntry());

            C_Registry.SetKeyValue(@"Component\General Settings", "Version", "1.0.0.1", RegistryValueKind.String);
            Assert.Equal(1, plugin.MainEntry());
            Assert.Empty(plugin.Transfer_Command(new byte[] { 5, 3, 1, 8 }));
        }
    }
}
