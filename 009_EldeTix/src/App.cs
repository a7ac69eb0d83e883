using System.Windows;

namespace EldeTix
{
    /// <summary>
    /// The toast program's application: the application whose resources DataCenter.ApplyTheme
    /// swaps, and the UI style that DownloadWindow reads (0, the default style, until the start
    /// sets it). Program.Main runs it.
    /// </summary>
    public partial class App : Application
    {
        internal static uint UiStyle = 0;
    }
}
