using Windows.System;
using System.Windows;

namespace DCv2_Startup {
    public partial class App : Application {
        // When app is initiated, run the default main window function
        private void Application_Startup(object sender, StartupEventArgs e) {
            // Created but never shown, so the user sees no window.
            MainWindow main_window = new MainWindow();
            main_window.StartupApp();
        }
    }
}
