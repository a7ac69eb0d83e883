using System;
using System.Windows;
using System.Windows.Interop;

namespace OmApSvcBroker
{
    /// <summary>
    /// The broker's start: a WPF application with the hidden main window. The window is not shown;
    /// its handle is made so that it receives the power broadcasts (SourceInitialized). The broker
    /// runs until the session ends.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            System.Windows.Application app = new System.Windows.Application();
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            MainWindow window = new MainWindow();
            new WindowInteropHelper(window).EnsureHandle();
            app.Run();
        }
    }
}
