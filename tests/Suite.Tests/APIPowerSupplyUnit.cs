using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using API_Power_Supply_Unit;
using CS_CommonAPI;
using PELRAVEL.CentralServer;
using Xunit;
using DataCenter = API_Power_Supply_Unit.DataCenter;

namespace Suite.Tests
{
    public class APIPowerSupplyUnit_Tests
    {
        [Fact]
        public void Start_goes_on_where_the_ARM64_check_is_missing()
        {
            // Mono has no kernel32 IsWow64Process2, as older Windows lacks it: the platform counts
            // as not ARM64, and with no SDK version in the registry the start ends there with 0.
            var plugin = CentralServerTests.NewPlugin<PluginClass>();
            Assert.Equal(0, plugin.MainEntry());
            Assert.False(DataCenter.isArm64);
        }

        [Fact]
        public void Stores_the_zero_fan_setting_and_answers_other_commands_with_a_zero_byte()
        {
            var plugin = CentralServerTests.NewPlugin<PluginClass>();
            byte[] reply = plugin.Transfer_Command(new byte[] { 6, 4 }.Concat(Encoding.UTF8.GetBytes("1")).ToArray());
            Assert.Equal(new byte[1], reply);
            Assert.Equal("1", C_Registry.GetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode"));

            Assert.Equal(new byte[1], plugin.Transfer_Command(Encoding.UTF8.GetBytes("Unknown")));
            // With no supply object yet, the text command is answered with ASCII "0".
            Assert.Equal("0", Encoding.ASCII.GetString(plugin.Transfer_Command(Encoding.UTF8.GetBytes("Connected"))));
        }

        [Fact]
        public void Device_change_keeps_only_HID_devices_and_drops_the_supply_when_its_model_leaves()
        {
            var plugin = CentralServerTests.NewPlugin<PluginClass>(@"HID\VID_0DB0&PID_E749", @"USB\VID_1234&PID_0001");
            DataCenter.MKT_List = new DataCenter.SupportList { models = new List<DataCenter.ModelList> { new DataCenter.ModelList { pid = "E749" } } };
            DataCenter.list_CurrentDevice = new List<string> { @"HID\VID_0DB0&PID_E749", @"HID\VID_2222&PID_0002" };
            DataCenter.isConnected = 3;

            // Another HID device left: the supply stays connected, and the snapshot keeps HID IDs only.
            plugin.Transfer_Command(C_Features.CMD_USB_DeviceChange);
            Assert.Equal(3, DataCenter.isConnected);
            Assert.Equal(new[] { @"HID\VID_0DB0&PID_E749" }, DataCenter.list_CurrentDevice);

            plugin.Transfer_StructData(new Struct_PlatformInfo());
            plugin.Transfer_Command(C_Features.CMD_USB_DeviceChange);
            Assert.Equal(0, DataCenter.isConnected);
            Assert.Empty(DataCenter.list_CurrentDevice);
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(new byte[] { 0, 0 }));
            DataCenter.MKT_List = null;
        }
    }
}
