using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Microsoft.Win32;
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

        [Fact]
        public void Toast_count_and_next_time_round_trip_through_the_registry()
        {
            try
            {
                Assert.Equal((0, DateTime.MinValue), ReadToastRegistryValues("q018"));

                UpdateToastRegistryValues("q018", 3, 7);
                var (count, next) = ReadToastRegistryValues("q018");

                Assert.Equal(3, count);
                Assert.Equal(DateTimeKind.Utc, next.Kind);
                Assert.InRange(next, DateTime.UtcNow.AddDays(7).AddMinutes(-1), DateTime.UtcNow.AddDays(7));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(TOAST_SERVER_REG_ROOT + @"\q018", false);
            }
        }
    }
}
