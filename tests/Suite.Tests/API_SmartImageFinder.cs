using System.IO;
using CS_CommonAPI;
using Xunit;
using Store = DataAccess.DataAccess;

namespace Suite.Tests
{
    // The Smart Image Finder page's back end (API_Smart Image Finder), loaded and reached through
    // the central server: a folder the page adds is analysed into its store (064) and the end of
    // the analysis is reported where the page watches it.
    public class API_SmartImageFinder_Tests : SdkBackendTests
    {
        private const string Data = @"Component\Smart Image Finder\Data";
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "SuiteTests_SIF");

        public API_SmartImageFinder_Tests() : base("Smart Image Finder", false)
        {
            Directory.CreateDirectory(Path.Combine(Folder, "sub"));
            File.WriteAllText(Path.Combine(Folder, "a.jpg"), "");
            File.WriteAllText(Path.Combine(Folder, "sub", "b.PNG"), "");
            File.WriteAllText(Path.Combine(Folder, "notes.txt"), "");
        }

        public override void Dispose()
        {
            Send(new byte[] { 8 });
            Directory.Delete(Folder, true);
            base.Dispose();
        }

        [Fact]
        public void A_folder_the_page_adds_is_analysed_into_its_store_and_reported_done()
        {
            string db = Path.Combine(Folder, "AIFoldersqlite.db");
            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 4 }));
            Assert.Equal("NULL", C_Registry.GetKeyValue(Data, "CurrentFile"));
            // No store named yet.
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 6 }, Folder)));

            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 5 }, db)));
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 6 }, Folder)));
            Assert.True(Wait(() => C_Registry.GetKeyValue(Data, "CurrentFolder") == "DONE"));
            Assert.Equal("2", C_Registry.GetKeyValue(Data, "AnalyzeFileCount"));
            Assert.Equal("2", C_Registry.GetKeyValue(Data, "CurrentFileTotal"));
            var images = Store.ImageTableGetData(db);
            Assert.Equal(2, images.Count);
            Assert.Equal(Folder, images[Folder + "?a.jpg"]);
            Assert.True(images.ContainsKey(Path.Combine(Folder, "sub") + "?b.PNG"));

            // One new image, as the folder watcher hands it on.
            string added = Path.Combine(Folder, "c.gif");
            File.WriteAllText(added, "");
            Send(Command(new byte[] { 6 }, added));
            Assert.True(Wait(() => C_Registry.GetKeyValue(Data, "CurrentFolder") == "SINGLEDONE"));
            Assert.Equal(3, Store.ImageTableGetData(db).Count);

            Send(Command(new byte[] { 6 }, "Init"));
            Assert.Equal("Init", C_Registry.GetKeyValue(Data, "CurrentFolder"));
        }
    }
}
