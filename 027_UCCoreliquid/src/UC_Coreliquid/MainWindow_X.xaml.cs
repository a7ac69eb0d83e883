using CommonAPI_CS;
using CommonAPI_CS.UserSetting;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Coreliquid
{
    public partial class MainWindow_X : UserControl
    {

        private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
            string filepath;
            int bannerindex;
            string bannerPath;
            switch (CurrentLCDPage)
            {
                case LCDPage.GifImg:
                    MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                    filepath = "";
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
                            return;
                        default:
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                default:
                                    filepath = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                                    break;
                                case 1:
                                case 3:
                                    filepath = (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).FilePath;
                                    break;
                            }
                            
                            if (filepath != "")
                            {
                                if (filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "gif" || filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "png")
                                {
                                    string getgifpath = filepath.Substring(0, filepath.Length - 18);
                                    string getgifname = filepath.Substring(filepath.Length - 18, 15);
                                    if (File.Exists(getgifpath + "Video\\" + getgifname + "mp4"))
                                    {
                                        filepath = getgifpath + "Video\\" + getgifname + "mp4";
                                    }
                                }
                                MainData.SUploadProfile("Image", filepath);
                            }
                            break;
                    }
                    break;
                case LCDPage.Banner:

                    MainData.SetRegKey_LCD("CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex);
                    MainData.SetRegKey_LCD("CurrentBannerFontSize", CurrentBannerFontSize);
                    MainData.SetRegKey_LCD("CurrentBannerFontType", CurrentBannerFontType);
                    MainData.SetRegKey_LCD("CurrentBannerFontLines", CurrentBannerFontLines);
                    MainData.SetRegKey_LCD("CurrentBannerFontSpeed", CurrentBannerFontSpeed);
                    MainData.SetRegKey_LCD("CurrentBannerFontColorR", CurrentBannerFontColorR);
                    MainData.SetRegKey_LCD("CurrentBannerFontColorG", CurrentBannerFontColorG);
                    MainData.SetRegKey_LCD("CurrentBannerFontColorB", CurrentBannerFontColorB);
                    MainData.SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                    bannerindex = CurrentBannerIndex;
                    bannerPath = "";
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
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                default:
                                    bannerPath = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).FilePath;
                                    break;
                                case 1:
                                case 3:
                                    bannerPath = (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).FilePath;
                                    break;
                            }
                            if (bannerPath != "" && bannerPath.Substring(bannerPath.Length - 3).ToLowerInvariant() == "gif" || bannerPath != "" && bannerPath.Substring(bannerPath.Length - 3).ToLowerInvariant() == "png")
                            {
                                string getgifpath = bannerPath.Substring(0, bannerPath.Length - 18);
                                string getgifname = bannerPath.Substring(bannerPath.Length - 18, 15);
                                if (File.Exists(getgifpath + "Video\\" + getgifname + "mp4"))
                                {
                                    bannerPath = getgifpath + "Video\\" + getgifname + "mp4";
                                }
                            }
                            break;
                    }
                    MainData.SUploadBanner(bannerindex.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), bannerPath);
                    break;
                case LCDPage.Clock:
                    MainData.SetRegKey_LCD("ClockType", CurrentClockType);
                    MainData.SetSClockStyle(CurrentClockType - 1);
                    break;
                case LCDPage.Weather:
                    MainData.SetRegKey_LCD("WeatherSwitch", ckbWeather.IsChecked.ToString());
                    MainData.SetRegKey_LCD("Location", "");
                    if (bUpdateWeather == true)
                    {
                        LCD_Weather_LastUpdateTime.Text = "";
                        LCD_Weather_Location.Text = "Getting infomations";
                    }
                    MainData.SetSWeather(ckbWeather.IsChecked == true);
                    break;
                default:
                    check_list = temp_check_list;
                    MainData.SetRegKey_LCD("HM_list", check_list);
                    MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());
                    MainData.SetRegKey_LCD("CurrentHWDesignIndex", CurrentHWDesignIndex);
                    break;
            }
        }

        #region Hardware Monitor
        private void CkbCPU_Frequency_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) { return; }
            int chosen = 0;
            if (ckbCPU_Frequency.IsChecked == true) chosen++;
            if (ckbCPU_Temperature.IsChecked == true) chosen++;
            if (ckbGPU_Frequency.IsChecked == true) chosen++;
            if (ckbGPU_Usage.IsChecked == true) chosen++;
            if (ckbFanSpeed_Pump.IsChecked == true) chosen++;
            if (ckbFanSpeed_Radiator.IsChecked == true) chosen++;
            if (ckbFanSpeed_WaterBlock.IsChecked == true) chosen++;
            if (ckbFanSpeed_GISmart.IsChecked == true) chosen++;
            if (ckbMore_LiquidTemperature.IsChecked == true) chosen++;
            if (ckbMore_FPS.IsChecked == true) chosen++;
            if (ckbPSU_PSUTemperature.IsChecked == true) chosen++;
            if (ckbPSU_PSUOutputWattage.IsChecked == true) chosen++;
            if (ckbPSU_PSUEffeciency.IsChecked == true) chosen++;
            if (ckbCPU_Usage.IsChecked == true) chosen++;
            if (ckbGPU_Temperature.IsChecked == true) chosen++;
            if (chosen > 5)
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                CheckBox me = sender as CheckBox;
                bInitial = false;
                me.IsChecked = false;
                bInitial = true;
            }
            else
            {
                CheckHMlist();
            }
        }

        private void CkbCPU_Frequency_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) { return; }
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            int chosen = 15;
            if (ckbCPU_Frequency.IsChecked == false) { chosen--; }
            if (ckbCPU_Temperature.IsChecked == false) { chosen--; }
            if (ckbGPU_Frequency.IsChecked == false) { chosen--; }
            if (ckbGPU_Usage.IsChecked == false) { chosen--; }
            if (ckbFanSpeed_Pump.IsChecked == false) { chosen--; }
            if (ckbFanSpeed_Radiator.IsChecked == false) { chosen--; }
            if (ckbFanSpeed_WaterBlock.IsChecked == false) { chosen--; }
            if (ckbFanSpeed_GISmart.IsChecked == false) { chosen--; }
            if (ckbMore_LiquidTemperature.IsChecked == false) { chosen--; }
            if (ckbMore_FPS.IsChecked == false) { chosen--; }
            if (ckbPSU_PSUTemperature.IsChecked == false) { chosen--; }
            if (ckbPSU_PSUOutputWattage.IsChecked == false) { chosen--; }
            if (ckbPSU_PSUEffeciency.IsChecked == false) { chosen--; }
            if (ckbCPU_Usage.IsChecked == false) { chosen--; }
            if (ckbGPU_Temperature.IsChecked == false) { chosen--; }
            if (chosen < 1)
            {
                CheckBox me = sender as CheckBox;
                bInitial = false;
                if (me.Visibility == Visibility.Hidden)
                { ckbCPU_Frequency.IsChecked = true; }
                else
                {
                    me.IsChecked = true;
                }
                bInitial = true;
            }
            else
            {
                CheckHMlist();
            }
        }

        public void CheckHMlist()
        {
            HW_Monitor_selected_count = 0;
            temp_check_list = "";
            if (ckbCPU_Frequency.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbCPU_Temperature.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbGPU_Frequency.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; } 
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbGPU_Usage.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbFanSpeed_Pump.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbFanSpeed_Radiator.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbFanSpeed_WaterBlock.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbFanSpeed_GISmart.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbMore_LiquidTemperature.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbMore_FPS.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbPSU_PSUTemperature.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbPSU_PSUOutputWattage.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbPSU_PSUEffeciency.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbCPU_Usage.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (ckbGPU_Temperature.IsChecked == true) { temp_check_list = temp_check_list + "1" + ";"; HW_Monitor_selected_count++; }
            else { temp_check_list = temp_check_list + "0" + ";"; }
            if (temp_check_list.Length > 1)
            {
                temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);
            }
        }

        #endregion

    }


}
