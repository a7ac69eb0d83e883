using CS_CommonAPI;
using RENNEZO_Cooling;
using Xunit;

namespace Suite.Tests
{
    // PluginClass, DataCenter (its static start reads the Windows user's SID, and it holds the WPF
    // pages) and the pages need WPF and Windows, which Mono lacks; they are read through. What runs
    // here is the AI Cooling profile data that C_Json keeps per user under Component\AI Cooling\Data
    // and hands to the Cooling Wizard as one exported profile.
    public class RENNEZOCooling_Tests
    {
        [Fact]
        public void Stored_profiles_and_an_exported_profile_keep_their_fields_under_their_keys()
        {
            string stored = "{\"Profile\":1,\"Content\":[{\"Mode\":1,\"Enabled\":0,\"SYSFan\":[1,1,0,0,0,0,0,0,0,0],"
                + "\"CPU_Level_T\":[85,95,100],\"CPU_Level_D\":[25,35,50],\"GPU_Level_T\":[60,70,75],\"GPU_Level_D\":[30,50,65]},"
                + "{\"Mode\":2,\"Enabled\":1,\"SYSFan\":[0,1,0,0,0,0,0,0,0,0],"
                + "\"CPU_Level_T\":[70,80,90],\"CPU_Level_D\":[20,40,60],\"GPU_Level_T\":[50,65,80],\"GPU_Level_D\":[25,45,70]}]}";

            StructData_SyncFan syncFan = EX_JSON.JSONDeSerializer<StructData_SyncFan>(stored);

            Assert.Equal(1, syncFan._Profile);
            Assert.Equal(2, syncFan.Content.Count);
            StructData_SyncFan.StructData_Content current = syncFan.Content[syncFan._Profile];
            Assert.Equal((int)Enum_SmartFAN_Mode.Manual, current._Mode);
            Assert.Equal(1, current._Enabled);
            Assert.Equal(new[] { 0, 1, 0, 0, 0, 0, 0, 0, 0, 0 }, current._SYSFan);
            Assert.Equal(new[] { 70, 80, 90 }, current._CPU_Level_T);
            Assert.Equal(new[] { 25, 45, 70 }, current._GPU_Level_D);
            Assert.Equal(stored, EX_JSON.JSONSerializer(syncFan));

            string exported = EX_JSON.JSONSerializer(current);
            Assert.StartsWith("{\"Mode\":2,\"Enabled\":1,\"SYSFan\":[0,1,", exported);
            Assert.Equal(new[] { 50, 65, 80 }, EX_JSON.JSONDeSerializer<StructData_SyncFan.StructData_Content>(exported)._GPU_Level_T);
        }
    }
}
