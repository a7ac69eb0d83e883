/*
 * Shows system details fetched from a background component and lets the user export them. On load
 * it sends "GetInfo" through C_Client, turns the JSON reply into a DataSet and fills the text
 * fields. It then picks an I/O port picture, prepares the transfer panel and applies colors and
 * language. The export button builds a timestamped .txt path on the public desktop and starts a
 * BackgroundWorker. The worker asks the service to write the report, polls the registry for the
 * export state, gathers UWP and display details and sends them back to be appended. ds and
 * ByteBuffer are reassigned by the load, click and worker code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using Microsoft.Win32;
using DataSet = API_NB_System_Info.DataSet;
using Localization = NB_Support.Localization;

namespace UC_System_Info
{
	/// <summary>
	/// Interaction logic for UC_System_Info.xaml
	/// </summary>
	public partial class _UC_System_Info : UserControl
	{
		//Buffer for connect API
		private byte[] ByteBuffer = null;
		/// <summary>
		/// Starts as an empty DataSet so later code has an object even when GetInfo fails; replaced
		/// by the deserialized reply on load and read again for the export file name.
		/// </summary>
		private DataSet ds = new DataSet();
        internal Thread Thread_Set = null;
        /// <summary>
        /// Public flag that is true between the Loaded and Unloaded events.
        /// </summary>
        public bool isLoaded = false;
        /// <summary>
        /// Baseboard product name read once in the constructor; SetImage checks by substring
        /// whether it contains parts of picture file names.
        /// </summary>
        private string modelName = "";
        /// <summary>
        /// Known-folder ID passed by reference to SHGetKnownFolderPath in GetPublicDesktopPath.
        /// </summary>
        private static Guid FOLDERID_PublicDesktop = new Guid("C4AA340D-F20F-4863-AFEF-F87EF2E6BA25");

        /// <summary>
        /// Returns an HRESULT, 0 on success, and writes a COM-allocated Unicode string to pszPath
        /// that the caller must free with FreeCoTaskMem.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shell32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        static extern int SHGetKnownFolderPath(ref Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr pszPath);

        /// <summary>
        /// Set on load when the marketing name contains "Max"; it makes SetImage use the longer
        /// file-name pattern.
        /// </summary>
        bool isMax = false;
        string CurrentImageName = "";

        
        /// <summary>
        /// modelName is read here, before Loaded fires, so it is ready when UserControl_Loaded
        /// calls SetImage.
        /// </summary>
        public _UC_System_Info()
        {
            this.InitializeComponent();
            modelName = GetModelName();
        }
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
            //change color
            Cfunction.ChangeUI_Color_New(this);
            isLoaded = true;

            // Any failure in the call or the JSON parse is swallowed; the fields then keep their
            // XAML text and ds keeps its earlier value.
            try
            {
                //Get system info
                ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("GetInfo"));
                if (ByteBuffer.Length != 0)
                {
                    ds = EX_JSON.JSONDeSerializer<DataSet>(Encoding.UTF8.GetString(ByteBuffer));
                    txt_OS.Text = ds.OsVersionCaptionAndArchitecture;
                    // Chained assignment puts the marketing name in both the header label and the
                    // model text box.
                    Str_Product_Name.Content = txt_Model_Name.Text = ds.MarketingName;
                    txt_BIOS_Version.Text = ds.BiosVersion;
                    txt_EC_Version.Text = ds.EcVersion;
                    txt_Release_BIOS_Date.Text = ds.BiosReleaseDate;
                    txt_ProductKey.Text = ds.ProductSerialNumber;
                    txt_WinKey.Text = ds.OsSerialNumber;
                    txt_HDI_Version.Text = ds.HdiVersion;
                    txt_NBSDK_Version.Text = ds.NB_SDK;
                    txt_CommonSDK_Version.Text = ds.Common_SDK;
                }
            }
            catch (Exception){ }
            // Runs outside the try on whatever DataSet ds holds; isMax must be set before SetImage
            // reads it on the next line.
            if (ds.MarketingName.Contains("Max"))
            {
                isMax = true;
            }
            SetImage();
            // The transfer panel is recolored and localized while still hidden, so
            // btn_Content_Transfer only has to make it visible.
            ux_ContentTran.Visibility = Visibility.Hidden;
            ux_ContentTran.ChangeUI();
            ux_ContentTran.ChangeLang();
            //Change language.
            if (0 < DataCenter.PlatformInfo.DisplayLCID)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }
            txt_title.Text = DataCenter.DisplayName[0];
            // Lets the control react when the transfer panel is closed; see
            // Ux_ContentTran_IsVisibleChanged.
            ux_ContentTran.IsVisibleChanged += Ux_ContentTran_IsVisibleChanged;
            string reg_path_AlroVio = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL NBFoundation Service";
            string reg_value_OutputMinidump = ("OutputMinidump");

            // The first read, with a null default, tells whether the value exists, so the checkbox
            // keeps its XAML state when it is absent. Convert.ToBoolean then turns a DWORD of 1
            // into true and 0 into false.
            if (Registry.GetValue(reg_path_AlroVio, reg_value_OutputMinidump, null) != null)
            {
                chk_minidump.IsChecked = Convert.ToBoolean((Registry.GetValue(reg_path_AlroVio, reg_value_OutputMinidump, false)));
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isLoaded = false;
        }
        /// <summary>
        /// Fires on both show and hide. Resetting bool_transuccess here means the success panel
        /// opens once per successful transfer and not on later visibility changes.
        /// </summary>
        private void Ux_ContentTran_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ux_ContentTran.bool_transuccess)
            {
                ux_ContentTran.bool_transuccess = false;
                ux_TranSuccess.ChangeUI();
                ux_TranSuccess.ChangeLang();
                ux_TranSuccess.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shared handler that dispatches on the button's Name, so a button renamed in XAML no
        /// longer reaches its case.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                switch (((Button)sender).Name)
                {
                    case "btn_Export_info":
                        // Throws when the known-folder lookup fails; this handler does not catch
                        // it.
                        string desktopOnsetPath = GetPublicDesktopPath();
                        // A marketing name of "A B" gives "A_B(" followed by the 14-digit
                        // yyyyMMddHHmmss stamp and ").txt"; two clicks within the same second
                        // produce the same name.
                        string fileName = ds.MarketingName.Replace(" ", "_") + "(" + DateTime.Now.ToString("yyyyMMddHHmmss") + ")" + ".txt";
                        string FilePath = Path.Combine(desktopOnsetPath, fileName);
                        
                        // The report file is written by the service on the other side of C_Client,
                        // not here. An existing file is reported to the user and left untouched.
                        if (!File.Exists(FilePath))
                        {
                            // Puts the main UI into its busy state; Bw_Export_RunWorkerCompleted
                            // sends the matching hide command.
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                            
                            BackgroundWorker bw_Export = new BackgroundWorker();
                            bw_Export.DoWork += Bw_Export_DoWork;
                            bw_Export.RunWorkerCompleted += Bw_Export_RunWorkerCompleted;
                            // The argument is both the command sent to the service and the carrier
                            // of the path; Bw_Export_DoWork splits it on '@' to get FilePath back.
                            bw_Export.RunWorkerAsync("ExportInfo@" + FilePath);
                        }
                        else
                        {
                            MessageBox.Show(FilePath + ".txt file.Exists. Cannot overwrite existing files. ", "File.Exists", MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                        break;
                    case "btn_Content_Transfer":
                        // Shows the transfer panel and sends a fixed 8-byte message to the main
                        // UI. UC_Transfer_Success sends the same bytes with a last byte of 2 when
                        // it is dismissed.
                        ux_ContentTran.Visibility = Visibility.Visible;
                        byte[] sendByteBuffer = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 1 };
                        DataCenter.Transfer_ToUI("MainUI", sendByteBuffer);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// BackgroundWorker raises this on the UI thread even when DoWork threw, so the busy state
        /// is cleared in either case.
        /// </summary>
        private void Bw_Export_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
        }
        /// <summary>
        /// Runs on the worker thread. It first gets the base report written, then builds an
        /// appendix text, and sends that appendix only if the file now exists.
        /// </summary>
        private void Bw_Export_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.ToString() != "")
            {
                // Index 1 is the text after the first '@', which here is the full file path.
                string filePath = e.Argument.ToString().Split('@')[1];
                // e.Result records only whether the service sent back a non-empty reply.
                ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(e.Argument.ToString()));
                e.Result = ByteBuffer.Length != 0;
                int _count;
                // Polls every 3 seconds, up to 100 times (about 300 seconds), for the export state
                // value to read "2". If it never does, the code carries on and relies on the
                // File.Exists check further down.
                for (_count = 0; _count < 100; _count++)
                {
                    Thread.Sleep(3000);
                    if (Convert.ToString(Registry.GetValue(Cfunction.reg_path_FoundationService, Cfunction.reg_value_ExportInfoState, null)) == "2")
                        break;
                }
                // Collects the appendix: a UWP table, then a panel line of monitors, resolution,
                // refresh rate and DPI, then a true-color line.
                StringBuilder uwpdrivers = new StringBuilder();

                //UWP string
                try
                {
                    List<Driver> list_uwp = Cfunction.GetInstalledUWPList();
                    if (list_uwp.Count > 0)
                    {
                        // Fallback date used for any UWP entry whose InstallDate is empty.
                        string to_str_data_str = Cfunction.UWPInstallDate.ToString("yyyy/MM/dd");
                        uwpdrivers.Append(Environment.NewLine + "---------------------" + Environment.NewLine +
                            "UWP" + Environment.NewLine +"---------------------" + Environment.NewLine);
                        int temp_int = 0;
                        foreach (Driver element in list_uwp)
                        {
                            if (element.DisplayName.Length > temp_int)
                            {
                                temp_int = element.DisplayName.Length;
                            }
                        }
                        // The name column is the longest display name plus 40, so a longest name
                        // of 30 characters pads every name to 70; the version column is fixed at
                        // 25.
                        temp_int = temp_int + 40;

                        foreach (Driver element in list_uwp)
                        {
                            // Per-entry try, so one bad entry is dropped without losing the rest
                            // of the table.
                            try
                            {
                                uwpdrivers.Append(Cfunction.CHT_WordPadLeftRight(element.DisplayName, false, temp_int, ' '));
                                uwpdrivers.Append(" , "); uwpdrivers.Append(Cfunction.CHT_WordPadLeftRight(element.DisplayVersion, false, 25, ' '));
                                uwpdrivers.Append(" , ");
                                if (element.InstallDate == "")
                                {
                                    uwpdrivers.Append(to_str_data_str + Environment.NewLine);
                                }
                                else
                                {
                                    uwpdrivers.Append(element.InstallDate + Environment.NewLine);
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch { }

                // This header is appended even when the UWP section failed or was empty.
                uwpdrivers.Append(Environment.NewLine + "---------------------" + Environment.NewLine + "Panel Info" + Environment.NewLine + "---------------------" + Environment.NewLine);

                //panel info
                ManagementObjectSearcher searcher = null;
                try
                {  
                    string panelstring = "";                  
                    // WMI query for Plug and Play entities whose class is monitor.
                    searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE pnpclass ='monitor'");
                    foreach (ManagementObject manageObject in searcher.Get())
                    {
                        // Each monitor adds "Caption(X) / ", where X is the second
                        // backslash-separated part of DeviceID. A DeviceID of DISPLAY\ABC1234\1
                        // gives "(ABC1234)".
                        panelstring = panelstring + Convert.ToString(manageObject["Caption"]) + "(" + (Convert.ToString(manageObject["DeviceID"]).Split('\\')[1]) + ") / ";                       
                    }
                    searcher.Dispose();
                    // Cuts the trailing " / ". With no monitors the string is empty, Remove
                    // throws, and the catch drops the whole monitor segment.
                    panelstring=panelstring.Remove(panelstring.Length-3,3);
                    uwpdrivers.Append(panelstring + ", ");
                }
                catch { }

                try
                {
                    
                    string resolutionstring = PrimaryScreen.DESKTOP.Width.ToString() +" X "+ PrimaryScreen.DESKTOP.Height.ToString();
                    uwpdrivers.Append(resolutionstring + ", ");
                }
                catch { }

                try
                {
                    string RefreshRatestring = "";                    
                    // Each controller with a non-empty CurrentRefreshRate overwrites the string,
                    // so only the last one found is reported.
                    searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_VideoController");
                    foreach (ManagementObject manageObject in searcher.Get())
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(manageObject["CurrentRefreshRate"])))
                        {
                            RefreshRatestring = (Convert.ToString(manageObject["CurrentRefreshRate"]) + "Hz");
                        }
                    }
                    uwpdrivers.Append(RefreshRatestring + ", ");
                }
                catch { }

                try
                {                  
                    string dporcentagestring ="";
                    using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        // DpiX as a percentage of the 96 DPI baseline: 144 DPI gives "DPI 150%".
                        dporcentagestring = "DPI " + ((graphics.DpiX) * 100 / 96).ToString() + "%";
                    }
                    uwpdrivers.Append(dporcentagestring);
                }
                catch { }

                uwpdrivers.Append(Environment.NewLine);


                try
                {
                    uwpdrivers.Append("True Color mode: " + Cfunction.GetTrueColor() + Environment.NewLine);
                }
                catch { }


                // The appendix is sent only if the service produced the file. The whole
                // StringBuilder becomes the text after the second '@'.
                if (File.Exists(filePath))
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("ExportUWPInfo@" + filePath + "@" + uwpdrivers));
                    ShowFileInExplorer(filePath);
                }
            }
			
        }
        /// <summary>
        /// The /select, switch opens Explorer with the file highlighted; quoting keeps paths with
        /// spaces intact.
        /// </summary>
        private static void ShowFileInExplorer(string filePath)
        {
            Process.Start("explorer.exe", $"/select,\"{filePath}\"");
        }

        /// <summary>
        /// Maps the UI culture name to a resource dictionary name. "de-DE" gives Resource_de.
        /// "zh-HK" or "zh-Hant-TW" give Resource_zh-TW, and other "zh-*" names give Resource_zh-CN.
        /// Bare "zh" and any unlisted language keep Resource_en-US.
        /// </summary>
        private string GetCurrentUILanguageResourceName()
        {
            int LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            int SystemDefaultLCID = Define_Dll.GetSystemDefaultLangID();
            string[] parts = System.Globalization.CultureInfo.CurrentUICulture.Name.Split('-');
            string LanguageResourceName = "Resource_en-US";
            if (parts == null || parts.Length < 1)
            {
                return LanguageResourceName;
            }
            switch (parts[0])
            {
                case "de":
                case "es":
                case "fr":
                case "it":
                case "ja":
                case "ko":
                case "nl":
                case "pl":
                case "pt":
                case "tr":
                case "ru":
                    LanguageResourceName = "Resource_" + parts[0];
                    break;
                case "zh":
                    if (parts.Length > 1)
                    {
                        if (parts[1] != "TW" && parts[1] != "Hant" && parts[1] != "HK" && parts[1] != "MO" && parts[1] != "CHT")
                        {
                            LanguageResourceName = "Resource_zh-CN";
                        }
                        else
                        {
                            LanguageResourceName = "Resource_zh-TW";
                        }
                    }
                    break;
            }
            return LanguageResourceName;
        }

        /// <summary>
        /// Swaps "Resource_en-US" in the first merged dictionary whose URI contains it. If that
        /// throws, it tries to restore the earlier source; other errors are only written to the
        /// console.
        /// </summary>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            string pattern = "Resource_en-US";
            try
            {
                foreach (ResourceDictionary dictionary in this.Resources.MergedDictionaries)
                {
                    if (dictionary.Source.AbsoluteUri.Contains(pattern))
                    {
                        string fallbacktring = dictionary.Source.AbsoluteUri;
                        try
                        {
                            //Change to the new language resource file.
                            dictionary.Source = new System.Uri(dictionary.Source.AbsoluteUri.Replace(pattern, LanguageResourceName));
                            break;
                        }
                        catch (Exception)
                        {
                            //Fallback to default en-US language resource file.
                            dictionary.Source = new System.Uri(fallbacktring, UriKind.Relative);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        private void Grid_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        private static string GetDesktopPath()
        {
            return "C:\\Users\\Public\\Desktop\\";
        }

        /// <summary>
        /// Copies the returned string before freeing the COM buffer, so PtrToStringUni must come
        /// before FreeCoTaskMem. A failing HRESULT becomes the matching exception.
        /// </summary>
        private static string GetPublicDesktopPath()
        {
            IntPtr pszPath;
            int hr = SHGetKnownFolderPath(ref FOLDERID_PublicDesktop, 0, IntPtr.Zero, out pszPath);
            if (hr != 0)
            {
                throw System.Runtime.InteropServices.Marshal.GetExceptionForHR(hr);
            }
            string result = System.Runtime.InteropServices.Marshal.PtrToStringUni(pszPath);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pszPath);
            return result;
        }


        /// <summary>
        /// Picks the I/O port picture from a fixed system folder. File names are split on '_' with
        /// parts[1] being "L" or "D", and a model part that must occur in modelName. The first
        /// match in GetFiles order wins. With no match, the first .png in the Light or Dark
        /// subfolder is used. Returns false and collapses IOPort_Grid when nothing is found.
        /// </summary>
        public bool SetImage()
        {
            WriteLog("SetImage");
            try
            {
                string color = "";
                string IOPort_ImagesPath_Folder_Color = "";

                // Platform values not listed leave color empty, and the non-Light branches below
                // then treat them as Dark.
                switch (Convert.ToInt32(DataCenter.PlatformInfo.UI_Platform))
                {
                    case 1:                    
                    case 3:
                    case 4:
                    case 6:
                    case 8:
                    case 11:
                    case 12:
                    case 14:
                    case 16:
                    case 17:
                    case 18:
                    case 19:    
                    case 20:
                    case 21:
                        {
                            color = "Dark";                      
                            break;
                        }
                    case 2:
                    case 5:
                    case 7:
                    case 9:
                    case 10:
                    case 13:
                    case 15:
                    case 22:
                        {
                            color = "Light";
                            break;
                        }                     
                }
                string IOPort_ImagesPath = @"C:\Windows\System32\oobe\IO_Port";

                if (Directory.Exists(IOPort_ImagesPath))
                {
                    //Get Fodler
                    if (!Directory.Exists(IOPort_ImagesPath))
                    {
                        IOPort_Grid.Visibility = Visibility.Collapsed;
                        WriteLog("Get folderPath Error : " + IOPort_ImagesPath);
                        return false;
                    }

                    string[] fileEntries = Directory.GetFiles(IOPort_ImagesPath, "*.png");
                    CurrentImageName = "";
                    foreach (var filePath in fileEntries)
                    {
                        string fileName = Path.GetFileName(filePath);
                        string[] parts = Path.GetFileNameWithoutExtension(filePath).Split('_');
                        // Max models need more than three parts and match on parts[3];
                        // "P_D_x_ABC.png" splits into P, D, x, ABC and matches a dark theme when
                        // modelName contains "ABC".
                        if (isMax)
                        {
                            WriteLog("isMax  ");
                            if (parts.Length > 3)
                            {
                                if (color == "Light")
                                {
                                    if (parts[1] == "L" && modelName.Contains(parts[3]))
                                    {
                                        CurrentImageName = fileName;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (parts[1] == "D" && modelName.Contains(parts[3]))
                                    {
                                        CurrentImageName = fileName;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            WriteLog("Not Max  ");
                            // Other models need exactly three parts and match on parts[2];
                            // "P_L_ABC.png" matches a light theme when modelName contains "ABC".
                            if (parts.Length == 3)
                            {
                                WriteLog("parts.Length == 3  ");
                                if (color == "Light")
                                {
                                    if (parts[1] == "L" && modelName.Contains(parts[2]))
                                    {
                                        CurrentImageName = fileName;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (parts[1] == "D" && modelName.Contains(parts[2]))
                                    {
                                        CurrentImageName = fileName;
                                        break;
                                    }
                                }

                            }
                            else
                            {
                                WriteLog("parts.Length != 3  ");
                            }
                            
                        }
                        
                    }

                    // No named match: use the first .png in the theme subfolder instead.
                    if (CurrentImageName == "")
                    {
                        WriteLog("CurrentImageName == null ");
                        if (color == "Light")
                        {
                            IOPort_ImagesPath = IOPort_ImagesPath + @"\Light";
                        }
                        else
                        {
                            IOPort_ImagesPath = IOPort_ImagesPath + @"\Dark";
                        }

                        if (Directory.Exists(IOPort_ImagesPath))
                        {
                            // GetFiles returns full paths, so here CurrentImageName holds a full
                            // path, and the Uri is built from it directly.
                            string fileName = Directory.GetFiles(IOPort_ImagesPath, "*.png").FirstOrDefault();
                            CurrentImageName = fileName;

                            if (string.IsNullOrEmpty(CurrentImageName))
                            {
                                IOPort_Grid.Visibility = Visibility.Collapsed;
                                WriteLog("CurrentImageName = Null ");
                                return false;
                            }

                            if (!string.IsNullOrEmpty(CurrentImageName))
                            {
                                try
                                {

                                    BitmapImage b_image = new BitmapImage();
                                    b_image.BeginInit();
                                    b_image.UriSource = new Uri(fileName);
                                    b_image.EndInit();
                                    this.IOPort_Image.Source = b_image;

                                    WriteLog("SetImgae : " + IOPort_ImagesPath + @"\" + CurrentImageName);
                                }
                                catch (Exception)
                                {
                                    WriteLog("GetImgae Error");
                                    return false;
                                }

                            }
                            return true;
                        }
                        else
                        {
                            IOPort_Grid.Visibility = Visibility.Collapsed;
                            WriteLog("CurrentImageName = Null ");
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(CurrentImageName))
                    {
                        try
                        {

                            BitmapImage b_image = new BitmapImage();
                            b_image.BeginInit();
                            // In the primary case CurrentImageName is a bare file name, so the
                            // folder is joined back on.
                            b_image.UriSource = new Uri(IOPort_ImagesPath + @"\" + CurrentImageName);
                            b_image.EndInit();
                            this.IOPort_Image.Source = b_image;

                            WriteLog("SetImgae : " + IOPort_ImagesPath + @"\" + CurrentImageName);
                        }
                        catch (Exception)
                        {
                            WriteLog("GetImgae Error");
                            return false;
                        }

                    }
                    return true;
                }
                else
                {
                    IOPort_Grid.Visibility = Visibility.Collapsed;
                    WriteLog("CurrentImageName = Null ");
                    return false;

                }
            }
            catch (Exception)
            {
                WriteLog("GetImgae Error");
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when the BIOS key or BaseBoardProduct value is
        /// missing.
        /// </summary>
        private string GetModelName()
        {
            // SubKey
            string subKey = "HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\BIOS";

            // Value
            string valueName = "BaseBoardProduct";

            return Microsoft.Win32.Registry.GetValue(subKey, valueName, null)?.ToString() ?? string.Empty;
        }

        private void Chk_minidump_Click(object sender, RoutedEventArgs e)
		{
            // Sends "SetMinidumpFile@True" or "@False". The registry value read on load is not
            // written by this control.
            C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SetMinidumpFile@" + chk_minidump.IsChecked.Value.ToString()));
        }
        /// <summary>
        /// Appends one timestamped line per call to a per-day file; a call at 09:05:03 writes
        /// "[09:05:03] SetImage".
        /// </summary>
        public static void WriteLog(string message)
        {
            string logFolderPath = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\SystemInfo";

            try
            {
                // 確保 Log 資料夾存在
                if (!Directory.Exists(logFolderPath))
                {
                    Directory.CreateDirectory(logFolderPath);
                }

                // 動態產生檔名：SystemInfo_YYYYMMDD.log
                string fileName = $"SystemInfo_{DateTime.Now:yyyyMMdd}.log";
                string fullFilePath = Path.Combine(logFolderPath, fileName);

                // 以 UTF-8 格式進行附加寫入 (append: true)
                using (StreamWriter writer = new StreamWriter(fullFilePath, true, Encoding.UTF8))
                {
                    // 組合時間戳 + 訊息
                    string logLine = $"[{DateTime.Now:HH:mm:ss}] {message}";
                    writer.WriteLine(logLine);
                }
            }
            catch (Exception)
            {
                // 發生錯誤時可以直接吞掉 (Swallow exception)，避免主程式因為寫 Log 失敗而崩潰
            }
        }

    }
}
