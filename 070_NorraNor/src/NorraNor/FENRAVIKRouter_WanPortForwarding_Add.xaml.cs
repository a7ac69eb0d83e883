using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>The port forwarding page's add dialog, over the whole page.</summary>
    public partial class FENRAVIKRouter_WanPortForwarding_Add : UserControl
    {
        public NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_WanPortForwarding_Add(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }
    }
}
