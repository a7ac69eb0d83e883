/*
 * Keeps a second copy of the program from starting: a named mutex built from the entry assembly's
 * file name shows whether another process already holds it, and the constructor shuts the new
 * instance down if so.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace CalvaRo
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        private static Mutex mutex;

        internal static bool IsAlreadyRunning
        {
            get
            {
                string appname = new FileInfo(Assembly.GetEntryAssembly().Location).Name.Replace(".exe", "");
                mutex = new Mutex(true, appname, out bool createdNew);
                if (createdNew) mutex.ReleaseMutex();
                return !createdNew;
                
            }
        }

        public App()
        {
            if (IsAlreadyRunning)
            {
                Shutdown();
                return;
            }
        }
    }
}
