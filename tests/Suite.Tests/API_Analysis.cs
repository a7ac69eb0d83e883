using System;
using System.Linq;
using Microsoft.Data.Sqlite;
using System.IO;
using System.Text;
using CS_CommonAPI;
using Xunit;
using ServerData = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    /// <summary>
    /// The Performance Analysis back end (API_Analysis.dll), loaded by the central server and sent
    /// the codes of 052's Perf_Fn through its router.
    /// </summary>
    public class API_Analysis_Tests : SdkBackendTests
    {
        private readonly string Data = Path.Combine(Path.GetTempPath(), "SuiteTests_Analysis_" + Guid.NewGuid().ToString("N")) + "/";

        public API_Analysis_Tests() : base("Analysis", false)
        {
            ServerData.PlatformInfo.Path_ProgramData = Data;
        }

        public override void Dispose()
        {
            Send(new byte[] { 0x0A });
            base.Dispose();
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }
        }

        private static string Code(params byte[] Data)
        {
            return Encoding.UTF8.GetString(Send(Data));
        }

        [Fact]
        public void A_recording_samples_until_stopped_and_leaves_the_rows_and_summary_the_page_reads()
        {
            Assert.Equal(1, Initialized);
            // The engine plug-in's board and graphics data, as 016 answers the "Kernel" route.
            API_Analysis.DataCenter.Transfer_ToAPI = (Name, Data) => Encoding.UTF8.GetBytes(Data[4] == 0x01
                ? "{\"TemperatureValue\":[45],\"CurFanSpeed\":[1200,0,0,0]}"
                : "[{\"Usage\":30,\"VRAM\":8,\"VRAM_Used\":2,\"Temp_C\":60}]");
            // Start with the length in seconds after the code, as Perf_Fn.start sends it.
            Assert.Equal("0", Code(Command(new byte[] { 0x06 }, "3600")));
            Assert.True(Wait(() => Code(0x09) == "0"));
            Assert.Equal("1", Code(0x08));

            Assert.Equal("0", Code(0x07));
            Assert.Equal("0", Code(0x08));

            string history = Data + "PELRAVEL Center/Performance Analysis/History/";
            var summary = EX_JSON.JSONDeSerializer<UC_Analysis.Perf_Json_Struct.PerfAnal>(File.ReadAllText(history + "PerfAnal_DB.txt"));
            Assert.Equal("0", summary.time.total);
            Assert.Equal(summary.time.start.Substring(0, 10), DateTime.Now.ToString("yyyy/MM/dd"));
            // Only the fan that turned is summed up.
            Assert.Equal(1200, summary.fan.Single().usage.avg);
            Assert.Equal(30, summary.dgpu.usage.max);

            // The recorder's own path: native SQLite takes its backslashes as they stand (MONO_IOMAP maps only managed IO).
            using (var connection = new SqliteConnection("Data Source=" + API_Analysis.DataCenter.HistoryPath + "PerfAnal_DB.db"))
            {
                connection.Open();
                using (var command = new SqliteCommand("SELECT * FROM ALL_Status", connection))
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // Data_Input reads the columns by position, fans last at 45 to 48.
                    Assert.Equal(49, reader.FieldCount);
                    Assert.Equal(1, reader.GetInt32(0));
                    Assert.Equal(45, reader.GetDouble(3));
                    Assert.Equal(new[] { 30.0, 25.0, 60.0 }, new[] { reader.GetDouble(37), reader.GetDouble(38), reader.GetDouble(39) });
                    Assert.Equal(1200, reader.GetDouble(45));
                }
            }
        }

        [Fact]
        public void A_recording_ends_by_itself_after_its_length()
        {
            Assert.Equal("0", Code(Command(new byte[] { 0x06 }, "0")));
            Assert.True(Wait(() => Code(0x08) == "0"));
            Assert.Equal("0", Code(0x09));
        }

        [Fact]
        public void Without_a_history_folder_the_start_and_init_report_failure()
        {
            File.WriteAllText(Data.TrimEnd('/'), "");
            ServerData.PlatformInfo.Path_ProgramData = Data.TrimEnd('/') + "/";
            try
            {
                Assert.Equal("2", Code(Command(new byte[] { 0x06 }, "60")));
                Assert.Equal("2", Code(0x09));
            }
            finally
            {
                File.Delete(Data.TrimEnd('/'));
            }
        }
    }
}
