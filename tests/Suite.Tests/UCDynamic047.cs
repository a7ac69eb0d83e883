using System.Collections.Generic;
using Xunit;

namespace Suite.Tests
{
    // 047 (UC_Forum Channel, the forum and channel links). The page is WPF and is read through; what
    // runs here is the check that the dictionaries its opening path merges are in the built assembly.
    public class UCDynamic047_Tests
    {
        [Fact]
        public void The_language_and_image_dictionaries_that_the_page_and_Transfer_StructData_load_are_built_in()
        {
            HashSet<string> names = BuiltResources.Names("UC_Forum Channel");

            // The page's constructor: MultiLang/<DisplayLCID>.xaml, LCID 1033 as the host hands it in.
            Assert.Contains("multilang/1033.baml", names);
            // Transfer_StructData: Resources/Img/<style>.xaml by UI_Platform 1 to 4.
            foreach (string style in new[] { "gaming", "create", "eva_dark", "eva_light" })
                Assert.Contains("resources/img/" + style + ".baml", names);
        }
    }
}
