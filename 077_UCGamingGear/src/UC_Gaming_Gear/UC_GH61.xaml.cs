/*
 * Drives a headset panel that checks whether a companion app package is installed for the current
 * user. If it is not, the panel downloads a zip, extracts an MSI into a per-user local app data
 * folder and runs it through msiexec. The Tag of the button and of the hint label holds a
 * language-independent key, while Content and Text hold the localized string fetched with
 * TryFindResource, so ResetLang can refresh the text after a language change. Clicks route through
 * Button_Obnenex_Click to launching the app, downloading or installing. The installer's exit
 * handler checks the package again and, if it is still missing, runs one repair pass before
 * reporting on the UI thread.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Windows.ApplicationModel;
using Windows.Management.Deployment;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GH61.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GH61 : UserControl
    {
        public Thread Thread_GH61;

        /// <summary>
        /// Win32 call that reports whether the machine has any internet connection; the flags it
        /// writes back are not read here.
        /// </summary>
        [DllImport("wininet", CharSet = CharSet.Auto)]
        public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        private string DownloadLink = "https://download.vendor.example/uti_exe/gaming-gear/Obnenex_for_Headset.zip";
        /// <summary>
        /// Working folder for the zip and installer. It ends in a backslash because the file paths
        /// below are built by plain string concatenation, as in FilePath + InstallerName. The whole
        /// folder is deleted after a successful install.
        /// </summary>
        private string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\ExampleVendor\ControlHub\Gaming Gear\GH61\VendorGH61Installer\";
        private string ZipName = "Obnenex_for_Headset.zip";
        private string InstallerName = "ObnenexHSInstaller.msi";

        public UC_GH61()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dismisses the panel by clearing the main window's canvas, hiding the pop-up grid and
        /// resetting the selected device type to Error.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The label is changed only for the GH61 type; for any other type it keeps its value
            // from the XAML.
            if (DataCenter._MainWindow.HeadsetType == MainWindow.EnumHeadsetType.GH61)
            {
                Headset_Label.Text = "IMMERSE GH61";
            }
            // When the package is installed the button becomes the launch button; otherwise
            // NoInstall chooses between download and install.
            if (CheckObnenex())
            {
                Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                Button_Obnenex.Tag = "ObnenexForHeadset";
            }
            else
            {
                NoInstall();
            }
        }

        private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            // The mode is read from the displayed text rather than the Tag, so Content must match
            // the current language's resource string; ResetLang keeps the two in step.
            if ((string)Button_Obnenex.Content == this.TryFindResource("T_String_ObnenexForHeadset") as string)
            {
                // Checks again because the package may have been removed since the panel loaded;
                // launching goes through the package's URI protocol via the shell.
                if (CheckObnenex())
                {
                    Process.Start(@"obnenex-for-headset:");
                }
                else
                {
                    NoInstall();
                }
            }
            else
            {
                // In download or install mode a fresh check prevents installing twice; if the
                // package has appeared meanwhile, the panel switches to launch mode.
                if (!CheckObnenex())
                {
                    Download_Click();
                }
                else
                {
                    Label_Hint.Text = this.TryFindResource("T_String_AlreadyInstalled") as string;
                    Label_Hint.Tag = "AlreadyInstalled";
                    Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                }

            }
        }

        private bool CheckObnenex()
        {
            // Looks up the package by family name; an empty user security id means the current
            // user, and any match counts as installed.
            PackageManager packageManager = new PackageManager();

            var Client = packageManager.FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm");
            if (Client.Any())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void NoInstall()
        {
            // Shows the install hint and picks the button mode from whether the MSI is already in
            // the working folder: Install if it was extracted earlier, DownloadHere otherwise.
            // Both modes lead to Download_Click, which skips the download when the MSI exists.
            Label_Hint.Text = this.TryFindResource("T_String_InstallObnenex") as string;
            Label_Hint.Tag = "InstallObnenex";
            if (!File.Exists(FilePath + InstallerName))
            {
                Button_Obnenex.Content = this.TryFindResource("T_String_DownloadHere") as string;
                Button_Obnenex.Tag = "DownloadHere";
            }
            else
            {
                Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
                Button_Obnenex.Tag = "Install";
            }
        }

        internal static bool GetNetworkStatus()
        {
            uint flags = 0;
            // True when the system reports any connection; this does not prove the download host
            // is reachable, so download errors are still caught below.
            return InternetGetConnectedState(ref flags, 0);
        }

        private async void Download_Click()
        {
            // async void, so callers do not wait for it. The button stays disabled for the whole
            // run and is re-enabled on download failure or by the exit handlers.
            if (GetNetworkStatus())
            {
                Button_Obnenex.IsEnabled = false;
                //判斷是否有下載過Installer
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                // Downloads and extracts only when the expected MSI is not already present from an
                // earlier attempt.
                if (!File.Exists(FilePath + InstallerName))
                {
                    Label_Hint.Text = this.TryFindResource("T_String_Downloading") as string;
                    Label_Hint.Tag = "Downloading";
                    WebClient wc = new WebClient();
                    try
                    {
                        // Awaiting keeps the UI thread responsive during the transfer; the zip is
                        // saved into the same folder it is extracted to.
                        await wc.DownloadFileTaskAsync(DownloadLink, FilePath + ZipName);
                    }
                    catch (WebException)
                    {
                        Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
                        Label_Hint.Tag = "CheckInternet";
                        Button_Obnenex.IsEnabled = true;
                        return;
                    }
                    Label_Hint.Text = this.TryFindResource("T_String_Extracting") as string;
                    Label_Hint.Tag = "Extracting";
                    try
                    {
                        ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                    }
                    catch (IOException)
                    {
                        // ExtractToDirectory throws IOException when a target file already exists.
                        // The installer file is removed and extraction is retried once; a second
                        // IOException is not caught here.
                        File.Delete(FilePath + InstallerName);
                        ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                    }
                }
                //Installer安裝
                string MsiFile = Directory.GetFiles(FilePath, "*.msi", SearchOption.AllDirectories)[0];
                Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
                Label_Hint.Tag = "Installing";
                // /i installs, /passive shows progress without prompts and /norestart suppresses a
                // reboot. EnableRaisingEvents is required for Exited to fire.
                Process process = new Process()
                {
                    StartInfo = {
                        FileName = "msiexec.exe",
                        Arguments = " /i \"" + MsiFile + "\" /passive /norestart"
                    },
                    EnableRaisingEvents = true,
                };
                process.Exited += Inst_Exited;
                process.Start();
            }
            else
            {
                // Without a connection only the hint changes; the button stays enabled for another
                // try.
                Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
                Label_Hint.Tag = "CheckInternet";
            }
        }

        private void Inst_Exited(object sender, EventArgs e)
        {
            // Exited is raised off the UI thread, so control updates go through
            // Dispatcher.InvokeAsync. Success is judged by the package check, not by msiexec's
            // exit code.
            if (CheckObnenex())
            {
                // Removes the working folder, zip and MSI included, after success; any error while
                // deleting is ignored.
                try { Directory.Delete(FilePath, true); } catch { }
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
                    Label_Hint.Tag = "InstallSuccessed";
                    Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                    Button_Obnenex.IsEnabled = true;
                }));
            }
            else
            {
                // On failure a single repair pass runs with /fa, which reinstalls all files, using
                // the MSI at the top of the working folder. Its exit goes to Fix_Exited, which
                // does not retry again.
                Process process = new Process()
                {
                    StartInfo = {
                        FileName = "msiexec.exe",
                        Arguments = " /fa \"" + FilePath + InstallerName + "\" /passive /norestart"
                    },
                    EnableRaisingEvents = true
                };
                process.Exited += Fix_Exited;
                process.Start();
            }
        }

        /// <summary>
        /// Final step after the repair: it handles success as Inst_Exited does, otherwise it shows
        /// the failure hint and re-enables the button.
        /// </summary>
        private void Fix_Exited(object sender, EventArgs e)
        {
            if (CheckObnenex())
            {
                try { Directory.Delete(FilePath, true); } catch { }
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
                    Label_Hint.Tag = "InstallSuccessed";
                    Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                    Button_Obnenex.IsEnabled = true;
                }));
            }
            else
            {
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    // If the MSI is still present the button offers Install again; otherwise its
                    // previous Content and Tag are left as they were.
                    if (File.Exists(FilePath + InstallerName))
                    {
                        Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
                        Button_Obnenex.Tag = "Install";
                    }
                    Button_Obnenex.IsEnabled = true;
                }));
            }
        }

        public void ResetLang()
        {
            // Re-reads the localized strings for the current Tag keys after a language switch,
            // running synchronously on the UI thread through Dispatcher.Invoke.
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    if (Label_Hint.Tag.Equals("AlreadyInstalled"))
                        Label_Hint.Text = this.TryFindResource("T_String_AlreadyInstalled") as string;
                    else if (Label_Hint.Tag.Equals("InstallObnenex"))
                        Label_Hint.Text = this.TryFindResource("T_String_InstallObnenex") as string;
                    else if (Label_Hint.Tag.Equals("Downloading"))
                        Label_Hint.Text = this.TryFindResource("T_String_Downloading") as string;
                    else if (Label_Hint.Tag.Equals("Extracting"))
                        Label_Hint.Text = this.TryFindResource("T_String_Extracting") as string;
                    else if (Label_Hint.Tag.Equals("Installing"))
                        Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
                    else if (Label_Hint.Tag.Equals("CheckInternet"))
                        Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
                    else if (Label_Hint.Tag.Equals("InstallSuccessed"))
                        Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
                    else if (Label_Hint.Tag.Equals("InstallFailed"))
                        Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
                    // Button tags are checked independently of the label; only the Install,
                    // ObnenexForHeadset and DownloadHere modes are refreshed.
                    if (Button_Obnenex.Tag.Equals("Install"))
                        Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
                    if (Button_Obnenex.Tag.Equals("ObnenexForHeadset"))
                        Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                    if (Button_Obnenex.Tag.Equals("DownloadHere"))
                        Button_Obnenex.Content = this.TryFindResource("T_String_DownloadHere") as string;
                }));
            }
            catch
            {
                //Dispatcher.Invoke後沒找到視窗會錯誤; 在Exception內使用Debug沒有Log, 直接try-catch null
            }
        }
    }
}
