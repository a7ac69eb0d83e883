using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Xunit;

namespace Suite.Tests
{
    // 061's plug-in (UC_Duet Display) shares the namespace UC_Dynamic with other parts and its
    // AssemblyName has a space: types by reflection. The page, its pop-ups, PluginClass and the
    // keyboard hook need WPF or Windows, which Mono lacks; they are read through. What runs here are
    // the companion app's files the page reads and writes, and the hotkey's key names.
    public class UCDynamic061_Tests
    {
        static readonly Assembly Asm = Assembly.Load("UC_Duet Display");

        [Fact]
        public void Display_settings_read_the_hotkey_and_profiles_and_write_back_the_same_names()
        {
            string xml = "<settings><hotkey id=\"on\"><modifier>ctrl</modifier><key>d</key></hotkey>"
                + "<profile id=\"0\" name=\"Race\" User=\"true\"><section><copy><top>0</top><bottom>540</bottom>"
                + "<left>0</left><right>960</right></copy><display><top>0</top><bottom>1080</bottom><left>0</left>"
                + "<right>1920</right></display></section></profile><profile id=\"1\" name=\"Game\" User=\"false\" /></settings>";
            var serializer = new XmlSerializer(Asm.GetType("UC_Dynamic.Settings", true));
            dynamic settings = serializer.Deserialize(new StringReader(xml));

            Assert.Equal("d", settings.Hotkey.Key);
            Assert.Equal(2, settings.Profile.Count);
            Assert.Equal("Race", settings.Profile[0].Name);
            Assert.Equal("true", settings.Profile[0].User);
            Assert.Equal("540", settings.Profile[0].Section[0].Copy.Bottom);
            Assert.Equal("false", settings.Profile[1].User);

            var written = new StringWriter();
            serializer.Serialize(written, (object)settings);
            Assert.Contains("<profile id=\"0\" name=\"Race\" User=\"true\">", written.ToString());
            Assert.Contains("<key>d</key>", written.ToString());
        }

        [Fact]
        public void Installed_games_list_reads_from_the_companion_reply()
        {
            string json = "{\"Enabled\":true,\"DefaultIcon\":[\"dc.png\"],\"Data\":[{\"Display\":\"Race\",\"Installed\":true,"
                + "\"ProfileName\":[\"Race map\"],\"ProfileIndex\":[3],\"Icon\":\"C:\\\\Games\\\\race.exe,0\"}]}";
            MethodInfo read = typeof(CS_CommonAPI.EX_JSON).GetMethods().Single(m => m.Name == "JSONDeSerializer" && m.GetParameters()[0].ParameterType == typeof(string))
                .MakeGenericMethod(Asm.GetType("UC_Dynamic.Online_DuetData", true));
            dynamic data = read.Invoke(null, new object[] { json });

            dynamic game = data.List_GameData[0];
            Assert.True(game.Installed);
            Assert.Equal("Race map", game.ProfileName[0]);
            Assert.Equal(3, game.ProfileIndex[0]);
            Assert.Equal("C:\\Games\\race.exe,0", game.Icon);
        }

        [Fact]
        public void Hotkey_key_names_match_the_letter_the_user_set()
        {
            MethodInfo name = Asm.GetType("UC_Dynamic.Class.HotkeyCenter", true).GetMethod("GetHotKeyString");
            Assert.Equal("D", name.Invoke(null, new object[] { "D" }));
            Assert.Equal("1", name.Invoke(null, new object[] { "D1" }));
            Assert.Equal("Ctrl", name.Invoke(null, new object[] { "LControlKey" }));
        }
    }
}
