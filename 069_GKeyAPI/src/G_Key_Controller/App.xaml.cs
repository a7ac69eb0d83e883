using System.Windows;

namespace G_Key_Controller
{
    /// <summary>
    /// G_Key_Controller.exe, started by the Gaming Gear SDK plug-in on the supported board: it
    /// opens MainWindow, which checks the board, connects the G key's event and serves it.
    /// </summary>
    public partial class App : Application
    {
    }
}
