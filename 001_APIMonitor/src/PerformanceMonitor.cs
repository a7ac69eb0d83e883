using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;

namespace API_Monitor
{
    /// <summary>
    /// The monitoring engine behind C_Monitor. It samples the machine through performance
    /// counters, WMI and the drive and network APIs, and hands each result to the caller as JSON:
    /// GetPerfMon the support data, GetAllPerfMon the full sample, GetExAllPerfMon the fans and
    /// temperatures of the last sample, Get_Ex_AllPerfMon the keyboard light and fan count.
    /// A reading that cannot be had here is left at its default ("N/A" for text, 0 for numbers).
    /// </summary>
    public class PerformanceMonitor
    {
        /// <summary>
        /// Set by C_Monitor once DoInit has returned.
        /// </summary>
        public bool isInit = false;

        private readonly object _lock = new object();
        private readonly Define_MonitoringData _data = new Define_MonitoringData();
        private readonly AITops _aiTops = new AITops();
        private Thread _aiTopsThread;

        private PerformanceCounter _cpuCounter;
        private PerformanceCounter _cpuPerformanceCounter;
        private PerformanceCounter _diskCounter;
        private readonly Dictionary<string, PerformanceCounter> _gpuEngineCounters = new Dictionary<string, PerformanceCounter>();

        private readonly Dictionary<string, long> _lastNetBytes = new Dictionary<string, long>();
        private DateTime _lastNetTime = DateTime.MinValue;

        private int _cpuMaxClock;
        private bool _isNvidia;
        private int _kbLed = 0;

        /// <summary>
        /// Opens the counters, reads what does not change (names, memory size, AI tables) and,
        /// on an NVIDIA GPU, starts the AI TOPS client that talks to NVChecker.
        /// </summary>
        public void DoInit()
        {
            try
            {
                _cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                _cpuCounter.NextValue();
            }
            catch (Exception)
            {
                _cpuCounter = null;
            }

            try
            {
                _cpuPerformanceCounter = new PerformanceCounter("Processor Information", "% Processor Performance", "_Total");
                _cpuPerformanceCounter.NextValue();
            }
            catch (Exception)
            {
                _cpuPerformanceCounter = null;
            }

            try
            {
                _diskCounter = new PerformanceCounter("PhysicalDisk", "% Disk Time", "_Total");
                _diskCounter.NextValue();
            }
            catch (Exception)
            {
                _diskCounter = null;
            }

            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT MaxClockSpeed FROM Win32_Processor"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        _cpuMaxClock = Convert.ToInt32(mo["MaxClockSpeed"]);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                _cpuMaxClock = 0;
            }

            lock (_lock)
            {
                _data.CPU_Name = DataCenter.PlatformInfo?.CPUInfo.Name ?? "";
                _data.GPU_Name = GetGPUName();
                _isNvidia = _data.GPU_Name.IndexOf("NVIDIA", StringComparison.OrdinalIgnoreCase) >= 0;
                _data.TotalMemoryInMB = (int)(GetTotalMemory() / (1024 * 1024));
            }

            // AI TOPS: CPU (NPU) and GPU figures from the Data tables; the GPU's FLOPS come from
            // NVChecker, which only serves NVIDIA cards. Elsewhere the FLOPS stay negative, which
            // the page reads as "not shown".
            _aiTops.ReadCPUAITopsDataFromTxtInFirstTime();
            _aiTops._gpuAiTops = _aiTops.ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime(_data.GPU_Name)[0];
            if (_isNvidia)
            {
                string gpuName = _data.GPU_Name;
                _aiTopsThread = new Thread(() => _aiTops.StartClient(gpuName));
                _aiTopsThread.IsBackground = true;
                _aiTopsThread.Start();
            }
            else
            {
                _aiTops._sFlops = -1;
                _aiTops._dFlops = -1;
            }

            // The first network sample needs a baseline.
            SampleNetwork(out _, out _);
        }

