using System.IO;
using System.Reflection;
using System.Text;
using CS_CommonAPI;
using PELRAVEL.CentralServer;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The Game Highlights page's back end (API_Game Highlights), loaded and reached through the
    // central server. The companion app that records and shares the clips is a stand-in that takes
    // nothing, so what is handed to it is answered 2 while the page's settings are still kept.
    public class API_GameHighlights_Tests : SdkBackendTests
    {
        private const string Service = @"Component\Game Highlights\Service";
        private const string Fortnite = @"Component\Game Highlights\Settings\Games\95324862-6f3f-47ab-a988-a97cae784162";
        private const string Storage = @"Component\Game Highlights\Settings\Storage";
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "SuiteTests_GameHighlights");

        public API_GameHighlights_Tests() : base("Game Highlights", false)
        {
            Directory.CreateDirectory(Folder);
        }

        public override void Dispose()
        {
            Directory.Delete(Folder, true);
            base.Dispose();
        }

        [Fact]
        public void The_start_shows_the_page_and_its_settings_are_kept_where_it_reads_them()
        {
            Assert.Equal(1, C_Registry.GetKeyIntValue(Service, "IsRunning"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(Fortnite, "IsEnable"));
            Assert.Equal("Auto", C_Registry.GetKeyValue(Storage, "ManageMode"));

            // The settings page: game ID in ASCII after the two bytes, the size in byte 3.
            Send(Command(new byte[] { 1, 2 }, "21216"));
            Assert.Equal(0, C_Registry.GetKeyIntValue(Fortnite, "IsEnable"));
            Assert.Equal("update-games", C_Registry.GetKeyValue(Service, "Output"));
            Send(new byte[] { 3, 2 });
            Assert.Equal("Manual", C_Registry.GetKeyValue(Storage, "ManageMode"));
            Send(new byte[] { 3, 1, 0, 5 });
            Assert.Equal("Auto", C_Registry.GetKeyValue(Storage, "ManageMode"));
            Assert.Equal(5, C_Registry.GetKeyIntValue(Storage, "FolderSize"));
            Assert.Equal("update-storage", C_Registry.GetKeyValue(Service, "Output"));

            // The base module's (008) start, once its game data is in, by name through the server's
            // handler as 008 sends it: the user's choice stays.
            MethodInfo byName = typeof(C_DynLoad_SDK).GetMethod("FeedBackHandler", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(new byte[] { 1 }, byName.Invoke(CentralServer.DynamicLoading, new object[] { "Game Highlights", new byte[] { 0, 1 } }));
            Assert.Equal(0, C_Registry.GetKeyIntValue(Fortnite, "IsEnable"));
        }

        [Fact]
        public void Deleting_clips_removes_their_files_and_entries_and_the_storage_size_follows()
        {
            string clip1 = Clip("a.mp4"), clip2 = Clip("b.mp4"), list = Path.Combine(Folder, "MatchList.json");
            File.WriteAllText(list, "{\"21216\":{\"m1\":{\"match_id\":\"m1\",\"match_video_infos\":[{\"path\":\"" + clip1 + "\"},{\"path\":\"" + clip2 + "\"}]}}}");
            C_Registry.SetKeyValue(Service, "MatchList", list);

            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 3, 3 }));
            Assert.Equal("0.04", C_Registry.GetKeyValue(Storage, "CurrentFolderSize"));

            Assert.Equal(new byte[] { 1 }, Send(Json("{\"messageType\":\"DELETE_VIDEO\",\"game_id\":\"21216\",\"match_id\":\"m1\",\"video_index\":0}")));
            Assert.False(File.Exists(clip1));
            Assert.Equal("update-video_21216_m1", C_Registry.GetKeyValue(Service, "Output"));
            Send(new byte[] { 3, 3 });
            Assert.Equal("0.02", C_Registry.GetKeyValue(Storage, "CurrentFolderSize"));
            Assert.Equal(new byte[] { 2 }, Send(Json("{\"messageType\":\"DELETE_MATCH_INFO\",\"game_id\":\"21216\",\"match_id\":\"m9\"}")));

            Assert.Equal(new byte[] { 1 }, Send(Json("{\"messageType\":\"DELETE_GAME_MATCH_INFO\",\"game_id\":\"21216\"}")));
            Assert.False(File.Exists(clip2));
            Assert.Equal("{}", File.ReadAllText(list));
        }

        private string Clip(string Name)
        {
            string file = Path.Combine(Folder, Name);
            using (FileStream stream = File.Create(file))
            {
                stream.SetLength(20 * 1024 * 1024);
            }
            return file;
        }

        private static byte[] Json(string Text) => Encoding.ASCII.GetBytes(Text);
    }
}
