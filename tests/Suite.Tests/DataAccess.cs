using System.IO;
using Xunit;
using Store = DataAccess.DataAccess;

namespace Suite.Tests
{
    public class DataAccess_Tests
    {
        private static string NewDatabase()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            Store.InitializeDatabase(path);
            Store.AddNewColumnIfNotExists(path);
            return path;
        }

        [Fact]
        public void Images_and_their_tags_are_stored_renamed_and_removed()
        {
            string db = NewDatabase();
            Store.StorgeImageTable(db, "a.jpg", "C:\\pics");
            Store.StorgeTagtable(db, "a.jpg", "cat", 0.9f);
            Assert.Equal("C:\\pics", Store.ImageTableGetData(db)["C:\\pics?a.jpg"]);
            Assert.Equal(new[] { "cat" }, Store.TagTableGetData(db, "a.jpg"));

            Store.ImageNameUpdate(db, "a.jpg", "b.jpg", "C:\\pics");
            Assert.Contains("b.jpg", Store.GetImageNameList(db));

            Store.RemoveTagTable(db, "a.jpg", "cat");
            Store.RemoveImageTable(db, "b.jpg", "C:\\pics");
            Assert.Empty(Store.GetImageNameList(db));
            Assert.Empty(Store.TagTableGetData(db, "a.jpg"));
        }

        [Fact]
        public void Removing_an_image_keeps_a_same_named_image_of_another_folder()
        {
            string db = NewDatabase();
            Store.StorgeImageTable(db, "a.jpg", "C:\\pics\\");
            Store.StorgeImageTable(db, "a.jpg", "D:\\more\\");
            Store.RemoveImageTable(db, "a.jpg", "C:\\pics\\");
            Assert.Equal(new[] { "D:\\more\\?a.jpg" }, Store.ImageTableGetData(db).Keys);
        }

        [Fact]
        public void Folders_keep_their_first_row_until_updated()
        {
            string db = NewDatabase();
            Store.StorgePathtable(db, "C:\\pics", "0", "1");
            Store.StorgePathtable(db, "C:\\pics", "1", "1");
            Assert.Equal("0", Store.LoadFolderPath(db)["C:\\pics"][0]);
            Store.PathUpdate(db, "C:\\pics", "1", "1");
            Assert.Equal("1", Store.LoadFolderPath(db)["C:\\pics"][0]);
            Store.RemovePathTable(db, "C:\\pics");
            Assert.Empty(Store.LoadFolderPath(db));
        }

        [Fact]
        public void Cache_file_value_is_read_and_a_missing_file_gives_empty_without_being_made()
        {
            string cache = NewDatabase();
            Store.StorgeModeTable(cache, "Path", "C:\\pics\\new.jpg");
            Assert.Equal("C:\\pics\\new.jpg", Store.GetCatchData(cache));

            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite");
            Assert.Equal("", Store.GetCatchData(missing));
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void Mode_is_stored_once_and_changed_in_place()
        {
            string db = NewDatabase();
            Store.StorgeModeTable(db, "Mode", "Face");
            Assert.Equal("Face", Store.GetCurrentMode(db));
            Store.ModeChange(db, "Mode", "Tag");
            Assert.Equal("Tag", Store.GetCurrentMode(db));
        }

        [Fact]
        public void A_folder_store_that_keeps_failing_gives_up()
        {
            // A database from before the Import column: every insert into PathTable fails.
            string db = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            Store.InitializeDatabase(db);
            Store.StorgePathtable(db, "C:\\pics", "0", "1");
            Store.AddNewColumnIfNotExists(db);
            Assert.Empty(Store.LoadFolderPath(db));
        }
    }
}
