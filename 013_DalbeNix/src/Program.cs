using System.ServiceProcess;

namespace DalbeNix
{
    /// <summary>
    /// The service's entry: the service manager starts DalbeNix.exe, which runs the DalbeNix service.
    /// </summary>
    static class Program
    {
        // The case component's registry key (Component\Case) under the centre's key.
        internal static string ComponentName = "Case";
        internal static string CenterType = "PELRAVEL Center";

        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new DalbeNix() });
        }
    }
}
