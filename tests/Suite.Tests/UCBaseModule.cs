extern alias UC_NB_Base_Module;
using CS_CommonAPI;
using Xunit;
using C_Localization = UC_NB_Base_Module::UC_Base_Module.C_Localization;
using MemRwService = UC_NB_Base_Module::MemoryIO.MemRwService;
using Online_GameData = UC_NB_Base_Module::UC_Base_Module.Online_GameData;

namespace Suite.Tests
{
    // The Base Module's PluginClass (IPlugin_UI), its DataCenter and pages, and the thin plug-ins
    // that show its pages (066, 074, 094, 095) need WPF, which Mono lacks: they are read through.
    // What runs here is the language choice, the game data the gaming page exchanges with the
    // Base Module service, and the EC RAM address rule other parts call.
    public class UCBaseModule_Tests
    {
        [Fact]
        public void Display_language_picks_the_culture_of_the_resource_dictionary()
        {
            Assert.Equal("zh-TW", C_Localization.ChangeToSelectedLanguage(1028u));
            Assert.Equal("zh-CN", C_Localization.ChangeToSelectedLanguage(2052u));
            Assert.Equal("de-DE", C_Localization.ChangeToSelectedLanguage(1031u));
            Assert.Equal("en-US", C_Localization.ChangeToSelectedLanguage(1081u));
        }

        [Fact]
        public void Game_data_reply_is_read_and_its_clone_keeps_the_options_apart()
        {
            // The reply to CMD_GetGameData {0,1}, as the gaming page reads it; it sends the data
            // back with CMD_SetGameData {0,2}.
            string reply = "{\"Enabled\":true,\"DefaultIcon\":[\"a.ico\"],\"Option\":[{\"Title\":\"T\",\"Description\":\"D\"}],"
                + "\"Data\":[{\"Display\":\"Dota 2\",\"File\":\"dota2.exe\",\"SOption\":[0,5],\"Enabled\":true,\"Installed\":true,\"Option\":[true,false]}]}";
            Online_GameData data = EX_JSON.JSONDeSerializer<Online_GameData>(reply);
            Assert.True(data.Enabled);
            Assert.Equal("dota2.exe", Assert.Single(data.List_GameData).File);

            Online_GameData copy = data.Clone();
            copy.List_GameData[0].Option[1] = true;
            copy.List_GameData[0].Display = "Other";
            Assert.Equal(new[] { true, false }, data.List_GameData[0].Option);
            Assert.Equal("Dota 2", data.List_GameData[0].Display);
            Assert.Contains("\"SOption\":[0,5]", EX_JSON.JSONSerializer(copy));
        }

        [Fact]
        public void EC_RAM_offsets_other_than_two_hex_digits_read_nothing()
        {
            // The address is "FC0008" plus the offset; a wrong one never reaches the pipe service.
            Assert.Null(MemRwService.Read_To_Byte_Array("9"));
            Assert.Null(MemRwService.Read_To_Byte_Array("ZZ"));
            Assert.Equal("00000000", MemRwService.Read_To_Hex_String("A00", 16ul));
        }
    }
}
