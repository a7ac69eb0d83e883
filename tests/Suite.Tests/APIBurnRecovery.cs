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

        [Fact]
        public void Recovery_scripts_boot_the_WinPE_entry_once_and_hand_its_GUID_to_the_delete_script()
        {
            // The texts RunPELRAVELRecovery writes out (CpoyRecoveryFileToRelativeFolder) and then runs.
            string boot = API_Burn_Recovery.Properties.Resources.boot_to_pelravel_winpe;
            Assert.Contains("bcdedit /create /d \"Recovery WinPE\" /application osloader", boot);
            Assert.Contains("cscript //nologo \"%~dp0ReadGUID.vbs\"", boot);
            Assert.Contains("bcdedit /bootsequence %GUID%", boot);
            Assert.True(boot.IndexOf("bcdedit /bootsequence") < boot.IndexOf("shutdown /r"));
            Assert.Contains("\"%ISO%\\boot-entry-guid.txt\" echo %GUID%", boot);

            string delete = API_Burn_Recovery.Properties.Resources.delete_boot_entry;
            Assert.Contains("set /p GUID=<\"%GUIDFILE%\"", delete);
            Assert.Contains("%~dp0boot-entry-guid.txt", delete);
            Assert.Contains("bcdedit /delete %GUID% /cleanup", delete);

            // ReadGUID.vbs prints the braced GUID of bcdedit's "The entry {...} was successfully created."
            string pattern = System.Text.RegularExpressions.Regex.Match(API_Burn_Recovery.Properties.Resources.ReadGUID, "re.Pattern = \"([^\"]+)\"").Groups[1].Value;
            Assert.Equal("{2b1e4a7c-9d3f-4e21-8c55-0a1b2c3d4e5f}", System.Text.RegularExpressions.Regex.Match("The entry {2b1e4a7c-9d3f-4e21-8c55-0a1b2c3d4e5f} was successfully created.", pattern).Value);
        }
    }
}
