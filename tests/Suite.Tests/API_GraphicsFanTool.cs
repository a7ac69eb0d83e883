extern alias API_Engine;
using System.Collections.Generic;
using CS_CommonAPI;
using PELRAVEL.CentralServer;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;
using Engine = API_Engine::API_Engine;

namespace Suite.Tests
{
    // The fan tool's back end (API_Graphics Fan Tool), loaded and reached through the central
    // server, with the engine (016) beside it under its component name.
    public class API_GraphicsFanTool_Tests : SdkBackendTests
    {
        private const int EngineID = 1001;
        private static readonly byte[] CMD_VGA_GetZeroFrozr = { 5, 3, 1, 8, 2, 0, 3, 0 };

        public API_GraphicsFanTool_Tests() : base("Graphics Fan Tool", false)
        {
        }

        public override void Dispose()
        {
            Engine.DataCenter.VGA_Engine = null;
            Engine.DataCenter.SupportVGA = false;
            base.Dispose();
        }

        /// <summary>The engine with one card that no graphics library under Mono drives.</summary>
        private static void StartEngine()
        {
            Engine.DataCenter.PlatformInfo = new Struct_PlatformInfo();
            Engine.DataCenter.PlatformInfo.Graphics_CardSettings.Add(new Struct_PlatformInfo.Struct_GraphicsCardSettings { Manufacturer = Enum_Manufacturer.Intel });
            Engine.DataCenter.VGA_Engine = new Engine.C_VGA_Engine();
            Engine.DataCenter.VGA_Engine.ArrCurDataV2.Add(new Struct_VGA_EngineV2 { FanRPMs = new List<int>(), FanDutys = new List<int>() });
            Engine.DataCenter.SupportVGA = true;
            CentralServer.DynamicLoading.List_IPlugin_SDK.Add(new Struct_IPlugin_SDK { ComponentName = "Engine", ID = EngineID, _IPlugin = new Engine.PluginClass(), Initialized = 1 });
        }

        private static byte[] SendEngine(byte[] Data)
        {
            return C_Features.DataResponse(new Struct_RequestData { SourceID = 1, DestID = EngineID, Data = Data });
        }

        [Fact]
        public void Zero_fan_switch_is_saved_for_the_engine_and_switched_through_it()
        {
            StartEngine();

            // No graphics library takes the card here, so the engine answers "not done" (0), but
            // its switch follows, as the page then reads it.
            Assert.Equal(new byte[] { 0 }, Send(new byte[] { 0x00, 0x01 }));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr"));
            Assert.Equal(1, SendEngine(CMD_VGA_GetZeroFrozr)[1]);

            Send(new byte[] { 0x00, 0x02 });
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr"));
            Assert.Equal(0, SendEngine(CMD_VGA_GetZeroFrozr)[1]);
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\Engine", "ZeroFrozrStatus"));

            // After a resume the user scenario plug-in (034) has the saved choice applied again.
            Engine.DataCenter.VGA_Engine.bZeroFrozr_Switch = true;
            Send(new byte[] { 0x00, 0x03 });
            Assert.False(Engine.DataCenter.VGA_Engine.bZeroFrozr_Switch);
        }

        [Fact]
        public void Without_the_engine_or_a_saved_choice_nothing_is_switched()
        {
            Assert.Equal(new byte[] { 0 }, Send(new byte[] { 0x00, 0x03 }));
            Assert.Equal(new byte[] { 0 }, Send(new byte[] { 0x00, 0x01 }));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr"));
            Assert.Empty(Send(new byte[] { 0x02, 0x01 }));
        }
    }
}
