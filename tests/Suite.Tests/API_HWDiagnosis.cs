using System;
using System.IO;
using System.Linq;
using UC_HW_Diagnosis;
using Xunit;

namespace Suite.Tests
{
    // The Hardware Diagnosis page's back end (API_HW Diagnosis), loaded and reached through the central
    // server. The report is read back as the page reads it (its Check_File, in its result folder, under
    // Mono /usr/share with MONO_IOMAP=all). Mono has no WMI, Core Audio, power APIs or event log: the
    // device check fails, the microphone has no kind, the sleep test has no sleep type.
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

        private static string Text(byte Command) => System.Text.Encoding.UTF8.GetString(Send(new[] { Command }));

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
        public void Fan_check_answers_no_turning_fan_without_the_monitor_and_checks_without_windows_answer_no_result()
        {
            Assert.Equal("0Fan", Text(0x20));
            // The page takes a microphone kind and a sleep type only from replies longer than one byte.
            Assert.Empty(Text(0x02));
            Assert.Empty(Text(0x09));
            Assert.Equal("Failed", Text(0x08));
            // No sleep was started, so there is no result to read.
            Assert.Empty(Text(0x15));
        }
    }
}
