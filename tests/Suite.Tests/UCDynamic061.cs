using System.Reflection;
using Xunit;

namespace Suite.Tests
{
    // 061's plug-in (UC_Duet Display) shares the namespace UC_Dynamic with other parts and its
    // AssemblyName has a space: types by reflection. The page, its pop-ups, PluginClass and the
    // keyboard hook need WPF or Windows, which Mono lacks; they are read through. What runs here is
    // the hotkey's key names.
    public class UCDynamic061_Tests
    {
        static readonly Assembly Asm = Assembly.Load("UC_Duet Display");

        [Fact]
        public void Hotkey_key_names_match_the_letter_the_user_set()
        {
            MethodInfo name = Asm.GetType("UC_Dynamic.Class.HotkeyCenter", true).GetMethod("GetHotKeyString");
            Assert.Equal("D", name.Invoke(null, new object[] { "D" }));
            Assert.Equal("1", name.Invoke(null, new object[] { "D1" }));
            Assert.Equal("Ctrl", name.Invoke(null, new object[] { "LControlKey" }));
        }
    }
}
