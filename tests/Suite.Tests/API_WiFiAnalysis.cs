using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Suite.Tests
{
    // The WiFi Analysis page's back end (API_WiFi Analysis), loaded and reached through the central
    // server. It reads the adapters from Windows' netsh; here a netsh of the test's own, first on
    // PATH, prints what Windows 11's prints for two adapters, one of them with the 6 GHz band.
    public class API_WiFiAnalysis_Tests : SdkBackendTests
    {
        internal const string Wifi6E = "0a1b2c3d-0000-4000-8000-000000000001";
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "netsh_" + Guid.NewGuid().ToString("N"));
        private readonly string PathBefore = Environment.GetEnvironmentVariable("PATH");

        public API_WiFiAnalysis_Tests() : base("WiFi Analysis", false)
        {
            FakeNetsh(Folder);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", PathBefore);
            Directory.Delete(Folder, true);
            base.Dispose();
        }

        /// <summary>Puts a netsh answering "wlan show interfaces" and "wlan show drivers" first on PATH.</summary>
        internal static void FakeNetsh(string Folder)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "interfaces.txt"),
                "\nThere are 2 interfaces on the system:\n\n" +
                "    Name                   : Wi-Fi\n    Description            : Wi-Fi 6E AX211\n    GUID                   : " + Wifi6E + "\n    State                  : connected\n\n" +
                "    Name                   : Wi-Fi 2\n    Description            : Wi-Fi 6 AX200\n    GUID                   : 0a1b2c3d-0000-4000-8000-000000000002\n    State                  : disconnected\n");
            File.WriteAllText(Path.Combine(Folder, "drivers.txt"),
                "\nInterface name: Wi-Fi\n\n    Driver                    : Wi-Fi 6E AX211 160MHz\n    Radio types supported     : 802.11b 802.11g 802.11n 802.11a 802.11ac 802.11ax\n" +
                "    Number of supported bands : 3\n                                2.4 GHz  [ 0 MHz - 0 MHz]\n                                5 GHz    [ 0 MHz - 0 MHz]\n                                6 GHz    [ 0 MHz - 0 MHz]\n\n" +
                "Interface name: Wi-Fi 2\n\n    Driver                    : Wi-Fi 6 AX200 160MHz\n    Radio types supported     : 802.11ax\n" +
                "    Number of supported bands : 2\n                                2.4 GHz  [ 0 MHz - 0 MHz]\n                                5 GHz    [ 0 MHz - 0 MHz]\n");
            string script = Path.Combine(Folder, "netsh");
            File.WriteAllText(script, "#!/bin/sh\ncat \"$(dirname \"$0\")/$3.txt\"\n");
            Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", Folder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        [Fact]
        public void Only_the_adapter_whose_driver_takes_6_GHz_is_named_and_without_netsh_the_page_gets_null()
        {
            Assert.Equal(1, Initialized);
            // The page splits the reply on '_' and compares each piece with "{" + its adapter's GUID + "}".
            Assert.Equal("{" + Wifi6E + "}", Send("Display6E_Button"));

            File.WriteAllText(Path.Combine(Folder, "drivers.txt"), "Interface name: Wi-Fi\n\n    Driver : Wi-Fi 6 AX200\n    2.4 GHz\n    5 GHz\n");
            Assert.Equal("null", Send("Display6E_Button"));
            Assert.Empty(Send("Display6E"));
        }
    }
}
