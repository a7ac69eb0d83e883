using System.Collections.Generic;
using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // 041_PriveNo (RENNEZO Engine) shares its class names in namespace PriveNo with 010_PriveNo;
    // this file uses only AI_ProfileData_V1, which 010 lacks. The pages and PluginClass need WPF,
    // which Mono lacks, so those are read through.
    public class PriveNo041_Tests
    {
        [Fact]
        public void Learned_apps_profile_reads_and_writes_the_services_keys()
        {
            // The reply to CMD_GetAIData, as AI_Item reads it, and the body of CMD_SetAlData.
            var profile = EX_JSON.JSONDeSerializer<PriveNo.AI_ProfileData_V1>("{\"Data\":[{\"Name\":\"Gaming\",\"TargetIndex\":1,\"App\":[\"game\",\"tool\"]}]}");
            PriveNo.AI_ProfileData_V1.CategoryData gaming = Assert.Single(profile.ArrCategoryData);
            Assert.Equal(1, gaming.TargetIndex);
            Assert.Equal(new List<string> { "game", "tool" }, gaming.ArrApp);

            gaming.ArrApp.Remove("game");
            Assert.Equal("{\"Data\":[{\"Name\":\"Gaming\",\"TargetIndex\":1,\"App\":[\"tool\"]}]}", EX_JSON.JSONSerializer(profile));
        }
    }
}
