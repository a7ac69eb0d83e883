using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using API_Coreliquid;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using DataCenter = API_Coreliquid.DataCenter;

namespace Suite.Tests
{
    // 072_APICoreliquid, the "Coreliquid" SDK plug-in (API_Coreliquid.dll), on a machine with no cooler.
    // C_Coreliquid's constructor starts a WMI registry watcher, which Mono cannot host (its finalizer
    // kills the process), so where a command needs the cooler object it is made without its
    // constructor and given the device classes its field initializers would make.
    public class APICoreliquid_Tests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public APICoreliquid_Tests()
        {
            Directory.CreateDirectory(root);
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
        }

        public void Dispose()
        {
            DataCenter._Coreliquid = null;
            DataCenter.ArrHWDevice_Definition = null;
            DataCenter.ArrDeviceStatus.Clear();
            DataCenter.ArrTargetIndex.Clear();
            Directory.Delete(root, true);
        }

        private static C_Coreliquid CoolerWithoutDevice()
        {
            var cooler = (C_Coreliquid)FormatterServices.GetUninitializedObject(typeof(C_Coreliquid));
            cooler.device_7ZW0 = new PELRAVEL_7ZW0Led();
            return cooler;
        }

        [Fact]
        public void Declines_to_load_on_a_notebook()
        {
            var plugin = new PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo { PlatformType = Enum_Platform.NB, Path_Log = root, Path_Data = root });
            Assert.Equal(0, plugin.MainEntry());
            Assert.Null(DataCenter._Coreliquid);
        }

        [Fact]
        public void Devices_are_found_by_hardware_id_endings_and_reported_to_the_ui()
        {
            DataCenter.PlatformInfo = new Struct_PlatformInfo
            {
                HIDInfo = new List<Struct_DriverInfo>
                {
                    new Struct_DriverInfo { HardwareID = @"HID\VID_0DB0&PID_B130" },
                    new Struct_DriverInfo { HardwareID = @"HID\VID_1462&PID_7C00" },
                    new Struct_DriverInfo { HardwareID = @"HID\VID_0DB0&PID_E749" },
                }
            };
            DataCenter.ArrHWDevice_Definition = new List<HWDevice_Definition_V1>
            {
                // Both interfaces present: found, named by its first marketing name.
                new HWDevice_Definition_V1 { HWID = "VID_0DB0&PID_B130", HWID_LED = "VID_1462&PID_7C00", HWType = 2, ArrMKT = new List<string> { "S360" } },
                // Its LED interface is missing: not found.
                new HWDevice_Definition_V1 { HWID = "VID_0DB0&PID_B130", HWID_LED = "VID_1462&PID_0000", HWType = 3, ArrMKT = new List<string> { "D360" } },
                // A power supply needs only its own ID.
                new HWDevice_Definition_V1 { HWID = "VID_0DB0&PID_E749", HWType = 11, ArrMKT = new List<string> { "PSU" } },
                new HWDevice_Definition_V1 { HWID = "", HWType = 1, ArrMKT = new List<string> { "none" } },
            };

            Assert.True(new EX_DeviceEngine().ParseDevice());

            Assert.Equal(new[] { 0, 2 }, DataCenter.ArrTargetIndex);
            Assert.True(DataCenter.bPSU_Exist);
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Coreliquid\Fan", "ConnectStatus"));

            byte[] reply = new PluginClass().Transfer_Command(new byte[] { 0x02, 0x06, 0x08, 0x02, 0x01, 0x00, 0x00, 0x01 });
            var status = EX_JSON.JSONDeSerializer<List<StructData_DeviceStatus>>(Encoding.UTF8.GetString(reply));
            Assert.Equal(new[] { 2, 11 }, status.Select(x => x.HWType));
            Assert.Equal("S360", status[0].DeviceDisplay);
            Assert.Equal("VID_1462&PID_7C00", status[0].HWID_LED);
        }

        [Fact]
        public void Without_a_definition_list_nothing_is_found()
        {
            DataCenter.PlatformInfo = new Struct_PlatformInfo();
            C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "ConnectStatus", 1, RegistryValueKind.DWord);
            Assert.False(new EX_DeviceEngine().ParseDevice());
            Assert.False(C_Registry.IsKeyNameExist(@"Component\Coreliquid\Fan", "ConnectStatus"));
        }

        [Fact]
        public void Text_and_status_commands_answer_for_a_missing_cooler()
        {
            DataCenter._Coreliquid = CoolerWithoutDevice();
            var plugin = new PluginClass();

            Assert.Equal(new byte[] { 0x02 }, plugin.Transfer_Command(Encoding.UTF8.GetBytes("CheckCoreliquid")));
            Assert.Equal("0", Encoding.UTF8.GetString(plugin.Transfer_Command(Encoding.UTF8.GetBytes("CheckFWver"))));
            Assert.Equal("0;0;0;0;0;0;", Encoding.UTF8.GetString(plugin.Transfer_Command(Encoding.UTF8.GetBytes("GetCoreliquidData"))));
            // CMD_IsConnected: 2 = not connected.
            Assert.Equal(new byte[] { 0x02 }, plugin.Transfer_Command(new byte[] { 0x00, 0x00 }));
            // CMD_GetModelSeries: nothing while the series is unknown, so 027 keeps its own.
            DataCenter._Coreliquid.ModelSeries = -1;
            Assert.Empty(plugin.Transfer_Command(new byte[] { 0x01, 0x08 }));
        }

        [Fact]
        public async System.Threading.Tasks.Task A_screen_command_returns_when_the_usb_mutex_is_missing()
        {
            // No Global\Access_USB_Sensors handle: the command gives up after its three tries.
            DataCenter._Coreliquid = CoolerWithoutDevice();
            DataCenter.IntPtr_MCU = IntPtr.Zero;
            var plugin = new PluginClass();

            var command = System.Threading.Tasks.Task.Run(() => plugin.Transfer_Command(new byte[] { 0x03, 0x0c }.Concat(Encoding.UTF8.GetBytes("1")).ToArray()));
            Assert.Same(command, await System.Threading.Tasks.Task.WhenAny(command, System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.True(DataCenter.bIsMonitorRun);
        }

        [Fact]
        public void Registry_commands_store_the_named_value_after_an_optional_two_byte_gap()
        {
            var plugin = new PluginClass();
            byte[] setFan = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x01 };
            byte[] setLCD = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x03 };

            plugin.Transfer_Command(setFan.Concat(Encoding.UTF8.GetBytes("Mode,Silent")).ToArray());
            plugin.Transfer_Command(setLCD.Concat(new byte[] { 0, 0 }).Concat(Encoding.UTF8.GetBytes("Location,Taipei")).ToArray());

            Assert.Equal("Silent", C_Registry.GetKeyValue(@"Component\Coreliquid\Fan", "Mode"));
            Assert.Equal("Taipei", C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Location"));
        }
    }
}
