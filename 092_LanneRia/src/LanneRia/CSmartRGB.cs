/*
 * Fetches a weather forecast and UV index from OpenWeatherMap for the machine's current position
 * on a background thread and pushes a summary to a device. Start creates the HTTP client and
 * launches the thread through EnableSmartRGB. Run calls GetWeather, then sleeps for an interval
 * chosen by selectedRGBType. GetWeather waits for a position, calls GetForecastAsync (which
 * returns the parsed list and also sets the shared uvi field), stores the list in Forecast and
 * hands over to SetLED. SetLED builds either the next few entries or one entry per day from
 * Forecast; for type 0 it sends temperature, UV, humidity, rain chance and a weather class to the
 * device and records location and time in the registry.
 */
using C_API;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.Devices.Geolocation;
using WeatherForecast = DalbeNix.DalbeNix.WeatherForecast;

namespace LanneRia
{
    public class CSmartRGB
    {
        /// <summary>
        /// Created in Start with the OpenWeatherMap base address; GetForecastAsync sends relative
        /// query strings through it, so Start must run first.
        /// </summary>
        private HttpClient client;

        /// <summary>
        /// Set by EnableSmartRGB and Close; read by GetWeather to stop retrying and by SetLED to
        /// skip output. Run's loop does not read it.
        /// </summary>
        private bool isTrdRunning;

        /// <summary>
        /// The thread running Run; replaced on each EnableSmartRGB(true) and aborted in Close.
        /// </summary>
        private Thread weatherTrd;

        /// <summary>
        /// Up to five forecast entries not earlier than now, rebuilt from Forecast before each
        /// SetLED and used for output type 0.
        /// </summary>
        private List<WeatherForecast> FifteenHourForecast = new List<WeatherForecast>();

        /// <summary>
        /// One entry per day starting today, at most five, rebuilt from Forecast and used for
        /// output type 1.
        /// </summary>
        private List<WeatherForecast> FiveDayForecast = new List<WeatherForecast>();

        /// <summary>
        /// Last parsed forecast list; assigned only when GetForecastAsync returns, so a fetch that
        /// throws keeps the previous data.
        /// </summary>
        private List<WeatherForecast> Forecast;

        /// <summary>
        /// Chooses both which list SetLED outputs and how long Run waits between refreshes.
        /// </summary>
        private int selectedRGBType;

        /// <summary>
        /// UV index as raw text cut from the onecall response by GetForecastAsync; converted to a
        /// number only in SetLED.
        /// </summary>
        private string uvi = "";

        public CSmartRGB()
        {
        }

        /// <summary>
        /// Must be called before any weather fetch because it creates client; resets the output
        /// type to 0 and starts the refresh thread.
        /// </summary>
        public void Start()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri("http://api.openweathermap.org/data/2.5/");
            selectedRGBType = 0;
            EnableSmartRGB(true);
        }

        /// <summary>
        /// Clears the running flag first so an in-progress GetWeather or SetLED can stop early,
        /// then aborts the thread; exceptions from Abort are swallowed and the reference is cleared
        /// either way.
        /// </summary>
        public void Close()
        {
            EnableSmartRGB(false);
            if (weatherTrd != null && weatherTrd.IsAlive)
            {
                try
                {
                    weatherTrd.Abort();
                }
                catch
                {
                }
                finally
                {
                    weatherTrd = null;
                }
            }
        }

        /// <summary>
        /// Returns the position as a query fragment, formatted with invariant culture so decimals
        /// use a point, e.g. latitude 37.5 and longitude 127.25 give "lat=37.5&amp;lon=127.25". Any
        /// failure, such as location access being denied, returns an empty string, which GetWeather
        /// treats as a reason to try again.
        /// </summary>
        public async Task<string> GetCurrentLocation()
        {
            string location = string.Empty;
            try
            {
                BasicGeoposition basicGeoposition = (await new Geolocator().GetGeopositionAsync()).Coordinate.Point.Position;
                location = string.Format(CultureInfo.InvariantCulture, "lat={0}&lon={1}", basicGeoposition.Latitude, basicGeoposition.Longitude);
            }
            catch (Exception)
            {
            }
            return location;
        }

