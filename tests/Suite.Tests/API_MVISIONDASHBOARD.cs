using System;
using System.Collections.Generic;
using System.Linq;
using CS_CommonAPI;
using PelravelHid;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The M-VISION DASHBOARD page's back end (API_M-VISION DASHBOARD), the same code as the DYNAMIC
    // DASHBOARD's: what differs is where the page reads, the lighting component's key. The commands
    // both pages send alike are tested through the DYNAMIC DASHBOARD's back end.
    public class API_MVISIONDASHBOARD_Tests : SdkBackendTests
    {
        private static readonly Func<IEnumerable<string>> SetupApiPaths = HID_Basic.ListDevicePaths;
        private const string LCD = @"Component\Mystic Light\LCD";

        public API_MVISIONDASHBOARD_Tests() : base("M-VISION DASHBOARD", false)
        {
        }

        public override void Dispose()
        {
            HID_Basic.ListDevicePaths = SetupApiPaths;
            CentralServer.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin.Release();
            base.Dispose();
        }
    }
}
