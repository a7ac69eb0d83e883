using System.ServiceProcess;

namespace TorvoLor
{
    /// <summary>
    /// The service control manager starts TorvoLor.exe; Main hands it Service1.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The name the service is installed under (ProjectInstaller), used to stop and remove it
        /// and to find its process.
        /// </summary>
        public static string serviceName = "PELRAVEL Foundation Service";

        private static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new Service1() });
        }
    }
}
