extern alias UC_Gaming_Mode;
using System.Runtime.Serialization;
using CS_CommonAPI;
using Xunit;
using StructData_VoiceCommandData = UC_Gaming_Mode::UC_Dynamic.StructData_VoiceCommandData;
using VoiceCommandData = UC_Gaming_Mode::UC_Dynamic.VoiceCommandData;

namespace Suite.Tests
{
    public class UCDynamic060_Tests
    {
        [Fact]
        public void Voice_commands_are_found_by_game_name_else_the_first_game_s()
        {
            // VoiceCommandData reads its file through DataCenter, which holds WPF types that Mono
            // cannot load: the instance is made without its field initializer and given the file's
            // parsed text, as Parse_VoiceCommandData does.
            var voice = (VoiceCommandData)FormatterServices.GetUninitializedObject(typeof(VoiceCommandData));
            voice.structData_VoiceCommandDatas = EX_JSON.JSONDeSerializer<StructData_VoiceCommandData[]>(
                "[{\"Name\":\"Default\",\"Command\":[{\"Action\":\"Jump\",\"Short\":\"jump\",\"Normal\":\"jump\"}]}," +
                "{\"Name\":\"Dota 2\",\"Command\":[{\"Action\":\"Shop\",\"Short\":\"shop\",\"Normal\":\"open shop\"}]}]");

            Assert.Equal("open shop", Assert.Single(voice.GetCurrent_VC_Data("Dota 2")).Normal);
            Assert.Equal("Jump", Assert.Single(voice.GetCurrent_VC_Data("Fortnite")).Action);
        }
    }
}
