/*
 * Shows system details that a separate component supplies and lets the user export them, change
 * the minidump setting and open a content-transfer overlay. On load it sends the UTF-8 command
 * "GetInfo" through C_Client.SendData, reads the JSON reply into the shared field ds and copies
 * its fields into the text boxes, then applies the theme and language. The export button asks for
 * a file path, shows a busy state through DataCenter.Transfer_ToUI, and runs a BackgroundWorker
 * that sends "ExportInfo@path" and appends UWP and display sections to that file. Export names the
 * file from ds, so it depends on the data load has filled in. When the transfer overlay changes
 * visibility and has set its success flag, the success overlay is shown.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Management;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static CS_CommonAPI.EX_JSON;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_System_Info.xaml 的互動邏輯
    /// </summary>
    public partial class UC_System_Info : UserControl
    {

        /// <summary>
        /// Holds the most recent raw reply from C_Client.SendData. The load handler writes it on
        /// the UI thread and the export worker writes it on a background thread.
        /// </summary>
        private byte[] ByteBuffer;

        private List<Define_DeviceData> List_Define_DeviceData = new List<Define_DeviceData>();

        /// <summary>
        /// Stays an empty instance until load gets a non-empty reply and replaces it with the
        /// deserialized data. The export file name is built from its MarketingName.
        /// </summary>
        private DataSet ds = new DataSet();


        public UC_System_Info()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Any failure while requesting or deserializing is swallowed, so the theme, language
            // and registry steps below still run and the text boxes keep their XAML values.
            try
            {
                ByteBuffer = C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("GetInfo"));

                // An empty reply means there is no data, so ds keeps its earlier value.
                if (ByteBuffer.Length != 0)
                {
                    ds = JSONDeSerializer<DataSet>(System.Text.Encoding.UTF8.GetString(ByteBuffer));

                    txt_OS.Text = ds.OsVersionCaptionAndArchitecture;
                    txt_Model_Name.Text = ds.MarketingName;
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
            catch
            {

            }

            Cfunction.ChangeUI_Color(DataCenter.IsDark, this);
            // The transfer overlay starts hidden but is themed and localized now, so it is ready
            // when the transfer button makes it visible.
            ux_ContentTran.Visibility = Visibility.Hidden;
            ux_ContentTran.ChnageUI();
            ux_ContentTran.ChangeLang();

            // Check the UI language.
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                // MCE mode. Use the system language to display.
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                //Non MCE mode. Use the PELRAVEL Command Center language to display.
                Localization.ChangeToCurrentUILanguage(this);
            }

            // The title is the first entry of DataCenter.DisplayName.
            txt_title.Text = DataCenter.DisplayName[0];

            // The handler is attached after the overlay has been hidden, so that first hide is not
            // seen by it.
            ux_ContentTran.IsVisibleChanged += Ux_ContentTran_IsVisibleChanged;

            // The value is read twice. The first read only checks that the value exists, so the
            // checkbox keeps its XAML state when it is absent. Convert.ToBoolean turns a stored 1
            // or "True" into true.
            if(Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL NBFoundation Service", "OutputMinidump", null) != null)
            {
                chk_minidump.IsChecked = Convert.ToBoolean(Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL NBFoundation Service", "OutputMinidump", false));
            }
        }

        /// <summary>
        /// Runs on every visibility change of the transfer overlay, whether it is shown or hidden.
        /// It acts only when the overlay has set bool_transuccess, and it clears the flag so the
        /// success overlay appears once per successful transfer.
        /// </summary>
        private void Ux_ContentTran_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ux_ContentTran.bool_transuccess)
            {
                ux_ContentTran.bool_transuccess = false;
                ux_TranSuccess.ChnageUI();
                ux_TranSuccess.ChangeLang();
                ux_TranSuccess.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// One click handler serves several buttons and picks the action from the sender's Name.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if(sender != null && sender is Button)
            {
                switch(((Button)sender).Name)
                {
                    case "btn_Export_info":
                        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                        // Spaces in the model name become underscores and the date is appended as
                        // yyyyMMdd. For example, "Model A" becomes "Model_A(" followed by eight
                        // digits and ")".
                        saveFileDialog.FileName = ds.MarketingName.Replace(" ", "_") + "(" + DateTime.Now.ToString("yyyyMMdd") + ")";
                        saveFileDialog.DefaultExt = ".txt";
                        saveFileDialog.Filter = "text files (*.txt)|*.txt";
                        saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (saveFileDialog.FileName != "")
                            {
                                // Shows the busy state in the main UI.
                                // Bw_Export_RunWorkerCompleted hides it again.
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);

                                BackgroundWorker bw_Diagnostic = new BackgroundWorker();
                                bw_Diagnostic.DoWork += Bw_Export_DoWork;
                                bw_Diagnostic.RunWorkerCompleted += Bw_Export_RunWorkerCompleted;
                                // The command and the path are joined with '@'. Bw_Export_DoWork
                                // sends the whole string and takes the path as the second item
                                // after splitting on '@'.
                                bw_Diagnostic.RunWorkerAsync("ExportInfo" + "@" + saveFileDialog.FileName);
                            }
                        }

                        break;
                    case "btn_Content_Transfer":
                        ux_ContentTran.Visibility = Visibility.Visible;
                        break;
                }
            }

        }

        /// <summary>
        /// RunWorkerCompleted fires whether DoWork finishes or throws, so the busy state is always
        /// cleared. e.Result is not read.
        /// </summary>
        private void Bw_Export_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
        }

        /// <summary>
        /// Runs on a worker thread. It sends the export command, then appends extra sections only
        /// if the target file exists once the request returns. All failures after the request are
        /// swallowed.
        /// </summary>
        private void Bw_Export_DoWork(object sender, DoWorkEventArgs e)
        {
            if(e.Argument.ToString() != "")
            {
                ByteBuffer = C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes(e.Argument.ToString()));

                // Result is true when the reply is non-empty.
                e.Result = ByteBuffer.Length != 0;

                try
                {
                    string filename = e.Argument.ToString().Split('@')[1];
                    if (File.Exists(filename))
                    {
                        List<Driver> driverList = Cfunction.GetInstalledUWPList();
                        System.Text.StringBuilder infoText = new System.Text.StringBuilder();

                        // The UWP section is written only when at least one package is listed.
                        if (driverList.Count > 0)
                        {
                            // This date stands in for any package whose own InstallDate is empty.
                            string dateString = Cfunction.UWPInstallDate.ToString("yyyy/MM/dd");

                            infoText.Append(Environment.NewLine + "---------------------" + Environment.NewLine + "UWP" + Environment.NewLine + "---------------------" + Environment.NewLine);
                            int MaxLength = 0;

                            foreach (Driver driver in driverList)
                            {
                                if (driver.DisplayName.Length > MaxLength)
                                {
                                    MaxLength = driver.DisplayName.Length;
                                }
                            }

                            // The name column is 40 wider than the longest name. For example, a
                            // longest name of 20 characters gives a width of 60.
                            MaxLength = MaxLength + 40;

                            foreach (Driver driver in driverList)
                            {
                                // Each row is the name (width MaxLength), the version (width 25)
                                // and the date, with a space as the pad character and " , "
                                // between columns.
                                infoText.Append(Cfunction.CHT_WordPadLeftRight(driver.DisplayName, false, MaxLength, ' '));
                                infoText.Append(" , ");
                                infoText.Append(Cfunction.CHT_WordPadLeftRight(driver.DisplayVersion, false, 25, ' '));
                                infoText.Append(" , ");
                                if (driver.InstallDate == "") 
                                   infoText.Append(dateString + Environment.NewLine);
                                else
                                   infoText.Append(driver.InstallDate + Environment.NewLine);
                            }
                        }

                        // The display section has its own try, so a failure here drops only that
                        // section and the UWP text is still written below.
                        try
                        {
                            infoText.Append(Environment.NewLine + "---------------------" + Environment.NewLine + "Panel Info" + Environment.NewLine + "---------------------" + Environment.NewLine);
                            string strhz;
                            string big;

                            big = PrimaryScreen.DESKTOP.Width + " X " + PrimaryScreen.DESKTOP.Height;

                            strhz = "";
                            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                            {
                                // Scale is DpiX relative to 96. For example, DpiX 144 gives 144 *
                                // 100 / 96 = "DPI 150%".
                                strhz = "DPI " + (graphics.DpiX * 100 / 96) + "%";
                            }

                            ManagementObjectSearcher managementObjectSearcher = null;
                            string hz = "";
                            managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_VideoController");
                            // When several controllers report a refresh rate, the last one wins.
                            foreach (ManagementObject obj2 in managementObjectSearcher.Get())
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(obj2["CurrentRefreshRate"])))
                                {
                                    hz = Convert.ToString(obj2["CurrentRefreshRate"]) + "Hz";
                                }
                            }

                            string monitorname = "";
                            managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE pnpclass ='monitor'");
                            foreach (ManagementObject obj3 in managementObjectSearcher.Get())
                            {
                                // Each monitor adds "Caption(segment) / ", where the segment is
                                // the part of DeviceID between the first and second backslash.
                                monitorname = (monitorname + Convert.ToString(obj3["Caption"])) + "(" + Convert.ToString(obj3["DeviceID"]).Split('\\')[1] + ") / ";
                            }

                            managementObjectSearcher.Dispose();
                            // Remove drops the trailing " / ". If no monitor was found the string
                            // is empty, Remove throws, and the catch skips the rest of this
                            // section after its header.
                            infoText.Append(monitorname.Remove(monitorname.Length - 3, 3) + ", " + big + ", " + hz + ", " + strhz + Environment.NewLine);
                            infoText.Append("True Color mode:" + Cfunction.GetTrueColor() + Environment.NewLine);
                        }
                        catch
                        {

                        }
                        // The second argument true opens the file in append mode, so these
                        // sections follow whatever the file already holds.
                        using (StreamWriter streamWriter = new StreamWriter(filename, true))
                        {
                            streamWriter.WriteLine(infoText.ToString());
                        }
                    }


                }
                catch
                {

                }
            }
        }

        private void Chk_minidump_Click(object sender, RoutedEventArgs e)
        {
            // Sends "SetMinidumpFile@True" or "@False" to the component. This handler does not
            // write the registry value that load reads.
            C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("SetMinidumpFile" + "@" + chk_minidump.IsChecked.Value.ToString()));
        }

        #region Change Language

        /// <summary>
        /// Get the resource name for the current UI language.
        /// </summary>
        /// <returns>The resource name. Supported UI languages are [en, zh-CN, zh-TW, de, es, fr, it, ja, ko, nl, pl, pt, tr, ru]. The default value is [en-US]</returns>
        private string GetCurrentUILanguageResourceName()
        {
            int uiLangID = CultureInfo.CurrentUICulture.LCID;
            int systemDefaultLangID = Define_Dll.GetSystemDefaultLangID();
            // Splits the culture name on '-'. "zh-TW" gives ["zh","TW"], and "zh-Hant-TW" gives
            // "Hant" as the second item, which selects Traditional Chinese.
            string[] seperatedLanguageName = CultureInfo.CurrentUICulture.Name.Split('-');
            string languageResourceName = "Resource_en-US";

            if (seperatedLanguageName != null && seperatedLanguageName.Length >= 1)
            {
                switch (seperatedLanguageName[0])
                {
                    // A bare "zh" with no second part keeps the en-US default.
                    case "zh":
                        // Chinese (Traditional or Simplified)
                        if (seperatedLanguageName.Length > 1)
                        {
                            if (seperatedLanguageName[1] == "TW" || 
                                seperatedLanguageName[1] == "Hant" || 
                                seperatedLanguageName[1] == "HK" || 
                                seperatedLanguageName[1] == "MO" ||
                                seperatedLanguageName[1] == "CHT")
                            {
                                // Traditional Chinese UI
                                languageResourceName = "Resource_zh-TW";
                            }
                            else
                            {
                                // Simplified Chinese UI
                                languageResourceName = "Resource_zh-CN";
                            }
                        }

                        break;
                    case "en":
                        break;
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
                        // Only the language part is used. For example, "fr-FR" gives
                        // "Resource_fr". Languages not listed keep "Resource_en-US".
                        languageResourceName = "Resource_" + seperatedLanguageName[0];
                        break;
                    default:
                        break;
                }
            }

            return languageResourceName;
        }

        /// <summary>
        /// Change to the selected language.
        /// </summary>
        /// <param name="LanguageResourceName">The preferred language. Supported UI languages are [en, zh-CN, zh-TW, de, es, fr, it, ja, ko, nl, pl, pt, tr, ru]. The default value is [en-US]</param>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            string defaultLanguageResourceName = "Resource_en-US";
            try
            {
                foreach (ResourceDictionary resDict in this.Resources.MergedDictionaries)
                {
                    // Only a merged dictionary whose URI still contains "Resource_en-US" is
                    // switched, so this works only while English is loaded.
                    if (resDict.Source.AbsoluteUri.Contains(defaultLanguageResourceName))
                    {
                        string backupLanguage = resDict.Source.AbsoluteUri;
                        try
                        {
                            resDict.Source = new Uri(resDict.Source.AbsoluteUri.Replace(defaultLanguageResourceName, LanguageResourceName));
                        }
                        catch (System.Exception)
                        {
                            // If the new URI cannot be built or loaded, the previous URI is
                            // restored.
                            resDict.Source = new Uri(backupLanguage, UriKind.Relative);
                        }
                        // Stops after the first matching dictionary.
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        #endregion
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

    }
}
