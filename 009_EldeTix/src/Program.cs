using CS_CommonAPI;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using static EldeTix.DataCenter;

namespace EldeTix
{
    /// <summary>
    /// The start of PELRAVEL.ToastServer.exe. The central server runs it with /rec_toast once its
    /// recommend data is in; the Support plug-in runs it with /install_gc or /launch_gc when the
    /// live-update page asks for Google Chrome. Each run takes the platform information from the
    /// central server and the toast definitions from the recommend data, does what its argument asks
    /// and exits. A click on a toast starts it again with the toast's action.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            var app = new App { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            ToastNotificationManagerCompat.OnActivated += e =>
            {
                ToastArguments.Parse(e.Argument).TryGetValue("action", out string action);
                app.Dispatcher.Invoke(() => Run(app, action ?? ""));
            };
            if (!ToastNotificationManagerCompat.WasCurrentProcessToastActivated())
                app.Startup += (sender, e) => Run(app, args.FirstOrDefault() ?? "");
            app.Run();
        }

        private static async void Run(App app, string command)
        {
            try
            {
                await Start(command);
            }
            catch (Exception ex)
            {
                C_Log.Print("ToastServer error: " + ex);
            }
            app.Shutdown();
        }

        internal static async Task Start(string command)
        {
            PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(C_Client.SendData(9999, CMD_PlatformInfo));
            if (PlatformInfo == null)
                return;
            C_Log.Init(PlatformInfo.Path_ProgramData, @"PELRAVEL Center\ToastServer", "ToastServer");
            C_Log.Print("Command : " + command);
            LoadDefinitions();

            switch (command.Trim().ToLowerInvariant())
            {
                case "/rec_toast":
                    GPG_TOAST_SHOW_FLAG = ShowToastIfDue(Google_Play_Games_Item, GPG_REG_SUBKEY, GPG_MAX_DISPLAY_COUNT, GPG_INTERVAL_DAYS, null);
                    // Google Chrome is offered until the user has once chosen to download it.
                    GC_TOAST_SHOW_FLAG = !ReadChromeOffered() && ShowToastIfDue(Google_Chrome_Item, GC_REG_SUBKEY, GC_MAX_DISPLAY_COUNT, GC_INTERVAL_DAYS, "/install_gc");
                    break;
                case "/install_gc":
                    await InstallChrome();
                    break;
                case "/launch_gc":
                    LaunchChrome();
                    break;
                default:
                    C_Log.Print("Unsupported command.");
                    break;
            }
        }

        /// <summary>
        /// The "ToastServer" list of the recommend data (Path_Data\RecommendData.dat), with the
        /// Google Play Games and Google Chrome entries and their toast limits.
        /// </summary>
        private static void LoadDefinitions()
        {
            try
            {
                string json = C_File.GetFileContent(PlatformInfo.Path_Data + "RecommendData.dat");
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                    List_RecommendApp = ((ToastServerWrapper)new DataContractJsonSerializer(typeof(ToastServerWrapper)).ReadObject(stream)).ToastServer;
            }
            catch (Exception ex)
            {
                C_Log.Print("Read recommend data error: " + ex.Message);
            }
            List_RecommendApp = List_RecommendApp ?? new System.Collections.Generic.List<Define_ToastServer>();
            Google_Play_Games_Item = List_RecommendApp.FirstOrDefault(item => item.Title == "Google Play Games");
            Google_Chrome_Item = List_RecommendApp.FirstOrDefault(item => item.Title?.IndexOf("Google Chrome", StringComparison.OrdinalIgnoreCase) >= 0);
            GPG_MAX_DISPLAY_COUNT = Google_Play_Games_Item?.ToastCount ?? 0;
            GPG_INTERVAL_DAYS = Google_Play_Games_Item?.ToastIntervalDay ?? 0;
            GC_MAX_DISPLAY_COUNT = Google_Chrome_Item?.ToastCount ?? 0;
            GC_INTERVAL_DAYS = Google_Chrome_Item?.ToastIntervalDay ?? 0;
        }

        /// <summary>
        /// Due while it has been shown fewer times than its count allows, its interval has passed,
        /// and neither the machine's region nor the display language is blocked for it.
        /// </summary>
        internal static bool IsDue(Define_ToastServer item, string subKey, int maxCount)
        {
            if (item == null)
                return false;
            var (count, next) = ReadToastRegistryValues(subKey);
            string region = GetMachineCurrentLocation();
            return count < maxCount && DateTime.UtcNow >= next
                && !(item.BlockedInRegion?.Any(blocked => string.Equals(blocked, region, StringComparison.OrdinalIgnoreCase)) ?? false)
                && !(item.BlockedInLCID?.Contains(PlatformInfo.DisplayLCID.ToString()) ?? false);
        }

        private static bool ShowToastIfDue(Define_ToastServer item, string subKey, int maxCount, int intervalDays, string action)
        {
            if (!IsDue(item, subKey, maxCount))
                return false;
            ShowToast(item, action);
            UpdateToastRegistryValues(subKey, ReadToastRegistryValues(subKey).DisplayCount + 1, intervalDays);
            return true;
        }

        /// <summary>
        /// The title, the description in the display language (else English) and the region's
        /// banner. A toast with an action starts this program with it; one without opens the app's
        /// website.
        /// </summary>
        private static void ShowToast(Define_ToastServer item, string action)
        {
            string lcid = PlatformInfo.DisplayLCID.ToString();
            var toast = new ToastContentBuilder()
                .AddText(item.Title ?? "")
                .AddText(item.Description?.FirstOrDefault(text => text.LCID == lcid)?.Content ?? item.Description?.FirstOrDefault(text => text.LCID == "1033")?.Content ?? "");
            string banner = item.GetBannerImageByRegion(GetMachineCurrentLocation());
            if (!string.IsNullOrEmpty(banner))
                toast.AddHeroImage(new Uri(banner));
            if (action != null)
                toast.AddArgument("action", action).AddButton(new ToastButton().SetContent("Download").AddArgument("action", action));
            else if (!string.IsNullOrEmpty(item.WebsiteURL))
                toast.SetProtocolActivation(new Uri(item.WebsiteURL));
            toast.Show();
        }

        /// <summary>
        /// Asks in the download window; on Download, fetches the region's installer and runs it
        /// only when its SHA-256 is the one the definition gives.
        /// </summary>
        private static async Task InstallChrome()
        {
            App.UiStyle = PlatformInfo.UI_Platform;
            ApplyTheme(IsDarkMode());
            var window = new DownloadWindow();
            window.Show();
            if (!await window.UserDecisionTask)
                return;
            MarkChromeOffered();

            string region = GetMachineCurrentLocation().ToUpperInvariant();
            InstallerInfo installer = Google_Chrome_Item?.Requirements?.Select(requirement => requirement.GetInstallerByRegion(region)).FirstOrDefault(found => found != null);
            if (installer == null)
            {
                C_Log.Print("No Google Chrome installer for region " + region + ".");
                return;
            }
            string folder = Path.Combine(Path.GetTempPath(), "PELRAVEL ToastServer");
            string file = Path.GetFileName(new Uri(installer.URL).LocalPath);
            if (!C_Web.Download(installer.URL, folder, file) || !string.Equals(await GetFileSHA256Async(Path.Combine(folder, file)), installer.FileHash, StringComparison.OrdinalIgnoreCase))
            {
                C_Log.Print("Google Chrome installer download or check failed.");
                return;
            }
            Process.Start(Path.Combine(folder, file), installer.InstallParam ?? "");
        }

        /// <summary>
        /// Runs Google Chrome as the definition's execution names it: a folder (environment
        /// variables expanded) or a registry value holding it, and the file in it.
        /// </summary>
        private static void LaunchChrome()
        {
            Execution run = Google_Chrome_Item?.ExecutionMethod;
            string folder = !string.IsNullOrEmpty(run?.FilePath)
                ? Environment.ExpandEnvironmentVariables(run.FilePath)
                : string.IsNullOrEmpty(run?.RegistryKey) ? null : Microsoft.Win32.Registry.GetValue(run.RegistryKey, run.RegistryValue, null)?.ToString();
            string path = folder == null ? null : Path.Combine(folder, run.FileName ?? "");
            if (path == null || !File.Exists(path))
            {
                C_Log.Print("Google Chrome is not installed.");
                return;
            }
            Process.Start(new ProcessStartInfo(path, run.Arguments ?? "") { UseShellExecute = false });
        }
    }
}
