/*
 * Event handlers and helpers for a device-settings user control. They cover choosing a banner
 * image for the LCD, picking one of five default clock faces in paired vertical and horizontal
 * previews, switching live weather on and off after a network and location check, and choosing fan
 * curve modes. Fan curves live in _Struct_Coreliquid, indexed by mode and then by fan row, with
 * per-point temperature (Level_T) and duty (Level_D) values; Array_FanMode holds the defaults they
 * are compared with or restored from. RdMode_Click fills those curves and the views,
 * CalculBallPoint turns them into 32-pixel hit boxes in CurBorderPoint, and the mouse handlers and
 * Show_FAN_Tip read those boxes through the shared FanModeIndex and CurFanIndex. The clock and
 * weather handlers return early until bInitial is true.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UC_Coreliquid.Page;
using UC_Dynamic;

namespace UC_Dynamic
{
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// Clears the LCD output folder, asks the user for a BMP, JPG or GIF, and hands it to
        /// ImageEditor as a "Banner". The edit grid is shown only when bUploadGifFail is not set
        /// after InputImage returns. GIFs over the size limit are rejected with a popup before they
        /// reach the editor.
        /// </summary>
        public void OpenBannerFile()
        {
            // Directory.GetFiles throws if the folder does not exist, and that exception is not
            // caught here. Only top-level files are listed; subfolders are left alone.
            string[] files = Directory.GetFiles("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\");
            for(int i = 0; i < files.Length; i++)
            {
                // Each delete is wrapped on its own, so a locked or vanished file is skipped and
                // the remaining files are still removed.
                try
                {
                    if (File.Exists(files[i]))
                        File.Delete(files[i]);
                }
                catch { }
            }
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog()
            {
                DefaultExt = ".bmp",
                Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"
            };

            // Display OpenFileDialog by calling ShowDialog method
            bool? result = dlg.ShowDialog();

            // Pass the selected file to the image editor
            if (result == true)
            {
                // The path is lowered before the search, so a name such as "Anim.GIF" is also
                // treated as a GIF.
                if (dlg.FileName.ToLower().Contains(".gif"))
                {
                    // For GIFs the loading overlay and the story animation start and Button_OK is
                    // disabled. Both early returns below collapse the overlay, stop story and
                    // re-enable the button.
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    ImageEditor.Button_OK.IsEnabled = false;
                    FileInfo f = new FileInfo(dlg.FileName);
                    // Integer division truncates to whole mebibytes, so the test fails only from
                    // 21 MiB up. For example, a 21,500,000-byte file gives 21,500,000/1024 =
                    // 20996, then /1024 = 20, which is not greater than 20, so it passes.
                    if (f.Length / 1024 / 1024 > 20)
                    {
                        // Both the message box grid and PopMessage must be made visible for the
                        // popup to show. This text is a literal, unlike the weather message, which
                        // comes from a resource.
                        gr_MessageBox.Visibility = Visibility.Visible;
                        PopMessage.Visibility = Visibility.Visible;
                        PopMessage.tb_Message.Text = "The .gif file is bigger than 20 MB";
                        // Hides the image editor so that only the message box stays visible.
                        gridEditImage.Visibility = Visibility.Hidden;
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                        story.Stop();
                        ImageEditor.Button_OK.IsEnabled = true;
                        return;
                    }
                }
                else
                {
                    // Non-GIF images leave the OK button usable straight away.
                    ImageEditor.Button_OK.IsEnabled = true;
                }
                // bUploadGifFail is read immediately after InputImage returns, so it only has an
                // effect if it is set during that call.
                ImageEditor.InputImage(dlg.FileName, "Banner");
                if (bUploadGifFail)
                {
                    gridEditImage.Visibility = Visibility.Hidden;
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    story.Stop();
                    ImageEditor.Button_OK.IsEnabled = true;
                    // The flag is cleared so the next call to OpenBannerFile starts from a
                    // non-failed state.
                    bUploadGifFail = false;
                    return;
                }
                else
                    gridEditImage.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Handles a vertical default-clock radio button. It shows the matching image in
        /// LCD_previewV and checks the horizontal button with the same number, so both orientations
        /// stay on the same clock type.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            RadioButton rdBtn = sender as RadioButton;
            // The index is the last character of the control name: "rdbDefaultClockV3" gives "3"
            // and CurrentClockType 3. Convert.ToInt32 throws FormatException if a name ends in a
            // non-digit. A digit outside 1–5 sets CurrentClockType but matches no case.
            string sIndex = rdBtn.Name.Substring(rdBtn.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(sIndex);
            switch (sIndex)
            {
                case "1":
                    LCD_previewV.Source = DefaultClockV1.Source;
                    if (!bClockEvent)
                    {
                        // bClockEvent marks the partner change as coming from here.
                        // RdbDefaultClockH_Checked then updates its own preview but does not set
                        // this button again, which stops the two handlers from calling each other
                        // without end.
                        bClockEvent = true;
                        // Unchecking and then checking forces a Checked event even when the
                        // partner button is already checked, so the horizontal preview is always
                        // refreshed.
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
        /// Mirror of RdbDefaultClockV_Checked: updates LCD_previewH and, unless a sync is already
        /// running, re-checks the vertical button with the same number.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            RadioButton rdBtn = sender as RadioButton;
            string sIndex = rdBtn.Name.Substring(rdBtn.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(sIndex);
            switch (sIndex)
            {
                case "1":
                    LCD_previewH.Source = DefaultClockH1.Source;
                    if (!bClockEvent)
                    {
                        // Both handlers share this flag, so it has to return to false after each
                        // sync; otherwise later user clicks would no longer be mirrored to the
                        // other orientation.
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
        /// <summary>
        /// Turns live weather on only when a working network adapter is found. Otherwise it shows
        /// the localized "off" message and unchecks the box again.
        /// </summary>
        private void CkbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            CheckBox selectedCbx = sender as CheckBox;
            if (!CheckNetworkAdapterAvailable())
            {
                gr_MessageBox.Visibility = Visibility.Visible;
                PopMessage.Visibility = Visibility.Visible;
                // If the resource key is missing, TryFindResource gives null and the message text
                // is left empty.
                PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringWeatherOffInfo") as string;
                // Setting IsChecked back to false raises CkbWeather_Unchecked, which resets the
                // weather previews and panels.
                selectedCbx.IsChecked = false;
            }
            else
            {
                LCD_Weather_Location.Visibility = Visibility.Visible;
                // The returned Task is not awaited, so this handler returns at once. QueryPrivacy
                // resumes on the UI thread after the location lookup, because await captures the
                // WPF synchronization context.
                QueryPrivacy();
            }
        }
        /// <summary>
        /// Asks PrivacyLocation for the location. A non-empty result shows the weather-on panel and
        /// checks the "on" button; an empty or null result selects the "off" button and hides the
        /// location icon. Both weather on/off views then refresh their language text.
        /// </summary>
        public async Task QueryPrivacy()
        {
            // bEN picks which form of the call is used: no argument when bEN is true, and the
            // argument true otherwise.
            string sPrivacy = bEN ? await PrivacyLocation.GeoCoordinateWatcher_StatusChanged() : await PrivacyLocation.GeoCoordinateWatcher_StatusChanged(true);
            if (!string.IsNullOrEmpty(sPrivacy))
            {
                gridWeatherOn.Visibility = Visibility.Visible;
                rdbWeatherOn.IsChecked = true;
            }
            else
            {
                gridWeatherOn.Visibility = Visibility.Collapsed;
                rdbWeatherOff.IsChecked = true;
                LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
            }
            // _View_WeatherOnOff must hold at least two views; both are refreshed whichever branch
            // ran.
            _View_WeatherOnOff[0].RefreshLanguage();
            _View_WeatherOnOff[1].RefreshLanguage();
        }
        /// <summary>
        /// Returns true for the first adapter that is up, is neither loopback nor tunnel, is not
        /// described as a virtual or loopback adapter, and shows both received and sent bytes above
        /// zero. Otherwise, or on any exception, it returns false.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            // "When processing the results of the GetIPv4Statistics method, 
            // applications must be prepared for NetworkInformationException to 
            // be thrown whenever a network interface lacks the required level of 
            // support for underlying operating system. Applications should also be 
            // prepared to find some items have the same value in bytes-received 
            // statistics as they have in bytes-sent statistics."
            try
            {
                // only recognizes changes related to Internet adapters
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    // however, this will include all adapters
                    NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

                    // get list of "real" adapters...
                    if (interfaces != null)
                    {
                        for (int i = 0; i < interfaces.Count(); i++)
                        {
                            // only look at those that are operational
                            if (interfaces[i].OperationalStatus == OperationalStatus.Up
                                // ignore loopback components (e.g., "Software Loopback Interface 1"
                                && interfaces[i].NetworkInterfaceType != NetworkInterfaceType.Loopback
                                // ignore "tunnel" components
                                // (e.g., Teredo, ISATAP, or 6to4, IP-in-IP tunnels, or IPSec tunnels)
                                // if we have a constant Internet connection, this isn't needed since
                                // they don't generate the kind of traffic we are looking for

                                && interfaces[i].NetworkInterfaceType != NetworkInterfaceType.Tunnel
                                // Ignore virtual adapters (including those used by VMWare)
                                && interfaces[i].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0
                                // Ignore "Microsoft Loopback Adapter", it will not show as NetworkInterfaceType.Loopback but as Ethernet Card.
                                && interfaces[i].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0
                                )
                            {
                                // look for evidence of actual traffic
                                IPv4InterfaceStatistics statistics = interfaces[i].GetIPv4Statistics();

                                // we only care about those with evidence of traffic

                                if (statistics != null &&
                                    statistics.BytesReceived > 0
                                    && statistics.BytesSent > 0)
                                {
                                    // One adapter with two-way traffic is enough; the remaining
                                    // adapters are not inspected.
                                    return true;
                                }
                                //Interface has no bits received and sent
                                // if getipv4statistics doesn't work, use the ipstatistics
                                else
                                {
                                    // look for evidence of actual traffic
                                    IPInterfaceStatistics ipstatistics = interfaces[i].GetIPStatistics();
                                    // The IP statistics fallback applies the same two-way rule, so
                                    // an adapter that has only received or only sent bytes never
                                    // counts.
                                    if (ipstatistics != null &&
                                    ipstatistics.BytesReceived > 0
                                    && ipstatistics.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        } // none found
                    }
                }
            }
            catch { }
            // Reached when the network is reported unavailable, the interface list is null, no
            // adapter passes the filters, or any call above threw, since the empty catch swallows
            // the exception.
            return false;
        }
        /// <summary>
        /// Turns weather off. It stops updates, stops both GIF players and clears their canvases,
        /// puts the disabled weather image into the preview for the current direction, and swaps
        /// the "on" panel for the "off" panel.
        /// </summary>
        private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            bUpdateWeather = false;
            // Both GIF players are stopped and cleared whatever the direction, so neither keeps
            // drawing weather frames in the other orientation.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;
            // Directions 1 and 3 use the horizontal preview and every other value uses the
            // vertical one, so only one preview receives the disabled image.
            int dircetion = Panel_DirectionSetting.CurrentDirection;
            if (dircetion == 1 || dircetion == 3)
            {
                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;" + "Component/Images/Weather/coreliquid_s_liveweather_disable_h.png"));
            }
            else
            {
                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;" + "Component/Images/Weather/coreliquid_s_liveweather_disable_v.png"));
            }
            // The location text and icon are cleared here, so turning weather back on starts with
            // no stale location.
            LCD_Weather_Location.Text = "";
            LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
            gridWeatherOn.Visibility = Visibility.Collapsed;
            gridWeatherOff.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Handles the fan mode radio buttons. The body is queued with Dispatcher.BeginInvoke, so
        /// it runs on the UI thread after the click event has finished.
        /// </summary>
        private void RdMode_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(
            () =>
            {
                RadioButton radioButton = sender as RadioButton;
                string sName = radioButton.Name;
                // Maps the button name to FanModeIndex and MainData.sFanMode: Balance 0, Silent 1,
                // GameMode 2, Customize 4. A name that matches no case leaves both unchanged, and
                // the rest of the method still runs with the old FanModeIndex.
                switch (sName)
                {
                    case "rdbBalance":
                        bt_Reset1.Visibility = Visibility.Collapsed;
                        bt_Reset2.Visibility = Visibility.Collapsed;
                        bt_Reset3.Visibility = Visibility.Collapsed;
                        FanModeIndex = 0;
                        MainData.sFanMode = "Balance";
                        break;
                    case "rdbSilent":
                        bt_Reset1.Visibility = Visibility.Collapsed;
                        bt_Reset2.Visibility = Visibility.Collapsed;
                        bt_Reset3.Visibility = Visibility.Collapsed;
                        FanModeIndex = 1;
                        MainData.sFanMode = "Silent";
                        break;
                    case "rdbGameMode":
                        bt_Reset1.Visibility = Visibility.Collapsed;
                        bt_Reset2.Visibility = Visibility.Collapsed;
                        bt_Reset3.Visibility = Visibility.Collapsed;
                        FanModeIndex = 2;
                        MainData.sFanMode = "GameMode";
                        break;
                    case "rdbCustomize":
                        // ResetButton records, per group, whether the custom curves differ from
                        // the defaults, so the reset buttons reappear when Customize is chosen
                        // again. The three preset modes always hide them.
                        bt_Reset1.Visibility = (ResetButton[0] ? Visibility.Visible : Visibility.Collapsed);
                        bt_Reset2.Visibility = (ResetButton[1] ? Visibility.Visible : Visibility.Collapsed);
                        bt_Reset3.Visibility = (ResetButton[2] ? Visibility.Visible : Visibility.Collapsed);
                        FanModeIndex = 4;
                        MainData.sFanMode = "Customize";
                        break;
                }
                if (radioButton.Name.Contains("Customize"))
                {
                    #region 讀取自訂模式設定值
                    // Loads the saved custom curve for fan rows 0 to 4 from registry keys Fan0 to
                    // Fan4 into _Struct_Coreliquid[4]. Each row has four points, read from values
                    // T1–T4 and D1–D4. A row with no key keeps whatever values it already had.
                    for (int i = 0; i < 5; i++)
                    {
                        string sKeyName;
                        if (i == 3)
                            sKeyName = @"Component\Coreliquid\Fan\Fan3";
                        else if (i == 4)
                            sKeyName = @"Component\Coreliquid\Fan\Fan4";
                        else
                            sKeyName = @"Component\Coreliquid\Fan\Fan" + i;
                        if (C_Registry.IsKeyExist(sKeyName))
                        {
                            for (int j = 1; j <= 4; j++)
                            {
                                // The (byte) cast does not clamp, so a stored value that does not
                                // fit in a byte is not limited to 255.
                                _Struct_Coreliquid[FanModeIndex][i].Level_T[j - 1] = (byte)C_Registry.GetKeyIntValue(sKeyName, "T" + j.ToString());
                                _Struct_Coreliquid[FanModeIndex][i].Level_D[j - 1] = (byte)C_Registry.GetKeyIntValue(sKeyName, "D" + j.ToString());
                            }
                        }
                    }
                    #endregion 讀取自訂模式設定值
                    // DataCenter.CurrentDegree_Temp equal to 1 selects the resource variants
                    // ending in "_f"; any other value uses the plain ones.
                    Image_Smart_Radiator.Source = (DataCenter.CurrentDegree_Temp == 1 ? this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator_f") as ImageSource : this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource);
                    Image_Smart_Pump.Source = (DataCenter.CurrentDegree_Temp == 1 ? this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump_f") as ImageSource : this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource);
                    Image_Smart_CPU.Source = (DataCenter.CurrentDegree_Temp == 1 ? this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_f") as ImageSource : this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as ImageSource);
                    Canvas_FanSettingLine.Visibility = Visibility.Visible;
                    tb_CustomizeFan.Visibility = Visibility.Visible;
                    tb_FanWarning.Visibility = Visibility.Visible;

                    // The three on-screen curve views show fan rows 0, 3 and 4 of the selected
                    // mode, so view i is not row i: view 1 draws row 3 and view 2 draws row 4.
                    for (int i = 0; i < 3; i++)
                    { //customizing index is 0, 3, 4
                        switch (i)
                        {
                            case 0: CurFanIndex = 0; break;
                            case 1: CurFanIndex = 3; break;
                            case 2: CurFanIndex = 4; break;
                        }
                        for (int j = 0; j < 4; j++)
                        {
                            // Ball numbers passed to SetSmartBall start at 1, while Level_T and
                            // Level_D are indexed from 0.
                            _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                        }
                        _View_SamrtFAN[i].Visibility = Visibility.Collapsed;
                        _View_SamrtFAN_Silent[i].Visibility = Visibility.Collapsed;
                        _View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;
                    }
                    // CurFanIndex still holds the last row set by the loop above when this switch
                    // runs.
                    bool ResetByMyself = false;
                    switch (CurFanIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                            // Reset detection for rows 0–2 compares every custom point with the
                            // defaults in Array_FanMode[4] and stops at the first difference; only
                            // then are bt_Reset1 shown and ResetButton[0] set. In
                            // Array_FanMode[mode][row][point, n], n 0 is temperature and n 1 is
                            // duty. The check is skipped when the button is already visible.
                            if (bt_Reset1.Visibility == Visibility.Collapsed)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_Coreliquid[4][i].Level_T[j] != Array_FanMode[4][i][j, 0] ||
                                            _Struct_Coreliquid[4][i].Level_D[j] != Array_FanMode[4][i][j, 1])
                                        {
                                            ResetByMyself = true;
                                            break;
                                        }
                                    }
                                    if (ResetByMyself)
                                        break;
                                }
                                if (ResetByMyself)
                                {
                                    bt_Reset1.Visibility = Visibility.Visible;
                                    ResetButton[0] = true;
                                }
                            }
                            break;
                        case 3:
                            // Same check for row 3 alone; it drives bt_Reset2 and ResetButton[1].
                            if (bt_Reset2.Visibility == Visibility.Collapsed)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    if (_Struct_Coreliquid[4][3].Level_T[j] != Array_FanMode[4][3][j, 0] ||
                                        _Struct_Coreliquid[4][3].Level_D[j] != Array_FanMode[4][3][j, 1])
                                    {
                                        ResetByMyself = true;
                                        break;
                                    }
                                }
                                if (ResetByMyself)
                                {
                                    bt_Reset2.Visibility = Visibility.Visible;
                                    ResetButton[1] = true;
                                }
                            }
                            break;
                        case 4:
                            // Same check for row 4 alone; it drives bt_Reset3 and ResetButton[2].
                            if (bt_Reset3.Visibility == Visibility.Collapsed)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    if (_Struct_Coreliquid[4][4].Level_T[j] != Array_FanMode[4][4][j, 0] ||
                                        _Struct_Coreliquid[4][4].Level_D[j] != Array_FanMode[4][4][j, 1])
                                    {
                                        ResetByMyself = true;
                                        break;
                                    }
                                }
                                if (ResetByMyself)
                                {
                                    bt_Reset3.Visibility = Visibility.Visible;
                                    ResetButton[2] = true;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    #region 恢復预设风扇转速
                    // Restores the defaults for modes 0 to 3 and all five fan rows from
                    // Array_FanMode. Mode 1 copies five points per row and the others four, so the
                    // Level arrays of mode 1 need at least five entries. Mode 4, the custom curve,
                    // is left untouched.
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            if (i == 1)
                            {
                                for (int k = 0; k < 5; k++)
                                {
                                    _Struct_Coreliquid[i][j].Level_T[k] = Array_FanMode[i][j][k, 0];
                                    _Struct_Coreliquid[i][j].Level_D[k] = Array_FanMode[i][j][k, 1];
                                }
                            }
                            else
                            {
                                for (int k = 0; k < 4; k++)
                                {
                                    _Struct_Coreliquid[i][j].Level_T[k] = Array_FanMode[i][j][k, 0];
                                    _Struct_Coreliquid[i][j].Level_D[k] = Array_FanMode[i][j][k, 1];
                                }
                            }
                        }
                    }
                    #endregion 恢復预设风扇转速
                    // ClickIndex and CurFanIndex go back to 0 before the views are redrawn; the
                    // loop that follows reassigns CurFanIndex again.
                    ClickIndex = 0;
                    CurFanIndex = 0;
                    // The preset modes use the same background for all three views, picked by the
                    // same CurrentDegree_Temp test.
                    Image_Smart_Radiator.Source = (DataCenter.CurrentDegree_Temp == 1 ? this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource : this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource);
                    Image_Smart_Pump.Source = (DataCenter.CurrentDegree_Temp == 1 ? this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource : this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource);
                    Image_Smart_CPU.Source = (DataCenter.CurrentDegree_Temp == 1 ? this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource : this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource);
                    Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
                    tb_CustomizeFan.Visibility = Visibility.Collapsed;
                    tb_FanWarning.Visibility = Visibility.Collapsed;
                    for (int i = 0; i < 3; i++)
                    {
                        switch (i)
                        {
                            case 0: CurFanIndex = 0; break;
                            case 1: CurFanIndex = 3; break;
                            case 2: CurFanIndex = 4; break;
                        }
                        // Silent mode (FanModeIndex 1) has five points per curve and its own view
                        // type. The other presets use four points in _View_SamrtFAN, and whichever
                        // view is not in use is collapsed.
                        if (FanModeIndex == 1)
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                _View_SamrtFAN_Silent[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                            }
                            _View_SamrtFAN[i].Visibility = Visibility.Collapsed;
                            _View_SamrtFAN_Silent[i].Visibility = Visibility.Visible;
                        }
                        else
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                _View_SamrtFAN[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                            }
                            _View_SamrtFAN[i].Visibility = Visibility.Visible;
                            _View_SamrtFAN_Silent[i].Visibility = Visibility.Collapsed;
                        }
                        _View_SamrtFAN_Customize[i].Visibility = Visibility.Collapsed;
                    }
                }
                // CalculBallPoint recomputes every row on each call. This loop leaves CurFanIndex
                // at 4 before ThreadUpdateUI runs.
                for (int i = 0; i < 5; i++)
                {
                    CurFanIndex = i;
                    CalculBallPoint();
                }
                ThreadUpdateUI(true);
            }));
        }
        /// <summary>
        /// Converts each curve point of the current mode into a 32 by 32 pixel hit box [left, top,
        /// right, bottom] centred on the ball. x is temperature × 6 and y is (100 − duty) × 3.15,
        /// so duty 100 sits at the top. For T 40 and D 60: left = 40·6−16 = 224, top =
        /// (100−60)·3.15−16 = 110, right = 256, bottom = 142.
        /// </summary>
        private void CalculBallPoint()
        {
            for (int i = 0; i < 5; i++)
            {
                // Silent curves fill five boxes per row and the others four, so CurBorderPoint[i]
                // needs room for five entries when Silent is active. A fresh array is allocated
                // for each box.
                if (FanModeIndex == 1)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        CurBorderPoint[i][j] = new double[] { 0, 0, 0, 0 };
                        CurBorderPoint[i][j][0] = _Struct_Coreliquid[FanModeIndex][i].Level_T[j] * 6 - 16;
                        CurBorderPoint[i][j][1] = (100 - _Struct_Coreliquid[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32;
                        CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32;
                    }
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        CurBorderPoint[i][j] = new double[] { 0, 0, 0, 0 };
                        CurBorderPoint[i][j][0] = _Struct_Coreliquid[FanModeIndex][i].Level_T[j] * 6 - 16;
                        CurBorderPoint[i][j][1] = (100 - _Struct_Coreliquid[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32;
                        CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32;
                    }
                }
            }
        }
        /// <summary>
        /// Shows the tooltip for ball FanIndex of the current row in the given view, or hides it
        /// for -1. Text and position are rebuilt only when the tip was not visible or the ball
        /// changed, so repeated calls for the same ball do no work.
        /// </summary>
        private void Show_FAN_Tip(int FanIndex, int VieiwIndex)
        {
            //FanIndex: ball index, -1(Hide); VieiwIndex: 0(Smart_Radiator), 1(Smart_Pump), 2(Smart_CPU)
            if (FanIndex == -1)
            {
                if (Grid_Tip.Visibility != Visibility.Hidden)
                    Grid_Tip.Visibility = Visibility.Hidden;
            }
            else
            {
                if (Grid_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                {
                    FanTipIndex = FanIndex;
                    Grid_Tip.Visibility = Visibility.Visible;
                    double Left = 0, Top = 0, Right = 0, Bottom = 0;
                    // The text is duty %, then temperature in °C and its Fahrenheit value rounded
                    // by Convert.ToInt32. For T 40 and D 60 it reads "60% 40°C/104°F" (40 × 9 / 5
                    // + 32 = 104).
                    string Speed = string.Format("{0}% {1}°C/{2}°F", _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FanIndex], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex], (Convert.ToInt32(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex] * 9.0 / 5) + 32));
                    Label_FAN_Tip.Text = Speed;
                    if (VieiwIndex == 0)
                    {
                        // The tip's top-left corner sits 90 pixels right of and 40 pixels below
                        // the ball box's bottom-right corner, offset by the view canvas margin.
                        // This relies on CalculBallPoint having run for the current mode.
                        Left = Canvas_Smart_Radiator.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                        Top = Canvas_Smart_Radiator.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                    }
                    else if (VieiwIndex == 1)
                    {
                        Left = Canvas_Smart_Pump.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                        Top = Canvas_Smart_Pump.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                    }
                    else
                    {
                        Left = Canvas_Smart_CPU.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                        Top = Canvas_Smart_CPU.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                    }
                    // The right and bottom margins size the tip to its text: 18 pixels per
                    // character wide and 50 pixels tall, measured from CanvasMain's width and
                    // height. The 14-character "60% 40°C/104°F" gets 252 pixels.
                    Right = CanvasMain.Width - Left - Speed.Length * 18;
                    Bottom = CanvasMain.Height - Top - 50;
                    Grid_Tip.Margin = new Thickness(Left, Top, Right, Bottom);
                }
            }
        }
        /// <summary>
        /// Starts a drag. It hides the tip, converts the click into curve units, and sets
        /// FocusIndex to the first ball of the current row within tolerance, or -1 if none is close
        /// enough.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid_Tip.Visibility = Visibility.Hidden;
            int index = 0;
            // The sender type is chosen from MainData.sFanMode, which RdMode_Click sets, and
            // "Customize" is tested before "Silent". The sender must be of the matching view type
            // with an int Tag indexing that view array, or the cast fails.
            if (MainData.sFanMode.Contains("Customize"))
            {
                index = (int)(sender as View_SamrtFAN_Customize).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN_Customize[index]);
            }
            else if (MainData.sFanMode.Contains("Silent"))
            {
                index = (int)(sender as View_SamrtFAN_Silent).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN_Silent[index]);
            }
            else
            {
                index = (int)(sender as View_SamrtFAN).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN[index]);
            }
            // Inverse of the mapping in CalculBallPoint: X / 6 gives temperature, and (315 − Y) /
            // 3.15 gives duty, clamped at 0 below the chart. Convert.ToByte rounds to nearest and
            // throws OverflowException outside 0–255. A click at (241, 130) gives T 40 and D 59.
            MoveT = Convert.ToByte(CurPoint.X / 6);
            MoveD = Convert.ToByte(Math.Max(0d, (100 * 3.15 - CurPoint.Y) / 3.15));
            FocusIndex = -1;
            // Silent curves have five balls; all other modes have four.
            int ColumnCount = (FanModeIndex == 1 ? 5 : 4);
            for (int i = 0; i < ColumnCount; i++)
            {//判断焦点落在哪一个小球上
                // A ball is hit when both values differ by less than 3 units. With the click
                // above, a ball at T 40, D 60 differs by 0 and 1 and is picked. The search uses
                // CurFanIndex, which this handler does not change.
                if (Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] - MoveT) < 3 && Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] - MoveD) < 3)
                {
                    FocusIndex = i;
                    break;
                }
            }
        }
        /// <summary>
        /// Ends a drag. When a ball was grabbed, the hit boxes are recomputed. In the custom mode
        /// (FanModeIndex 4), the reset buttons are then checked the same way RdMode_Click does,
        /// with CurFanIndex picking the group.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                if (FanModeIndex == 4)
                {
                    bool ResetByMyself = false;
                    switch (CurFanIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                            if (bt_Reset1.Visibility == Visibility.Collapsed)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_Coreliquid[4][i].Level_T[j] != Array_FanMode[4][i][j, 0] ||
                                            _Struct_Coreliquid[4][i].Level_D[j] != Array_FanMode[4][i][j, 1])
                                        {
                                            ResetByMyself = true;
                                            break;
                                        }
                                    }
                                    if (ResetByMyself)
                                        break;
                                }
                                if (ResetByMyself)
                                {
                                    bt_Reset1.Visibility = Visibility.Visible;
                                    ResetButton[0] = true;
                                }
                            }
                            break;
                        case 3:
                            if (bt_Reset2.Visibility == Visibility.Collapsed)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    if (_Struct_Coreliquid[4][3].Level_T[j] != Array_FanMode[4][3][j, 0] ||
                                        _Struct_Coreliquid[4][3].Level_D[j] != Array_FanMode[4][3][j, 1])
                                    {
                                        ResetByMyself = true;
                                        break;
                                    }
                                }
                                if (ResetByMyself)
                                {
                                    bt_Reset2.Visibility = Visibility.Visible;
                                    ResetButton[1] = true;
                                }
                            }
                            break;
                        case 4:
                            if (bt_Reset3.Visibility == Visibility.Collapsed)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    if (_Struct_Coreliquid[4][4].Level_T[j] != Array_FanMode[4][4][j, 0] ||
                                        _Struct_Coreliquid[4][4].Level_D[j] != Array_FanMode[4][4][j, 1])
                                    {
                                        ResetByMyself = true;
                                        break;
                                    }
                                }
                                if (ResetByMyself)
                                {
                                    bt_Reset3.Visibility = Visibility.Visible;
                                    ResetButton[2] = true;
                                }
                            }
                            break;
                    }
                }
            }
            // Cleared whether or not a ball was grabbed, so the next press starts with no focus.
            FocusIndex = -1;
        }
    }
}
