/*
 * Handles several panels of the control: picking a banner image file, keeping vertical and
 * horizontal clock-style choices in step, switching a live-weather preview on and off, and editing
 * fan curves. Fan curves are stored in _Struct_Coreliquid, indexed by mode and then by fan. Each
 * point has a temperature (Level_T, shown in °C) and a percentage (Level_D), and Array_FanMode
 * holds the reference values that curves are copied from or compared with. RdMode_Click loads a
 * mode into the three curve views, and CalculBallPoint turns each point into a pixel box in
 * CurBorderPoint. The mouse-down handler maps a press back to values and picks the grabbed point;
 * the mouse-up handler rebuilds the boxes and decides whether reset buttons appear. CurFanIndex,
 * FanModeIndex and FocusIndex are shared state that these methods pass between one another.
 */
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using System;
using System.Windows;
using CommonUI_Class;
using System.Windows.Controls;
using static System.Windows.Media.Effects.DropShadowEffect;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Management;
using static CS_CommonAPI.APITool;
using static CS_CommonAPI.DragDrop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Coreliquid.STRUCT;
using System.Diagnostics;
using System.Timers;
using System.Windows.Shapes;
using Page = UC_Coreliquid.STRUCT.Page;
using System.Net.NetworkInformation;
using Image = System.Windows.Controls.Image;
using Rectangle = System.Drawing.Rectangle;
using RadioButton = System.Windows.Controls.RadioButton;
using System.Xml.Linq;
using Panel_ImageEditor;

namespace UC_Coreliquid
{
    public partial class MainWindow_X : UserControl
    {

