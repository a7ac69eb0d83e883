/*
 * Shows the channel grid that matches the wireless band picked in a combo box, and asks the main
 * window to reload the wireless data through API_Query_Loading after a band change or a refresh
 * click. Every handler uses the main window reference kept from the constructor. A data context
 * change sets the band back to the first entry, which runs the selection handler whenever the
 * index actually changes.
 */
using System.Windows;
using System.Windows.Controls;


namespace NorraNor
{
    public partial class FENRAVIKRouter_NetworkTools_Wireless_Child : UserControl
    {
        public NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_NetworkTools_Wireless_Child(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent so that any handler raised while the XAML loads
            // already finds the main window.
            MainWindow = _MainWindow;
            InitializeComponent();
        }
         
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing while the combo box field is unassigned or has no items. An index
            // outside 0 to 2, such as -1 when nothing is selected, leaves all three grids as they
            // are but still issues the reload below.
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band != null && cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.Items.Count > 0)
            {
                if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 0)
                {
                    // Hidden, unlike Collapsed, keeps each hidden grid's layout space, so
                    // switching bands does not move the surrounding layout.
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_24_CH.Visibility = Visibility.Visible;
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_50_CH.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_60_CH.Visibility = Visibility.Hidden;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 1)
                {
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_24_CH.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_50_CH.Visibility = Visibility.Visible;
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_60_CH.Visibility = Visibility.Hidden;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 2)
                {
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_24_CH.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_50_CH.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_60_CH.Visibility = Visibility.Visible;
                }
                // Uses the same key string as the refresh button, so a band change and a refresh
                // ask for the same data.
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless");
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band != null && cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.Items.Count > 0)
            {
                cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex = 0;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Refesh_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_NetworkTools_Networks != null && gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless != null)
            {
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless");
            }
        }
    }
}
