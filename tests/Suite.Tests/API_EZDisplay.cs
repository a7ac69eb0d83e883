extern alias API_Engine;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using PELRAVEL.CentralServer;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;
using Engine = API_Engine::API_Engine;

namespace Suite.Tests
{
    // The EZ Display page's back end (API_EZ Display), loaded and reached through the central
    // server. Its displays are a stand-in that finds none; the board's fans come from the engine
    // (016) beside it.
    public class API_EZDisplay_Tests : SdkBackendTests
    {
        public API_EZDisplay_Tests() : base("EZ Display", false)
        {
        }

        public override void Dispose()
        {
            Engine.DataCenter.CC_Engine = null;
            base.Dispose();
        }

        [Fact]
        public void The_boards_support_is_written_for_the_page_at_the_start_and_with_each_device_list()
        {
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\EZ Display", "IsSupportMB"));

            // Once the engine has found the board's controller (3 enabled), the next list says so.
            C_Registry.SetKeyValue(@"Component\SDK", "IsSupport_MB", 3, RegistryValueKind.DWord);
            Send(new byte[] { 0x01 });
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\EZ Display", "IsSupportMB"));
        }

        [Fact]
        public void Registry_commands_keep_the_values_the_displays_apps_and_the_page_read()
        {
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 0x04 }, "CMD;ThemeSetup,SN1")));
            Assert.Equal("ThemeSetup,SN1", C_Registry.GetKeyValue(@"Component\EZ Display\ViewXPander", "CMD"));
            Send(Command(new byte[] { 0x0D, 0x01 }, "Cursor_Lock,1"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\EZ Display\ViewXPander", "Cursor_Lock"));

            Send(Command(new byte[] { 0x0C, 0x02 }, "VideoURL2,https://example.test/v?a=1,b=2"));
            Assert.Equal("https://example.test/v?a=1,b=2", C_Registry.GetKeyValue(@"Component\EZ Display\P_System", "VideoURL2"));
            Send(Command(new byte[] { 0x0C, 0x03 }, "Degree,90"));
            Assert.Equal(90, C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "Degree"));
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 0x0C, 0x03 }, "Degree,left")));

            // The display mode follows the hardware monitor or the clock that the page applies.
            Send(Command(new byte[] { 0x0C, 0x00 }, "HWMonitor-2;CPU_Temp,GPU_Usage"));
            Assert.Equal("HWMonitor-2", C_Registry.GetKeyValue(@"Component\EZ Display\P_System", "HW_MonitorStyle"));
            Assert.Equal("CPU_Temp,GPU_Usage", C_Registry.GetKeyValue(@"Component\EZ Display\P_System", "ShowHWMnoitor_Item"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "Current_Style"));
            Send(Command(new byte[] { 0x0C, 0x01 }, "clock-3"));
            Assert.Equal("clock-3", C_Registry.GetKeyValue(@"Component\EZ Display\P_System", "Clock_Style"));
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "Current_Style"));
        }

        [Fact]
        public void Fan_query_names_the_boards_fans_from_the_engine()
        {
            Assert.Empty(Send(new byte[] { 0x0C, 0x04 }));

            Engine.DataCenter.CC_Engine = new Engine.C_CC_Engine { SM_Cur = new Struct_CC_Engine { FanCounts = 6, CurFanID = new[] { 1, 2, 4, 5, 12, 15, 6 } } };
            CentralServer.DynamicLoading.List_IPlugin_SDK.Add(new Struct_IPlugin_SDK { ComponentName = "Engine", ID = 1001, _IPlugin = new Engine.PluginClass(), Initialized = 1 });
            Assert.Equal("CPU_Fan,PUMP_Fan,System_Fan_1,System_Fan_2,JAF_Fan", Encoding.UTF8.GetString(Send(new byte[] { 0x0C, 0x04 })));
        }
    }
}
