using PELRAVEL.TerminalServer;
using Xunit;
using EX_JSON = CS_CommonAPI.EX_JSON;

namespace Suite.Tests
{
    // The terminal server's request handling (DataResponse) and engines reach its DataCenter, which
    // holds the WPF power window, so under Mono only its package data is tested: the package that
    // "DownloadModule"/"RunSetupModule" carry in and "QueryDownloadStatus" hands back, through EX_JSON
    // as the UI and the server use it.
    public class PELRAVELTerminalServer_Tests
    {
        private const string Package =
            "{\"Component\":\"Fan Tool\",\"AppType\":3,\"ProgressStatus\":21,\"LocalVer\":\"1.0.0.7\",\"DependentIndex\":0," +
            "\"Dependent\":[{\"UIVer\":\"2.1\",\"OnlineVer\":\"1.2.3.4\",\"File\":\"Fan_Setup.exe\",\"CRC\":\"AB12\"}]," +
            "\"ArrDependentModule\":[{\"Component\":\"Driver\",\"TargetURL\":\"u/Driver.exe\",\"TargetFile\":\"Driver.exe\",\"TargetCRC\":\"CD34\"}]," +
            "\"ArrMainModule\":[\"Suite\"]}";

        [Fact]
        public void A_package_from_the_UI_parses_with_its_versions_and_dependent_modules_and_goes_back_whole()
        {
            PackageDetailV1 detail = EX_JSON.JSONDeSerializer<PackageDetailV1>(Package);

            Assert.Equal(Enum_AppType.EnableWithDependent, detail.AppType);
            Assert.Equal(Enum_ProgressStatus.WaitInstall, detail.ProgressStatus);
            Assert.Equal(new[] { 1, 0, 0, 7 }, detail._LocalVer_Arr);
            Assert.Equal(new[] { 2, 1, 0, 0 }, detail.Dependent[0]._UIVer_Arr);
            Assert.Equal(new[] { 1, 2, 3, 4 }, detail.Dependent[0]._OnlineVer_Arr);
            Assert.Equal("Driver.exe", detail.ArrDependentModule[0].TargetFile);
            Assert.False(detail.ArrDependentModule[0].IsDownloaded);

            detail.ArrDependentModule[0].IsDownloaded = true;
            detail.ProgressStatus = Enum_ProgressStatus.DownloadComplete;
            PackageDetailV1 reply = EX_JSON.JSONDeSerializer<PackageDetailV1>(EX_JSON.JSONSerializer(detail));
            Assert.True(reply.ArrDependentModule[0].IsDownloaded);
            Assert.Equal(Enum_ProgressStatus.DownloadComplete, reply.ProgressStatus);
            Assert.Equal("CD34", reply.ArrDependentModule[0].TargetCRC);
            Assert.Equal(new[] { "Suite" }, reply.ArrMainModule);
            Assert.Equal(new[] { 1, 2, 3, 4 }, reply.Dependent[0]._OnlineVer_Arr);
        }

        [Theory]
        [InlineData("1.x.3")]
        [InlineData("1.2.3.4.5")]
        [InlineData(null)]
        public void A_version_that_is_not_up_to_four_numbers_reads_as_zeros(string version)
        {
            var dependent = new PackageDependentV1 { OnlineVer = version };
            Assert.Equal(new int[4], dependent._OnlineVer_Arr);
        }
    }
}