        /// <summary>
        /// Clears the LCD image folder, lets the user pick a BMP, JPG or GIF, and hands the file to
        /// ImageEditor as a "Banner" image. GIF files get a loading overlay and a size limit; other
        /// files enable the editor's OK button at once.
        /// </summary>
        public void OpenBannerFile()
        {
            // The folder is emptied before the dialog opens, so its files are removed even if the
            // user then cancels. Directory.GetFiles sits outside the try below, so a missing
            // folder throws here rather than being skipped.
            string[] filePaths = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\");
            foreach (var file in filePaths)
            {
                // Each delete has its own try, so a file that cannot be removed is skipped and the
                // loop carries on with the rest.
                try
                {
                    if (File.Exists(file))
                        File.Delete(file);
                }
                catch { }
            }

            // Configure open file dialog box
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.DefaultExt = ".bmp";
            // DefaultExt only affects a typed name that has no extension; the filter limits the
            // listing to the three image types.
            dialog.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF";

            // Show open file dialog box
            bool? result = result = dialog.ShowDialog();

            // Process open file dialog box resulfs
            if (result == true)
            {
                // This is a substring test on the lowercased full path, so ".GIF" and ".gif" both
                // match, and so does ".gif" anywhere else in the path.
                if (dialog.FileName.ToLower().Contains(".gif"))
                {
                    //upload .gif file.
                    Canvas_Loading.Visibility = Visibility.Visible;
                    // The loading canvas and the story animation run while the GIF is handled, and
                    // OK stays disabled so the user cannot confirm an image that is still loading.
                    story.Begin();
                    ImageEditor.Button_OK.IsEnabled = false;

                    ImageEditor.Button_OK.IsEnabled = false;
                    //check 20MB size
                    System.IO.FileInfo fileinfo = new System.IO.FileInfo(dialog.FileName);
                    // Integer division truncates, so the size is compared in whole megabytes. A
                    // 21,000,000-byte file is 20,507 KB, which is 20 MB, and is accepted. A file
                    // only fails at 22,020,096 bytes (21 × 1024 × 1024) or more.
                    if (fileinfo.Length / 1024 / 1024 > 20)
                    {
                        System.Windows.MessageBox.Show("The .gif file is bigger than 20 MB");
                        // This sets the Visibility of the whole user control, not only the
                        // overlay, and then undoes the loading state before returning.
                        Visibility = Visibility.Collapsed;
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

                // The failure flag is read right after InputImage returns. When it is set, the
                // edit grid stays hidden and the loading state is undone. The flag is then cleared
                // so the next upload starts fresh, and DataCenter.bOpenFileSta is raised.
                ImageEditor.InputImage(dialog.FileName, "Banner");

                if (bUploadGifFail)
                {
                    gridEditImage.Visibility = Visibility.Hidden;
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    story.Stop();
                    ImageEditor.Button_OK.IsEnabled = true;

                    bUploadGifFail = false;
                    DataCenter.bOpenFileSta = true;
                }
                else
                {
                    // Reached for every non-GIF file and for any GIF the flag did not mark as
                    // failed.
                    gridEditImage.Visibility = Visibility.Visible;
                }
            }
        }



        #region ------ Event Function ------
        /// <summary>
        /// Shows the chosen vertical clock style in the vertical preview and mirrors the choice
        /// onto the horizontal radio with the same number. The style number is the last character
        /// of the radio's name, so names must end in a digit, or Convert.ToInt32 throws; digits
        /// outside 1–5 only set CurrentClockType.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            // bInitial keeps the handler from acting while it is false, for example while radios
            // are being checked during setup.
            if (!bInitial) return;

            RadioButton rdb = sender as RadioButton;
            string sNum = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(sNum);

            switch (sNum)
            {
                case "1":
                    LCD_previewV.Source = DefaultClockV1.Source;
                    // Unchecking and then rechecking the twin radio makes its Checked event fire
                    // even if it was already checked. bClockEvent stops the twin handler from
                    // mirroring back. Trace: checking V3 sets bClockEvent, toggles H3,
                    // RdbDefaultClockH_Checked updates LCD_previewH and skips its own mirror, and
                    // bClockEvent is then cleared.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Horizontal counterpart of RdbDefaultClockV_Checked. It reads the same trailing digit,
        /// updates LCD_previewH, and mirrors onto the vertical radio under the same bClockEvent
        /// guard.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            RadioButton rdb = sender as RadioButton;
            string sNum = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(sNum);

            switch (sNum)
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns on the live-weather preview. It needs an adapter that CheckNetworkAdapterAvailable
        /// accepts; without one it shows a message and unticks the box again.
        /// </summary>
        private void CkbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            //檢查網路是否有連線可以取得網路資料
            if (!CheckNetworkAdapterAvailable())
            {
                //1.提醒關掉weather
                //2.toggle button
                gr_MessageBox.Visibility = Visibility.Visible;
                PopMessage.Visibility = Visibility.Visible;
                // Unticking the sender from inside its own Checked handler raises the box's
                // Unchecked event right away.
                PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringWeatherOffInfo") as string;
                (sender as CheckBox).IsChecked = false;
                return;
            }


            // The location text is blanked, and bUpdateWeather marks that weather data should be
            // refreshed.
            LCD_Weather_Location.Text = "";
            bUpdateWeather = true;

            // Both GIF players are stopped and both canvases emptied before a new one starts, so
            // only the orientation chosen below shows an animation.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;
            DataCenter.bSseries = false;


            // Directions 1 and 3 use the horizontal canvas; every other value, including 0 and 2,
            // uses the vertical one. A new CGIFParse replaces the old player object each time.
            int iDirection = Panel_DirectionSetting.CurrentDirection;

            if (iDirection == 1 || iDirection == 3)
            {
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
        /// Reports a network only when the OS says one is available and at least one adapter passes
        /// every test below. Any exception thrown while querying the adapters makes the result
        /// false.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            try
            {
                bool IsNetworkAvailable = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                if (IsNetworkAvailable == true)
                {
                    System.Net.NetworkInformation.NetworkInterface[] NCs = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                    if (NCs != null)
                    {
                        // Enumerable.Count on an array gives its Length, so every adapter is
                        // visited.
                        for (int i = 0; i < System.Linq.Enumerable.Count(NCs); i++)
                        {
                            // The adapter must be Up and must not be loopback or tunnel. Its
                            // description must also not contain "Virtual Adapter" or "Microsoft
                            // Loopback Adapter", compared without regard to case.
                            if ((NCs[i].OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up) &&
                                NCs[i].NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback &&
                                NCs[i].NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Tunnel &&
                                NCs[i].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0 &&
                                NCs[i].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                System.Net.NetworkInformation.IPv4InterfaceStatistics intfstat = NCs[i].GetIPv4Statistics();
                                // Traffic must have moved both ways. If the IPv4 counters show
                                // zero in either direction, the broader IP counters from
                                // GetIPStatistics get a second chance before the next adapter is
                                // tried.
                                if ((intfstat != null) && (intfstat.BytesReceived > 0) && (intfstat.BytesSent > 0))
                                    return true;
                                else
                                {
                                    System.Net.NetworkInformation.IPInterfaceStatistics intfstat2 = NCs[i].GetIPStatistics();
                                    if ((intfstat2 != null) && (intfstat2.BytesReceived > 0) && (intfstat2.BytesSent > 0))
                                        return true;
                                }

                            }
                        }
                    }
                }
            }
            catch { }

            // Reached when no adapter qualifies, when no network is reported, or after a caught
            // exception.
            return false;
        }

        /// <summary>
        /// Turns the weather preview off. Both GIF players stop, and the preview for the current
        /// orientation shows the disabled image. The other orientation's preview keeps whatever it
        /// had.
        /// </summary>
        private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            bUpdateWeather = false;

            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            int iDirection = Panel_DirectionSetting.CurrentDirection;

            // Uses the same direction split as CkbWeather_Checked: directions 1 and 3 are
            // horizontal, and all others are vertical.
            if (iDirection == 1 || iDirection == 3)
            {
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
        /// Switches the fan mode from the clicked radio's name. The work is queued with
        /// Dispatcher.BeginInvoke, so it runs on the UI thread after this handler returns. Modes
        /// map to FanModeIndex 0 (Balance), 1 (Silent), 2 (GameMode) and 4 (Customize); index 3 is
        /// never selected here.
        /// </summary>
        private void RdMode_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                RadioButton rdb = sender as RadioButton;
                string sName = rdb.Name;


                switch (sName)
                {
                    case "rdbBalance":

                        // Non-custom modes hide all three reset buttons but leave the ResetButton
                        // flags alone, so Customize can restore them later.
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
                        // ResetButton remembers which reset buttons were showing, so leaving
                        // Customize and coming back brings them back.
                        bt_Reset1.Visibility = ResetButton[0] ? Visibility.Visible : Visibility.Collapsed;

                        bt_Reset2.Visibility = ResetButton[1] ? Visibility.Visible : Visibility.Collapsed;

                        bt_Reset3.Visibility = ResetButton[2] ? Visibility.Visible : Visibility.Collapsed;

                        FanModeIndex = 4;

                        MainData.sFanMode = "Customize";

                        break;

                    default:
                        break;
                }

                // Customize branch. It loads the saved custom curves, switches the backgrounds to
                // the Customize images, and fills the three editable views.
                if (rdb.Name.Contains("Customize"))
                {
                    // Fans 0–4 read points T1–T4 and D1–D4 from registry key Fan0…Fan4 into mode
                    // 4. A fan with no key keeps the values already held in memory. Each value is
                    // cast to byte, so only 0–255 comes through unchanged.
                    for (int i = 0; i < 5; i++)
                    {
                        if (C_Registry.IsKeyExist($"Component\\Coreliquid\\Fan\\Fan{i}"))
                        {
                            for (int j = 1; j <= 4; j++)
                            {
                                _Struct_Coreliquid[FanModeIndex][i].Level_T[j - 1] = (byte)C_Registry.GetKeyIntValue($"Component\\Coreliquid\\Fan\\Fan{i}", "T" + j);
                                _Struct_Coreliquid[FanModeIndex][i].Level_D[j - 1] = (byte)C_Registry.GetKeyIntValue($"Component\\Coreliquid\\Fan\\Fan{i}", "D" + j);
                            }
                        }
                    }
                    Image_Smart_Radiator.Source = this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource;
                    Image_Smart_Pump.Source = this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource;
                    Image_Smart_CPU.Source = this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as ImageSource;

                    Canvas_FanSettingLine.Visibility = Visibility.Visible;
                    tb_CustomizeFan.Visibility = Visibility.Visible;
                    tb_FanWarning.Visibility = Visibility.Visible;
                    // Only three views exist. View 0 shows fan 0, view 1 shows fan 3 and view 2
                    // shows fan 4, and this view-to-fan mapping is repeated in the non-custom
                    // branch.
                    for (int i = 0; i < 3; i++)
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
                            default:
                                break;
                        }
                        for (int j = 0; j < 4; j++)
                        {
                            _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                        }
                        _View_SamrtFAN[i].Visibility = Visibility.Collapsed;
                        _View_SamrtFAN_Silent[i].Visibility = Visibility.Collapsed;
                        _View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;

                        // Each test runs only while its reset button is hidden, so once a button
                        // shows, it stays. Fans 0, 1 and 2 share bt_Reset1: if any of their four
                        // points differs from Array_FanMode[4], that button shows and
                        // ResetButton[0] is set. Fans 3 and 4 each have their own button.
                        bool bModify = false;
                        switch (CurFanIndex)
                        {
                            case 0:
                            case 1:
                            case 2:
                                if (bt_Reset1.Visibility == Visibility.Collapsed)
                                {
                                    for (int m = 0; m < 3; m++)
                                    {
                                        for (int n = 0; n < 4; n++)
                                        {
                                            if (_Struct_Coreliquid[4][m].Level_T[n] != Array_FanMode[4][m][n, 0] ||
                                                _Struct_Coreliquid[4][m].Level_D[n] != Array_FanMode[4][m][n, 1])
                                            {
                                                bModify = true;
                                                break;
                                            }

                                        }

                                        if (bModify)
                                            break;
                                    }

                                    if (bModify)
                                    {
                                        bt_Reset1.Visibility = Visibility.Visible;
                                        ResetButton[0] = true;
                                    }
                                }
                                break;
                            case 3:
                                if (bt_Reset2.Visibility == Visibility.Collapsed)
                                {
                                    for (int n = 0; n < 4; n++)
                                    {
                                        if (_Struct_Coreliquid[4][3].Level_T[n] != Array_FanMode[4][3][n, 0] ||
                                                _Struct_Coreliquid[4][3].Level_D[n] != Array_FanMode[4][3][n, 1])
                                        {
                                            bModify = true;
                                            break;
                                        }
                                    }

                                    if (bModify)
                                    {
                                        bt_Reset2.Visibility = Visibility.Visible;
                                        ResetButton[1] = true;
                                    }
                                }
                                break;
                            case 4:
                                if (bt_Reset3.Visibility == Visibility.Collapsed)
                                {
                                    for (int n = 0; n < 4; n++)
                                    {
                                        if (_Struct_Coreliquid[4][4].Level_T[n] != Array_FanMode[4][4][n, 0] ||
                                                _Struct_Coreliquid[4][4].Level_D[n] != Array_FanMode[4][4][n, 1])
                                        {
                                            bModify = true;
                                            break;
                                        }
                                    }

                                    if (bModify)
                                    {
                                        bt_Reset3.Visibility = Visibility.Visible;
                                        ResetButton[2] = true;
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                    }


                }
                else
                {

                    // Non-custom branch. Every curve in modes 0–3 for all five fans is overwritten
                    // from Array_FanMode, so edits held there are lost. Mode 4 is not touched.
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            // Mode 1 (Silent) curves have five points; modes 0, 2 and 3 have four.
                            // The Level arrays and Array_FanMode rows must be at least that long.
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
                    ClickIndex = 0;

                    CurFanIndex = 0;
                    // All three backgrounds get the same image outside Customize, and the
                    // curve-setting line and customize texts are hidden.
                    Image_Smart_Radiator.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                    Image_Smart_Pump.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                    Image_Smart_CPU.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;

                    Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
                    tb_CustomizeFan.Visibility = Visibility.Collapsed;
                    tb_FanWarning.Visibility = Visibility.Collapsed;

                    for (int i = 0; i < 3; i++)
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
                            default:
                                break;
                        }
                        // Silent uses the five-point Silent view; the other non-custom modes use
                        // the four-point view. The Customize view is hidden in both cases.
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

                // This loop leaves CurFanIndex at 4, which later tip and mouse handlers read until
                // something else changes it.
                for (int i = 0; i < 5; i++)
                {
                    CurFanIndex = i;
                    CalculBallPoint();
                }
                ThreadUpdateUI(true);

            }));

        }


        /// <summary>
        /// Turns each curve point of the current mode into a 32×32 hit box in view pixels, stored
        /// as [left, top, right, bottom] in CurBorderPoint[fan][point]. X is T × 6 and Y is (100 −
        /// D) × 3.15, each centred by subtracting 16. For T=50 and D=60 the centre is (300, 126),
        /// so the box is 284, 110, 316, 142. Silent fills five boxes per fan and other modes fill
        /// four. CurBorderPoint must already hold five fan rows with enough slots.
        /// </summary>
        private void CalculBallPoint()
        {
            for (int i = 0; i < 5; i++)
            {
                if (FanModeIndex == 1)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        CurBorderPoint[i][j] = new double[4];
                        CurBorderPoint[i][j][0] = _Struct_Coreliquid[FanModeIndex][i].Level_T[j] * 6 - 16;
                        // Y grows downward, so D is flipped: D=100 maps to the top edge and D=0
                        // maps to 315.
                        CurBorderPoint[i][j][1] = (100 - _Struct_Coreliquid[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32;
                        CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32;

                    }
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        CurBorderPoint[i][j] = new double[4];
                        CurBorderPoint[i][j][0] = _Struct_Coreliquid[FanModeIndex][i].Level_T[j] * 6 - 16;
                        CurBorderPoint[i][j][1] = (100 - _Struct_Coreliquid[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32;
                        CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the value tip for point FanIndex on the curve of CurFanIndex; FanIndex −1
        /// hides it. The tip is rebuilt only when it is hidden or points at a different point, so
        /// repeated calls for the same point do nothing.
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
                if ((Grid_Tip.Visibility != Visibility.Visible) || (FanIndex != FanTipIndex))
                {
                    FanTipIndex = FanIndex;
                    Grid_Tip.Visibility = Visibility.Visible;

                    double dLeft = 0, dTop = 0, dRight = 0, dBottom = 0;

                    // Reads as "D% T°C/F°F", with F rounded from T × 9 / 5 and then 32 added. For
                    // D=60 and T=45 this gives "60% 45°C/113°F".
                    string temp = $"{_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FanIndex]}% " +
                    $"{_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex]}°C/" +
                    $"{Convert.ToInt32(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex] * 9 / 5.0) + 32}°F";
                    Label_FAN_Tip.Text = temp;
                    // View 0 places the tip next to the radiator canvas and view 1 next to the
                    // pump canvas; any other value uses the CPU canvas. The tip starts 90 px right
                    // of and 40 px below the box's bottom-right corner.
                    if (VieiwIndex == 0)
                    {
                        dLeft = Canvas_Smart_Radiator.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                        dTop = Canvas_Smart_Radiator.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;

                    }
                    else if (VieiwIndex == 1)
                    {
                        dLeft = Canvas_Smart_Pump.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                        dTop = Canvas_Smart_Pump.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                    }
                    else
                    {
                        dLeft = Canvas_Smart_CPU.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;

                        dTop = Canvas_Smart_CPU.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                    }


                    // The width allows about 18 px per character and the height 50 px, both taken
                    // from the margins. The 14-character text above reserves 252 px.
                    dRight = CanvasMain.Width - dLeft - temp.Length * 18;
                    dBottom = CanvasMain.Height - dTop - 50;

                    Grid_Tip.Margin = new Thickness(dLeft, dTop, dRight, dBottom);
                }
            }
        }

        /// <summary>
        /// Starts a drag. The press position is measured on the view that matches
        /// MainData.sFanMode, and FocusIndex is set to the first curve point near it. The view's
        /// Tag must be a boxed int index, or the cast throws. The Tag only selects the view to
        /// measure against; the curve compared is the one CurFanIndex names.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid_Tip.Visibility = Visibility.Hidden;
            int index = 0;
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


            // Inverse of the CalculBallPoint mapping. Example: X=300 gives T=50, and Y=126 gives
            // D=(315-126)/3.15=60. Convert.ToByte rounds; a press left of or below the plot
            // is taken as 0.
            MoveT = Convert.ToByte(Math.Max(0.0, CurPoint.X / 6));
            MoveD = Convert.ToByte(Math.Max(0.0, (315 - CurPoint.Y) / 3.15));
            FocusIndex = -1;



            // Silent curves have five points to test and all other modes have four, matching
            // CalculBallPoint.
            int FinalPoinrCount = FanModeIndex == 1 ? 5 : 4;

            for (int i = 0; i < FinalPoinrCount; i++)
            {
                // A point is hit when both T and D differ by less than 3. With a ball at T=50 and
                // D=60, a press giving 52 and 58 selects it, but 53 does not. The first match
                // wins, and FocusIndex stays −1 when nothing is near.
                if (Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] - MoveT) < 3 &&
                    Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] - MoveD) < 3)
                {
                    FocusIndex = i;
                    return;
                }
            }

        }

