using System;
using System.Device.Location;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace KnobController
{
    /// <summary>
    /// The weather shown on the knob's screen: every hour (5 s after a failure) it finds the PC's
    /// position and reads the current weather from the weather service the suite's other weather
    /// clients use, keeping the sky (as the service's icon name) and the temperatures in °C.
    /// </summary>
    internal static class Class_Weather
    {
        internal class WeatherData
        {
            public string id = "";
            public string main = "";
            public string description = "";
            public string icon = "";

            /// <summary>
            /// The service's name for the icon code (e.g. "10d" is "Rain"), which is how the knob
            /// names its weather images.
            /// </summary>
            public string iconDescription
            {
                get
                {
                    switch (icon.Length >= 2 ? icon.Substring(0, 2) : "")
                    {
                        case "01": return "ClearSky";
                        case "02": return "FewClouds";
                        case "03": return "ScatteredClouds";
                        case "04": return "BrokenClouds";
                        case "09": return "ShowerRain";
                        case "10": return "Rain";
                        case "11": return "Thunderstorm";
                        case "13": return "Snow";
                        case "50": return "Mist";
                        default: return "";
                    }
                }
            }
        }

        internal class TemperatureData
        {
            public double temp;
            public double temp_min;
            public double temp_max;
        }

        /// <summary>The reply's "weather" and "main" parts (JavaScriptSerializer maps by name).</summary>
        internal class RowDataFromOpenWeather
        {
            public WeatherData[] weather { get; set; }
            public TemperatureData main { get; set; }
        }

        private const double Kelvin_temp = 273.15;
        private static Timer Timer_GetWeather;

        internal static WeatherData Weather_Current = new WeatherData();
        internal static TemperatureData Temputer_Current = new TemperatureData();

        internal static void Init()
        {
            Timer_GetWeather = new Timer(TimerTask, null, 2000, Timeout.Infinite);
        }

        internal static void Close()
        {
            if (Timer_GetWeather != null)
            {
                Timer_GetWeather.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private static void TimerTask(object obj)
        {
            UpdateWeather();
        }

        /// <summary>
        /// Takes a reply of the service (temperatures in Kelvin); false when it lacks "weather" or
        /// "main".
        /// </summary>
        internal static bool SetWeather(string Json)
        {
            RowDataFromOpenWeather data = new JavaScriptSerializer().Deserialize<RowDataFromOpenWeather>(Json);
            if (data == null || data.main == null || data.weather == null || data.weather.Length == 0)
            {
                return false;
            }
            Weather_Current = data.weather[0];
            Temputer_Current = new TemperatureData { temp = data.main.temp - Kelvin_temp, temp_min = data.main.temp_min - Kelvin_temp, temp_max = data.main.temp_max - Kelvin_temp };
            return true;
        }

        private static async Task UpdateWeather()
        {
            bool Result = false;
            try
            {
                GeoCoordinate myLoc = GeoCoordinate.Unknown;
                using (GeoCoordinateWatcher watcher = new GeoCoordinateWatcher())
                {
                    watcher.TryStart(false, TimeSpan.FromMilliseconds(15000));
                    for (int i = 0; myLoc.IsUnknown && i <= 15; i++)
                    {
                        myLoc = watcher.Position.Location;
                        if (myLoc.IsUnknown)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    watcher.Stop();
                }

                if (!myLoc.IsUnknown)
                {
                    using (HttpClient client = new HttpClient())
                    {
                        client.BaseAddress = new Uri("http://api.openweathermap.org/data/2.5/");
                        string url = "weather?lat=" + myLoc.Latitude.ToString(CultureInfo.InvariantCulture) + "&lon=" + myLoc.Longitude.ToString(CultureInfo.InvariantCulture) + "&mode=json&appid=YOUR_OPENWEATHERMAP_APPID";
                        HttpResponseMessage response = await client.GetAsync(url);
                        Result = SetWeather(await response.Content.ReadAsStringAsync());
                    }
                }
            }
            catch (Exception ex)
            {
                Class_API.Class_Log.Print("Class_Weather UpdateWeather Error : " + ex.ToString());
            }
            Timer_GetWeather.Change(Result ? 60 * 60 * 1000 : 5000, Timeout.Infinite);
        }
    }
}
