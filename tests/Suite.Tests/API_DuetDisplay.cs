using System.IO;
using System.Text;
using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    // The Duet Display page's back end (API_Duet Display), loaded and reached through the central
    // server. The app's own channel is a stand-in that takes nothing (answered 2); Windows' display
    // switch is not here, so a screen mode is not set either. No app runs here.
    public class API_DuetDisplay_Tests : SdkBackendTests
    {
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "SuiteTests_Duet");

        public API_DuetDisplay_Tests() : base("Duet Display", false)
        {
            Directory.CreateDirectory(Folder);
        }

        public override void Dispose()
        {
            Directory.Delete(Folder, true);
            base.Dispose();
        }

        [Fact]
        public void Profiles_are_read_and_saved_to_the_file_the_page_names()
        {
            string file = Path.Combine(Folder, "display_settings.xml");
            Assert.Empty(Send(Command(new byte[] { 1 }, file)));

            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 16 }, file)));
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 3 }, "<Settings />")));
            Assert.Equal("<Settings />", Encoding.UTF8.GetString(Send(Command(new byte[] { 1 }, file))));

            // The hotkey is saved in the same file; the app is not told (stand-in).
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 4 }, "<Settings><Hotkey /></Settings>")));
            Assert.Equal("<Settings><Hotkey /></Settings>", File.ReadAllText(file));
        }

        [Fact]
        public void The_users_selection_is_kept_under_his_name_and_the_app_is_seen_closed()
        {
            Assert.Equal("1", Encoding.UTF8.GetString(Send(Command(new byte[] { 18 }, "tester"))));
            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 19 }));
            Assert.True(C_Registry.IsKeyNameExist(@"Component\Duet\tester", "SelectId"));

            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 5 }, "42")));
            Assert.Equal("2", C_Registry.GetKeyValue(@"Component\Duet\tester", "SelectId"));

            Assert.Equal("VID_05AC\r\n", Encoding.UTF8.GetString(Send(Command(new byte[] { 8 }, Folder))));
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 7 }, Path.Combine(Folder, "duet.exe"))));
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 14 }, "9")));
        }
    }
}
