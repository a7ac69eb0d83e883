using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using UC_HW_Diagnosis;

namespace API_HW_Diagnosis
{
    /// <summary>
    /// The automatic scan's record, "Battery,r,LAN,r,WLAN,r,Device,r,Fan,r" as the page splits it:
    /// the wired and wireless adapters and the devices are checked when the scan starts, the
    /// battery result is the page's, the fan is read from the monitor plug-in's firmware fan
    /// counters. The report ends the scan: the page's "AutoScan" result file, with the battery's
    /// charge from WMI.
    /// </summary>
    internal static class C_AutoScan
    {
        internal const string Pass = "Pass";
        internal const string Failed = "Failed";

        private static DateTime Started = DateTime.Now;
        private static Task Checks = Task.FromResult(0);
        private static string Battery = "Skip", Lan = "Skip", Wlan = Failed, Device = Failed, Fan = Failed;

        internal static void Start()
        {
            Started = DateTime.Now;
            Battery = "Skip";
            Fan = Failed;
            Checks = Task.Run(() =>
            {
                NetworkInterface[] adapters = new NetworkInterface[0];
                try
                {
                    adapters = NetworkInterface.GetAllNetworkInterfaces();
                }
                catch (Exception e)
                {
                    C_Log.Print("HW Diagnosis: adapters: " + e.Message);
                }
                // No wired port is no fault (many notebooks have none); no Wi-Fi adapter is.
                Lan = Adapter(adapters, NetworkInterfaceType.Ethernet, "Skip");
                Wlan = Adapter(adapters, NetworkInterfaceType.Wireless80211, Failed);
                Device = DevicesWork() ? Pass : Failed;
            });
        }

        /// <summary>The page's battery step: Pass, Failed, or why it was skipped.</summary>
        internal static void SetBattery(string Result) => Battery = Result;

        /// <summary>"1Fan" when the system fan turns, "0Fan" when it does not.</summary>
        internal static string CheckFan(CommandHandler Monitor)
        {
            Fan = FanTurns(Monitor) ? Pass : Failed;
            return Fan == Pass ? "1Fan" : "0Fan";
        }

        /// <summary>The second look, while the page keeps the fan on for another ten seconds.</summary>
        internal static void CheckFanAgain(CommandHandler Monitor)
        {
            Task.Run(() =>
            {
                Thread.Sleep(8000);
                Fan = FanTurns(Monitor) ? Pass : Failed;
            });
        }

        internal static string Record()
        {
            Checks.Wait();
            return $"Battery,{Battery},LAN,{Lan},WLAN,{Wlan},Device,{Device},Fan,{Fan}";
        }

        /// <summary>Writes the report file and answers the record.</summary>
        internal static string Report()
        {
            string record = Record();
            string[] fields = record.Split(',');
            string result = fields.Contains(Failed) ? Failed : Pass;
            string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            string context = "";
            for (int i = 0; i + 1 < fields.Length; i += 2)
                context += time + " " + fields[i] + ": " + fields[i + 1] + "\n";
            context += time + " Battery charge: " + BatteryCharge() + "\n";
            new Create_file().File_Create("AutoScan", result, context, Started, DateTime.Now);
            return record;
        }

        private static string Adapter(NetworkInterface[] Adapters, NetworkInterfaceType Type, string None)
        {
            NetworkInterface[] found = Adapters.Where(a => a.NetworkInterfaceType == Type).ToArray();
            if (found.Length == 0)
                return None;
            return found.Any(a => a.OperationalStatus != OperationalStatus.NotPresent) ? Pass : Failed;
        }

        /// <summary>True when no Plug and Play device reports a problem (WMI).</summary>
        private static bool DevicesWork()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_PnPEntity WHERE ConfigManagerErrorCode <> 0"))
                using (ManagementObjectCollection problems = searcher.Get())
                {
                    return problems.Count == 0;
                }
            }
            catch (Exception e)
            {
                C_Log.Print("HW Diagnosis: devices: " + e.Message);
                return false;
            }
        }

        private static string BatteryCharge()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT EstimatedChargeRemaining FROM Win32_Battery"))
                {
                    foreach (ManagementObject battery in searcher.Get())
                        return battery["EstimatedChargeRemaining"] + " %";
                }
            }
            catch (Exception)
            {
            }
            return "N/A";
        }

        /// <summary>The system fan's speed from the monitor plug-in's sample ("CpuFanSpeed": "n RPM").</summary>
        private static bool FanTurns(CommandHandler Monitor)
        {
            try
            {
                byte[] sample = Monitor?.Invoke("Monitor", System.Text.Encoding.ASCII.GetBytes("UpdateAll"));
                Match speed = Regex.Match(sample == null ? "" : System.Text.Encoding.UTF8.GetString(sample), "\"CpuFanSpeed\"\\s*:\\s*\"(\\d+) RPM\"");
                return speed.Success && int.Parse(speed.Groups[1].Value) > 0;
            }
            catch (Exception e)
            {
                C_Log.Print("HW Diagnosis: fan: " + e.Message);
                return false;
            }
        }
    }
}
