/*
 * Code-behind for a WPF settings page. On construction it swaps this assembly's language and theme
 * resource dictionaries into the application's merged dictionaries. On each Loaded event it fills
 * the theme dictionary with image files from disk, chosen by DataCenter.PlatformInfo.UI_Platform.
 * Loaded also reads a support list from the data folder and the BIOS product name from the
 * registry to decide which PowerLink and Eye Q panels show, and seeds their check boxes from
 * registry values. Check box handlers send text commands such as "PowerLink;1" through
 * C_Client.SendData, written into shared byte arrays on DataCenter after an 8-byte prefix.
 * Handlers are attached in Loaded after the initial states are set and removed in Unloaded, so
 * each Loaded and Unloaded cycle adds and removes one set.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_General_Settings
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Runs before any Loaded event, so when UserControl_Loaded searches MergedDictionaries for
        /// a source containing ".../Resources", the theme dictionary added at the end of this
        /// constructor is already there.
        /// </summary>
        public UC_MainEntry()
        {
            InitializeComponent();

            ResourceDictionary MyLanguage = new ResourceDictionary();
            ResourceDictionary MyImageResources = new ResourceDictionary();
            // Matches are collected here and removed in a second loop because removing from
            // MergedDictionaries inside the foreach would change the collection being enumerated
            // and throw. The prefix test matches both the Langs and the Resources dictionaries of
            // this component, so a new instance of the control replaces the earlier pair instead
            // of stacking another copy.
            List<ResourceDictionary> OldResourceDic = new List<ResourceDictionary>();

            //取得特定Component的Language resource dic
            foreach (ResourceDictionary oldRes in Application.Current.Resources.MergedDictionaries)
            {
                // Source is null for dictionaries built in code without a URI; checking it first
                // skips those instead of calling ToString on null.
                if (oldRes.Source != null && oldRes.Source.ToString().Contains("pack://application:,,,/UC_General Settings;Component/"))
                {
                    OldResourceDic.Add(oldRes);
                }
            }

            //刪除特定Component的Language resource dic
            for (int i = 0; i < OldResourceDic.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(OldResourceDic[i]);
            }

            try
            {
                // Setting ResourceDictionary.Source loads the XAML at once, so a DisplayLCID with
                // no matching file under Langs throws here and the catch loads 1033.xaml instead.
                // For example, DisplayLCID 1033 gives Langs/1033.xaml directly.
                MyLanguage.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch
            {
                MyLanguage.Source = new Uri("pack://application:,,,/UC_General Settings;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
            }

            // Added after every other merged dictionary, so for a key defined in more than one of
            // them WPF lookup returns this dictionary's value, since later merged dictionaries
            // take precedence.
            Application.Current.Resources.MergedDictionaries.Add(MyLanguage);

            try
            {
                // Platforms not listed get Light.xaml. This mapping is not the same as the one in
                // LoadResourceImage: for example, 8 gets NORDEVEX.xaml here but dark image files there,
                // and 13 and 14 get no theme image paths there.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 14:
                    case 21:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                    case 5:
                    case 9:
                    case 13:
                    case 22:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 7:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 8:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/NORDEVEX.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 10:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        MyImageResources.Source = new Uri(string.Format("pack://application:,,,/UC_General Settings;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch
            {
                // This fallback is Dark.xaml, not the Light.xaml of the default case; it is
                // reached only when loading the chosen theme file throws.
                MyImageResources.Source = new Uri("pack://application:,,,/UC_General Settings;Component/Resources/Dark.xaml", UriKind.RelativeOrAbsolute);
            }

            // This is the dictionary that UserControl_Loaded later finds by its ".../Resources"
            // source and fills with image entries through LoadResourceImage.
            Application.Current.Resources.MergedDictionaries.Add(MyImageResources);
            
        }
        #region Variable
        /// <summary>
        /// Created on the first btn_Start_Click and reused by later clicks; it is public, so other
        /// code may also read or set it.
        /// </summary>
        public Window_EyeQ Window_EyeQ;
        /// <summary>
        /// Stays null until the first Loaded event fills it through LoadSupportList; nothing resets
        /// it, so later Loaded events reuse the lists parsed the first time.
        /// </summary>
        private DT_GeneralSettings_List SupportList = null;
        #endregion

        #region User Control Global Event
        /// <summary>
        /// 使用者以其他語系重新進入UC時，清除原本的Image ResourceDictionary
        /// 再讀取同語系資料夾的Image至ResourceDictionary中
        /// 在Image以原路徑載入時使用正確之Image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // An indexed loop is used because the matching entry is written back at index i. The
            // break after that write ends the loop, so only the first dictionary whose source
            // contains ".../Resources" is refilled, whether or not the refill threw.
            for (int i = 0; i < Application.Current.Resources.MergedDictionaries.Count; i++)
            {
                if (Application.Current.Resources.MergedDictionaries[i].Source != null && Application.Current.Resources.MergedDictionaries[i].Source.ToString().Contains("pack://application:,,,/UC_General Settings;Component/Resources"))
                {
                    try
                    {
                        // LoadResourceImage changes and returns the same dictionary instance, so
                        // this writes the same object back at position i. Exceptions thrown before
                        // its own try block, or by this write, are logged here.
                        Application.Current.Resources.MergedDictionaries[i] = LoadResourceImage(Application.Current.Resources.MergedDictionaries[i]);
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter("User Control Loaded Exception : " + ex.Message.ToString());
                    }
                    break;
                }
            }

            // Chooses which of three title images shows: platform 9 uses img_Title_MLG, 10 uses
            // img_Title_MH, 13 and 14 use MLG_S_Title_Image, and any other platform hides all
            // three. Each hidden image also has its Source cleared. All three read the key
            // PNG_DCv2_title_icon, and TryFindResource with "as" yields null when the key is
            // absent or holds something other than a BitmapImage.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 9:
                    img_Title_MLG.Visibility = Visibility.Visible;
                    img_Title_MLG.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    img_Title_MH.Visibility = Visibility.Collapsed;
                    img_Title_MH.Source = null;
                    break;
                case 10:
                    img_Title_MLG.Visibility = Visibility.Collapsed;
                    img_Title_MLG.Source = null;
                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    img_Title_MH.Visibility = Visibility.Visible;
                    img_Title_MH.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    break;
                case 13://slim
                case 14:
                    img_Title_MLG.Visibility = Visibility.Collapsed;
                    img_Title_MLG.Source = null;
                    img_Title_MH.Visibility = Visibility.Collapsed;
                    img_Title_MH.Source = null;
                    MLG_S_Title_Image.Visibility = Visibility.Visible;
                    MLG_S_Title_Image.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    break;
                default:
                    img_Title_MLG.Visibility = Visibility.Collapsed;
                    img_Title_MLG.Source = null;
                    img_Title_MH.Visibility = Visibility.Collapsed;
                    img_Title_MH.Source = null;
                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    break;
            }

            // LoadSupportList assigns the field itself, so its return value is not needed here.
            if (SupportList == null)
            {
                LoadSupportList();
            }

            try
            {
                // The BIOS product name is compared with each list entry through String.Equals,
                // which is exact and case-sensitive, so a list entry differing only in case does
                // not match.
                string str_TypeOne = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName");
                // If PowerLink or PowerLink_New is null in the parsed list, Any throws
                // ArgumentNullException. The catch at the end logs it, and every step after that
                // point, including the Eye Q visibility, is skipped.
                bool isPowerLinkSupport = SupportList.PowerLink.Any(x => { return x.Equals(str_TypeOne); });
                bool isPowerLinkNewSupport = SupportList.PowerLink_New.Any(x => { return x.Equals(str_TypeOne); });
                #region PowerLink
                if (isPowerLinkSupport)
                {
                    bor_PowerLink.Visibility = Visibility.Visible;

                    int i_PowerLink = 0;
                    // The "PowerLink" value takes precedence, and "CurrentPowerLink" is read only
                    // when that name is absent. Any value above zero counts as on, so 0 or a
                    // negative value leaves the switch off.
                    if (C_Registry.IsKeyNameExist("CC_Engine\\", "PowerLink"))
                    {
                        i_PowerLink = C_Registry.GetKeyIntValue("CC_Engine\\", "PowerLink");
                    }
                    else
                    {
                        i_PowerLink = C_Registry.GetKeyIntValue("CC_Engine\\", "CurrentPowerLink");
                    }


                    //電量模式開關
                    if (i_PowerLink > 0)
                    {
                        // Setting IsChecked here sends no command because the Checked and
                        // Unchecked handlers are attached only afterwards. ShowPowerLinkImage is
                        // called directly so the large image matches the stored state.
                        CB_PowerLink_OnOff.IsChecked = true;
                        ShowPowerLinkImage(true);
                    }
                    else
                    {
                        CB_PowerLink_OnOff.IsChecked = false;
                        ShowPowerLinkImage(false);
                    }
                    // Attached on every Loaded and removed in UserControl_Unloaded. Without that
                    // removal, re-entering the page would add a second copy, and each toggle would
                    // send its command twice.
                    CB_PowerLink_OnOff.Checked += CB_PowerLink_OnOff_Checked;
                    CB_PowerLink_OnOff.Unchecked += CB_PowerLink_OnOff_Unchecked;

                    Log.LibLogWriter("i_PowerLink Value = " + i_PowerLink.ToString());
                }
                else
                {
                    // When the product is not listed, the panel is collapsed and its handlers are
                    // never attached, so nothing in it can send a command.
                    bor_PowerLink.Visibility = Visibility.Collapsed;
                }
                Log.LibLogWriter("SystemProductName = " + str_TypeOne + ", PowerLink Support = " + isPowerLinkSupport.ToString());
                #endregion

                #region PowerLink 2.0

                if (isPowerLinkNewSupport)
                {

                    bor_PowerLink_New.Visibility = Visibility.Visible;
                    // The clipboard button moves 40 units right while the PowerLink 2.0 border is
                    // visible; the else branch puts it back at zero.
                    btn_Clipboard.Margin = new Thickness(40, 0, 0, 0);

                    // Each registry value is compared with exactly 1, so any other number, such as
                    // 2, leaves its box unchecked.
                    int i_lockByDisplay =  C_Registry.GetKeyIntValue("CC_Engine\\", "CurrentPowerLink2_Display");                    
                    int i_lockByPC = C_Registry.GetKeyIntValue("CC_Engine\\", "CurrentPowerLink2_PC");

                    CB_PowerLink_New_By_PC.IsChecked = (i_lockByPC == 1);
                    CB_PowerLink_New_By_Display.IsChecked = (i_lockByDisplay == 1);
                    // As with PowerLink above, these handlers are attached only after the initial
                    // IsChecked values are set, so seeding the boxes sends nothing.
                    CB_PowerLink_New_By_PC.Checked += CB_PowerLink_New_By_PC_Checked;
                    CB_PowerLink_New_By_PC.Unchecked += CB_PowerLink_New_By_PC_Unchecked;
                    CB_PowerLink_New_By_Display.Checked += CB_PowerLink_New_By_Display_Checked;
                    CB_PowerLink_New_By_Display.Unchecked += CB_PowerLink_New_By_Display_Unchecked;

                }
                else
                {
                    bor_PowerLink_New.Visibility = Visibility.Collapsed;
                    btn_Clipboard.Margin = new Thickness(0, 0, 0, 0);
                }

                Log.LibLogWriter("SystemProductName = " + str_TypeOne + ", PowerLink 2.0 Support = " + isPowerLinkNewSupport.ToString());
                #endregion

                #region Eye Q
                // Unlike PowerLink, Eye Q support is keyed by DataCenter.PlatformInfo.MKT rather
                // than the BIOS product name, and only btn_Eye_Q_Check's visibility depends on it.
                bool isEyeQSupport = SupportList.Eye_Q.Any(x => { return x.Equals(DataCenter.PlatformInfo.MKT); });
                if (isEyeQSupport)
                {
                    btn_Eye_Q_Check.Visibility = Visibility.Visible;
                }
                else
                {
                    btn_Eye_Q_Check.Visibility = Visibility.Collapsed;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from the registry reads or list checks ends the whole block.
                // Elements already set keep their new state, and the rest keep whatever they had
                // before.
                Log.LibLogWriter("UserControl_Loaded Error : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Removing a handler that was never attached has no effect, so these six removals run the
        /// same way whatever Loaded decided about each panel.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            CB_PowerLink_OnOff.Checked -= CB_PowerLink_OnOff_Checked;
            CB_PowerLink_OnOff.Unchecked -= CB_PowerLink_OnOff_Unchecked;
            CB_PowerLink_New_By_PC.Checked -= CB_PowerLink_New_By_PC_Checked;
            CB_PowerLink_New_By_PC.Unchecked -= CB_PowerLink_New_By_PC_Unchecked;
            CB_PowerLink_New_By_Display.Checked -= CB_PowerLink_New_By_Display_Checked;
            CB_PowerLink_New_By_Display.Unchecked -= CB_PowerLink_New_By_Display_Unchecked;
        }

        /// <summary>
        /// 轉換Image
        /// </summary>
        /// <param name="ImagePath">
        /// 圖片之檔案路徑。</param>
        /// <returns></returns>
        public BitmapImage LoadImgeFile(string ImagePath)
        {
            // Returns null when the file does not exist, including for an empty path, since
            // File.Exists("") is false; callers rely on that null to fall back to default images.
            // BitmapCacheOption.OnLoad makes EndInit read the whole file into memory, so the file
            // is not held open afterwards.
            BitmapImage BI_Destination = new BitmapImage();

            if (File.Exists(ImagePath))
            {
                Uri myUri = new Uri(ImagePath, UriKind.RelativeOrAbsolute);
                BI_Destination.BeginInit();
                BI_Destination.UriSource = myUri;
                BI_Destination.CacheOption = BitmapCacheOption.OnLoad;
                BI_Destination.EndInit();

                return BI_Destination;
            }
            return null;
        }
        #endregion

        #region Click Event
        private async void Btn_Clipboard_Click(object sender, RoutedEventArgs e)
        {
            // The shell launch and the action report run on a thread-pool thread. Any exception,
            // including one from Process.Start, is swallowed, and in that case Send_ActionData is
            // not reached.
            await Task.Run(() =>
            {
                try
                {
                    Uri settingsUri = new Uri("ms-settings:clipboard");
                    // UseShellExecute lets Windows resolve the ms-settings: URI scheme to the
                    // Settings app instead of treating the string as an executable path.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = settingsUri.ToString(), UseShellExecute = true });
                    Send_ActionData("General Settings_Clipboard_Click");
                }
                catch { }
            });
        }
        /// <summary>
        /// Same pattern as Btn_Clipboard_Click, opening the ms-settings:project page and reporting
        /// a different action name.
        /// </summary>
        private async void Btn_Wireless_Click(object sender, RoutedEventArgs e)
        {
            await Task.Run(() =>
            {
                try
                {
                    Uri settingsUri = new Uri("ms-settings:project");
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = settingsUri.ToString(), UseShellExecute = true });
                    Send_ActionData("General Settings_Wireless_Click");
                }
                catch { }
            });
        }
        #endregion

        #region Function
        /// <summary>
        /// Fills TargetDir with image entries for the current UI_Platform, sets images and styles
        /// on named controls, and returns the same dictionary. Each themed path is tried first.
        /// When that file is missing, including when the platform left its path empty, a fixed
        /// light or default file is tried; if that is also missing, the key keeps whatever the
        /// dictionary already held. For example, platform 13 sets no paths, so Clip_Default_Path
        /// stays empty and img_clipboardsync_nor_light.png is loaded. It touches controls, so it
        /// must run on the UI thread.
        /// </summary>
        public ResourceDictionary LoadResourceImage(ResourceDictionary TargetDir)
        {
            Action act = () =>
            {
            };
            Dispatcher.BeginInvoke(act);


            ResourceDictionary Bush = TargetDir;
            //先清除所有的button 圖片
            btn_Clipboard.Style = null;
            btn_Wireless.Style = null;

            BitmapImage bi_Temp;
            BitmapImage bi_Temp2;
            BitmapImage bi_Temp3;
            BitmapImage bi_Temp4;
            BitmapImage bi_Temp5;
            BitmapImage bi_Temp6;
            BitmapImage bi_Temp7;
            BitmapImage bi_Temp8;

            string Clip_Default_Path = string.Empty;
            string Clip_Over_Path = string.Empty;
            // The icon paths start with shared defaults because only platforms 7, 10 and 11
            // override some of them. The other paths start empty and stay empty for 13, 3, 4 and
            // any unlisted platform. Every path is Path_Root with a relative name appended
            // directly, so Path_Root needs its trailing separator.
            string Clip_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync.png";

            string Wireless_Default_Path = string.Empty;
            string Wireless_Over_Path = string.Empty;
            string Wireless_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay.png";

            string PowerLink_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_powerlink.png";

            string Info_Path = string.Empty;
            string PowerLink_2_Large_Path = string.Empty;

            string EyeQ_On_Path = string.Empty;
            string EyeQ_BTN_Background_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq.png";

            string EyeQ_Close_Nor_Path = string.Empty;
            string EyeQ_Close_Over_Path = string.Empty;
            string EyeQ_Close_Pre_Path = string.Empty;
            // ShowPowerLinkImage and Set_Public_Image use the same case groups: 1, 6, 8 and 21
            // take dark files, 2, 5, 9 and 22 take light ones, and 7, 10 and 11 have their own
            // sets. Platform 14 is not listed here and goes to the default branch.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 6:
                case 8:
                case 21:
                    Clip_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_dark.png";
                    Clip_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_dark.png";

                    Wireless_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_dark.png";
                    Wireless_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_dark.png";

                    EyeQ_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_dark.png";

                    EyeQ_Close_Nor_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    EyeQ_Close_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    EyeQ_Close_Pre_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";

                    Info_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_dark.png";
                    PowerLink_2_Large_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink2_on_dark.png";
                    break;
                case 2:
                case 5:
                case 9:
                case 22:
                    Clip_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_light.png";
                    Clip_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_light.png";

                    Wireless_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_light.png";
                    Wireless_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_light.png";                    

                    EyeQ_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_light.png";

                    EyeQ_Close_Nor_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    EyeQ_Close_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    EyeQ_Close_Pre_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";

                    Info_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_light.png";
                    PowerLink_2_Large_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink2_on_light.png";
                    break;
                case 13://slim

                    break;
                // Platform 7 uses the light Eye Q image but high-contrast icons. Like 10 and 11,
                // it sets no PowerLink_2_Large_Path, so Img_PowerLink_Large_New keeps its previous
                // source on those platforms.
                case 7:
                    Clip_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_HighContrast.png";
                    Clip_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_HighContrast.png";
                    Clip_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync_HighContrast.png";

                    Wireless_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_HighContrast.png";
                    Wireless_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_HighContrast.png";
                    Wireless_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay_HighContrast.png";

                    EyeQ_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_light.png";
                    EyeQ_BTN_Background_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq_HighContrast.png";

                    EyeQ_Close_Nor_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    EyeQ_Close_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    EyeQ_Close_Pre_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";

                    Info_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_light.png";
                    break;
                case 10:
                    Clip_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_clipboardsync_nor_light.png";
                    Clip_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_clipboardsync_over_light.png";
                    Clip_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_clipboardsync.png";

                    Wireless_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_wirelessdisplay_nor_light.png";
                    Wireless_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_wirelessdisplay_over_light.png";
                    Wireless_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_wirelessdisplay.png";

                    PowerLink_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_powerlink.png";

                    EyeQ_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_eyeq_nor_light.png";
                    EyeQ_BTN_Background_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_eyeq.png";

                    EyeQ_Close_Nor_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    EyeQ_Close_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    EyeQ_Close_Pre_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";

                    Info_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_light.png";
                    break;
                case 11:
                    // Platform 11 reads its button and Eye Q images from a subfolder, while its
                    // small icons reuse the shared root-folder files.
                    Clip_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_clipboardsync_nor_dark.png";
                    Clip_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_clipboardsync_over_dark.png";
                    Wireless_Default_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_wirelessdisplay_nor_dark.png";
                    Wireless_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_wirelessdisplay_over_dark.png";

                    Clip_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync.png";
                    Wireless_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay.png";
                    PowerLink_Icon_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_powerlink.png";

                    EyeQ_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_eyeq_nor_light.png";
                    EyeQ_BTN_Background_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq.png";

                    EyeQ_Close_Nor_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    EyeQ_Close_Over_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    EyeQ_Close_Pre_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";

                    Info_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_dark.png";
                    break;
                case 3: //Display
                    break;
                case 4: //Picasso
                    break;
                default:
                    break;
            }


            try
            {
                #region Clipboard Setting                
                bool Load_Clipboard_ImageNor_Suc = false;
                bool Load_Clipboard_ImageOver_Suc = false;
                bool Load_Clipboard_SmallIcon_Suc = false;

                // Worked case: on platform 1 with img_clipboardsync_nor_dark.png present, that
                // image is stored under PNG_GeneralSettings_Clip_Default. If it is missing,
                // img_clipboardsync_nor_light.png is tried and stored only when found.
                bi_Temp = LoadImgeFile(Clip_Default_Path);
                if (bi_Temp != null)
                {
                    Bush["PNG_GeneralSettings_Clip_Default"] = bi_Temp;
                    Load_Clipboard_ImageNor_Suc = true;
                }
                else//讀圖失敗則讀取預設Nor圖檔
                {
                    bi_Temp = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_light.png");

                    if (bi_Temp != null)
                    {
                        Bush["PNG_GeneralSettings_Clip_Default"] = bi_Temp;
                    }
                    Load_Clipboard_ImageNor_Suc = true;
                }

                bi_Temp2 = LoadImgeFile(Clip_Over_Path);
                if (bi_Temp2 != null)
                {
                    Bush["PNG_GeneralSettings_Clip_Over"] = bi_Temp2;
                    Load_Clipboard_ImageOver_Suc = true;
                }
                else//讀圖失敗則讀取預設Over圖檔
                {
                    bi_Temp2 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_light.png");

                    if (bi_Temp2 != null)
                    {
                        Bush["PNG_GeneralSettings_Clip_Over"] = bi_Temp2;
                    }
                    Load_Clipboard_ImageOver_Suc = true;
                }

                bi_Temp3 = LoadImgeFile(Clip_Icon_Path);//讀取icon圖示
                if (bi_Temp3 != null)
                {
                    Bush["PNG_GeneralSettings_Features_Clip_SmallIcon"] = bi_Temp3;
                    Load_Clipboard_SmallIcon_Suc = true;
                }
                else//讀取icon圖示失敗則讀取預設icon圖檔
                {
                    bi_Temp3 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync.png");
                    if (bi_Temp3 != null)
                    {
                        Bush["PNG_GeneralSettings_Features_Clip_SmallIcon"] = bi_Temp3;
                    }
                    Load_Clipboard_SmallIcon_Suc = true;
                }

                // The button style is found with TryFindResource, which also searches the
                // application's merged dictionaries, including the one being filled here. A
                // missing key gives null, which leaves the button with no style.
                if (Load_Clipboard_ImageNor_Suc & (Load_Clipboard_ImageOver_Suc & Load_Clipboard_SmallIcon_Suc))
                {
                    // 客製化按鈕圖片處理：把Clipboard的Image套上按鈕
                    btn_Clipboard.Style = TryFindResource("Style_GeneralSettings_ClipBtn") as Style;
                }
                else
                {
                    Log.LibLogWriter("Load Clipboard Image Fail, " +
                        "Load_Clipboard_ImageNor_Suc = " + Load_Clipboard_ImageNor_Suc.ToString() + ", " + "Load_Clipboard_ImageOver_Suc = " + Load_Clipboard_ImageOver_Suc.ToString()
                    + ", " + "Load_Clipboard_SmallIcon_Suc = " + Load_Clipboard_SmallIcon_Suc.ToString());
                }

                #endregion

                #region Wireless Setting
                bool Load_Wireless_ImageNor_Suc = false;
                bool Load_Wireless_ImageOver_Suc = false;
                bool Load_Wireless_SmallIcon_Suc = false;

                // Same three-step pattern as the clipboard block, using the wireless keys and
                // their light or default fallbacks.
                bi_Temp4 = LoadImgeFile(Wireless_Default_Path);
                if (bi_Temp4 != null)
                {
                    Bush["PNG_GeneralSettings_Wireless_Default"] = bi_Temp4;
                    Load_Wireless_ImageNor_Suc = true;
                }
                else//讀圖失敗則讀取預設Nor圖檔
                {
                    bi_Temp4 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_light.png");
                    if (bi_Temp4 != null)
                    {
                        Bush["PNG_GeneralSettings_Wireless_Default"] = bi_Temp4;
                    }
                    Load_Wireless_ImageNor_Suc = true;
                }

                bi_Temp5 = LoadImgeFile(Wireless_Over_Path);
                if (bi_Temp5 != null)
                {
                    Bush["PNG_GeneralSettings_Wireless_Over"] = bi_Temp5;
                    Load_Wireless_ImageOver_Suc = true;
                }
                else//讀圖失敗則讀取預設Over圖檔
                {
                    bi_Temp5 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_light.png");
                    if (bi_Temp5 != null)
                    {
                        Bush["PNG_GeneralSettings_Wireless_Over"] = bi_Temp5;
                    }
                    Load_Wireless_ImageOver_Suc = true;
                }

                bi_Temp6 = LoadImgeFile(Wireless_Icon_Path);
                if (bi_Temp6 != null)
                {
                    Bush["PNG_GeneralSettings_Features_Wireless_SmallIcon"] = bi_Temp6;
                    Load_Wireless_SmallIcon_Suc = true;
                }
                else//讀圖失敗則讀取預設Icon圖檔
                {
                    bi_Temp6 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay.png");
                    if (bi_Temp6 != null)
                    {
                        Bush["PNG_GeneralSettings_Features_Wireless_SmallIcon"] = bi_Temp6;
                    }
                    Load_Wireless_SmallIcon_Suc = true;
                }

                if (Load_Wireless_ImageNor_Suc & (Load_Wireless_ImageOver_Suc & Load_Wireless_SmallIcon_Suc))
                {
                    // 客製化按鈕圖片處理：把Wireless的Image套上按鈕
                    btn_Wireless.Style = TryFindResource("Style_GeneralSettings_WirelessBtn") as Style;
                }
                else
                {
                    Log.LibLogWriter("Load Wireless Image Fail, " +
                    "Load_Wireless_ImageNor_Suc = " + Load_Wireless_ImageNor_Suc.ToString() + ", " + "Load_Wireless_ImageOver_Suc = " + Load_Wireless_ImageOver_Suc.ToString()
                    + ", " + "Load_Wireless_SmallIcon_Suc = " + Load_Wireless_SmallIcon_Suc.ToString());
                }
                #endregion
                
                #region PowerLink
                // The PowerLink title icon has no fallback: a missing file sets both title images
                // to null, clearing any earlier source. The same bitmap instance feeds both the
                // PowerLink and the PowerLink 2.0 panels.
                bi_Temp7 = LoadImgeFile(PowerLink_Icon_Path);
                Img_PowerLink_Title.Source = bi_Temp7;
                Img_PowerLink_Title_New.Source = bi_Temp7;

                // Info_Path is empty for platform 13 and for unlisted platforms, so both info
                // icons are cleared there.
                bi_Temp8 = LoadImgeFile(Info_Path);
                if (bi_Temp8 != null)
                {
                    Img_PowerLink_Info.Source = bi_Temp8;
                    Img_PowerLink_Info_New.Source = bi_Temp8;
                }
                else
                {
                    Img_PowerLink_Info.Source = null;
                    Img_PowerLink_Info_New.Source = null;
                }

                // bi_Temp8 is reused here. A missing large image leaves Img_PowerLink_Large_New
                // unchanged instead of clearing it.
                bi_Temp8 = LoadImgeFile(PowerLink_2_Large_Path);
                if (bi_Temp8 != null)
                {
                    Img_PowerLink_Large_New.Source = bi_Temp8;
                }
                #endregion

                BitmapImage bi_Temp9;
                BitmapImage bi_Temp10;
                #region Eye Q 
                bool Load_EyeQ_ImageNor_Suc = false;

                // The normal-state Eye Q background falls back to img_eyeq_nor_light.png.
                // Whichever bitmap results, null included, also becomes Img_EyeQ_Large's source
                // below.
                bi_Temp9 = LoadImgeFile(EyeQ_On_Path);
                if (bi_Temp9 != null)
                {
                    Bush["PNG_GeneralSettings_EyeQBtnBackground_nor"] = bi_Temp9;
                }
                else
                {
                    bi_Temp9 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_light.png");

                    if (bi_Temp9 != null)
                    {
                        Bush["PNG_GeneralSettings_EyeQBtnBackground_nor"] = bi_Temp9;
                    }
                }
                // Load_EyeQ_ImageNor_Suc becomes true only when the platform's own icon loads, not
                // the fallback. So Img_EyeQ_Title is set only in that case and otherwise keeps its
                // previous source, even though the fallback icon is still stored in the
                // dictionary.
                bi_Temp10 = LoadImgeFile(EyeQ_BTN_Background_Path);
                if (bi_Temp10 != null)
                {
                    Bush["PNG_GeneralSettings_Features_EyeQ_SmallIcon"] = bi_Temp10;
                    Load_EyeQ_ImageNor_Suc = true;
                }
                else
                {
                    bi_Temp10 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq.png");

                    if (bi_Temp10 != null)
                    {
                        Bush["PNG_GeneralSettings_Features_EyeQ_SmallIcon"] = bi_Temp10;
                    }
                }

                Img_EyeQ_Large.Source = bi_Temp9;

                if (Load_EyeQ_ImageNor_Suc)
                {
                    Img_EyeQ_Title.Source = bi_Temp10;
                }

                #region Close Btn Event

                // The three close-button images have no fallback, so a missing file leaves its key
                // unchanged. Every listed platform except 13 uses the same three files, while 13
                // and unlisted platforms set no path, so the keys stay unchanged.
                BitmapImage bi_Temp11 = LoadImgeFile(EyeQ_Close_Nor_Path);
                if (bi_Temp11 != null)
                {
                    Bush["PNG_GeneralSettings_EyeQ_Close_nor"] = bi_Temp11;
                }

                BitmapImage bi_Temp12 = LoadImgeFile(EyeQ_Close_Over_Path);
                if (bi_Temp12 != null)
                {
                    Bush["PNG_GeneralSettings_EyeQ_Close_over"] = bi_Temp12;
                }

                BitmapImage bi_Temp13 = LoadImgeFile(EyeQ_Close_Pre_Path);
                if (bi_Temp13 != null)
                {
                    Bush["PNG_GeneralSettings_EyeQ_Close_pre"] = bi_Temp13;
                }
                #endregion
                #endregion

                // Set_Public_Image runs inside the try, so an exception earlier in this block
                // skips the switch images and check box styles. The catch logs it, and the
                // dictionary is returned holding whatever was stored so far.
                Set_Public_Image(Bush);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("LoadResourceImage Exception : " + ex.Message.ToString());
            }
            return Bush;
        }
        /// <summary>
        /// Builds the payload in DataCenter.CMD_ActionData, a static array shared with every
        /// caller. Array.Resize keeps the first 8 bytes, zero-filling any the array lacked, and the
        /// UTF-8 name is copied after them. For "General Settings_Clipboard_Click", which is 32
        /// bytes, the array becomes 40 bytes. The click handlers call this from thread-pool
        /// threads, and any error is swallowed, so a failed send leaves no trace.
        /// </summary>
        private void Send_ActionData(string ActionDataName)
        {
            try
            {
                byte[] HostName_Data = Encoding.UTF8.GetBytes(ActionDataName);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + HostName_Data.Length);
                Array.Copy(HostName_Data, 0, DataCenter.CMD_ActionData, 8, HostName_Data.Length);
                C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch { }
        }
        /// <summary>
        /// Stores the switch on and off images for the three PowerLink check boxes, then applies
        /// Style_GeneralSettings_CheckBox to each. Both platform files must load for the platform
        /// pair to be used. If either is missing, the root ic_switch_on.png and ic_switch_off.png
        /// are loaded and stored without a null check. The style is applied in both branches.
        /// </summary>
        private void Set_Public_Image(ResourceDictionary TargetDir)
        {
            ResourceDictionary Bush = TargetDir;

            string Switch_On_Path = string.Empty;
            string Switch_Off_Path = string.Empty;
            // Every listed platform except 10, 11 and 13 resolves to the root ic_switch_on.png and
            // ic_switch_off.png, so for those platforms the fallback branch reloads the same files
            // when either one is missing.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 6:
                case 8:
                case 21:
                    Switch_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png";
                    Switch_Off_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png";
                    break;
                case 2:
                case 5:
                case 9:
                case 22:
                    Switch_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png";
                    Switch_Off_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png";
                    break;
                case 13://slim
                    break;
                case 7:
                    Switch_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png";
                    Switch_Off_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png";
                    break;
                case 10:
                    Switch_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_switch_on.png";
                    Switch_Off_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_switch_off.png";
                    break;
                case 11:
                    Switch_On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\ic_switch_on.png";
                    Switch_Off_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\ic_switch_off.png";
                    break;
                case 3: //Display
                    break;
                case 4: //Picasso
                    break;
                default:
                    break;
            }

            BitmapImage SwitchON = LoadImgeFile(Switch_On_Path);
            BitmapImage SwitchOff = LoadImgeFile(Switch_Off_Path);
            if (SwitchON != null && SwitchOff != null)
            {
                Bush["PNG_GeneralSettings_Features_Switch_On"] = SwitchON;
                Bush["PNG_GeneralSettings_Features_Switch_Off"] = SwitchOff;
                CB_PowerLink_OnOff.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
                CB_PowerLink_New_By_PC.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
                CB_PowerLink_New_By_Display.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
            }
            else
            {
                SwitchON = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png");
                SwitchOff = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png");
                Bush["PNG_GeneralSettings_Features_Switch_On"] = SwitchON;
                Bush["PNG_GeneralSettings_Features_Switch_Off"] = SwitchOff;
                CB_PowerLink_OnOff.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
                CB_PowerLink_New_By_PC.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
                CB_PowerLink_New_By_Display.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
            }
        }
        /// <summary>
        /// Starts from a new DT_GeneralSettings_List, so SupportList is not null when the file is
        /// missing. A read or parse exception is swallowed before the assignment, leaving that new
        /// instance in place.
        /// </summary>
        private DT_GeneralSettings_List LoadSupportList()
        {
            SupportList = new DT_GeneralSettings_List();
            try
            {
                if (File.Exists(DataCenter.PlatformInfo.Path_Data + "DT_GeneralSettings_List.dat"))
                {
                    string FileContent = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "DT_GeneralSettings_List.dat");
                    // UserControl_Loaded matches against the PowerLink, PowerLink_New and Eye_Q
                    // lists of the object parsed here. The file name is appended directly to
                    // Path_Data, so that value needs its trailing separator.
                    SupportList = EX_JSON.JSONDeSerializer<DT_GeneralSettings_List>(FileContent);
                }
            }
            catch { }
            return SupportList;
        }
        #endregion

        #region User Control Event

        #region PowerLink
        /// <summary>
        /// Sends "PowerLink;1", formatted with DataCenter.TheCulture. Its 11 UTF-8 bytes go after
        /// the 8-byte prefix of the shared CMD_CC_Engine_TransferCMD, which becomes 19 bytes long.
        /// This handler has no try/catch, so an exception from SendData skips the
        /// ShowPowerLinkImage call.
        /// </summary>
        private void CB_PowerLink_OnOff_Checked(object sender, RoutedEventArgs e)
        {
            byte[] HostName_Data = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "PowerLink;{0}", 1));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HostName_Data.Length);
            Array.Copy(HostName_Data, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HostName_Data.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);


            ShowPowerLinkImage(true);
        }
        /// <summary>
        /// Same as the Checked handler with value 0, so the command is "PowerLink;0".
        /// </summary>
        private void CB_PowerLink_OnOff_Unchecked(object sender, RoutedEventArgs e)
        {
            byte[] HostName_Data = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "PowerLink;{0}", 0));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HostName_Data.Length);
            Array.Copy(HostName_Data, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HostName_Data.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);


            ShowPowerLinkImage(false);
        }

        /// <summary>
        /// PowerLink 2.0 commands carry both flags, display first and PC second, so each handler
        /// reads the other box's current state. Checking By PC while By Display is unchecked sends
        /// "PowerLink2;0;1", which is 14 bytes, making the shared array 22 bytes.
        /// </summary>
        private void CB_PowerLink_New_By_PC_Checked(object sender, RoutedEventArgs e)
        {
            int byDisplay = (CB_PowerLink_New_By_Display.IsChecked == true) ? 1 : 0;
            byte[] HostName_Data = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "PowerLink2;{0};{1}", byDisplay, 1));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HostName_Data.Length);
            Array.Copy(HostName_Data, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HostName_Data.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
        }
        /// <summary>
        /// Unchecking By PC sends a PC flag of 0 with the display box's current state; for example,
        /// "PowerLink2;1;0" when By Display stays checked.
        /// </summary>
        private void CB_PowerLink_New_By_PC_Unchecked(object sender, RoutedEventArgs e)
        {
            int byDisplay = (CB_PowerLink_New_By_Display.IsChecked == true) ? 1 : 0;
            byte[] HostName_Data = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "PowerLink2;{0};{1}", byDisplay, 0));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HostName_Data.Length);
            Array.Copy(HostName_Data, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HostName_Data.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
        }
        /// <summary>
        /// Here the display flag is fixed at 1 and goes first, so checking By Display while By PC
        /// is checked sends "PowerLink2;1;1".
        /// </summary>
        private void CB_PowerLink_New_By_Display_Checked(object sender, RoutedEventArgs e)
        {
            int byPC = (CB_PowerLink_New_By_PC.IsChecked == true) ? 1 : 0;
            byte[] HostName_Data = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "PowerLink2;{0};{1}", 1, byPC));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HostName_Data.Length);
            Array.Copy(HostName_Data, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HostName_Data.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
        }
        /// <summary>
        /// With By PC unchecked, unchecking By Display sends "PowerLink2;0;0", clearing both flags.
        /// </summary>
        private void CB_PowerLink_New_By_Display_Unchecked(object sender, RoutedEventArgs e)
        {
            int byPC = (CB_PowerLink_New_By_PC.IsChecked == true) ? 1 : 0;
            byte[] HostName_Data = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "PowerLink2;{0};{1}", 0, byPC));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HostName_Data.Length);
            Array.Copy(HostName_Data, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HostName_Data.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
        }


        /// <summary>
        /// Sets Img_PowerLink_Large to the platform's on or off image. It falls back to
        /// img_powerlink_on_light.png or img_powerlink_off_light.png when the platform file is
        /// missing or its path was left empty, as for 13, 14 and unlisted platforms. If the
        /// fallback is missing too, LoadImgeFile returns null and the image is cleared. Loaded
        /// calls it with the registry state, and the PowerLink toggle handlers call it with the new
        /// state.
        /// </summary>
        private void ShowPowerLinkImage(bool isOn)
        {
            try
            {
                if (isOn)
                {
                    string On_Path = string.Empty;
                    // Platform 7 shares the light on image of 2, 5, 9 and 22, while 10 and 11 have
                    // their own files.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                        case 6:
                        case 8:
                        case 21:
                            On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_dark.png";
                            break;
                        case 2:
                        case 5:
                        case 9:
                        case 22:
                            On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_light.png";
                            break;
                        case 13://slim
                            break;
                        case 7:
                            On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_light.png";
                            break;
                        case 10:
                            On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_powerlink_on_light.png";
                            break;
                        case 11:
                            On_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_powerlink_on_dark.png";
                            break;
                        case 3: //Display
                            break;
                        case 4: //Picasso
                            break;
                        default:
                            break;
                    }
                    BitmapImage SwitchON = LoadImgeFile(On_Path);
                    if (SwitchON != null)
                    {
                        Img_PowerLink_Large.Source = SwitchON;
                    }
                    else
                    {
                        Img_PowerLink_Large.Source = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_light.png");
                    }
                }
                else
                {
                    string OFF_Path = string.Empty;
                    // Unlike the on image, platform 10 uses the common img_powerlink_off_light.png
                    // here rather than a file of its own.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                        case 6:
                        case 8:
                        case 21:
                            OFF_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_dark.png";
                            break;
                        case 2:
                        case 5:
                        case 9:
                        case 22:
                            OFF_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png";
                            break;
                        case 13://slim
                            break;
                        case 7:
                            OFF_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png";
                            break;
                        case 10:
                            OFF_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png";
                            break;
                        case 11:
                            OFF_Path = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_powerlink_off_dark.png";
                            break;
                        case 3: //Display
                            break;
                        case 4: //Picasso
                            break;
                        default:
                            break;
                    }
                    BitmapImage onOff = LoadImgeFile(OFF_Path);
                    if (onOff != null)
                    {
                        Img_PowerLink_Large.Source = onOff;
                    }
                    else
                    {
                        Img_PowerLink_Large.Source = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("ShowPowerLinkImage Exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the link's NavigateUri through Process.Start. The sender must be a Hyperlink or
        /// the cast throws, and there is no try/catch, so a failed launch propagates out of the
        /// click.
        /// </summary>
        private void HyperLink_PowerLink_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(((Hyperlink)sender).NavigateUri.AbsoluteUri));
        }
        /// <summary>
        /// Shows the tips overlay; Grid_PowerLinkTips_Area_PreviewMouseLeftButtonDown hides it
        /// again.
        /// </summary>
        private void Img_PowerLink_Info_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid_PowerLinkTips_Area.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// A press anywhere on the overlay closes it unless the pointer is over Sp_PowerLinkTips,
        /// so clicks inside the tip panel leave it open. Preview events tunnel from the grid down
        /// to its children, so this check runs before any child handles the press.
        /// </summary>
        private void Grid_PowerLinkTips_Area_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!Sp_PowerLinkTips.IsMouseOver)
                Grid_PowerLinkTips_Area.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region New PowerLink Help tips
        /// <summary>
        /// Same show-and-dismiss pair as the first PowerLink tips, for the PowerLink 2.0 panel,
        /// with Sp_PowerLinkTips_New as the area that keeps it open.
        /// </summary>
        private void Img_PowerLink_Info_New_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid_PowerLinkTips_New_Area.Visibility = Visibility.Visible;
        }
        private void Grid_PowerLinkTips_New_Area_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!Sp_PowerLinkTips_New.IsMouseOver)
                Grid_PowerLinkTips_New_Area.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Eye Q

        /// <summary>
        /// The window is created once as a borderless, maximized, non-resizable window and reused
        /// afterwards. ShowDialog blocks this handler until the window closes.
        /// </summary>
        private void btn_Start_Click(object sender, RoutedEventArgs e)
        {
            if(this.Window_EyeQ == null)
            {
                this.Window_EyeQ = new Window_EyeQ();
                this.Window_EyeQ.WindowStyle = WindowStyle.None;
                this.Window_EyeQ.WindowState = WindowState.Maximized;
                this.Window_EyeQ.ResizeMode = ResizeMode.NoResize;
            }
            this.Window_EyeQ.ShowDialog();
        }
        #endregion

        #region Tips area
        /// <summary>
        /// Each tip border for By PC and By Display shows while the pointer is over its check box
        /// and collapses again when the pointer leaves.
        /// </summary>
        private void CB_PowerLink_New_By_PC_MouseEnter(object sender, MouseEventArgs e)
        {
            Bor_By_PC_Tips.Visibility = Visibility.Visible;
        }
        private void CB_PowerLink_New_By_PC_MouseLeave(object sender, MouseEventArgs e)
        {
            Bor_By_PC_Tips.Visibility = Visibility.Collapsed;
        }
        private void CB_PowerLink_New_By_Display_MouseEnter(object sender, MouseEventArgs e)
        {
            Bor_By_Display_Tips.Visibility = Visibility.Visible;
        }
        private void CB_PowerLink_New_By_Display_MouseLeave(object sender, MouseEventArgs e)
        {
            Bor_By_Display_Tips.Visibility = Visibility.Collapsed;
        }
        #endregion

        #endregion

    }
}
