/*
 * Sets up the dashboard OLED panel control's fields and builds the control. Current* and Temp*
 * field pairs keep two copies of each group of hardware-monitor, GIF, banner, clock and brightness
 * settings. The constructor first removes any merged application dictionaries loaded from this
 * assembly. It then adds a language dictionary picked by display LCID and a style dictionary
 * picked by UI platform, each with a fallback. Only after both are merged does it call
 * InitializeComponent and read the title text from the resources.
 */
using static UC_DYNAMIC_DASHBOARD.DataCenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.IO.Compression;

namespace UC_DYNAMIC_DASHBOARD
{
  public partial class UC_Panel_OLED3 : UserControl, IComponentConnector
  {
    private const int VideoEditorV2ThresholdMinutes = 120;
    /// <summary>
    /// Fields without initializers here start at 0; only the red channels further down get 255, so
    /// these green and blue parts begin at 0.
    /// </summary>
    public int CurrentHWFontType;
    public int CurrentHWFontColorG;
    public int CurrentHWFontColorB;
    public int TempHWFontType;
    public int TempHWFontColorG;
    public int TempHWFontColorB;
    public int CurrentBannerFontLines;
    public int CurrentBannerFontSpeed;
    public int CurrentBannerFontColorG;
    public int CurrentBannerFontColorB;
    public int CurrentBannerRainbowColor;
    public int TempBannerFontSpeed;
    public int TempBannerFontColorG;
    public int TempBannerFontColorB;
    /// <summary>
    /// Holds the LCDPage value for the page currently shown.
    /// </summary>
    private UC_Panel_OLED3.LCDPage CurrentLCDPage;
    /// <summary>
    /// Used as the length of screenOnOff, giving one byte per screen at indices 0 to 31.
    /// </summary>
    private const int TotalScreens = 32;
    private bool bRunTextPreview;
    private bool bReplaceOldest;
    private bool bUpdateWeather;
    private ThreadStart ThreadStart_MonitorShow;
    public Thread Thread_MonitorShow;
    public bool bInitial;
    public bool bIsIntel;
    private ResourceDictionary MultiLang;
    private ResourceDictionary rStyleDictionary;
    private bool check4483listRunOnce;
    public bool bMusic;
    public bool bFirst;
    private bool bGifEvent;
    private bool bBannerEvent;
    private Rect Rect_Caret;
    private System.Windows.Point Point_Caret;
    private bool GetTextBoxFocus;
    private Bitmap myBitmap_Pre;
    private Bitmap myBitmap;
    private bool bClockEvent;
    public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();
    public UC_Popup_Menu Popup_Menu_HardwareMonitorLuckyInfo = new UC_Popup_Menu();
    public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
    public UC_Popup_Menu Popup_Menu_BannerTextInfo = new UC_Popup_Menu();
    public UC_Popup_Menu Popup_Menu_BannerTextType = new UC_Popup_Menu();
    public UC_Popup_Menu Popup_Menu_BannerTextColor = new UC_Popup_Menu();
    public UC_Popup_Menu Popup_Menu_BannerTextLines = new UC_Popup_Menu();
    public UC_Popup_Menu Popup_Menu_BannerTextSpeed = new UC_Popup_Menu();
    private CGIFParse _CGIFParseV = new CGIFParse();
    public int CurrentHWDesignIndex = 1;
    /// <summary>
    /// Frame red, green and blue all default to 255, so the frame colour starts as (255,255,255).
    /// The font has only red set to 255, with green and blue at 0, giving (255,0,0).
    /// </summary>
    public int CurrentHWFrameColorR = (int) byte.MaxValue;
    public int CurrentHWFrameColorG = (int) byte.MaxValue;
    public int CurrentHWFrameColorB = (int) byte.MaxValue;
    public int CurrentHWFontColorR = (int) byte.MaxValue;
    public int TempHWDesignIndex = 1;
    public int TempHWFrameColorR = (int) byte.MaxValue;
    public int TempHWFrameColorG = (int) byte.MaxValue;
    public int TempHWFrameColorB = (int) byte.MaxValue;
    public int TempHWFontColorR = (int) byte.MaxValue;
    public int CurrentGifIndex = 1;
    public int TempGifIndex = 1;
    public int CurrentBannerIndex = 1;
    public int CurrentBannerFontSizeIndex = 1;
    /// <summary>
    /// Current and Temp banner font sizes start at different values, 48 and 23; nothing in this
    /// constructor syncs them.
    /// </summary>
    public int CurrentBannerFontSize = 48;
    public int CurrentBannerFontType = 1;
    public int CurrentBannerFontColorR = (int) byte.MaxValue;
    public int TempBannerIndex = 1;
    public int TempBannerFontSizeIndex = 1;
    public int TempBannerFontSize = 23;
    public int TempBannerFontType = 1;
    public int TempBannerFontLines = 1;
    public int TempBannerFontColorR = (int) byte.MaxValue;
    public int CurrentClockType = 1;
    public int TempClockType = 1;
    public int CurrentBright = 10;
    public int TempBright = 10;
    private string check_list = "";
    private string temp_check_list = "";
    /// <summary>
    /// Zero-filled on creation, one entry per screen.
    /// </summary>
    private byte[] screenOnOff = new byte[TotalScreens];
    public System.Windows.Media.Animation.Storyboard story = new System.Windows.Media.Animation.Storyboard();
    /// <summary>
    /// Takes the first three characters of WINDIR as the drive root. For example, "C:\Windows"
    /// gives "C:\" and then "C:\PELRAVEL\PELRAVEL Center\DYNAMIC DASHBOARD". This assumes WINDIR is
    /// set and at least three characters long.
    /// </summary>
    public string BasePath = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + "PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD";
    /// <summary>
    /// Resolved against the application's base directory, not the current working directory.
    /// </summary>
    public string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
    private string clocktype = "";

