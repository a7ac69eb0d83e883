/*
 * Runs the LCD tab of the dashboard panel. The tab has a brightness slider and an on/off switch,
 * an Apply button that saves the active page's settings to the registry through MainData and sends
 * them to the device, and hardware-monitor checkboxes that count the sensors picked in each group.
 * The brightness OK, LCD switch and per-sensor checkbox handlers do nothing until bInitial is set,
 * and the checkbox handlers clear that flag briefly to undo a check without running their own
 * logic again. The brightness and switch handlers lock their control and unlock it about 100 ms
 * later from a thread-pool task through the dispatcher. Apply first stops music, records
 * CurrentLCDPage and then branches per page; the hardware-monitor branch draws CPU, GPU and memory
 * status images before it sends a single-page or multi-page show command.
 */
using Microsoft.Win32;
using ixleRex;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using CheckBox = System.Windows.Controls.CheckBox;
namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl, IComponentConnector
    {
        /// <summary>
        /// Throws away the slider value that was not confirmed: TempBright is reset to
        /// CurrentBright divided by 10 and shown on the slider through SetFeedBackValue. There is
        /// no bInitial check here, so this also works while the panel is still loading.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            TempBright = CurrentBright / 10;
            this.Slider_Brightness.SetFeedBackValue(TempBright);
        }

        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            // Ignored until loading has finished, so slider events raised during setup never write
            // the registry or the device.
            if (!bInitial) return;
            // The button stays off until the delayed task below turns it back on, so a burst of
            // clicks cannot send several brightness writes back to back.
            Button_Brightness_OK.IsEnabled = false;
            CurrentBright = TempBright;
            // The committed value is stored as a DWord under the LCD key, then sent to the device
            // as text through SetSBrightness.
            MainData.SetRegKey("LCD", "Brightness", CurrentBright, RegistryValueKind.DWord);
            MainData.SetSBrightness(CurrentBright.ToString());
            // The 100 ms wait runs on a thread-pool thread so the window stays responsive. Turning
            // the button back on goes through the Dispatcher because WPF controls may only be
            // changed on the thread that owns them.
            Task.Factory.StartNew(delegate
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Button_Brightness_OK.IsEnabled = true;
                }));
            });
        }

        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {

            // Collapsed, not Hidden, so the slider area takes no layout space while it is closed.
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
            else gridSlider_Brightness.Visibility = Visibility.Visible;
        }

        private void CkbLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // Same lock-and-release pattern as the OK button, applied here to the switch
                // checkbox itself.
                ckbLCD.IsEnabled = false;
                Button_Brightness.IsEnabled = true;
                MainData.SetRegKey("LCD", "LCD_Switch", "True", RegistryValueKind.String);
                // Switching on sends the pending TempBright rather than CurrentBright, so a slider
                // move that was never confirmed still takes effect when the panel turns on.
                MainData.SetSBrightness(TempBright.ToString());
                Task.Factory.StartNew(delegate
                {
                    Thread.Sleep(100);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }

        private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD.IsEnabled = false;
                // Switching off closes the slider and disables the brightness button, so no
                // brightness can be chosen while the screen is off. The state is kept in
                // LCD_Switch, and "0" is sent as the brightness.
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
                Button_Brightness.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_Switch", "False", RegistryValueKind.String);
                MainData.SetSBrightness("0");
                Task.Factory.StartNew(delegate
                {
                    Thread.Sleep(100);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Handles the closing of the direction canvas. bDelete is stored in bReplaceOldest. Only
        /// when it is true does the flow go on: "Image" shows the add-image popup and "Banner"
        /// opens the banner file picker. Any other function value does nothing more.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            // The canvas is hidden on every path, confirmed or not.
            Canvas_Direction.Visibility = Visibility.Hidden;
            bReplaceOldest = bDelete;
            if (bDelete)
            {
                string text = function;
                if (text == "Image")
                {
                    Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
                }
                else if (text == "Banner")
                {
                    OpenBannerFile();
                }
            }
        }

        /// <summary>
        /// Sends the current page to the device. The order matters: music is stopped first on every
        /// path, so switching away from the Music page ends playback, and the Music case below
        /// turns it on again.
        /// </summary>
        private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            //get version and if old,close music handle by myself
            System.Version OldVersion;
            // version 1.2024.1023.0202 was created in this time.
            System.Version.TryParse(CS_CommonAPI.C_Registry.GetKeyValue("Component\\DYNAMIC DASHBOARD", "Version"), out OldVersion);
            // TryParse leaves OldVersion null when the registry text is missing or malformed, and
            // that takes the else branch. Major, Minor and Build are each compared on their own,
            // and all three must be at or below their limits for the component to count as old.
            // For an old component, playback is stopped here by disposing MainData._MediaStart;
            // otherwise an off command is sent to the component.
            if (OldVersion != null && OldVersion.Major <= 1 && OldVersion.Minor <= 2024 && OldVersion.Build <= 1023)
            {
                // bMusic is set only by the old-component path of the Music case below, so Dispose
                // runs only after this panel has started the local player.
                if (bMusic)
                {
                    MainData._MediaStart.Dispose();
                    bMusic = false;
                }
            }
            else
            {
                // 注意！這裡只能用C_Client.SendData
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetMusicOff);
            }

            // The page is stored by its enum member name, so the registry text matches the LCDPage
            // names.
            MainData.SetRegKey("LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);
            switch (CurrentLCDPage)
            {
                case LCDPage.GifImg:
                    {
                        MainData.SetRegKey("LCD", "CurrentGifIndex", CurrentGifIndex, RegistryValueKind.String);
                        string filepath = "";
                        // Index 0 stops after the registry write and nothing is sent. Indices 1 to
                        // 6 pick built-in images sent by number through SetSImageDefault. Any
                        // higher index reads the custom thumbnail at that position in
                        // WrapPanelImgV and uploads its file.
                        int num = CurrentGifIndex;
                        if (num != 0)
                        {
                            if (num >= 1 && num <= 6)
                            {
                                MainData.SetSImageDefault(CurrentGifIndex);
                            }
                            else
                            {
                                filepath = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                                // A thumbnail with an empty FilePath leads to no upload at all.
                                if (!(filepath == ""))
                                {
                                    // The double negations reduce to "the extension is gif or
                                    // png". For these still images the code looks for a matching
                                    // video in a Video subfolder, trying avi first and then mp4,
                                    // and uploads the video instead when one exists.
                                    if (!(filepath.Substring(filepath.Length - 3).ToLowerInvariant() != "gif") || !(filepath.Substring(filepath.Length - 3).ToLowerInvariant() != "png"))
                                    {
                                        // The last 18 characters are taken to be a 14-character
                                        // name, a dot and a 3-letter extension. For example,
                                        // "D:\L\abcdefghijklmn.gif" splits into "D:\L\" and
                                        // "abcdefghijklmn.", so the first video checked is
                                        // "D:\L\Video\abcdefghijklmn.avi".
                                        string text = filepath.Substring(0, filepath.Length - 18);
                                        string text2 = filepath.Substring(filepath.Length - 18, 15);
                                        if (File.Exists(text + "Video\\" + text2 + "avi"))
                                        {
                                            filepath = text + "Video\\" + text2 + "avi";
                                        }
                                        else if (File.Exists(text + "Video\\" + text2 + "mp4"))
                                        {
                                            filepath = text + "Video\\" + text2 + "mp4";
                                        }
                                    }
                                    // SUploadProfile receives either the video path found above or
                                    // the original image path.
                                    MainData.SUploadProfile("Image", filepath);
                                }
                            }
                        }
                        break;
                    }
                case LCDPage.Banner:
                    {
                        MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentBannerIndex", CurrentBannerIndex, RegistryValueKind.String);
                        int currentBannerIndex = CurrentBannerIndex;
                        string filepath = "";
                        int num = CurrentBannerIndex;
                        // Indices 0 to 6 are built-in banners: filepath stays "" and SUploadBanner
                        // gets only the index. A negative index or one above 6 reads the custom
                        // entry from WrapPanelBannerV.
                        if (num < 0 || num > 6)
                        {
                            filepath = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).FilePath;
                            // && binds tighter than ||, so this reads as (non-empty and gif) or
                            // (non-empty and png). Unlike the image page, only an mp4 sibling in
                            // the Video folder is looked for, using the same split of the last 18
                            // characters.
                            if (filepath != "" && filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "gif" || filepath != "" && filepath.Substring(filepath.Length - 3).ToLowerInvariant() == "png")
                            {
                                string text3 = filepath.Substring(0, filepath.Length - 18);
                                string text4 = filepath.Substring(filepath.Length - 18, 15);
                                if (File.Exists(text3 + "Video\\" + text4 + "mp4"))
                                {
                                    filepath = text3 + "Video\\" + text4 + "mp4";
                                }
                            }
                        }
                        // Only the index, line count, speed and path are passed here. Font size,
                        // type and colour are saved to the registry above but are not part of this
                        // call.
                        MainData.SUploadBanner(currentBannerIndex.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), filepath);
                        break;
                    }
                case LCDPage.Clock:
                    MainData.SetRegKey("LCD", "ClockType", CurrentClockType, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "ClockStyleType", clocktype, RegistryValueKind.String);
                    // The stored clock type is sent one lower, so a stored 1 goes out as 0. The
                    // style value clocktype is passed unchanged.
                    MainData.SetSClockStyle(CurrentClockType - 1, clocktype);
                    break;
                case LCDPage.Music:
                    // Same old-component test as at the top of this method. An old component gets
                    // a local MediaStart, created only when none exists and then initialised on
                    // every apply; bMusic is set so the next Apply disposes it. A newer component
                    // gets the on command through the client instead.
                    System.Version.TryParse(CS_CommonAPI.C_Registry.GetKeyValue("Component\\DYNAMIC DASHBOARD", "Version"), out OldVersion);
                 
                    if (OldVersion != null && OldVersion.Major <= 1 && OldVersion.Minor <= 2024 && OldVersion.Build <= 1023)
                    {                       
                        if (MainData._MediaStart == null)
                        {
                            MainData._MediaStart = new MediaStart();
                        }
                        MainData._MediaStart.Init();
                        bMusic = true;
                    }
                    else
                    {
                        // 注意！這裡只能用C_Client.SendData
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetMusicOn);
                    }

                    break;
                default:
                    {
                        // The default branch serves the hardware-monitor page and any other
                        // LCDPage value. The pending selection in temp_check_list is committed to
                        // check_list and saved as HM_list before anything is drawn.
                        check_list = temp_check_list;
                        MainData.SetRegKey("LCD", "HM_list", check_list, RegistryValueKind.String);
                        var tempc = ckbHWM_MultiPage.IsChecked;
                        // IsChecked is a nullable bool, so an indeterminate state compares unequal
                        // to true and stores MultiItem as 0, the same as unchecked.
                        if (tempc == true)
                        {
                            C_Log.Print("IsMultiPage : True");
                            MainData.SetRegKey("LCD", "MultiItem", 1, RegistryValueKind.String);
                        }
                        else
                        {
                            C_Log.Print("IsMultiPage : False");
                            MainData.SetRegKey("LCD", "MultiItem", 0, RegistryValueKind.String);
                        }
                              
                        // The CPU name comes from the App.CPU_Name key through MainData. It is cut
                        // to start at the first vendor marker found, and the image is drawn into
                        // LCD\D_CPU for the current design index. When bIsIntel is set, "(R)" and
                        // "(TM)" are also removed, so "Core(TM) i7(R)" becomes "Core i7"; both
                        // branches then draw the same way.
                        if ( ckbHMStatus_CPU.IsChecked == true)
                        {
                            C_Log.Print("CPU Status_IsCheck");
                            string cpuname="";
                            if (MainData.GetRegKey("", "App.CPU_Name") != "")
                            {
                                cpuname =MainData.GetRegKey("","App.CPU_Name");
                                C_Log.Print("CPU Name:" + cpuname); 
                                // point starts at -1, so the first marker search always runs and
                                // the second runs only if the first found nothing. ToUpper makes
                                // both searches ignore case.
                                int point = -1;
                                if (point.Equals(-1))
                                {
                                    point = cpuname.ToUpper().IndexOf("INTEL");
                                }
                                if (point.Equals(-1))
                                {
                                    point = cpuname.ToUpper().IndexOf("AMD");
                                }
                                // When neither marker is found, nothing is drawn, and cpuname
                                // keeps the non-empty raw name, so the fallback lookup below is
                                // skipped as well.
                                if (!point.Equals(-1))
                                {
                                    cpuname = cpuname.Substring(point);
                                    if (bIsIntel)
                                    {
                                        cpuname = cpuname.Replace("(R)", "");
                                        cpuname = cpuname.Replace("(TM)", "");
                                        StatusImgTrans2(cpuname, MainData.Panel_OLED3.BasePath + "\\LCD\\D_CPU", CurrentHWDesignIndex);
                                    }
                                    else
                                    {
                                        StatusImgTrans2(cpuname, MainData.Panel_OLED3.BasePath + "\\LCD\\D_CPU", CurrentHWDesignIndex);
                                    }
                                }
                            }

                            // The fallback reads the same key from the component's own registry
                            // path. It runs only when the MainData lookup returned an empty name,
                            // and it applies the same cutting and drawing as above.
                            if (string.IsNullOrEmpty(cpuname))
                            {
                                cpuname = CS_CommonAPI.C_Registry.GetKeyValue("Component\\DYNAMIC DASHBOARD", "App.CPU_Name");
                                C_Log.Print("CPU Name :" + cpuname);

                                int point = -1;
                                if (point.Equals(-1))
                                {
                                    point = cpuname.ToUpper().IndexOf("INTEL");
                                }
                                if (point.Equals(-1))
                                {
                                    point = cpuname.ToUpper().IndexOf("AMD");
                                }
                                if (!point.Equals(-1))
                                {
                                    cpuname = cpuname.Substring(point);
                                    if (bIsIntel)
                                    {
                                        cpuname = cpuname.Replace("(R)", "");
                                        cpuname = cpuname.Replace("(TM)", "");
                                        StatusImgTrans2(cpuname, MainData.Panel_OLED3.BasePath + "\\LCD\\D_CPU", CurrentHWDesignIndex);
                                    }
                                    else
                                    {
                                        StatusImgTrans2(cpuname, MainData.Panel_OLED3.BasePath + "\\LCD\\D_CPU", CurrentHWDesignIndex);
                                    }
                                }
                            }
                            
                        }
                        // The GPU name is read from MainData first and from the component registry
                        // when that is null or empty. It is drawn as it is, with no cutting, even
                        // when both lookups came back empty.
                        if ( ckbHMStatus_GPU.IsChecked == true)
                        {
                            C_Log.Print("GPU Status_IsCheck");
                            string subname = "";
                            subname = MainData.GetRegKey("","App.VGA_Name");
                            C_Log.Print("VGA Name: " + subname);
                            if (string.IsNullOrEmpty(subname))
                            {
                                subname = CS_CommonAPI.C_Registry.GetKeyValue("Component\\DYNAMIC DASHBOARD", "App.VGA_Name");
                                C_Log.Print("VGA sub:" + subname);
                            }

                            StatusImgTrans2(subname, MainData.Panel_OLED3.BasePath + "\\LCD\\D_VGA", CurrentHWDesignIndex);

                        }
                        if ( ckbHMStatus_DDR.IsChecked == true)
                        {
                            C_Log.Print("DDR Status_IsCheck");
                            string subname = MainData.GetRegKey("","App.DDR_Info");
                            C_Log.Print("DDR Name: " + subname);
                            // With no cached memory info, a request goes to the component. It is
                            // the fixed 6-byte command followed by the UTF-8 bytes of an empty
                            // string, so the message is exactly those 6 bytes. The code does not
                            // wait for a reply, so this Apply draws with an empty name.
                            if (string.IsNullOrEmpty(subname))
                            {
                                byte[] CMD_GetDDRInfo = new byte[6]{
                                    0x04,
                                    0x04,
                                    0x08,
                                    0x03,
                                    0x05,
                                    0x0f
                                };
                                string receivedata = "";
                                byte[] senstrs = System.Text.Encoding.UTF8.GetBytes(receivedata);
                                // BlockCopy joins the two arrays: the command goes at offset 0 and
                                // the payload right after it.
                                byte[] GetAllDDRInfo = new byte[CMD_GetDDRInfo.Length + senstrs.Length];
                                System.Buffer.BlockCopy(CMD_GetDDRInfo, 0, GetAllDDRInfo, 0, CMD_GetDDRInfo.Length);
                                System.Buffer.BlockCopy(senstrs, 0, GetAllDDRInfo, CMD_GetDDRInfo.Length, senstrs.Length);

                                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GetAllDDRInfo);
                            }
                            // The text is cut just after "MHz". For example, "DDR5 4800MHz 16GB"
                            // finds "MHz" at index 9, and Substring(0, 12) leaves "DDR5 4800MHz".
                            // Text without "MHz" is kept whole.
                            int point = subname.IndexOf("MHz");
                            if (point != -1)
                            {
                                subname = subname.Substring(0, point + 3);
                            }
                            StatusImgTrans2(subname, MainData.Panel_OLED3.BasePath + "\\LCD\\D_DDR", CurrentHWDesignIndex);

                        }
                        // Design 4 relies on pre-drawn background images. When the base image is
                        // not found at the path built below, the backgrounds are generated again
                        // from the current colours.
                        if (CurrentHWDesignIndex.Equals(4))
                        {
                            //預防有更動foreground 或用戶刪除不見的文件,做判斷式
                                                   
                            string FrameColor = CS_CommonAPI.C_Registry.GetKeyValue("Component\\DYNAMIC DASHBOARD\\LCD", "CurrentHWFrameColorR");
                            

                            string image = "\\LCD";
                            // The folder depends on two flags: multi-page off uses HWMonitor and
                            // multi-page on uses MultiHWMonitor, while bIsIntel chooses between
                            // the two image-set folders.
                            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false) //OLD_FW
                            {
                                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                                {
                                    image += "\\Images_693A\\HWMonitor\\";
                                }
                                else
                                {
                                    image += "\\Images_84DF\\HWMonitor\\";
                                }
                            }
                            else //FW_NEW_MULTIPAGE
                            {
                                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                                {
                                    image += "\\Images_693A\\MultiHWMonitor\\";
                                }
                                else
                                {
                                    image += "\\Images_84DF\\MultiHWMonitor\\";
                                }
                            }
                            if (!File.Exists(image + "background\\\\M0-S0-V-R6.png"))
                            {                              
                                // A new UC_Panel_HWCustomize gets the current frame colour, font
                                // colour and font type, with 0 as the first argument. Its OK
                                // handler is then called directly with null sender and arguments,
                                // so it does the same work as clicking its OK button.
                                MainData.panel = new UC_Panel_HWCustomize();
                                MainData.panel.SetPara(0, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);                                          
                                MainData.panel.Button_OK_Click(null, null);
                            }                              
                        }

                        // Runs after the status images are drawn and before the show command is
                        // sent.
                        GetHWList();



                        if (ckbHWM_MultiPage.IsChecked == true)
                        {
                            // The carousel time comes from the combo's selected item and stays 20
                            // when Convert.ToByte fails. For example, "30" gives 30, while "300"
                            // overflows a byte and is caught, leaving 20.
                            byte reflashtime = 20;                         
                            object selectedtime = this.cmbCarouselTime.Items[this.cmbCarouselTime.SelectedIndex];
                            try
                            {                             
                                reflashtime = Convert.ToByte(selectedtime);
                            }
                            catch
                            {
                                // 解析失敗時可以記錄錯誤或使用默認值
                            }
                            // The byte is widened and stored as a DWord, then sent with the screen
                            // state in the multi-page command.
                            MainData.SetRegKey("LCD", "ReflashTime", reflashtime, RegistryValueKind.DWord);
                            MainData.SetShowMultiHWMonitor(screenOnOff, reflashtime);
                        }
                        else
                        {
                            // Single-page mode always records 20, whatever the combo shows.
                            MainData.SetRegKey("LCD", "ReflashTime", 20, RegistryValueKind.DWord);
                            MainData.SetShowSHWMonitor(screenOnOff);
                        }
                        // The design index is saved last, after the show command has been sent.
                        MainData.SetRegKey("LCD", "CurrentHWDesignIndex", CurrentHWDesignIndex, RegistryValueKind.DWord);

                        break;
                    }
            }
        }

        private void CkbHWM_Temperature_Checked(object sender, RoutedEventArgs e)
        {
            // Each CkbHWM_* Checked/Unchecked pair only shows or collapses the matching sensor
            // grid. These have no bInitial guard, so the grids follow their checkboxes during
            // loading too.
            gridHW_Temperature.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Temperature_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Temperature.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_FanSpeed_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_FanSpeed.Visibility = Visibility.Visible;
        }

        private void CkbHWM_FanSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_FanSpeed.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_Voltage_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_Voltage.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Voltage_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Voltage.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_HMStatus_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_HMStatus.Visibility = Visibility.Visible;
        }

        private void CkbHWM_HMStatus_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_HMStatus.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_Performance_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_Performance.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Performance_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Performance.Visibility = Visibility.Collapsed;
        }

        private void CkbTemperature_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            // When HMlist_GetCheckedCount returns true, the new check is refused: the warning text
            // turns red and the checkbox is unticked again.
            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                var change = (sender as CheckBox);
                // Setting IsChecked to false raises Unchecked right away. With bInitial cleared,
                // that handler returns at once instead of turning the warning grey again and
                // recounting, and the flag is restored right after.
                bInitial = false;
                change.IsChecked = false;
                bInitial = true;
                return;
            }
            // A check that was accepted runs the multi-page warning check, updates the group
            // label, refreshes the UI and then re-checks the list, in that order.
            CheckMultiInfoWarning();
            // The count is written into the "_Label" part of the group checkbox's template; a
            // count of zero shows the plain group name.
            int count =CkbTemperature_GetCheckedCount();
            if (count > 0)
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature (" + count + ")";
            }
            else
            {

                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature";
            }
            UI_Refresh();
            
            CheckHMlist();
        }

        private void CkbTemperature_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            // Unticking frees a slot, so the warning text goes back to grey before the recount.
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            CheckMultiInfoWarning();
            int count = CkbTemperature_GetCheckedCount();
            if (count > 0)
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature (" + count + ")";
            }
            else
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature";
            }
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts three common sensors, two that depend on the platform (CPU_Socket and PCH when
        /// bIsIntel is set, ChipA and ChipB otherwise) and the two TSEN inputs, so at most 7. Boxes
        /// for the other platform are not counted even when ticked, and a null IsChecked counts as
        /// unticked.
        /// </summary>
        private int CkbTemperature_GetCheckedCount()
        {
            int retValue = 0;
            bool? temp = ckbTemperature_CPU_CORE.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbTemperature_System.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbTemperature_MOS.IsChecked;
            if (temp == true)
                retValue++;
            if (bIsIntel)
            {
                temp = ckbTemperature_CPU_Socket.IsChecked;
                if (temp == true)
                    retValue++;
                temp = ckbTemperature_PCH.IsChecked;
                if (temp == true)
                    retValue++;
            }
            else
            {
                temp = ckbTemperature_ChipA.IsChecked;
                if (temp == true)
                    retValue++;
                temp = ckbTemperature_ChipB.IsChecked;
                if (temp == true)
                    retValue++;
            }
            temp = ckbTemperature_TSEN1.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbTemperature_TSEN2.IsChecked;
            if (temp == true)
                retValue++;
            return retValue;
        }

        private void CkbFanSpeed_Checked(object sender, RoutedEventArgs e)
        {
            // Same guard, refusal and revert as the temperature handler, with the fan group label.
            if (!bInitial) return;
            if (HMlist_GetCheckedCount())
            {
                var change = (sender as CheckBox);
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                bInitial = false;               
                change.IsChecked = false;
                bInitial = true;                
                return;
            }
            CheckMultiInfoWarning();
            int count = CkbFanSpeed_GetCheckedCount();
            if (count > 0)
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed (" + count + ")";
            }
            else
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed";
            }
            UI_Refresh();
            CheckHMlist();
        }

        private void CkbFanSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same as the temperature Unchecked handler: the warning goes back to grey, then the
            // group label is recounted and updated.
            if (!bInitial) return;
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            CheckMultiInfoWarning();
            int count = CkbFanSpeed_GetCheckedCount();
            if (count > 0)
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed (" + count + ")";
            }
            else
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed";
            }
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts the twelve fan and pump checkboxes, whatever the platform, so the result is
        /// between 0 and 12.
        /// </summary>
        private int CkbFanSpeed_GetCheckedCount()
        {
            int retValue = 0;
            bool? temp = ckbFanSpeed_CPU.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_PUMP1.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_PUMP2.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System1.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System2.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System3.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System4.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System5.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System6.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_System7.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_JAF.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbFanSpeed_WFLOW.IsChecked;
            if (temp == true)
                retValue++;
            return retValue;
        }

        private void CkbVoltage_Checked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the other Checked handlers, applied to the voltage group.
            if (!bInitial) return;
            if (HMlist_GetCheckedCount())
            {
                var change = (sender as CheckBox);
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                bInitial = false;
              
                change.IsChecked = false;
                bInitial = true;
              
                return;
            }
            CheckMultiInfoWarning();
            int count = CkbVoltage_GetCheckedCount();
            if (count > 0)
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + count + ")";
            }
            else
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage";
            }
            UI_Refresh();
            CheckHMlist();
        }

        private void CkbVoltage_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
            {
             
                return;
            }
            // Once loading is finished, this behaves like the other Unchecked handlers.
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            CheckMultiInfoWarning();
            int count = CkbVoltage_GetCheckedCount();
            if (count > 0)
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + count + ")";
            }
            else
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage";
            }
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Only the CPU and DDR voltage boxes count, so the result is between 0 and 2.
        /// </summary>
        private int CkbVoltage_GetCheckedCount()
        {
            int retValue = 0;
            bool? temp = ckbVoltage_CPU.IsChecked;
            if (temp == true)
                retValue++;
            temp = ckbVoltage_DDR.IsChecked;
            if (temp == true)
                retValue++;            
            return retValue;
        }

        private void CkbHMStatus_Checked(object sender, RoutedEventArgs e)
        {
            // Same guard and revert as the other groups, applied to the hardware-status
            // checkboxes.
            if (!bInitial) return;
            if (HMlist_GetCheckedCount())
            {
                var change = (sender as CheckBox);
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                bInitial = false;
              
                change.IsChecked = false;
                bInitial = true;
               
                return;
            }
            CheckMultiInfoWarning();
            int checkCount = CkbStatus_GetCheckedCount();
            // The label update is queued with BeginInvoke, so it runs after this handler returns,
            // which is after UI_Refresh and CheckHMlist. checkCount is read before the update is
            // queued, so the label shows the count as it was at the click.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (checkCount > 0)
                {
                    ((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + checkCount + ")";
                }
                else
                {
                    ((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status";
                }
            }));
            UI_Refresh();
            CheckHMlist();
        }
    }
}
