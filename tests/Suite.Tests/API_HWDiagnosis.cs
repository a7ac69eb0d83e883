using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using API_Monitor;
using CS_CommonAPI;
using PELRAVEL.CentralServer;
using UC_HW_Diagnosis;
using Xunit;
using ServerData = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    // The Hardware Diagnosis page's back end (API_HW Diagnosis), loaded and reached through the central
    // server. The report is read back as the page reads it (its Check_File, in its result folder, under
    // Mono /usr/share with MONO_IOMAP=all). Mono has no WMI, Core Audio, power APIs or event log: the
    // device check fails, and the microphone, HDMI and sleep checks are read through.
    public class API_HWDiagnosis_Tests : SdkBackendTests
    {
        private static readonly string History = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\HW Diagnosis\History\";
        private readonly string[] Before;

        public API_HWDiagnosis_Tests() : base("HW Diagnosis", false)
        {
            Directory.CreateDirectory(History);
            Before = Directory.GetFiles(History);
        }

        public override void Dispose()
        {
            foreach (string file in Directory.GetFiles(History).Except(Before))
                File.Delete(file);
            base.Dispose();
        }

        private static string Text(byte Command) => Encoding.UTF8.GetString(Send(new[] { Command }));

        [Fact]
        public void The_scan_report_holds_the_pages_battery_result_and_is_written_where_the_page_reads_it()
        {
            Assert.Equal(1, Initialized);
            Send(new byte[] { 0x01 });
            Send(new byte[] { 0x17 });
            string[] record = Text(0x0E).Split(',');

            // The page reads fields 1, 3, 5, 7 and 9: battery, LAN, WLAN, device and fan.
            Assert.Equal(new[] { "Battery", "LAN", "WLAN", "Device", "Fan" }, record.Where((f, i) => i % 2 == 0));
            Assert.Equal("Skip_Range", record[1]);
            // No monitor plug-in gives a fan speed, and WMI cannot list the devices.
            Assert.Equal("Failed", record[7]);
            Assert.Equal("Failed", record[9]);

            var check = new Check_File();
            string time = check.Get_File_Name("AutoScan");
            Assert.Contains("_AutoScan_Failed_", check.file_path);
            Assert.Contains(DateTime.Now.ToString("yyyy/MM/dd"), time);
            Assert.Contains(check.Get_Context("AutoScan", time), l => l.EndsWith(" Battery: Skip_Range"));
        }

        [Fact]
        public void The_fan_passes_only_when_the_monitors_sample_has_the_system_fan_turning()
        {
            var monitor = new Monitor();
            ServerData.DynamicLoading.List_IPlugin_SDK.Add(new Struct_IPlugin_SDK { ComponentName = "Monitor", ID = 1004, _IPlugin = monitor, Initialized = 1004 });
            monitor.Sample.CpuFanSpeed = "0 RPM";
            Assert.Equal("0Fan", Text(0x20));
            monitor.Sample.CpuFanSpeed = "1350 RPM";
            Assert.Equal("1Fan", Text(0x20));
        }

        /// <summary>
        /// The monitor plug-in (001) as the loader lists it, answering its "UpdateAll" sample; its own
        /// fan reading is the firmware's, through WMI, which Mono lacks.
        /// </summary>
        private sealed class Monitor : IPlugin_SDK
        {
            internal readonly Define_MonitoringData Sample = new Define_MonitoringData();
            public byte[] Transfer_Command(byte[] SourceData) => Encoding.ASCII.GetString(SourceData) == "UpdateAll" ? Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(Sample)) : null;
            public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION) { }
            public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo) { }
            public void ComponentID(int ID) { }
            public string ComponentName() => "Monitor";
            public string[] DisplayName() => new[] { "Monitor" };
            public int MainEntry() => 1004;
            public void Release() { }
            public void Transfer_StructData(Struct_PlatformInfo PlatformInfo) { }
            public void Transfer_ToAPI(CommandHandler FeedBackHandler) { }
            public void USB_Event_Arrived(USBEventType EventType, string DeviceID) { }
            public void Power_Event_Arrived(PowerEventType EventType) { }
            public void ProcessChange(string Type, string Process_Name, int Process_ID) { }
        }
    }
}