        /// <summary>
        /// Ends a drag. It does nothing unless the mouse-down handler selected a point. It rebuilds
        /// every hit box from the current values, and in Customize (mode 4) it reruns the same
        /// reset-button test as RdMode_Click for CurFanIndex.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CalculBallPoint();

                // Only mode 4 can differ from the reference curves here, since other modes are
                // recopied from Array_FanMode whenever they are selected.
                if (FanModeIndex == 4)
                {
                    bool bModify = false;
                    switch (CurFanIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                            if (bt_Reset1.Visibility == Visibility.Collapsed)
                            {
                                for (int m = 0; m < 3; m++)
                                {
                                    for (int n = 0; n < 4; n++)
                                    {
                                        if (_Struct_Coreliquid[4][m].Level_T[n] != Array_FanMode[4][m][n, 0] ||
                                            _Struct_Coreliquid[4][m].Level_D[n] != Array_FanMode[4][m][n, 1])
                                        {
                                            bModify = true;
                                            break;
                                        }

                                    }

                                    if (bModify)
                                        break;
                                }

                                if (bModify)
                                {
                                    bt_Reset1.Visibility = Visibility.Visible;
                                    ResetButton[0] = true;
                                }
                            }
                            break;
                        case 3:
                            if (bt_Reset2.Visibility == Visibility.Collapsed)
                            {
                                for (int n = 0; n < 4; n++)
                                {
                                    if (_Struct_Coreliquid[4][3].Level_T[n] != Array_FanMode[4][3][n, 0] ||
                                            _Struct_Coreliquid[4][3].Level_D[n] != Array_FanMode[4][3][n, 1])
                                    {
                                        bModify = true;
                                        break;
                                    }
                                }

                                if (bModify)
                                {
                                    bt_Reset2.Visibility = Visibility.Visible;
                                    ResetButton[1] = true;
                                }
                            }
                            break;
                        case 4:
                            if (bt_Reset3.Visibility == Visibility.Collapsed)
                            {
                                for (int n = 0; n < 4; n++)
                                {
                                    if (_Struct_Coreliquid[4][4].Level_T[n] != Array_FanMode[4][4][n, 0] ||
                                            _Struct_Coreliquid[4][4].Level_D[n] != Array_FanMode[4][4][n, 1])
                                    {
                                        bModify = true;
                                        break;
                                    }
                                }

                                if (bModify)
                                {
                                    bt_Reset3.Visibility = Visibility.Visible;
                                    ResetButton[2] = true;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // FocusIndex is cleared on every release, so a later release without a matching press
            // skips the work above.
            FocusIndex = -1;
        }
        #endregion

    }
}
