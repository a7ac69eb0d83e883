using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The support page's (071) flash-tool setup, sent to the support plug-in (065) through the
    /// central server's router as the page sends it; the page polls the status until it reads 2.
    /// </summary>
    public class APISupport_FlashTool_Tests : SdkBackendTests
    {
        private static readonly byte[] CMD_Common_RunAMDVbFlashSetup = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x03 };
        private static readonly byte[] CMD_Common_RunAMDVbFlashStatus = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x04 };

        public APISupport_FlashTool_Tests() : base("Support", false)
        {
        }

        [Fact]
        public void The_setup_the_page_names_runs_and_its_status_ends_the_pages_wait()
        {
            Assert.Equal(1, Initialized);
            // A missing setup is refused and its status is at once "ended" (2), so the page stops polling.
            Assert.Equal(new byte[] { 0 }, Send(Command(CMD_Common_RunAMDVbFlashSetup, "/nonexistent/AMDVbFlash.exe")));
            Assert.Equal(new byte[] { 2 }, Send(CMD_Common_RunAMDVbFlashStatus));

            string setup = Path.Combine(Path.GetTempPath(), "SuiteTests_AMDVbFlash.sh");
            File.WriteAllText(setup, "#!/bin/sh\nsleep 1\n");
            System.Diagnostics.Process.Start("chmod", "+x " + setup).WaitForExit();
            try
            {
                Assert.Equal(new byte[] { 1 }, Send(Command(CMD_Common_RunAMDVbFlashSetup, setup)));
                Assert.Equal(new byte[] { 1 }, Send(CMD_Common_RunAMDVbFlashStatus));
                Assert.True(Wait(() => Send(CMD_Common_RunAMDVbFlashStatus)[0] == 2));
            }
            finally
            {
                File.Delete(setup);
            }
        }
    }

    /// <summary>The support plug-in (065): its start on the central server's base data and its commands.</summary>
    public class APISupport_Tests : IDisposable
    {
        private static readonly byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        private static readonly byte[] CMD_LU_Data_Get = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        private static readonly byte[] CMD_LU_UpdateStatus = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x03 };
        private static readonly byte[] CMD_LU_UpdateFinish = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x06 };
        private static readonly byte[] CMD_LU_GC_Popup = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x08 };
        private static readonly byte[] CMD_Store_Data_Get = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x01, 0x01 };

        private readonly API_Support.PluginClass Plugin = new API_Support.PluginClass();
        private readonly Struct_PlatformInfo PlatformInfo = new Struct_PlatformInfo
        {
            Path_Root = Path.GetTempPath(),
            Path_Log = Path.Combine(Path.GetTempPath(), "SuiteTests_Support") + "/"
        };

        public APISupport_Tests()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            API_Support.DataCenter._BaseData = null;
            API_Support.DataCenter.IsParsing = 0;
            API_Support.DataCenter.NetworkAvailable = false;
            API_Support.DataCenter.IsUpdating = false;
            Plugin.Transfer_StructData(PlatformInfo);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(C_Registry.RootPath, false);
        }

        /// <summary>Starts the plug-in with a "Kernel" that answers the base-data request with BaseData.</summary>
        private int Start(string BaseData)
        {
            Plugin.Transfer_ToAPI((name, data) => name == "Kernel" && CS_CommonAPI.C_API.CompareBytes(data, new byte[] { 5, 3, 1, 8, 0, 0, 1, 2 }) == 0 ? Encoding.UTF8.GetBytes(BaseData) : new byte[0]);
            return Plugin.MainEntry();
        }

        [Fact]
        public void Starts_only_with_base_data_and_lists_the_store_apps_for_the_network_adapters()
        {
            Assert.Equal(-1001, Start(""));

            PlatformInfo.LANInfo.Add(new Struct_DriverInfo { HardwareID = @"PCI\VEN_8086&DEV_15F3", Provider = "Intel" });
            PlatformInfo.LANInfo.Add(new Struct_DriverInfo { HardwareID = @"PCI\VEN_10EC&DEV_8125", Provider = "Microsoft" });
            string baseData = "{\"Define_Store\":["
                + "{\"iType\":1,\"DisplayStr\":\"Intel LAN app\",\"DeviceID\":[\"ven_8086\"]},"
                + "{\"iType\":1,\"DisplayStr\":\"Inbox driver app\",\"DeviceID\":[\"VEN_10EC\"]},"
                + "{\"iType\":2,\"DisplayStr\":\"Audio app\",\"DeviceID\":[\"VEN_10EC\"]}]}";
            Assert.Equal(1, Start(baseData));

            var apps = EX_JSON.JSONDeSerializer<List<API_Support.Define_Store>>(Plugin.Transfer_Command(CMD_Store_Data_Get));
            Assert.Equal(new[] { "Intel LAN app" }, apps.Select(x => x.DisplayStr));
        }

        [Fact]
        public void The_update_list_reply_tells_parsing_and_no_network_apart()
        {
            API_Support.DataCenter.IsParsing = 1;
            Assert.Equal(new byte[] { 2 }, Plugin.Transfer_Command(CMD_LU_Data_Get));
            API_Support.DataCenter.IsParsing = 0;
            Assert.Equal(new byte[] { 255 }, Plugin.Transfer_Command(CMD_LU_Data_Get));
            API_Support.DataCenter.NetworkAvailable = true;
            Assert.Equal("[]", Encoding.UTF8.GetString(Plugin.Transfer_Command(CMD_LU_Data_Get)));

            // No update running: the status reply is the finish command.
            Assert.Equal(CMD_LU_UpdateFinish, Plugin.Transfer_Command(CMD_LU_UpdateStatus));
        }

        [Fact]
        public void A_scan_that_fails_still_resumes_the_MCU_and_the_display()
        {
            // The vendor scan library is missing here, so the scan throws after the MCU and the display were paused.
            var sent = new List<byte[]>();
            PlatformInfo.VGAInfo = new List<Struct_VGAInfo> { new Struct_VGAInfo { HardwareID = @"PCI\VEN_10DE&DEV_2684" } };
            Plugin.Transfer_ToAPI((name, data) => { lock (sent) sent.Add(data); return CS_CommonAPI.C_API.CompareBytes(data, new byte[] { 5, 3, 1, 8, 0, 0, 1, 2 }) == 0 ? Encoding.UTF8.GetBytes("{\"Define_LU_Type\":[]}") : new byte[0]; });
            API_Support.DataCenter.Support_Live_Update = 1;
            try
            {
                Assert.Equal(1, Plugin.MainEntry());
                Plugin.Transfer_Command(new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 });
                Assert.True(System.Threading.SpinWait.SpinUntil(() => API_Support.DataCenter.IsParsing == 2, 30000));
                if (sent.Any(x => CS_CommonAPI.C_API.CompareBytes(x, API_Support.DataCenter.CMD_CC_Engine_SuspendMCU) == 0))
                {
                    Assert.Contains(sent, x => CS_CommonAPI.C_API.CompareBytes(x, API_Support.DataCenter.CMD_CC_Engine_ResumeMCU) == 0);
                    Assert.Contains(sent, x => CS_CommonAPI.C_API.CompareBytes(x, API_Support.DataCenter.CMD_EZ_Display_Enable) == 0);
                }
            }
            finally
            {
                API_Support.DataCenter.Support_Live_Update = 0;
            }
        }

        [Fact]
        public void Records_the_UI_version_that_showed_the_popup_and_answers_0_to_unknown_commands()
        {
            Assert.Equal(new byte[] { 0 }, Plugin.Transfer_Command(CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("2.0.1.5")).ToArray()));
            Assert.Equal(new byte[] { 0 }, Plugin.Transfer_Command(CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("abc")).ToArray()));
            Plugin.Transfer_Command(CMD_LU_GC_Popup);
            Assert.Equal("2.0.1.5", C_Registry.GetKeyValue(@"Component\Support", "LastGCPopupVersion"));

            Assert.Equal(new byte[] { 0 }, Plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 1, 9, 9, 9 }));
            Assert.Equal(new byte[] { 0 }, Plugin.Transfer_Command(new byte[0]));
        }
    }
}
