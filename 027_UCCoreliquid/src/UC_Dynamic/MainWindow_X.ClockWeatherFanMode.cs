/*
 * Handles part of the cooling-device LCD and fan screens: picking a banner image for the image
 * editor, keeping the vertical and horizontal clock-style choices in step, turning the live
 * weather preview on or off, and switching fan modes. The fan part keeps its curve points in
 * _Struct_Coreliquid[mode][fan] as Level_T and Level_D pairs, with default values in
 * Array_FanMode. From those points CalculBallPoint builds the hit boxes in CurBorderPoint, which
 * the tooltip and the mouse handlers then read. FanModeIndex, CurFanIndex, FocusIndex and the
 * ResetButton flags are shared by these handlers, and the mouse handlers choose the curve view by
 * the MainData.sFanMode text that RdMode_Click writes. Most handlers do nothing until bInitial is
 * true.
 */
namespace UC_Dynamic
{
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using CGIFReaderLib;
    using CS_CommonAPI;
    using System.Drawing;
    using System.Net.NetworkInformation;
    using System.Windows.Threading;
    using System.Management;
    using CSJ_HelperLib.PELRAVEL_EC;
    using System.Windows.Media.Animation;

    public partial class MainWindow_X : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Clears the LCD folder, asks the user for an image and hands it to ImageEditor under the
        /// "Banner" key. GIF files get a size limit and a loading animation; other files enable the
        /// editor's OK button at once.
        /// </summary>
        public void OpenBannerFile()
        {
            // Every file already in the folder is deleted before the dialog opens, so it is
            // emptied even if the user then cancels. GetFiles needs the folder to exist, and
            // nothing here catches its exception.
            string[] Tempfile = Directory.GetFiles("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\");

            // Each delete has its own try, so a locked or read-only file is skipped and the
            // remaining files are still tried.
            for (int i = 0; i < Tempfile.Length; i++)
            {
                try
                {
                    if (File.Exists(Tempfile[i])) { File.Delete(Tempfile[i]); }
                }

                catch { }
            }


            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            //// Default file extension
            dlg.DefaultExt = ".bmp";
            // The dialog matches these extensions regardless of case, which is why the GIF test
            // below lowercases the name first.
            dlg.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF";

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool, so comparing to true treats both false (cancel)
            // and null as no choice, and nothing else runs.
            if (result == true)
            {
                // Any path containing ".gif" in any case takes this branch, and the test looks at
                // the whole path rather than only its ending.
                if (dlg.FileName.ToLower().Contains(".gif"))
                {
                    // The loading canvas and storyboard run, and OK stays disabled, while the GIF
                    // is being read; on this branch this method only turns them back off when it
                    // exits early.
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    ImageEditor.Button_OK.IsEnabled = false;
                    ImageEditor.Button_OK.IsEnabled = false;

                    FileInfo tempinfo = new FileInfo(dlg.FileName);
                    // Integer division truncates to whole megabytes, so the limit allows anything
                    // below 21 MiB. For example, 21,500,000 bytes / 1024 = 20996, and / 1024 = 20,
                    // which is not > 20 and is accepted. 22,020,096 bytes gives 21 and is
                    // rejected.
                    long FileSize = tempinfo.Length / 1024 / 1024;
                    if (FileSize > 20)
                    {
                        MessageBox.Show("The .gif file is bigger than 20 MB");
                        // This hides the image editor along with the loading canvas.
                        gridEditImage.Visibility = Visibility.Collapsed;
                        // Reverses every step of the loading state set up above, so the control
                        // goes back to how it was before the GIF was chosen.
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        story.Stop();
                        ImageEditor.Button_OK.IsEnabled = true;
                        return;
                    }
                }
                else
                {
                    ImageEditor.Button_OK.IsEnabled = true;
                }

                // InputImage runs before the failure flag is read, so bUploadGifFail must be set
                // by the time it returns for the check below to catch it.
                ImageEditor.InputImage(dlg.FileName, "Banner");

                // The flag is cleared here after it is acted on, so a later successful open is not
                // treated as failed.
                if (bUploadGifFail)
                {
                    // 開啟檔案來源和無效，不顯示ImageEditor
                    gridEditImage.Visibility = Visibility.Collapsed;
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    story.Stop();
                    ImageEditor.Button_OK.IsEnabled = true;
                    bUploadGifFail = false;
                    DataCenter.bOpenFileSta = true;
                    return;
                }
                else
                {
                    // On success only the editor grid is shown. For a GIF the loading canvas,
                    // storyboard and disabled OK button are left as they are.
                    gridEditImage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The vertical clock radio buttons use the last character of their name, 1 to 5, as the
        /// clock type. Each button sets the vertical preview and then re-checks the matching
        /// horizontal button, so both orientations show the same style.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            System.Windows.Controls.RadioButton rd = sender as System.Windows.Controls.RadioButton;
            // The name must end in a digit or Convert.ToInt32 throws. A digit with no case below
            // still sets CurrentClockType but leaves the preview unchanged.
            string index = rd.Name.Substring(rd.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(index);
            switch (index)
            {
                case "1":
                    {
                        LCD_previewV.Source = DefaultClockV1.Source;
                        // bClockEvent is true only while this handler, or its horizontal twin, is
                        // re-checking the partner button. The handler fired by that re-check
                        // updates its own preview and stops here, so the two handlers do not keep
                        // calling each other.
                        if (bClockEvent) break;

                        bClockEvent = true;
                        // Setting false and then true makes the partner raise Checked even if it
                        // was already checked. For example, checking V3 sets LCD_previewV to
                        // DefaultClockV3, RdbDefaultClockH_Checked then sets LCD_previewH to
                        // DefaultClockH3 and breaks, and the flag is cleared.
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                        break;
                    }
                case "2":
                    {
                        LCD_previewV.Source = DefaultClockV2.Source;
                        if (bClockEvent) break;

                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                        break;
                    }
                case "3":

                    LCD_previewV.Source = DefaultClockV3.Source;
                    if (bClockEvent) break;

                    bClockEvent = true;
                    rdbDefaultClockH3.IsChecked = false;
                    rdbDefaultClockH3.IsChecked = true;
                    bClockEvent = false;
                    break;
                case "4":

                    LCD_previewV.Source = DefaultClockV4.Source;
                    if (bClockEvent) break;

                    bClockEvent = true;
                    rdbDefaultClockH4.IsChecked = false;
                    rdbDefaultClockH4.IsChecked = true;
                    bClockEvent = false;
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
        /// Mirror of RdbDefaultClockV_Checked for the horizontal buttons. It sets LCD_previewH and
        /// re-checks the vertical button with the same digit, guarded by the same bClockEvent flag.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            System.Windows.Controls.RadioButton rd = sender as System.Windows.Controls.RadioButton;
            string index = rd.Name.Substring(rd.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(index);
            switch (index)
            {
                case "1":
                    {
                        LCD_previewH.Source = DefaultClockH1.Source;
                        // When this run was started by the vertical handler, only the horizontal
                        // preview and CurrentClockType are updated.
                        if (bClockEvent) break;

                        bClockEvent = true;
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                        break;
                    }
                case "2":
                    {
                        LCD_previewH.Source = DefaultClockH2.Source;
                        if (bClockEvent) break;

                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                        break;
                    }
                case "3":

                    LCD_previewH.Source = DefaultClockH3.Source;
                    if (bClockEvent) break;

                    bClockEvent = true;
                    rdbDefaultClockV3.IsChecked = false;
                    rdbDefaultClockV3.IsChecked = true;
                    bClockEvent = false;
                    break;
                case "4":

                    LCD_previewH.Source = DefaultClockH4.Source;
                    if (bClockEvent) break;

                    bClockEvent = true;
                    rdbDefaultClockV4.IsChecked = false;
                    rdbDefaultClockV4.IsChecked = true;
                    bClockEvent = false;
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
        /// Turns on the live weather preview. With no usable network it shows the weather-off
        /// message and unchecks the box; otherwise it restarts the animated weather GIF for the
        /// current panel direction.
        /// </summary>
        private void CkbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            if (!CheckNetworkAdapterAvailable())
            {
                gr_MessageBox.Visibility = Visibility.Visible;
                PopMessage.Visibility = Visibility.Visible;
                // The text comes from a resource lookup; if the key is not found, TryFindResource
                // returns null and the message is left empty.
                PopMessage.tb_Message.Text = TryFindResource("CoreliquidStringWeatherOffInfo") as string;
                (sender as System.Windows.Controls.CheckBox).IsChecked = false;
                // Unchecking the box from true raises its Unchecked event, so CkbWeather_Unchecked
                // runs before this return and puts the preview into its off state.
                return;
            }

            LCD_Weather_Location.Text = "";
            bUpdateWeather = true;

            // 關閉預覽動畫
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

            DataCenter.bSseries = false;
            int CurrentDirectionIndex = Panel_DirectionSetting.CurrentDirection;
            // Directions 1 and 3 use the horizontal canvas and GIF; every other direction value
            // uses the vertical ones.
            if (CurrentDirectionIndex == 1 || CurrentDirectionIndex == 3)
            {
                // A new parser is created each time instead of reusing the stopped one, and the
                // old field value is replaced.
                _CGIFParseH = new CGIFParse();
                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                _CGIFParseH.Start();
            }
            else
            {
                _CGIFParseV = new CGIFParse();
                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();
            }

            LCD_Weather_imgLocation.Visibility = Visibility.Visible;
            gridWeatherOn.Visibility = Visibility.Visible;
            gridWeatherOff.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Reports whether some adapter looks actually connected. It needs an interface that is up,
        /// is neither loopback nor tunnel, has neither of the two adapter descriptions, and has
        /// sent and received at least one byte.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            try
            {
                // GetIsNetworkAvailable is checked first, so when the system reports no network
                // the adapters are never listed and the result is false.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    NetworkInterface[] fNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                    if (fNetworkInterfaces != null)
                    {
                        // The first interface that passes all the tests returns true, so the order
                        // of interfaces does not change the result.
                        for (int i = 0; i < fNetworkInterfaces.Count<NetworkInterface>(); i++)
                        {
                            // Physical Ethernet Adapter only. 
                            if (fNetworkInterfaces[i].OperationalStatus == OperationalStatus.Up &&
                                fNetworkInterfaces[i].NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                fNetworkInterfaces[i].NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                                fNetworkInterfaces[i].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0 &&
                                fNetworkInterfaces[i].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                // IPv4 counters are tried first. If either is zero, the general IP
                                // counters for the same adapter are checked before moving on.
                                var statistics = fNetworkInterfaces[i].GetIPv4Statistics();

                                if ((statistics != null) && (statistics.BytesReceived > 0) &&
                                    (statistics.BytesSent > 0))
                                {
                                    return true;
                                }

                                var statistics1 = fNetworkInterfaces[i].GetIPStatistics();

                                if ((statistics1 != null) && (statistics1.BytesReceived > 0) &&
                                    (statistics1.BytesSent > 0))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // This is reached when no adapter qualified. Because the catch surrounds the whole
            // loop, an exception from any interface also ends the scan here with false.
            return false;
        }

        /// <summary>
        /// Turns the weather preview off: it stops weather updates and both GIF animations, puts
        /// the disabled weather image in the preview for the current direction, and switches the
        /// on/off panels.
        /// </summary>
        private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            bUpdateWeather = false;

            // 關閉預覽動畫
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

            // 改成OFF圖片
            int CurrentDirectionIndex = Panel_DirectionSetting.CurrentDirection;
            // Uses the same direction rule as CkbWeather_Checked: 1 or 3 means the horizontal
            // preview, anything else the vertical one.
            if (CurrentDirectionIndex == 1 || CurrentDirectionIndex == 3)
            {
                // Only the preview for the current direction gets the disabled image. The other
                // preview keeps whatever Source it had.
                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_h.png"));
            }
            else
            {
                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_v.png"));
            }
            LCD_Weather_Location.Text = "";

            LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
            gridWeatherOn.Visibility = Visibility.Collapsed;
            gridWeatherOff.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Applies a fan-mode radio button: it sets the mode index and the mode text, reloads the
        /// curve points for that mode, updates the curve views and backgrounds, and rebuilds hit
        /// boxes. The work is queued with BeginInvoke, so it runs on the dispatcher after the click
        /// event has returned.
        /// </summary>
        private void RdMode_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                System.Windows.Controls.RadioButton rdb = sender as System.Windows.Controls.RadioButton;
                // The sFanMode strings set here are the ones the mouse handlers later test with
                // Contains to pick the curve view type.
                switch (rdb.Name)
                {
                    case "rdbBalance":
                        bt_Reset1.Visibility = Visibility.Collapsed;
                        bt_Reset2.Visibility = Visibility.Collapsed;
                        bt_Reset3.Visibility = Visibility.Collapsed;
                        FanModeIndex = (byte)FanSelectMode.Balance;
                        MainData.sFanMode = "Balance";
                        break;
                    case "rdbSilent":
                        bt_Reset1.Visibility = Visibility.Collapsed;
                        bt_Reset2.Visibility = Visibility.Collapsed;
                        bt_Reset3.Visibility = Visibility.Collapsed;
                        FanModeIndex = (byte)FanSelectMode.Silent;
                        MainData.sFanMode = "Silent";
                        break;
                    case "rdbGameMode":
                        bt_Reset1.Visibility = Visibility.Collapsed;
                        bt_Reset2.Visibility = Visibility.Collapsed;
                        bt_Reset3.Visibility = Visibility.Collapsed;
                        FanModeIndex = (byte)FanSelectMode.GameMode;
                        MainData.sFanMode = "GameMode";
                        break;
                    case "rdbCustomize":
                        // Only Customize shows the reset buttons, and then just the ones whose
                        // ResetButton flag was already set. The other modes hide all three.
                        bt_Reset1.Visibility = ResetButton[0] ? Visibility.Visible : Visibility.Collapsed;
                        bt_Reset2.Visibility = ResetButton[1] ? Visibility.Visible : Visibility.Collapsed;
                        bt_Reset3.Visibility = ResetButton[2] ? Visibility.Visible : Visibility.Collapsed;
                        FanModeIndex = (byte)FanSelectMode.Custermize;
                        MainData.sFanMode = "Customize";
                        break;
                }

                #region --- Restore Data ---
                // Customize branch: saved points are read from the registry, the customize curve
                // views are shown, and reset buttons are turned on for any curve that differs from
                // its defaults.
                if (rdb.Name.Contains("Customize"))
                {
                    for (int i = 0; i < (int)FanIndex.Max; i++)
                    {
                        // A fan with no registry key keeps the points it already has in
                        // _Struct_Coreliquid.
                        if (C_Registry.IsKeyExist(string.Format(@"Component\Coreliquid\Fan\Fan{0}", i)))
                        {
                            for (int j = 1; j <= 4; j++)
                            {
                                // Four stored pairs, T1..T4 and D1..D4, fill point slots 0..3. The
                                // cast keeps only the low byte, so a stored 300 would become 44.
                                _Struct_Coreliquid[FanModeIndex][i].Level_T[j - 1] = (byte)C_Registry.GetKeyIntValue(string.Format(@"Component\Coreliquid\Fan\Fan{0}", i), "T" + j);
                                _Struct_Coreliquid[FanModeIndex][i].Level_D[j - 1] = (byte)C_Registry.GetKeyIntValue(string.Format(@"Component\Coreliquid\Fan\Fan{0}", i), "D" + j);
                            }
                        }
                    }

                    // A value of 1 selects the background images whose resource keys end in "_f";
                    // any other value uses the plain keys.
                    if (DataCenter.CurrentDegree_Temp == 1)
                    {
                        Image_Smart_Radiator.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator_f") as ImageSource;
                        Image_Smart_Pump.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump_f") as ImageSource;
                        Image_Smart_CPU.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_f") as ImageSource;
                    }
                    else
                    {
                        Image_Smart_Radiator.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource;
                        Image_Smart_Pump.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource;
                        Image_Smart_CPU.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as ImageSource;
                    }

                    Canvas_FanSettingLine.Visibility = Visibility.Visible;
                    tb_CustomizeFan.Visibility = Visibility.Visible;
                    tb_FanWarning.Visibility = Visibility.Visible;
                    // The views are fewer than the fans. View 0 shows fan 0, view 1 shows fan 3
                    // and view 2 shows fan 4. A view index past 2 would keep the previous
                    // CurFanIndex.
                    for (int i = 0; i < (int)FanMode.Max; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                CurFanIndex = 0;
                                break;
                            case 1:
                                CurFanIndex = 3;
                                break;
                            case 2:
                                CurFanIndex = 4;
                                break;
                        }

                        // SetBallPoints
                        for (int j = 0; j < 4; j++)
                        {
                            _View_SamrtFAN_Customize[i].SetSmartBall(j + 1,
                                                                     _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j],
                                                                     _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                        }

                        // Set Visibility
                        _View_SamrtFAN[i].Visibility = Visibility.Hidden;
                        _View_SamrtFAN_Silent[i].Visibility = Visibility.Hidden;
                        _View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;

                        // Set Reset Button
                        bool bCheck = false;
                        // Reset buttons are only turned on here, never off. Each check runs only
                        // while its button is still collapsed, and stops at the first point that
                        // differs from Array_FanMode.
                        switch (CurFanIndex)
                        {
                            case 0:
                            case 1:
                            case 2:
                                if (bt_Reset1.Visibility == Visibility.Collapsed)
                                {
                                    // Button 1 covers fans 0, 1 and 2 together, so any difference
                                    // in any of their four points turns it on.
                                    for (int k = 0; k < 3; k++)
                                    {
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (_Struct_Coreliquid[(int)FanSelectMode.Custermize][k].Level_T[j] != Array_FanMode[(int)FanSelectMode.Custermize][k][j, 0] ||
                                                _Struct_Coreliquid[(int)FanSelectMode.Custermize][k].Level_D[j] != Array_FanMode[(int)FanSelectMode.Custermize][k][j, 1])
                                            {
                                                bCheck = true;
                                                break;
                                            }
                                        }
                                        if (bCheck) break;
                                    }

                                    if (bCheck)
                                    {
                                        bt_Reset1.Visibility = Visibility.Visible;
                                        ResetButton[0] = true;
                                    }
                                }
                                break;
                            case 3:
                                // Button 2 covers fan 3 alone, compared over its four points.
                                if (bt_Reset2.Visibility == Visibility.Collapsed)
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_Coreliquid[(int)FanSelectMode.Custermize][3].Level_T[j] != Array_FanMode[(int)FanSelectMode.Custermize][3][j, 0] ||
                                            _Struct_Coreliquid[(int)FanSelectMode.Custermize][3].Level_D[j] != Array_FanMode[(int)FanSelectMode.Custermize][3][j, 1])
                                        {
                                            bCheck = true;
                                            break;
                                        }
                                    }

                                    if (bCheck)
                                    {
                                        bt_Reset2.Visibility = Visibility.Visible;
                                        ResetButton[1] = true;
                                    }
                                    break;
                                }
                                break;
                            case 4:
                                // Button 3 covers fan 4 alone, compared over its four points.
                                if (bt_Reset3.Visibility == Visibility.Collapsed)
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_Coreliquid[(int)FanSelectMode.Custermize][4].Level_T[j] != Array_FanMode[(int)FanSelectMode.Custermize][4][j, 0] ||
                                            _Struct_Coreliquid[(int)FanSelectMode.Custermize][4].Level_D[j] != Array_FanMode[(int)FanSelectMode.Custermize][4][j, 1])
                                        {
                                            bCheck = true;
                                            break;
                                        }
                                    }

                                    if (bCheck)
                                    {
                                        bt_Reset3.Visibility = Visibility.Visible;
                                        ResetButton[2] = true;
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Restore Data  
                    for (int i = 0; i < (int)FanSelectMode.Custermize; i++)
                    {
                        for (int j = 0; j < (int)FanIndex.Max; j++)
                        {
                            // Silent curves have five points and the other presets four, so
                            // Silent's level arrays and defaults must hold at least five entries.
                            if (i == (int)FanSelectMode.Silent)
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
                    ClickIndex = 0;
                    CurFanIndex = 0;

                    // Presets use one background image for all three panels, with the same "_f"
                    // key rule as the Customize branch.
                    if (DataCenter.CurrentDegree_Temp == 1)
                    {
                        Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                        Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                        Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                    }
                    else
                    {
                        Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                        Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                        Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                    }

                    Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
                    tb_CustomizeFan.Visibility = Visibility.Collapsed;
                    tb_FanWarning.Visibility = Visibility.Collapsed;
                    for (int i = 0; i < (int)FanMode.Max; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                CurFanIndex = 0;
                                break;
                            case 1:
                                CurFanIndex = 3;
                                break;
                            case 2:
                                CurFanIndex = 4;
                                break;
                        }

                        // Set Ball Points
                        if (FanModeIndex == (int)FanSelectMode.Silent)
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                _View_SamrtFAN_Silent[i].SetSmartBall(j + 1,
                                                                      _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j],
                                                                      _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                            }

                            _View_SamrtFAN[i].Visibility = Visibility.Hidden;
                            _View_SamrtFAN_Silent[i].Visibility = Visibility.Visible;
                        }
                        else
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                _View_SamrtFAN[i].SetSmartBall(j + 1,
                                                               _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j],
                                                               _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                            }

                            _View_SamrtFAN[i].Visibility = Visibility.Visible;
                            _View_SamrtFAN_Silent[i].Visibility = Visibility.Hidden;
                        }
                        _View_SamrtFAN_Customize[i].Visibility = Visibility.Hidden;
                    }
                }

                // CalculBallPoint rebuilds boxes for all five fans itself, so this loop mainly
                // leaves CurFanIndex at the last fan index, FanIndex.Max - 1, for the handlers
                // that run later.
                for (int i = 0; i < (int)FanIndex.Max; i++)
                {
                    CurFanIndex = (byte)i;
                    CalculBallPoint();
                }
                // Called only after the points and hit boxes are up to date.
                ThreadUpdateUI(true);
                #endregion

            }));
        }