    public UC_Panel_OLED3()
    {
      // Matches are collected first and removed after the loop, because removing from
      // MergedDictionaries inside the foreach would change the collection during enumeration and
      // throw.
      List<ResourceDictionary> resourceDictionaryList = new List<ResourceDictionary>();
      int num = 0;
      foreach (ResourceDictionary mergedDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
      {
        // Dictionaries with no Source, such as inline ones, are skipped and never removed.
        if (!(mergedDictionary.Source == (Uri) null))
        {
          // Any dictionary from this assembly's component path matches, including language and
          // style dictionaries added by an earlier instance, so creating the control again does
          // not stack duplicates.
          if (mergedDictionary.Source.ToString().Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/"))
            resourceDictionaryList.Add(mergedDictionary);
          ++num;
        }
      }
      for (int index = 0; index < resourceDictionaryList.Count; ++index)
        System.Windows.Application.Current.Resources.MergedDictionaries.Remove(resourceDictionaryList[index]);
      this.MultiLang = new ResourceDictionary();
      // The LCID picks the language file. For example, 1041 maps to MultiLang/1041.xaml.
      string str = PlatformInfo.DisplayLCID.ToString();
      try
      {
        // Setting Source loads the dictionary right away, so a missing or invalid file for this
        // LCID throws here. The catch then falls back to 1033.xaml.
        this.MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/{0}.xaml", (object) str), UriKind.RelativeOrAbsolute);
      }
      catch (Exception ex)
      {
        this.MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
      }
      // The dictionary is merged at application level, so its strings are visible to every element
      // in the application, not just this control.
      System.Windows.Application.Current.Resources.MergedDictionaries.Add(this.MultiLang);
      this.rStyleDictionary = new ResourceDictionary();
      try
      {
        // Each UI_Platform value selects one theme: 2, 5 and 22 give Create; 1, 6, 8 and 21 give
        // Gaming; 3, 4, 7, 9, 10, 12, 13 and 14 each give their own file. Any other value, such as
        // 11, also falls back to Gaming.
        if (PlatformInfo.UI_Platform == 2U || PlatformInfo.UI_Platform == 5U || PlatformInfo.UI_Platform == 22U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 1U || PlatformInfo.UI_Platform == 6U || PlatformInfo.UI_Platform == 8U || PlatformInfo.UI_Platform == 21U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 4U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 3U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 7U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 9U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 10U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 12U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 13U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
        else if (PlatformInfo.UI_Platform == 14U)
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
        else
          this.rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
      }
      catch (Exception ex)
      {
        // If the chosen theme file fails to load, Gaming is used instead. This assignment is
        // outside any try block, so a failure here would escape the constructor.
        this.rStyleDictionary.Source = new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
      }
      // Both dictionaries must be merged before InitializeComponent, so that resource lookups made
      // while the XAML loads can resolve against them.
      System.Windows.Application.Current.Resources.MergedDictionaries.Add(this.rStyleDictionary);
      this.InitializeComponent();
      // TryFindResource returns null when the key is missing, and the "as string" cast gives null
      // for a non-string value, so the title is left empty in either case rather than throwing.
      this._Title.Content = (object) (this.TryFindResource((object) "DYNAMICLabelTitle") as string);
    }
  }
}
