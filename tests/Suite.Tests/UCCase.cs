using System.Collections.Generic;
using Xunit;
using Page = UC_Case;
using Sdk = API_Case;

namespace Suite.Tests
{
    // PluginClass, DataCenter, MainData (they hold the WPF pages) and the pages need WPF, which Mono
    // lacks; they are read through, and so is the page's own JsonClass.JavaScriptSerialize (its
    // converter lists every type of the assembly). What runs here is the fan-profile record the
    // Cooling Wizard page shares with the case SDK plug-in 028, read by the page's import path.
    public class UCCase_Tests
    {
        [Fact]
        public void Cooling_Wizard_reads_the_fan_profile_record_the_case_SDK_plug_in_keeps()
        {
            var sdkProfile = new Sdk.ProfileObj(new Dictionary<string, Sdk.ProfileData>
            {
                { "Profile 1", new Sdk.ProfileData("Customize", "30;20;50;40", "30;25;50;45", "30;20;50;40", "30;20;50;40") }
            });
            sdkProfile.currentObj = new Sdk.CurrentObj("Silent", "a", "b", "c", "d") { index = 1 };

            var profile = Page.JsonClass.JavaScriptDeserialize<Page.ProfileObj>(Sdk.JsonClass.JavaScriptSerialize(sdkProfile));
            Assert.Equal("Customize", profile.dic_profileData["Profile 1"].mode);
            Assert.Equal("30;25;50;45", profile.dic_profileData["Profile 1"].fan1);
            Assert.Equal(1, profile.currentObj.index);
            Assert.Equal("Silent", profile.currentObj.mode);
            // The SDK leaves out what it does not hold.
            Assert.Null(profile.profileData);

            // ImportProfile takes one current-settings record.
            var imported = Page.JsonClass.JavaScriptDeserialize<Page.CurrentObj>(Sdk.JsonClass.JavaScriptSerialize(sdkProfile.currentObj));
            Assert.Equal("d", imported.fan3);
        }
    }
}
