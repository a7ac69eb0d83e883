/*
 * Handles the two buttons of the weather alarm panel shown in the main window passed to the
 * constructor. Both buttons uncheck that window's weather checkbox, hide the panel and ask the
 * main UI to drop its pop-up mask. Yes first launches the Windows location privacy settings page.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Windows.System;
using System.Windows.Threading;

#pragma warning disable SYSLIB1045 // 轉換為 'GeneratedRegexAttribute'。

namespace UC_Case
{
    /// <summary>
    /// UC_Panel_WeatherAlarm.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_WeatherAlarm : UserControl
    {
        #region "Declare"


        /// <summary>
        /// Main window whose weather checkbox and alarm canvas the button handlers reset.
        /// </summary>
        private UC_CaseMainWindow ThisMainWindow;
        #endregion "Declare"

        #region "Initialize"
        public UC_Panel_WeatherAlarm(UC_CaseMainWindow _MainWindow)
        {

            InitializeComponent();
            ThisMainWindow = _MainWindow;
        }
        #endregion "Initialize"

        #region "Event"
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            ThisMainWindow.bt_CheckBox_Weather.IsChecked = false;
            ThisMainWindow.cv_WeatherAlarm.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Opens the settings page through the ms-settings URI scheme, then closes the panel in
            // the same way as Cancel.
            LinkToPrivacySetting();

            ThisMainWindow.bt_CheckBox_Weather.IsChecked = false;
            ThisMainWindow.cv_WeatherAlarm.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        #endregion "Event"
        #region "Method"
        public async Task LinkToPrivacySetting()
        {
            await Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-location"));
        }
        #endregion "Method"

    }
}
