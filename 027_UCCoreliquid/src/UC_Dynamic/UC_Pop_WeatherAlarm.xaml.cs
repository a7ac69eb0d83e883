/*
 * Backs a weather alarm pop-up with two buttons: both hide the PopWeatherAlarm host on
 * main_window_s when it exists and collapse this control, and YES then opens the Windows location
 * privacy settings page.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Windows.System;

namespace UC_Coreliquid
{
    public partial class UC_Pop_WeatherAlarm : UserControl
    {
        public UC_Pop_WeatherAlarm()
        {
            InitializeComponent();
        }

        private void Bt_YES_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.PopWeatherAlarm.Visibility = Visibility.Hidden;

            }
            this.Visibility = Visibility.Collapsed;
            LinkToPrivacySetting();
        }
        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.PopWeatherAlarm.Visibility = Visibility.Hidden;
            }
            this.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Opens the Windows Settings location privacy page by launching the
        /// ms-settings:privacy-location URI through the WinRT launcher.
        /// </summary>
        public async Task LinkToPrivacySetting()
        {
            bool success = await Launcher.LaunchUriAsync(new Uri(@"ms-settings:privacy-location"));
        }

    }
}
