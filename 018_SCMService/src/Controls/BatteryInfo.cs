using System;
using System.Management;
using System.Windows.Forms;

namespace SCM_Service.Controls
{
    /// <summary>
    /// The battery's identity and wear. Capacities are in mWh; HealthDegree is the full-charge
    /// capacity as a percentage of the designed one; PowerLineStatus is "Online", "Offline" or
    /// "Unknown".
    /// </summary>
    public class BatteryInfoList
    {
        public string ID { get; set; } = "";
        public int DesignedCapacity { get; set; }
        public int FullChargedCapacity { get; set; }
        public int HealthDegree { get; set; }
        public string PowerLineStatus { get; set; } = "Unknown";
    }

    /// <summary>
    /// Reads the first battery from the battery driver's WMI classes (root\WMI). Without a
    /// battery the capacities stay 0.
    /// </summary>
    public static class BatteryInfo
    {
        public static BatteryInfoList GetBatteryInfo()
        {
            BatteryInfoList info = new BatteryInfoList();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT UniqueID, DeviceName, DesignedCapacity FROM BatteryStaticData"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        info.ID = Convert.ToString(mo["UniqueID"] ?? mo["DeviceName"]);
                        info.DesignedCapacity = Convert.ToInt32(mo["DesignedCapacity"]);
                        break;
                    }
                }
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT FullChargedCapacity FROM BatteryFullChargedCapacity"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        info.FullChargedCapacity = Convert.ToInt32(mo["FullChargedCapacity"]);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (info.DesignedCapacity > 0)
                info.HealthDegree = (int)Math.Round(info.FullChargedCapacity * 100.0 / info.DesignedCapacity);

            try
            {
                info.PowerLineStatus = SystemInformation.PowerStatus.PowerLineStatus.ToString();
            }
            catch (Exception)
            {
            }
            return info;
        }
    }
}
