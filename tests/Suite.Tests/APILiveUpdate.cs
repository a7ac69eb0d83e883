using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;
using LU = API_Live_Update;

namespace Suite.Tests
{
    /// <summary>The notebook live-update service (057): its start, its commands and the update-list rules.</summary>
    public class APILiveUpdate_Tests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "APILiveUpdate_" + Guid.NewGuid().ToString("N"));

        public APILiveUpdate_Tests()
        {
            Directory.CreateDirectory(_folder);
            LU.Constants.__FOLDER_PATH_ProgramFilesX86__ = _folder;
            LU.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__ = _folder;
            LU.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__ = _folder;
            LU.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__ = _folder;
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private static string Command(LU.PluginClass plugin, string text)
        {
            return Encoding.UTF8.GetString(plugin.Transfer_Command(Encoding.UTF8.GetBytes(text)));
        }

        private static LU.PluginClass Started(string mkt = "GE66 Raider 10SFS", uint build = 22631)
        {
            var plugin = new LU.PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo { MKT = mkt, OS_BuildNumber = build });
            Assert.Equal(3001, plugin.MainEntry());
            LU.DataCenter._update.Thread_Init.Join();
            return plugin;
        }

        [Fact]
        public void Starts_its_engine_for_the_windows_and_model_it_is_given()
        {
            Started();
            Assert.Equal("win11", LU.DataCenter._update.OS);
            Assert.True(LU.DataCenter._update.IsUpgradedWin11);

            Started("Raider GE78 HX 14VH", 19045);
            Assert.Equal("win10", LU.DataCenter._update.OS);
            Assert.False(LU.DataCenter._update.IsUpgradedWin11);
        }

        [Fact]
        public void Answers_its_commands_and_ignores_others()
        {
            var plugin = new LU.PluginClass();
            byte[] version = LU.DataCenter.CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("2.1.3.0")).ToArray();
            Assert.Equal(new byte[1], plugin.Transfer_Command(version));
            Assert.Equal(new Version(2, 1, 3, 0), LU.DataCenter.UWP_Version);

            Assert.Equal(new byte[1], plugin.Transfer_Command(new byte[0]));
            Assert.Equal(new byte[1], plugin.Transfer_Command(Encoding.UTF8.GetBytes("Unknown;x")));
            Assert.Equal("EMPTY_URL", Command(plugin, "DownloadAndRunAIPPT"));
            Assert.Equal(new byte[1], plugin.Transfer_Command(Encoding.UTF8.GetBytes("SetPathToTempFolder;" + _folder)));
            Assert.Equal(_folder, LU.Constants.__FOLDER_PATH_TEMP_FOLDER__);

            Assert.Equal("OK", Command(plugin, "LogChromeRecord;RecommendAppDownload;us"));
            Assert.Equal("INVALID_ACTION", Command(plugin, "LogChromeRecord;Nothing"));
            Assert.EndsWith(";RecommendAppDownload;US", File.ReadAllLines(Path.Combine(_folder, "GoogleChromeRecommendRecord.txt")).Single());
        }

        [Fact]
        public void Tells_an_RTX_50_series_graphics_card()
        {
            const string vga = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\HWInfo\VGA";
            var plugin = new LU.PluginClass();
            Registry.SetValue(vga, "Chipset_0", "Intel Arc Graphics");
            Registry.SetValue(vga, "Chipset_1", "NVIDIA RTX 5070 Laptop GPU");
            try
            {
                Assert.Equal("True", Command(plugin, "IsRTX50Series"));
                Registry.SetValue(vga, "Chipset_1", "NVIDIA GeForce RTX 4070");
                Assert.Equal("False", Command(plugin, "IsRTX50Series"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\HWInfo", false);
            }
        }

        [Fact]
        public void Fails_an_install_with_nothing_chosen_and_a_rollback_without_its_helper()
        {
            var plugin = Started();
            Assert.Equal("Failed", Command(plugin, "Install"));
            Assert.Equal("No update item selected", LU.DataCenter.InstallResultCode_Reason);
            Assert.Equal("Failed", Command(plugin, "GetProgress"));
            // DriverRollbacker.exe is not beside the plug-in here, so nothing answers on its pipe.
            Assert.Equal(new byte[1], plugin.Transfer_Command(Encoding.UTF8.GetBytes(@"Rollback;PCI\VEN_8086&DEV_A0F0\3&11583659&0&A3")));
        }

        [Fact]
        public void Lists_newer_and_missing_items_and_hands_them_to_the_page()
        {
            var plugin = Started();
            LU.DataSet dataSet = LU.DataCenter._update.MyDataSet;
            dataSet.DrvLst_NeedToBeUpdated.Clear();
            dataSet.DrvLst_InRegistry = new List<LU.Driver> { new LU.Driver { Name = "Control Center", Guid = "{0A4F2E4B-1C2D-4E5F-8A9B-0C1D2E3F4A5B}", DisplayVersion = "2.0.9", Upgrade_Guid = "" } };
            dataSet.DrvLst_InPnPSignedDriver = new List<LU.PnPSignedDriver> { new LU.PnPSignedDriver { DeviceName = "Realtek Audio", HardWareID = @"HDAUDIO\FUNC_01&VEN_10EC&DEV_0295", DriverVersion = "6.0.9000.10" } };
            string json = JsonConvert.SerializeObject(new[]
            {
                new LU.Driver { Name = "Control Center", Guid = "{0a4f2e4b-1c2d-4e5f-8a9b-0c1d2e3f4a5b}", Version = "2.0.10", Type = "Utility", Description = "New tools <a href=\"/support\">notes</a>" },
                new LU.Driver { Name = "Realtek Audio Driver", Guid = "AUDIO", DeviceID = @"HDAUDIO\FUNC_01&VEN_10EC&DEV_0295", Version = "6.0.9000.9", Type = "Audio" },
                new LU.Driver { Name = "Intel Bluetooth", Guid = "BT", Version = "23.1", Type = "Bluetooth" },
            });
            dataSet.CheckForDriverAndAppUpdates(json, LU.Driver.DriverCategory.Driver, "win11");

            // Versions compare part by part as numbers: 2.0.9 is older than 2.0.10, 6.0.9000.10 newer than 6.0.9000.9.
            Assert.Equal(new[] { "Control Center", "Intel Bluetooth" }, dataSet.DrvLst_NeedToBeUpdated.Select(d => d.Name));
            LU.Driver app = dataSet.DrvLst_NeedToBeUpdated[0];
            Assert.Equal(LU.Driver.FoundInLocalBy.Registry, app.FoundIn);
            Assert.Equal("2.0.9", app.InstalledVersion);
            Assert.Equal("https://www.vendor.example/support", app.DescriptionLink);
            Assert.Equal("Not installed", dataSet.DrvLst_NeedToBeUpdated[1].InstalledVersion);

            LU.DataCenter.IsScanThreadBusy = false;
            LU.DataCenter.ResultCode = "Succeed";
            List<LU.Driver> handedOver = JsonConvert.DeserializeObject<List<LU.Driver>>(Command(plugin, "GetScanResult"));
            Assert.Equal(2, handedOver.Count);
            Assert.True(handedOver.All(d => d.ServerHasNewerVersion && d.OS == "win11"));
            LU.DataCenter.ResultCode = "Failed";
            Assert.Equal("Failed", Command(plugin, "GetScanResult"));

            dataSet.SaveStoredUpdatesToFile(dataSet.DrvLst_NeedToBeUpdated);
            Assert.Equal(2, dataSet.LoadStoredUpdatesFromFile().Count);
        }

        [Fact]
        public void Finds_the_upgrade_code_of_an_installed_msi_product()
        {
            Guid product = new Guid("12345678-9ABC-DEF0-1234-56789ABCDEF0");
            Guid upgrade = new Guid("0FEDCBA9-8765-4321-0FED-CBA987654321");
            // The installer keeps both codes packed: the first three groups reversed, then each byte's two digits swapped.
            const string packedUpgrade = "9ABCDEF056781234F0DEBC9A78563412";
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Classes\Installer\UpgradeCodes\" + packedUpgrade, "87654321CBA90FED21436587A9CBED0F", "");
            try
            {
                Assert.Equal(upgrade, CommonAPI.RegistryHelper.GetUpgradeCode(product));
                Assert.Null(CommonAPI.RegistryHelper.GetUpgradeCode(Guid.NewGuid()));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Classes\Installer\UpgradeCodes\" + packedUpgrade, false);
            }
        }
    }
}
