// Stand-in for the host SDK's EX_Network: whether the machine has a working network link, from
// System.Net.NetworkInformation.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace CS_CommonAPI
{
    public static class EX_Network
    {
        /// <summary>True when some interface other than loopback or a tunnel is up.</summary>
        public static bool DetectLinkStatus()
        {
            try
            {
                return NetworkInterface.GetIsNetworkAvailable() &&
                       NetworkInterface.GetAllNetworkInterfaces().Any(x =>
                           x.OperationalStatus == OperationalStatus.Up &&
                           x.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                           x.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
            }
            catch (Exception ex)
            {
                C_Log.Print("EX_Network: " + ex.Message);
                return false;
            }
        }
    }
}
