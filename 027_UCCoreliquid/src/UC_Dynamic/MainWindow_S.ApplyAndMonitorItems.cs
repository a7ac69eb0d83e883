namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        private void Button_LCDApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
            switch (CurrentLCDPage)
            {
                case MainWindow_S.LCDPage.GifImg:
                    {
                        MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentGifIndex", this.CurrentGifIndex, Microsoft.Win32.RegistryValueKind.String);
                        string text = "";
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
                                if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                                {
                                    text = (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).FilePath;
                                }
                                else
                                {
                                    text = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                                }
                                if (text != "")
                                {
                                    if (text.Substring(text.Length - 3).ToLowerInvariant() == "gif" || text.Substring(text.Length - 3).ToLowerInvariant() == "png")
                                    {
                                        string text2 = text.Substring(0, text.Length - 18);
                                        string text3 = text.Substring(text.Length - 18, 15);
                                        if (System.IO.File.Exists(text2 + "Video\\" + text3 + "mp4"))
                                        {
                                            text = text2 + "Video\\" + text3 + "mp4";
                                        }
                                    }
                                    MainData.SUploadProfile("Image", text);
                                }
                                break;
                        }
                        break;
                    }
                case MainWindow_S.LCDPage.Banner:
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontSizeIndex", this.CurrentBannerFontSizeIndex, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontSize", this.CurrentBannerFontSize, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontType", this.CurrentBannerFontType, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontLines", this.CurrentBannerFontLines, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed", this.CurrentBannerFontSpeed, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontColorR", this.CurrentBannerFontColorR, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontColorG", this.CurrentBannerFontColorG, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontColorB", this.CurrentBannerFontColorB, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerIndex", this.CurrentBannerIndex, Microsoft.Win32.RegistryValueKind.String);
                    int i = CurrentBannerIndex;
                    string text4 = "";
                    if (CurrentBannerIndex < 0 || CurrentBannerIndex > 6)
                    {
                        int currentDirection = Panel_DirectionSetting.CurrentDirection;
                        if (currentDirection != 1 && currentDirection != 3)
                        {
                            text4 = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).FilePath;
                        }
                        else
                        {
                            text4 = (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).FilePath;
                        }
                        if (text4 != "" && string.Equals(text4.Substring(text4.Length - 3), "gif", System.StringComparison.OrdinalIgnoreCase) || text4 != "" && System.String.Equals(text4.Substring(text4.Length - 3), "png", System.StringComparison.OrdinalIgnoreCase))
                        {
                            string strA = text4.Substring(0, text4.Length - 18);
                            string text5 = text4.Substring(text4.Length - 18, 15);
                            if (System.IO.File.Exists(strA + "Video\\" + text5 + "mp4"))
                            {
                                text4 = strA + "Video\\" + text5 + "mp4";
                            }
                        }
                    }
                    MainData.SUploadBanner(i.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), text4);
                    break;
                case MainWindow_S.LCDPage.Clock:
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "ClockType", this.CurrentClockType, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetSClockStyle(CurrentClockType - 1);
                    break;
                case MainWindow_S.LCDPage.Weather:
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "WeatherSwitch", ckbWeather.IsChecked.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    if (bUpdateWeather)
                    {
                        string keyValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LastUpdateTime");
                        if (!string.IsNullOrEmpty(keyValue))
                        {
                            LCD_Weather_LastUpdateTime.Text = keyValue;
                        }
                    }
                    MainData.SetSWeather(ckbWeather.IsChecked == true);
                    break;
                default:
                    check_list = temp_check_list;
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "HM_list", check_list, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());
                    MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex", this.CurrentHWDesignIndex, Microsoft.Win32.RegistryValueKind.String);
                    break;
            }
        }

        private void CkbCPU_Frequency_Checked(
          object sender,
          System.Windows.RoutedEventArgs e)
        {
            if (!this.bInitial)
            {
                return;
            }
            int num = 0;
            System.Nullable<bool> isChecked = this.ckbCPU_Frequency.IsChecked;
            bool flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbCPU_Temperature.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbGPU_Frequency.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbGPU_Usage.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbFanSpeed_Pump.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbFanSpeed_Radiator.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbFanSpeed_WaterBlock.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbFanSpeed_GISmart.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbMore_LiquidTemperature.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbMore_FPS.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbPSU_PSUTemperature.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbPSU_PSUOutputWattage.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbPSU_PSUEffeciency.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbCPU_Usage.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            isChecked = this.ckbGPU_Temperature.IsChecked;
            flag = true;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                ++num;
            if (num > 5)
            {
                this.LCD_HardwareMonitor_ChooseUp5.Foreground = (System.Windows.Media.Brush)new System.Windows.Media.SolidColorBrush(
                  System.Windows.Media.Color.FromRgb(235, 44, 67));
                if (!(sender is System.Windows.Controls.CheckBox checkBox))
                    return;
                this.bInitial = false;
                checkBox.IsChecked = new System.Nullable<bool>(false);
                this.bInitial = true;
            }
            else
                this.CheckHMlist();
        }

        private void CkbCPU_Frequency_Unchecked(
          object sender,
          System.Windows.RoutedEventArgs e)
        {
            if (!this.bInitial)
            {
                return;
            }
            this.LCD_HardwareMonitor_ChooseUp5.Foreground = (System.Windows.Media.Brush)new System.Windows.Media.SolidColorBrush(
              System.Windows.Media.Color.FromRgb(85, 94, 107));
            int num = 15;
            System.Nullable<bool> isChecked = this.ckbCPU_Frequency.IsChecked;
            bool flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbCPU_Temperature.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbGPU_Frequency.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbGPU_Usage.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbFanSpeed_Pump.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbFanSpeed_Radiator.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbFanSpeed_WaterBlock.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbFanSpeed_GISmart.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbMore_LiquidTemperature.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbMore_FPS.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbPSU_PSUTemperature.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbPSU_PSUOutputWattage.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbPSU_PSUEffeciency.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbCPU_Usage.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            isChecked = this.ckbGPU_Temperature.IsChecked;
            flag = false;
            if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                --num;
            if (num < 1)
            {
                if (!(sender is System.Windows.Controls.CheckBox checkBox))
                    return;
                this.bInitial = false;
                if (checkBox.Visibility == System.Windows.Visibility.Hidden)
                    this.ckbCPU_Frequency.IsChecked = new System.Nullable<bool>(true);
                else
                    checkBox.IsChecked = new System.Nullable<bool>(true);
                this.bInitial = true;
            }
            else
                this.CheckHMlist();
        }

        public void CheckHMlist()
        {
            this.HW_Monitor_selected_count = 0;
            this.temp_check_list = "";
            System.Nullable<bool> isChecked = this.ckbCPU_Frequency.IsChecked;
            bool flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbCPU_Temperature.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbGPU_Frequency.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbGPU_Usage.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbFanSpeed_Pump.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbFanSpeed_Radiator.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbFanSpeed_WaterBlock.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbFanSpeed_GISmart.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbMore_LiquidTemperature.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbMore_FPS.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbPSU_PSUTemperature.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbPSU_PSUOutputWattage.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbPSU_PSUEffeciency.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbCPU_Usage.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            isChecked = this.ckbGPU_Temperature.IsChecked;
            flag1 = true;
            if (isChecked.GetValueOrDefault() == flag1 & isChecked.HasValue)
            {
                this.temp_check_list += "1;";
                ++this.HW_Monitor_selected_count;
            }
            else
                this.temp_check_list += "0;";
            if (this.temp_check_list.Length <= 1)
            {
                return;
            }
            this.temp_check_list = this.temp_check_list.Substring(0, this.temp_check_list.Length - 1);
        }
    }
}
