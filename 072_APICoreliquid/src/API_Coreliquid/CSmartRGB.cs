using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using CS_CommonAPI;
using Windows.Devices.Geolocation;

namespace API_Coreliquid
{
    /// <summary>
    /// The weather source of the S/D screens: on Start it finds the PC's position, reads the
    /// forecast from the weather service, hands the nearest entry to C_Coreliquid.SetWeatherInfo
    /// and stores the place and time in Component\Coreliquid\LCD (Location, LastUpdateTime), which
    /// C_Coreliquid and the UI read. C_Coreliquid restarts it every 3 hours. The service query is
    /// the one the suite's other weather client (part 092) makes, with the same key placeholder.
    /// </summary>
    public class CSmartRGB
    {
        private HttpClient client;

        private Thread weatherTrd;

        private bool isTrdRunning;

        public void Start()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri("http://api.openweathermap.org/data/2.5/");
            isTrdRunning = true;
            weatherTrd = new Thread(new ThreadStart(Run));
            weatherTrd.IsBackground = true;
            weatherTrd.Start();
        }

        public void Close()
        {
            isTrdRunning = false;
            if (weatherTrd != null && weatherTrd.IsAlive)
            {
                try
                {
                    weatherTrd.Abort();
                }
                catch
                {
                }
            }
            weatherTrd = null;
        }

        private void Run()
        {
            try
            {
                GetWeather().Wait();
            }
            catch (Exception ex)
            {
                DataCenter.Print("CSmartRGB : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns "lat=…&amp;lon=…", or an empty string when no position is had.
        /// </summary>
        private async Task<string> GetCurrentLocation()
        {
            try
            {
                BasicGeoposition position = (await new Geolocator().GetGeopositionAsync()).Coordinate.Point.Position;
                return string.Format(CultureInfo.InvariantCulture, "lat={0}&lon={1}", position.Latitude, position.Longitude);
            }
            catch (Exception ex)
            {
                DataCenter.Print("CSmartRGB GetCurrentLocation : " + ex.Message);
                return string.Empty;
            }
        }

        private async Task GetWeather()
        {
            string location = await GetCurrentLocation();
            if (string.IsNullOrEmpty(location) || !isTrdRunning)
                return;

            string query = string.Concat("forecast?", location, "&type=accurate&mode=xml&units=metric&appid=YOUR_OPENWEATHERMAP_API_KEY");
            HttpResponseMessage response = await client.GetAsync(query);
            string responseText = await response.Content.ReadAsStringAsync();
            XElement root = XElement.Load(new StringReader(responseText));

            // The first entry that has not passed yet is the one shown.
            DateTime now = DateTime.Now;
            XElement entry = root.Descendants("time").FirstOrDefault(x => DateTime.Parse(x.Attribute("from").Value, CultureInfo.InvariantCulture) >= now);
            if (entry == null || !isTrdRunning)
                return;

            float temperature = float.Parse(entry.Element("temperature").Attribute("value").Value, CultureInfo.InvariantCulture);
            double humidity = double.Parse(entry.Element("humidity").Attribute("value").Value, CultureInfo.InvariantCulture);
            double probability = double.Parse(entry.Element("precipitation").Attribute("probability").Value, CultureInfo.InvariantCulture);
            int id = int.Parse(entry.Element("symbol").Attribute("number").Value, CultureInfo.InvariantCulture);

            // The screen's weather codes: 0 clear (800), 2 rain/storm (200-599), 3 snow (600-699),
            // 1 anything else (clouds, mist).
            short weather = 1;
            if (id >= 200 && id < 600)
                weather = 2;
            else if (id >= 600 && id < 700)
                weather = 3;
            else if (id == 800)
                weather = 0;

            DataCenter._Coreliquid.SetWeatherInfo(temperature, (short)humidity, (int)(probability * 100), weather);

            C_Registry.SetKeyValue(@"Component\Coreliquid\LCD", "Location", root.Element("location").Element("name").Value, Microsoft.Win32.RegistryValueKind.String);
            C_Registry.SetKeyValue(@"Component\Coreliquid\LCD", "LastUpdateTime", DateTime.Now.ToString(), Microsoft.Win32.RegistryValueKind.String);
        }
    }
}
