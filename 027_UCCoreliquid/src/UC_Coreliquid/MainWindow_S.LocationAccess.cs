/*
 * Asks Windows for location permission and sets the LCD weather page by the answer. When access is
 * allowed, it stops and clears both GIF players. It then picks the horizontal or vertical canvas
 * from the panel direction and starts a new CGIFParse on it with a weather GIF. That GIF is chosen
 * by MainData.PELRAVELTempUnit, the device series and FWVer, and the code then sends
 * CMD_GetSWeather. When access is denied, it shows the weather alarm popup, unchecks ckbWeather
 * and asks the main UI for its mask.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Windows.Devices.Geolocation;
using Windows.UI.Notifications;
using System.Security.Policy;

namespace UC_Coreliquid
{
    public partial class MainWindow_S
    {
        #region Initialize
        /// <summary>
        /// The awaited status goes through a switch on the three GeolocationAccessStatus values,
        /// and only Allowed changes the LCD preview or sends a device command.
        /// </summary>
        private async Task GetCurrentLocationAsync()//Open get position access right.
        {
            GeolocationAccessStatus accessStatus = await Geolocator.RequestAccessAsync();
            switch (accessStatus)
            {
                case GeolocationAccessStatus.Allowed:

                    Console.WriteLine("It's allow apps to access your location.");
                    LCD_Weather_Location.Text = "";
                    // The flag is raised before the weather command is sent at the end of this
                    // case.
                    bUpdateWeather = true;

                    // Both players are stopped and cleared before either is rebuilt, so a GIF on
                    // the canvas that is not chosen below does not keep running behind it once it
                    // is collapsed.
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;

                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = Brushes.Transparent;

                    // Directions 1 and 3 take the horizontal canvas, and any other value, for
                    // example 0 or 2, takes the vertical one.
                    int LCDMode = Panel_DirectionSetting.CurrentDirection;

                    if (LCDMode == 1 || LCDMode == 3)
                    {
                        Canvas_CGIFParseH.Visibility = Visibility.Visible;
                        Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
                        // A new CGIFParse replaces the stopped instance instead of reusing it.
                        _CGIFParseH = new CGIFParse();
                        if (MainData.PELRAVELTempUnit == 1)
                        {
                            // The _F file is used only when PELRAVELTempUnit is 1 and this check
                            // passes: S series needs FWVer above 10 and D series above 0, so an S
                            // series device at FWVer 10 gets the plain file.
                            if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                            {
                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01_F.gif", Canvas_CGIFParseH, false, true, 10);
                            }
                            else
                            {
                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                            }
                        }
                        else
                        {
                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                        }
                        _CGIFParseH.Start();
                    }
                    else
                    {
                        Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
                        Canvas_CGIFParseV.Visibility = Visibility.Visible;
                        // This mirrors the horizontal branch with the _v_ files and the vertical
                        // canvas.
                        _CGIFParseV = new CGIFParse();
                        if (MainData.PELRAVELTempUnit == 1)
                        {
                            if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                            {
                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01_F.gif", Canvas_CGIFParseV, false, true, 10);
                            }
                            else
                            {
                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                            }
                        }
                        else
                        {
                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                        }
                        _CGIFParseV.Start();
                    }

                    LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                    LCD_Weather_Location.Visibility = Visibility.Visible;
                    gridWeatherOn.Visibility = Visibility.Visible;
                    gridWeatherOff.Visibility = Visibility.Collapsed;

                    // The command is sent last, after the weather grid is shown.
                    MainData.SendCMD(MainData.CMD_GetSWeather);

                    break;

                case GeolocationAccessStatus.Denied:

                    Console.WriteLine("Access to location is denied");

                    // Unchecking ckbWeather keeps the setting in line with the refusal, and the
                    // popup gets its text from the resource lookup, which is null if the key is
                    // not found.
                    gr_WeatherAlarm.Visibility = Visibility.Visible;
                    PopWeatherAlarm.Visibility = Visibility.Visible;
                    PopWeatherAlarm.tb_Message.Text = TryFindResource("CoreliquidStringWeatherOffProvide") as string;
                    ckbWeather.IsChecked = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    break;

                // Unspecified only logs, so the UI and the checkbox are left as they were.
                case GeolocationAccessStatus.Unspecified:

                    Console.WriteLine("Unspecificed error!");
                    break;
            }
        }
        #endregion

        #region DRAG
        /// <summary>
        /// Parameterless delegate type with no return value.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();
        #endregion

        #region Fan structure
        /// <summary>
        /// Value type pairing an int speed with a byte duty, so Duty holds only 0 to 255.
        /// </summary>
        public struct FanMonitor
        {
            public int Speed;
            public byte Duty;
        }
        #endregion

        #region Enum LCDPage
        /// <summary>
        /// The explicit numbers fix each page to 0 through 4, so a cast from an int gives the same
        /// page even if members are reordered.
        /// </summary>
        private enum LCDPage
        {
            HW_Monitor = 0,
            GifImg = 1,
            Banner = 2,
            Clock = 3,
            Weather = 4
        }
        #endregion
    }
}
