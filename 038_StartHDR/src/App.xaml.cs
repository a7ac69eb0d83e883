using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Windows;

// namespaces del provecto
using API_HDR;

namespace Start_HDR
{
    /// <summary>
    /// Lógica de interacción para App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Mutex _Mutex = null;
        /// <summary>
        /// The Global prefix shares the name across sessions, and the SID suffix gives one running
        /// copy per user.
        /// </summary>
        private String StartHDR_AppGuid = @"Global\HDR_" + get_current_User_SID();
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // The field keeps this owned mutex referenced for as long as the copy runs.
            _Mutex = new Mutex(true, StartHDR_AppGuid);

            // A zero timeout returns at once. It is false only when another process holds the
            // mutex; the creator already owns it and gets true.
            if ( _Mutex.WaitOne(0, false)== false)
            {
                // Ya hay una instancia de este proceso ejecutándose
                _Mutex.Close();
                _Mutex.Dispose();

                try
                {
                    // crea un VirtualDeskTopManager
                    VirtualDesktopManager manager = new VirtualDesktopManager();

                    // Obtenemos acceso a todos los procesos que tienen el mismo nombre que el nuestro
                    Process path_process = Process.GetCurrentProcess();
                    Process[] all_running_process_with_same_name = Process.GetProcessesByName(path_process.ProcessName);
                    // el array contiene la instancia en curso

                   bool sameVirtualDeskTop = true;

                    foreach (Process clsProcess in all_running_process_with_same_name)
                    {
                        if (clsProcess.Id != path_process.Id)
                        {
                            if (clsProcess.MainWindowHandle != IntPtr.Zero)
                            {
                                if(manager.IsWindowOnCurrentVirtualDesktop(clsProcess.MainWindowHandle)==false)
                                 {
                                 sameVirtualDeskTop = false;
                                }
                            }

                        }
                    }
                } catch ( Exception)
                {
                    // fin de función
                }

                Environment.Exit(0);
            }

            // resto de tareas para arrancar.

            try
            {
                // Args are name, desktop number and third value; "A 2 B" calls Init("A", 2, "B").
                // Missing or non-numeric args throw, and Init is skipped.
                int desktop_number = Convert.ToInt32(e.Args[1]);
                Class_HDR.Init(e.Args[0], desktop_number,e.Args[2]);
            }
            catch
            {
                ;
            }


        }

        static private string get_current_User_SID()
        {
            WindowsIdentity currentWindowsIdentity = null;

            currentWindowsIdentity = WindowsIdentity.GetCurrent();

            //
            // WindowsIdentity.User es el System.Security.Principal.SecurityIdentifier (SID)
            // del usuario en curso; su propiedad .Value es el SID como texto
            //
            return currentWindowsIdentity.User.Value;

        }
    }
}
