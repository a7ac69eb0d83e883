/*
 * Fetches the current weather for the PC's location from the OpenWeatherMap service and sends the
 * condition and temperature to every OLED device. Init starts a timer whose first run comes after
 * 2 s. Each run of UpdateWeather then makes the timer one-shot: one hour ahead after a success, or
 * 5 s ahead after any failure. The result is kept in the shared info_Weather and is sent only when
 * no shortcut upload is in progress.
 */
using System;
using System.Device.Location;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace MEG381_KC
{
    internal static class Weather
    {
        private static OLED.Info_Weather info_Weather;
        const double Kelvin_temp = 273.15;

        static System.Threading.Timer Timer_GetWeather;


        public static void Init()
        {
            Timer_GetWeather = new System.Threading.Timer(TimerTask, null, 2000, 60 * 60 * 1000);
        }

        public static void Close()
        {
            if (Timer_GetWeather != null)
            {
                // Change(-1, -1) stops further callbacks; the timer itself is not disposed.
                Timer_GetWeather.Change(-1, -1);
            }
        }

        private static void TimerTask(object obj)
        {
            // The returned task is not awaited, so the callback returns when UpdateWeather reaches
            // its first await. Errors are caught inside UpdateWeather.
            UpdateWeather();
        }

        private class WeatherData
        {
            public string id = "";
            public string main = "";
            public string description = "";
            public string icon = "";

            /// <summary>
            /// Matches the service's icon code by substring, in this order: 02d or 03d gives 0,
            /// 02n, 03n, 04 or 50 gives 1, 09, 10 or 11 gives 2, 01d gives 3, 01n gives 4, 13 gives
            /// 5, and anything else gives 3. A null icon throws, and the catch also returns 3.
            /// </summary>
            public ushort Weathertype
            {
                get
                {
                    try
                    {
                        if (icon.Contains("02d") || icon.Contains("03d"))
                        {
                            return 0; //"Overcast");
                        }
                        else
                            if (icon.Contains("02n") || icon.Contains("03n") || icon.Contains("04") || icon.Contains("50"))
                        {
                            return 1; //"Cloudy");
                        }
                        else
                            if (icon.Contains("09") || icon.Contains("10") || icon.Contains("11"))
                        {
                            return 2; //"Rain");
                        }
                        else
                            if (icon.Contains("01d"))
                        {
                            return 3; //"Sunny");
                        }
                        else
                            if (icon.Contains("01n"))
                        {
                            return 4; //"Clear");
                        }
                        else
                            if (icon.Contains("13"))
                        {
                            return 5; //"Snow");
                        }
                        else
                        {
                            return 3; //"Sunny");
                        }
                    }
                    catch
                    {
                        return 3;
                    }
                }
            }
        }

        /// <summary>
        /// The values are taken as kelvin; Kelvin_temp is subtracted before sending.
        /// </summary>
        private class TemperatureData
        {
            public double temp;
            public double temp_min;
            public double temp_max;
        }

        /// <summary>
        /// The property names match the JSON fields weather and main, which JavaScriptSerializer
        /// maps by name.
        /// </summary>
        private class RowDataFromOpenWeather
        {
            public WeatherData[] weather
            {
                get;
                set;
            }

            public TemperatureData main
            {
                get;
                set;
            }

        }

        private static async Task UpdateWeather()
        {
            bool Result = false;
            try
            {
                GeoCoordinate myLoc = new GeoCoordinate();
                var watcher = new GeoCoordinateWatcher();
                // TryStart waits up to 15 s. The loop then reads the position up to 16 times,
                // sleeping 1 s between reads, and stops even if the location is still unknown.
                watcher.TryStart(false, TimeSpan.FromMilliseconds(15000));
                int i = 0;
                while (myLoc.IsUnknown)
                {
                    myLoc = watcher.Position.Location;
                    if (i++ == 15)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                watcher.Stop();
                watcher.Dispose();

                if (!myLoc.IsUnknown)
                {
                    HttpClient mClient = new HttpClient();
                    mClient.BaseAddress = new Uri("http://api.openweathermap.org/data/2.5/");
                    string params_url;
                    if (!myLoc.IsUnknown)
                    {
                        // Invariant culture keeps the decimal separator as '.' whatever the system
                        // locale.
                        params_url = "lat=" + myLoc.Latitude.ToString(CultureInfo.InvariantCulture) + "&lon=" + myLoc.Longitude.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        params_url = "";
                    }
                    string url = "weather?" + params_url + "&exclude=hourly,minutely,daily&mode=json&appid=YOUR_OPENWEATHERMAP_APPID";
                    var response = await mClient.GetAsync(url);
                    var jsondata = await response.Content.ReadAsStringAsync();

                    JavaScriptSerializer JSserializer = new JavaScriptSerializer();
                    var val = JSserializer.Deserialize<RowDataFromOpenWeather>(jsondata);
                    // A reply lacking either section leaves Result false, so the 5 s retry
                    // applies.
                    if (val.main != null && val.weather != null)
                    {
                        // Only the first weather entry is used.
                        info_Weather.Weather = val.weather[0].Weathertype;
                        // The value is truncated toward zero through short, so negative values
                        // wrap: 20.7 °C becomes 20, and -3.5 °C becomes -3, which is sent as
                        // 65533.
                        info_Weather.Cur_Temp = (ushort)(short)(val.main.temp - Kelvin_temp);
                        // Waits for any shortcut upload to finish so the weather data is not sent
                        // to the devices during it.
                        while (Shortcut.bUpload)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                        for (int j = 0; j < Program.MEG381_Index.Count; j++)
                        {
                            OLED._SetOLEDWeatherData(Program.MEG381_Index[j], ref info_Weather);
                        }
                        // A period of -1 makes the timer one-shot, so each run schedules only the
                        // next one.
                        Timer_GetWeather.Change(60 * 60 * 1000, -1);
                        Result = true;
                    }
                }
            }
            catch { }
            if (!Result)
            {
                // Also reached when the location stays unknown or any exception was caught.
                Timer_GetWeather.Change(5000, -1);
            }
        }
    }
}
