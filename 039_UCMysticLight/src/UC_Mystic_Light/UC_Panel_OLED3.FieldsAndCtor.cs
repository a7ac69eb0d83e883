/*
 * Holds the state and child controls of an OLED panel user control: paired Current* and Temp*
 * integers for hardware-monitor, GIF, banner, clock and brightness settings, plus popup menus,
 * sub-panels, two GIF parsers, caret data and a preview thread. Field initializers run before the
 * constructor body, so every popup and sub-panel object already exists when the constructor adds
 * the editor and calls AddPopupMenus.
 */
using CommonAPI;
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Point = System.Windows.Point;

namespace UC_Mystic_Light;

public partial class UC_Panel_OLED3 : UserControl
{
	/// <summary>
	/// Fields without initializers start at 0, so the hardware font colour defaults to R=255, G=0,
	/// B=0, while the frame colour below starts at 255 on all three channels.
	/// </summary>
	public int CurrentHWFontType;
	public int CurrentHWFontColorG;
	public int CurrentHWFontColorB;
	public int TempHWFontType;
	public int TempHWFontColorG;
	public int TempHWFontColorB;
	public int CurrentBannerFontSpeed;
	public int CurrentBannerFontColorG;
	public int CurrentBannerFontColorB;
	public int TempBannerFontSpeed;
	public int TempBannerFontColorG;
	public int TempBannerFontColorB;
	public UC_Panel_sDirectionSetting Panel_DirectionSetting = new UC_Panel_sDirectionSetting();
	public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();
	public UC_Popup_Menu Popup_Menu_HardwareMonitorLuckyInfo = new UC_Popup_Menu();
	public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
	public UC_Popup_Menu Popup_Menu_BannerTextInfo = new UC_Popup_Menu();
	public UC_Popup_Menu Popup_Menu_BannerTextType = new UC_Popup_Menu();
	public UC_Popup_Menu Popup_Menu_BannerTextColor = new UC_Popup_Menu();
	public UC_Popup_Menu Popup_Menu_BannerTextLines = new UC_Popup_Menu();
	public UC_Popup_Menu Popup_Menu_BannerTextSpeed = new UC_Popup_Menu();
	public UC_Panel_AppShortcut Panel_AppShortcut = new UC_Panel_AppShortcut();
	private CGIFParse _CGIFParseV = new CGIFParse();
	private CGIFParse _CGIFParseH = new CGIFParse();
	private UC_Panel_OLED3.LCDPage CurrentLCDPage;
	private bool bRunTextPreview;
	private bool bReplaceOldest;
	private bool bUpdateWeather;
	private ThreadStart ThreadStart_MonitorShow;
	public Thread Thread_MonitorShow;
	public bool bInitial;
	private bool bGifEvent;
	private bool bBannerEvent;
	private Rect Rect_Caret;
	private Point Point_Caret;
	private bool GetTextBoxFocus;
	private Bitmap myBitmap_Pre;
	private Bitmap myBitmap;
	private bool bClockEvent;
	/// <summary>
	/// Each Current* value has a Temp* twin with the same default, so both sets start out equal.
	/// </summary>
	public int CurrentHWDesignIndex = 1;
	public int CurrentHWFrameColorR = byte.MaxValue;
	public int CurrentHWFrameColorG = byte.MaxValue;
	public int CurrentHWFrameColorB = byte.MaxValue;
	public int CurrentHWFontColorR = byte.MaxValue;
	public int TempHWDesignIndex = 1;
	public int TempHWFrameColorR = byte.MaxValue;
	public int TempHWFrameColorG = byte.MaxValue;
	public int TempHWFrameColorB = byte.MaxValue;
	public int TempHWFontColorR = byte.MaxValue;
	public int CurrentGifIndex = 1;
	public int TempGifIndex = 1;
	public int CurrentBannerIndex = 1;
	public int CurrentBannerFontSizeIndex = 1;
	public int CurrentBannerFontSize = 23;
	public int CurrentBannerFontType = 1;
	public int CurrentBannerFontLines = 1;
	public int CurrentBannerFontColorR = byte.MaxValue;
	public int TempBannerIndex = 1;
	public int TempBannerFontSizeIndex = 1;
	public int TempBannerFontSize = 23;
	public int TempBannerFontType = 1;
	public int TempBannerFontLines = 1;
	public int TempBannerFontColorR = byte.MaxValue;
	public int CurrentClockType = 1;
	public int TempClockType = 1;
	public int CurrentBright = 10;
	public int TempBright = 10;
	public Storyboard story = new Storyboard();
	/// <summary>
	/// Takes the first three characters of WINDIR, the drive root (for example "C:\Windows" gives
	/// "C:\"), and appends a fixed folder, so the path follows the system drive.
	/// </summary>
	public string BasePath = Environment.GetEnvironmentVariable("WINDIR", EnvironmentVariableTarget.Process).Substring(0, 3) + "Contoso\\Contoso Center\\Mystic Light";
	/// <summary>
	/// Built from the application's base directory, so it does not depend on the process's working
	/// directory.
	/// </summary>
	public string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
	private string check_list = "";
	private string temp_check_list = "";
	private string clocktype = "";

	public UC_Panel_OLED3()
	{
		// Must run first, because it builds the XAML tree and assigns gridEditImage, which the
		// next line uses.
		InitializeComponent();
		gridEditImage.Children.Add(ImageEditor);
		AddPopupMenus();
	}
}
