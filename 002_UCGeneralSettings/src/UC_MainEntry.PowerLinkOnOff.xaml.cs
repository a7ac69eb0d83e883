/*
 * Sets up the General Settings control's resources and drives its PowerLink and EyeQ features. The
 * constructor swaps in a language dictionary and a theme dictionary, picked from
 * DataCenter.PlatformInfo, in the application's merged resources. On Loaded, the theme dictionary
 * is found again and filled with bitmaps read from disk, with a light-image fallback for each key,
 * and the button, checkbox and title images are chosen by the same UI_Platform code. A support
 * list and registry values decide whether the PowerLink toggle and EyeQ button show. Toggling
 * PowerLink writes a command into a shared DataCenter buffer, sends it through C_Client and swaps
 * the large PowerLink image.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;

namespace UC_General_Settings
{
    /// <summary>
    /// General Settings Project Start 
    /// </summary>
    public partial class UC_MainEntry
    {
        #region [Cache Params]

        /// <summary>
        /// Order csv list of All PC.
        /// </summary>
        private DT_GeneralSettings_List SupportList;

        /// <summary>
        /// Window EyeQ Window.
        /// </summary>
        public Window_EyeQ Window_EyeQ;
        #endregion

        #region [Constructor]
        /// <summary>
        /// Project Adapter
        /// </summary>
        public UC_MainEntry()
        {
            // Builds the element tree first, so the named elements used later exist; the
            // dictionaries created below go into the application-wide resources, not into this
            // control's own.
            InitializeComponent();

            // One fresh dictionary for the language strings and one for the theme; each is added
            // to Application.Current.Resources at the end of its block.
            ResourceDictionary LangResource = new ResourceDictionary();

            ResourceDictionary ThemesResource = new ResourceDictionary();

            {
                //To Avoid Too much ResourceImage Files
                var items = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null && x.Source.ToString().Contains("pack://application:,,,/UC_General Settings;Component/")).ToList();
                // The matches are copied into a list with ToList first, so the merged collection
                // is not changed while the Where query is still reading it. Every dictionary
                // loaded from this assembly is removed, including the language and theme
                // dictionaries of an earlier instance, so creating the control again does not
                // stack copies.
                for (var i = 0; i < items.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(items[i]);
                }
            }

            {
                //Language
                try
                {
                    // Setting Source loads the dictionary at once, so a missing language file
                    // throws here. For example, a DisplayLCID of 2052 gives ".../Langs/2052.xaml",
                    // and if that resource does not exist the catch below loads Langs/1033.xaml
                    // instead.
                    LangResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    // The fallback language file is used whenever building or loading the
                    // LCID-based Uri fails for any reason.
                    LangResource.Source = new Uri(@"pack://application:,,,/UC_General Settings;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                // The language dictionary is merged before the theme dictionary; among merged
                // dictionaries the later one wins, so a key defined in both takes the theme's
                // value.
                Application.Current.Resources.MergedDictionaries.Add(LangResource);
            }

            {
                //Color
                try
                {

                    // The platform codes here differ from the ones in LoadResourceImage. For
                    // example, 8 gets NORDEVEX.xaml here but dark images there, and 14 gets Dark.xaml
                    // here but falls to the default there.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        // Codes 1, 6, 14 and 21 share the dark theme file.
                        case 1: //AGP Dark
                        case 6: //NBK Dark
                        case 14: //AQUA
                        case 21: //NBK MOJO
                            ThemesResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        // Codes 2, 5, 9, 13 and 22 get Light.xaml, the same file the default
                        // branch uses.
                        case 2: //AGP Light
                        case 5: //NBK Light
                        case 9: //MLG
                        case 13: //Aquarius Boost
                        case 22:
                            ThemesResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        // Codes 7, 8, 10 and 11 each have a theme file of their own.
                        case 7: //High Contrast
                            //Use HighContrast Xaml
                            ThemesResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 8: //NORDEVEX
                            ThemesResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/NORDEVEX.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 10: //MonsterHunter
                            ThemesResource.Source = new Uri(string.Format(@"pack://application:,,,/UC_General Settings;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 11: //STALKER2
                            ThemesResource.Source = new Uri(@"pack://application:,,,/UC_General Settings;Component/Resources/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                            break;

                        // Any code not listed above, including 3 and 4, ends up with Light.xaml.
                        default: //Other
                            ThemesResource.Source = new Uri(@"pack://application:,,,/UC_General Settings;Component/Resources/Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                    }
                }
                catch
                {
                    // The fallback Uri is built with UriKind.RelativeOrAbsolute, like the other
                    // theme Uris above.
                    ThemesResource.Source = new Uri("pack://application:,,,/UC_General Settings;Component/Resources/Dark.xaml", UriKind.RelativeOrAbsolute);
                }

                // UserControl_Loaded later finds this dictionary by the ".../Resources" part of
                // its Source and writes the bitmaps into it. A theme file moved outside that
                // folder would not be found, and its images would never be filled in.
                Application.Current.Resources.MergedDictionaries.Add(ThemesResource);
            }
        }


        #endregion

        #region [Utility]

        /// <summary>
        /// Load Button Image Resource from file content.
        /// </summary>
        /// <param name="ImagePath">Image Path</param>
        /// <returns>Image Content</returns>
        public BitmapImage LoadImgeFile(string ImagePath)
        {
            // The bitmap is only returned when the file exists. A missing file, or an empty path
            // (File.Exists is false for it), gives null, and callers use that null to pick a
            // fallback or skip a resource key.
            BitmapImage bmp = new BitmapImage();
            if (File.Exists(ImagePath))
            {
                Uri Uri_Image = new Uri(ImagePath, UriKind.RelativeOrAbsolute);

                // Any decoding error from an unreadable file is thrown from EndInit to the caller;
                // LoadResourceImage and ShowPowerLinkImage catch and log it.
                bmp.BeginInit();

                bmp.UriSource = Uri_Image;

                // Load the whole image when it is initialized
                bmp.CacheOption = BitmapCacheOption.OnLoad;

                // Load and cache the source now
                bmp.EndInit();

                return bmp;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Open the "Clip Board" settings page
        /// </summary>
        /// <param name="sender">Content Object</param>
        /// <param name="e">Button Argument</param>
        private async void Btn_Clipboard_Click(object sender, RoutedEventArgs e)
        {
            // Task.Run moves the process launch off the UI thread. The try/catch inside the task
            // swallows every exception, so this async void handler does not throw back into the
            // dispatcher.
            await Task.Run(() =>
            {
                try
                {
                    //Setting Page
                    Uri uri = new Uri(@"ms-settings:clipboard");

                    // UseShellExecute must be true for the shell to resolve the ms-settings:
                    // scheme, because it is a URI and not an executable. Send_ActionData below
                    // only runs when the launch did not throw.
                    System.Diagnostics.Process.Start(new ProcessStartInfo() { FileName = uri.ToString(), UseShellExecute = true });

                    //Send ActionData
                    Send_ActionData("General Settings_Clipboard_Click");
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Open the "Wireless Display" settings page
        /// </summary>
        /// <param name="sender">Content Object</param>
        /// <param name="e">Button Argument</param>
        private async void Btn_Wireless_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the clipboard button, but opens the "project" settings page and reports
            // a different action name.
            await Task.Run(() =>
            {
                try
                {
                    //Wireless Setting Page
                    Uri uri = new Uri(@"ms-settings:project");

                    System.Diagnostics.Process.Start(new ProcessStartInfo() { FileName = uri.ToString(), UseShellExecute = true });

                    //Send ActionData
                    Send_ActionData("General Settings_Wireless_Click");
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Load Image Resource from file content.
        /// </summary>
        /// <param name="TargetDir">Target Dir</param>
        /// <returns>Resource Dictionary</returns>
        public ResourceDictionary LoadResourceImage(ResourceDictionary TargetDir)
        {

            //Queue an empty action on the dispatcher
            Action myAction = () => { };

            Dispatcher.BeginInvoke(myAction);

            // rd is the same instance the caller passed in. Every key written below lands in that
            // dictionary, and the same object is returned.
            ResourceDictionary rd = TargetDir;

            //Reset Store Style That Shown on Button
            btn_Clipboard.Style = null;
            // Both button styles are cleared before any image is loaded. They are only set again
            // further down, after the new bitmaps are stored, so a style never resolves against
            // half-written keys.
            btn_Wireless.Style = null;

            BitmapImage bmp;
            BitmapImage bmp1;
            BitmapImage bmp2;
            BitmapImage bmp3;
            BitmapImage bmp4;
            BitmapImage bmp5;

            //Clipboard sync Button Background
            string Path_EachPlatform_ImageMain_3 = string.Empty;
            string Path_EachPlatform_ImageMain_4 = string.Empty;

            //Clipboard Image
            string clipSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync.png";
            //Wireless sync Button Background
            string Path_EachPlatform_ImageMain_7 = string.Empty;
            string Path_EachPlatform_ImageMain_8 = string.Empty;

            //Wireless Image
            string wirelessSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay.png";

            // The small icons and the PowerLink title start with the shared files and are only
            // overridden by some platform codes. The backgrounds, close icons and PowerLink info
            // icon start empty and are set by the switch.
            string powerlinkImgPath_dark1_title = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_powerlink.png";
            string powerlinkSmallImgPath_dark = string.Empty;

            //EyeQ BG
            string eyeQBgPath_nor_dark1_background = string.Empty;
            string eyeQSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq.png";

            //EyeQ Close
            string eyeQ_CloseNor_Icon = string.Empty;
            string eyeQ_CloseOver_Icon = string.Empty;
            string eyeQ_ClosePre_Icon = string.Empty;
            // Codes 3 and 4, and any unlisted code, leave the empty paths empty. LoadImgeFile then
            // returns null, so each block below falls back to a light image or skips the key.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                // Dark codes use the "_dark" background images and the dark info icon, but the
                // light-named EyeQ fallback is still used further down if their EyeQ file is
                // missing.
                case 1: //AGP Dark
                case 6: //NBK Dark
                case 8: //NORDEVEX
                case 21: //NBAgateK Dark
                    Path_EachPlatform_ImageMain_3 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_dark.png";
                    Path_EachPlatform_ImageMain_4 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_dark.png";
                    Path_EachPlatform_ImageMain_7 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_dark.png";
                    Path_EachPlatform_ImageMain_8 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_dark.png";
                    eyeQBgPath_nor_dark1_background = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_dark.png";
                    eyeQ_CloseNor_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    eyeQ_CloseOver_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    eyeQ_ClosePre_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";
                    powerlinkSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_dark.png";
                    break;

                // Light codes use the "_light" backgrounds and the light info icon; the small
                // icons keep their shared defaults.
                case 2: //AGP Light
                case 5: //NBK Light
                case 9: //MLG
                case 22: //MLG-AgateAG
                    Path_EachPlatform_ImageMain_3 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_light.png";
                    Path_EachPlatform_ImageMain_4 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_light.png";

                    Path_EachPlatform_ImageMain_7 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_light.png";
                    Path_EachPlatform_ImageMain_8 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_light.png";
                    eyeQBgPath_nor_dark1_background = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_light.png";
                    eyeQ_CloseNor_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    eyeQ_CloseOver_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    eyeQ_ClosePre_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";
                    powerlinkSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_light.png";
                    break;

                // Code 7 is the only group that also replaces the clipboard, wireless and EyeQ
                // small icons with HighContrast variants; its EyeQ background reuses the light
                // image.
                case 7: //High Contrast
                    Path_EachPlatform_ImageMain_3 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_HighContrast.png";
                    Path_EachPlatform_ImageMain_4 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_HighContrast.png";
                    clipSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync_HighContrast.png";
                    Path_EachPlatform_ImageMain_7 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_HighContrast.png";
                    Path_EachPlatform_ImageMain_8 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_HighContrast.png";
                    wirelessSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay_HighContrast.png";
                    eyeQBgPath_nor_dark1_background = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_light.png";
                    eyeQSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq_HighContrast.png";
                    eyeQ_CloseNor_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    eyeQ_CloseOver_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    eyeQ_ClosePre_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";
                    powerlinkSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_light.png";
                    break;

                // Code 10 uses "MH_"-prefixed files for the backgrounds, the small icons and the
                // PowerLink title, but keeps the shared close icons and the light info icon.
                case 10: //MonsterHunter
                    Path_EachPlatform_ImageMain_3 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_clipboardsync_nor_light.png";
                    Path_EachPlatform_ImageMain_4 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_clipboardsync_over_light.png";
                    Path_EachPlatform_ImageMain_7 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_wirelessdisplay_nor_light.png";
                    Path_EachPlatform_ImageMain_8 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_wirelessdisplay_over_light.png";
                    clipSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_clipboardsync.png";
                    wirelessSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_wirelessdisplay.png";
                    powerlinkImgPath_dark1_title = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_powerlink.png";
                    eyeQBgPath_nor_dark1_background = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_eyeq_nor_light.png";
                    eyeQSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_eyeq.png";
                    eyeQ_CloseNor_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    eyeQ_CloseOver_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    eyeQ_ClosePre_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";
                    powerlinkSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_light.png";
                    break;

                //STALKER2
                case 11:
                    // Code 11 reads its backgrounds from a dedicated subfolder; the small icons
                    // and the PowerLink title are set to the same shared files they already held.
                    Path_EachPlatform_ImageMain_3 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_clipboardsync_nor_dark.png";
                    Path_EachPlatform_ImageMain_4 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_clipboardsync_over_dark.png";
                    //Clipboard Image
                    clipSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync.png";
                    Path_EachPlatform_ImageMain_7 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_wirelessdisplay_nor_dark.png";
                    Path_EachPlatform_ImageMain_8 = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_wirelessdisplay_over_dark.png";
                    //Wireless Image
                    wirelessSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay.png";

                    powerlinkImgPath_dark1_title = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_powerlink.png";
                    eyeQBgPath_nor_dark1_background = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_eyeq_nor_light.png";
                    eyeQSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq.png";
                    eyeQ_CloseNor_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_nor.png";
                    eyeQ_CloseOver_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_over.png";
                    eyeQ_ClosePre_Icon = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_close_pre.png";
                    powerlinkSmallImgPath_dark = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_info_dark.png";
                    break;
                // No platform paths are set for these codes; the defaults and the light fallbacks
                // cover them.
                case 3:
                case 4: //AQUA
                default:
                    break;
            }

            // One try covers every block. An exception in an early block skips the rest,
            // Set_Public_Image included, and rd is returned with whatever keys were written up to
            // that point.
            try
            {
                //Clipboard Buttons
                {
                    bool Load_Clipboard_ImageNor_Suc = false;
                    bool Load_Clipboard_ImageOver_Suc = false;
                    bool Load_Clipboard_SmallIcon_Suc = false;

                    // Pattern used for each image: try the platform path, then the shared light
                    // file. A key is only written when a bitmap actually loaded, so if both fail
                    // it keeps the value from the theme XAML or from an earlier call.
                    bmp = LoadImgeFile(Path_EachPlatform_ImageMain_3);
                    if (bmp != null)
                    {
                        rd["PNG_GeneralSettings_Clip_Default"] = bmp;
                        Load_Clipboard_ImageNor_Suc = true;
                    }
                    else
                    {
                        bmp = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_nor_light.png");
                        if (bmp != null)
                        {
                            rd["PNG_GeneralSettings_Clip_Default"] = bmp;
                        }

                        Load_Clipboard_ImageNor_Suc = true;
                    }

                    // Hover image for the clipboard button, same two-step lookup under the "_Over"
                    // key.
                    bmp1 = LoadImgeFile(Path_EachPlatform_ImageMain_4);
                    if (bmp1 != null)
                    {
                        rd["PNG_GeneralSettings_Clip_Over"] = bmp1;
                        Load_Clipboard_ImageOver_Suc = true;
                    }
                    else
                    {
                        bmp1 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_clipboardsync_over_light.png");
                        if (bmp1 != null)
                        {
                            rd["PNG_GeneralSettings_Clip_Over"] = bmp1;
                        }

                        Load_Clipboard_ImageOver_Suc = true;
                    }

                    // The small clipboard icon falls back to the shared ic_clipboardsync.png, the
                    // same file most codes already use as their default.
                    bmp2 = LoadImgeFile(clipSmallImgPath_dark);
                    if (bmp2 != null)
                    {
                        rd["PNG_GeneralSettings_Features_Clip_SmallIcon"] = bmp2;
                        Load_Clipboard_SmallIcon_Suc = true;
                    }
                    else
                    {
                        bmp2 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_clipboardsync.png");
                        if (bmp2 != null)
                        {
                            rd["PNG_GeneralSettings_Features_Clip_SmallIcon"] = bmp2;
                        }

                        Load_Clipboard_SmallIcon_Suc = true;
                    }


                    //Change Style If Set Image Success
                    if ((Load_Clipboard_ImageNor_Suc == true) && (Load_Clipboard_ImageOver_Suc == true) && (Load_Clipboard_SmallIcon_Suc == true))
                    {
                        // TryFindResource searches from this control up to the application
                        // resources. It returns null, which clears the style, if no style with
                        // this key is found.
                        btn_Clipboard.Style = TryFindResource("Style_GeneralSettings_ClipBtn") as Style;
                    }
                    else
                    {
                        Log.LibLogWriter("Load Clipboard Image Fail, Load_Clipboard_ImageNor_Suc = " + Load_Clipboard_ImageNor_Suc + ", Load_Clipboard_ImageOver_Suc = " + Load_Clipboard_ImageOver_Suc + ", Load_Clipboard_SmallIcon_Suc = " + Load_Clipboard_SmallIcon_Suc);
                    }
                }

                //Wireless Buttons
                {
                    bool Load_Wireless_ImageNor_Suc = false;
                    bool Load_Wireless_ImageOver_Suc = false;
                    bool Load_Wireless_SmallIcon_Suc = false;

                    // The wireless button repeats the clipboard pattern with its own keys,
                    // fallback files and style.
                    bmp3 = LoadImgeFile(Path_EachPlatform_ImageMain_7);
                    if (bmp3 != null)
                    {
                        rd["PNG_GeneralSettings_Wireless_Default"] = bmp3;
                        Load_Wireless_ImageNor_Suc = true;
                    }
                    else
                    {
                        bmp3 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_nor_light.png");
                        if (bmp3 != null)
                        {
                            rd["PNG_GeneralSettings_Wireless_Default"] = bmp3;
                        }

                        Load_Wireless_ImageNor_Suc = true;
                    }

                    bmp4 = LoadImgeFile(Path_EachPlatform_ImageMain_8);
                    if (bmp4 != null)
                    {
                        rd["PNG_GeneralSettings_Wireless_Over"] = bmp4;
                        Load_Wireless_ImageOver_Suc = true;

                    }
                    else
                    {
                        bmp4 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_wirelessdisplay_over_light.png");
                        if (bmp4 != null)
                        {
                            rd["PNG_GeneralSettings_Wireless_Over"] = bmp4;
                        }

                        Load_Wireless_ImageOver_Suc = true;
                    }

                    bmp5 = LoadImgeFile(wirelessSmallImgPath_dark);
                    if (bmp5 != null)
                    {
                        rd["PNG_GeneralSettings_Features_Wireless_SmallIcon"] = bmp5;
                        Load_Wireless_SmallIcon_Suc = true;
                    }
                    else
                    {
                        bmp5 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_wirelessdisplay.png");
                        if (bmp5 != null)
                        {
                            rd["PNG_GeneralSettings_Features_Wireless_SmallIcon"] = bmp5;
                        }

                        Load_Wireless_SmallIcon_Suc = true;
                    }

                    //Change Style If Set Image Success
                    if ((Load_Wireless_ImageNor_Suc == true) && (Load_Wireless_ImageOver_Suc == true) && (Load_Wireless_SmallIcon_Suc == true))
                    {
                        // Applied only after all three wireless keys above have been written.
                        btn_Wireless.Style = TryFindResource("Style_GeneralSettings_WirelessBtn") as Style;
                    }
                    else
                    {
                        Log.LibLogWriter("Load Wireless Image Fail, Load_Wireless_ImageNor_Suc = " + Load_Wireless_ImageNor_Suc + ", Load_Wireless_ImageOver_Suc = " + Load_Wireless_ImageOver_Suc + ", Load_Wireless_SmallIcon_Suc = " + Load_Wireless_SmallIcon_Suc);
                    }
                }

                //PowerLink
                {
                    // Assigned straight from the loader with no fallback; a missing title file
                    // leaves Img_PowerLink_Title with no image.
                    BitmapImage bmp11 = LoadImgeFile(powerlinkImgPath_dark1_title);
                    Img_PowerLink_Title.Source = bmp11;

                    // For codes with no info path the empty string gives null, and the info icon
                    // is cleared.
                    BitmapImage bmpInfo = LoadImgeFile(powerlinkSmallImgPath_dark);
                    if (bmpInfo != null)
                    {
                        Img_PowerLink_Info.Source = bmpInfo;
                    }
                    else
                    {
                        Img_PowerLink_Info.Source = null;
                    }

                }

                //EyeQ Buttons
                {
                    BitmapImage bmpEyeQBg;
                    BitmapImage bmp12;
                    bool Load_EyeQ_SmallIcon_Suc = false;

                    // The EyeQ background uses the shared light image as its fallback for every
                    // code.
                    bmpEyeQBg = LoadImgeFile(eyeQBgPath_nor_dark1_background);
                    if (bmpEyeQBg != null)
                    {
                        rd["PNG_GeneralSettings_EyeQBtnBackground_nor"] = bmpEyeQBg;
                    }
                    else
                    {
                        bmpEyeQBg = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_eyeq_nor_light.png");
                        if (bmpEyeQBg != null)
                        {
                            rd["PNG_GeneralSettings_EyeQBtnBackground_nor"] = bmpEyeQBg;
                        }
                    }

                    bmp12 = LoadImgeFile(eyeQSmallImgPath_dark);
                    if (bmp12 != null)
                    {
                        rd["PNG_GeneralSettings_Features_EyeQ_SmallIcon"] = bmp12;
                        Load_EyeQ_SmallIcon_Suc = true;
                    }
                    else
                    {
                        bmp12 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_eyeq.png");
                        if (bmp12 != null)
                        {
                            rd["PNG_GeneralSettings_Features_EyeQ_SmallIcon"] = bmp12;
                        }
                    }

                    //EyeQ Image
                    Img_EyeQ_Large.Source = bmpEyeQBg;

                    // Only a bitmap from the platform path reaches Img_EyeQ_Title; when the icon
                    // came from the fallback, the title keeps whatever source it already had.
                    if (Load_EyeQ_SmallIcon_Suc == true)
                    {
                        Img_EyeQ_Title.Source = bmp12;
                    }

                    // EyeQ close Icon
                    {

                        // The close icons have no fallback, and codes without paths leave these
                        // three keys unchanged.
                        BitmapImage bmpEyeQIconClose_Nor = LoadImgeFile(eyeQ_CloseNor_Icon);
                        if (bmpEyeQIconClose_Nor != null)
                        {
                            rd["PNG_GeneralSettings_EyeQ_Close_nor"] = bmpEyeQIconClose_Nor;
                        }

                        BitmapImage bmpEyeQIconClose_Over = LoadImgeFile(eyeQ_CloseOver_Icon);
                        if (bmpEyeQIconClose_Over != null)
                        {
                            rd["PNG_GeneralSettings_EyeQ_Close_over"] = bmpEyeQIconClose_Over;
                        }

                        BitmapImage bmpEyeQIconClose_Pre = LoadImgeFile(eyeQ_ClosePre_Icon);
                        if (bmpEyeQIconClose_Pre != null)
                        {
                            rd["PNG_GeneralSettings_EyeQ_Close_pre"] = bmpEyeQIconClose_Pre;
                        }
                    }

                    // Switch images are set last and inside this try, so their exceptions are
                    // logged below as well.
                    Set_Public_Image(rd);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the exception is not rethrown, so UserControl_Loaded
                // still stores rd back.
                Log.LibLogWriter("LoadResourceImage Exception : " + ex.Message);
            }

            // Always returns the dictionary that was passed in, filled or not.
            return rd;

        }

        /// <summary>
        /// Send ActionData
        /// </summary>
        /// <param name="ActionDataName">ActionDataName</param>
        private void Send_ActionData(string ActionDataName)
        {
            try
            {
                // The action name is sent as UTF-8 bytes; these names are ASCII, so one byte per
                // character.
                byte[] cmd_ActionData = Encoding.UTF8.GetBytes(ActionDataName);
                // Array.Resize keeps the existing first 8 bytes of the shared buffer, and they are
                // not touched here. It also swaps the array held in DataCenter.CMD_ActionData. For
                // "General Settings_Clipboard_Click" (32 bytes) the buffer becomes 40 bytes, with
                // the name copied from offset 8.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + cmd_ActionData.Length);
                Array.Copy(cmd_ActionData, 0, DataCenter.CMD_ActionData, 8, cmd_ActionData.Length);
                // The return value of SendData is discarded. The empty catch keeps any send
                // failure from reaching the click handlers' worker tasks.
                _ = C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Load On/Off Checkbox Image Resource from file content.
        /// </summary>
        /// <param name="TargetDir">Target Dir</param>
        private void Set_Public_Image(ResourceDictionary TargetDir)
        {
            // Writes the on/off switch images into the same dictionary LoadResourceImage fills,
            // then applies the checkbox style.
            ResourceDictionary rd = TargetDir;
            string switchON_darkPath = string.Empty;
            string switchOFF_darkPath = string.Empty;
            // Codes 1, 2, 5, 6, 7, 8, 9, 21 and 22 all resolve to the same plain switch files;
            // only 10 ("MH_" prefix) and 11 (subfolder) differ, and other codes get empty paths.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1: //AGP Dark
                case 6: //NBK Dark
                case 8: //NORDEVEX
                case 21: //NBAgateK Dark

                    switchON_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png";

                    switchOFF_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png";
                    break;

                case 2: //AGP Light
                case 5: //NBK Light
                case 9: //MLG
                case 22: //MLG Agateg
                    switchON_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png";
                    switchOFF_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png";
                    break;

                case 7: //High Contrast
                    switchON_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png";
                    switchOFF_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png";
                    break;

                case 10:
                    switchON_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_switch_on.png";
                    switchOFF_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_ic_switch_off.png";
                    break;

                case 11: //STALKER2
                    switchON_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\ic_switch_on.png";
                    switchOFF_darkPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\ic_switch_off.png";
                    break;

                case 3:
                case 4: //AQUA
                default:
                    break;
            }

            BitmapImage bmp1 = LoadImgeFile(switchON_darkPath);
            BitmapImage bmp2 = LoadImgeFile(switchOFF_darkPath);

            // Both images must load for the platform pair to be used; if either is missing, both
            // are replaced by the plain pair.
            if (bmp1 != null && bmp2 != null)
            {
                rd["PNG_GeneralSettings_Features_Switch_On"] = bmp1;
                rd["PNG_GeneralSettings_Features_Switch_Off"] = bmp2;

                CB_PowerLink_OnOff.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
            }
            else
            {
                // In this branch both keys are written with whatever the plain files give, and the
                // same checkbox style is applied as in the branch above.
                bmp1 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_on.png");
                bmp2 = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\ic_switch_off.png");
                rd["PNG_GeneralSettings_Features_Switch_On"] = bmp1;
                rd["PNG_GeneralSettings_Features_Switch_Off"] = bmp2;
                CB_PowerLink_OnOff.Style = TryFindResource("Style_GeneralSettings_CheckBox") as Style;
            }

        }

        /// <summary>
        /// Load Powerlink support list from file content.
        /// </summary>
        /// <returns>List of Support Order csv</returns>
        private DT_GeneralSettings_List LoadSupportList()
        {
            // The field is replaced with an empty list before reading, so a missing file or a
            // parse failure still leaves a non-null SupportList, which UserControl_Loaded relies
            // on.
            SupportList = new DT_GeneralSettings_List();

            try
            {
                //Load Support List.
                if (System.IO.File.Exists(DataCenter.PlatformInfo.Path_Data + "DT_GeneralSettings_List.dat"))
                {
                    // Reads the JSON text from the data folder and deserializes it; any exception
                    // is swallowed and the empty list from above remains.
                    string ListContent = CS_CommonAPI.C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "DT_GeneralSettings_List.dat");
                    SupportList = CS_CommonAPI.EX_JSON.JSONDeSerializer<DT_GeneralSettings_List>(ListContent);
                }
            }
            catch
            {
            }
            // Callers use the SupportList field; the returned value is the same object.
            return SupportList;
        }

        /// <summary>
        /// Sends the enable command and then shows the "on" image. It runs only for user changes,
        /// because it is attached after the initial state is set in UserControl_Loaded.
        /// </summary>
        private void CB_PowerLink_OnOff_Checked(object sender, RoutedEventArgs e)
        {
            //20240806 Power Link PM Request
            byte[] cmd_PowerLink = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "PowerLink;{0}", 1));
            // Same buffer layout as Send_ActionData, but in the separate
            // DataCenter.CMD_CC_Engine_TransferCMD buffer: "PowerLink;1" is 11 bytes, so the
            // buffer becomes 19, with the first 8 bytes kept.
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + cmd_PowerLink.Length);
            Array.Copy(cmd_PowerLink, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, cmd_PowerLink.Length);
            // The send result is not checked; the image switches to "on" even if sending fails.
            _ = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            ShowPowerLinkImage(true);

        }
        /// <summary>
        /// Mirror of the Checked handler, sending "PowerLink;0" and showing the "off" image.
        /// </summary>
        private void CB_PowerLink_OnOff_Unchecked(object sender, RoutedEventArgs e)
        {
            //20240806 Power Link PM Request
            byte[] cmd_PowerLink = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "PowerLink;{0}", 0));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + cmd_PowerLink.Length);
            Array.Copy(cmd_PowerLink, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, cmd_PowerLink.Length);
            _ = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            ShowPowerLinkImage(false);

        }

        /// <summary>
        /// Sets Img_PowerLink_Large from a per-platform on or off image; when the chosen file is
        /// missing or its path is empty, the shared light image for that state is used.
        /// </summary>
        private void ShowPowerLinkImage(bool isOn)
        {
            try
            {
                if (isOn)
                {
                    //on path
                    string onpath = string.Empty;

                    // Dark codes and code 11 get dark "on" images; light codes and 7 get the light
                    // one; 10 gets an "MH_" variant; other codes fall through to the light
                    // fallback.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1: //AGP Dark
                        case 6: //NBK Dark
                        case 8: //NORDEVEX
                        case 21: //NBAgateK Dark
                            onpath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_dark.png";
                            break;

                        case 2: //AGP Light
                        case 5: //NBK Light
                        case 9: //MLG
                        case 22: //MLG Agateg
                            onpath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_light.png";
                            break;

                        case 7: //High Contrast
                            onpath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_light.png";
                            break;

                        case 10:
                            onpath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\MH_img_powerlink_on_light.png";
                            break;

                        case 11: //STALKER2
                            onpath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_powerlink_on_dark.png";
                            break;

                        case 3:
                        case 4: //AQUA
                        default:
                            break;
                    }

                    // An empty onpath (codes 3, 4 and unlisted) gives null here, which leads to
                    // the light fallback.
                    BitmapImage bmp = LoadImgeFile(onpath);

                    if (bmp != null)
                    {

                        Img_PowerLink_Large.Source = bmp;

                    }
                    else
                    {
                        Img_PowerLink_Large.Source = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_on_light.png");
                    }

                }
                else
                {
                    //off path
                    string offPath = string.Empty;

                    // The "off" mapping matches the "on" one, except that code 10 uses the plain
                    // light off image rather than an "MH_" file.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1: //AGP Dark
                        case 6: //NBK Dark
                        case 8: //NORDEVEX
                        case 21: //NBAgateK Dark

                            offPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_dark.png";
                            break;

                        case 2: //AGP Light
                        case 5: //NBK Light
                        case 9: //MLG
                        case 22:
                            offPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png";
                            break;

                        case 7: //High Contrast
                            offPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png";
                            break;

                        case 10:
                            offPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png";
                            break;

                        case 11: //STALKER2
                            offPath = DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\STALKER2\img_powerlink_off_dark.png";
                            break;

                        case 3:
                        case 4: //AQUA
                        default:
                            break;
                    }

                    // Same fallback rule as the "on" branch.
                    BitmapImage bmp = LoadImgeFile(offPath);

                    if (bmp != null)
                    {
                        Img_PowerLink_Large.Source = bmp;
                    }
                    else
                    {
                        Img_PowerLink_Large.Source = LoadImgeFile(DataCenter.PlatformInfo.Path_Root + @"General Settings\Image\img_powerlink_off_light.png");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as an unreadable image, are logged, and the large image keeps
                // its previous source.
                Log.LibLogWriter("ShowPowerLinkImage Exception : " + ex.Message);
            }

        }

        /// <summary>
        /// Opens the clicked Hyperlink's NavigateUri as an absolute URI string. The sender must be
        /// a Hyperlink with a NavigateUri set, because the cast result is used without a check.
        /// </summary>
        private void HyperLink_PowerLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo((sender as System.Windows.Documents.Hyperlink).NavigateUri.AbsoluteUri));
        }

        /// <summary>
        /// Shows the tips overlay; the overlay's own handler below closes it again.
        /// </summary>
        private void Img_PowerLink_Info_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Grid_PowerLinkTips_Area.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clicks anywhere in the overlay close it, except on the tips panel itself, which stays
        /// open so its content can be used.
        /// </summary>
        private void Grid_PowerLinkTips_Area_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!Sp_PowerLinkTips.IsMouseOver)
            {
                Grid_PowerLinkTips_Area.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Loaded may fire again each time the control re-enters the visual tree, so the image
        /// loading and title setup below repeat then, while the support list is read only once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Searches the merged dictionaries for the theme dictionary from the constructor; the
            // language dictionary's ".../Langs" path does not match.
            for (var i = 0; i < Application.Current.Resources.MergedDictionaries.Count; i++)
            {
                if (Application.Current.Resources.MergedDictionaries[i].Source != null && Application.Current.Resources.MergedDictionaries[i].Source.ToString().Contains("pack://application:,,,/UC_General Settings;Component/Resources"))
                {
                    try
                    {
                        // LoadResourceImage fills the dictionary in place, and the result is
                        // stored back at the same index.
                        Application.Current.Resources.MergedDictionaries[i] = LoadResourceImage(Application.Current.Resources.MergedDictionaries[i]);
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter("User Control Loaded Exception : " + ex.Message);
                    }

                    // Stops after the first match, so only one theme dictionary is filled.
                    break;
                }

            }
            // Exactly one of the three title images is shown, all using the "PNG_DCv2_title_icon"
            // resource; the others are collapsed with their sources cleared.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                // Code 9 uses img_Title_MLG.
                case 9: //MLG

                    img_Title_MLG.Visibility = Visibility.Visible;
                    img_Title_MLG.Source = this.TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    img_Title_MH.Visibility = Visibility.Collapsed;
                    img_Title_MH.Source = null;
                    break;

                // Code 10 uses img_Title_MH.
                case 10: //MonsterHunter
                    img_Title_MLG.Visibility = Visibility.Collapsed;
                    img_Title_MLG.Source = null;
                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    img_Title_MH.Visibility = Visibility.Visible;
                    img_Title_MH.Source = this.TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    break;

                // Codes 13 and 14 share the MLG_S_Title_Image case.
                case 13: //Aquarius Boost

                case 14://Aqua
                    img_Title_MLG.Visibility = Visibility.Collapsed;
                    img_Title_MLG.Source = null;
                    img_Title_MH.Visibility = Visibility.Collapsed;
                    img_Title_MH.Source = null;
                    MLG_S_Title_Image.Visibility = Visibility.Visible;
                    MLG_S_Title_Image.Source = this.TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    break;

                // Every other code hides all three title images.
                default:
                    img_Title_MLG.Visibility = Visibility.Collapsed;
                    img_Title_MLG.Source = null;
                    img_Title_MH.Visibility = Visibility.Collapsed;
                    img_Title_MH.Source = null;
                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    break;
            }

            // SupportList is null only before the first Loaded; after that LoadSupportList has set
            // it to at least an empty list, so the file is read once per control instance.
            if (SupportList == null)
            {
                LoadSupportList();
            }

            try
            {

                // The machine's product name from the BIOS registry key is the value compared
                // against the PowerLink list.
                string str_TypeOne = CS_CommonAPI.C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName");
                // Uses an exact, case-sensitive string match; any exception here or below is
                // logged by the catch and skips the rest of this block, the EyeQ check included.
                bool isSupportPL = SupportList.PowerLink.Any(x => x.Equals(str_TypeOne));
                if (isSupportPL)
                {
                    bor_PowerLink.Visibility = Visibility.Visible;

                    int i_PowerLink = 0;
                    // A stored "PowerLink" value takes priority; "CurrentPowerLink" is only read
                    // when that name does not exist under CC_Engine.
                    if (C_Registry.IsKeyNameExist("CC_Engine\\", "PowerLink"))
                    {
                        i_PowerLink = C_Registry.GetKeyIntValue("CC_Engine\\", "PowerLink");
                    }
                    else
                    {
                        i_PowerLink = C_Registry.GetKeyIntValue("CC_Engine\\", "CurrentPowerLink");
                    }

                    // Any positive value counts as on: 1 checks the box, while 0 or a negative
                    // value leaves it unchecked.
                    if (i_PowerLink > 0)
                    {
                        // The state is set before the handlers are attached, so restoring it from
                        // the registry does not send a PowerLink command back.
                        CB_PowerLink_OnOff.IsChecked = true;
                        ShowPowerLinkImage(true);
                    }
                    else
                    {
                        CB_PowerLink_OnOff.IsChecked = false;
                        ShowPowerLinkImage(false);
                    }
                    // Attached on every Loaded and detached in UserControl_Unloaded; that pairing
                    // keeps a second Loaded from adding the handlers twice.
                    CB_PowerLink_OnOff.Checked += CB_PowerLink_OnOff_Checked;
                    CB_PowerLink_OnOff.Unchecked += CB_PowerLink_OnOff_Unchecked;

                    // Logs the registry value that decided the initial state.
                    Log.LibLogWriter("i_PowerLink Value = " + i_PowerLink);
                }
                else
                {
                    // On unsupported machines the handlers are never attached, so the checkbox
                    // cannot send commands.
                    bor_PowerLink.Visibility = Visibility.Collapsed;
                }

                // Logged for both supported and unsupported machines.
                Log.LibLogWriter("SystemProductName = " + str_TypeOne + ", PowerLink Support = " + isSupportPL);

                // EyeQ support is matched against PlatformInfo.MKT, not the BIOS product name.
                bool isSupportEyeQ = SupportList.Eye_Q.Any(x => x.Equals(DataCenter.PlatformInfo.MKT));
                btn_Eye_Q_Check.Visibility = isSupportEyeQ ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("UserControl_Loaded Error : " + ex.Message);
            }
        }

        private void btn_Start_Click(object sender, RoutedEventArgs e)
        {
            // The window is created on the first click only and kept in the Window_EyeQ field, so
            // later clicks reuse the same instance with the same borderless, maximized, fixed-size
            // settings.
            if (this.Window_EyeQ == null)
            {
                this.Window_EyeQ = new Window_EyeQ();
                this.Window_EyeQ.WindowStyle = WindowStyle.None;
                this.Window_EyeQ.WindowState = WindowState.Maximized;
                this.Window_EyeQ.ResizeMode = ResizeMode.NoResize;
            }
            // ShowDialog blocks this handler until the EyeQ window is closed.
            this.Window_EyeQ.ShowDialog();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing a handler that was never attached, as on unsupported machines, does
            // nothing, so this is correct in both cases.
            CB_PowerLink_OnOff.Checked -= CB_PowerLink_OnOff_Checked;
            CB_PowerLink_OnOff.Unchecked -= CB_PowerLink_OnOff_Unchecked;
        }


        #endregion
    }
}
