using System.Linq;
using System.Text;
using API_Case;
using CS_CommonAPI;
using PELRAVEL.CentralServer;
using Xunit;
using DataCenter = API_Case.DataCenter;

namespace Suite.Tests
{
    // MainEntry is not run: it starts Init on a background task that would race the tests. The
    // profile file (SetProfile) is written through kernel32 too and is read through.
    public class APICase_Tests
    {
        private static PluginClass NewPlugin(params string[] HardwareIDs)
        {
            var plugin = CentralServerTests.NewPlugin<PluginClass>(HardwareIDs);
            DataCenter._C_Case = new C_Case();
            return plugin;
        }

        [Fact]
        public void Usb_change_with_the_panel_and_the_fan_board_marks_the_case_connected_and_running()
        {
            var plugin = NewPlugin(@"HID\VID_0DB0&PID_A1AB", @"HID\VID_0DB0&PID_EAC8", @"HID\VID_0DB0&PID_E749", @"USB\VID_0DB0&PID_6A04");
            Assert.Equal(0x63, C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected"));

            plugin.Transfer_Command(C_Features.CMD_USB_DeviceChange);

            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Case\Service", "IsRunning"));
            Assert.True(DataCenter.bPSU_Exist);
            // Only HID IDs count, so the cooler seen on USB is not taken.
            Assert.False(DataCenter.bCoreliquid_Exist);
        }

        [Fact]
        public void Page_commands_set_the_fan_curve_and_keys_and_read_the_connection()
        {
            var plugin = NewPlugin();

            // Smart mode for fan 2: four temperature/duty points; points 5 to 7 repeat the fourth.
            plugin.Transfer_Command(new byte[] { 1, 1 }.Concat(Encoding.UTF8.GetBytes("2;40;20;50;30;60;40;70;50")).ToArray());
            Assert.Equal(new byte[] { 40, 50, 60, 70, 70, 70, 70 }, DataCenter._C_Case.Fan_SetTemp[2]);
            Assert.Equal(new byte[] { 20, 30, 40, 50, 50, 50, 50 }, DataCenter._C_Case.Fan_SetDuty[2]);
            Assert.Equal(70, C_Registry.GetKeyIntValue(@"Component\Case\Fan\Fan2", "T4"));
            Assert.Equal(20, C_Registry.GetKeyIntValue(@"Component\Case\Fan\Fan2", "D1"));

            // SetKey for the LCD: two bytes after the six-byte head, then "name,value".
            plugin.Transfer_Command(new byte[] { 5, 3, 2, 0, 0, 2, 0, 0 }.Concat(Encoding.UTF8.GetBytes("WeatherSwitch,True")).ToArray());
            Assert.Equal("True", C_Registry.GetKeyValue(@"Component\Case\LCD", "WeatherSwitch"));

            // No fan board answered: 2 is "not connected", and no model index gives 0.
            Assert.Equal(new byte[] { 2 }, plugin.Transfer_Command(new byte[] { 0, 0 }));
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(new byte[] { 0, 1 }));
        }
    }
}
