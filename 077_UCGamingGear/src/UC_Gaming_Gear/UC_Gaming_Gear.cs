/*
 * Provides the popup panel for a headset. It checks whether the headset's companion app package is
 * registered for the current user, and then either launches the app or fetches and installs it.
 * The Loaded handler and NoInstall set the hint label and the button to the right state, and the
 * button's click sends a missing install to Download_Click. Download_Click downloads and unpacks a
 * zip, then runs msiexec. Inst_Exited re-checks the package, and if it is still missing it runs a
 * repair, after which Fix_Exited reports the result. Each visible string is paired with a Tag key
 * so that ResetLang can reload the text after a language change.
 */
using CommonAPI;
using SharpDX.XInput;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using File = System.IO.File;
using UC_Gaming_Gear;
using System.Diagnostics.PerformanceData;
using System.Windows.Controls.Primitives;
using GongSolutions.Wpf.DragDrop;
using System.Windows.Documents;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite : UserControl
    {
        /// <summary>
        /// These fields are static, so every instance of the class reads and writes the same values
        /// and the same device list.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        public static List<string> _ListDevice = new List<string>();
        public class ComboData
        {
            public string Value { get; set; }
        }


    }

    /// <summary>
    /// UC_Maestro300 的互動邏輯
    /// </summary>
    public partial class UC_Maestro300 : UserControl
    {
        public Thread Thread_Thread_Maestro300;

        public UC_Maestro300()
        {
            InitializeComponent();
        }

        //判斷網路連線狀態
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        //下載位置
        string DownloadLink = "https://download.fabrikam.example/uti_exe/gaming-gear/Obnenex_for_Headset.zip";
        //檔案路徑
        string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Fabrikam\Fabrikam Center\Gaming Gear\Maestro300\";
        //檔案名稱
        string ZipName = "Obnenex_for_Headset.zip";
        /// <summary>
        /// NoInstall and the repair step look for this exact file name under FilePath.
        /// Download_Click, by contrast, installs the first .msi it finds anywhere below FilePath.
        /// </summary>
        string InstallerName = "ObnenexHSInstaller 1.2.17.msi";

        // 關閉介面視窗
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing removes every child of the main window's canvas, not only this control. It
            // then hides the popup grid and sets the main window's device type to its Error value.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        // Obnenex按鈕
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The headset label is only overwritten for this one headset type; any other type
            // keeps the text set in XAML.
            if (DataCenter._MainWindow.HeadsetType == MainWindow.EnumHeadsetType.MAESTRO300)
            {
                Headset_Label.Text = "MAESTRO 300";
            }
            //Maestro 300
            if (CheckObnenex())
            {
                // Content holds the localized text and Tag holds a language-neutral key, which
                // ResetLang uses to reload the text.
                Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                Button_Obnenex.Tag = "ObnenexForHeadset";
            }
            else
            {
                // NoInstall chooses between a download button and an install button, depending on
                // whether the installer file is already on disk.
                NoInstall();
            }     
        }
        private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            // The branch compares the displayed text against the current localized string.
            // ResetLang has to keep Content up to date after a language switch, or a launch button
            // would fall through to the install path.
            if ((string)Button_Obnenex.Content == TryFindResource("T_String_ObnenexForHeadset") as string)
            {
                if (CheckObnenex())
                {
                    // Starts the app through its registered URI scheme, which the shell resolves
                    // to the installed package.
                    Process.Start("obnenex-for-headset:");
                }
                else
                {
                    // Covers the package being removed after the panel loaded: the button goes
                    // back to offering a download or an install.
                    NoInstall();
                }
            }
            else
            {
                // This branch handles both the download and the install button states.
                // Download_Click skips the download itself when the installer file already exists.
                if (!CheckObnenex())
                {
                    Download_Click();
                }
                else
                {
                    // The package turned up since the panel was shown, so the button switches
                    // straight to launch mode without installing.
                    Label_Hint.Text = TryFindResource("T_String_AlreadyInstalled") as string;
                    Label_Hint.Tag = "AlreadyInstalled";
                    Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                }
            }
        }

        private bool CheckObnenex()
        {
            // Asks the WinRT package manager for packages with this family name. Any match counts
            // as installed, whatever its version.
            if (new Windows.Management.Deployment.PackageManager().FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm").Any())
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
            // Example: if a previous run extracted the installer but the install failed, the file
            // exists and the button shows Install instead of the download text.
            Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
            Label_Hint.Tag = "InstallObnenex";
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
        internal static Boolean GetNetworkStatus()
        {
            // The connection flags written into _status are ignored; only the boolean result is
            // used.
            uint _status = 0;
            return InternetGetConnectedState(ref _status, 0);
        }
        /// <summary>
        /// This is async void, so the click handler returns at the first await. Any failure has to
        /// be caught here, because nothing reaches the caller.
        /// </summary>
        private async void Download_Click()
        {
            try
            {
                if (GetNetworkStatus())
                {
                    // The button stays disabled until the outer catch, Inst_Exited or Fix_Exited
                    // turns it back on.
                    Button_Obnenex.IsEnabled = false;
                    if (!Directory.Exists(FilePath))
                    {
                        Directory.CreateDirectory(FilePath);
                    }
                    // If the installer is already on disk, the download and extraction are skipped
                    // and it is installed directly.
                    if (!File.Exists(FilePath + InstallerName))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                        Label_Hint.Tag = "Downloading";
                        WebClient web = new WebClient();
                        await web.DownloadFileTaskAsync(DownloadLink, FilePath + ZipName);
                        Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                        Label_Hint.Tag = "Extracting";
                        // Extraction runs on the thread pool so the UI stays responsive. The await
                        // resumes on the UI thread, so the label updates that follow are allowed.
                        await Task.Run(() =>
                        {
                            try
                            {
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                            catch (IOException)
                            {
                                // ExtractToDirectory throws IOException when a target file already
                                // exists. Only the named installer is deleted before the retry, so
                                // any other leftover file makes the retry throw into the outer
                                // catch.
                                File.Delete(FilePath + InstallerName);
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                        });
                    }
                    // Throws IndexOutOfRangeException when no .msi exists below FilePath. The
                    // outer catch then logs it, calls NoInstall and re-enables the button.
                    string _File_MSI = Directory.GetFiles(FilePath, "*.msi", SearchOption.AllDirectories)[0];
                    Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                    Label_Hint.Tag = "Installing";
                    // /passive shows only a progress bar with no prompts, and /norestart
                    // suppresses any reboot. The path is quoted because the file name contains
                    // spaces.
                    Process proc_Inst = new Process()
                    {
                        StartInfo = { FileName = "msiexec.exe", Arguments = " /i \"" + _File_MSI + "\" /passive /norestart" },
                        EnableRaisingEvents = true
                    };
                    // EnableRaisingEvents must be true for Exited to fire, and the handler is
                    // attached before Start so the exit cannot be missed.
                    proc_Inst.Exited += Inst_Exited;
                    proc_Inst.Start();
                }
                else
                {
                    Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    Label_Hint.Tag = "CheckInternet";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed" + " - " + "Internet not connect");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed" + " - " + ex.Message);
                // Restores the download or install button state that matches what is on disk
                // before the button is re-enabled.
                NoInstall();
                Button_Obnenex.IsEnabled = true;
            }
        }

        private void Inst_Exited(object sender, EventArgs e)
        {
            // Success is judged by re-querying the package, not by msiexec's exit code. Exited
            // fires off the UI thread, so UI updates go through the Dispatcher.
            if (CheckObnenex())
            {
                // Removes the whole download folder, zip included. Failures such as locked files
                // are ignored, and any leftover installer makes NoInstall show Install next time.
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
                // /fa forces every file to be reinstalled. This uses the fixed installer name, not
                // the .msi path found by the search in Download_Click.
                Process proc_Fix = new Process()
                {
                    StartInfo = { FileName = "msiexec.exe", Arguments = " /fa \"" + FilePath + InstallerName + "\" /passive /norestart" },
                    EnableRaisingEvents = true
                };
                proc_Fix.Exited += Fix_Exited;
                proc_Fix.Start();
            }
        }

        private void Fix_Exited(object sender, EventArgs e)
        {
            // This second check is final; no further repair is attempted after it.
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
                    // Without the installer file, the button keeps whatever text it showed before
                    // the install began.
                    if (File.Exists(FilePath + InstallerName))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                        Button_Obnenex.Tag = "Install";
                    }
                    Button_Obnenex.IsEnabled = true;
                });
            }
        }

        // 重設語系
        public void ResetLang()
        {
            try
            {
                // Invoke is synchronous, so ResetLang can be called from any thread and returns
                // only after the texts have been reloaded.
                Dispatcher.Invoke(new Action(() =>
                {
                    // Each Tag key maps to the resource of the same name with a T_String_ prefix,
                    // except CheckInternet, which maps to T_CheckInternet.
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
                    // The button's Tag is checked separately from the label's, since the two
                    // change independently during the install flow.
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
                }));
            } catch
            { 
                // 強制退出時可能會有錯
            }
        }
    }

}
