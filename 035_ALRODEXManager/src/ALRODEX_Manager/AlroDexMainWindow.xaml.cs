/*
 * Builds the application's main content area. The constructor merges three resource dictionaries
 * into this control's resources: a language file and a custom-style file, both picked by the
 * display locale ID, and an image file picked by DataCenter.PlatformInfo.UI_Platform. It then
 * creates one of two entry interfaces, chosen by DataCenter.bCFOS, and puts it in cv_MainWindow.
 * The Loaded and Unloaded handlers check which entry-interface field is non-null to decide which
 * one to drive. On load they enable its AppTimer and lay out its title icon and text for the
 * platform; on unload they turn the timer off and call StopContent.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ALRODEX_Manager
{
    /// <summary>
    /// AlroDexMainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class AlroDexMainWindow : UserControl
    {
        #region //Page 
        /// <summary>
        /// Set only when DataCenter.bCFOS is true at construction; otherwise it stays null, and
        /// Loaded and Unloaded use that null to take the other path.
        /// </summary>
        public UC_EntryInterface_cfos _UC_EntryInterface_cfos;
        /// <summary>
        /// Set only when DataCenter.bCFOS is false, so after the constructor at most one of the two
        /// page fields is non-null.
        /// </summary>
        public UC_EntryInterface _UC_EntryInterface;
        #endregion
        
        /// <summary>
        /// Locale ID that names the language and custom-style files, e.g. 1033 selects
        /// Langs/1033.xaml. The constructor resets it to 1033 when the locale's language file fails
        /// to load and the 1033 fallback succeeds.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        /// <summary>
        /// The three dictionaries are merged in the order language, custom style, image. In WPF a
        /// later merged dictionary wins when keys collide, so image keys override the other two.
        /// </summary>
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();
        /// <summary>
        /// Static, so one value is shared by every instance of this control.
        /// </summary>
        public static string sStyleKind = "Gaming";

        public AlroDexMainWindow()
        {
            InitializeComponent();
            try
            {
                // Setting Source loads the dictionary immediately, so a locale with no matching
                // file throws here and falls into the catch.
                this.resLanguageDictionary.Source = new Uri(String.Format(@"pack://application:,,,/ALRODEX Manager;Component/Resources/Langs/{0}.xaml", this.iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception ex)
            {
                try
                {
                    // The ID is overwritten only after this fallback load succeeds. If the
                    // fallback also throws, the original locale ID stays in place.
                    this.resLanguageDictionary.Source = new Uri(String.Format(@"pack://application:,,,/ALRODEX Manager;Component/Resources/Langs/1033.xaml"), UriKind.RelativeOrAbsolute);
                    this.iSystemDefaultLangID = 1033;
                }
                catch (Exception ex_sub) { }
            }

            // Guards the merge so a dictionary whose Source was never assigned is not added to the
            // control's resources.
            if (this.resLanguageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(this.resLanguageDictionary);
            }
            try
            {
                // Uses the same ID as the language file. If the language fallback ran, that ID is
                // already 1033, so both dictionaries come from the same locale.
                this.resCustomStyleDictionary.Source = new Uri(String.Format(@"pack://application:,,,/ALRODEX Manager;Component/Resources/Custom/{0}.xaml", this.iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception ex)
            {
                try
                {
                    // Unlike the language fallback, this one leaves iSystemDefaultLangID
                    // unchanged, so the language and style files can end up on different locales.
                    this.resCustomStyleDictionary.Source = new Uri(String.Format(@"pack://application:,,,/ALRODEX Manager;Component/Resources/Custom/1033.xaml"), UriKind.RelativeOrAbsolute);
                }
                catch (Exception ex_sub) { }
            }

            if (this.resCustomStyleDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(this.resCustomStyleDictionary);
            }

            try
            {
                // The literal values 1 and 2 are accepted alongside the named enum members. If no
                // branch matches, Source stays unassigned and the null check below skips the
                // merge, so the control gets no image dictionary.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.SHARPSHOT_NI || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.CFOS2 || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.SHARPSHOT_KV)
                {
                    // Platform 1, SHARPSHOT_NI, CFOS2 and SHARPSHOT_KV all share the Gaming image
                    // set.
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/GamingImage.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.NORMAL || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.DEFAULT_NI || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.CFOS1)
                {
                    // Platform 2, NORMAL, DEFAULT_NI and CFOS1 share the Prestige image set, which
                    // is also the fallback in the catch below.
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/PrestigeImage.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.EVA_2b)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/EVA_Dark.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.EVA_1)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/EVA_Light.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.HIGH_CONTRAST1)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/HighContrast.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MONSTERHUNTER1)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/MonsterHunter.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.STALKER2)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/Stalker2.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.TOYSTORY)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/ToyStory.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_S_Light)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/MLG_S_Light.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_S_Dark)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/MLG_S_Dark.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_753_LIGHT)
                {
                    // The MLG_753 light and dark platforms reuse the MLG_S image files rather than
                    // having their own.
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/MLG_S_Light.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_753_DARK)
                {
                    this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/MLG_S_Dark.xaml", System.UriKind.RelativeOrAbsolute);
                }                
            }
            catch (Exception ex)
            {
                // Any exception while loading the selected image file falls back to the Prestige
                // set.
                this.resImageDictionary.Source = new System.Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/PrestigeImage.xaml", System.UriKind.RelativeOrAbsolute);
            }

            if (this.resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(this.resImageDictionary);
            }

            // Exactly one entry interface is created and added to cv_MainWindow, and each is
            // handed this control in its constructor.
            if (DataCenter.bCFOS)
            {
                _UC_EntryInterface_cfos = new UC_EntryInterface_cfos(this);
                cv_MainWindow.Children.Add(_UC_EntryInterface_cfos);
            }
            else
            {
                _UC_EntryInterface = new UC_EntryInterface(this);
                cv_MainWindow.Children.Add(_UC_EntryInterface);
            }
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the application's one currently active window and starts a drag, so the user
            // can move it by pressing anywhere on this control.
            var window = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            window.DragMove();

            return;
        }

        /// <summary>
        /// Enables whichever entry interface was created and positions its title icon and title
        /// text for the current platform. Where the icon is shown, the title's left margin sits
        /// just past the icon's right edge. EVA places a 50-wide icon at left 90, ending at 140,
        /// with the title at 150. DEFAULT_NI ends at 90+145=235 with the title at 244.
        /// MONSTERHUNTER1 ends at 90+200=290 with the title at 299.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_UC_EntryInterface_cfos != null)
            {
                _UC_EntryInterface_cfos.AppTimer.Enabled = true;
                // Looked up only in application-level resources, not in the dictionaries merged
                // into this control. If the key is missing or is not a BitmapImage, the as cast
                // yields null.
                _UC_EntryInterface_cfos.gr_Main.Background = new ImageBrush((System.Windows.Application.Current.TryFindResource("PNG_DCv2_bg_pink") as System.Windows.Media.Imaging.BitmapImage));
                if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.EVA_1 || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.EVA_2b)
                {
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Height = 50;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Width = 50;
                    // this.TryFindResource searches this control's own merged dictionaries before
                    // going up the tree. The icon therefore comes from the image dictionary chosen
                    // in the constructor whenever that dictionary defines the key.
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Margin = new System.Windows.Thickness(90, 115, 0, 0);
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Visibility = Visibility.Visible;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    _UC_EntryInterface_cfos.tb_Title_Name.Margin = new System.Windows.Thickness(150, 105, 0, 0);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.DEFAULT_NI)
                {
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Height = 145;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Width = 145;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Margin = new System.Windows.Thickness(90, 53, 20, 0);
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Visibility = Visibility.Visible;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    _UC_EntryInterface_cfos.tb_Title_Name.Margin = new System.Windows.Thickness(244, 103, 0, 0);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MONSTERHUNTER1)
                {
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Height = 180;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Width = 200;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Margin = new System.Windows.Thickness(90, 43, 20, 0);
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Visibility = Visibility.Visible;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    _UC_EntryInterface_cfos.tb_Title_Name.Margin = new System.Windows.Thickness(299, 103, 0, 0);
                }                
                else
                {
                    // Platforms without an icon collapse it and move the title to left 90, where
                    // icons otherwise start. This chain has no MLG branch, so MLG platforms on the
                    // cfos path also land here.
                    _UC_EntryInterface_cfos.cv_LM_Title_icon.Visibility = Visibility.Collapsed;
                    _UC_EntryInterface_cfos.tb_Title_Name.Margin = new System.Windows.Thickness(90, 105, 0, 0);
                }
                // Returning here keeps the non-cfos block from running for a cfos page.
                return;
            }
            if (_UC_EntryInterface != null)
            {
                // Unlike the cfos path, an exception during this setup is caught and its stack
                // trace logged, so it does not escape the Loaded event.
                try
                {
                    _UC_EntryInterface.AppTimer.Enabled = true;
                    // This path both sets Enabled and calls Start, whereas the cfos path only sets
                    // Enabled.
                    _UC_EntryInterface.AppTimer.Start();
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.EVA_1 || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.EVA_2b)
                    {
                        _UC_EntryInterface.cv_LM_Title_icon.Height = 50;
                        _UC_EntryInterface.cv_LM_Title_icon.Width = 50;
                        _UC_EntryInterface.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        _UC_EntryInterface.cv_LM_Title_icon.Margin = new System.Windows.Thickness(90, 115, 0, 0);
                        _UC_EntryInterface.cv_LM_Title_icon.Visibility = Visibility.Visible;
                        _UC_EntryInterface.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        _UC_EntryInterface.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _UC_EntryInterface.tb_Title_Name.Margin = new System.Windows.Thickness(150, 105, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.DEFAULT_NI)
                    {
                        _UC_EntryInterface.cv_LM_Title_icon.Height = 145;
                        _UC_EntryInterface.cv_LM_Title_icon.Width = 145;
                        _UC_EntryInterface.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        _UC_EntryInterface.cv_LM_Title_icon.Margin = new System.Windows.Thickness(90, 53, 20, 0);
                        _UC_EntryInterface.cv_LM_Title_icon.Visibility = Visibility.Visible;
                        _UC_EntryInterface.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        _UC_EntryInterface.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _UC_EntryInterface.tb_Title_Name.Margin = new System.Windows.Thickness(244, 103, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MONSTERHUNTER1)
                    {
                        _UC_EntryInterface.cv_LM_Title_icon.Height = 180;
                        _UC_EntryInterface.cv_LM_Title_icon.Width = 200;
                        _UC_EntryInterface.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        _UC_EntryInterface.cv_LM_Title_icon.Margin = new System.Windows.Thickness(90, 43, 20, 0);
                        _UC_EntryInterface.cv_LM_Title_icon.Visibility = Visibility.Visible;
                        _UC_EntryInterface.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        _UC_EntryInterface.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _UC_EntryInterface.tb_Title_Name.Margin = new System.Windows.Thickness(299, 103, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_S_Light || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_S_Dark)
                    {
                        // MLG icons start further left, at 40. A 200-wide icon ends at 240, and
                        // the title begins at 254.
                        _UC_EntryInterface.cv_LM_Title_icon.Height = 200;
                        _UC_EntryInterface.cv_LM_Title_icon.Width = 200;
                        _UC_EntryInterface.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        _UC_EntryInterface.cv_LM_Title_icon.Margin = new System.Windows.Thickness(40, 20, 0, 0);
                        _UC_EntryInterface.cv_LM_Title_icon.Visibility = Visibility.Visible;
                        _UC_EntryInterface.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        _UC_EntryInterface.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _UC_EntryInterface.tb_Title_Name.Margin = new System.Windows.Thickness(254, 103, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_753_LIGHT || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.EnumUI_Platform.MLG_753_DARK)
                    {
                        _UC_EntryInterface.cv_LM_Title_icon.Height = 200;
                        _UC_EntryInterface.cv_LM_Title_icon.Width = 200;
                        _UC_EntryInterface.cv_LM_Title_icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        _UC_EntryInterface.cv_LM_Title_icon.Margin = new System.Windows.Thickness(40, 20, 0, 0);
                        _UC_EntryInterface.cv_LM_Title_icon.Visibility = Visibility.Visible;
                        _UC_EntryInterface.cv_LM_Title_icon.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        _UC_EntryInterface.cv_LM_Title_icon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _UC_EntryInterface.tb_Title_Name.Margin = new System.Windows.Thickness(254, 103, 0, 0);
                    }                    
                    else
                    {
                        _UC_EntryInterface.cv_LM_Title_icon.Visibility = Visibility.Collapsed;
                        _UC_EntryInterface.tb_Title_Name.Margin = new System.Windows.Thickness(90, 105, 0, 0);
                    }
                    
                }
                catch (Exception ex)
                {
                    // Only the stack trace is written, not the exception message; the second
                    // argument is passed as false.
                    Log.LibLogWriter(ex.StackTrace, false);
                }
            }                       
        }

        /// <summary>
        /// Mirrors Loaded: turns off the timer that Loaded enabled on whichever entry interface
        /// exists, then calls its StopContent. The cfos branch returns early, as in Loaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_UC_EntryInterface_cfos != null)
            {
                _UC_EntryInterface_cfos.AppTimer.Enabled = false;
                _UC_EntryInterface_cfos.StopContent();
                return;
            }
            if (_UC_EntryInterface != null)
            {
                // This path both clears Enabled and calls Stop, matching the Enabled plus Start
                // pair in Loaded.
                _UC_EntryInterface.AppTimer.Enabled = false;
                _UC_EntryInterface.AppTimer.Stop();
                _UC_EntryInterface.StopContent();
                // The performance page and its timer are checked for null first, so this step is
                // skipped when that page was never created.
                if (_UC_EntryInterface._UC_Performance_nor_Page != null && _UC_EntryInterface._UC_Performance_nor_Page.AppTimer != null)
                    _UC_EntryInterface._UC_Performance_nor_Page.AppTimer.Enabled = false;
            }
        }
    }
}