        /// <summary>
        /// false only clears the flag; true aborts any thread still alive before starting a fresh
        /// one running Run.
        /// </summary>
        public void EnableSmartRGB(bool enabled)
        {
            if (!enabled)
            {
                isTrdRunning = false;
                return;
            }
            isTrdRunning = true;
            if (weatherTrd != null && weatherTrd.IsAlive)
            {
                try
                {
                    weatherTrd.Abort();
                }
                catch
                {
                }
                finally
                {
                    weatherTrd = null;
                }
            }
            Thread.Sleep(5);
            weatherTrd = new Thread(new ThreadStart(Run));
            weatherTrd.Start();
        }

        /// <summary>
        /// Refreshes repeatedly: each pass fetches and outputs weather, then waits 3 hours
        /// (10,800,000 ms) for type 0 or 12 hours (43,200,000 ms) for type 1. Errors in a pass are
        /// swallowed so the loop keeps going; it ends when the thread is aborted.
        /// </summary>
        private void Run()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        GetWeather();
                        switch (selectedRGBType)
                        {
                            case 0:
                                {
                                    Thread.Sleep(10800000);
                                    break;
                                }
                            case 1:
                                {
                                    Thread.Sleep(43200000);
                                    break;
                                }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs in three stages: wait for a position, fetch the forecast, then output through
        /// SetLED. An exception outside the retry handling ends the call without output.
        /// </summary>
        public async Task GetWeather()
        {
            try
            {
                string location = "";
                while (true)
                {
                    // Both derived lists are emptied before each refresh because SetLED's builders
                    // only append to them.
                    if (FifteenHourForecast.Count > 0)
                    {
                        FifteenHourForecast.Clear();
                    }
                    if (FiveDayForecast.Count > 0)
                    {
                        FiveDayForecast.Clear();
                    }
                    // Retries once a second until a position is available, with no limit on
                    // attempts.
                    location = await GetCurrentLocation();
                    if (!string.IsNullOrEmpty(location))
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                }
                while (true)
                {
                    try
                    {
                        // A successful fetch leaves the loop at once; only a thrown exception
                        // (network, HTTP or XML parse) falls through to the retry check below.
                        List<WeatherForecast> list = (await GetForecastAsync(location, 3)).ToList();
                        if (list != null && list.Count >= 0)
                        {
                            Forecast = list;
                        }
                        break;
                    }
                    catch
                    {
                    }
                    // Stops retrying if an older list of at least 30 entries is still held, which
                    // SetLED can use, or if the feature was disabled; otherwise waits a minute
                    // (60,000 ms) and tries again.
                    if ((Forecast != null && Forecast.Count >= 30) || !isTrdRunning)
                    {
                        break;
                    }
                    Thread.Sleep(60000);
                }
                // Uses whatever Forecast now holds, which may be the previous refresh's data.
                SetLED(selectedRGBType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Makes two requests: the XML forecast, parsed into one WeatherForecast per time element,
        /// then onecall, from which only the UV index is taken into uvi. A missing element or
        /// unparsable number throws out of this method, and GetWeather handles that by retrying.
        /// </summary>
        public async Task<IEnumerable<WeatherForecast>> GetForecastAsync(string location, int days)
        {
            string query = string.Empty;
            // Only a location in the "lat=...&lon=..." form builds a query; otherwise query stays
            // empty.
            if (location.Contains("lat="))
            {
                query = string.Concat("forecast?", location, "&type=accurate&mode=xml&units=metric&appid=YOUR_OPENWEATHERMAP_API_KEY");
            }
            HttpResponseMessage response = await client.GetAsync(query);
            string responseText = await response.Content.ReadAsStringAsync();
            XElement root = XElement.Load(new StringReader(responseText));
            // Each time element is one forecast slot; its from attribute becomes Date.
            IEnumerable<XElement> timeElements = root.Descendants("time");
            List<WeatherForecast> forecastList = new List<WeatherForecast>();
            foreach (XElement timeElement in timeElements)
            {
                WeatherForecast forecast = new WeatherForecast();
                // Location name and timezone come from the document's location element and are
                // copied into every entry.
                XElement locationElement = root.Element("location");
                forecast.timezone = locationElement.Element("timezone").Value;
                forecast.location = locationElement.Element("name").Value;
                forecast.Description = timeElement.Element("symbol").Attribute("name").Value;
                forecast.ID = int.Parse(timeElement.Element("symbol").Attribute("number").Value);
                forecast.IconID = timeElement.Element("symbol").Attribute("var").Value;
                forecast.Date = DateTime.Parse(timeElement.Attribute("from").Value);
                forecast.WindType = timeElement.Element("windSpeed").Attribute("name").Value;
                // Numbers are parsed with invariant culture so the API's decimal point is read the
                // same under any system locale.
                forecast.WindSpeed = double.Parse(timeElement.Element("windSpeed").Attribute("mps").Value, CultureInfo.InvariantCulture);
                forecast.WindDirection = timeElement.Element("windDirection").Attribute("code").Value;
                forecast.DayTemperature = double.Parse(timeElement.Element("temperature").Attribute("value").Value, CultureInfo.InvariantCulture);
                forecast.MaxTemperature = double.Parse(timeElement.Element("temperature").Attribute("max").Value, CultureInfo.InvariantCulture);
                forecast.MinTemperature = double.Parse(timeElement.Element("temperature").Attribute("min").Value, CultureInfo.InvariantCulture);
                forecast.Pressure = double.Parse(timeElement.Element("pressure").Attribute("value").Value, CultureInfo.InvariantCulture);
                forecast.Humidity = double.Parse(timeElement.Element("humidity").Attribute("value").Value, CultureInfo.InvariantCulture);
                forecast.PrecipitationProbability = double.Parse(timeElement.Element("precipitation").Attribute("probability").Value, CultureInfo.InvariantCulture);
                forecastList.Add(forecast);
            }
            // Pauses the calling thread one second between the two requests.
            Thread.Sleep(1000);
            if (location.Contains("lat="))
            {
                query = string.Concat("onecall?", location, "&exclude=hourly,daily&appid=YOUR_OPENWEATHERMAP_API_KEY");
            }
            response = await client.GetAsync(query);
            responseText = await response.Content.ReadAsStringAsync();
            // Picks the UV value out of the JSON text without a parser: the body is split at
            // commas, and for any piece containing the "uvi" key the text after its first colon is
            // kept, e.g. "uvi":3.2 gives "3.2". If several pieces match the last wins; if none
            // does, uvi keeps its previous value.
            string[] parts = responseText.Split(new char[] { ',' });
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part.IndexOf("\"uvi\"") > -1)
                {
                    string[] keyValue = part.Split(new char[] { ':' });
                    uvi = keyValue[1];
                }
            }
            return forecastList;
        }

        /// <summary>
        /// Collects, in list order, up to five entries whose time is now or later, skipping past
        /// ones. Forecast needs at least 30 entries, else this list stays empty.
        /// </summary>
        private void SetFifteenHourForecast()
        {
            if (Forecast != null && Forecast.Count() >= 30)
            {
                DateTime dateTime = DateTime.Now;
                dateTime = dateTime.ToLocalTime();
                foreach (WeatherForecast forecast in Forecast)
                {
                    if (forecast.Date.ToLocalTime().CompareTo(dateTime) < 0)
                    {
                        continue;
                    }
                    FifteenHourForecast.Add(forecast);
                    if (FifteenHourForecast.Count >= 5)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Walks Forecast in order, taking the first entry dated on now's calendar day and then
        /// moving now forward one day, so it takes the first entry of today, then of tomorrow, and
        /// so on, up to five. If Forecast has no entry for today nothing is matched, since now
        /// advances only after a match.
        /// </summary>
        private void SetFiveDayForecast()
        {
            if (Forecast != null && Forecast.Count() >= 30)
            {
                DateTime now = DateTime.Now;
                foreach (WeatherForecast forecast in Forecast)
                {
                    if (forecast.Date.Year != now.Year || forecast.Date.Month != now.Month || forecast.Date.Day != now.Day)
                    {
                        continue;
                    }
                    Console.WriteLine(forecast.Date.ToString());
                    FiveDayForecast.Add(forecast);
                    if (FiveDayForecast.Count >= 5)
                    {
                        break;
                    }
                    now = now.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Rebuilds both lists even when disabled, but produces output only while the running flag
        /// is set.
        /// </summary>
        private void SetLED(int _rgbType)
        {
            SetFifteenHourForecast();
            SetFiveDayForecast();
            if (!isTrdRunning)
            {
                return;
            }
            switch (_rgbType)
            {
                case 0:
                    {
                        foreach (WeatherForecast fifteenHourForecast in FifteenHourForecast)
                        {
                            // IndexOf gives the entry's position, 0 to 4, used as the LED group
                            // number.
                            int index = FifteenHourForecast.IndexOf(fifteenHourForecast);
                            Console.WriteLine("led group : " + index.ToString());
                            Console.WriteLine("Day Temperature : " + fifteenHourForecast.DayTemperature.ToString());
                            SetTempatureColor(index, fifteenHourForecast.DayTemperature);
                        }
                        try
                        {
                            // Maps the first entry's OpenWeatherMap condition code to a device
                            // weather value: 200–599 gives 2, 600–699 gives 3, exactly 800 gives
                            // 0, anything else 1; e.g. 501 gives 2 and 803 gives 1.
                            short weather = 1;
                            if (FifteenHourForecast[0].ID >= 200 && FifteenHourForecast[0].ID < 600)
                            {
                                weather = 2;
                            }
                            else if (FifteenHourForecast[0].ID >= 600 && FifteenHourForecast[0].ID < 700)
                            {
                                weather = 3;
                            }
                            else if (FifteenHourForecast[0].ID == 800)
                            {
                                weather = 0;
                            }
                            // An unparsable uvi string leaves the UV index at 0 instead of
                            // abandoning the send.
                            float uvIndex = 0f;
                            try
                            {
                                uvIndex = Convert.ToSingle(uvi, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                            }
                            // Scales values for the device: UV 3.2 is sent as 32 and a
                            // precipitation probability of 0.45 as 45; humidity is truncated to a
                            // short. An empty FifteenHourForecast throws at index 0, and the catch
                            // below skips the send and the registry writes.
                            App.mainWindow.device_B922.SendHostWeather((float)FifteenHourForecast[0].DayTemperature, uvIndex * 10f, (short)FifteenHourForecast[0].Humidity, (int)(FifteenHourForecast[0].PrecipitationProbability * 100), weather);
                            // Written only after SendHostWeather returns without throwing.
                            C_Registry.SetKeyValue(C_Registry.B922_Path, "Location", FifteenHourForecast[0].location, Microsoft.Win32.RegistryValueKind.String);
                            C_Registry.SetKeyValue(C_Registry.B922_Path, "LastUpdateTime", DateTime.Now.ToLocalTime().ToString(), Microsoft.Win32.RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                        break;
                    }
                case 1:
                    {
                        // Type 1 passes each day's icon code with its position as the LED group.
                        foreach (WeatherForecast fiveDayForecast in FiveDayForecast)
                        {
                            int index = FiveDayForecast.IndexOf(fiveDayForecast);
                            Console.WriteLine("led group : " + index.ToString());
                            Console.WriteLine("Icon ID : " + fiveDayForecast.IconID);
                            SetWeatherColor(index, fiveDayForecast.IconID);
                        }
                        break;
                    }
            }
        }

        private void SetTempatureColor(int count, double value)
        {
            if (count < 0)
            {
                return;
            }
        }

        private void SetWeatherColor(int count, string iconID)
        {
            if (count < 0)
            {
                return;
            }
        }
    }
}
