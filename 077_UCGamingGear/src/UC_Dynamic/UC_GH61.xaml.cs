/*
 * Lets the user open a headset audio app that is installed as a Windows package, or download,
 * unzip and install it through msiexec when the package is missing. The button's Content and Tag
 * and the hint label's Tag hold the control's state: each Tag keeps a short key so ResetLang can
 * reload the localized text, and Button_Obnenex_Click branches on the button's current Content.
 * Download_Click fetches the zip into a per-user local folder, extracts the installer and starts
 * msiexec. Inst_Exited then checks for the package and, if it is still missing, runs a repair
 * whose result Fix_Exited shows. The button stays disabled from the start of a download until a
 * download error or one of the exit handlers enables it again.
 */
using CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Windows.Management.Deployment;

namespace UC_Dynamic
{
  public partial class UC_GH61 : UserControl
  {
    public UC_GH61()
    {
      InitializeComponent();

      // The starting button state depends on whether the package is already registered for the
      // user, so the first click either launches the app or starts the download and install path.
      if (CheckObnenex())
      {
        this.Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
        this.Button_Obnenex.Tag = "ObnenexForHeadset";
      }
      else
        NoInstall();
    }

    /// <summary>
    /// Returns true when the machine reports any Internet connection; the flags describing the
    /// connection type are written through the ref parameter.
    /// </summary>
    [DllImport("wininet")]
    public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

    public Thread Thread_GH61 = null;
    private string DownloadLink = "https://download.vendor.example/uti_exe/gaming-gear/MSIGH61Installer.zip";
    /// <summary>
    /// The path ends with a backslash, so FilePath + InstallerName or FilePath + ZipName forms a
    /// full file path without a separator. Because it contains spaces, the msiexec arguments put it
    /// in quotes.
    /// </summary>
    private string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GH61\\MSIGH61Installer\\";
    private string ZipName = "MSIGH61Installer.zip";
    private string InstallerName = "MSIGH61Installer.pelravel";

    public void Button_Close_Click(object sender, RoutedEventArgs e)
    {
      // The description grid is shown again only when its Tag is "1"; then the popup content is
      // cleared and DeviceType is set to Error to mark that no device page is open.
      if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
      {
        DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
      }
      DataCenter._MainWindow.Canvas_Main.Children.Clear();
      DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
      DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Only GH61 sets the label text; for any other headset type the label keeps the text set in
      // XAML.
      switch (DataCenter._MainWindow.HeadsetType)
      {
        case MainWindow.EnumHeadsetType.GH61:
          Headset_Label.Text = "IMMERSE GH61";
          break;
      }


    }

