using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using API_System_Diagnosis;

namespace SCM_Service.Controls.PerfMon
{
    /// <summary>
    /// One process's share of the machine over the last UpdateAll window: CPU and GPU in percent,
    /// memory (working set) in MB, disk and other I/O in KB per second.
    /// </summary>
    public class Usage
    {
        public string ProcessName { get; set; }
        public double CPU_Usage { get; set; }
        public double GPU_Usage { get; set; }
        public double Memory_Usage { get; set; }
        public double IO_Usage { get; set; }
    }

    /// <summary>
    /// Samples the machine's usage for the service's logs. UpdateAll measures over a one-second
    /// window and sets every reading; a reading that cannot be had here stays 0 (or empty).
    /// Fan speeds come from the firmware's fan counters in root\WMI (as the monitor plug-in reads
    /// them), the GPU temperature from NVML on NVIDIA cards.
    /// </summary>
    public class PerformanceMonitor
    {
        private const int SampleWindowMs = 1000;

        [StructLayout(LayoutKind.Sequential)]
        private struct IO_COUNTERS
        {
            public ulong ReadOperationCount;
            public ulong WriteOperationCount;
            public ulong OtherOperationCount;
            public ulong ReadTransferCount;
            public ulong WriteTransferCount;
            public ulong OtherTransferCount;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetProcessIoCounters(IntPtr hProcess, out IO_COUNTERS lpIoCounters);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int nvmlInit();

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int nvmlDeviceGetHandleByIndex(int index, ref IntPtr device);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int nvmlDeviceGetTemperature(IntPtr device, int sensorType, ref uint temperature);

        private class ProcessSample
        {
            public string Name;
            public TimeSpan CpuTime;
            public ulong IoBytes;
            public long WorkingSet;
        }

        private List<Usage> _processUsage = new List<Usage>();

        public int CpuUsage { get; private set; }
        public int GpuUsage { get; private set; }
        public int CpuTemperature { get; private set; }
        public int GpuTemperature { get; private set; }
        public int CpuFanSpeed { get; private set; }
        public int GpuFanSpeed { get; private set; }
        public int MemoryUsage { get; private set; }
        public int DiskLoading { get; private set; }
        /// <summary>
        /// Bytes per second sent and received by the network adapters that are up.
        /// </summary>
        public long EthernetTraffic { get; private set; }
        public string PowerPlanName { get; private set; } = "";
        public int BatteryLifePercent { get; private set; }

        public void UpdateAll()
        {
            PerformanceCounter cpuCounter = OpenCounter("Processor", "% Processor Time", "_Total");
            PerformanceCounter diskCounter = OpenCounter("PhysicalDisk", "% Disk Time", "_Total");
            Dictionary<string, PerformanceCounter> gpuCounters = OpenGpuCounters();
            Dictionary<int, ProcessSample> before = SampleProcesses();
            long netBefore = NetworkBytes();
            Stopwatch watch = Stopwatch.StartNew();

            Thread.Sleep(SampleWindowMs);

            double seconds = Math.Max(watch.Elapsed.TotalSeconds, 0.001);
            CpuUsage = ReadPercent(cpuCounter);
            DiskLoading = ReadPercent(diskCounter);
            EthernetTraffic = (long)((NetworkBytes() - netBefore) / seconds);

            Dictionary<int, double> gpuByProcess = ReadGpuByProcess(gpuCounters);
            GpuUsage = (int)Math.Min(100, gpuByProcess.Values.Sum());

            Dictionary<int, ProcessSample> after = SampleProcesses();
            List<Usage> list = new List<Usage>();
            foreach (KeyValuePair<int, ProcessSample> item in after)
            {
                ProcessSample earlier;
                before.TryGetValue(item.Key, out earlier);
                double gpu;
                gpuByProcess.TryGetValue(item.Key, out gpu);
                list.Add(new Usage
                {
                    ProcessName = item.Value.Name,
                    CPU_Usage = earlier == null ? 0 : (item.Value.CpuTime - earlier.CpuTime).TotalMilliseconds / (seconds * 10 * Environment.ProcessorCount),
                    GPU_Usage = gpu,
                    Memory_Usage = item.Value.WorkingSet / (1024.0 * 1024.0),
                    IO_Usage = earlier == null || item.Value.IoBytes < earlier.IoBytes ? 0 : (item.Value.IoBytes - earlier.IoBytes) / 1024.0 / seconds
                });
            }
            _processUsage = list;

            MemoryUsage = (int)C_Memory.Status().dwMemoryLoad;
            CpuTemperature = ReadCpuTemperature();
            GpuTemperature = ReadGpuTemperature();
            int cpuFan, gpuFan;
            ReadFanSpeeds(out cpuFan, out gpuFan);
            CpuFanSpeed = cpuFan;
            GpuFanSpeed = gpuFan;
            PowerPlanName = ReadPowerPlanName();
            BatteryLifePercent = ReadBatteryLifePercent();
        }

        /// <summary>
        /// The per-process figures of the last UpdateAll, as a new list the caller may sort.
        /// </summary>
        public List<Usage> GetProcessUsage()
        {
            return new List<Usage>(_processUsage);
        }