        /// <summary>
        /// The support data the page asks for once: whether CPU and GPU readings exist, and the
        /// fan count.
        /// </summary>
        public string GetPerfMon()
        {
            SupportDetailData support = new SupportDetailData();
            support.IsSupportCPU = GetCPUTemperature() > 0 ? 1 : 0;
            support.IsSupportGPU = string.IsNullOrEmpty(_data.GPU_Name) ? 0 : 1;
            support.FanCount = new Ex_MonitoringData().FanCount;
            return EX_JSON.JSONSerializer(support);
        }

        /// <summary>
        /// Takes a full sample. Temperatures are given as "N ℃" when isCelsius, else as "N ℉";
        /// "N/A" when there is no reading.
        /// </summary>
        public string GetAllPerfMon(bool isCelsius)
        {
            lock (_lock)
            {
                _data.Clear();

                _data.CPU_Name = DataCenter.PlatformInfo?.CPUInfo.Name ?? "";
                _data.CpuUsage = ReadPercent(_cpuCounter);
                _data.DiskLoading = ReadPercent(_diskCounter);

                int gpuUsage, npuUsage;
                SampleGpuEngines(out gpuUsage, out npuUsage);
                _data.GpuUsage = gpuUsage;
                _data.NpuUsage = DataCenter.NPU_on ? npuUsage : 0;

                try
                {
                    var info = new Microsoft.VisualBasic.Devices.ComputerInfo();
                    ulong total = info.TotalPhysicalMemory;
                    if (total > 0)
                    {
                        _data.MemoryUsage = (int)Math.Round((total - info.AvailablePhysicalMemory) * 100.0 / total);
                    }
                }
                catch (Exception)
                {
                }

                _data.BatteryLifePercent = GetBatteryLifePercent();
                _data.PowerPlanName = GetPowerPlanName();
                _data.PowerConsumption = GetPowerConsumption();

                int ethernet, wifi;
                SampleNetwork(out ethernet, out wifi);
                _data.EthernetTraffic = ethernet;
                _data.WifiTraffic = wifi;

                if (_cpuPerformanceCounter != null && _cpuMaxClock > 0)
                {
                    _data.CpuClock = ((int)(_cpuMaxClock * ReadValue(_cpuPerformanceCounter) / 100)).ToString() + " MHz";
                }
                else
                {
                    _data.CpuClock = "N/A";
                }
                // Nothing here reads the CPU's V-clock.
                _data.CpuVClock = "N/A";

                int cpuTemperature = GetCPUTemperature();
                _data.CpuTemperature_int = ToUnit(cpuTemperature, isCelsius);
                _data.CpuTemperature = cpuTemperature > 0 ? _data.CpuTemperature_int.ToString() + (isCelsius ? " ℃" : " ℉") : "N/A";

                // The GPU clocks and temperature come from NVML on NVIDIA cards; other cards give none.
                int gpuClock, memClock;
                uint gpuTemperature;
                if (_isNvidia && _aiTops.ReadNVClocksAndTemperature(out gpuClock, out memClock, out gpuTemperature))
                {
                    _data.GpuClock = gpuClock.ToString() + " MHz";
                    _data.GpuVRAM = memClock.ToString() + " MHz";
                    _data.GpuTemperature_int = ToUnit((int)gpuTemperature, isCelsius);
                    _data.GpuTemperature = _data.GpuTemperature_int.ToString() + (isCelsius ? " ℃" : " ℉");
                }
                else
                {
                    _data.GpuClock = "N/A";
                    _data.GpuVRAM = "N/A";
                    _data.GpuTemperature_int = 0;
                    _data.GpuTemperature = "N/A";
                }

                string cpuFan, gpuFan;
                GetFanSpeed(out cpuFan, out gpuFan);
                _data.CpuFanSpeed = cpuFan;
                _data.GpuFanSpeed = gpuFan;
                _data.GpuFanSpeed3 = "N/A";
                _data.GpuFanSpeed4 = "N/A";

                _data.UserDiskInfoList = GetDiskInfo();

                _data.SupportNVDetail = _isNvidia && !_aiTops._noNeedToUpdateNVTops;
                _data.SFlops = _aiTops._sFlops;
                _data.DFlops = _aiTops._dFlops;
                _data.GPUAITops = _aiTops._gpuAiTops;
                _data.NPUAiTops = _aiTops._npuAiTops;
                _data.SupportIntelNPUTops = (DataCenter.PlatformInfo?.CPUInfo.IsIntel ?? false) && _aiTops._npuAiTops > 0;
                _data.IntelNPUTops = _data.SupportIntelNPUTops ? _aiTops._npuAiTops : 0;

                return EX_JSON.JSONSerializer(_data);
            }
        }

