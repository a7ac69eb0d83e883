extern alias UC_Utility;
using CS_CommonAPI;
using Xunit;
using Terminal = PELRAVEL.TerminalServer;
using Versions = UC_Utility::UC_Utility.StringExtensions;

namespace Suite.Tests
{
    // 014 (UC_Utility, the Feature Sets page) keeps its state in DataCenter, which holds WPF pages, so
    // its pages and its monitor loop (EX_Main.T_MonitorStatus) are read through. What runs here: the
    // package the loop hands the terminal server (017) as JSON and the replies it reads back, and the
    // version rule that marks an installed package for update.
    public class UCDynamic014_Tests
    {
        static Terminal.PackageDetailV1 Send(PackageDetailV1 package)
        {
            return EX_JSON.JSONDeSerializer<Terminal.PackageDetailV1>(EX_JSON.JSONSerializer(package));
        }

        static Enum_ProgressStatus Reply(Terminal.Enum_ProgressStatus status)
        {
            var reply = new Terminal.PackageDetailV1 { ProgressStatus = status };
            return EX_JSON.JSONDeSerializer<PackageDetailV1>(EX_JSON.JSONSerializer(reply)).ProgressStatus;
        }

        [Fact]
        public void Queued_setups_reach_the_terminal_server_as_the_states_it_acts_on_and_its_replies_read_back()
        {
            // An install the download step queued (EX_Main sets WaitProcess after DLDone) ...
            var package = new PackageDetailV1 { Component = "Fan Tool", AppType = Enum_AppType.ThroughApp, ProgressStatus = Enum_ProgressStatus.WaitProcess };
            Terminal.PackageDetailV1 received = Send(package);
            Assert.Equal(Terminal.Enum_ProgressStatus.WaitInstall, received.ProgressStatus);
            Assert.Equal(Terminal.Enum_AppType.EnableWithDependent, received.AppType);
            Assert.Equal("Fan Tool", received.Component);

            // ... and an uninstall the package card queued (UC_PackageItem sets UNINSTALL_WAITING).
            package.ProgressStatus = Enum_ProgressStatus.UNINSTALL_WAITING;
            Assert.Equal(Terminal.Enum_ProgressStatus.WaitUninstall, Send(package).ProgressStatus);
            Assert.Equal(Enum_ProgressStatus.RunUnInstallStandby, package.ProgressStatus);

            Assert.Equal(Enum_ProgressStatus.DLdowning, Reply(Terminal.Enum_ProgressStatus.Downloading));
            Assert.Equal(Enum_ProgressStatus.DLStop, Reply(Terminal.Enum_ProgressStatus.DownloadCRCFail));
            Assert.Equal(Enum_ProgressStatus.DLDone, Reply(Terminal.Enum_ProgressStatus.DownloadComplete));
            Assert.Equal(Enum_ProgressStatus.RunSetupModuleDone, Reply(Terminal.Enum_ProgressStatus.InstallComplete));
            Assert.Equal(Enum_ProgressStatus.RunUnInstallModuleFail, Reply(Terminal.Enum_ProgressStatus.UninstallFail));
        }

        [Theory]
        [InlineData("1.0.10.0", "1.0.9.0", 1)]
        [InlineData("2.0.0.1", "2.0.0.1", 0)]
        [InlineData("1.0.9", "1.0.10", -1)]
        public void An_online_version_numerically_above_the_local_one_is_an_update(string online, string local, int expected)
        {
            Assert.Equal(expected, Versions.CompareVersion(online, local));
        }
    }
}
