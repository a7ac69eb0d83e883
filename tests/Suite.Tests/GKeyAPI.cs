using System.IO;
using Xunit;

namespace Suite.Tests
{
    using G_Key_API;

    public class GKeyAPI_Tests
    {
        [Fact]
        public void Device_list_lines_are_matched_whole_without_blank_ones()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "MAG B300 Trident S (MS-B936)\n\n   \nOther board\n");
                var lines = C_File.GetFileContent_List(file);
                Assert.Equal(new[] { "MAG B300 Trident S (MS-B936)", "Other board" }, lines);
                Assert.Empty(C_File.GetFileContent_List(file + ".missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