        /// <summary>
        /// Fans and temperatures of the last full sample, without sampling again.
        /// </summary>
        public string GetExAllPerfMon()
        {
            lock (_lock)
            {
                DefineEx_MonitoringData ex = new DefineEx_MonitoringData();
                ex.CpuFanSpeed = _data.CpuFanSpeed;
                ex.GpuFanSpeed = _data.GpuFanSpeed;
                ex.GpuFanSpeed3 = _data.GpuFanSpeed3;
                ex.GpuFanSpeed4 = _data.GpuFanSpeed4;
                ex.CpuTemperature = _data.CpuTemperature;
                ex.GpuTemperature = _data.GpuTemperature;
                return EX_JSON.JSONSerializer(ex);
            }
        }

        /// <summary>
        /// The keyboard light level last set and the fan count.
        /// </summary>
        public string Get_Ex_AllPerfMon()
        {
            Ex_MonitoringData ex = new Ex_MonitoringData();
            ex.KB_Led = _kbLed;
            return EX_JSON.JSONSerializer(ex);
        }

        /// <summary>
        /// Keeps the keyboard light level (0 to 3) and stores it under Component\Monitor.
        /// </summary>
        public void Set_KB_Led(int LedValue)
        {
            _kbLed = LedValue;
            C_Registry.SetKeyValue(@"Component\Monitor\", "KB_Led", LedValue.ToString(), RegistryValueKind.DWord);
        }

        /// <summary>
        /// Stores the DC adapter setting (on 1, off 0) under Component\Monitor.
        /// </summary>
        public void Set_DCAdapter(bool OnOff)
        {
            C_Registry.SetKeyValue(@"Component\Monitor\", "DCAdapter", OnOff ? "1" : "0", RegistryValueKind.DWord);
        }

        #region <<< Readings >>>

        private static float ReadValue(PerformanceCounter counter)
        {
            try
            {
                return counter == null ? 0 : counter.NextValue();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static int ReadPercent(PerformanceCounter counter)
        {
            return (int)Math.Round(Math.Max(0, Math.Min(100, ReadValue(counter))));
        }

        private static int ToUnit(int celsius, bool isCelsius)
        {
            return isCelsius ? celsius : (int)Math.Round(celsius * 9.0 / 5.0 + 32);
        }

        /// <summary>
        /// The display adapter's name; an NVIDIA card is preferred where there are several. ""
        /// when none is found.
        /// </summary>
        private static string GetGPUName()
        {
            List<string> names = new List<string>();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_VideoController"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        string name = Convert.ToString(mo["Name"]);
                        if (!string.IsNullOrWhiteSpace(name))
                            names.Add(name.Trim());
                    }
                }
            }
            catch (Exception)
            {
            }
            return names.FirstOrDefault(x => x.IndexOf("NVIDIA", StringComparison.OrdinalIgnoreCase) >= 0) ?? names.FirstOrDefault() ?? "";
        }

        private static ulong GetTotalMemory()
        {
            try
            {
                return new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// GPU and NPU load from the "GPU Engine" counters, whose instances are named
        /// "pid_*_luid_*_phys_*_eng_*_engtype_*". The GPU load is the busiest adapter's 3D engine
        /// load; an adapter with compute engines and no 3D engine is an NPU, and its compute load
        /// is the NPU load.
        /// </summary>
        private void SampleGpuEngines(out int gpuUsage, out int npuUsage)
        {
            gpuUsage = 0;
            npuUsage = 0;
            try
            {
                if (!PerformanceCounterCategory.Exists("GPU Engine"))
                    return;

                string[] instances = new PerformanceCounterCategory("GPU Engine").GetInstanceNames();
                foreach (string gone in _gpuEngineCounters.Keys.Except(instances).ToList())
                {
                    _gpuEngineCounters[gone].Dispose();
                    _gpuEngineCounters.Remove(gone);
                }

                Dictionary<string, float> load3D = new Dictionary<string, float>();
                Dictionary<string, float> loadCompute = new Dictionary<string, float>();
                foreach (string instance in instances)
                {
                    int luidAt = instance.IndexOf("luid_", StringComparison.Ordinal);
                    int physAt = instance.IndexOf("_phys_", StringComparison.Ordinal);
                    if (luidAt < 0 || physAt < luidAt)
                        continue;
                    string luid = instance.Substring(luidAt, physAt - luidAt);

                    PerformanceCounter counter;
                    if (!_gpuEngineCounters.TryGetValue(instance, out counter))
                    {
                        counter = new PerformanceCounter("GPU Engine", "Utilization Percentage", instance, true);
                        _gpuEngineCounters[instance] = counter;
                    }
                    float value = ReadValue(counter);

                    if (instance.EndsWith("engtype_3D", StringComparison.OrdinalIgnoreCase))
                    {
                        load3D[luid] = (load3D.ContainsKey(luid) ? load3D[luid] : 0) + value;
                    }
                    else if (instance.IndexOf("engtype_Compute", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        loadCompute[luid] = (loadCompute.ContainsKey(luid) ? loadCompute[luid] : 0) + value;
                    }
                }

                if (load3D.Count > 0)
                    gpuUsage = (int)Math.Round(Math.Min(100, load3D.Values.Max()));

                var npuLoads = loadCompute.Where(x => !load3D.ContainsKey(x.Key)).Select(x => x.Value).ToList();
                if (npuLoads.Count > 0)
                    npuUsage = (int)Math.Round(Math.Min(100, npuLoads.Max()));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Bytes per second through the Ethernet and the Wi-Fi adapters since the last call.
        /// </summary>
        private void SampleNetwork(out int ethernet, out int wifi)
        {
            ethernet = 0;
            wifi = 0;
            try
            {
                DateTime now = DateTime.Now;
                double seconds = (now - _lastNetTime).TotalSeconds;
                long ethernetBytes = 0;
                long wifiBytes = 0;

                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Ethernet && nic.NetworkInterfaceType != NetworkInterfaceType.Wireless80211)
                        continue;

                    IPv4InterfaceStatistics statistics = nic.GetIPv4Statistics();
                    long bytes = statistics.BytesReceived + statistics.BytesSent;
                    long last;
                    if (_lastNetBytes.TryGetValue(nic.Id, out last) && bytes >= last)
                    {
                        if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                            ethernetBytes += bytes - last;
                        else
                            wifiBytes += bytes - last;
                    }
                    _lastNetBytes[nic.Id] = bytes;
                }

                if (_lastNetTime != DateTime.MinValue && seconds > 0)
                {
                    ethernet = (int)Math.Min(int.MaxValue, ethernetBytes / seconds);
                    wifi = (int)Math.Min(int.MaxValue, wifiBytes / seconds);
                }
                _lastNetTime = now;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The hottest ACPI thermal zone in whole degrees Celsius; 0 when there is none.
        /// </summary>
        private static int GetCPUTemperature()
        {
            int celsius = 0;
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Tenths of a kelvin, e.g. 3182 is 45 ℃.
                        int value = (int)Math.Round(Convert.ToDouble(mo["CurrentTemperature"]) / 10.0 - 273.15);
                        celsius = Math.Max(celsius, value);
                    }
                }
            }
            catch (Exception)
            {
            }
            return celsius;
        }

        /// <summary>
        /// System (CPU) and GPU fan speeds from the firmware's MSI_AP rows: rows 2 and 3 hold the
        /// system fan's low and high bytes, rows 4 and 5 the GPU fan's; rpm = 60,000,000 /
        /// (count × 2 × 62.5).
        /// </summary>
        private static void GetFanSpeed(out string cpuFan, out string gpuFan)
        {
            cpuFan = "N/A";
            gpuFan = "N/A";
            try
            {
                int[] rows = new int[6];
                int index = 0;
                using (var searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT AP FROM MSI_AP"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        rows[index] = Convert.ToInt32(mo["AP"]);
                        if (++index == rows.Length)
                            break;
                    }
                }
                if (index == rows.Length)
                {
                    cpuFan = FanRpm(rows[3], rows[2]);
                    gpuFan = FanRpm(rows[5], rows[4]);
                }
            }
            catch (Exception)
            {
            }
        }

        private static string FanRpm(int high, int low)
        {
            int count = (high << 8) + low;
            int rpm = count == 0 ? 0 : (int)(60000000 / (count * 2 * 62.5));
            return rpm.ToString() + " RPM";
        }

        private static int GetBatteryLifePercent()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT EstimatedChargeRemaining FROM Win32_Battery"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        return Convert.ToInt32(mo["EstimatedChargeRemaining"]);
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        private static string GetPowerPlanName()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\cimv2\power", "SELECT ElementName FROM Win32_PowerPlan WHERE IsActive = True"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        return Convert.ToString(mo["ElementName"]);
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// The battery's discharge rate in watts, e.g. "12.5 W"; "N/A" on AC or without a battery.
        /// </summary>
        private static string GetPowerConsumption()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT DischargeRate FROM BatteryStatus"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Milliwatts.
                        int milliwatts = Convert.ToInt32(mo["DischargeRate"]);
                        if (milliwatts > 0)
                            return (milliwatts / 1000.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " W";
                    }
                }
            }
            catch (Exception)
            {
            }
            return "N/A";
        }

        /// <summary>
        /// One entry per ready fixed drive, sizes in GB. A drive more than 75 % full is flagged
        /// Warn, the same mark at which the page colours its disk bar.
        /// </summary>
        private static List<Disk_Info> GetDiskInfo()
        {
            List<Disk_Info> list = new List<Disk_Info>();
            Dictionary<string, bool> ssdByLetter = GetSSDByDriveLetter();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    if (drive.DriveType != DriveType.Fixed || !drive.IsReady || drive.TotalSize <= 0)
                        continue;

                    Disk_Info disk = new Disk_Info();
                    disk.Disk_Name = string.IsNullOrEmpty(drive.VolumeLabel) ? drive.Name : drive.VolumeLabel + " (" + drive.Name.TrimEnd('\\') + ")";
                    disk.DiskSize = Math.Round(drive.TotalSize / 1073741824.0, 1);
                    disk.Available = Math.Round(drive.TotalFreeSpace / 1073741824.0, 1);
                    disk.Warn = (drive.TotalSize - drive.TotalFreeSpace) * 100.0 / drive.TotalSize > 75;
                    bool isSSD;
                    if (ssdByLetter.TryGetValue(drive.Name.Substring(0, 1).ToUpperInvariant(), out isSSD))
                        disk.IsSSD = isSSD;
                    list.Add(disk);
                }
                catch (Exception)
                {
                }
            }
            return list;
        }

        /// <summary>
        /// Drive letter to "is on an SSD", from the storage WMI classes (MediaType 4 is SSD, 3 is
        /// HDD). Letters not found keep Disk_Info's default.
        /// </summary>
        private static Dictionary<string, bool> GetSSDByDriveLetter()
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            try
            {
                Dictionary<string, int> mediaByDisk = new Dictionary<string, int>();
                using (var searcher = new ManagementObjectSearcher(@"root\Microsoft\Windows\Storage", "SELECT DeviceId, MediaType FROM MSFT_PhysicalDisk"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        mediaByDisk[Convert.ToString(mo["DeviceId"])] = Convert.ToInt32(mo["MediaType"]);
                    }
                }
                using (var searcher = new ManagementObjectSearcher(@"root\Microsoft\Windows\Storage", "SELECT DriveLetter, DiskNumber FROM MSFT_Partition"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        char letter = Convert.ToChar(mo["DriveLetter"]);
                        int media;
                        if (letter != '\0' && mediaByDisk.TryGetValue(Convert.ToString(mo["DiskNumber"]), out media) && (media == 3 || media == 4))
                        {
                            result[letter.ToString().ToUpperInvariant()] = (media == 4);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        #endregion
    }
}
