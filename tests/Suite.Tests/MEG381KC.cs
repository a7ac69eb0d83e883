using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    using MEG381_KC;

    public class MEG381KC_Tests
    {
        [Fact]
        public void Knob_lighting_style_is_handed_to_the_lighting_app()
        {
            try
            {
                MysticLight.Init();
                Assert.Equal(1, MysticLight.Style);

                MysticLight.Sync = 1;
                MysticLight.SetStyle(3);

                using (RegistryKey sync = Registry.LocalMachine.OpenSubKey(Reg.MEG381ML_Path))
                {
                    Assert.Equal(1, (int)sync.GetValue("Sync"));
                    Assert.Equal(2, (int)sync.GetValue("StyleIndex"));
                    Assert.Equal(1, (int)sync.GetValue("Apply"));
                }
                MysticLight.Init();
                Assert.Equal(3, MysticLight.Style);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Reg.MEG381ML_Path, false);
            }
        }

        [Fact]
        public void Saved_settings_are_taken_and_Changed_is_emptied_for_the_page()
        {
            MethodInfo apply = typeof(Program).GetMethod("ApplyChangedSettings", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                Reg.SetKeyValue(Reg.MEG381Setting_Path, "0004", 1, Reg.kInt);
                Reg.SetKeyValue(Reg.MEG381Setting_Path, "0010", 1, Reg.kInt);
                Reg.SetKeyValue(Reg.MEG381Setting_Path, "3001", 1, Reg.kInt);
                Reg.SetKeyValue(Reg.MEG381Setting_Path, "3011", 1, Reg.kInt);
                Reg.SetKeyValue(Reg.MEG381Setting_Path, "Changed", "0004/3001", Reg.kStr);

                // A main-menu entry and a monitor item changed: both groups go to the screens whole.
                var settings = Program.ChangedScreenSettings("0004/3001");
                Assert.Equal(new[] { "MainMenu", "Monitor" }, settings.Keys);
                Assert.Equal(new byte[] { 0, 0, 0, 1, 0, 0, 0, 0, 0, 1 }, settings["MainMenu"]);
                Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 }, settings["Monitor"]);
                Assert.Equal(new[] { "Display", "MainMenu", "LightingSync", "Monitor", "Animation" }, Program.ChangedScreenSettings("INIT").Keys);

                apply.Invoke(null, null);
                Assert.Equal("", Reg.GetKeyValue(Reg.MEG381Setting_Path, "Changed"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Reg.MEG381Setting_Path, false);
            }
        }
    }
}
