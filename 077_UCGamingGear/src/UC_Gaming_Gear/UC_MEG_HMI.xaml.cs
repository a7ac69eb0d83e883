/*
 * Drives the settings page for an HMI LCD panel as a WPF user control, making sure the image
 * assets it needs exist before building the page. The constructor starts a spinner, builds the
 * page at once if the registry "Status" value under the Image key is 1 and all four asset folders
 * exist, and switches between two hardware-monitor layouts by the "fwVer" registry value. When the
 * control loads without that status, a background task asks for an image download, polls the
 * "NetRescan" registry value, and then returns to the UI thread to build the page or show a
 * download or network prompt. initial() creates the LCD folder tree, fills the language list and
 * the image/video gallery, and hosts the add-image popup.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Gaming_Gear;

namespace UC_Gaming_Gear
{
public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
{
    /// <summary>
    /// Registry key path under the project key, read and written through GetRegString, GetRegInt
    /// and SetRegInt for values such as "fwVer", "NetRescan", "CurrentLCDPage" and the stored font
    /// colours.
    /// </summary>
    public string MEG_HMI_Path = PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI";
    /// <summary>
    /// Takes the first three characters of WINDIR as the drive root, so "C:\Windows" gives "C:\"
    /// and the folder sits directly under that drive; initial() builds the whole LCD folder tree
    /// beneath it.
    /// </summary>
    public string BasePath = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear";
    /// <summary>
    /// Read-only asset source under Program Files (x86); the constructor checks four of its
    /// subfolders, and initial() copies hardware-monitor artwork and default gallery thumbnails
    /// from it.
    /// </summary>
    public string ImagePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0";
    public string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
    public string SelectMenu = "";
    /// <summary>
    /// Holds a single endless rotation of LCD_Loading; it is started while images download and
    /// stopped once the page is ready or a prompt is shown.
    /// </summary>
    public Storyboard story = new Storyboard();
    internal AI_ProfileData_V1 AI_ProfileData = new AI_ProfileData_V1();
    private Button tmpTextBox = new Button();
    private TextBlock tmpTextBlock = new TextBlock();
    private System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
    private byte[] CMD_GetGameAllData = new byte[2] { 0, 4 };
    private byte[] CMD_SetGameUserData = new byte[2] { 0, 3 };
    private byte[] CMD_GetAIData = new byte[4] { 1, 0, 1, 1 };
    private byte[] CMD_SetAIData = new byte[4] { 1, 0, 1, 2 };

    /// <summary>
    /// Set by the constructor from the firmware check: true selects the newer hardware-monitor
    /// layout and shortcut slots 6 to 11, false hides them.
    /// </summary>
    public bool bFWver = true;
    /// <summary>
    /// Each Current* value is paired with a Temp* value on the next line; their defaults differ in
    /// places (design index 2 against 1), so the two sets start out unequal.
    /// </summary>
    public int CurrentHWDesignIndex = 2, CurrentHWFrameColorR = 255, CurrentHWFrameColorG = 255, CurrentHWFrameColorB = 255, CurrentHWFontColorR = 255;
    public int TempHWDesignIndex = 1, TempHWFrameColorR = 255, TempHWFrameColorG = 255, TempHWFrameColorB = 255, TempHWFontColorR = 255;
    public int CurrentGifIndex = 1;
    public int TempGifIndex = 1;
    public int CurrentClockType = 1;
    public int TempClockType = 1;
    /// <summary>
    /// CurrentBannerFontSize starts at 48 while TempBannerFontSize starts at 23, and only the Temp
    /// set has a TempBannerFontLines value.
    /// </summary>
    public int CurrentBannerIndex = 1, CurrentBannerFontSizeIndex = 1, CurrentBannerFontSize = 48, CurrentBannerFontType = 1, CurrentBannerFontColorR = 255;
    public int TempBannerIndex = 1, TempBannerFontSizeIndex = 1, TempBannerFontSize = 23, TempBannerFontType = 1, TempBannerFontLines = 1, TempBannerFontColorR = 255;
    private List<UC_MEG_HMI.MacroKey> List_MacroKey = new List<UC_MEG_HMI.MacroKey>();
    private List<string> List_FeatureApp = new List<string>();
    private UC_MEG_HMI.MacroKey ChosenMacroKey = new UC_MEG_HMI.MacroKey();
    /// <summary>
    /// Filled once in the constructor with 18 controls of the newer hardware-monitor layout, in a
    /// fixed order; items whose names begin with WrapPanel_ are added here too, so they must be
    /// CheckBox instances for the list to accept them.
    /// </summary>
    private List<System.Windows.Controls.CheckBox> checkboxCollection = new List<System.Windows.Controls.CheckBox>();
    private string check_list = "";
    private string temp_check_list = "";
    /// <summary>
    /// GIF player that draws into Canvas_CGIFParseV; UserControl_Unloaded stops it and clears that
    /// canvas.
    /// </summary>
    private CGIFParse _CGIFParseV = new CGIFParse();
    private List<UC_MEG_HMI.GameData_Common> List_SteamData = new List<UC_MEG_HMI.GameData_Common>();
    private List<UC_MEG_HMI.GameData_Common> List_UPlayData = new List<UC_MEG_HMI.GameData_Common>();
    private List<UC_MEG_HMI.GameData_Common> List_EpicData = new List<UC_MEG_HMI.GameData_Common>();
    public UC_Panel_sDirectionSetting Panel_DirectionSetting = new UC_Panel_sDirectionSetting();
    public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();
    public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
    public int CurrentBright = 10;
    public int TempBright = 10;

    /// <summary>
    /// Order matters here: InitializeComponent must run first so the named XAML elements used below
    /// exist before the spinner, layout switches and checkbox list reference them.
    /// </summary>
    public UC_MEG_HMI()
    {
        this.InitializeComponent();
        DataCenter._MainWindow.WriteLog("-B922 Start");

        // 0 to 3600 degrees over 20 seconds is ten full turns, that is 180 degrees per second, and
        // RepeatBehavior.Forever restarts it from 0 each cycle.
        DoubleAnimation doubleAnimation = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
        RotateTransform rotateTransform = new RotateTransform();
        LCD_Loading.RenderTransform = rotateTransform;
        Storyboard.SetTarget(doubleAnimation, LCD_Loading);
        // The animation targets the Angle of the RotateTransform assigned just above, so
        // LCD_Loading must keep that transform as its RenderTransform for the spin to show.
        Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle", Array.Empty<object>()));
        doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
        this.story.Children.Add(doubleAnimation);

        try
        {
            // Status 1 means the images were downloaded before; any other value leaves the page
            // unbuilt here, and UserControl_Loaded then starts the download path.
            if (UC_MEG_HMI.GetRegInt(UC_MEG_HMI.PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status") == 1)
            {
                // If any one of the four asset folders is missing, Status is reset to 0 so the
                // next load downloads again rather than building a page over absent files.
                if (!Directory.Exists(this.ImagePath + "\\Hardware Monitor") || !Directory.Exists(this.ImagePath + "\\Live Weather") || !Directory.Exists(this.ImagePath + "\\System Clock") || !Directory.Exists(this.ImagePath + "\\Video_GIF_Image"))
                    UC_MEG_HMI.SetRegInt(UC_MEG_HMI.PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status", 0);
                else
                {
                    // bInitial_image marks that initial() has already run, which lets
                    // UserControl_Loaded go straight to initial_UserControl without downloading.
                    this.bInitial_image = true;
                    this.initial();
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the registry checks or from initial() is only logged, so the
            // constructor still goes on to the firmware check and the checkbox list.
            DataCenter._MainWindow.WriteLog("-B922 Start error :" + (object)ex);
        }

        // The stored "fwVer" string is parsed as an integer and compared with the fixed threshold
        // 23031700; Convert.ToInt32 gives 0 for a null string, which picks the older layout, while
        // non-numeric text raises a FormatException that no try block surrounds here.
        if (Convert.ToInt32(UC_MEG_HMI.GetRegString(this.MEG_HMI_Path, "fwVer")) > 23031700)
        {
            // The newer layout swaps in the _new hardware-monitor grid, shows the P1/P2 labels,
            // shortcut slots 6 to 11 and the main-page checkbox, and turns on the vertical scroll
            // bar for the longer shortcut list.
            this.Grid_HardwareMonitor_Display.Visibility = Visibility.Hidden;
            this.Grid_HardwareMonitor_Display_new.Visibility = Visibility.Visible;
            this.P1_text.Visibility = Visibility.Visible;
            this.P2_text.Visibility = Visibility.Visible;
            this.Shortcut_SelectFile6.Visibility = Visibility.Visible;
            this.Shortcut_SelectFile7.Visibility = Visibility.Visible;
            this.Shortcut_SelectFile8.Visibility = Visibility.Visible;
            this.Shortcut_SelectFile9.Visibility = Visibility.Visible;
            this.Shortcut_SelectFile10.Visibility = Visibility.Visible;
            this.Shortcut_SelectFile11.Visibility = Visibility.Visible;
            this.CheckBox_Shortcut_MainPage.Visibility = Visibility.Visible;
            this.Shortcut_ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            this.bFWver = true;
        }
        else
        {
            // The older layout hides everything the newer one shows and disables vertical
            // scrolling, so only the first shortcut slots remain reachable.
            this.Grid_HardwareMonitor_Display_new.Visibility = Visibility.Hidden;
            this.Grid_HardwareMonitor_Display.Visibility = this.Visibility;
            this.P1_text.Visibility = Visibility.Hidden;
            this.P2_text.Visibility = Visibility.Hidden;
            this.Shortcut_SelectFile6.Visibility = Visibility.Hidden;
            this.Shortcut_SelectFile7.Visibility = Visibility.Hidden;
            this.Shortcut_SelectFile8.Visibility = Visibility.Hidden;
            this.Shortcut_SelectFile9.Visibility = Visibility.Hidden;
            this.Shortcut_SelectFile10.Visibility = Visibility.Hidden;
            this.Shortcut_SelectFile11.Visibility = Visibility.Hidden;
            this.CheckBox_Shortcut_MainPage.Visibility = Visibility.Hidden;
            this.Shortcut_ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.bFWver = false;
        }
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_CPU_Frequency_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_CPU_Usage_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_CPU_Temperature_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_CPU_CPUFan_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_CPU_CPUFanP_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_CPU_PumpFan1_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_MOS_Temerature_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_GPU_Clock_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_GPU_Usage_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_GPU_Temerature_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_GPU_GPUFan_new);
        this.checkboxCollection.Add(CheckBox_HardwareMonitor_GPU_GPUFanP_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_More_FPS_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_SystemFan_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_SystemFanP_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_Upload_new);
        this.checkboxCollection.Add(WrapPanel_HardwareMonitor_Download_new);
    }

    /// <summary>
    /// Runs each time the control enters the visual tree; it either starts the image download flow
    /// or, if the images are already present, finishes the page setup, and in both cases then reads
    /// the game data from the registry.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        this.Canvas_POPWindow_ImageDownloadTip.Visibility = Visibility.Hidden;
        DataCenter._MainWindow.WriteLog("-B922 UserControl Start");
        // Only a Status other than 1 starts a download; when it is 1 the else branch below is
        // taken.
        if (UC_MEG_HMI.GetRegInt(UC_MEG_HMI.PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status") != 1)
        {
            // Sets NetRescan to 1 before the request is sent; the wait loop below then treats a
            // value of 0 as the sign that the download has finished.
            UC_MEG_HMI.SetRegInt(this.MEG_HMI_Path, "NetRescan", 1);
            this.Canvas_Loading.Visibility = Visibility.Visible;
            this.story.Begin();
            // Poll counter shared with the background lambda; it is local to this call, so each
            // load starts again from 0.
            int count = 0;
            Task.Factory.StartNew((Action)(() =>
            {
                // The network check runs on a pool thread so the UI thread stays free while the
                // spinner turns.
                this.bGetNetworkStatus = GetNetworkStatus();
                if (this.bGetNetworkStatus)
                {
                    // The download request is sent on its own task, so the polling loop below does
                    // not wait for SendData to return.
                    Task.Factory.StartNew((Action)(() => CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DownloadImage)));
                    DataCenter._MainWindow.WriteLog("-B922 HMI2.0 image Download Start");
                    // Polls every 100 ms until NetRescan returns to 0; count runs from 0 to 300,
                    // so the wait ends after at most 301 sleeps, about 30 seconds, whether or not
                    // the download has finished.
                    while (UC_MEG_HMI.GetRegInt(this.MEG_HMI_Path, "NetRescan") != 0 && count <= 300)
                    {
                        Thread.Sleep(100);
                        ++count;
                    }
                    DataCenter._MainWindow.WriteLog("-B922 HMI2.0 image Download End");
                }
                // UI elements can only be touched on the dispatcher thread, so the result is
                // handled there; Status is read again because the download may or may not have set
                // it to 1.
                Application.Current.Dispatcher.BeginInvoke((Delegate)(Action)(() =>
                {
                    if (UC_MEG_HMI.GetRegInt(UC_MEG_HMI.PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status") == 1)
                    {
                        this.bInitial_image = true;
                        this.initial();
                        // initial_UserControl is queued as a separate dispatcher operation, so it
                        // runs only after the operation that called initial() has finished.
                        Application.Current.Dispatcher.BeginInvoke((Delegate)(Action)(() =>
                        {
                            string pageValue = UC_MEG_HMI.GetRegString(this.MEG_HMI_Path, "CurrentLCDPage");
                            // When the stored page is "GifImg" the spinner keeps turning and
                            // Button_Apply is left as it was; for any other value, or none, the
                            // loading overlay is removed and Apply is enabled.
                            if (string.IsNullOrEmpty(pageValue) || !(pageValue == "GifImg"))
                            {
                                this.story.Stop();
                                this.Canvas_Loading.Visibility = Visibility.Hidden;
                                this.Button_Apply.IsEnabled = true;
                            }
                            DataCenter._MainWindow.WriteLog("-B922 initial_UserControl");
                            this.initial_UserControl();
                            DataCenter._MainWindow.WriteLog("-B922 initial_UserControl End");
                        }));
                    }
                    else
                    {
                        // The download did not produce the images, so the tip popup is shown in
                        // one of two forms chosen by the earlier network check.
                        this.Canvas_POPWindow_ImageDownloadTip.Visibility = Visibility.Visible;
                        // Online: the image-rescan buttons and the rescan tip text are shown.
                        // Offline: the network buttons and the check-your-network text are shown
                        // instead.
                        if (this.bGetNetworkStatus)
                        {
                            this.Grid_bt_image.Visibility = Visibility.Visible;
                            this.Grid_bt_network.Visibility = Visibility.Hidden;
                            this.MEG_HMI_StartConfirmTheNetwork.Text = this.TryFindResource((object)"T_String_MEG_HMI_RescanImageTip") as string;
                            DataCenter._MainWindow.WriteLog("-B922 HMI2.0 RescanImageTip");
                        }
                        else
                        {
                            this.Grid_bt_image.Visibility = Visibility.Hidden;
                            this.Grid_bt_network.Visibility = Visibility.Visible;
                            this.MEG_HMI_StartConfirmTheNetwork.Text = this.TryFindResource((object)"T_String_ConfirmTheNetwork") as string;
                        }
                        // In both prompt forms the spinner stops and Apply is re-enabled, so the
                        // user is never left behind the loading overlay.
                        this.story.Stop();
                        this.Canvas_Loading.Visibility = Visibility.Hidden;
                        this.Button_Apply.IsEnabled = true;
                    }
                }));
            }));
        }
        else
        {
            // Status is 1 here, but initial_UserControl runs only if the constructor actually
            // built the page; otherwise nothing more is set up in this branch.
            if (this.bInitial_image)
            {
                DataCenter._MainWindow.WriteLog("-B922 initial_UserControl");
                this.initial_UserControl();
            }
        }
        DataCenter._MainWindow.WriteLog("-B922 initial_UserControl End");
        // Runs on the UI thread straight after the branches above, so on the download path it runs
        // before the background work has finished.
        this.GetGameDatasFromRegedit();
        DataCenter._MainWindow.WriteLog("-B922 UserControl End");
    }

    /// <summary>
    /// Releases the media players when the control leaves the tree: the video is stopped and
    /// closed, GIF playback is halted and its canvas emptied, and the preview image source is
    /// cleared.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
        this.LCD_Video.Stop();
        this.LCD_Video.Close();
        this.LCD_Video.Visibility = Visibility.Hidden;
        this._CGIFParseV.Stop();
        this.Canvas_CGIFParseV.Children.Clear();
        this.LCD_previewV.Source = (ImageSource)null;
    }

    /// <summary>
    /// Builds the page contents, so it needs the assets under ImagePath; both callers run it only
    /// once the Image Status is 1.
    /// </summary>
    private void initial()
    {
        // Directory.CreateDirectory does nothing for folders that already exist, so repeated calls
        // keep what is already stored under BasePath.
        Directory.CreateDirectory(this.BasePath + "\\LCD\\ImageV");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\ImageV\\Video");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\Font");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\background");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number");
        // Number folders run from 0 to 10 (eleven folders), title folders below from 0 to 17
        // (eighteen), and unit folders are named by unit.
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\0");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\1");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\2");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\3");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\4");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\5");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\6");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\7");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\8");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\9");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\number\\10");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\0");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\1");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\2");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\3");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\4");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\5");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\6");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\7");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\8");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\9");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\10");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\11");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\12");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\13");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\14");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\15");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\16");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\title\\17");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\C");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\V");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\LM");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\RPM");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\FPS");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\F");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\Kbs");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\Mbs");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\HWMonitor\\unit\\Gbs");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\Dynamic");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\Weather");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\PCM");
        Directory.CreateDirectory(this.BasePath + "\\LCD\\PCM\\Temp");
        // An empty or null stored CurrentHWFontColorB is taken as the sign that the
        // hardware-monitor artwork has not been set up yet, so the default HWMonitor set is copied
        // from ImagePath; once a colour is stored this copy is skipped.
        if (UC_MEG_HMI.GetRegString(this.MEG_HMI_Path, "CurrentHWFontColorB") == "" || UC_MEG_HMI.GetRegString(this.MEG_HMI_Path, "CurrentHWFontColorB") == null)
            UC_MEG_HMI.CopyDirectory(this.ImagePath + "\\Hardware Monitor\\HWMonitor", this.BasePath + "\\LCD\\HWMonitor", true);
        // Each of the 13 language entries is a Label with the same brush and a 28 pt font, its
        // text looked up by resource key; TryFindResource returns null when a key is missing,
        // which leaves that label's brush or text unset.
        System.Windows.Controls.Label label1 = new System.Windows.Controls.Label();
        label1.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label1.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1028") as string;
        label1.FontSize = 28.0;
        System.Windows.Controls.Label label2 = new System.Windows.Controls.Label();
        label2.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label2.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1031") as string;
        label2.FontSize = 28.0;
        System.Windows.Controls.Label label3 = new System.Windows.Controls.Label();
        label3.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label3.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1033") as string;
        label3.FontSize = 28.0;
        System.Windows.Controls.Label label4 = new System.Windows.Controls.Label();
        label4.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label4.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1036") as string;
        label4.FontSize = 28.0;
        System.Windows.Controls.Label label5 = new System.Windows.Controls.Label();
        label5.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label5.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1040") as string;
        label5.FontSize = 28.0;
        System.Windows.Controls.Label label6 = new System.Windows.Controls.Label();
        label6.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label6.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1041") as string;
        label6.FontSize = 28.0;
        System.Windows.Controls.Label label7 = new System.Windows.Controls.Label();
        label7.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label7.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1042") as string;
        label7.FontSize = 28.0;
        System.Windows.Controls.Label label8 = new System.Windows.Controls.Label();
        label8.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label8.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1045") as string;
        label8.FontSize = 28.0;
        System.Windows.Controls.Label label9 = new System.Windows.Controls.Label();
        label9.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label9.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1049") as string;
        label9.FontSize = 28.0;
        System.Windows.Controls.Label label10 = new System.Windows.Controls.Label();
        label10.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label10.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_1055") as string;
        label10.FontSize = 28.0;
        System.Windows.Controls.Label label11 = new System.Windows.Controls.Label();
        label11.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label11.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_2052") as string;
        label11.FontSize = 28.0;
        System.Windows.Controls.Label label12 = new System.Windows.Controls.Label();
        label12.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label12.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_2070") as string;
        label12.FontSize = 28.0;
        System.Windows.Controls.Label label13 = new System.Windows.Controls.Label();
        label13.Foreground = this.TryFindResource((object)"MEG_HMI_Cb_forground_default") as SolidColorBrush;
        label13.Content = this.TryFindResource((object)"T_String_MEG_HMI_Lang_3082") as string;
        label13.FontSize = 28.0;
        // Clearing first keeps the list at exactly 13 entries if initial() runs again.
        this.cmbLanguageFamily.Items.Clear();
        this.cmbLanguageFamily.Items.Add((object)label1);
        this.cmbLanguageFamily.Items.Add((object)label2);
        this.cmbLanguageFamily.Items.Add((object)label3);
        this.cmbLanguageFamily.Items.Add((object)label4);
        this.cmbLanguageFamily.Items.Add((object)label5);
        this.cmbLanguageFamily.Items.Add((object)label6);
        this.cmbLanguageFamily.Items.Add((object)label7);
        this.cmbLanguageFamily.Items.Add((object)label8);
        this.cmbLanguageFamily.Items.Add((object)label9);
        this.cmbLanguageFamily.Items.Add((object)label10);
        this.cmbLanguageFamily.Items.Add((object)label11);
        this.cmbLanguageFamily.Items.Add((object)label12);
        this.cmbLanguageFamily.Items.Add((object)label13);
        // Index 2 is the third label, the one with the T_String_MEG_HMI_Lang_1033 text.
        this.cmbLanguageFamily.SelectedIndex = 2;
        // The gallery is rebuilt from scratch: seven fixed entries at indices 0 to 6, then one
        // entry for each file found in the ImageV folder.
        this.WrapPanelImgV.Children.Clear();
        // Entry 0 is the only one built with the third argument true and empty type and path
        // strings.
        UserControl_ImageVideoV child1 = new UserControl_ImageVideoV(0, "Image", true, true, "", "");
        this.WrapPanelImgV.Children.Add((UIElement)child1);
        // Entries 1 to 6 use bundled thumbnails from the Video_GIF_Image folder; the last four are
        // all typed "MP4", including the two whose file names contain "gif".
        UserControl_ImageVideoV child2 = new UserControl_ImageVideoV(1, "Image", false, true, "JPG", Path.Combine(this.ImagePath + "\\Video_GIF_Image", "mb_default_img_s_01.png"));
        this.WrapPanelImgV.Children.Add((UIElement)child2);
        UserControl_ImageVideoV child3 = new UserControl_ImageVideoV(2, "Image", false, true, "JPG", Path.Combine(this.ImagePath + "\\Video_GIF_Image", "mb_default_img_s_02.png"));
        this.WrapPanelImgV.Children.Add((UIElement)child3);
        UserControl_ImageVideoV child4 = new UserControl_ImageVideoV(3, "Image", false, true, "MP4", Path.Combine(this.ImagePath + "\\Video_GIF_Image", "mb_default_video_s_01.png"));
        this.WrapPanelImgV.Children.Add((UIElement)child4);
        UserControl_ImageVideoV child5 = new UserControl_ImageVideoV(4, "Image", false, true, "MP4", Path.Combine(this.ImagePath + "\\Video_GIF_Image", "mb_default_video_s_02.png"));
        this.WrapPanelImgV.Children.Add((UIElement)child5);
        UserControl_ImageVideoV child6 = new UserControl_ImageVideoV(5, "Image", false, true, "MP4", Path.Combine(this.ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_01.png"));
        this.WrapPanelImgV.Children.Add((UIElement)child6);
        UserControl_ImageVideoV child7 = new UserControl_ImageVideoV(6, "Image", false, true, "MP4", Path.Combine(this.ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_02.png"));
        this.WrapPanelImgV.Children.Add((UIElement)child7);

        // User files take their index from the current child count, so the first file found gets
        // 7, the next 8, and so on, in the order Directory.GetFiles returns them.
        if (Directory.Exists(this.BasePath + "\\LCD\\ImageV\\"))
        {
            foreach (string file in Directory.GetFiles(this.BasePath + "\\LCD\\ImageV\\"))
            {
                // Each file is wrapped on its own, so one that fails to load is skipped silently
                // while the rest of the folder is still added.
                try
                {
                    UserControl_ImageVideoV child;
                    // The extension is lowered first, so ".GIF" and ".gif" match the same case;
                    // only .gif and .avi get their own types, and every other extension is
                    // labelled "BMP".
                    switch (Path.GetExtension(file).ToLowerInvariant())
                    {
                        case ".gif":
                            child = new UserControl_ImageVideoV(this.WrapPanelImgV.Children.Count, "Image", false, false, "GIF", file);
                            break;
                        case ".avi":
                            child = new UserControl_ImageVideoV(this.WrapPanelImgV.Children.Count, "Image", false, false, "AVI", file);
                            break;
                        default:
                            child = new UserControl_ImageVideoV(this.WrapPanelImgV.Children.Count, "Image", false, false, "BMP", file);
                            break;
                    }
                    this.WrapPanelImgV.Children.Add((UIElement)child);
                }
                catch
                {
                }
            }
        }
        // The add-image popup is sized to 2800 by 1535 with its image-add grid shown, then kept
        // hidden until needed.
        this.Popup_Menu_ImageAdd.gridImageAdd.Visibility = Visibility.Visible;
        this.Popup_Menu_ImageAdd.grid_main.Width = 2800.0;
        this.Popup_Menu_ImageAdd.grid_main.Height = 1535.0;
        this.Popup_Menu_ImageAdd.Visibility = Visibility.Hidden;
        // Added to Canvas_PopContent as a child; a WPF element can have only one logical parent,
        // so adding this same popup a second time would throw.
        this.Canvas_PopContent.Children.Add((UIElement)this.Popup_Menu_ImageAdd);
    }
}
}
