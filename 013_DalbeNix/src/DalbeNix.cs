/*
 * Runs as a Windows service that drives a touch-panel LCD device and a fan controller, both held
 * in DataCenter, and uses registry values under HKLM as its command channel. OnStart reads
 * IsRunning, initializes the devices through DeviceInit, and starts two WMI watchers; the
 * IsRunning watcher opens or closes the devices as that value changes, and the Input watcher runs
 * commands written there and reports results in Output. Weather data flows from
 * CheckWeatherStatusAsync through CheckLastUpdateTime, which replays a cached record under three
 * hours old, or through GetWeather, GetCurrentLocation and GetForecastAsync to SetWeatherData,
 * which sends it to the panel and stores it. A background thread polls LastUpdateTime every five
 * seconds and refetches once it is three hours old. Suspend and resume stop and restart that
 * thread and the fan monitor thread, with OnPowerEvent_locker keeping the two power branches
 * apart.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceProcess;
using System.IO;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Linq;
using Define_Dll = CS_CommonAPI.Define_Dll;

namespace DalbeNix
{
    /// <summary>
    /// InitializeComponent sets CanHandlePowerEvent and CanShutdown, which is what makes the
    /// service host call OnPowerEvent and OnShutdown on this class.
    /// </summary>
    public class DalbeNix : ServiceBase
    {

        /// <summary>
        /// Both branches of OnPowerEvent take this lock, so resume and suspend handling never run
        /// at the same time; being static, it is shared by every instance.
        /// </summary>
        public static object OnPowerEvent_locker = new object();

        /// <summary>
        /// Mirrors the registry value IsRunning (greater than zero means true) and is refreshed in
        /// OnStart and in the IsRunning watcher.
        /// </summary>
        private bool IsRunning;
        private bool IsTorvoLorInstalled;
        /// <summary>
        /// Set to true by OnStop and OnShutdown and to false by OnStart; both watcher handlers
        /// ignore events while it is true, so a late registry notification does not reopen devices
        /// during teardown.
        /// </summary>
        private bool IsOnStopShutDown;
        /// <summary>
        /// Created in OnStart and stopped, unhooked, disposed and set to null in OnStop or
        /// OnShutdown; the null checks there make a second teardown do nothing.
        /// </summary>
        private ManagementEventWatcher ServiceIsRunningWatcher;
        private ManagementEventWatcher ServiceDataWatcher;

        /// <summary>
        /// Each power branch sets its own flag and clears the other one, so a repeated resume
        /// notification runs the init only once until a suspend comes in between. Both start false,
        /// so the first resume or suspend always runs.
        /// </summary>
        private bool bSuspend;
        private bool bResumed;

        /// <summary>
        /// Last weather values sent to the panel. They start at zero and empty, and they persist
        /// between fetches, so every failure path resends the last known values.
        /// _probabilityPrecipitation holds a percentage, since GetWeather multiplies the fraction
        /// by 100.
        /// </summary>
        private string _location = "";
        private float _temp = 0f;
        private float _uv = 0f;
        private short _humidity = 0;
        private float _probabilityPrecipitation = 0f;
        private short _weather = 0;
        /// <summary>
        /// _running is the loop condition of UpdateWeather_Thread; Weather_Monitor_Stop clears it
        /// and Weather_Monitor_Start sets it.
        /// </summary>
        private Thread _thread;
        private bool _running;

        /// <summary>
        /// Passed as the last argument of SendHostWeather; it is set to 1 when the weather switch
        /// is off or missing and to 2 on the other paths.
        /// </summary>
        private short PelravelCenterStatus = 2;

        /// <summary>
        /// Holds the list from the latest GetForecastAsync; GetWeather reads only its first
        /// element.
        /// </summary>
        private List<WeatherForecast> Forecast;

        /// <summary>
        /// Written to LastUpdateTime by SetWeatherData and by the location-failure path in
        /// GetWeather, and both assign DateTime.Now first, so this initial value is never written
        /// out.
        /// </summary>
        DateTime lastDateTime = new DateTime(2022, 1, 1, 0, 0, 1);

        List<WeatherForecast> FifteenHourForecast = new List<WeatherForecast>();
        List<WeatherForecast> FiveDayForecast = new List<WeatherForecast>();

        /// <summary>
        /// Created lazily in GetForecastAsync and reused by later calls.
        /// </summary>
        private HttpClient client;

        /// <summary>
        /// Disposed in Dispose when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// One forecast time slot from the XML forecast. GetForecastAsync fills one per
        /// &lt;time&gt; element and copies location and timezone from the document's single
        /// location element into every item.
        /// </summary>
        public class WeatherForecast
        {
            public string location { get; set; }
            public string timezone { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Taken from the symbol number attribute; GetWeather maps it to the short weather code
            /// sent to the panel.
            /// </summary>
            public int ID { get; set; }
            public string IconID { get; set; }
            public DateTime Date { get; set; }
            public string WindType { get; set; }
            public string WindDirection { get; set; }
            public double WindSpeed { get; set; }
            public double DayTemperature { get; set; }
            public double MaxTemperature { get; set; }
            public double MinTemperature { get; set; }
            public double Pressure { get; set; }
            public double Humidity { get; set; }
            /// <summary>
            /// Stored as a fraction; GetWeather multiplies it by 100 before sending, so 0.35
            /// becomes 35.
            /// </summary>
            public double PrecipitationProbability { get; set; }

        }


        /// <summary>
        /// Only sets the service properties; the devices are opened later in OnStart.
        /// </summary>
        public DalbeNix()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called from resume handling, CheckConnected, CheckWeatherStatusAsync, GetWeather and the
        /// WeatherSwitch command. The thread is a background thread, so it does not keep the
        /// process alive on its own.
        /// </summary>
        public void Weather_Monitor_Start()
        {
            try
            {
                // Keeps a single weather thread: a second start while the thread is alive only
                // keeps that thread running.
                if (_thread != null && _thread.IsAlive)
                {
                    _running = true;
                    return;
                }
                // The flag is set before Start, so the loop's first check always sees true.
                _running = true;
                Log.LibLogWriter("Weather_Monitor_Start()", false);
                _thread = new Thread(UpdateWeather_Thread);
                _thread.IsBackground = true;
                _thread.Start();
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Exception: Weather_Monitor_Start()"+ex.Message, false);
            }
        }

        /// <summary>
        /// Clears the loop flag and waits at most one second. The loop sleeps five seconds per
        /// pass, so the thread is usually still alive when Join returns; a Start call that comes
        /// within that window just sets _running again and the same thread carries on.
        /// </summary>
        public void Weather_Monitor_Stop()
        {
            try
            {
                _running = false;
                // The null-conditional covers a stop that comes before any start, when there is no
                // thread to join.
                _thread?.Join(1000);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Exception: Weather_Monitor_Stop()"+ex.Message, false);

            }
        }

        /// <summary>
        /// Checks the weather stamp about every five seconds; after _running is cleared, the loop
        /// exits only when its current sleep ends.
        /// </summary>
        public void UpdateWeather_Thread()
        {
            while (_running)
            {
                // This path is fixed to "PELRAVEL Center" rather than Program.CenterType. An empty
                // or missing stamp skips the check, so the thread never fetches by itself until
                // LastUpdateTime has been written once.
                object obj = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\LCD", "LastUpdateTime", RegistryView.Registry32);
                if (obj != null && obj.ToString() != "")
                {
                    try
                    {
                        // Convert.ToDateTime parses with the current culture, which matches the
                        // DateTime.ToString() used by SetWeatherData to write the stamp, as long
                        // as the culture does not change in between.
                        DateTime dt = Convert.ToDateTime(obj);
                        TimeSpan _timespan = DateTime.Now - dt;
                        TimeSpan _timespanStand = new TimeSpan(3, 0, 0);
                        // Example: stamp 09:00 and now 12:00 gives exactly three hours, so a fetch
                        // is triggered. Only paths that write LastUpdateTime stop the check from
                        // firing again on the next pass; when the network is unavailable nothing
                        // writes the stamp, so the check repeats every five seconds.
                        if (_timespan >= _timespanStand && _timespan.Ticks > 0)
                        {
                            Log.LibLogWriter("UpdateWeather_Thread : Update weather data. Last updat time: " + obj?.ToString(), false);
                            // Not awaited: the call runs until its first await and then returns,
                            // so the loop goes on. CheckWeatherStatusAsync catches its own
                            // exceptions.
                            CheckWeatherStatusAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter("UpdateWeather_Thread Exception : " + ex.ToString(), false);
                    }
                }
                Thread.Sleep(5000);
            }
            
        }

        /// <summary>
        /// An event-handler entry point that starts the same weather check without awaiting it.
        /// </summary>
        public void OnTimedEvent_UpdateWeatherInfo(object sender, EventArgs e)
        {
            Log.LibLogWriter("Timer >> Update weather info.", false);
            CheckWeatherStatusAsync();
        }

        /// <summary>
        /// Order: read IsRunning, and when it is set, initialize the devices, clear Input, check
        /// the weather and restore the last page; then make sure Input exists and finally start the
        /// two registry watchers.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            Log.LibLogWriter("******************************** OnStart ********************************", false);
            IsOnStopShutDown = false;
            // IsRunning is read under the path built from Program.CenterType.
            object obj = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\"+ Program.CenterType +"\\Component\\" + Program.ComponentName+ "\\Service", "IsRunning", RegistryView.Registry32);
            if (obj != null)
            {
                Log.LibLogWriter("Find IsRunning reg", false);
                // Example: a DWORD of 1 gives true and 0 gives false. A value that cannot be
                // converted throws here, and nothing in OnStart catches it.
                IsRunning = Convert.ToInt32(obj) > 0;
                if (IsRunning)
                {
                    if (DeviceInit())
                    {
                        Log.LibLogWriter("OnStart: Init device success.", false);
                        // Input is cleared before the watchers exist, so this write raises no
                        // change event.
                        RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Input", "", RegistryValueKind.String, RegistryView.Registry32);

                        Log.LibLogWriter("Check weather switch status.", false);
                        // Not awaited; SwitchDevicePage below runs as soon as the check reaches
                        // its first await.
                        CheckWeatherStatusAsync();

                        SwitchDevicePage();
                    }
                    else
                    {
                       Log.LibLogWriter("Init device fail.", true);
                    }
                  }
                else
                {
                   // IsRunning is 0: no device is opened now, and the IsRunning watcher opens them
                   // once the value becomes positive.
                   Log.LibLogWriter("Wait for DalbeNix...", false);
                }
            }
            else
            {
                // First run: creates IsRunning as 0 under the fixed "PELRAVEL Center" path, so no
                // device is opened until the value is changed to a positive number.
                Log.LibLogWriter("Creat IsRunning reg", false);
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsRunning", 0, RegistryValueKind.DWord, RegistryView.Registry32);
            }

            // Creates an empty Input value if none exists, so the Input watcher below has a value
            // to report on.
            obj = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Input", RegistryView.Registry32);
            if (obj == null)
            {
                Log.LibLogWriter("Creat Input reg", false);
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "Input", "", RegistryValueKind.String, RegistryView.Registry32);
            }

            try
            {
                // The query names the WOW6432Node path because all writes go through
                // RegistryView.Registry32, which on 64-bit Windows lands there. Each backslash is
                // doubled twice: once for the C# literal and once for WQL string escaping.
                WqlEventQuery IsRunningQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\"+ Program.CenterType + "\\\\Component\\\\"+ Program.ComponentName + "\\\\Service' AND ValueName='IsRunning'");
                ServiceIsRunningWatcher = new ManagementEventWatcher(IsRunningQuery);
                // ManagementEventWatcher raises EventArrived on its own thread, so both handlers
                // can run at the same time as the weather thread and the service callbacks.
                ServiceIsRunningWatcher.EventArrived += ServiceIsRunningWatcher_EventArrived;
                ServiceIsRunningWatcher.Start();

                WqlEventQuery KeyInputValueQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\" + Program.CenterType + "\\\\Component\\\\" + Program.ComponentName + "\\\\Service' AND ValueName='Input'");
                ServiceDataWatcher = new ManagementEventWatcher(KeyInputValueQuery);
                ServiceDataWatcher.EventArrived += ServiceDataWatcher_EventArrived;
                ServiceDataWatcher.Start();
                Log.LibLogWriter("Watch IsRunnking and Input key.", false);
            }
            catch (Exception ex)
            {
                // If creating a watcher fails, the service keeps running, but registry changes are
                // no longer acted on.
                Log.LibLogWriter(string.Format("Registry Watcher Create Failed! {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// Order: mark teardown, close the panel, stop the fan monitor thread and close the fan
        /// device, write IsInit 0 only if the panel close returned true, then stop the watchers.
        /// IsOnStopShutDown is set first, so watcher events that arrive during these steps are
        /// ignored.
        /// </summary>
        protected override void OnStop()
        {
            Log.LibLogWriter("******************************** OnStop ********************************", false);
            IsOnStopShutDown = true;
            bool bCloseDevice = false;
            if (DataCenter.device_7G15 != null)
            {
                bool flag = DataCenter.device_7G15.CloseDevice();
                bCloseDevice = flag;
                Log.LibLogWriter("Close Device success.", false);
            }
            if (DataCenter._C_FanControl != null)
            {
                try
                {
                    if (DataCenter._C_FanControl.init)
                    {
                        Log.LibLogWriter("OnStop : Interrupt thread of fan monitor.", false);

                        // The flags are set before Interrupt so the monitor loop sees it should
                        // stop. Interrupt wakes the thread if it is blocked in a sleep or wait,
                        // and Join waits with no timeout for it to end.
                        DataCenter.bIsMonitorRun = false;
                        DataCenter.bIsMonitorBreak = true;
                        if (DataCenter._C_FanControl.Thread_Monitor != null)
                        {
                            DataCenter._C_FanControl.Thread_Monitor.Interrupt();
                            DataCenter._C_FanControl.Thread_Monitor.Join();
                            DataCenter._C_FanControl.Thread_Monitor = null;

                            if (DataCenter.bIsMonitorOut)
                            {
                                Log.LibLogWriter("CheckConnected : bIsMonitorOut true", false);
                            }
                        }
                    }
                }
                catch
                {
                    // If stopping the monitor throws, the handle in DataCenter.IntPtr_MCU is
                    // released through Define_Dll.ReleaseMutex; an error from that call is also
                    // swallowed.
                    try
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                    }
                    catch
                    {

                    }
                }
                // Runs whether or not stopping the monitor succeeded.
                DataCenter._C_FanControl.CloseDevice();
            }

            // The panel close result alone decides IsInit; the fan device plays no part in it.
            if (DataCenter.device_7G15 != null || DataCenter._C_FanControl != null)
            {
                // bCloseDevice is true only when device_7G15 existed and CloseDevice returned
                // true.
                if (bCloseDevice)
                {
                    RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsInit", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                    Log.LibLogWriter("Device close success.", false);
                }
                else
                {
                    Log.LibLogWriter("Device close fail.", false);
                }
            }
            else
            {
                Log.LibLogWriter("Case not init.", false);
            }
            // Same watcher teardown as in OnShutdown; a failure is logged and the stop goes on.
            try
            {
                if (ServiceIsRunningWatcher != null)
                {
                    ServiceIsRunningWatcher.Stop();
                    ServiceIsRunningWatcher.EventArrived -= ServiceIsRunningWatcher_EventArrived;
                    ServiceIsRunningWatcher.Dispose();
                    ServiceIsRunningWatcher = null;
                }
                if (ServiceDataWatcher != null)
                {
                    ServiceDataWatcher.Stop();
                    ServiceDataWatcher.EventArrived -= ServiceDataWatcher_EventArrived;
                    ServiceDataWatcher.Dispose();
                    ServiceDataWatcher = null;
                }
                Log.LibLogWriter("Stop Watcher success.", false);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("Watcher stop failed! {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// Differs from OnStop: it clears the weather loop flag without joining, tears down the
        /// watchers first, retries the panel close, and does not touch the fan device. It finishes
        /// with CheckConnected, which writes IsConnected from a fresh IsDeviceConnect query and,
        /// when the panel still reports connected, also runs its weather and fan-monitor steps.
        /// </summary>
        protected override void OnShutdown()
        {
            Log.LibLogWriter(string.Format("OnShutdown"), false);
            IsOnStopShutDown = true;

            // Stops the weather loop after its current sleep; there is no Join here, so shutdown
            // does not wait for it.
            _running = false;

            try
            {
                if (ServiceIsRunningWatcher != null)
                {
                    ServiceIsRunningWatcher.Stop();
                    ServiceIsRunningWatcher.EventArrived -= ServiceIsRunningWatcher_EventArrived;
                    ServiceIsRunningWatcher.Dispose();
                    ServiceIsRunningWatcher = null;
                }
                if (ServiceDataWatcher != null)
                {
                    ServiceDataWatcher.Stop();
                    ServiceDataWatcher.EventArrived -= ServiceDataWatcher_EventArrived;
                    ServiceDataWatcher.Dispose();
                    ServiceDataWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("Watcher stop failed! {0}", ex.Message), true);
            }

            // First close attempt; the loop below runs only when this one did not report success.
            bool bCloseDevice = false;
            if (DataCenter.device_7G15 != null)
            {
                bool flag = DataCenter.device_7G15.CloseDevice();
                bCloseDevice = flag;
                Log.LibLogWriter("Close Device success.", false);
            }

            if (bCloseDevice)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsInit", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                Log.LibLogWriter("Device close success.", false);
            }
            else
            {
                // Up to five more attempts, one second apart. If device_7G15 is null, bCloseDevice
                // stays false and all five sleeps run, adding about five seconds.
                for (int i = 0; i < 5; i++)
                {
                    if (DataCenter.device_7G15 != null)
                    {
                        bool flag = DataCenter.device_7G15.CloseDevice();
                        bCloseDevice = flag;
                        Log.LibLogWriter("Close Device success.", false);
                    }

                    if (bCloseDevice)
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsInit", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                        Log.LibLogWriter("Device close success.", false);
                        break;
                    }
                    Thread.Sleep(1000);
                }


            }
            CheckConnected();

            base.OnShutdown();
        }

        /// <summary>
        /// Resume events (ResumeSuspend or ResumeAutomatic) restart the weather thread and
        /// re-initialize the devices. Suspend and QuerySuspend are both treated as a suspend. Both
        /// branches take the static lock, and the base result is returned.
        /// </summary>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            if (powerStatus == PowerBroadcastStatus.ResumeSuspend || powerStatus == PowerBroadcastStatus.ResumeAutomatic)
            {
                // Monitor.Enter with a ref flag is the same pattern as a lock statement: flag2
                // becomes true only once the lock is held, so the finally block exits the lock
                // only in that case.
                object _lock = OnPowerEvent_locker;
                bool flag2 = false;
                try
                {
                    System.Threading.Monitor.Enter(_lock, ref flag2);

                    Log.LibLogWriter("*********** Resume Suspend and Automatic Feature START ***********", false);

                    try
                    {
                        // A second resume notification with no suspend in between skips all of
                        // this.
                        if (!this.bResumed)
                        {
                            this.bResumed = true;
                            this.bSuspend = false;

                            // The weather thread is restarted before device init, so it starts
                            // polling even if the init later fails.
                            Weather_Monitor_Start();
                            Log.LibLogWriter("Initialize start.", false);
                            if (DeviceInit())
                            {
                                Log.LibLogWriter("OnPowerEvent: Init device success.", false);
                                // Clearing Input raises an Input change event; the handler reads
                                // an empty value and does nothing with it.
                                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Input", "", RegistryValueKind.String, RegistryView.Registry32);
                                // One second passes between device init and the weather check.
                                Thread.Sleep(1000);
                                CheckWeatherStatusAsync();

                                SwitchDevicePage();
                            }
                            else
                            {
                                Log.LibLogWriter("Init device fail.", true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter(string.Format("Resume Suspend and Automatic Feature. ({0})", ex.Message), true);
                    }

                    Log.LibLogWriter("*********** Resume Suspend and Automatic Feature END ***********", false);
                }
                finally
                {
                    if (flag2)
                    {
                       System.Threading.Monitor.Exit(_lock);
                    }
                }

            }


            if (powerStatus == PowerBroadcastStatus.Suspend || powerStatus == PowerBroadcastStatus.QuerySuspend)
            {
                object _lock = OnPowerEvent_locker;
                bool flag2 = false;
                try
                {
                    System.Threading.Monitor.Enter(_lock, ref flag2);

                    Log.LibLogWriter("*********** Suspend and QuerySuspend Feature START ***********", false);

                    try
                    {
                        // A second suspend notification (for example QuerySuspend followed by
                        // Suspend) skips the thread shutdown.
                        if (!this.bSuspend)
                        {
                            this.bSuspend = true;
                            this.bResumed = false;
                            // Joins the weather thread for at most one second.
                            Weather_Monitor_Stop();
                            Log.LibLogWriter("OnPowerEvent : Abort thread of update weather.", false);

                            if (DataCenter._C_FanControl != null)
                            {
                                try
                                {
                                    if (DataCenter._C_FanControl.init)
                                    {
                                        Log.LibLogWriter("Interrupt thread of fan monitor.", false);

                                        DataCenter.bIsMonitorRun = false;
                                        DataCenter.bIsMonitorBreak = true;

                                        if (DataCenter._C_FanControl.Thread_Monitor != null)
                                        {
                                            DataCenter._C_FanControl.Thread_Monitor.Interrupt();
                                            DataCenter._C_FanControl.Thread_Monitor.Join();
                                            DataCenter._C_FanControl.Thread_Monitor = null;

                                            if (DataCenter.bIsMonitorOut)
                                            {
                                                Log.LibLogWriter("OnPowerEvent : bIsMonitorOut true", false);
                                            }
                                        }

                                    }
                                }
                                catch
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter(string.Format("Suspend and QuerySuspend Feature. ({0})", ex.Message), true);
                    }

                    // Runs on every suspend or QuerySuspend event, including the repeats skipped
                    // by the guard above, so the handle may be released more than once per
                    // suspend.
                    try
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            Log.LibLogWriter("Release Mutex on Suspend", false);
                        }
                    }
                    catch
                    {

                    }
                    Log.LibLogWriter("*********** Suspend and QuerySuspend Feature END ***********", false);
                }
                finally
                {
                    if (flag2)
                    {
                        System.Threading.Monitor.Exit(_lock);
                    }
                }
            }

            return base.OnPowerEvent(powerStatus);
        }

        /// <summary>
        /// Three outcomes: IsRunning positive creates and initializes the panel, then clears Input
        /// if CheckConnected succeeds; IsRunning 0 stops the fan monitor and closes both devices; a
        /// missing value closes both devices. Nothing runs during stop or shutdown.
        /// </summary>
        private void ServiceIsRunningWatcher_EventArrived(object sender, EventArgs e)
        {
            Log.LibLogWriter("ServiceIsRunningWatcher_EventArrived", false);
            if (!IsOnStopShutDown)
            {
                object obj = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\"+Program.CenterType+"\\Component\\" + Program.ComponentName+ "\\Service", "IsRunning", RegistryView.Registry32);
                if (obj != null)
                {
                    // Example: DWORD 2 gives true, 0 gives false.
                    IsRunning = Convert.ToInt32(obj) > 0;
                    if (IsRunning)
                    {
                        Log.LibLogWriter("*** Case Device Create.", false);
                        // A new panel object gets one Init here, and DeviceInit then calls Init
                        // again on each of its passes.
                        if (DataCenter.device_7G15 == null)
                        {
                            DataCenter.device_7G15 = new Class_TouchPanel_7G15();
                            DataCenter.device_7G15.Init();
                        }
                        if (DataCenter.device_7G15 != null)
                        {
                            Log.LibLogWriter("*** Reinitialize.", false);
                            // The result of DeviceInit is not used; CheckConnected makes its own
                            // query to decide whether to clear Input.
                            DeviceInit();
                            if (CheckConnected())
                            {
                                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Input", "", RegistryValueKind.String, RegistryView.Registry32);
                            }
                        }
                    }
                    else
                    {
                        Log.LibLogWriter("*** Case Device Delete.", false);
                        // A fan object is created if needed only so that the stop and CloseDevice
                        // calls below have something to act on.
                        if (DataCenter._C_FanControl == null)
                        {
                            DataCenter._C_FanControl = new C_FanControl();
                        }

                        try
                        {
                            // The same stop signal as elsewhere: the flags first, then Interrupt
                            // and an unbounded Join.
                            DataCenter.bIsMonitorRun = false;
                            DataCenter.bIsMonitorBreak = true;

                            if (DataCenter._C_FanControl.Thread_Monitor != null)
                            {
                                DataCenter._C_FanControl.Thread_Monitor.Interrupt();
                                DataCenter._C_FanControl.Thread_Monitor.Join();

                                if (DataCenter.bIsMonitorOut)
                                {
                                    Log.LibLogWriter("RunningWatcher : bIsMonitorOut true", false);
                                }

                            }

                        }
                        catch
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                            }
                            catch
                            {

                            }
                        }

                        DataCenter._C_FanControl.CloseDevice();
                        Log.LibLogWriter("*** Close Fan device.", false);

                        // Likewise, a panel object is created just to call CloseDevice on it.
                        if (DataCenter.device_7G15 == null)
                        {
                            DataCenter.device_7G15 = new Class_TouchPanel_7G15();

                        }
                        DataCenter.device_7G15.CloseDevice();
                        Log.LibLogWriter("*** Close 7G15 device.", false);
                    }
                }
                else
                {
                    Log.LibLogWriter("Not found reg key. Close device.", false);
                    // With no IsRunning value at all, both devices are closed, and objects are
                    // created first if they are missing.
                    if (DataCenter.device_7G15 == null)
                    {
                        DataCenter.device_7G15 = new Class_TouchPanel_7G15();
                    }
                    DataCenter.device_7G15.CloseDevice();
                    if (DataCenter._C_FanControl == null)
                    {
                        DataCenter._C_FanControl = new C_FanControl();
                    }
                    DataCenter._C_FanControl.CloseDevice();
                }
            }
            
        }

        /// <summary>
        /// Handles one command from Input. It returns early while no panel object exists, and it
        /// ignores events during stop or shutdown. A non-empty value is matched by substring in a
        /// fixed order, and a result goes to Output as text such as "Temperature_True".
        /// </summary>
        private void ServiceDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            Log.LibLogWriter("ServiceIsDataWatcher_EventArrived", false);

            if (DataCenter.device_7G15 == null)
            {
                Log.LibLogWriter("device not yet ready.", false); 
                return;
            }

            if (!IsOnStopShutDown)
            {
                // Input is cleared right after it is read, so each command runs once. The clearing
                // write itself raises another change event, and that call reads an empty value,
                // which is skipped below.
                object obj = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\"+Program.CenterType+"\\Component\\" + Program.ComponentName+ "\\Service", "Input", RegistryView.Registry32);
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Input", "", RegistryValueKind.String, RegistryView.Registry32);

                if (!string.IsNullOrEmpty((string)obj))
                {
                    string strInput = (string)obj;
                    Log.LibLogWriter("*** Debug *** Recive data: " + strInput, false);
                    if (strInput != "")
                    {
                        // The flag is false while a non-empty command runs and is set back to true
                        // at the end of the block.
                        DataCenter.bIsMonitorRun = false;
                        // The first matching substring wins, in this order: GetLCDInfo, TempUint_,
                        // ClockType_, WeatherData_, WeatherSwitch_, VideoScreen_. A value that
                        // contains both "GetLCDInfo" and "TempUint_" is handled as GetLCDInfo.
                        if (strInput.IndexOf("GetLCDInfo") >= 0)
                        {
                            Log.LibLogWriter("GetLCDInfo", false);
                            bool result = false;
                            Class_TouchPanel_7G15.DeviceInfo info = null;
                            // The info object is serialized and written to Output whether or not
                            // GetDeviceInfo succeeded; a failure is only logged.
                            result = DataCenter.device_7G15.GetDeviceInfo(ref info);

                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            string strJson = serializer.Serialize(info);
                            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", strJson, RegistryValueKind.String, RegistryView.Registry32);
                            Log.LibLogWriter("Update Output: LCD info", false);

                            if (!result)
                            {
                                Log.LibLogWriter("GetLCDInfo fail, set default value.", true);
                            }
                        }
                        else if(strInput.IndexOf("TempUint_") >= 0)
                        {
                            Log.LibLogWriter("Set Temperature uint.", false);
                            // Example: "TempUint_1" splits into ["TempUint", "1"], so nUnit is 1,
                            // and Output becomes "Temperature_True" when the device call returns
                            // true.
                            string[] str = strInput.Split('_');
                            if (str.Length >= 2)
                            {
                                // Convert.ToInt32 throws on non-numeric text, and the exception
                                // leaves the handler.
                                int nUnit = Convert.ToInt32(str[1]);

                                bool result = DataCenter.device_7G15.SetTemperatureUnit(nUnit);

                                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Temperature_" + result.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                                Log.LibLogWriter("Set Temperature uint : Success.", false);

                            }
                            else
                            {
                                Log.LibLogWriter("Fail. Check the length of CMD.", true);
                            }
                        }
                        else if(strInput.IndexOf("ClockType_")  >= 0)
                        {
                            Log.LibLogWriter("Set Clock type.", false);
                            string[] str = strInput.Split('_');
                            if (str.Length >= 2)
                            {
                                int nType = Convert.ToInt32(str[1]);

                                // The clock time is synced first, then there is a 100 ms pause
                                // before the mode switch. result is overwritten, so Output
                                // reflects only SwitchMode_Clock; for example, "ClockType_2" gives
                                // "Clock_True" on success.
                                bool result = DataCenter.device_7G15.Sync_ClockTime(1);
                                Thread.Sleep(100);
                                result = DataCenter.device_7G15.SwitchMode_Clock(nType);

                                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Clock_" + result.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                                Log.LibLogWriter("Set Clock type: Success.", false);
                            }
                            else
                            {
                                Log.LibLogWriter("Fail. Check the length of CMD.", true);
                            }
                        }
                        else if(strInput.IndexOf("WeatherData_") >= 0)
                        {
                        }
                        else if(strInput.IndexOf("WeatherSwitch_") >= 0)
                        {
                            Log.LibLogWriter("ServiceDataWatcher_EventArrived 0: WeatherSwitch_", false);
                            try
                            {
                                // Any "True" in the text starts the thread. "WeatherSwitch_False"
                                // starts nothing here, but the check below still runs.
                                if (strInput.IndexOf("True") >= 0)
                                {
                                    Log.LibLogWriter("ServiceDataWatcher_EventArrived _thread 0 ", false);
                                    Weather_Monitor_Start();
                                    Log.LibLogWriter("ServiceDataWatcher_EventArrived _thread 1 ", false);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.LibLogWriter("ServiceDataWatcher_EventArrived Exception: " + ex.ToString(), false);
                            }

                            // The check reads WeatherSwitch from the registry, not from the
                            // command text, and stops the weather thread itself when that value is
                            // not "True".
                            CheckWeatherStatusAsync();

                            // CheckWeatherStatusAsync is not awaited, so this two-second sleep is
                            // the only gap between starting the check and switching the panel to
                            // its weather page.
                            Thread.Sleep(2000);
                            DataCenter.device_7G15.SwitchMode_Weather();
                            Log.LibLogWriter("ServiceDataWatcher_EventArrived 1: WeatherSwitch_", false);
                        }
                        else if(strInput.IndexOf("VideoScreen_") >= 0)
                        {
                            Log.LibLogWriter("Set Screen Save.", false);
                            Log.LibLogWriter(strInput, false);
                            string[] str = strInput.Split('_');
                            // Expected form: VideoScreen_screen_effect_delay_sleep, followed by
                            // _video_thumbnail for an upload. Because the text is split on '_',
                            // the paths in an upload command must not contain an underscore.
                            if (str.Length >= 5)
                            {
                                bool result = true;
                                int nScreen = Convert.ToInt32(str[1]);
                                int nEffect = Convert.ToInt32(str[2]);
                                int nDelay = Convert.ToInt32(str[3]);
                                int nSleep = Convert.ToInt32(str[4]);

                                // Only screen 3 with effect 1 uploads media before setting the
                                // screen saver; every other combination only sets it.
                                if (nScreen == 3 && nEffect == 1)
                                {
                                    Log.LibLogWriter("Upload video and thumbnail first.", false);
                                    string videoPath = str[5];
                                    string thumbnailPath = str[6];
                                    int lastErr;

                                    result &=  DataCenter.device_7G15.UploadVideoAndImage(videoPath, thumbnailPath, out lastErr);
                                    Thread.Sleep(100);
                                    Log.LibLogWriter("Setting Screen saver.", false);
                                    result &= DataCenter.device_7G15.SetScreenSaver(nScreen, nEffect, nDelay, nSleep, true, 1);

                                    // The millisecond (0 to 999) is appended, so two uploads with
                                    // the same result usually still produce a different Output
                                    // string; for example "VedioUpload_True_417".
                                    RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "VedioUpload_" + result.ToString() + "_" + DateTime.Now.Millisecond.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                                    Log.LibLogWriter("Upload video:" + result.ToString(), false);
                                }
                                else
                                {
                                    Log.LibLogWriter("Setting Screen saver.", false);
                                    // This path writes nothing to Output.
                                    result &= DataCenter.device_7G15.SetScreenSaver(nScreen, nEffect, nDelay, nSleep, true, 1);
                                }
                            }
                        }

                        DataCenter.bIsMonitorRun = true;
                    }
                }
            }
            else
            {
                Log.LibLogWriter("IsOnStopShutDown : True", false);
            }

        }

        /// <summary>
        /// Phase one calls Init on both devices up to six times, one second apart, until the panel
        /// reports connected. On success it reads the firmware version and sets IsInit and
        /// IsConnected to 1. Otherwise phase two makes five more attempts, and after the last one
        /// writes both values as 0 and closes the devices. The worst case adds up to about eleven
        /// seconds of sleeps.
        /// </summary>
        public bool DeviceInit()
        {
            Log.LibLogWriter("DeviceInit: Entry Init", false);
            bool bIsConnected = false;

            if (DataCenter.device_7G15 == null)
            {
                DataCenter.device_7G15 = new Class_TouchPanel_7G15();
            }
            if (DataCenter._C_FanControl == null)
            {
                DataCenter._C_FanControl = new C_FanControl();
            }

            int nInitCount = 0;
            do
            {
                // Both devices get Init on every pass, even if the fan device already initialized
                // on an earlier pass.
                DataCenter.device_7G15.Init();
                DataCenter._C_FanControl.Init();
                Thread.Sleep(1000);
                bIsConnected = DataCenter.device_7G15.IsConnected_7G15;
                if (bIsConnected)
                {
                    break;
                }
            } while (nInitCount++ < 5);

            

            if (bIsConnected)
            {
                int nThreadCount = 0;
                // Reset to 0 so the loop below can tell a fresh read from an old value.
                DataCenter.FwVersion_Current = 0;
                do
                {

                    DataCenter.device_7G15.GetFlashVersion(out DataCenter.FwVersion_Current);
                    Log.LibLogWriter("DeviceInit: 7G15 FW version: " + DataCenter.FwVersion_Current.ToString(), false);
                    // A non-zero version counts as read. The loop allows 31 reads, 100 ms apart,
                    // so up to about three seconds; a version still 0 after that is accepted
                    // without any error.
                    if (DataCenter.FwVersion_Current != 0)
                    {
                        break;
                    }
                    Thread.Sleep(100);

                } while (nThreadCount++ < 30);

                // Logs 0 when the first read succeeded and 31 when no non-zero version was ever
                // read.
                Log.LibLogWriter("DeviceInit FwVersion_Current count: " + nThreadCount.ToString(), false);

                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsInit", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsConnected", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                Log.LibLogWriter("DeviceInit 1: Device connected success.", false);

                return bIsConnected;
            }
            else
            {
                Log.LibLogWriter("Init fail", true);
                
                for (int i=0; i<5;i++)
                {
                    Log.LibLogWriter("DeviceInit: Retry init device.", false);
                    if (DataCenter.device_7G15 == null)
                    {
                        DataCenter.device_7G15 = new Class_TouchPanel_7G15();
                    }
                    if (DataCenter._C_FanControl == null)
                    {
                        DataCenter._C_FanControl = new C_FanControl();
                    }

                    DataCenter.device_7G15.Init();
                    // Unlike phase one, the fan device is initialized here only if it has not
                    // initialized yet.
                    if (!DataCenter._C_FanControl.init)
                    {
                        DataCenter._C_FanControl.Init();
                    }
                    Thread.Sleep(1000);
                    bIsConnected = DataCenter.device_7G15.IsConnected_7G15;
                    if (bIsConnected)
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsInit", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                        RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsConnected", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                        Log.LibLogWriter("DeviceInit 2: Device init success.", false);
                        break;
                    }
                    else
                        {
                        // On the fifth failed attempt (i is 4), the devices are torn down and both
                        // flags are written as 0.
                        if (i == 4)
                        {
                            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsInit", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsConnected", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                            // The panel is closed before the fan monitor is stopped, the same
                            // order as in OnStop.
                            DataCenter.device_7G15.CloseDevice();
                            if (DataCenter._C_FanControl.init)
                            {
                                try
                                {
                                    DataCenter.bIsMonitorRun = false;
                                    DataCenter.bIsMonitorBreak = true;

                                    if (DataCenter._C_FanControl.Thread_Monitor != null)
                                    {
                                        DataCenter._C_FanControl.Thread_Monitor.Interrupt();
                                        DataCenter._C_FanControl.Thread_Monitor.Join();

                                        if (DataCenter.bIsMonitorOut)
                                        {
                                            Log.LibLogWriter("DeviceInit : bIsMonitorOut true", false);
                                        }
                                    }
                                }
                                catch 
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            DataCenter._C_FanControl.CloseDevice();
                            Log.LibLogWriter("DeviceInit: Device init fail.", true);
                        }

                       

                    }
                  
                }
                // False only when all eleven attempts failed to connect.
                return bIsConnected;
            }
            
            

        }

        /// <summary>
        /// Asks the panel class whether a device is connected, but only when a panel object exists;
        /// otherwise the result is false. It writes IsConnected 1 or 0. On success it also starts
        /// or stops the weather thread, checks the weather, restores the page, and restarts the fan
        /// monitor thread.
        /// </summary>
        public bool CheckConnected()
        {
            bool flag = false;
            if (DataCenter.device_7G15 != null)
            {
                flag = Class_TouchPanel_7G15.IsDeviceConnect();
                Log.LibLogWriter("Connected to device. " + flag.ToString(), false);
            }

            if (flag)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsConnected", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                Log.LibLogWriter("Set controlled by PELRAVEL Center.", false);
                try
                {
                    // The value must be exactly "True" to start the weather thread; any other
                    // value or an empty result stops it.
                    if (CS_CommonAPI.C_Registry.GetKeyValue("Component\\Case\\LCD", "WeatherSwitch") == "True")
                    {
                        Weather_Monitor_Start();
                    }
                    else
                    {
                        Weather_Monitor_Stop();
                        Log.LibLogWriter("CheckConnected : Weather_Monitor_Stop()", false);
                    }
                    Log.LibLogWriter("Create and start update weather thread.", false);
                    Log.LibLogWriter("Check weather switch status.", false);
                    // Not awaited; it runs up to its first await and then returns.
                    CheckWeatherStatusAsync();

                    // Two seconds between starting the weather check and restoring the saved panel
                    // page.
                    Thread.Sleep(2000);
                    SwitchDevicePage();

                    // Restarts the fan monitor: stop any existing thread, initialize the device if
                    // needed, then start a new thread with bIsMonitorRun set to true before Start.
                    if (DataCenter._C_FanControl != null)
                    {
                        try
                        {
                            if (DataCenter._C_FanControl.init)
                            {
                                Log.LibLogWriter("CheckConnected : Interrupt thread of fan monitor.", false);

                                DataCenter.bIsMonitorRun = false;
                                DataCenter.bIsMonitorBreak = true;
                                if (DataCenter._C_FanControl.Thread_Monitor != null)
                                {

                                    DataCenter._C_FanControl.Thread_Monitor.Interrupt();
                                    DataCenter._C_FanControl.Thread_Monitor.Join();
                                    DataCenter._C_FanControl.Thread_Monitor = null;

                                    if (DataCenter.bIsMonitorOut)
                                    {
                                        Log.LibLogWriter("CheckConnected : bIsMonitorOut true", false);
                                    }
                                }

                            }
                        }
                        catch
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                            }
                            catch
                            {

                            }
                        }

                        // A failed stop (caught above) does not prevent the re-init and restart
                        // below.
                        if (!DataCenter._C_FanControl.init)
                        {
                            DataCenter._C_FanControl.Init();
                        }

                        if (DataCenter._C_FanControl.init)
                        {

                            // A new Thread object is needed because a thread that has ended cannot
                            // be started again.
                            DataCenter._C_FanControl.Thread_Monitor = new Thread(new ThreadStart(DataCenter._C_FanControl.ThreadUpdateMonitor));
                            DataCenter.bIsMonitorRun = true;
                            DataCenter._C_FanControl.Thread_Monitor.Start();
                            Log.LibLogWriter("CheckConnected : restart monitor", false);
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("Set controlled fail. " + ex.Message, true);
                }
            }
            else
            {
                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "IsConnected", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                Log.LibLogWriter("Connected to device fail.", true);
            }

            return flag;
        }

        /// <summary>
        /// Decision table: switch "True" with a stale stamp and a network gives a fetch, then the
        /// thread starts; with no network, the cached values are sent with weather code 0 and
        /// status 2. A fresh stamp means CheckLastUpdateTime already sent the cached record. Any
        /// other switch value stops the thread and sends with status 1, and a missing switch also
        /// sends with status 1.
        /// </summary>
        public async Task CheckWeatherStatusAsync()
        {
            try
            {

                Log.LibLogWriter("CheckWeatherStatusAsync: Entry Check Weather Status", false);
                // The exact string "True" is required; "true" or "1" takes the off branch below.
                object value = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\LCD", "WeatherSwitch", RegistryView.Registry32);
                if (value != null)
                {
                    if (value.ToString() == "True")
                    {
                        // Returns false only after it has successfully sent a cached record to the
                        // panel.
                        if (CheckLastUpdateTime())
                        {
                            Log.LibLogWriter("CheckWeatherStatusAsync : Update data of Weather.", false);
                            if (CheckNetworkAdapterAvailable())
                            {
                                // The first real await. Callers that do not await this method run
                                // everything before it synchronously on their own thread,
                                // including the registry reads and the network check.
                                await GetWeather();
                                Weather_Monitor_Start();
                                Log.LibLogWriter("CheckWeatherStatusAsync : Start weather thread OK.", false);
                            }
                            else
                            {
                                Log.LibLogWriter("Check your internet connection and try again.", true);
                                PelravelCenterStatus = 2;
                                // Weather code 0 is sent here instead of the cached _weather.
                                // Nothing writes LastUpdateTime on this path, so the polling
                                // thread keeps retrying every five seconds.
                                bool sendtoDevice = DataCenter.device_7G15.SendHostWeather(_temp, _uv, _humidity, _probabilityPrecipitation, 0, PelravelCenterStatus);
                                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Weather_" + sendtoDevice.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                            }

                        }
                    }
                    else
                    {
                        Log.LibLogWriter("Weather swtich: " + value.ToString(), false);
                        // Joins the weather thread for up to one second. When called from that
                        // thread itself, through its stamp check, the Join cannot finish early and
                        // simply waits out the full second.
                        Weather_Monitor_Stop();
                        Log.LibLogWriter("CheckWeatherStatusAsync : Weather_Monitor_Stop()", false);
                        PelravelCenterStatus = 1;
                        bool sendtoDevice = DataCenter.device_7G15.SendHostWeather(_temp, _uv, _humidity, _probabilityPrecipitation, 0, PelravelCenterStatus);
                        RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Weather_" + sendtoDevice.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                    }
                }
                else
                {
                    Log.LibLogWriter("Not found weather switch.", false);
                    PelravelCenterStatus = 1;
                    bool sendtoDevice = DataCenter.device_7G15.SendHostWeather(_temp, _uv, _humidity, _probabilityPrecipitation, 0, PelravelCenterStatus);
                    RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Weather_" + sendtoDevice.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("CheckWeatherStatusAsync Exception : " + ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns true for the first adapter that is Up, is not loopback or tunnel, has neither
        /// listed phrase in its description, and shows both received and sent bytes above zero.
        /// Example: an Ethernet adapter that is Up but has sent 0 bytes is skipped. Any exception
        /// returns false.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            try
            {
                // Usable Network
                if (NetworkInterface.GetIsNetworkAvailable() == true)
                {
                    NetworkInterface[] ni_s = NetworkInterface.GetAllNetworkInterfaces();
                    if (ni_s != null)
                    {
                        for (int ind = 0; ind < ni_s.Count(); ind++)
                        {
                            if (ni_s[ind].OperationalStatus == OperationalStatus.Up &&
                                ni_s[ind].NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                ni_s[ind].NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                                ni_s[ind].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0 &&
                                ni_s[ind].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                IPv4InterfaceStatistics ipStatistics4 = ni_s[ind].GetIPv4Statistics();
                                if (ipStatistics4 != null)
                                {
                                    if (ipStatistics4.BytesReceived > 0 && ipStatistics4.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }
                                // Used as a fallback when the IPv4 counters do not both show
                                // traffic.
                                IPInterfaceStatistics ipStatistics = ni_s[ind].GetIPStatistics();
                                if (ipStatistics != null)
                                {
                                    if (ipStatistics.BytesReceived > 0 && ipStatistics.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }

                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.LibLogWriter("CheckNetworkAdapterAvailable Exception: " + ex.ToString(), false);
            }
            return false;
        }

        /// <summary>
        /// Returns true when a fetch is needed. It returns false only when the stamp is between
        /// zero and three hours old and WeatherData splits into at least six fields, in which case
        /// that record is sent to the panel. A missing, unparseable or future stamp, a missing
        /// record or a malformed record all return true.
        /// </summary>
        private bool CheckLastUpdateTime()
        {
            Log.LibLogWriter("Check last update time.", false);
            object LastUpdateTime = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\LCD", "LastUpdateTime", RegistryView.Registry32);
            if (LastUpdateTime != null && LastUpdateTime.ToString() != "")
            {
                try
                {
                    DateTime dt = Convert.ToDateTime(LastUpdateTime);
                    TimeSpan _timespan = DateTime.Now - dt;
                    TimeSpan _timespanStand = new TimeSpan(3, 0, 0);

                    if (_timespan < _timespanStand && _timespan.Ticks > 0)
                    {
                        Log.LibLogWriter("Don't need update weather data. Last updat time: " + LastUpdateTime?.ToString(), false);

                        object obj = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\Service", "WeatherData", RegistryView.Registry32);
                        if (obj != null)
                        {
                            Log.LibLogWriter("Use record data to update. " + obj.ToString(), false);
                            // Example: stamp 10:00 and now 11:30 (1.5 hours) with the record
                            // "23.5_4_60_35_2_2" sends temperature 23.5, UV 4, humidity 60,
                            // precipitation 35 and weather 2. The sixth field is not read, and
                            // status 2 is always sent.
                            string[] str = obj.ToString().Split('_');
                            if (str.Length >= 6)
                            {
                                _temp = (float)Convert.ToDouble(str[0]);
                                _uv = (float)Convert.ToDouble(str[1]);
                                _humidity = Convert.ToInt16(str[2]);
                                _probabilityPrecipitation = (float)Convert.ToDouble(str[3]);
                                _weather = Convert.ToInt16(str[4]);
                                PelravelCenterStatus = 2;
                                bool sendtoDevice = DataCenter.device_7G15.SendHostWeather(_temp, _uv, _humidity, _probabilityPrecipitation, _weather, (short)2);
                                RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Weather_" + sendtoDevice.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                                return false;
                            }
                            else
                            {
                                Log.LibLogWriter("Record data is wrong format. Length of data is " + str.Length.ToString(), true);
                            }
                        }
                        else
                        {
                            Log.LibLogWriter("Record data is empty.", false);
                        }

                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("CheckLastUpdateTime Exception : " + ex.ToString(), false);
                }

            }
            return true;
        }

        /// <summary>
        /// Tries up to five times to get a location, sleeping one second between tries;
        /// Thread.Sleep blocks the calling thread even inside this async method. Without a location
        /// it resends the cached values and stamps LastUpdateTime. Otherwise it fetches the
        /// forecast, derives the current values from the first slot, and stores them through
        /// SetWeatherData.
        /// </summary>
        public  async Task GetWeather()
        {
            int retryCount = 0;

            try
            {
                string locatioinStr = "";

                do
                {
                    if (FifteenHourForecast.Count > 0)
                    {
                        FifteenHourForecast.Clear();
                    }

                    if (FiveDayForecast.Count > 0)
                    {
                        FiveDayForecast.Clear();
                    }

                    locatioinStr = await GetCurrentLocation();
                    if (!string.IsNullOrEmpty(locatioinStr))
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                    retryCount++;

                } while (retryCount < 5);

                // Every location attempt failed.
                if (string.IsNullOrEmpty(locatioinStr))
                {
                    Log.LibLogWriter("Get loacation fail.", true);
                    // The assignment inside the argument sets PelravelCenterStatus to 2 and passes
                    // that same value.
                    bool sendtoDevice = DataCenter.device_7G15.SendHostWeather(_temp, _uv, _humidity, _probabilityPrecipitation, _weather, PelravelCenterStatus = 2);
                    RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Weather_" + sendtoDevice.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                    // The stamp is written even on failure, so the next automatic fetch waits
                    // three hours like after a success.
                    lastDateTime = DateTime.Now.ToLocalTime();
                    RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\LCD", "LastUpdateTime", lastDateTime.ToString(), RegistryValueKind.String, RegistryView.Registry32);
                    return;
                }

                try
                {
                    var _forecast = await GetForecastAsync(locatioinStr, 3);
                    if (_forecast != null)
                    {
                        List<WeatherForecast> list = _forecast.ToList();
                        if (list != null && list.Count >= 0)
                        {
                            Forecast = list;
                            // The first time slot supplies all current values; humidity is
                            // converted to short, so 64.0 becomes 64.
                            _location = Forecast[0].location;
                            _temp = (float)Forecast[0].DayTemperature;
                            _humidity = Convert.ToInt16(Forecast[0].Humidity);
                            // Example: 0.35 times 100 gives 35.
                            _probabilityPrecipitation = (float)(Forecast[0].PrecipitationProbability) * 100;
                            // Mapping example: ID 500 gives 2, 620 gives 3, exactly 800 gives 0,
                            // and any other ID such as 701 or 801 keeps the default 1.
                            short num = 1;
                            if (Forecast[0].ID >= 200 && Forecast[0].ID < 600)
                            {
                                num = 2;
                            }
                            else if (Forecast[0].ID >= 600 && Forecast[0].ID < 700)
                            {
                                num = 3;
                            }
                            else if (Forecast[0].ID == 800)
                            {
                                num = 0;
                            }
                            _weather = num;
                            PelravelCenterStatus = 2;
                            SetWeatherData();
                            Log.LibLogWriter("Update data of Weather >> Success.", false);
                            // Starts the polling thread; when CheckWeatherStatusAsync calls
                            // Weather_Monitor_Start again afterwards, that call only keeps the
                            // running thread going.
                            Weather_Monitor_Start();
                            Log.LibLogWriter("Launch thread of update weather.", false);
                        }
                        else
                        {
                            Log.LibLogWriter("Check internet is connected.", false);
                        }
                    }
                    else
                    {
                        // Resends the previous cached values and stamps LastUpdateTime, which
                        // restarts the three-hour wait.
                        Log.LibLogWriter("Get weather forecast fail.", true);
                        PelravelCenterStatus = 2;
                        SetWeatherData();
                    }


                }
                catch (Exception ex)
                {
                    // An HTTP or parsing error in GetForecastAsync lands here, resends the cached
                    // values and also resets the three-hour stamp.
                    Log.LibLogWriter("GetWeather Excepton 0 : Get weather forecast fail. " + ex.Message, true);
                    PelravelCenterStatus = 2;
                    SetWeatherData();
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("GetWeather Excepton 1 :  " + ex.Message, true);
            }
            
           
        }

        /// <summary>
        /// Asks the Windows geolocation API for the current position and formats it with the
        /// invariant culture, so the decimal separator is always a dot; for example
        /// "lat=48.85&amp;lon=2.35". Any exception gives an empty string, which GetWeather treats
        /// as a failed attempt.
        /// </summary>
        public async Task<string> GetCurrentLocation()
        {
            string location = string.Empty;

            Log.LibLogWriter("Get loaction.", false);
            try
            {
                Windows.Devices.Geolocation.Geolocator geolocator = new Windows.Devices.Geolocation.Geolocator();

                var position = await geolocator.GetGeopositionAsync();
                Windows.Devices.Geolocation.BasicGeoposition gpsposition = position.Coordinate.Point.Position;

                location = string.Format(System.Globalization.CultureInfo.InvariantCulture, "lat={0}&lon={1}", gpsposition.Latitude, gpsposition.Longitude);

                Log.LibLogWriter("Get loaction success.", false);
            }
            catch(Exception ex)
            {
                Log.LibLogWriter("Get loaction fail. " + ex?.ToString(), true);
                return string.Empty;
            }

            return location;
        }

        /// <summary>
        /// Makes two requests on the shared client: the forecast in XML, parsed into one
        /// WeatherForecast per time slot, then a second call whose JSON is scanned only for the UV
        /// index, which goes straight into _uv. Any exception propagates to GetWeather.
        /// </summary>
        public async Task<IEnumerable<WeatherForecast>> GetForecastAsync(string location, int days)
        {
            Log.LibLogWriter("GetForecastAsync start 0: Get info from weather api",false);
            if (client == null)
            {
                client = new HttpClient();
            }
            Log.LibLogWriter("GetForecastAsync start 14",false);
            // BaseAddress is set only once, because HttpClient does not allow its properties to
            // change after the first request.
            if (client.BaseAddress == null)
            {
                client.BaseAddress = new Uri("https://api.openweathermap.org/data/2.5/");
            }

            Log.LibLogWriter("GetForecastAsync start 11", false);
            string query = string.Empty;
            if (location.Contains("lat="))
            {
                // mode=xml asks for the XML format parsed below, and units=metric gives
                // temperatures in degrees Celsius.
                query = "forecast?" + location + "&type=accurate&mode=xml&units=metric&appid=YOUR_FORECAST_APP_ID";
            }
            Log.LibLogWriter("GetForecastAsync start 12", false);
            // Whatever the status code, the body is parsed as XML; a body that is not XML makes
            // XElement.Load throw, and GetWeather catches that.
            HttpResponseMessage response = await client.GetAsync(query);
            Log.LibLogWriter("GetForecastAsync start 13", false);
            string content = await response.Content.ReadAsStringAsync();
            Log.LibLogWriter("GetForecastAsync start 1", false);
            XElement root = XElement.Load(new StringReader(content));
            Log.LibLogWriter("GetForecastAsync start 2", false);
            // Descendants finds every <time> element at any depth. A missing child element or
            // attribute causes a NullReferenceException, which also ends up in GetWeather's catch.
            IEnumerable<XElement> forecastElements = root.Descendants("time");
            List<WeatherForecast> forecastlist = new List<WeatherForecast>();
            foreach (XElement item3 in forecastElements)
            {
                WeatherForecast item = new WeatherForecast();
                XElement location2 = root.Element("location");
                item.timezone = location2.Element("timezone").Value;
                item.location = location2.Element("name").Value;
                item.Description = item3.Element("symbol").Attribute("name").Value;
                item.ID = int.Parse(item3.Element("symbol").Attribute("number").Value);
                item.IconID = item3.Element("symbol").Attribute("var").Value;
                // DateTime.Parse uses the current culture.
                item.Date = DateTime.Parse(item3.Attribute("from").Value);
                item.WindType = item3.Element("windSpeed").Attribute("name").Value;
                // The invariant culture makes "12.5" parse the same way on every system locale.
                item.WindSpeed = double.Parse(item3.Element("windSpeed").Attribute("mps").Value, System.Globalization.CultureInfo.InvariantCulture);
                item.WindDirection = item3.Element("windDirection").Attribute("code").Value;
                item.DayTemperature = double.Parse(item3.Element("temperature").Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
                item.MaxTemperature = double.Parse(item3.Element("temperature").Attribute("max").Value, System.Globalization.CultureInfo.InvariantCulture);
                item.MinTemperature = double.Parse(item3.Element("temperature").Attribute("min").Value, System.Globalization.CultureInfo.InvariantCulture);
                item.Pressure = double.Parse(item3.Element("pressure").Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
                item.Humidity = double.Parse(item3.Element("humidity").Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
                item.PrecipitationProbability = double.Parse(item3.Element("precipitation").Attribute("probability").Value, System.Globalization.CultureInfo.InvariantCulture);
                forecastlist.Add(item);
            }

            Log.LibLogWriter("GetForecastAsync start 3", false);
            // Blocks the thread for one second between the two requests.
            Thread.Sleep(1000);

            if (location.Contains("lat="))
            {
                query = "onecall?" + location + "&exclude=hourly,daily&appid=YOUR_ONECALL_APP_ID";
            }

            Log.LibLogWriter("GetForecastAsync start 4", false);
            response = await client.GetAsync(query);
            Log.LibLogWriter("GetForecastAsync start 5", false);
            string jsonstr = await response.Content.ReadAsStringAsync();
            Log.LibLogWriter("GetForecastAsync start 6", false);
            // A naive scan: the text is split on commas, and each piece that contains the quoted
            // key uvi is split on ':' and its second part parsed. For example "\"uvi\":5.37" gives
            // 5.37; if several pieces match, the last one wins.
            string[] strs = jsonstr.Split(',');
            foreach (string item in strs)
            {
                if (item.IndexOf("\"uvi\"") > -1)
                {
                    string[] uvs = item.Split(':');
                    _uv = (float)Convert.ToDouble(uvs[1], System.Globalization.CultureInfo.InvariantCulture);
                }
            }


            Log.LibLogWriter("GetForecastAsync end 0 : Get info from weather api", false);
            // The list may be empty if the XML contained no time elements.
            return forecastlist;
        }
        /// <summary>
        /// Sends the cached values to the panel, writes the result to Output, then stamps
        /// LastUpdateTime, Location and WeatherData. WeatherData uses the six-field underscore
        /// format that CheckLastUpdateTime reads back; for example, temperature 21.3, UV 5.37,
        /// humidity 64, precipitation 35, weather 2 and status 2 give "21.3_5.37_64_35_2_2".
        /// </summary>
        private void SetWeatherData()
        {
            bool sendtoDevice = DataCenter.device_7G15.SendHostWeather(_temp, _uv, _humidity, _probabilityPrecipitation, _weather, PelravelCenterStatus);
            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "Output", "Weather_" + sendtoDevice.ToString(), RegistryValueKind.String, RegistryView.Registry32);
            // DateTime.Now already has Kind Local, so ToLocalTime returns the same value.
            lastDateTime = DateTime.Now.ToLocalTime();
            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\LCD", "LastUpdateTime", lastDateTime.ToString(), RegistryValueKind.String, RegistryView.Registry32);
            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\LCD", "Location", _location, RegistryValueKind.String, RegistryView.Registry32);

            string tempNewData = _temp.ToString() + "_" + _uv.ToString() + "_" + _humidity.ToString() + "_" + _probabilityPrecipitation.ToString() + "_" + _weather.ToString() + "_" + PelravelCenterStatus.ToString();
            RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Service", "WeatherData", tempNewData, RegistryValueKind.String, RegistryView.Registry32);
            Log.LibLogWriter("temp: " + _temp.ToString() + ", _uc: " + _uv.ToString() + ", _humidty: " + _humidity.ToString() + ", _probability: " + _probabilityPrecipitation.ToString() + ", _weather: " + _weather.ToString() + ", PELRAVELCenter: " + PelravelCenterStatus.ToString(), false);

        }

        // X32 and X64 read regedit
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            // Opens the base key in the requested view (32-bit by default) and the subkey
            // read-only. It returns null when the key or value is missing or on any exception, so
            // callers cannot tell an error from a value that is not set.
            try
            {
                RegistryKey hklm = RegistryKey.OpenBaseKey(hKey, hKeyView);
                hklm = hklm.OpenSubKey(sRegPath, false);
                if (hklm != null)
                {
                    return hklm.GetValue(sValueName, null);
                }
            }
            catch { }

            return null;
        }

        // X32 and X64 write regedit
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object sResult, RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
        {
            // CreateSubKey opens the path for writing and creates any missing keys. Every error,
            // including missing write rights, is swallowed, so a failed write goes unnoticed.
            try
            {
                RegistryKey hklm = RegistryKey.OpenBaseKey(hKey, hKeyView);
                hklm = hklm.CreateSubKey(sRegPath);
                if (hklm != null)
                {
                    hklm.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Restores the panel page named in LastSettingPage. "Weather" is checked before "Clock" as
        /// a substring, a clock page also needs ClockType, other values are only logged, and
        /// nothing happens when the value is missing.
        /// </summary>
        private void SwitchDevicePage()
        {
            object lastSettingPage = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName+ "\\LCD", "LastSettingPage", RegistryView.Registry32);
            if (lastSettingPage != null)
            {
                // DeviceInit creates the panel object when it is missing, so the calls below have
                // an object to act on.
                if (DataCenter.device_7G15 == null)
                {
                    DeviceInit();
                    Log.LibLogWriter("SwitchDevicePage(): after DeviceInit.", false);
                }

                if (lastSettingPage.ToString().Contains("Weather"))
                {
                    bool flag = DataCenter.device_7G15.SwitchMode_Weather();
                    Log.LibLogWriter("Send CMD to switch weather page.", false);
                    Log.LibLogWriter(flag ? "success" : "fail", false);
                }
                else if(lastSettingPage.ToString().Contains("Clock"))
                {
                    object clockType = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\" + Program.ComponentName + "\\LCD", "ClockType", RegistryView.Registry32);
                    if (clockType != null)
                    {
                        bool flag = DataCenter.device_7G15.SwitchMode_Clock(Convert.ToInt32(clockType));
                        Log.LibLogWriter("Send CMD to switch clock page.", false);
                        Log.LibLogWriter(flag ? "success" : "fail", false);
                    }
                }
                else
                {
                    Log.LibLogWriter("Other condition. LastSettingPage: " + lastSettingPage.ToString(), false);
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern: components is released only on an explicit dispose, then the
        /// base class releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CanHandlePowerEvent and CanShutdown must be set before the service starts for
        /// OnPowerEvent and OnShutdown to be called at all.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanHandlePowerEvent = true;
            this.CanShutdown = true;
            this.ServiceName = "DalbeNix";

        }
    }


}
