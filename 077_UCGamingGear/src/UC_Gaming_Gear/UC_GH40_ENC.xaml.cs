/*
 * A WPF panel for one headset model that checks whether a companion Store package is installed for
 * the current user and changes its single action button between launching it, downloading it and
 * installing it. On load and on each click, CheckObnenex decides the state. When the package is
 * missing, Download_Click fetches and unpacks a zip into a per-user folder and runs the MSI it
 * contains through msiexec. Inst_Exited and then Fix_Exited run on process exit and re-check the
 * package. Every visible text has a matching Tag key so that ResetLang can reload the strings
 * after a language switch.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Windows.Management.Deployment;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GH40_ENC.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GH40_ENC : UserControl
    {
        /// <summary>
        /// P/Invoke into wininet; GetNetworkStatus passes a throwaway flags variable and uses only
        /// the boolean result.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        public Thread Thread_GH40ENC;

        public UC_GH40_ENC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing empties the main window's popup canvas, hides the popup grid and resets the
        /// selected device type to Error.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The header text is overridden only for the GH40ENC headset type, so other types keep
            // the text from the XAML.
            if (DataCenter._MainWindow.HeadsetType == EnumHeadsetType.GH40ENC)
            {
                Headset_Label.Text = "IMMERSE GH40 ENC";
            }

            if (CheckObnenex())
            {
                Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                Button_Obnenex.Tag = "ObnenexForHeadset";
            }
            else
            {
                NoInstall();
            }
        }

        /// <summary>
        /// The download, extraction and install steps all build their paths by joining FilePath
        /// with ZipName or InstallerName, so FilePath must end with a backslash.
        /// </summary>
        string DownloadLink = @"https://download.vendor.example/uti_exe/gaming-gear/Obnenex_for_Headset.zip";
        string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Vendor\Vendor Center\Gaming Gear\GH41ENC\VendorGH40ENCInstaller\";
        string ZipName = "Obnenex_for_Headset.zip";
        string InstallerName = "ObnenexHSInstaller.msi";

        /// <summary>
        /// The branch depends on the button's current localized Content, not on its Tag, so this
        /// must compare against the string for the active language. The package is checked again on
        /// each click because it may have been installed or removed since the panel loaded.
        /// </summary>
        private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            if (((string)Button_Obnenex.Content) == TryFindResource("T_String_ObnenexForHeadset") as string)
            {
                if (CheckObnenex())
                {
                    // Launching through the protocol URI lets Windows resolve the installed
                    // package's app activation.
                    System.Diagnostics.Process.Start("obnenex-for-headset:");
                }
                else
                {
                    NoInstall();
                }
            }
            else
            {
                if (!CheckObnenex())
                {
                    Download_Click();
                }
                else
                {
                    Label_Hint.Text = TryFindResource("T_String_AlreadyInstalled") as string;
                    Label_Hint.Tag = "AlreadyInstalled";
                    Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                }
            }
        }

        /// <summary>
        /// An empty user id in FindPackagesForUser means the current user. The package is matched
        /// by its package family name, so any installed version counts as present.
        /// </summary>
        private bool CheckObnenex()
        {
            var pm = new PackageManager();
            var packages = pm.FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm");
            if (packages.Any())
            {
                return true;
            }
            return false;                
        }

        /// <summary>
        /// The button offers Install when a previously downloaded MSI is still on disk, which skips
        /// the download on the next click. Otherwise it offers the download.
        /// </summary>
        private void NoInstall()
        {
            Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
            Label_Hint.Tag = "InstallObnenex";
            
            if (File.Exists(FilePath + InstallerName))
            {
                Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                Button_Obnenex.Tag = "Install";
            }
            else
            {
                Button_Obnenex.Content = TryFindResource("T_String_DownloadHere") as string;
                Button_Obnenex.Tag = "DownloadHere";
            }
        }

        /// <summary>
        /// 連線狀態
        /// </summary>
        /// <returns></returns>
        internal static bool GetNetworkStatus()
        {
            uint n = 0;
            return InternetGetConnectedState(ref n, 0);
        }

        /// <summary>
        /// This is async void, so no caller can observe failures. The outer catch is the only place
        /// that handles them, and it re-enables the button.
        /// </summary>
        private async void Download_Click()
        {
            try
            {
                if (GetNetworkStatus())//if has internet
                {
                    // The button stays disabled for the whole download and install. Only the exit
                    // handlers or the catch below enable it again.
                    Button_Obnenex.IsEnabled = false;
                    if (!Directory.Exists(FilePath))
                        Directory.CreateDirectory(FilePath);
                    // If the installer already exists from an earlier run, download and extraction
                    // are skipped, and the MSI search below runs directly.
                    if (!File.Exists(FilePath + InstallerName))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                        Label_Hint.Tag = "Downloading";
                        WebClient client = new WebClient();
                        await client.DownloadFileTaskAsync(DownloadLink, FilePath + ZipName);
                        Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                        Label_Hint.Tag = "Extracting";
                        // Extraction runs on a pool thread so the UI stays responsive.
                        // ExtractToDirectory throws IOException when a target file already exists.
                        // The retry deletes the named installer and extracts once more; a second
                        // failure goes to the outer catch.
                        await Task.Run(() =>
                        {
                            try
                            {
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                            catch (IOException)
                            {
                                File.Delete(FilePath + InstallerName);
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                        });
                    }

                    // This takes the first MSI found anywhere under the folder, including
                    // subfolders. If there is none, indexing throws and the outer catch reports
                    // InstallFailed.
                    var _msi_file = Directory.GetFiles(FilePath, "*.msi", SearchOption.AllDirectories)[0];
                    Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                    Label_Hint.Tag = "Installing";
                    // /passive shows progress without prompts, and /norestart stops an automatic
                    // reboot. EnableRaisingEvents is required for Exited to fire.
                    System.Diagnostics.Process Inst = new System.Diagnostics.Process()
                    {
                        StartInfo = { FileName = "msiexec.exe", Arguments = " /i \"" + _msi_file + "\" /passive /norestart" },
                        EnableRaisingEvents = true
                    };
                    Inst.Exited += new EventHandler(Inst_Exited);
                    Inst.Start();
                }
                else
                {
                    // In the offline case the button was never disabled, so the user can retry at
                    // once.
                    Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    Label_Hint.Tag = "CheckInternet";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Internet not connect");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - " + ex.Message);
                Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                Label_Hint.Tag = "InstallFailed";
                Button_Obnenex.IsEnabled = true;
            }
        }

        /// <summary>
        /// Exited fires on a worker thread, so UI changes are marshalled with
        /// Dispatcher.InvokeAsync. The download folder is deleted only after the package is
        /// confirmed present; a failed delete is ignored.
        /// </summary>
        private void Inst_Exited(object sender, EventArgs e)
        {
            if (CheckObnenex())
            {
                try { Directory.Delete(FilePath, true); } catch { }
                Dispatcher.InvokeAsync(() =>
                {
                    Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                    Label_Hint.Tag = "InstallSuccessed";
                    Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                    Button_Obnenex.IsEnabled = true;
                });
            }
            else
            {
                // If the package is still absent, a second pass runs msiexec /fa, which forces all
                // files to be reinstalled, on FilePath + InstallerName. Fix_Exited handles its
                // result.
                System.Diagnostics.Process Inst = new System.Diagnostics.Process()
                {
                    StartInfo = { FileName = "msiexec.exe", Arguments = " /fa \"" + FilePath + InstallerName + "\" /passive /norestart" },
                    EnableRaisingEvents = true
                };
                Inst.Exited += new EventHandler(Fix_Exited);
                Inst.Start();
            }
        }

        /// <summary>
        /// This is the last step of the chain and starts no further attempt. It either reports
        /// success like Inst_Exited or reports failure and re-enables the button.
        /// </summary>
        private void Fix_Exited(object sender, EventArgs e)
        {
            if (CheckObnenex())
            {
                try { Directory.Delete(FilePath, true); } catch { }
                Dispatcher.InvokeAsync(() =>
                {
                    Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                    Label_Hint.Tag = "InstallSuccessed";
                    Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                    Button_Obnenex.IsEnabled = true;
                });
            }
            else
            {
                Dispatcher.InvokeAsync(() =>
                {
                    Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    // On failure the button switches to Install only if the MSI still exists.
                    // Otherwise it keeps its previous Content and Tag.
                    if (File.Exists(FilePath + InstallerName))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                        Button_Obnenex.Tag = "Install";
                    }
                    Button_Obnenex.IsEnabled = true;
                });
            }
        }

        /// <summary>
        /// Dispatcher.Invoke lets a language change be applied from any thread. Each Tag key maps
        /// back to its resource name, so text shown before the switch is reloaded in the new
        /// language. If a Tag is null, Equals throws and the catch skips the rest of the update.
        /// </summary>
        public void ResetLang()
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    if (Label_Hint.Tag.Equals("AlreadyInstalled")) Label_Hint.Text = TryFindResource("T_String_AlreadyInstalled") as string;
                    else if (Label_Hint.Tag.Equals("InstallObnenex")) Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
                    else if (Label_Hint.Tag.Equals("Downloading")) Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                    else if (Label_Hint.Tag.Equals("Extracting")) Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                    else if (Label_Hint.Tag.Equals("Installing")) Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                    else if (Label_Hint.Tag.Equals("CheckInternet")) Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    else if (Label_Hint.Tag.Equals("InstallSuccessed")) Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                    else if (Label_Hint.Tag.Equals("InstallFailed")) Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    // Button keys are checked separately from the hint keys, because both controls
                    // carry their own Tag.
                    if (Button_Obnenex.Tag.Equals("Install")) Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                    else if (Button_Obnenex.Tag.Equals("ObnenexForHeadset")) Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    else if (Button_Obnenex.Tag.Equals("DownloadHere")) Button_Obnenex.Content = TryFindResource("T_String_DownloadHere") as string;
                });
            }
            catch { }
        }
    }
}
