using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UC_Liberator;
using Xunit;

namespace Suite.Tests
{
    // 050 (UC_Liberator, the Liberator page). Its state lives in DataCenter, which holds the WPF page,
    // and the device talks through the vendor's HID library: the page, the macro editor and recorder,
    // the device reads and writes are read through. What runs here: a folder exported to a
    // ".liberator" file and imported back, and the natural order the folder and icon lists sort by.
    public class UCLiberator_Tests
    {
        [Fact]
        public void Exported_folder_file_is_encrypted_and_imports_back()
        {
            string dir = Path.Combine(Path.GetTempPath(), "liberator_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var folder = new Liberator_Folder { FolderID = Guid.NewGuid(), FolderName = "Games", founder = "me", FolderLink = @"C:\g.exe", buildtime = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
                FolderFileData.SaveFolder(dir, folder);

                string file = Directory.GetFiles(dir).Single();
                Assert.EndsWith("Games.liberator", file);
                Assert.DoesNotContain("Games", File.ReadAllText(file));

                Liberator_Folder read = FolderFileData.ReadJsonFromFile(file);
                Assert.Equal(folder.FolderID, read.FolderID);
                Assert.Equal(new[] { "Games", "me", @"C:\g.exe" }, new[] { read.FolderName, read.founder, read.FolderLink });
                Assert.Equal(folder.buildtime, read.buildtime.ToUniversalTime());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Names_sort_with_digit_runs_as_numbers()
        {
            var names = new[] { "Profile 10", "Profile 2", "Profile", "Macro 1" };
            Assert.Equal(new[] { "Macro 1", "Profile", "Profile 2", "Profile 10" }, names.OrderBy(n => n, new NaturalStringComparer()).ToArray());
        }

        [Fact]
        public void Copied_folder_has_its_own_profile_list_and_keeps_IsDefault()
        {
            var folder = new Liberator_Folder { FolderName = "F", IsDefault = true, ProfileList = new List<Liberator_Profile>() };

            Liberator_Folder copy = FolderFileData.DeepCopy(folder);

            Assert.NotSame(folder.ProfileList, copy.ProfileList);
            Assert.Empty(copy.ProfileList);
            Assert.True(copy.IsDefault);
        }
    }
}
