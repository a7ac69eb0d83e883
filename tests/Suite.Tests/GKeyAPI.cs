using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    using G_Key_API;

    public class GKeyAPI_Tests
    {
        [Fact]
        public void Settings_round_trip_under_the_component_root_by_kind()
        {
            string path = @"\Component\Gaming Gear\G Key Controller q018";
            try
            {
                Assert.False(C_Registry.IsKeyExist(path));
                // 2: G_Key_Apply.Shortcut, the window's own enum (private to MainWindow, a WPF type
                // that Mono cannot load), stored as the number the window compares on read.
                Assert.True(C_Registry.SetKeyValue(path, "G_Key_Apply", (byte)2, RegistryValueKind.DWord));
                Assert.True(C_Registry.SetKeyValue(path, "MacroKeyPath1", @"C:\Tools\app.exe", RegistryValueKind.String));

                Assert.True(C_Registry.IsKeyExist(path));
                Assert.Equal(2, C_Registry.GetKeyIntValue(path, "G_Key_Apply"));
                Assert.Equal(@"C:\Tools\app.exe", C_Registry.GetKeyValue(path, "MacroKeyPath1"));
                Assert.Equal(-1, C_Registry.GetKeyIntValue(path, "MacroKeyPath1"));
                Assert.Equal("", C_Registry.GetKeyValue(path, "G_Key_Apply"));
                Assert.Equal("", C_Registry.GetKeyValue(path, "Missing"));
                Assert.True(C_Registry.CreateSubKey(path, "MysticLightSync"));
                Assert.True(C_Registry.IsKeyExist(path + @"\MysticLightSync"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(C_Registry.PELRAVEL_Reg_Root + path, false);
            }
        }

        [Fact]
        public void Device_list_lines_are_matched_whole_without_blank_ones()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "MAG B300 Trident S (MS-B936)\n\n   \nOther board\n");
                var lines = C_File.GetFileContent_List(file);
                Assert.Equal(new[] { "MAG B300 Trident S (MS-B936)", "Other board" }, lines);
                Assert.DoesNotContain("MAG B300", lines);
                Assert.Empty(C_File.GetFileContent_List(file + ".missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
