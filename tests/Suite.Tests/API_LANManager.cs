extern alias ALRODEX_Manager;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CS_CommonAPI;
using Xunit;
using Lan = ALRODEX_Manager::ALRODEX_Manager;

namespace Suite.Tests
{
    // The LAN Manager page's back end (API_LAN Manager), loaded and reached through the central server.
    // The per-program settings are read back as the page reads them: the profile file's JSON through
    // 035's own JsonClass, and the registry value it watches.
    public class API_LANManager_Tests : SdkBackendTests
    {
        private static readonly string Profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "PELRAVEL", "PELRAVEL Center", "LAN Manager", "Profile", "profile_json.cfg");

        public API_LANManager_Tests() : base("LAN Manager", false)
        {
            File.Delete(Profile);
        }

        public override void Dispose()
        {
            File.Delete(Profile);
            base.Dispose();
        }

        private static List<Lan.ProfileJson> Rules()
        {
            // As the page's setDynamicProfileLoad reads section [App], key Json.
            string json = File.ReadAllLines(Profile).Single(l => l.StartsWith("Json=")).Substring(5);
            return Lan.JsonClass.JavaScriptDeserialize<List<Lan.ProfileJson>>(json);
        }

        [Fact]
        public void Priorities_and_upload_limits_are_kept_for_the_page_and_each_change_sets_LoadFile()
        {
            Assert.Equal(1, Initialized);
            Send(Command(new byte[] { 0, 1 }, "game.exe,24"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\LAN Manager\NetTraffic", "LoadFile"));
            C_Registry.SetKeyValue(@"Component\LAN Manager\NetTraffic", "LoadFile", 0, Microsoft.Win32.RegistryValueKind.DWord);

            Send(Command(new byte[] { 0, 1 }, "Game.exe,TxLimit,800000"));
            Send(Command(new byte[] { 0, 1 }, "web.exe,-1"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\LAN Manager\NetTraffic", "LoadFile"));
            List<Lan.ProfileJson> rules = Rules();
            Assert.Equal(new[] { "game.exe", "web.exe" }, rules.Select(r => r.appPathName));
            Assert.Equal(24, rules[0].dscpAction);
            Assert.False(rules[0].bAuto);
            Assert.True(rules[0].bSpeed);
            Assert.Equal(800000UL, rules[0].throttleRateActionBitsPerSecond);
            // -1 is the page's automatic choice (its last list entry).
            Assert.True(rules[1].bAuto);
            Assert.Equal(-1, rules[1].dscpAction);

            // An empty limit lifts it; full auto sets every program automatic; Reset drops them all.
            Send(Command(new byte[] { 0, 1 }, "game.exe,TxLimit,"));
            Assert.False(Rules()[0].bSpeed);
            Assert.Equal(0UL, Rules()[0].throttleRateActionBitsPerSecond);
            Send(new byte[] { 0, 4, 1 });
            Assert.All(Rules(), r => Assert.Equal(-1, r.dscpAction));
            Send(Command(new byte[] { 0, 1 }, "Reset"));
            Assert.Empty(Rules());
        }
    }
}
