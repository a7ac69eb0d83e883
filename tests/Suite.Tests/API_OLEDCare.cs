using System;
using System.Linq;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The OLED Care pages' back end (API_OLED Care), loaded and reached through the central server.
    // The display timeouts go through Windows' power plan API, which Mono lacks ("Failed"); the
    // user's settings go to a test user's hive under HKEY_USERS; the eye tracker, panel and
    // external monitors are a stand-in that finds none.
    public class API_OLEDCare_Tests : SdkBackendTests
    {
        private readonly string UserSID = "S-1-5-21-SuiteTests-" + Guid.NewGuid().ToString("N");

        public API_OLEDCare_Tests() : base("OLED Care", false)
        {
            CentralServer.PlatformInfo.CurUserSID = UserSID;
        }

        public override void Dispose()
        {
            Registry.Users.DeleteSubKeyTree(UserSID, false);
            base.Dispose();
        }

        [Fact]
        public void Settings_are_kept_with_their_minutes_and_read_back_in_the_pages_fields()
        {
            // Nine fields; no eye tracker gives "null", the minutes start at the pages' defaults.
            Assert.Equal("null;Off;5;Off;10;Off;3;Off;Off", Send("Get_All"));

            Assert.Equal("Failed", Send("Set_BrightnessDown;On;7"));
            Send("Set_ScreenOff;On;15");
            Send("Set_PixelShift;On;x");
            Send("Set_ScreenOff;Off;20");
            Assert.Equal("null;On;7;Off;20;On;3;Off;Off", Send("Get_All"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\OLED Care", "BrightnessDown"));
            Assert.Equal("Succeed", Send("Set_AutoUpdate;On"));
            Assert.Equal("", Send("Set_Unknown;On"));
        }

        [Fact]
        public void Dark_mode_and_taskbar_auto_hide_are_set_for_the_signed_in_user()
        {
            Assert.Equal("Succeed", Send("Set_DarkMode;On"));
            using (RegistryKey key = Registry.Users.OpenSubKey(UserSID + @"\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize"))
            {
                Assert.Equal(0, key.GetValue("AppsUseLightTheme"));
                Assert.Equal(0, key.GetValue("SystemUsesLightTheme"));
            }
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\OLED Care", "DarkMode"));

            // Explorer has not saved its taskbar state for this user: nothing to change.
            Assert.Equal("Failed", Send("Set_HideTaskbar;On"));
            string taskbar = UserSID + @"\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3";
            using (RegistryKey key = Registry.Users.CreateSubKey(taskbar))
                key.SetValue("Settings", Enumerable.Repeat((byte)0x02, 48).ToArray(), RegistryValueKind.Binary);
            Assert.Equal("Succeed", Send("Set_HideTaskbar;On"));
            using (RegistryKey key = Registry.Users.OpenSubKey(taskbar))
                Assert.Equal(0x03, ((byte[])key.GetValue("Settings"))[8]);
            Assert.Equal("null;Off;5;Off;10;Off;3;On;On", Send("Get_All"));
        }
    }
}
