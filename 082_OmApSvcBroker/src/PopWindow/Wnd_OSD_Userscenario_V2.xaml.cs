/*
 * Shows the current user-scenario mode as the selected item in a list popup and keeps its light or
 * dark theme in step with a per-user config file. The constructor builds the file path from the
 * current user's SID. If that file exists, it creates a ConfigMonitor, which reads a SkinID at
 * once and again whenever its FileSystemWatcher reports a write, and calls ChangeUI only when the
 * resulting theme differs from the last one applied. ShowOSD selects an item and restarts the
 * ShowOSD_SB storyboard, the completion handler hides the window, and closing the window disposes
 * the monitor.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using OmApSvcBroker.CS;
using static OmApSvcBroker.CS.Cfunction;
using System.Text.RegularExpressions;

namespace OmApSvcBroker.PopWindow
{
    public partial class Wnd_OSD_Userscenario_V2 : Window
    {
        private IntPtr hwnd = IntPtr.Zero;
        Storyboard sbShow = new Storyboard();
        private string model = Cfunction.GetModelName();
        private bool m_IsSupportBoostMode = false;
        private bool m_IsShowPerformancemodeToast = false;
        private bool isCenterReady = false;
        /// <summary>
        /// Null until EnsureMonitor finds the config file; EnsureMonitor is called only from the
        /// constructor, so a file created later is not watched by this window.
        /// </summary>
        private ConfigMonitor monitor = null;
        private string _filePath;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hwnd = new WindowInteropHelper(this).Handle;
            Cfunction.SetWindowExTransparent(hwnd);
        }

        public Wnd_OSD_Userscenario_V2()
        {
            InitializeComponent();
            sbShow = (Storyboard)FindResource("ShowOSD_SB");
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            SizeChange();
            Cfunction.ReleaseMemory();

            string sid = WindowsIdentity.GetCurrent().User.Value;

            Log("Current SID: " + sid);

            // One file per Windows user, named after the SID string, so each user's theme is read
            // separately.
            _filePath = @"C:\ProgramData\ExampleVendor\ExampleVendor Suite V2\Config\" + sid + ".config";
            Log("_filePath: " + _filePath);

            EnsureMonitor();
        }
        /// <summary>
        /// The finalizer and OnClosed both dispose the monitor; Dispose clears its watcher, so the
        /// second call does nothing.
        /// </summary>
        ~Wnd_OSD_Userscenario_V2()
        {
            monitor?.Dispose();
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            monitor?.Dispose();
        }
        private void EnsureMonitor()
        {
            try
            {
                if (monitor == null && File.Exists(_filePath))
                {
                    // Watcher events arrive on a worker thread, so the callback relies on ChangeUI
                    // to marshal onto the UI thread.
                    monitor = new ConfigMonitor(_filePath, isDark =>
                    {
                        ChangeUI(isDark); 
                    });
                }
            }
            catch (Exception ex)
            {
                Log("EnsureMonitor error: " + ex.Message);
            }
        }
        /// <summary>
        /// Modes 1 to 5 select list indices 0 to 4; 0 or any other value keeps the previous
        /// selection, but the popup is still shown.
        /// </summary>
        public void ShowOSD(int OSD_mode)
        {

            sbShow.Stop();

            this.Visibility = Visibility.Hidden;

            switch (OSD_mode)
            {
                case 1:
                    this.lv_tabs.SelectedIndex = 0;
                    break;
                case 2:
                    this.lv_tabs.SelectedIndex = 1;
                    break;
                case 3:
                    this.lv_tabs.SelectedIndex = 2;
                    break;
                case 4:
                    this.lv_tabs.SelectedIndex = 3;
                    break;
                case 5:
                    this.lv_tabs.SelectedIndex = 4;
                    break;
                case 0:
                default:
                    break;
            }

            this.Visibility = Visibility.Visible;

            sbShow.Begin();

        }

        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            this.Visibility = Visibility.Hidden;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }

        private void SizeChange()
        {

            double ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double ScreenDotWidth = SystemParameters.PrimaryScreenWidth;
            double ScreenDotHeight = SystemParameters.PrimaryScreenHeight;

            double dpiWidthScale = ScreenWidth / ScreenDotWidth;
            double dpiHeightScale = ScreenHeight / ScreenDotHeight;

            // A 1765 x 300 design at 3840 x 2160, scaled and divided by the DPI scale. At 2560 x
            // 1440 and 100 %, Width ≈ 1176.7 and Height = 200, so Left ≈ 691.7 and Top = 1440 −
            // 354 = 1086.
            this.Width = (1765 * (ScreenWidth / 3840)) / dpiWidthScale;
            this.Height = (300 * (ScreenHeight / 2160)) / dpiHeightScale;

            this.Left = (ScreenDotWidth - this.Width) / 2; //some scaling would cause the issue.
            this.Top = (ScreenDotHeight - (this.Height * 1.77));
        }
        /// <summary>
        /// change ui theme
        /// </summary>
        /// <param name="IsDark"></param>
        /// 
        public void ChangeUI(bool IsDark)
        {
            // When the caller is already on the UI thread, as in the monitor's first read during
            // construction, Invoke runs the delegate inline. Only the first dictionary whose URI
            // contains the opposite theme name is rewritten.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var dictionary in this.Resources.MergedDictionaries)
                {
                    try
                    {
                        if (dictionary.Source.AbsoluteUri.Contains(IsDark ? "Light.xaml" : "Dark.xaml"))
                        {
                            var source = dictionary.Source.AbsoluteUri;
                            try
                            {
                                if(IsDark)
                                {
                                    dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml"));

                                }
                                else
                                {
                                    dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));

                                }
                                break;
                            }
                            catch
                            {
                                dictionary.Source = new Uri(source, UriKind.Relative);
                            }

                            break;
                        }
                    }
                    catch
                    {
                    }
                }
            });
        }
    }
    /// <summary>
    /// Watches one config file and turns its SkinID into a dark or light flag for the callback;
    /// Dispose stops the watcher.
    /// </summary>
    public class ConfigMonitor
    {
        private readonly string _filePath;
        private FileSystemWatcher _watcher;
        /// <summary>
        /// Null until the first apply, so the first read always reaches the callback. Later reads
        /// call it only on a change, which also absorbs the repeated Changed events that one save
        /// can raise.
        /// </summary>
        private bool? _lastIsDark;
        private readonly System.Action<bool> _changeUI; 

        public ConfigMonitor(string filePath, Action<bool> changeUI)
        {
            _filePath = filePath;
            _changeUI = changeUI;
            try
            {
                int skinId = ReadSkinId();
                Cfunction.Log($"SkinId: {skinId}");
                ApplySkinChange(skinId);
            }
            catch (Exception ex)
            {
                Cfunction.Log("ConfigMonitor init error: " + ex.Message);
            }

            // The watcher is set up even if the initial read failed, so later writes can still
            // apply a theme.
            SetupWatcher();
        }

        private void SetupWatcher()
        {
            // Watches only this file name in its directory, for writes and size changes.
            _watcher = new FileSystemWatcher(Path.GetDirectoryName(_filePath))
            {
                Filter = Path.GetFileName(_filePath),
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size
            };

            _watcher.Changed += OnConfigChanged;
            _watcher.EnableRaisingEvents = true;
        }

        private void ApplySkinChange(int skinId)
        {
            try
            {
                Cfunction.Log($"ApplySkinChange: {skinId}");

                // 1 means dark; 0 and every other value, including the 0 returned after a failed
                // read, mean light.
                bool isDarkUI = skinId == 0 ? false :
                                skinId == 1 ? true :
                                false;

                if (isDarkUI != _lastIsDark)
                {
                    Cfunction.Log($"SkinID changed: {_lastIsDark} → {isDarkUI}");
                    _lastIsDark = isDarkUI;
                    _changeUI?.Invoke(isDarkUI);
                }
            }
            catch (Exception ex)
            {
                Cfunction.Log("Error ApplySkinChange: " + ex.Message);
            }
        }

        private void OnConfigChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                int skinId = ReadSkinId();
                ApplySkinChange(skinId);
            }
            catch (Exception ex)
            {
                Cfunction.Log("Error reading config: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns 0 when the path is empty or the file is missing. FileShare.ReadWrite lets the
        /// read proceed while another process has the file open for writing. An exception such as a
        /// sharing violation is logged and retried after 50 ms, up to three tries in all, and then
        /// 0 is returned.
        /// </summary>
        private int ReadSkinId()
        {
            if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
                return 0;

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    using (var fs = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var reader = new StreamReader(fs))
                    {
                        string content = reader.ReadToEnd();
                        if (!string.IsNullOrWhiteSpace(content))
                        {
                            // Case-sensitive match on the digits after "SkinID", quoted or not:
                            // both {"SkinID":"1"} and {"SkinID": 1} yield 1. Empty content or no
                            // match returns 0 at once, with no retry.
                            var match = Regex.Match(content, "\"SkinID\"\\s*:\\s*\"?(\\d+)\"?");
                            if (match.Success && int.TryParse(match.Groups[1].Value, out int skinId))
                                return skinId;
                        }
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    Cfunction.Log($"ReadSkinId retry {i} error: {ex.Message}");
                    System.Threading.Thread.Sleep(50);
                }
            }
            return 0; 
        }

        /// <summary>
        /// Uses Json.NET; blank input or a parse error yields default(T), and a parse error is
        /// logged together with the full input.
        /// </summary>
        public static T NewJSONDeSerializer<T>(string JSONString)
        {
            if (!string.IsNullOrWhiteSpace(JSONString))
            {
                try
                {
                    return JsonConvert.DeserializeObject<T>(JSONString);
                }
                catch (Exception ex)
                {
                    Cfunction.Log("JSON deserializer: " + ex.Message);
                    Cfunction.Log("  Error content [" + typeof(T).Name + "]: " + JSONString);
                }
            }
            return default(T);
        }
        public void Dispose()
        {
            if (_watcher != null)
            {
                _watcher.Dispose();
                _watcher = null;
            }
        }
    }
}
