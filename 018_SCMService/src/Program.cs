/*
 * Entry point. With no arguments the process runs the AlroVio service under the service control
 * manager; with "-install" or "-uninstall" as the first argument it installs or removes itself
 * through the installer types in its own assembly.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;

namespace SCM_Service
{
    internal static class Program
    {
        private static void Main(params string[] args)
        {
            if (args.Length == 0)
            {
                ServiceBase.Run(new ServiceBase[] { new AlroVio() });
                return;
            }

            AutoPublish(args);
        }

        public static void AutoPublish(string[] args)
        {
            if (args.Length == 0)
                return;

            try
            {
                using (AssemblyInstaller installer = new AssemblyInstaller())
                {
                    IDictionary state = new Hashtable();
                    installer.UseNewContext = true;
                    // GetCallingAssembly is the assembly that called AutoPublish, which from Main
                    // is this executable, so the installer targets this file.
                    installer.Path = Assembly.GetCallingAssembly().Location;

                    // The match ignores case; any other first argument returns without doing
                    // anything, and errors are only printed to the console.
                    switch (args[0].ToLower())
                    {
                        case "-install":
                            installer.Install(state);
                            installer.Commit(state);
                            break;
                        case "-uninstall":
                            installer.Uninstall(state);
                            break;
                        default:
                            return;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error:\n" + ex.ToString());
            }
        }
    }
}
