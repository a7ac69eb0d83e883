using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Analysis
{
    /// <summary>
    /// Reads one row of figures: performance counters (processor, memory paging, physical disks,
    /// per-process load, the processes' graphics engine load), the memory load of
    /// GlobalMemoryStatusEx, the disks' temperatures (storage reliability counters) and, through the
    /// server's "Kernel" route, the engine plug-in's board and graphics data. A figure that cannot be
    /// read is 0, a name "".
    /// </summary>
    internal class C_Sampler
    {
        internal string CPU_Name = "";
        internal string RAM_Name = "";
        internal double RAM_Size;
        internal string GPU_Name = "";
        internal List<string> Disk_Names = new List<string>();

        private readonly PerformanceCounter CPU_Counter;
        private readonly PerformanceCounter Page_Counter;
        private readonly List<PerformanceCounter[]> Disk_Counters = new List<PerformanceCounter[]>();
        private readonly List<int> Disk_Numbers = new List<int>();
        private InstanceDataCollectionCollection LastProcesses;
        private InstanceDataCollectionCollection LastGpu;

        internal C_Sampler()
        {
            CPU_Name = Try(() => Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString", "")).Trim(), "");
            C_Memory.MEMORYSTATUSEX Memory = C_Memory.Status();
            RAM_Size = Math.Round(Memory.ullTotalPhys / 1073741824.0);
            RAM_Name = Try(() => WMI("SELECT Speed FROM Win32_PhysicalMemory").Select(x => x["Speed"] + " MHz").FirstOrDefault() ?? "", "");
            GPU_Name = Try(() => WMI("SELECT Name, AdapterRAM FROM Win32_VideoController").OrderByDescending(x => Convert.ToInt64(x["AdapterRAM"] ?? 0L)).Select(x => (string)x["Name"]).FirstOrDefault() ?? "", "");
            CPU_Counter = Try(() => new PerformanceCounter("Processor", "% Processor Time", "_Total"), null);
            Page_Counter = Try(() => new PerformanceCounter("Memory", "Pages/sec"), null);
            string[] Disks = Try(() => new PerformanceCounterCategory("PhysicalDisk").GetInstanceNames().Where(x => x != "_Total").OrderBy(x => x).Take(4).ToArray(), new string[0]);
            foreach (string Disk in Disks)
            {
                Disk_Counters.Add(new[] { "% Disk Time", "Disk Read Bytes/sec", "Disk Write Bytes/sec" }.Select(x => Try(() => new PerformanceCounter("PhysicalDisk", x, Disk), null)).ToArray());
                // The instance is "<disk number> <letters>"; the disk's model names it.
                string Index = Disk.Split(' ')[0];
                Disk_Numbers.Add(Try(() => int.Parse(Index, CultureInfo.InvariantCulture), -1));
                Disk_Names.Add(Try(() => WMI("SELECT Model FROM Win32_DiskDrive WHERE Index = " + int.Parse(Index, CultureInfo.InvariantCulture)).Select(x => (string)x["Model"]).FirstOrDefault(), null) ?? Disk);
            }
            if (Disk_Names.Count == 0)
            {
                Disk_Names.Add("");
            }
            LastProcesses = ReadProcesses();
            LastGpu = ReadGpu();
        }

        internal object[] Sample(int ID)
        {
            object[] Row = new object[49];
            Row[0] = ID;
            Row[1] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            Row[2] = Next(CPU_Counter);
            Row[9] = (double)C_Memory.Status().dwMemoryLoad;
            Row[10] = Next(Page_Counter);
            for (int i = 0; i < 4; i++)
            {
                PerformanceCounter[] Disk = i < Disk_Counters.Count ? Disk_Counters[i] : new PerformanceCounter[3];
                Row[16 + i * 4] = Math.Min(100, Next(Disk[0]));
                Row[17 + i * 4] = Math.Round(Next(Disk[1]) / 1048576, 2);
                Row[18 + i * 4] = Math.Round(Next(Disk[2]) / 1048576, 2);
                Row[19 + i * 4] = i < Disk_Numbers.Count ? Temperature(Disk_Numbers[i]) : 0.0;
            }

            InstanceDataCollectionCollection Processes = ReadProcesses();
            Top(Row, 4, Processes, "% Processor Time", true);
            Top(Row, 11, Processes, "Working Set - Private", false);
            Top(Row, 32, Processes, "IO Data Bytes/sec", true);
            LastProcesses = Processes;

            // The board engine: the CPU temperature and the fan speeds.
            Struct_CC_Engine Board = Engine<Struct_CC_Engine>(DataCenter.CMD_CC_Engine_Data_Cur);
            Row[3] = Board != null && Board.TemperatureValue != null && Board.TemperatureValue.Length > 0 ? (double)Board.TemperatureValue[0] : 0.0;
            for (int i = 0; i < 4; i++)
            {
                Row[45 + i] = Board != null && Board.CurFanSpeed != null && Board.CurFanSpeed.Length > i ? (double)Board.CurFanSpeed[i] : 0.0;
            }
            // The first graphics card: its load, memory use and temperature.
            List<Struct_VGA_EngineV2> Cards = Engine<List<Struct_VGA_EngineV2>>(DataCenter.CMD_VGA_Engine_GetCurDataV2);
            Struct_VGA_EngineV2 Card = Cards != null ? Cards.FirstOrDefault() : null;
            Row[37] = Card != null ? (double)Card.Usage : 0.0;
            Row[38] = Card != null && Card.VRAM > 0 ? Math.Round(Card.VRAM_Used / Card.VRAM * 100, 1) : 0.0;
            Row[39] = Card != null ? (double)Card.Temp_C : 0.0;
            InstanceDataCollectionCollection Gpu = ReadGpu();
            List<string> GpuNames = new List<string>();
            try
            {
                InstanceDataCollection Current = Gpu["Utilization Percentage"];
                InstanceDataCollection Last = LastGpu["Utilization Percentage"];
                GpuNames = GpuLoads(Current.Values.Cast<InstanceData>().Where(x => Last.Contains(x.InstanceName))
                    .Select(x => new KeyValuePair<string, double>(x.InstanceName, CounterSample.Calculate(Last[x.InstanceName].Sample, x.Sample))))
                    .Take(5).Select(x => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.#})", Try(() => Process.GetProcessById(x.Key).ProcessName, x.Key.ToString(CultureInfo.InvariantCulture)), x.Value)).ToList();
            }
            catch (Exception)
            {
            }
            LastGpu = Gpu;
            for (int i = 0; i < 5; i++)
            {
                Row[40 + i] = i < GpuNames.Count ? GpuNames[i] : "";
            }
            return Row;
        }

        /// <summary>The five processes highest in a counter of the Process category, as "name (value)".</summary>
        private void Top(object[] Row, int Offset, InstanceDataCollectionCollection Processes, string Counter, bool Rate)
        {
            List<KeyValuePair<string, double>> Values = new List<KeyValuePair<string, double>>();
            try
            {
                InstanceDataCollection Current = Processes[Counter];
                InstanceDataCollection Last = LastProcesses != null ? LastProcesses[Counter] : null;
                foreach (InstanceData Item in Current.Values)
                {
                    if (Item.InstanceName == "_Total" || Item.InstanceName == "Idle")
                    {
                        continue;
                    }
                    double Value = Item.RawValue;
                    if (Rate)
                    {
                        if (Last == null || !Last.Contains(Item.InstanceName))
                        {
                            continue;
                        }
                        Value = CounterSample.Calculate(Last[Item.InstanceName].Sample, Item.Sample);
                        if (Counter == "% Processor Time")
                        {
                            Value /= Environment.ProcessorCount;
                        }
                    }
                    else
                    {
                        Value /= 1048576;
                    }
                    Values.Add(new KeyValuePair<string, double>(Item.InstanceName, Value));
                }
            }
            catch (Exception)
            {
            }
            List<string> Names = Values.OrderByDescending(x => x.Value).Take(5).Select(x => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.#})", x.Key, x.Value)).ToList();
            for (int i = 0; i < 5; i++)
            {
                Row[Offset + i] = i < Names.Count ? Names[i] : "";
            }
        }

        /// <summary>
        /// The processes' graphics load, highest first, from the "GPU Engine" instances
        /// ("pid_&lt;id&gt;_luid_..._engtype_&lt;type&gt;") and their load: per process, its engines of
        /// each type summed, and the busiest type taken.
        /// </summary>
        internal static List<KeyValuePair<int, double>> GpuLoads(IEnumerable<KeyValuePair<string, double>> Engines)
        {
            Dictionary<int, Dictionary<string, double>> Loads = new Dictionary<int, Dictionary<string, double>>();
            foreach (KeyValuePair<string, double> Engine in Engines)
            {
                string[] Parts = Engine.Key.Split('_');
                int Type = Array.IndexOf(Parts, "engtype");
                int ID;
                if (Parts.Length < 2 || Parts[0] != "pid" || Type < 0 || !int.TryParse(Parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out ID))
                {
                    continue;
                }
                string Name = string.Join("_", Parts.Skip(Type + 1));
                Dictionary<string, double> Types;
                if (!Loads.TryGetValue(ID, out Types))
                {
                    Loads[ID] = Types = new Dictionary<string, double>();
                }
                double Load;
                Types.TryGetValue(Name, out Load);
                Types[Name] = Load + Engine.Value;
            }
            return Loads.Select(x => new KeyValuePair<int, double>(x.Key, x.Value.Values.Max())).Where(x => x.Value > 0).OrderByDescending(x => x.Value).ToList();
        }

        private static InstanceDataCollectionCollection ReadGpu()
        {
            return Try(() => new PerformanceCounterCategory("GPU Engine").ReadCategory(), null);
        }

        /// <summary>A disk's temperature from its storage reliability counter (read with administrator rights); 0 when none is read.</summary>
        private static double Temperature(int Number)
        {
            return Try(() =>
            {
                using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher(new ManagementScope(@"root\Microsoft\Windows\Storage"), new ObjectQuery("SELECT * FROM MSFT_PhysicalDisk WHERE DeviceId = '" + Number.ToString(CultureInfo.InvariantCulture) + "'")))
                {
                    foreach (ManagementObject Disk in Searcher.Get())
                    {
                        foreach (ManagementBaseObject Counter in Disk.GetRelated("MSFT_StorageReliabilityCounter"))
                        {
                            return Convert.ToDouble(Counter["Temperature"], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return 0.0;
            }, 0.0);
        }

        private static InstanceDataCollectionCollection ReadProcesses()
        {
            return Try(() => new PerformanceCounterCategory("Process").ReadCategory(), null);
        }

        private static T Engine<T>(byte[] Command) where T : class
        {
            try
            {
                byte[] Reply = DataCenter.Transfer_ToAPI != null ? DataCenter.Transfer_ToAPI("Kernel", Command) : null;
                return Reply == null || Reply.Length == 0 ? null : EX_JSON.JSONDeSerializer<T>(Encoding.UTF8.GetString(Reply));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static double Next(PerformanceCounter Counter)
        {
            return Counter == null ? 0.0 : Try(() => Math.Round((double)Counter.NextValue(), 1), 0.0);
        }

        private static List<ManagementBaseObject> WMI(string Query)
        {
            using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher(Query))
            {
                return Searcher.Get().Cast<ManagementBaseObject>().ToList();
            }
        }

        private static T Try<T>(Func<T> Read, T Default)
        {
            try
            {
                return Read();
            }
            catch (Exception)
            {
                return Default;
            }
        }
    }
}
