using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using Xunit;

namespace Suite.Tests
{
    using static EldeTix.DataCenter;

    public class EldeTix_Tests
    {
        private static Define_ToastServer Parse(string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (Define_ToastServer)new DataContractJsonSerializer(typeof(Define_ToastServer)).ReadObject(stream);
            }
        }

        [Fact]
        public void Banner_is_chosen_by_region_then_US_then_first_then_the_single_image()
        {
            var toast = Parse("{\"BannerImage\":\"one.png\",\"BannerImages\":[{\"Region\":\"DE\",\"Content\":\"de.png\"},{\"Region\":\"us\",\"Content\":\"us.png\"}]}");
            Assert.Equal("de.png", toast.GetBannerImageByRegion("de"));
            Assert.Equal("us.png", toast.GetBannerImageByRegion("TW"));
            Assert.Equal("de.png", Parse("{\"BannerImages\":[{\"Region\":\"DE\",\"Content\":\"de.png\"}]}").GetBannerImageByRegion("TW"));
            Assert.Equal("one.png", Parse("{\"BannerImage\":\"one.png\"}").GetBannerImageByRegion("TW"));
        }

        [Fact]
        public void Installer_is_chosen_by_region_or_default_only()
        {
            var requirement = new Requirement
            {
                Installers = new System.Collections.Generic.List<InstallerInfo>
                {
                    new InstallerInfo { Region = "US", URL = "us" },
                    new InstallerInfo { Region = "Default", URL = "default" }
                }
            };
            Assert.Equal("us", requirement.GetInstallerByRegion("us").URL);
            Assert.Equal("default", requirement.GetInstallerByRegion("TW").URL);
            requirement.Installers.RemoveAt(1);
            Assert.Null(requirement.GetInstallerByRegion("TW"));
        }

        // The program's start as 030 and 065 run it, with the central server's platform answer and
        // the recommend data in a temporary Path_Data. Showing a toast and the download window need
        // Windows: read through.
        private static async Task StartWithRecommendData(string command, string toastServerJson)
        {
            string data = Path.Combine(Path.GetTempPath(), "q009_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(data);
            File.WriteAllText(data + "RecommendData.dat", "{\"ToastServer\":" + toastServerJson + "}");
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47684");
            C_Server.Start(request => request.DestID == 9999 && request.Data.Length == 8 && request.Data[7] == 2
                ? Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(new Struct_PlatformInfo { Path_Data = data, Path_ProgramData = data, DisplayLCID = 1033 }))
                : new byte[] { 1 });
            try
            {
                await EldeTix.Program.Start(command);
            }
            finally
            {
                C_Server.Stop();
            }
        }

        [Fact]
        public async Task Launch_gc_runs_the_file_that_the_Chrome_definition_names()
        {
            string marker = Path.Combine(Path.GetTempPath(), "q009_launched_" + Guid.NewGuid().ToString("N"));
            await StartWithRecommendData("/launch_gc", "[{\"Title\":\"Google Chrome\",\"Execution\":{\"FilePath\":\"/bin\",\"FileName\":\"touch\",\"Arguments\":\"" + marker + "\"}}]");

            Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 5000));
            File.Delete(marker);
        }

        [Fact]
        public async Task Rec_toast_shows_no_toast_past_its_count_or_where_its_region_is_blocked()
        {
            try
            {
                // Play Games shown as often as its count allows, Chrome blocked in this region (US when
                // the region can't be read): the run shows nothing and counts nothing.
                UpdateToastRegistryValues(GPG_REG_SUBKEY, 2, 0);
                await StartWithRecommendData("/rec_toast", "[{\"Title\":\"Google Play Games\",\"ToastCount\":2,\"ToastIntervalDay\":7},{\"Title\":\"Google Chrome\",\"ToastCount\":3,\"BlockedInRegion\":[\"us\"]}]");
                Assert.False(GPG_TOAST_SHOW_FLAG);
                Assert.False(GC_TOAST_SHOW_FLAG);
                Assert.Equal(2, ReadToastRegistryValues(GPG_REG_SUBKEY).DisplayCount);
                Assert.Equal(0, ReadToastRegistryValues(GC_REG_SUBKEY).DisplayCount);
            }
            finally
            {
                // Reset, not deleted: Mono's registry saves a changed key a moment later, and a save
                // into a key deleted meanwhile ends the test process.
                UpdateToastRegistryValues(GPG_REG_SUBKEY, 0, 0);
            }
        }
    }
}
