using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// The banner over the main page while the router reboots or the login is locked; the main
    /// page shows one of its two messages.
    /// </summary>
    public partial class FENRAVIKRouter_Pop_waitforreboot : UserControl
    {
        public NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_Pop_waitforreboot(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }
    }
}
