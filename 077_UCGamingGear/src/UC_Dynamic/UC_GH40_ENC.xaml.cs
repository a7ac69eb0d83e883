/*
 * A WPF user control for one headset checks whether the headset's companion Windows app package is
 * installed for the current user, and either launches it or downloads and installs it. The
 * constructor and the button handler both ask PackageManager about the package. When the package
 * is missing, NoInstall offers Download or Install, depending on whether the MSI is already cached
 * in a local folder. Download_Click fetches and unzips the archive, then runs msiexec.
 * Inst_Exited, and if needed the repair run's Fix_Exited, re-check the package and update the UI.
 * Label_Hint.Tag and Button_Obnenex.Tag hold state keys, so ResetLang can reload localized text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Windows.Management.Deployment;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace UC_Dynamic
{
    public partial class UC_GH40_ENC : UserControl
    {
        /// <summary>
        /// Win32 wininet query for whether the system reports an internet connection;
        /// GetNetworkStatus passes zeroed flags and ignores what comes back in them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        public Thread Thread_GH40ENC = null;
        private string DownloadLink = "https://download.vendor.example/uti_exe/gaming-gear/Obnenex_Installer_GH40_ENC.zip";
        /// <summary>
        /// The path ends with a backslash, so appending ZipName or InstallerName gives a full file
        /// path; the whole folder is deleted after a successful install.
        /// </summary>
        private string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Vendor\Vendor Center\Gaming Gear\GH41ENC\VendorGH40ENCInstaller\";
        private string ZipName = @"Obnenex_Installer_GH40_ENC.zip";
        /// <summary>
        /// The archive is expected to unpack to exactly this MSI name; NoInstall, Download_Click
        /// and Fix_Exited all test for this file.
        /// </summary>
        private string InstallerName = @"ObnenexHSInstaller ext1.0.4_UWP1.2.3.msi";
        public UC_GH40_ENC()
        {
            // The package check runs at construction, so the button starts either in launch mode
            // or in download/install mode.
            InitializeComponent();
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
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // The description grid is shown again only when its Tag reads "1"; the popup is then
            // cleared and hidden and DeviceType is reset to Error.
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only GH40ENC sets a label; any other headset type keeps the text from the markup.
            switch (DataCenter._MainWindow.HeadsetType)
            {
                case MainWindow.EnumHeadsetType.GH40ENC:
                    Headset_Label.Text = "IMMERSE GH40 ENC";
                    break;
            }
        }
        private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            // The mode comes from comparing the shown Content with the current localized launch
            // string, so Content must have been set from that same resource. Installation is
            // re-checked on each click because the package may have changed since the control was
            // built.
            if ((string)Button_Obnenex.Content == TryFindResource("T_String_ObnenexForHeadset") as string)
            {
                if (CheckObnenex())
                {
                    // Starting a URI scheme through Process.Start hands it to the handler the
                    // installed app registered.
                    Process.Start("obnenex-for-headset:");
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
                    // Both the "DownloadHere" and "Install" modes land here; Download_Click skips
                    // the download when the MSI is already cached.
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
        private bool CheckObnenex()
        {
            PackageManager pm = new PackageManager();
            // An empty user SID means the current user; the second argument is a package family
            // name, so any installed version counts.
            IEnumerable<Windows.ApplicationModel.Package> resultPackages = pm.FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm");
            if (resultPackages.Any())
                return true;
            else
                return false;
        }

        private void NoInstall()
        {
            Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
            Label_Hint.Tag = "InstallObnenex";
            // Only the cached MSI decides the button text: after a failed run that left the file
            // behind, the button offers Install rather than Download.
            if (!File.Exists(FilePath + InstallerName))
            {
                Button_Obnenex.Content = TryFindResource("T_String_DownloadHere") as string;
                Button_Obnenex.Tag = "DownloadHere";
            }
            else
            {
                Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                Button_Obnenex.Tag = "Install";
            }
        }

        internal static bool GetNetworkStatus()
        {
            uint connectionFlags = 0;
            // True means wininet reports some connection; it does not show that the download host
            // can be reached.
            bool connected = UC_GH40_ENC.InternetGetConnectedState(ref connectionFlags, 0);
            return connected;
        }
        /// <summary>
        /// Being async void, exceptions never reach the caller, so everything is caught here. The
        /// button stays disabled from the next line until an exit handler or the catch block
        /// enables it again.
        /// </summary>
        private async void Download_Click()
        {
            try
            {
                if (GetNetworkStatus())
                {
                    Button_Obnenex.IsEnabled = false;
                    if (!Directory.Exists(FilePath))
                        Directory.CreateDirectory(FilePath);
                    if (!File.Exists(FilePath + InstallerName))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                        Label_Hint.Tag = "Downloading";
                        WebClient wc = new WebClient();
                        // The continuation after await returns to the dispatcher thread, which is
                        // why the label can be set directly afterwards.
                        await wc.DownloadFileTaskAsync(new Uri(DownloadLink), FilePath + ZipName);
                        Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                        Label_Hint.Tag = "Extracting";
                        // Extraction runs on a pool thread. ExtractToDirectory throws IOException
                        // if a target file already exists, so the fallback deletes the two known
                        // files and extracts once more.
                        await Task.Run(() =>
                        {
                            try
                            {
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                            catch (System.IO.IOException)
                            {
                                File.Delete(FilePath + InstallerName);
                                File.Delete(FilePath + "ReadMe.txt");
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                        });
                    }
                    Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                    Label_Hint.Tag = "Installing";
                    Process Inst = new Process();
                    Inst.StartInfo.FileName = "msiexec.exe";
                    // /i installs, /passive shows only a progress bar, and /norestart suppresses a
                    // reboot. With EnableRaisingEvents set, Exited fires on a pool thread when
                    // msiexec ends.
                    Inst.StartInfo.Arguments = " /i \"" + FilePath + InstallerName + "\" /passive /norestart";
                    Inst.EnableRaisingEvents = true;
                    Inst.Exited += Inst_Exited;
                    Inst.Start();
                }
                else
                {
                    Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    Label_Hint.Tag = "CheckInternet";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Internet not connect");
                }
            }
            catch(Exception ee)
            {   
                // Failure puts the UI back into download/install mode and re-enables the button so
                // the user can retry.
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - " + ee.Message);
                NoInstall();
                Button_Obnenex.IsEnabled = true;
            }

        }

        private void Inst_Exited(object sender, EventArgs e)
        {
            // Success is judged by whether the package is present, not by msiexec's exit code;
            // this runs off the UI thread, hence Dispatcher.InvokeAsync.
            if (CheckObnenex())
            {
                // Deleting the folder removes the cached zip and MSI; a failure here is ignored
                // and does not affect the success message.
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
                Process Fix = new Process();
                Fix.StartInfo.FileName = "msiexec.exe";
                // /fa forces every file to be reinstalled as a single repair attempt when the
                // first install left no package.
                Fix.StartInfo.Arguments = " /fa \"" + FilePath + InstallerName + "\" /passive /norestart";
                Fix.EnableRaisingEvents = true;
                Fix.Exited += Fix_Exited;
                Fix.Start();
            }
        }

        private void Fix_Exited(object sender, EventArgs e)
        {
            // Last step of the chain: no further retry follows a failed repair.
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
                Dispatcher.InvokeAsync(() =>
                {
                    Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    // If the MSI is gone, the button keeps its earlier content and Tag, which was
                    // Install or DownloadHere when the chain started.
                    if (File.Exists(FilePath + InstallerName))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                        Button_Obnenex.Tag = "Install";
                    }
                    Button_Obnenex.IsEnabled = true;
                });
        }

        public void ResetLang()
        {
            try
            {
                // Dispatcher.Invoke lets this be called from any thread. Each Tag key maps to one
                // resource, for example "CheckInternet" to T_CheckInternet; an unmatched key
                // leaves the text as it is. A null Tag throws inside, and the catch swallows it.
                Dispatcher.Invoke(() =>
                {
                    if (Label_Hint.Tag.Equals("AlreadyInstalled"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_AlreadyInstalled") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallObnenex"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Downloading"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Extracting"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Installing"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                    }
                    else if (Label_Hint.Tag.Equals("CheckInternet"))
                    {
                        Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallSuccessed"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallFailed"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    }
                    // A button Tag other than these three keys leaves Content unchanged.
                    if (Button_Obnenex.Tag.Equals("Install"))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                    }
                    else if (Button_Obnenex.Tag.Equals("ObnenexForHeadset"))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    }
                    else if (Button_Obnenex.Tag.Equals("DownloadHere"))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_DownloadHere") as string;
                    }
                });
            }
            catch { }
        }
    }
}
