using System;
using System.IO;
using System.Linq;
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using PelravelHid;
using Xunit;
using DataCenter = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The lighting page's back end (API_Mystic Light), loaded and reached through the central server
    // with the commands the page (039) sends. The devices are found on HID interface paths handed to
    // HID_Basic in place of SetupAPI's list; their lighting protocols are not known, so every device
    // command is refused.
    public class API_MysticLight_Tests : SdkBackendTests
    {
        private const string Mouse = @"\\?\hid#vid_0db0&pid_0d11#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        // Two parts as the page uploads them (039's Struct_PartItem): a mouse and a keyboard.
        private const string PartList = "[{\"Index\":0,\"ItemType\":\"T0E\",\"MainDevice\":\"VID_0DB0&PID_0D11\",\"Chipest\":[0],\"Style\":[1,2],\"RGBValue\":[255,0,0],\"Speed\":[1],\"Brightness\":[10]},"
            + "{\"Index\":1,\"ItemType\":\"T10\",\"MainDevice\":\"VID_0DB0&PID_0B41\",\"Chipest\":[0],\"Style\":[1],\"RGBValue\":[0,0,255],\"Speed\":[1],\"Brightness\":[10]}]";

        public API_MysticLight_Tests() : base("Mystic Light", false)
        {
            HID_Basic.ListDevicePaths = () => new[] { Mouse };
        }

        private static IPlugin_SDK Plugin => DataCenter.DynamicLoading.List_IPlugin_SDK.Single()._IPlugin;

        [Fact]
        public void The_uploaded_part_list_is_given_back_for_the_present_devices_and_kept_when_saved()
        {
            Assert.Equal(1, Initialized);
            // Nothing saved yet: the page reads two bytes as "not ready" and asks again.
            Assert.Equal("[]", Send("\u0001\u0001"));

            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 1, 2 }, PartList)));
            Assert.Equal(new byte[] { 0 }, Send(Command(new byte[] { 1, 2 }, "{\"Index\":0}")));
            JArray Given = JArray.Parse(Send("\u0001\u0001"));
            Assert.Equal("VID_0DB0&PID_0D11", (string)Given.Single()["MainDevice"]);
            Assert.Equal("[1,2]", Given[0]["Style"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal("T0E", (string)JObject.Parse(Send("\u0001\u00030"))["ItemType"]);
            Assert.Equal("", Send("\u0001\u00031"));

            // The save keeps the list (a restart reads it back); the mouse's lighting is not sent.
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 2, 3 }, "0")));
            Send(Command(new byte[] { 1, 2 }, "[]"));
            Plugin.MainEntry();
            Assert.Equal(2, JArray.Parse(File.ReadAllText(Path.Combine(DataCenter.Path_SDK_Root + "Mystic Light", "PartItem.json"))).Count);
            Assert.Single(JArray.Parse(Send("\u0001\u0001")));

            // The mouse goes: the page is told to fetch the list again, which is then empty.
            HID_Basic.ListDevicePaths = () => new string[0];
            // As the central server hands every plug-in its USB change notice.
            Plugin.Transfer_Command(PELRAVEL.CentralServer.C_Features.CMD_USB_DeviceChange);
            Assert.Equal("1", C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "StackButton_Refresh"));
            Assert.Equal("[]", Send("\u0001\u0001"));
        }

        [Fact]
        public void Settings_land_where_the_pages_read_them_back()
        {
            // 039's SetRegKey, read back by 078's cube fan page; a value keeps its own ';'.
            Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 2, 1 }, "LED;CubeFanCount;3")));
            Assert.Equal(3, C_Registry.GetKeyIntValue(@"Component\Mystic Light\LED", "CubeFanCount"));
            Send(Command(new byte[] { 2, 1 }, "LED;ML_DATA;1;2;3"));
            Assert.Equal("1;2;3", C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "ML_DATA"));
            Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 2, 1 }, "LED;NoValue")));

            // SetExternalKeyIntValue: a DWORD under a path outside the component.
            string External = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            try
            {
                Assert.Equal(new byte[] { 1 }, Send(Command(new byte[] { 2, 7 }, External + ";Apply;2")));
                Assert.Equal(2, Registry.LocalMachine.OpenSubKey(External).GetValue("Apply"));
                Assert.Equal(new byte[] { 2 }, Send(Command(new byte[] { 2, 7 }, External + ";Apply;two")));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(External, false);
            }
        }

        [Fact]
        public void The_keeper_is_started_only_when_it_is_there()
        {
            // No LEDKeeper2.exe beside the plug-in.
            Assert.Equal(new byte[] { 2 }, Send(new byte[] { 4, 1 }));
            Assert.Empty(Send(new byte[] { 9, 9 }));
        }

        [Fact]
        public void A_save_keeps_the_stored_parts_of_devices_not_present()
        {
            Send(Command(new byte[] { 1, 2 }, PartList));
            // The keyboard is not plugged in: the page is given the mouse alone and uploads it back.
            JArray Given = JArray.Parse(Send("\u0001\u0001"));
            Given[0]["Style"] = new JArray(3);
            Send(Command(new byte[] { 1, 2 }, Given.ToString(Newtonsoft.Json.Formatting.None)));
            Send(Command(new byte[] { 2, 3 }, "0"));

            JArray Saved = JArray.Parse(File.ReadAllText(Path.Combine(DataCenter.Path_SDK_Root + "Mystic Light", "PartItem.json")));
            Assert.Equal(new[] { "VID_0DB0&PID_0D11", "VID_0DB0&PID_0B41" }, Saved.Select(x => (string)x["MainDevice"]));
            Assert.Equal("[3]", Saved[0]["Style"].ToString(Newtonsoft.Json.Formatting.None));
            HID_Basic.ListDevicePaths = () => new[] { Mouse, Mouse.Replace("pid_0d11", "pid_0b41") };
            Assert.Equal(2, JArray.Parse(Send("\u0001\u0001")).Count);
        }

        [Fact]
        public void The_board_ai_engine_support_is_the_ai_engine_component_the_server_loaded()
        {
            Assert.Equal(new byte[] { 2 }, Send(new byte[] { 6, 1 }));
            // As the central server's loader lists a component it started for this board.
            DataCenter.PlatformInfo.ModuleInfo.Add(new Struct_ModuleInfo { Component = "AI Engine", ID = 1201 });
            C_Registry.SetKeyValue(@"Component\AI Engine", "Version", "1.0.0.1", RegistryValueKind.String);
            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 6, 1 }));
        }
    }
}
