/*
 * Defines the LCD page choices and a fan speed/duty record, and turns on the live weather view
 * once location access is granted. SensorDeviceinformation awaits the location permission request
 * and then follows one of three paths. When access is allowed, it shows the loading animation,
 * stops and clears both GIF canvases, starts a weather GIF on the canvas for the current panel
 * direction, and then sends the weather command. When access is denied, it shows an alarm popup
 * and unchecks the weather option.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO.Ports;
using System.Windows.Threading;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.Management;
using System.Windows.Media.Effects;
using System.Threading.Tasks;
using CS_CommonAPI.Manager;
using CS_CommonAPI.CustomControl;
using Windows.Graphics.Display;
using Windows.UI.ViewManagement;
using Windows.Devices.Sensors;
using Windows.Devices.Geolocation; //Add Weather

using Debug = System.Diagnostics.Debug;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_S.xaml의 상호 작용 논리
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// LCD Page for display
        /// </summary>
        private enum LCDPage
        {
            /// <summary>
            /// Values run 0 to 4 in the order the pages are listed.
            /// </summary>
            HW_Monitor = 0,
            GifImg = 1,
            Banner = 2,
            Clock = 3,
            Weather = 4,
        };

        /// <summary>
        /// Panel information
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FanMonitor
        {
            /// <summary>
            /// speed
            /// </summary>
            public int Speed;

            /// <summary>
            /// duty
            /// </summary>
            public byte Duty;
        }


#region Deviceinformation

        /// <summary>
        /// Any exception is swallowed by the empty catch, so the returned task never faults. A
        /// failure partway leaves the UI in whatever state it had reached.
        /// </summary>
        async Task SensorDeviceinformation()
        {
            try
            {
                //Input the longitude and latitude
                var accessStatus = await Geolocator.RequestAccessAsync();
                // Only three statuses are handled, and any other value falls through with no UI
                // change.
                switch (accessStatus)
                {
                    case GeolocationAccessStatus.Allowed:
                        Console.WriteLine("It's allow apps to access your location.");
                        // The loading canvas and storyboard are started here, and nothing in this
                        // method hides them again.
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();

                        LCD_Weather_Location.Text = "";
                        // The flag is set before the command is sent further down.
                        bUpdateWeather = true;

                        // Both orientations are stopped and cleared regardless of direction, so no
                        // earlier animation keeps drawing on either canvas.
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        Canvas_CGIFParseV.Background = Brushes.Transparent;
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        Canvas_CGIFParseH.Background = Brushes.Transparent;
                        DataCenter.bSseries = false;
                        // Horizontal and Horizontal_R share the horizontal canvas, and every other
                        // direction uses the vertical one.
                        if (Panel_DirectionSetting.CurrentDirection == (int)Enum_Direction.Horizontal
                            || Panel_DirectionSetting.CurrentDirection == (int)Enum_Direction.Horizontal_R)
                        {
                            // A new parser replaces the stopped instance instead of restarting it.
                            this._CGIFParseH = new CGIFParse();
                            this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_h_01.gif",
                                                            this.Canvas_CGIFParseH, false, true, 10);
                            this._CGIFParseH.Start();
                        }
                        else
                        {
                            _CGIFParseV = new CGIFParse();
                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_v_01.gif",
                                                            this.Canvas_CGIFParseV, false, true, 10);
                            _CGIFParseV.Start();
                        }

                        LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                        gridWeatherOn.Visibility = Visibility.Visible;
                        gridWeatherOff.Visibility = Visibility.Hidden;
                        
                        // Sent last, after the weather-on grid is visible and the GIF is running.
                        MainData.SendCMD(MainData.CMD_GetSWeather); //Get S-Series weather
                        break;
                    case GeolocationAccessStatus.Denied: 
                        Console.WriteLine("Access to location is denied");
                        gr_WeatherAlarm.Visibility = Visibility.Visible;
                        PopWeatherAlarm.Visibility = Visibility.Visible;
                        // If the resource key is missing, TryFindResource returns null and the
                        // message text becomes null.
                        PopWeatherAlarm.tb_Message.Text = TryFindResource("CoreliquidStringWeatherOffProvide") as string; //S-Series weather
                        // Unchecking the box keeps the option in line with the denied permission.
                        ckbWeather.IsChecked = false;
                        break;
                    // Only logs, so the checkbox and popup stay as they were.
                    case GeolocationAccessStatus.Unspecified: Console.WriteLine("Unspecificed error!"); break;
                }                
            }
            catch (Exception ex)
            {
            }
        }
#endregion

    }
}
