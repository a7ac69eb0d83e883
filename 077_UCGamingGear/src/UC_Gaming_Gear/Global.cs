using System;
using System.IO;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Values the GC300W page takes from the application it was written for: the assembly name its
    /// pack URIs carry, the folder of the user's picture and the main view.
    /// </summary>
    public static class Global
    {
        /// <summary>This assembly's name, as pack://application:,,,/{Ver};component/... URIs need it.</summary>
        public static readonly string Ver = typeof(Global).Assembly.GetName().Name;

        /// <summary>Where the user's picture (User_Icon.png) is kept: the plug-in's folder in the local application data.</summary>
        public static string APP_LocalAppData_Picture_PATH = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELRAVEL Center", "Gaming Gear", "Picture");

        /// <summary>The plug-in's main view (a UserControl hosted by the centre, not a window of its own).</summary>
        public static MainWindow mainwindow
        {
            get { return DataCenter._MainWindow; }
        }
    }
}
