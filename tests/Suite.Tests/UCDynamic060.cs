extern alias UC_Gaming_Mode;
using System.Runtime.Serialization;
using CS_CommonAPI;
using Xunit;
using Online_GameDataV2 = UC_Gaming_Mode::UC_Dynamic.Online_GameDataV2;
using StructData_VoiceCommandData = UC_Gaming_Mode::UC_Dynamic.StructData_VoiceCommandData;
using VoiceCommandData = UC_Gaming_Mode::UC_Dynamic.VoiceCommandData;

namespace Suite.Tests
{
    public class UCDynamic060_Tests
    {
        [Fact]
        public void Game_list_reply_is_read_and_sent_back_under_the_service_names()
        {
            // The reply to CMD_GetGameAllData, as RefreshData reads it; SetGameData sends it back.
            string reply = "{\"Enabled\":true,\"Data\":[{\"Display\":\"Dota 2\",\"FullPath\":\"C:\\\\Games\\\\dota2.exe\",\"Type\":101,\"SOption\":[0,5],\"Installed\":true,\"Option\":[true,false,true]}]}";
            Online_GameDataV2 data = EX_JSON.JSONDeSerializer<Online_GameDataV2>(reply);
            Assert.True(data.Enabled);
            Online_GameDataV2.GameData game = Assert.Single(data.List_GameData);
            Assert.Equal("Dota 2", game.Display);
            Assert.Equal(new[] { 0, 5 }, game.SupportOption);
            Assert.Equal(new[] { true, false, true }, game.Option);

            game.Option[1] = true;
            string sent = EX_JSON.JSONSerializer(data);
            Assert.Contains("\"SOption\":[0,5]", sent);
            Assert.Contains("\"Option\":[true,true,true]", sent);
            Assert.DoesNotContain("List_GameData", sent);
        }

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
