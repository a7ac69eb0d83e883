using CS_CommonAPI;
using UC_Analysis;
using Xunit;

namespace Suite.Tests
{
    // 052_UCAnalysis, the "Performance Analysis" UI plug-in (UC_Analysis.dll). Its pages, plug-in class
    // and DataCenter hold WPF types, and the recorder (Perf_Fn), the file reader (Perf_Read) and the
    // sample reader (Data_Input) take their paths and platform values from DataCenter, so under Mono
    // they are read through. What runs here is the summary file's contract, read the way Perf_Read
    // reads it.
    public class UCAnalysis_Tests
    {
        [Fact]
        public void The_service_summary_file_fills_the_record_page_data_by_its_json_names()
        {
            const string json = "{\"time\":{\"start\":\"2024/05/01_09:15:00\",\"end\":\"2024/05/01_09:45:00\",\"total\":\"30\"}," +
                "\"cpu\":{\"name\":\"CPU A\",\"usage\":{\"avg\":12.5,\"max\":80}}," +
                "\"ram\":{\"name\":\"DDR5\",\"size\":32,\"usage\":{\"avg\":40,\"max\":55}}," +
                "\"disk\":[{\"name\":\"SSD 1\",\"usage\":{\"avg\":1,\"max\":9}},{\"name\":\"SSD 2\",\"usage\":{\"avg\":2,\"max\":3}}]," +
                "\"dgpu\":{\"name\":\"GPU B\",\"usage\":{\"avg\":5,\"max\":99}}," +
                "\"fan\":[{\"usage\":{\"avg\":1200,\"max\":2400}}]}";

            Perf_Json_Struct.PerfAnal data = EX_JSON.JSONDeSerializer<Perf_Json_Struct.PerfAnal>(json);

            Assert.Equal("2024/05/01_09:15:00", data.time.start);
            Assert.Equal("30", data.time.total);
            Assert.Equal("CPU A", data.cpu.name);
            Assert.Equal(12.5, data.cpu.usage.avg);
            Assert.Equal(32, data.ram.size);
            Assert.Equal(new[] { "SSD 1", "SSD 2" }, new[] { data.disk[0].name, data.disk[1].name });
            Assert.Equal(99, data.dgpu.usage.max);
            Assert.Equal(2400, Assert.Single(data.fan).usage.max);
        }
    }
}
