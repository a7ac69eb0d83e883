/*
 * A schedule chart panel that keeps the main window passed to its constructor; its close button
 * collapses the panel and clears every child of the parent grid, which removes the chart content.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    public partial class FENRAVIKRouter_TimeSchedule_Chart : UserControl
    {
        public NorraNor_MainWindow MainWindow = null;
        public FENRAVIKRouter_TimeSchedule_Chart(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_Close_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart != null)
            {
                this.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Clear();
            }
        }
    }
}
