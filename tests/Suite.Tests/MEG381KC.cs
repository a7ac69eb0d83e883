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
    }
}
