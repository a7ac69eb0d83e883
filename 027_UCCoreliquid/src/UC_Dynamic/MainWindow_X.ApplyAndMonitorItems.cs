using CS_CommonAPI;
using CS_CommonAPI.LCDAPI;
using CS_CommonAPI.ManagerAPI;
using Microsoft.Win32;
using System;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_X.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_X : UserControl
    {
        private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);

            switch (CurrentLCDPage)
            {
                case LCDPage.GifImg:
                    {
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentGifIndex", CurrentGifIndex, RegistryValueKind.String);

                        string filepath = "";

                        switch (CurrentGifIndex)
                        {
                            case 0:
                                break;
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                                MainData.SetSImageDefault(CurrentGifIndex);
                                break;
                            default:
                                {
                                    if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                                    {
                                        filepath = (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).FilePath;
                                    }
                                    else
                                    {
                                        filepath = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                                    }

                                    if (filepath != "")
                                    {
                                        if (filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "gif" || filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "png")
                                        {
                                            string file_path = filepath.Substring(0, filepath.Length - 18);
                                            string img_ticket = filepath.Substring(filepath.Length - 18, 15);

                                            if (File.Exists(file_path + @"Video\" + img_ticket + "mp4") == true)
                                                filepath = file_path + @"Video\" + img_ticket + "mp4";
                                        }

                                        MainData.SUploadProfile("Image", filepath);
                                    }

                                    break;
                                }
                        }

                        break;
                    }
                case LCDPage.Banner:
                    {
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontSize", CurrentBannerFontSize, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontType", CurrentBannerFontType, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontLines", CurrentBannerFontLines, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontSpeed", CurrentBannerFontSpeed, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontColorR", CurrentBannerFontColorR, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontColorG", CurrentBannerFontColorG, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerFontColorB", CurrentBannerFontColorB, RegistryValueKind.String);
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentBannerIndex", CurrentBannerIndex, RegistryValueKind.String);

                        int filepath1 = CurrentBannerIndex;
                        string filepath = "";
                        switch (CurrentBannerIndex)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                                break;
                            default:
                                {
                                    if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                                    {
                                        filepath = (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).FilePath;
                                    }
                                    else
                                    {
                                        filepath = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).FilePath;
                                    }

                                    if ((filepath != "" && filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "gif") ||
                                        (filepath != "" && filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "png"))
                                    {
                                        string file_path = filepath.Substring(0, filepath.Length - 18);
                                        string img_ticket = filepath.Substring(filepath.Length - 18, 15);

                                        if (File.Exists(file_path + @"Video\" + img_ticket + "mp4") == true)
                                            filepath = file_path + @"Video\" + img_ticket + "mp4";
                                    }

                                    break;
                                }
                        }

                        MainData.SUploadBanner(filepath1.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), filepath);

                        break;
                    }
                case LCDPage.Clock:
                    MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"ClockType", CurrentClockType, RegistryValueKind.String);
                    MainData.SetSClockStyle(CurrentClockType - 1);

                    break;
                case LCDPage.Weather:
                    MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"WeatherSwitch", ckbWeather.IsChecked.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"Location", "", RegistryValueKind.String);

                    if (bUpdateWeather)
                    {
                        LCD_Weather_LastUpdateTime.Text = "";
                        LCD_Weather_Location.Text = "Getting infomations";
                    }

                    MainData.SetSWeather(ckbWeather.IsChecked == true);

                    break;
                default:
                    {
                        check_list = temp_check_list;
                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"HM_list", check_list, RegistryValueKind.String);
                        MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());

                        MainData.SetRegKey($@"Component\Coreliquid\LCD", $@"CurrentHWDesignIndex", CurrentHWDesignIndex, RegistryValueKind.String);

                        break;
                    }
            }
        }

        private void CkbCPU_Frequency_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                int limit_count = 0;
                if (ckbCPU_Frequency.IsChecked == true)
                    limit_count ++;
                if (ckbCPU_Temperature.IsChecked == true)
                    limit_count++;
                if (ckbGPU_Frequency.IsChecked == true)
                    limit_count++;
                if (ckbGPU_Usage.IsChecked == true)
                    limit_count++;
                if (ckbFanSpeed_Pump.IsChecked == true)
                    limit_count++;
                if (ckbFanSpeed_Radiator.IsChecked == true)
                    limit_count++;
                if (ckbFanSpeed_WaterBlock.IsChecked == true)
                    limit_count++;
                if (ckbFanSpeed_GISmart.IsChecked == true)
                    limit_count++;
                if (ckbMore_LiquidTemperature.IsChecked == true)
                    limit_count++;
                if (ckbMore_FPS.IsChecked == true)
                    limit_count++;
                if (ckbPSU_PSUTemperature.IsChecked == true)
                    limit_count++;
                if (ckbPSU_PSUOutputWattage.IsChecked == true)
                    limit_count++;
                if (ckbPSU_PSUEffeciency.IsChecked == true)
                    limit_count++;
                if (ckbCPU_Usage.IsChecked == true)
                    limit_count++;
                if (ckbGPU_Temperature.IsChecked == true)
                    limit_count++;


                if (limit_count > 5)
                {
                    LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb((byte)235, (byte)44, (byte)67));

                    CheckBox ckbBox = sender as CheckBox;
                    bInitial = false;
                    ckbBox.IsChecked = false;
                    bInitial = true;
                }
                else
                    CheckHMlist();
            }
        }

        private void CkbCPU_Frequency_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb((byte)85, (byte)94, (byte)107));

                int limit_count = 15;
                if (ckbCPU_Frequency.IsChecked == false)
                    limit_count--;
                if (ckbCPU_Temperature.IsChecked == false)
                    limit_count--;
                if (ckbGPU_Frequency.IsChecked == false)
                    limit_count--;
                if (ckbGPU_Usage.IsChecked == false)
                    limit_count--;
                if (ckbFanSpeed_Pump.IsChecked == false)
                    limit_count--;
                if (ckbFanSpeed_Radiator.IsChecked == false)
                    limit_count--;
                if (ckbFanSpeed_WaterBlock.IsChecked == false)
                    limit_count--;
                if (ckbFanSpeed_GISmart.IsChecked == false)
                    limit_count--;
                if (ckbMore_LiquidTemperature.IsChecked == false)
                    limit_count--;
                if (ckbMore_FPS.IsChecked == false)
                    limit_count--;
                if (ckbPSU_PSUTemperature.IsChecked == false)
                    limit_count--;
                if (ckbPSU_PSUOutputWattage.IsChecked == false)
                    limit_count--;
                if (ckbPSU_PSUEffeciency.IsChecked == false)
                    limit_count--;
                if (ckbCPU_Usage.IsChecked == false)
                    limit_count--;
                if (ckbGPU_Temperature.IsChecked == false)
                    limit_count--;

                if (limit_count < 1)
                {
                    CheckBox ckbBox = sender as CheckBox;
                    bInitial = false;
                    if(ckbBox.Visibility == Visibility.Hidden)
                        ckbCPU_Frequency.IsChecked = true;
                    else
                        ckbBox.IsChecked = true;
                    bInitial = true;
                }
                else
                    CheckHMlist();
            }
        }

        public void CheckHMlist()
        {
            HW_Monitor_selected_count = 0;
            temp_check_list = "";
            if (ckbCPU_Frequency.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbCPU_Temperature.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbGPU_Frequency.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbGPU_Usage.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbFanSpeed_Pump.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbFanSpeed_Radiator.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbFanSpeed_WaterBlock.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbFanSpeed_GISmart.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbMore_LiquidTemperature.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbMore_FPS.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbPSU_PSUTemperature.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbPSU_PSUOutputWattage.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbPSU_PSUEffeciency.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbCPU_Usage.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (ckbGPU_Temperature.IsChecked == true)
            {
                temp_check_list += "1;";
                HW_Monitor_selected_count++;
            }
            else
            { temp_check_list += "0;"; }
            if (temp_check_list.Length>1)
            temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);

        }
    }
}
