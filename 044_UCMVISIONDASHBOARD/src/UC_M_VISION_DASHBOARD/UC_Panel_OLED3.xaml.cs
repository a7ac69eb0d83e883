/*
 * Builds a WPF user control whose fields hold font, colour, frame, GIF, banner, clock and
 * brightness settings, most of them as Current and Temp pairs of integers, alongside child panels,
 * popup menus and two GIF parsers. The constructor first removes every application-level merged
 * resource dictionary whose source lies inside this assembly's component path. It then merges in a
 * language dictionary chosen by the platform LCID and a theme dictionary chosen by the UI platform
 * number. Only after both are merged does it load its own XAML.
 */
using CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static UC_M_VISION_DASHBOARD.DataCenter;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        public int CurrentHWFontType = 0;
        /// <summary>
        /// These have no initializer, so they start at 0; together with CurrentHWFontColorR (255)
        /// the starting font colour is R=255, G=0, B=0.
        /// </summary>
        public int CurrentHWFontColorG;
        public int CurrentHWFontColorB;

        public int TempHWFontType = 0;
        /// <summary>
        /// As with the Current fields, G and B start at 0, so the starting Temp font colour is also
        /// R=255, G=0, B=0.
        /// </summary>
        public int TempHWFontColorG;
        public int TempHWFontColorB;

        /// <summary>
        /// No initializer, so the current line count starts at 0, while TempBannerFontLines starts
        /// at 1.
        /// </summary>
        public int CurrentBannerFontLines;
        public int CurrentBannerFontSpeed;
        /// <summary>
        /// G and B start at 0, so with CurrentBannerFontColorR at 255 the starting banner colour is
        /// R=255, G=0, B=0.
        /// </summary>
        public int CurrentBannerFontColorG;
        public int CurrentBannerFontColorB;

        /// <summary>
        /// Starts at 0, like CurrentBannerFontSpeed, since neither has an initializer.
        /// </summary>
        public int TempBannerFontSpeed;        
        public int TempBannerFontColorG;
        public int TempBannerFontColorB;
        
        public UC_Panel_sDirectionSetting Panel_DirectionSetting = new UC_Panel_sDirectionSetting();
        public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();

        private LCDPage CurrentLCDPage;

        public UC_Popup_Menu Popup_Menu_HardwareMonitorLuckyInfo = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextInfo = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextType = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextColor = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextLines = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextSpeed = new UC_Popup_Menu();
        public UC_Panel_AppShortcut Panel_AppShortcut = new UC_Panel_AppShortcut();
        /// <summary>
        /// One parser instance for the vertical (V) image and one for the horizontal (H) image, so
        /// the two never share a parser object.
        /// </summary>
        private CGIFParse _CGIFParseV = new CGIFParse();
        private CGIFParse _CGIFParseH = new CGIFParse();
        public int CurrentHWDesignIndex = 1;
        public int CurrentHWFrameColorR = 255;
        public int CurrentHWFrameColorG = 255;
        public int CurrentHWFrameColorB = 255;
        public int CurrentHWFontColorR = 255;

        public int TempHWDesignIndex = 1;
        public int TempHWFrameColorR = 255;
        public int TempHWFrameColorG = 255;
        public int TempHWFrameColorB = 255;
        public int TempHWFontColorR = 255;

        public int CurrentGifIndex = 1;
        public int TempGifIndex = 1;

        public int CurrentBannerIndex = 1;
        public int CurrentBannerFontSizeIndex = 1;
        /// <summary>
        /// The current banner font size starts at 48, while TempBannerFontSize starts at 23; both
        /// size indexes start at 1.
        /// </summary>
        public int CurrentBannerFontSize = 48;        
        public int CurrentBannerFontType = 1;
        public int CurrentBannerFontColorR = 255;

        public int TempBannerIndex = 1;
        public int TempBannerFontSizeIndex = 1;
        public int TempBannerFontSize = 23;

        public int TempBannerFontType = 1;        
        public int TempBannerFontLines = 1;
        public int TempBannerFontColorR = 255;

        public int CurrentClockType = 1;
        public int TempClockType = 1;
        /// <summary>
        /// Brightness starts at 10 for both the current and the temp value.
        /// </summary>
        public int CurrentBright = 10;
        public int TempBright = 10;
        private string check_list = "";
        private string temp_check_list = "";

        private System.Threading.ThreadStart ThreadStart_MonitorShow;
        public System.Threading.Thread Thread_MonitorShow;
        public bool bInitial;
        public System.Windows.Media.Animation.Storyboard story = new System.Windows.Media.Animation.Storyboard();
        /// <summary>
        /// This takes the first three characters of WINDIR as the drive root, for example
        /// "C:\Windows" gives "C:\", and the full path becomes "C:\PELRAVEL\PELRAVEL Center\Mystic
        /// Light". If WINDIR is not set, or is shorter than three characters, building the control
        /// throws, because this field is set before the constructor body runs.
        /// </summary>
        public string BasePath = System.Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + @"PELRAVEL\PELRAVEL Center\Mystic Light";
        /// <summary>
        /// BaseDirectory normally ends with a separator, so an application in "D:\App\" gives
        /// "D:\App\Coreliquid\ffmpeg.exe".
        /// </summary>
        public string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + @"Coreliquid\ffmpeg.exe";
        
        public bool bIsIntel;

        private ResourceDictionary MultiLang;
        private ResourceDictionary rStyleDictionary;

        public UC_Panel_OLED3()
        {
            // Matching dictionaries are gathered here and removed in a second loop, because
            // removing them inside the foreach would change the collection while it is being
            // enumerated.
            List<ResourceDictionary> _DeleteDictionaryList = new List<ResourceDictionary> { };

            int MergedDictionaries_Count = 0;
            foreach (ResourceDictionary i in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                if (i.Source != null)
                {
                    // Only dictionaries loaded from this assembly's pack URI are removed; ones
                    // from other assemblies stay, and dictionaries with a null Source are skipped.
                    if (i.Source.ToString().Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/"))
                    {
                        _DeleteDictionaryList.Add(i);
                    }
                    MergedDictionaries_Count++;
                }
            }
            // Removing earlier copies before adding new ones keeps dictionaries from this assembly
            // from stacking up when the control is constructed more than once.
            for (int i = 0; i < _DeleteDictionaryList.Count; i++)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(_DeleteDictionaryList[i]);
            }

            MultiLang = new ResourceDictionary();
            // The LCID becomes the file name, so 1028 loads MultiLang/1028.xaml.
            string L_ID = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/{0}.xaml", L_ID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // Setting Source loads the dictionary at once, so a missing or unloadable language
                // file throws and the 1033 file is used instead.
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
            }
            // The language dictionary is merged before the theme dictionary, so if both define the
            // same key, the theme's value wins, because a later merged dictionary takes
            // precedence.
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            rStyleDictionary = new ResourceDictionary();
            try
            {
                // Several platform numbers share one theme: 2, 5 and 22 all load Create.xaml, and
                // 1, 6, 8 and 21 all load Gaming.xaml.
                if (PlatformInfo.UI_Platform == 2 || PlatformInfo.UI_Platform == 5 || PlatformInfo.UI_Platform == 22)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 1 || PlatformInfo.UI_Platform == 6 || PlatformInfo.UI_Platform == 8 || PlatformInfo.UI_Platform == 21)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 4)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 3)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 7)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 9)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 10)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 11)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Stalker.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 12)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 13)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 14)
                {
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else
                {
                    // Any number not listed above, such as 0 or 15, falls back to Gaming.xaml as
                    // well.
                    rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                // If loading the selected theme file throws, Gaming.xaml is loaded instead; a
                // failure here is not caught, so it ends construction.
                rStyleDictionary.Source = new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);

            // Both dictionaries are merged before the XAML loads, so the control's markup can
            // resolve their keys as it is built.
            InitializeComponent();
        }

        /// <summary>
        /// Static, so every instance of this control shares the same pair of references.
        /// </summary>
        public static UserControl_ImageVideoV _CurrentOpenImageV;
        public static UserControl_ImageVideoH _CurrentOpenImageH;

        /// <summary>
        /// These flags all start false, and the caret Rect and Point start at their default zero
        /// values.
        /// </summary>
        private bool bGifEvent = false;
        private bool bBannerEvent = false;
        private bool bRunTextPreview = false;
        Rect Rect_Caret = new Rect();
        Point Point_Caret = new Point();
        bool GetTextBoxFocus = false;

        private System.Drawing.Bitmap myBitmap_Pre;
        private bool bReplaceOldest;
        private bool bUpdateWeather = false;
        private string clocktype = "";
        private bool bClockEvent = false;
        private System.Drawing.Bitmap myBitmap;
    }
}