        /// <summary>
        /// Builds a 32×32 hit box around every curve point of fans 0 to 4 in the current mode: 5
        /// points for Silent and 4 otherwise. X is temperature × 6 and Y is (100 − duty) × 3.15, so
        /// 0% duty sits at the bottom.
        /// </summary>
        private void CalculBallPoint()
        {
            for (int i = 0; i < 5; i++)
            {
                if (FanModeIndex == (int)FanSelectMode.Silent)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        // A new array per point replaces any earlier box, so the result depends
                        // only on the current Level values. CurBorderPoint must already have five
                        // fan rows with room for the points.
                        CurBorderPoint[i][j] = new double[4];
                        // Worked example: T = 50 and D = 40 give Left = 300 − 16 = 284 and Top =
                        // 60 × 3.15 − 16 = 173, so Right = 316 and Bottom = 205.
                        CurBorderPoint[i][j][(int)PointIndex.Left] = _Struct_Coreliquid[FanModeIndex][i].Level_T[j] * 6 - 16;
                        CurBorderPoint[i][j][(int)PointIndex.Top] = (100 - _Struct_Coreliquid[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][(int)PointIndex.Right] =
                            CurBorderPoint[i][j][(int)PointIndex.Left] + 32;
                        CurBorderPoint[i][j][(int)PointIndex.Bottom] =
                            CurBorderPoint[i][j][(int)PointIndex.Top] + 32;
                    }
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        CurBorderPoint[i][j] = new double[4];
                        CurBorderPoint[i][j][(int)PointIndex.Left] = _Struct_Coreliquid[FanModeIndex][i].Level_T[j] * 6 - 16;
                        CurBorderPoint[i][j][(int)PointIndex.Top] = (100 - _Struct_Coreliquid[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][(int)PointIndex.Right] =
                            CurBorderPoint[i][j][(int)PointIndex.Left] + 32;
                        CurBorderPoint[i][j][(int)PointIndex.Bottom] =
                            CurBorderPoint[i][j][(int)PointIndex.Top] + 32;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the value tooltip for one curve point. Despite its name, FanIndex is the
        /// point slot within fan CurFanIndex, and −1 hides the tip. VieiwIndex picks which panel
        /// the tip is placed over.
        /// </summary>
        private void Show_FAN_Tip(int FanIndex, int VieiwIndex)
        {
            if (FanIndex == -1)
            {
                if (Grid_Tip.Visibility != Visibility.Hidden)
                {
                    Grid_Tip.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // The tip is rebuilt only when it is hidden or the point changed, so repeated
                // calls for the same point leave it as it is.
                if ((Grid_Tip.Visibility != Visibility.Visible) || (FanIndex != FanTipIndex))
                {
                    #region --- Content ---
                    FanTipIndex = FanIndex;
                    Grid_Tip.Visibility = Visibility.Visible;

                    double dTemp = 0;
                    double dyTemp = 0;
                    double drTemp = 0;
                    double dbTemp = 0;
                    // The text is duty, Celsius, then Fahrenheit as T × 9/5 + 32 rounded by
                    // Convert.ToInt32. For example, D = 60 and T = 35 give "60% 35°C/95°F"; T = 33
                    // gives 91.4, shown as 91.
                    string stemp = string.Format("{0}% {1}°C/{2}°F",
                              _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FanIndex],
                              _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex],
                              Convert.ToInt32(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex] * 9.0 / 5.0 + 32.0));
                    Label_FAN_Tip.Text = stemp;
                    #endregion

                    #region --- Locaton ---
                    // 0 selects the radiator canvas, 1 the pump canvas, and any other value the
                    // CPU canvas. The tip is offset 90 px right and 40 px down from the point
                    // box's bottom-right corner inside that canvas.
                    if (VieiwIndex == 0)
                    {
                        dTemp = (Canvas_Smart_Radiator.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][(int)PointIndex.Right]) + 90;
                        dyTemp = (Canvas_Smart_Radiator.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][(int)PointIndex.Bottom]) + 40;
                    }
                    else if (VieiwIndex == 1)
                    {
                        dTemp = (Canvas_Smart_Pump.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][(int)PointIndex.Right]) + 90;
                        dyTemp = (Canvas_Smart_Pump.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][(int)PointIndex.Bottom]) + 40;
                    }
                    else
                    {
                        dTemp = (Canvas_Smart_CPU.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][(int)PointIndex.Right]) + 90;
                        dyTemp = (Canvas_Smart_CPU.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][(int)PointIndex.Bottom]) + 40;
                    }

                    // The right margin estimates the tip's width as 18 px per character, and the
                    // bottom margin leaves 50 px of height. Both are measured from CanvasMain's
                    // Width and Height.
                    drTemp = CanvasMain.Width - dTemp - stemp.Length * 18;
                    dbTemp = CanvasMain.Height - dyTemp - 50;
                    Grid_Tip.Margin = new Thickness(dTemp, dyTemp, drTemp, dbTemp);
                    #endregion
                }
            }
        }

        #region --- FAN Mouse Event ---
        /// <summary>
        /// On mouse down, converts the click position to temperature and duty and looks for a
        /// nearby point on the current fan's curve. FocusIndex records the match for the mouse-up
        /// handler.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Grid_Tip.Visibility = Visibility.Hidden;

            // Get Ball Position
            int FanIndex = 0;
            // The sender is cast to the view type that matches the mode text, and its Tag must be
            // a boxed int giving that view's index. A mismatch in either would make the cast or
            // the unboxing fail.
            if (MainData.sFanMode.Contains("Customize"))
            {
                FanIndex = (int)(sender as View_SamrtFAN_Customize).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN_Customize[FanIndex]);
            }
            else if (MainData.sFanMode.Contains("Silent"))
            {
                FanIndex = (int)(sender as View_SamrtFAN_Silent).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN_Silent[FanIndex]);
            }
            else
            {
                FanIndex = (int)(sender as View_SamrtFAN).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN[FanIndex]);
            }

            // Transform Ball Position
            MoveT = Convert.ToByte(CurPoint.X / 6);
            MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));

            // Check Value Of Ball Position
            FocusIndex = -1;
            // The first point within 2 units on both axes wins. Points are checked in slot order,
            // and FocusIndex stays −1 when none is close enough.
            int iMax = FanModeIndex == (int)FanSelectMode.Silent ? 5 : 4;
            for (int i = 0; i < iMax; i++)
            {
                if ((Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] - MoveT) < 3) &&
                    (Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] - MoveD) < 3))
                {
                    FocusIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// On mouse up after a point was picked, rebuilds the hit boxes from the current Level
        /// values. In Customize mode it also turns on any reset button whose curve now differs from
        /// its defaults.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CalculBallPoint();

                // Determine enable the reset button of FAN Page
                if (FanModeIndex == (int)FanSelectMode.Custermize)
                {
                    bool bCheck = false;
                    // Same grouping as in RdMode_Click: fans 0 to 2 share button 1, fan 3 uses
                    // button 2 and fan 4 uses button 3. Buttons are only ever turned on here.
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
                                        if (_Struct_Coreliquid[(int)FanSelectMode.Custermize][i].Level_T[j] != Array_FanMode[(int)FanSelectMode.Custermize][i][j, 0] ||
                                            _Struct_Coreliquid[(int)FanSelectMode.Custermize][i].Level_D[j] != Array_FanMode[(int)FanSelectMode.Custermize][i][j, 1])
                                        {
                                            bCheck = true;
                                            break;
                                        }
                                    }
                                    if (bCheck) break;
                                }

                                if (bCheck)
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
                                    if (_Struct_Coreliquid[(int)FanSelectMode.Custermize][3].Level_T[j] != Array_FanMode[(int)FanSelectMode.Custermize][3][j, 0] ||
                                        _Struct_Coreliquid[(int)FanSelectMode.Custermize][3].Level_D[j] != Array_FanMode[(int)FanSelectMode.Custermize][3][j, 1])
                                    {
                                        bCheck = true;
                                        break;
                                    }
                                }

                                if (bCheck)
                                {
                                    bt_Reset2.Visibility = Visibility.Visible;
                                    ResetButton[1] = true;
                                }
                                break;
                            }
                            break;
                        case 4:
                            if (bt_Reset3.Visibility == Visibility.Collapsed)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    if (_Struct_Coreliquid[(int)FanSelectMode.Custermize][4].Level_T[j] != Array_FanMode[(int)FanSelectMode.Custermize][4][j, 0] ||
                                        _Struct_Coreliquid[(int)FanSelectMode.Custermize][4].Level_D[j] != Array_FanMode[(int)FanSelectMode.Custermize][4][j, 1])
                                    {
                                        bCheck = true;
                                        break;
                                    }
                                }

                                if (bCheck)
                                {
                                    bt_Reset3.Visibility = Visibility.Visible;
                                    ResetButton[2] = true;
                                }
                            }
                            break;
                    }
                }
            }
            // Cleared on every mouse up, so a later release without a new mouse-down match changes
            // nothing.
            FocusIndex = -1;
        }
        #endregion
    }
}
