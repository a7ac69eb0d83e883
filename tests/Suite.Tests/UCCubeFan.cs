using CS_CommonAPI;
using UC_Cube_Fan;
using Xunit;

namespace Suite.Tests
{
    // PluginClass, DataCenter (it holds the WPF pages) and the pages need WPF, which Mono lacks; they
    // are read through. What runs here is the profile data the plug-in keeps in the registry
    // (Component\Cube Fan\Data) and the one it exports to the Cooling Wizard.
    public class UCCubeFan_Tests
    {
        [Fact]
        public void Stored_and_exported_profiles_keep_their_fields_under_their_keys()
        {
            string stored = "{\"Device\":[{\"Profile\":2,\"Device\":1,\"Content\":[{\"SmartFAN_Info\":[{\"Level_T\":\"HiMoMl8=\","
                + "\"Level_D\":\"FB4oMkY=\"}],\"Mode\":3,\"AllSync\":1,\"MBControl\":0}]}]}";

            StructData_SyncFan syncFan = EX_JSON.JSONDeSerializer<StructData_SyncFan>(stored);

            StructData_SyncFan.StructData_Device device = Assert.Single(syncFan.Device);
            Assert.Equal(1, device._Device);
            Assert.Equal(2, device._Profile);
            StructData_SyncFan.StructData_Device.StructData_Content slot = Assert.Single(device.Content);
            Assert.Equal(3, slot._Mode);
            Assert.Equal(1, slot._AllSync);
            Assert.Equal(new byte[] { 30, 35, 40, 50, 95 }, slot.SmartFAN_Info[0].Level_T);
            Assert.Equal(new byte[] { 20, 30, 40, 50, 70 }, slot.SmartFAN_Info[0].Level_D);
            Assert.Equal(stored, EX_JSON.JSONSerializer(syncFan));

            string exported = "{\"Device\":[{\"SmartFAN_Info\":null,\"Device\":1,\"Mode\":3,\"AllSync\":1,\"MBControl\":1}]}";
            StructData_Profile profile = EX_JSON.JSONDeSerializer<StructData_Profile>(exported);
            Assert.Equal(1, profile.Device[0]._MBControl);
            Assert.Equal(exported, EX_JSON.JSONSerializer(profile));
        }
    }
}
