using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Analysis
{
    /// <summary>
    /// One recording: a sample a second into PerfAnal_DB.db (table ALL_Status, in the column order
    /// the page reads: time, CPU, memory, four disks, the processes busiest on each, graphics card,
    /// four fans), then the averages and peaks into PerfAnal_DB.txt. The machine's own counters
    /// give the loads; the engine plug-in (016) gives the CPU temperature, the fans and the
    /// graphics card's figures.
    /// </summary>
    internal static class C_Recorder
    {
        internal const string DB_Name = "PerfAnal_DB.db";
        internal const string Summary_Name = "PerfAnal_DB.txt";
        private const int DiskCount = 4;
        private const int FanCount = 4;

        private static readonly object Lock = new object();
        private static Thread Worker;
        private static volatile bool Running;

        /// <summary>Rows written by the current recording.</summary>
        internal static int Samples;
        /// <summary>The recording could not be set up (no database).</summary>
        internal static bool Failed;
        /// <summary>The current recording ended and its summary is written.</summary>
        internal static bool Finished;

        /// <summary>Starts a recording of the given length unless one runs; false when none can start.</summary>
        internal static bool Start(double Seconds)
        {
            lock (Lock)
            {
                if (Running)
                {
                    return true;
                }
                Samples = 0;
                Failed = false;
                Finished = false;
                SqliteConnection Connection;
                try
                {
                    Directory.CreateDirectory(DataCenter.HistoryPath);
                    Connection = new SqliteConnection("Data Source=" + DataCenter.HistoryPath + DB_Name);
                    Connection.Open();
                    Execute(Connection, "DROP TABLE IF EXISTS ALL_Status");
                    Execute(Connection, "CREATE TABLE ALL_Status (" + string.Join(", ", Columns().Select(x => x.Key + " " + x.Value)) + ")");
                }
                catch (Exception Exp)
                {
                    C_Log.Print("Analysis start : " + Exp.Message);
                    Failed = true;
                    return false;
                }
                Running = true;
                Worker = new Thread(() => Record(Connection, Seconds));
                Worker.IsBackground = true;
                Worker.Start();
                return true;
            }
        }

        /// <summary>Ends the recording early; its summary is written before this returns.</summary>
        internal static void Stop()
        {
            Thread Current = Worker;
            Running = false;
            if (Current != null)
            {
                Current.Join(10000);
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> Columns()
        {
            yield return new KeyValuePair<string, string>("ID", "INTEGER");
            yield return new KeyValuePair<string, string>("Time", "TEXT");
            foreach (var x in Group("CPU", "Usage", "Temp")) yield return x;
            foreach (var x in Group("RAM", "Usage", "Page")) yield return x;
            for (int i = 1; i <= DiskCount; i++)
            {
                foreach (string Name in new[] { "Usage", "Read", "Write", "Temp" })
                {
                    yield return new KeyValuePair<string, string>("Disk" + i + "_" + Name, "REAL");
                }
            }
            for (int i = 1; i <= 5; i++) yield return new KeyValuePair<string, string>("Disk_Top" + i, "TEXT");
            foreach (var x in Group("GPU", "Usage", "Mem", "Temp")) yield return x;
            for (int i = 1; i <= FanCount; i++) yield return new KeyValuePair<string, string>("Fan" + i, "REAL");
        }

        private static IEnumerable<KeyValuePair<string, string>> Group(string Device, params string[] Values)
        {
            foreach (string Name in Values) yield return new KeyValuePair<string, string>(Device + "_" + Name, "REAL");
            for (int i = 1; i <= 5; i++) yield return new KeyValuePair<string, string>(Device + "_Top" + i, "TEXT");
        }

        private static void Execute(SqliteConnection Connection, string Sql)
        {
            using (SqliteCommand Command = new SqliteCommand(Sql, Connection))
            {
                Command.ExecuteNonQuery();
            }
        }

        private static void Record(SqliteConnection Connection, double Seconds)
        {
            DateTime StartTime = DateTime.Now;
            C_Sampler Sampler = new C_Sampler();
            List<object[]> Rows = new List<object[]>();
            try
            {
                int Count = Columns().Count();
                string Insert = "INSERT INTO ALL_Status VALUES (" + string.Join(", ", Enumerable.Range(0, Count).Select(i => "@p" + i)) + ")";
                // The first row is taken at once: the page's init poll waits for it.
                do
                {
                    object[] Row = Sampler.Sample(Rows.Count + 1);
                    using (SqliteCommand Command = new SqliteCommand(Insert, Connection))
                    {
                        for (int i = 0; i < Row.Length; i++)
                        {
                            Command.Parameters.AddWithValue("@p" + i, Row[i]);
                        }
                        Command.ExecuteNonQuery();
                    }
                    Rows.Add(Row);
                    Samples = Rows.Count;
                    for (int i = 0; i < 10 && Running; i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                while (Running && (DateTime.Now - StartTime).TotalSeconds < Seconds);
            }
            catch (Exception Exp)
            {
                C_Log.Print("Analysis record : " + Exp.Message);
            }
            finally
            {
                Connection.Dispose();
                WriteSummary(Sampler, Rows, StartTime, DateTime.Now);
                Running = false;
                Finished = true;
            }
        }

        /// <summary>Writes the averages and peaks of the rows under the names the page's summary reads.</summary>
        internal static void WriteSummary(C_Sampler Sampler, List<object[]> Rows, DateTime StartTime, DateTime EndTime)
        {
            Func<int, Dictionary<string, double>> Deal = Column =>
            {
                double[] Values = Rows.Select(x => Convert.ToDouble(x[Column], CultureInfo.InvariantCulture)).DefaultIfEmpty(0).ToArray();
                return new Dictionary<string, double> { { "avg", Math.Round(Values.Average(), 1) }, { "max", Math.Round(Values.Max(), 1) } };
            };
            var Summary = new Dictionary<string, object>
            {
                { "time", new Dictionary<string, string>
                    {
                        { "start", StartTime.ToString("yyyy/MM/dd_HH:mm:ss", CultureInfo.InvariantCulture) },
                        { "end", EndTime.ToString("yyyy/MM/dd_HH:mm:ss", CultureInfo.InvariantCulture) },
                        { "total", ((int)Math.Round((EndTime - StartTime).TotalMinutes)).ToString(CultureInfo.InvariantCulture) }
                    }
                },
                { "cpu", new Dictionary<string, object> { { "name", Sampler.CPU_Name }, { "usage", Deal(2) } } },
                { "ram", new Dictionary<string, object> { { "name", Sampler.RAM_Name }, { "usage", Deal(9) }, { "size", Sampler.RAM_Size } } },
                { "disk", Sampler.Disk_Names.Select((Name, i) => new Dictionary<string, object> { { "name", Name }, { "usage", Deal(16 + i * 4) } }).ToList() },
                { "dgpu", new Dictionary<string, object> { { "name", Sampler.GPU_Name }, { "usage", Deal(37) } } },
                { "fan", Enumerable.Range(0, FanCount).Where(i => Rows.Any(x => Convert.ToDouble(x[45 + i], CultureInfo.InvariantCulture) > 0)).Select(i => new Dictionary<string, object> { { "usage", Deal(45 + i) } }).ToList() }
            };
            try
            {
                File.WriteAllText(DataCenter.HistoryPath + Summary_Name, EX_JSON.JSONSerializer(Summary), Encoding.UTF8);
            }
            catch (Exception Exp)
            {
                C_Log.Print("Analysis summary : " + Exp.Message);
            }
        }
    }
}
