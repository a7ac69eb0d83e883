using System;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // 027_UCCoreliquid, the "Coreliquid" UI plug-in (UC_Coreliquid.dll). Its pages are WPF, and its
    // DataCenter reads the user's SID through WindowsIdentity.User when first touched, which Mono does
    // not implement, so the pages' rules are read through. What runs here is the device list the page
    // asks its SDK plug-in (072) for over the command channel, read into the page's own type as
    // UC_Coreliquid_Main.CheckDevice reads it.
    public class UCCoreliquid_Tests
    {
        [Fact]
        public void The_page_reads_the_device_list_the_sdk_plugin_answers_over_the_channel()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            API_Coreliquid.DataCenter.PlatformInfo = new Struct_PlatformInfo
            {
                HIDInfo = new List<Struct_DriverInfo>
                {
                    new Struct_DriverInfo { HardwareID = @"HID\VID_0DB0&PID_B130" },
                    new Struct_DriverInfo { HardwareID = @"HID\VID_1462&PID_7C00" },
                }
            };
            API_Coreliquid.DataCenter.ArrHWDevice_Definition = new List<HWDevice_Definition_V1>
            {
                new HWDevice_Definition_V1 { HWID = "VID_0DB0&PID_B130", HWID_LED = "VID_1462&PID_7C00", HWType = 2, ArrMKT = new List<string> { "S360" } },
            };
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47627");
            C_Server.Start(request => new API_Coreliquid.PluginClass().Transfer_Command(request.Data));
            try
            {
                new API_Coreliquid.EX_DeviceEngine().ParseDevice();

                byte[] reply = C_Client.SendData(0, UC_Coreliquid.MainData.CMD_DeviceStatus);
                var devices = EX_JSON.JSONDeSerializer<List<UC_Coreliquid.StructData_DeviceStatus>>(Encoding.UTF8.GetString(reply));

                // HWType 2 is the S series (MainData.iDevice 2); the LED ID tells the SP models apart.
                var device = Assert.Single(devices);
                Assert.Equal(2, device.HWType);
                Assert.Equal("S360", device.DeviceDisplay);
                Assert.Contains("VID_1462", device.HWID_LED);
            }
            finally
            {
                C_Server.Stop();
                API_Coreliquid.DataCenter.ArrHWDevice_Definition = null;
                API_Coreliquid.DataCenter.ArrDeviceStatus.Clear();
                API_Coreliquid.DataCenter.ArrTargetIndex.Clear();
            }
        }
    }
}
