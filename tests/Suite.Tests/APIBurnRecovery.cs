using System.Text;
using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The recovery plug-in (056): its start check and its text commands.</summary>
    public class APIBurnRecovery_Tests
    {
        private static byte[] Command(API_Burn_Recovery.PluginClass Plugin, string Text)
        {
            return Plugin.Transfer_Command(Encoding.UTF8.GetBytes(Text));
        }

        [Fact]
        public void Stays_off_without_the_recovery_image()
        {
            var plugin = new API_Burn_Recovery.PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo { PlatformType = Enum_Platform.MB });
            Assert.Equal(0, plugin.MainEntry());
            Assert.Equal("0", Encoding.UTF8.GetString(Command(plugin, "GetTimeTicks")));
        }

        [Fact]
        public void Writes_reads_and_deletes_its_registry_values_and_rejects_other_text()
        {
            var plugin = new API_Burn_Recovery.PluginClass();
            Assert.Equal("True", Encoding.UTF8.GetString(Command(plugin, "BurnRecoveryRwRegistry;ISOPath;/media/usb;W")));
            // An ISOPath value is stored with a closing backslash.
            Assert.Equal("/media/usb\\", Encoding.UTF8.GetString(Command(plugin, "BurnRecoveryRwRegistry;ISOPath;;R")));
            Assert.Equal("True", Encoding.UTF8.GetString(Command(plugin, "BurnRecoveryRwRegistry;;;Delete")));
            Assert.Equal("Failed", Encoding.UTF8.GetString(Command(plugin, "BurnRecoveryRwRegistry;ISOPath;;R")));

            Assert.Equal("False", Encoding.UTF8.GetString(Command(plugin, "BurnRecoveryRwRegistry;ISOPath")));
            Assert.Equal(new byte[] { 0 }, Command(plugin, "RunSomethingElse"));
        }
    }
}
