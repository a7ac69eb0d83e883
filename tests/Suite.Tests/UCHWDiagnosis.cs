using System;
using System.Collections.Generic;
using System.IO;
using UC_HW_Diagnosis;
using Xunit;

namespace Suite.Tests
{
    // 075_UCHWDiagnosis, the "Hardware Diagnosis" UI plug-in (UC_HW Diagnosis.dll). Its page, plug-in class
    // and DataCenter hold WPF types, and the tests themselves go to the service, the EC and the touchpad
    // driver, so under Mono they are read through. What runs here is the result log: each test's
    // Create_file writes it, and the page's Check_File finds the latest run of a test and reads it back
    // for the detail pop-up. The log folder is fixed (<ProgramData>\MSI\PELRAVEL Center\HW Diagnosis\History,
    // under Mono /usr/share with MONO_IOMAP=all); the runs are dated 2099 so that they are the latest, and
    // are removed afterwards.
    public class UCHWDiagnosis_Tests
    {
        [Fact]
        public void The_latest_finished_run_of_a_test_is_found_and_read_back_without_the_log_header()
        {
            string top = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MSI");
            bool topExisted = Directory.Exists(top);
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\HW Diagnosis\History\";
            var files = new List<string>
            {
                folder + "HWDiag_HDMI_Failed_20990102_030405.txt",
                folder + "HWDiag_HDMI_Pass_20990102_101500.txt",
                folder + "HWDiag_HDMI_Cancelled_20990102_235959.txt",
            };
            try
            {
                var create = new Create_file();
                var start = new DateTime(2099, 1, 2, 3, 4, 5);
                create.File_Create("HDMI", "Failed", null, start, start.AddSeconds(20));
                create.File_Create("HDMI", "Pass", "2099/01/02 10:15:10 SW check pass.\n", start.Date.AddHours(10).AddMinutes(15), start.Date.AddHours(10).AddMinutes(16));
                // A cancelled run is newer but is not a result.
                create.File_Create("HDMI", "Cancelled", null, start.Date.AddHours(23).AddMinutes(59).AddSeconds(59), start.Date.AddDays(1));

                var check = new Check_File();
                Assert.Equal("2099/01/02  10:15:00", check.Get_File_Name("HDMI"));
                Assert.EndsWith("HWDiag_HDMI_Pass_20990102_101500.txt", check.file_path.Replace('\\', '/'));

                List<string> context = check.Get_Context("HDMI", "2099/01/02  10:15:00");
                Assert.Equal("Pass", context[0]);
                Assert.Equal("2099/01/02 10:15:00 Start testing", context[1]);
                Assert.Equal("2099/01/02 10:15:10 SW check pass.", context[2]);
                Assert.Equal("2099/01/02 10:16:00 HDMI testing result is Pass.", context[3]);

                Assert.Equal("Failed", check.Get_Context("HDMI", "2099/01/02  03:04:05")[0]);
                Assert.Empty(check.Get_Context("HDMI", "2099/01/02  23:59:59"));
            }
            finally
            {
                foreach (string file in files)
                    File.Delete(file);
                if (!topExisted && Directory.Exists(top))
                    Directory.Delete(top, true);
            }
        }
    }
}
