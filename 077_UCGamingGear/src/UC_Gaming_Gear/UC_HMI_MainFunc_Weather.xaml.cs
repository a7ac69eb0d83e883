/*
 * Shows whether location access works and, if it does, a city name. GetLocation asks Windows
 * geolocation for a position. The outcome switches the toggle button's style and swaps the hint
 * text for the location panel. The constructor starts that lookup without awaiting it, and the
 * location button reruns it before asking DataCenter._AIHMI to open its location popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Windows.Devices.Geolocation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_MainFunc_Weather.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_MainFunc_Weather : System.Windows.Controls.UserControl
    {
        private ScrollViewer _scrollViewer;
        private bool is_ArriveBottom = false;
        public UC_HMI_MainFunc_Weather()
        {
            this.InitializeComponent();
            // The task is not awaited, so the constructor returns at once and the UI updates when
            // the lookup finishes.
            GetLocation();
        }

        private void Img_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            Bor_Tips.Visibility = Visibility.Visible;
        }

        private void Img_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            Bor_Tips.Visibility = Visibility.Collapsed;
        }

        private async void Btn_LocationCheck_Click(object sender, RoutedEventArgs e)
        {
            // The popup opens only after the fresh lookup has updated the toggle state.
            await GetLocation();
            DataCenter._AIHMI.OpenLocationPopWindow();
        }

        #region    Other Function
        
        async Task GetLocation()
        {
            string str_coordinate = string.Empty;
            await Geolocator.RequestAccessAsync();
            try
            {
                Geolocator geolocator = new Geolocator();
                Geoposition geopos;


                // Accepts a cached position up to five minutes old and gives up after five
                // seconds; a timeout or denied access throws into the empty catch.
                geopos = await geolocator.GetGeopositionAsync(TimeSpan.FromMinutes(5), TimeSpan.FromSeconds(5));

                var latitude = geopos.Coordinate.Point.Position.Latitude;
                var longitude = geopos.Coordinate.Point.Position.Longitude;

                // Within this method the string serves only as a success flag: it stays empty
                // whenever the position could not be read.
                str_coordinate = $"lat={latitude}&lon={longitude}";


            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(str_coordinate))
            {
                Btn_LocationCheck.Style = TryFindResource("Vision_Style_Switch_Off_Btn") as Style;
                tb_LocationTips.Visibility = Visibility.Visible;
                SP_LocationData.Visibility = Visibility.Collapsed;
            }
            else
            {
                Btn_LocationCheck.Style = TryFindResource("Vision_Style_Switch_On_Btn") as Style;
                tb_LocationTips.Visibility = Visibility.Collapsed;
                SP_LocationData.Visibility = Visibility.Visible;
                TimeZoneInfo localzone = TimeZoneInfo.Local;
                // The city comes from the second word of the local time zone's DisplayName, not
                // from the coordinates.
                tb_City.Text = localzone.DisplayName.Split(' ')[1];
            }
        }
        #endregion

    }
}
