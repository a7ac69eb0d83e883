using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SCM_Service
{
    /// <summary>
    /// The installer that Program.AutoPublish's AssemblyInstaller runs on "-install" and
    /// "-uninstall": it registers AlroVio under its service name, started automatically as
    /// LocalSystem.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            processInstaller.Account = ServiceAccount.LocalSystem;

            ServiceInstaller serviceInstaller = new ServiceInstaller();
            serviceInstaller.ServiceName = "PELRAVEL Service";
            serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller);
        }
    }
}
