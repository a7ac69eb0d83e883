using System.Windows;
using Windows.System;
using System;

namespace DCv2_Startup
{

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Never shown; with no window closing, WPF stays alive until StartupApp calls
        /// Environment.Exit.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
        
        // Called on application startup
        internal async void StartupApp()
        {
            // Launch the startup protocol link
            await Launcher.LaunchUriAsync(new Uri("msi-mc:Startup"));

            // Shut down Startup app
            Environment.Exit(0);
        }
    }
}
