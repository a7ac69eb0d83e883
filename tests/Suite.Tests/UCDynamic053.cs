extern alias UC_NB_OLED_Care;
using System.IO;
using System.Linq;
using Xunit;
using Constants = UC_NB_OLED_Care::UC_Dynamic.Constants;
using Helpers = UC_NB_OLED_Care::UC_Dynamic.Helpers;

namespace Suite.Tests
{
    public class UCDynamic053_Tests
    {
        [Fact]
        public void Page_start_trims_the_log_to_its_newest_20000_lines()
        {
            string saved = Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__;
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__ = folder;
                string log = Path.Combine(folder, "UC_" + Constants.__FN_LOG__);
                File.WriteAllLines(log, Enumerable.Range(1, 20005).Select(i => i.ToString()));
                Helpers.CleanLog();
                string[] lines = File.ReadAllLines(log);
                Assert.Equal(20000, lines.Length);
                Assert.Equal("6", lines[0]);
            }
            finally
            {
                Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__ = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
