/*
 * Drives the LCD preview for banners, default clocks and live weather on this control. Banner
 * choices go through CheckBannerFiles, which shows an alarm panel once a banner folder holds ten
 * or more files, and then to OpenBannerFile, which hands a picked image to ImageEditor;
 * ShowUserBanner later shows a chosen banner as a playing GIF or a still. The clock radio handlers
 * keep the vertical and horizontal sets on the same number through the bClockEvent flag. Checking
 * weather runs QueryPrivacy, which sends a request through CoreliquidCAPI and reacts when a
 * watched Weather.json changes; unchecking disposes that watcher and resets the preview.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Threading;
using System.Windows.Resources;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Text;
using Task = System.Threading.Tasks.Task;
using System.Management;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : System.Windows.Controls.UserControl
    {

        #region GIF

        /// <summary>
        /// Both preview paths are reset before anything is shown: both GIF players are stopped,
        /// their canvases are emptied, both image previews are cleared and the canvases go back to
        /// 186x248 (vertical) and 248x186 (horizontal). As a result, only the chosen banner is
        /// visible afterwards. direct must be "H" or "V"; any other value leaves everything
        /// cleared.
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {

            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();


            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;

            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;

            // A GIF gets a fresh CGIFParse, stored in the field, that draws into the canvas for
            // its direction, so the next call or an uncheck of weather can stop it. Any other
            // format reuses the thumbnail already loaded in the banner list, so Index must name a
            // child of the matching WrapPanel of the matching control type.
            if (FileFormat == "GIF")
            {

                switch (direct)
                {
                    case "H":
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                        break;
                    case "V":
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                        break;
                }
            }
            else
            {

                switch (direct)
                {
                    case "H":
                        LCD_previewH.Source = (WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).ImgView.Source;
                        break;
                    case "V":
                        LCD_previewV.Source = (WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
                        break;
                }

            }

        }

        #endregion

        /// <summary>
        /// dire is appended to the Banner folder name under the system drive root, so dire "H"
        /// gives the BannerH folder. Only files directly in it are counted, and the folder must
        /// exist because Directory.GetFiles throws otherwise.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            string[] existingFiles;

            existingFiles = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Banner" + dire + @"\");
            // With ten or more files, Panel_ImageAlarm is shown inside Canvas_Direction instead,
            // and no file dialog opens on this path.
            if (existingFiles.Length >= 10)
            {
                Panel_ImageAlarm.SetPara("Banner", dire);
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;


            }
            else
            {
                OpenBannerFile();
            }


        }

        /// <summary>
        /// Clears the working files in the LCD folder and asks the user for a BMP, JPG or GIF. The
        /// file is passed to ImageEditor.InputImage with the "Banner" tag, and the editor is then
        /// shown or hidden depending on bUploadGifFail.
        /// </summary>
        public void OpenBannerFile()
        {
            string[] existingFiles;

            // Only top-level files of the LCD folder are deleted, so subfolders such as the Banner
            // folders stay. A file that cannot be deleted is skipped silently, so the dialog still
            // opens.
            existingFiles = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\");
            for (int i = 0; i < existingFiles.Length; i++)
            {
                try
                {

                    if (System.IO.File.Exists(existingFiles[i]))
                    {
                        System.IO.File.Delete(existingFiles[i]);

                    }
                }
                catch
                { }
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = ".bmp"; // Required file extension
            ofd.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"; // Optional file extensions
            bool? result = ofd.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {

                // The test looks for ".gif" anywhere in the lowercased full path. A GIF starts the
                // loading animation and disables the editor's OK button before loading; for other
                // formats OK is enabled straight away.
                if (ofd.FileName.ToLower().Contains(".gif"))
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    story.Begin();
                    ImageEditor.Button_OK.IsEnabled = false;
                    FileInfo fi = new FileInfo(ofd.FileName);
                    // Integer division drops the remainders, so any file below 21 MiB passes. For
                    // example, 21,000,000 bytes gives 20 and is accepted, while 22,020,096 bytes
                    // (21 MiB) gives 21 and is rejected.
                    if (fi.Length / 1024 / 1024 > 20)
                    {
                        // A rejected GIF undoes the loading state set above and shows the message
                        // box instead; the editor stays hidden and InputImage is not called.
                        gr_MessageBox.Visibility = Visibility.Visible;
                        PopMessage.Visibility = Visibility.Visible;
                        PopMessage.tb_Message.Text = @"The .gif file is bigger than 20 MB";
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        gridEditImage.Visibility = Visibility.Hidden;
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                        story.Stop();
                        ImageEditor.Button_OK.IsEnabled = true;
                        return;
                    }
                }
                else
                {
                    ImageEditor.Button_OK.IsEnabled = true;
                }

                ImageEditor.InputImage(ofd.FileName, "Banner");
                // bUploadGifFail is read right after InputImage returns. When it is set, the
                // editor and mask are hidden and the flag is cleared so the next upload starts
                // fresh.
                if (bUploadGifFail == true)
                {
                    gridEditImage.Visibility = Visibility.Hidden;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    story.Stop();
                    ImageEditor.Button_OK.IsEnabled = true;
                    bUploadGifFail = false;
                }
                else
                {
                    gridEditImage.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }


            }
        }


        #region Set Default Clock

        /// <summary>
        /// The radio button's last name character is the clock number: rdbDefaultClockV3 gives "3"
        /// and CurrentClockType 3. A name not ending in a digit makes Convert.ToInt32 throw, and
        /// digits outside 1 to 5 only set CurrentClockType.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string UsedButtonNo = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(UsedButtonNo);
            switch (UsedButtonNo)
            {
                case "1":
                    LCD_previewV.Source = DefaultClockV1.Source;
                    // Unchecking and then checking the matching horizontal button makes its
                    // Checked event fire even if it was already checked, so the horizontal preview
                    // follows. bClockEvent is held true meanwhile so RdbDefaultClockH_Checked does
                    // not toggle this vertical button back in return.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "2":
                    LCD_previewV.Source = DefaultClockV2.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "3":
                    LCD_previewV.Source = DefaultClockV3.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "4":
                    LCD_previewV.Source = DefaultClockV4.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH4.IsChecked = false;
                        rdbDefaultClockH4.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "5":
                    LCD_previewV.Source = DefaultClockV5.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH5.IsChecked = false;
                        rdbDefaultClockH5.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Mirrors the vertical handler. It sets the horizontal preview and CurrentClockType from
        /// the name's last digit, and, when not already inside a mirrored update, toggles the
        /// vertical button with the same number.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string UsedButtonNo = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(UsedButtonNo);
            switch (UsedButtonNo)
            {
                case "1":
                    LCD_previewH.Source = DefaultClockH1.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "2":
                    LCD_previewH.Source = DefaultClockH2.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "3":
                    LCD_previewH.Source = DefaultClockH3.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "4":
                    LCD_previewH.Source = DefaultClockH4.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
                case "5":
                    LCD_previewH.Source = DefaultClockH5.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV5.IsChecked = false;
                        rdbDefaultClockV5.IsChecked = true;
                        bClockEvent = false;
                    }

                    break;
            }
        }
        #endregion

        /// <summary>
        /// Ignored until bInitial is set. Without a usable adapter, the message box explains that
        /// weather is off and the box is unchecked; that uncheck runs CkbWeather_Unchecked, which
        /// resets the weather preview.
        /// </summary>
        private async void CkbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            if (!CheckNetworkAdapterAvailable())
            {
                gr_MessageBox.Visibility = Visibility.Visible;
                PopMessage.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringWeatherOffInfo") as string;
                (sender as CheckBox).IsChecked = false;
            }

            else
            {
                try
                {
                    // Any exception that reaches here from QueryPrivacy, such as a missing
                    // Weather.json to copy, unchecks the box the same way.
                    await QueryPrivacy();
                }
                catch (Exception)
                {
                    (sender as CheckBox).IsChecked = false;
                }
            }

        }

        /// <summary>
        /// Holds the watcher of the latest QueryPrivacy call. Each call disposes the old watcher
        /// and replaces it, and an uncheck disposes it and sets it to null; QueryPrivacy compares
        /// against this field before enabling its own watcher.
        /// </summary>
        private FileSystemWatcher weatherWatcher;

        /// <summary>
        /// Waits for the scenario process, copies Weather.json into a RawData folder and arms a
        /// watcher on Weather.json in the current directory. It then asks the core software for a
        /// privacy check, and the answer is handled in the watcher's Changed callback, not in the
        /// returned task.
        /// </summary>
        public async Task QueryPrivacy()
        {
            await Task.Run(() =>
            {
                // Polls at most ten times at 500 ms, so it gives up after about five seconds and
                // continues whether or not the process is running.
                int i = 0;
                while(Ldc.Corelib.CR_IsRun("UC_Coreliquid_Scenario.exe") == false)
                {
                    Thread.Sleep(500);
                    i++;
                    if(i>=10)
                        break;
                }

            });

            // When awaited from the checkbox handler, this continuation runs back on the UI
            // thread, so the 100 ms sleep holds that thread.
            Thread.Sleep(100);

            FileSystemWatcher fileWatcher;
            string path = Directory.GetCurrentDirectory() + @"\\RawData";

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Overwrites any earlier copy. File.Copy throws if the source is missing, and that
            // exception reaches CkbWeather_Checked, which unchecks the box.
            File.Copy(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather.json", path + @"\\Weather.json", true);

            // The watcher looks at the current directory itself, not at RawData, so the copy above
            // does not raise it. It is created with raising off and is only turned on at the end
            // of this method.
            fileWatcher = new FileSystemWatcher
            {
                Path = Directory.GetCurrentDirectory(),
                Filter = "Weather.json",
                IncludeSubdirectories = false,
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName,
            };
            weatherWatcher?.Dispose();
            weatherWatcher = fileWatcher;



            fileWatcher.Changed += (o, ea) =>
            {
                // Raising is switched off at once so the several Changed events that one write can
                // produce are handled once. Only the "false" path, the path without
                // "privacy_claimed" and the missing-file path turn it back on; the other returns
                // leave this watcher silent.
                fileWatcher.EnableRaisingEvents = false;

                // When App.bSwitchAP is true, the callback returns with raising still off, so this
                // watcher reports nothing more.
                if (App.bSwitchAP == true)
                    return;

                // UI work is queued through Dispatcher.BeginInvoke because the watcher calls back
                // on a worker thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = System.Windows.Visibility.Hidden;
                    gr_MessageBox.Visibility = Visibility.Visible;
                    PopMessage.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));


                // Reassigns the captured path variable to the Weather.json under the LCD folder;
                // that file, not the watched one, is what gets read.
                path = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather.json";



                if (System.IO.File.Exists(path) == true)
                {

                    string jsonStr = File.ReadAllText(path);
                    // A file holding "privacy_claimed" is treated as a privacy answer. The "false"
                    // test matches that text anywhere in the JSON, so any false value sends
                    // WEATHER_PRIVACY again and keeps watching.
                    if (jsonStr.Contains("privacy_claimed"))
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            bUpdateWeather = false;
                            Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            story.Begin();
                            PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringWeatherOnInfo").ToString();
                        }));

                        if (jsonStr.Contains(@"false") == true)
                        {
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                CoreliquidCAPI.WriteString(75629, ((int)CAPI.ccReportSet.E0_AP_CORE).ToString());
                                CoreliquidCAPI.ActiveCoreSoft("WEATHER_PRIVACY");
                                Canvas_Loading.Visibility = System.Windows.Visibility.Hidden;
                            }));
                            // A watcher the checkbox has released meanwhile stays off.
                            try { fileWatcher.EnableRaisingEvents = true; } catch (ObjectDisposedException) { }
                            return;
                        }
                        else
                        {
                            // Otherwise the values at keys 75894 and 75637 are compared. When they
                            // are equal, the weather-on grid replaces the weather-off grid; both
                            // branches only hide the loading canvas on the UI side and return.
                            if(CoreliquidCAPI.ReadString(75894) == CoreliquidCAPI.ReadString(75637))
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    gridWeatherOn.Visibility = Visibility.Visible;
                                    gridWeatherOff.Visibility = Visibility.Collapsed;

                                    Canvas_Loading.Visibility = System.Windows.Visibility.Hidden;
                                }));
                                return;
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Canvas_Loading.Visibility = System.Windows.Visibility.Hidden;
                                }));
                                return;
                            }
                        }
                          
                    }
                    else
                    {
                        // Without "privacy_claimed", the file is taken as weather data. It is
                        // deleted, the loading animation restarts and a WEATHER_UPDATE request is
                        // sent, and the watcher is re-armed below for the next write.
                        bUpdateWeather = false;
                        File.Delete(path);
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            story.Begin();
                            PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringWeatherOnInfo").ToString();
                        }));
                        CoreliquidCAPI.WriteString(75629, ((int)CAPI.ccReportSet.E0_AP_CORE).ToString());
                        CoreliquidCAPI.ActiveCoreSoft("WEATHER_UPDATE");
                    }
                }
                

                try { fileWatcher.EnableRaisingEvents = true; } catch (ObjectDisposedException) { }
            };

            // The first WEATHER_PRIVACY request is sent from a worker thread after the callback is
            // attached, while the animation and mask are queued to the UI.
            await Task.Run(() =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Begin();
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                CoreliquidCAPI.WriteString(75629, ((int)CAPI.ccReportSet.E0_AP_CORE).ToString());
                CoreliquidCAPI.ActiveCoreSoft("WEATHER_PRIVACY");
            });


            // Only the watcher still stored in weatherWatcher is enabled. If the box was unchecked
            // during the awaits, this watcher was disposed and the field nulled, and a newer call
            // would have replaced it; in either case the stale watcher stays off instead of
            // throwing ObjectDisposedException.
            if (weatherWatcher == fileWatcher)
                fileWatcher.EnableRaisingEvents = true;

        }

        /// <summary>
        /// Hides the mask and the notify grid, then sends MainUI the fixed 8-byte header followed
        /// by the UTF-8 text "Utility". The array is resized to 8 + 7 = 15 bytes and the text is
        /// copied in from index 8; JSON_Bytes is overwritten with that text.
        /// </summary>
        private void btn_OK(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_PopNotifyMessage.Visibility = Visibility.Collapsed;
            byte[] bytes = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x05, };
            JSON_Bytes = Encoding.UTF8.GetBytes("Utility");
            Array.Resize(ref bytes, 8 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, bytes, 8, JSON_Bytes.Length);
            DataCenter.Transfer_ToUI("MainUI", bytes);
        }

        /// <summary>
        /// Returns true only when the system reports a network and some adapter is up, is neither
        /// loopback nor tunnel, has no virtual or loopback adapter description, and shows sent and
        /// received bytes in its IPv4 counters or else its overall IP counters. An adapter that is
        /// up but has no traffic yet gives false, as does any exception.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

                    if (adapters != null)
                    {
                        for (int a = 0; a < adapters.Count(); a++)
                        {
                            if (adapters[a].OperationalStatus == OperationalStatus.Up &&
                                adapters[a].NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                adapters[a].NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                                adapters[a].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0 &&
                                adapters[a].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                // 有些虚拟网卡不返回零 BytesReceived 或 BytesSent.
                                var ipv4Stats = adapters[a].GetIPv4Statistics();
                                if (ipv4Stats != null)
                                {
                                    if (ipv4Stats.BytesReceived > 0 && ipv4Stats.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }

                                // 否则会返回零，所以另外检查 IP 统计数量.
                                var ipStats = adapters[a].GetIPStatistics();
                                if (ipStats != null)
                                {
                                    if (ipStats.BytesReceived > 0 && ipStats.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {


            }

            return false;
        }
        /// <summary>
        /// Ignored until bInitial is set. Disposing and clearing weatherWatcher keeps any pending
        /// QueryPrivacy from arming it.
        /// </summary>
        private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            bUpdateWeather = false;
            weatherWatcher?.Dispose();
            weatherWatcher = null;
            // Both GIF players are stopped and their canvases emptied and made transparent, so no
            // banner animation stays over the weather preview.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

            int direction = Panel_DirectionSetting.CurrentDirection;

            // Directions 1 and 3 use the horizontal preview and all others the vertical one.
            // MainData.sS_SP is appended to the Images folder name in the pack URI, so the
            // disabled image path depends on that value.
            if (direction == 1 || direction == 3)
            {
                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_h.png"));
            }
            else
            {
                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_v.png"));
            }

            // Location text and icon are hidden and the weather-off grid is shown, the reverse of
            // the equal-keys branch in QueryPrivacy.
            LCD_Weather_Location.Text = @"";
            LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
            LCD_Weather_Location.Visibility = Visibility.Collapsed;
            gridWeatherOn.Visibility = Visibility.Collapsed;
            gridWeatherOff.Visibility = Visibility.Visible;

        }
    }
}