        private static PerformanceCounter OpenCounter(string category, string counter, string instance)
        {
            try
            {
                PerformanceCounter pc = new PerformanceCounter(category, counter, instance, true);
                pc.NextValue();
                return pc;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int ReadPercent(PerformanceCounter counter)
        {
            if (counter == null)
                return 0;
            try
            {
                return (int)Math.Round(Math.Min(100f, Math.Max(0f, counter.NextValue())));
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                counter.Dispose();
            }
        }

        /// <summary>
        /// The 3D engines' "Utilization Percentage" counters, by instance name
        /// ("pid_1234_luid_..._engtype_3D").
        /// </summary>
        private static Dictionary<string, PerformanceCounter> OpenGpuCounters()
        {
            Dictionary<string, PerformanceCounter> counters = new Dictionary<string, PerformanceCounter>();
            try
            {
                PerformanceCounterCategory category = new PerformanceCounterCategory("GPU Engine");
                foreach (string instance in category.GetInstanceNames().Where(n => n.EndsWith("engtype_3D")))
                {
                    PerformanceCounter pc = OpenCounter("GPU Engine", "Utilization Percentage", instance);
                    if (pc != null)
                        counters[instance] = pc;
                }
            }
            catch (Exception)
            {
            }
            return counters;
        }

        private static Dictionary<int, double> ReadGpuByProcess(Dictionary<string, PerformanceCounter> counters)
        {
            Dictionary<int, double> byProcess = new Dictionary<int, double>();
            foreach (KeyValuePair<string, PerformanceCounter> item in counters)
            {
                try
                {
                    string[] parts = item.Key.Split('_');
                    int pid;
                    if (parts.Length > 1 && int.TryParse(parts[1], out pid))
                    {
                        double value;
                        byProcess.TryGetValue(pid, out value);
                        byProcess[pid] = value + item.Value.NextValue();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    item.Value.Dispose();
                }
            }
            return byProcess;
        }

        private static Dictionary<int, ProcessSample> SampleProcesses()
        {
            Dictionary<int, ProcessSample> samples = new Dictionary<int, ProcessSample>();
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    ProcessSample sample = new ProcessSample();
                    sample.Name = process.ProcessName;
                    sample.WorkingSet = process.WorkingSet64;
                    try
                    {
                        sample.CpuTime = process.TotalProcessorTime;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        IO_COUNTERS io;
                        if (GetProcessIoCounters(process.Handle, out io))
                            sample.IoBytes = io.ReadTransferCount + io.WriteTransferCount + io.OtherTransferCount;
                    }
                    catch (Exception)
                    {
                    }
                    samples[process.Id] = sample;
                }
                catch (Exception)
                {
                    // The process ended while it was read.
                }
                finally
                {
                    process.Dispose();
                }
            }
            return samples;
        }

        private static long NetworkBytes()
        {
            long total = 0;
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up ||
                        nic.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                        nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                        continue;
                    IPv4InterfaceStatistics stats = nic.GetIPv4Statistics();
                    total += stats.BytesReceived + stats.BytesSent;
                }
            }
            catch (Exception)
            {
            }
            return total;
        }

        /// <summary>
        /// The ACPI thermal zone, in tenths of a kelvin; the first zone is taken.
        /// </summary>
        private static int ReadCpuTemperature()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                        return (int)Math.Round(Convert.ToDouble(mo["CurrentTemperature"]) / 10.0 - 273.15);
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// The first NVIDIA card's temperature in Celsius (NVML sensor 0); 0 without nvml.dll or a card.
        /// </summary>
        private static int ReadGpuTemperature()
        {
            try
            {
                IntPtr device = IntPtr.Zero;
                uint temperature = 0;
                if (nvmlInit() == 0 && nvmlDeviceGetHandleByIndex(0, ref device) == 0 && nvmlDeviceGetTemperature(device, 0, ref temperature) == 0)
                    return (int)temperature;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// The CPU and GPU fans in RPM from the firmware's six AP rows: rows 2-3 the CPU fan's count,
        /// rows 4-5 the GPU fan's, low byte first, in 62.5 kHz ticks per half turn. 0 when not read.
        /// </summary>
        private static void ReadFanSpeeds(out int cpuFan, out int gpuFan)
        {
            cpuFan = 0;
            gpuFan = 0;
            try
            {
                List<int> rows = new List<int>();
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT AP FROM MSI_AP"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                        rows.Add(Convert.ToInt32(mo["AP"]));
                }
                if (rows.Count >= 6)
                {
                    cpuFan = FanRpm((rows[3] << 8) + rows[2]);
                    gpuFan = FanRpm((rows[5] << 8) + rows[4]);
                }
            }
            catch (Exception)
            {
            }
        }

        private static int FanRpm(int count)
        {
            return count == 0 ? 0 : (int)(60000000 / (count * 2 * 62.5));
        }

        private static string ReadPowerPlanName()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\cimv2\power", "SELECT ElementName FROM Win32_PowerPlan WHERE IsActive = TRUE"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                        return Convert.ToString(mo["ElementName"]);
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        private static int ReadBatteryLifePercent()
        {
            try
            {
                return (int)Math.Round(SystemInformation.PowerStatus.BatteryLifePercent * 100);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
