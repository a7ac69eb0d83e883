/*
 * Holds a serial-number string and the main window, and sends that string to the main window's
 * setSN_Change whenever this control's checkable element is checked.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Login_Model_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_Login_Model_Child : UserControl
    {
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// Starts empty and is never set in this class, so it must be assigned before the check
        /// event fires or an empty string is passed on.
        /// </summary>
        public string _sn = "";
        public FENRAVIKRouter_Login_Model_Child(NorraNor_MainWindow _MainWindow)
        {

            this.MainWindow = _MainWindow;
            InitializeComponent();
        }
        private void gr_PELRAVELRouter_Login_Model_Child_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                MainWindow.setSN_Change(_sn);
            }
        }
    }
}
