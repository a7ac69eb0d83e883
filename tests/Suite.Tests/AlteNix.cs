using AlteNix;
using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // PluginClass, DataCenter and both pages need WPF (and DataCenter the Windows user's SID), which
    // Mono lacks; they are read through. What runs here is the Cooling Wizard profile data: the
    // per-user CW_Profile.dat list and the one-profile text the panel exports and imports.
    public class AlteNix_Tests
    {
        [Fact]
        public void Profile_file_and_exported_profile_carry_the_zero_fan_status_per_profile()
        {
            var list = EX_JSON.JSONDeSerializer<Class_List_CW_Profile>(
                "{\"_List_Class_CW_Profile\":[{\"Profile_ID\":0,\"ZeroFrozer_Status\":1},{\"Profile_ID\":1,\"ZeroFrozer_Status\":0}]}");

            Assert.Equal(1, list._List_Class_CW_Profile[0].ZeroFrozer_Status);
            string exported = EX_JSON.JSONSerializer<Class_CW_Profile>(list._List_Class_CW_Profile[1]);
            Assert.Equal("{\"Profile_ID\":1,\"ZeroFrozer_Status\":0}", exported);
            Assert.Equal(0, EX_JSON.JSONDeSerializer<Class_CW_Profile>(exported + "\n").ZeroFrozer_Status);
        }
    }
}
