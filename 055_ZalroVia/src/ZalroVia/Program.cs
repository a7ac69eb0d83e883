using System;

namespace ZalroVia
{
    /// <summary>
    /// Start of the helper: MainWindow runs the command given on the command line (and shows the
    /// notice windows some commands open); the program ends when the last window has closed.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            System.Windows.Application app = new System.Windows.Application();
            // The notice windows read their texts by TryFindResource, which reaches the application's
            // dictionaries: the English language file is merged there.
            app.Resources.MergedDictionaries.Add(new System.Windows.ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/ZalroVia;component/Language/Resource_en-US.xaml", UriKind.Absolute)
            });
            app.Startup += (sender, e) => new MainWindow();
            app.Run();
        }
    }
}
