/*
 * Loads the JSON result file named by DataCenter.perf_file_path plus perf_file_name and
 * deserializes it into a PerfAnal.
 */
using System.IO;

namespace UC_Analysis
{
    class Perf_Read
    {
        private string path;
        internal Perf_Json_Struct.PerfAnal Perf_Data;

        internal Perf_Json_Struct.PerfAnal Get_Data()
        {
            path = DataCenter.perf_file_path + DataCenter.perf_file_name;
            // When the file is missing, the last loaded Perf_Data is returned, or the default
            // struct before any load.
            if (File.Exists(path))
            {
                string Json = File.ReadAllText(path);
                Perf_Data = CS_CommonAPI.EX_JSON.JSONDeSerializer<Perf_Json_Struct.PerfAnal>(Json);
            }
            return Perf_Data;
        }
    }
}