    private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
    {
      // The branch depends on the displayed text, so it matches only while Content is the current
      // language's string for the launch label; ResetLang keeps the two in step after a language
      // change.
      if (((string)Button_Obnenex.Content) == this.TryFindResource("T_String_ObnenexForHeadset") as string)
      {
        if (CheckObnenex())
        {
          // Started as a URI through the shell, so the protocol handler registered by the
          // installed package opens the app.
          Process.Start("obnenex-for-headset:");
        }
        else
          NoInstall();
      }
      else
      {
        // The package is checked again before downloading, because it may have been installed by
        // other means since the button text was set.
        if (!CheckObnenex())
          Download_Click();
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
      PackageManager packageManager = new PackageManager();

      var package = packageManager.FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm");
      if (package.Any())
        return true;
      else return false;
    }

    private void NoInstall()
    {
      Label_Hint.Text = this.TryFindResource("T_String_InstallObnenex") as string;
      Label_Hint.Tag = "InstallObnenex";
      // The installer left over from an earlier download decides between offering a download and
      // offering a direct install.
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
      // The second argument to InternetGetConnectedState must be 0; the flags it fills in are not
      // used.
      uint lpdwFlags = 0;
      bool connstate = InternetGetConnectedState(ref lpdwFlags, 0);
      return connstate;
    }

    private async void Download_Click()
    {
      if (GetNetworkStatus())
      {
        // Disabled here so a second click cannot start another download or msiexec while this one
        // is running.
        Button_Obnenex.IsEnabled = false;
        if (!Directory.Exists(FilePath))
          Directory.CreateDirectory(FilePath);


        // When the installer is already on disk, downloading and extracting are skipped and
        // msiexec runs at once.
        if (!File.Exists(FilePath + InstallerName))
        {
          Label_Hint.Text = this.TryFindResource("T_String_Downloading") as string;
          Label_Hint.Tag = "Downloading"; WebClient web = new WebClient();
          try
          {
            await web.DownloadFileTaskAsync(DownloadLink, FilePath + ZipName);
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
            // ExtractToDirectory throws IOException when a file it would write already exists, so
            // the catch removes the two known extracted files and extracts again.
            ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
          }
          catch (IOException)
          {
            File.Delete(FilePath + InstallerName);
            File.Delete(FilePath + "ReadMe.txt");
            ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
          }
        }

        Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
        Label_Hint.Tag = "Installing";
        Process process = new Process();
        process.StartInfo.FileName = "msiexec.exe";
        // /i installs the package, /passive shows only a progress bar, and /norestart stops an
        // automatic reboot.
        process.StartInfo.Arguments = " /i \"" + FilePath + InstallerName + "\" /passive /norestart";
        process.EnableRaisingEvents = true;
        // The button is enabled again only in Inst_Exited or Fix_Exited once msiexec ends.
        process.Exited += new EventHandler(Inst_Exited);
        process.Start();

      }
      else
      {
        Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
        Label_Hint.Tag = "CheckInternet";
      }
    }



    private void Inst_Exited(object sender, EventArgs e)
    {

      // Process.Exited is raised on a worker thread, so UI updates are sent through the
      // Dispatcher. On success the whole download folder is removed, zip and installer included.
      if (CheckObnenex())
      {
        try { Directory.Delete(FilePath, true); } catch { }
        this.Dispatcher.InvokeAsync(() =>
        {
          Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
          Label_Hint.Tag = "InstallSuccessed";
          Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
          Button_Obnenex.Tag = "ObnenexForHeadset";
          Button_Obnenex.IsEnabled = true;
        });
      }
      else
      {
        Process process = new Process();
        process.StartInfo.FileName = "msiexec.exe";
        // /fa reinstalls all files of the product as a repair attempt after an install that did
        // not register the package.
        process.StartInfo.Arguments = " /fa \"" + FilePath + InstallerName + "\" /passive /norestart";
        process.EnableRaisingEvents = true;
        process.Exited += new EventHandler(Fix_Exited);
        process.Start();
      }
    }

    private void Fix_Exited(object sender, EventArgs e)
    {
      if (CheckObnenex())
      {
        try { Directory.Delete(FilePath, true); } catch { }
        this.Dispatcher.InvokeAsync(() =>
        {
          Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
          Label_Hint.Tag = "InstallSuccessed";
          Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
          Button_Obnenex.Tag = "ObnenexForHeadset";
          Button_Obnenex.IsEnabled = true;

        });
      }
      else
      {
      
        this.Dispatcher.InvokeAsync(() =>
        {
          Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
          Label_Hint.Tag = "InstallFailed";
          if (File.Exists(FilePath + InstallerName))
          {
            Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
            Button_Obnenex.Tag = "Install";
          }
          Button_Obnenex.IsEnabled = true;
        });
      }
    }

    /// <summary>
    /// Reloads the label and button text from the current resources after a language change, using
    /// the keys stored in each Tag. A Tag that matches no branch leaves its text as it is, and any
    /// exception is swallowed.
    /// </summary>
    public void ResetLang()
    {
      try
      {
        // Invoke runs the update on the UI thread and waits for it, so callers on other threads
        // get the new text before this method returns.
        this.Dispatcher.Invoke(() =>
        {
          if (Label_Hint.Tag.Equals("AlreadyInstalled"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_AlreadyInstalled") as string;
          }
          else if (Label_Hint.Tag.Equals("InstallObnenex"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_InstallObnenex") as string;
          }
          else if (Label_Hint.Tag.Equals("Downloading"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_Downloading") as string;
          }
          else if (Label_Hint.Tag.Equals("Extracting"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_Extracting") as string;
          }
          else if (Label_Hint.Tag.Equals("Installing"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
          }
          else if (Label_Hint.Tag.Equals("CheckInternet"))
          {
            Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
          }
          else if (Label_Hint.Tag.Equals("InstallSuccessed"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
          }
          else if (Label_Hint.Tag.Equals("InstallFailed"))
          {
            Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
          }

          if (Button_Obnenex.Tag.Equals("Install"))
          {
            Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
          }
          else if (Button_Obnenex.Tag.Equals("ObnenexForHeadset"))
          {
            Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
          }
          else if (Button_Obnenex.Tag.Equals("DownloadHere"))
          {
            Button_Obnenex.Content = this.TryFindResource("T_String_DownloadHere") as string;
          }
        });
      }
      catch
      {

      }
    }
  }
}
