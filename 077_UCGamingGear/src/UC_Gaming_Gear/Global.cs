using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public static class Global
    {
        public static string APP_LocalAppData_Picture_PATH = "";
        public static int Ver;
        public static System.Windows.DependencyObject mainwindow;
    }
}
