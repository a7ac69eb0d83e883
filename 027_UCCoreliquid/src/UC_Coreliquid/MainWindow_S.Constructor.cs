/*
 * Builds the LCD settings control. It creates the working folders, loads the default preview
 * images, and reads each stored LCD setting from the registry into paired Current/Temp fields and
 * checkboxes. It fills the image and banner galleries with fixed entries followed by files found
 * on disk, applies the stored direction to choose the vertical or horizontal layout, and restores
 * the last selected page. It then builds the loading spinner storyboard, writes missing default
 * registry values and starts WMI watchers on two registry values. Two background loops run with no
 * exit: one polls the weather state and updates the UI, the other scrolls the banner text preview
 * every 50 ms. Both loops read bUpdateWeather, bRunTextPreview and CurrentBannerFontLines, which
 * UI code writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Windows.Threading;
using System.Management;

namespace UC_Coreliquid
{
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// Settings panel whose CurrentDirection is loaded from the "Direction" registry value and
        /// then drives every vertical/horizontal choice in the constructor: 1 and 3 pick the H
        /// grids and galleries, and any other value picks the V ones.
        /// </summary>
        public UC_Panel_sDirectionSetting Panel_DirectionSetting = new UC_Panel_sDirectionSetting();
        public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();
        /// <summary>
        /// Popup menus created once with the control. The constructor makes each one's own inner
        /// grid visible, hides the popup itself and adds it to CanvasMain, so later code only has
        /// to change the popup's Visibility.
        /// </summary>
        public UC_Popup_Menu Popup_Menu_HardwareMonitorLuckyInfo = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextInfo = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextType = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextColor = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextLines = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextSpeed = new UC_Popup_Menu();
        /// <summary>
        /// One GIF player per preview orientation, each drawing into its own canvas
        /// (Canvas_CGIFParseV or Canvas_CGIFParseH). The Weather page branch stops both players and
        /// replaces the one for the active direction with a new instance.
        /// </summary>
        private CGIFParse _CGIFParseV = new CGIFParse();
        private CGIFParse _CGIFParseH = new CGIFParse();
        /// <summary>
        /// Each Current* field below has a Temp* twin, and the constructor loads both from the same
        /// registry value, so they start equal. A value that is missing or fails to parse leaves
        /// both at these initial values: index 1, colour channel 255, font size 23, brightness 10.
        /// </summary>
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
        /// Font size 23 pairs with size index 1. The constructor reads the size and its index as
        /// separate registry values, so nothing here keeps the two consistent.
        /// </summary>
        public int CurrentBannerFontSize = 23;
        public int CurrentBannerFontType = 1;
        public int CurrentBannerFontLines = 1;
        /// <summary>
        /// Not loaded by the constructor, so it keeps 1 here even when the stored line count is 0.
        /// </summary>
        public int NewBannerFontLines = 1;
        public int CurrentBannerFontColorR = 255;
        public int TempBannerIndex = 1;
        public int TempBannerFontSizeIndex = 1;
        public int TempBannerFontSize = 23;
        public int TempBannerFontType = 1;
        public int TempBannerFontLines = 1;
        public int TempBannerFontColorR = 255;
        /// <summary>
        /// Clock types 1 to 5 select one of the five default clock images. The constructor checks
        /// radio buttons only for those values, so 0 or anything above 5 leaves every clock button
        /// unchecked.
        /// </summary>
        public int CurrentClockType = 1;
        public int TempClockType = 1;
        /// <summary>
        /// Brightness on the 0 to 10 slider scale set in the constructor. The default of 10 is the
        /// top of that range.
        /// </summary>
        public int CurrentBright = 10;
        public int TempBright = 10;
        /// <summary>
        /// Raw semicolon-separated "HM_list_S" text as read from the registry. It keeps the stored
        /// text even when the GPU fields are forced to "0" for the checkboxes, because only the
        /// split copy is changed.
        /// </summary>
        public string check_list = "";
        public string temp_check_list = "";
        /// <summary>
        /// Storyboard for the loading spinner. Its single rotation animation is added at the end of
        /// the constructor, and the weather loop calls Stop on it once a location is stored.
        /// Calling Stop is valid before anything is added, because the field exists from
        /// construction.
        /// </summary>
        public Storyboard story = new Storyboard();
        int FocusIndex = -1, FanTipIndex = -1;
        /// <summary>
        /// Rooted at the system drive, for example "C:\PELRAVEL\PELRAVEL Center\Coreliquid". Later
        /// file paths rebuild the same string instead of using this field.
        /// </summary>
        string BasePath = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid";
        /// <summary>
        /// Built from the application's base directory rather than from BasePath, so it points
        /// under the install folder and not under the system drive.
        /// </summary>
        string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + @"Coreliquid\ffmpeg.exe";
        string StrBuffer = "";
        /// <summary>
        /// Fixed-size arrays: five fan monitors, four temperatures, and five outer rows of border
        /// points whose inner arrays stay null until assigned.
        /// </summary>
        FanMonitor[] CurFanMonitor = new FanMonitor[5];
        int[] Temperature = new int[4];
        double[][][] CurBorderPoint = new double[5][][];
        /// <summary>
        /// Jagged array of five rows with five Struct_Info_SmartFAN slots each, so all 25 slots are
        /// allocated when the control is created.
        /// </summary>
        CS_CommonAPI.Struct_Info_SmartFAN[][] _Struct_Coreliquid = new CS_CommonAPI.Struct_Info_SmartFAN[][] {
            new CS_CommonAPI.Struct_Info_SmartFAN[5],
            new CS_CommonAPI.Struct_Info_SmartFAN[5],
            new CS_CommonAPI.Struct_Info_SmartFAN[5],
            new CS_CommonAPI.Struct_Info_SmartFAN[5],
            new CS_CommonAPI.Struct_Info_SmartFAN[5]
        };
        private byte[] ListIndex = new byte[] { 0, 3, 4 };
        private bool bUnLoad = true;
        /// <summary>
        /// Three slots per view kind. The elements are null until assigned, so code reading them
        /// must handle null entries until then.
        /// </summary>
        internal View_SamrtFAN[] _View_SamrtFAN = new View_SamrtFAN[3];
        internal View_SamrtFAN_Customize[] _View_SamrtFAN_Customize = new View_SamrtFAN_Customize[3];
        internal View_SamrtFAN_Silent[] _View_SamrtFAN_Silent = new View_SamrtFAN_Silent[3];
        private bool[] ResetButton = new bool[3];
        private bool bCbLCDSwitch = true;

        /// <summary>
        /// Runs its setup steps on the creating thread in a fixed order. Folders come first because
        /// the later GetFiles calls need them. Registry-backed settings come next, then the
        /// galleries, which page restore indexes into. Then the direction layout, page restore, and
        /// finally registry defaults and watchers. Most steps swallow their own exceptions, so a
        /// bad stored value skips only its own setting.
        /// </summary>
        public MainWindow_S()
        {
            // Must come first, because every named element used below (bg, sliders, checkboxes,
            // wrap panels, grids) is created from the XAML by this call and is null before it.
            InitializeComponent();
            //Instanced MainWindow_S
            DataCenter.main_window_s = this;
            // CreateDirectory makes any missing parent folders and does nothing for folders that
            // already exist, so these calls are repeatable on every start. They also ensure
            // ImageV, ImageH, BannerV and BannerH exist before the Directory.GetFiles calls below,
            // which would otherwise throw DirectoryNotFoundException.
            Directory.CreateDirectory(BasePath + @"\LCD\ImageV");
            Directory.CreateDirectory(BasePath + @"\LCD\ImageH");
            Directory.CreateDirectory(BasePath + @"\LCD\BannerV");
            Directory.CreateDirectory(BasePath + @"\LCD\BannerH");
            // The Video subfolders sit inside the gallery folders. Directory.GetFiles lists only
            // top-level files, so nothing in them is added to the galleries below.
            Directory.CreateDirectory(BasePath + @"\LCD\ImageV\Video");
            Directory.CreateDirectory(BasePath + @"\LCD\ImageH\Video");
            Directory.CreateDirectory(BasePath + @"\LCD\BannerV\Video");
            Directory.CreateDirectory(BasePath + @"\LCD\BannerH\Video");
            Directory.CreateDirectory(BasePath + @"\LCD\Font");
            Directory.CreateDirectory(BasePath + @"\LCD\HWMonitor");
            Directory.CreateDirectory(BasePath + @"\LCD\HWMonitor\background");
            Directory.CreateDirectory(BasePath + @"\LCD\HWMonitor\number");
            Directory.CreateDirectory(BasePath + @"\LCD\HWMonitor\title");
            Directory.CreateDirectory(BasePath + @"\LCD\HWMonitor\unit");
            Directory.CreateDirectory(BasePath + @"\LCD\Weather");

            // Each pack URI joins the Images folder with MainData.sS_SP to choose the resource
            // subfolder. The H and V images loaded here are reused later as preview sources; for
            // example, DefaultClockV1.Source is copied into LCD_previewV when the Clock page is
            // restored.
            bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_right.png"));
            DefaultHardwareMonitorH1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_rainbow_h.png"));
            DefaultHardwareMonitorH2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other01_h.png"));
            DefaultHardwareMonitorH3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other02_h.png"));
            DefaultHardwareMonitorH4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png"));
            DefaultHardwareMonitorV1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_rainbow_v.png"));
            DefaultHardwareMonitorV2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other01_v.png"));
            DefaultHardwareMonitorV3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_hwmonitor_other02_v.png"));
            DefaultHardwareMonitorV4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png"));
            DefaultClockH1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock01_h.png"));
            DefaultClockH2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock02_h.png"));
            DefaultClockH3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock03_h.png"));
            DefaultClockH4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock04_h.png"));
            DefaultClockH5.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock05_h.png"));
            DefaultClockV1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock01_v.png"));
            DefaultClockV2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock02_v.png"));
            DefaultClockV3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock03_v.png"));
            DefaultClockV4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock04_v.png"));
            DefaultClockV5.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_clock05_v.png"));

            // The slider gets a 0 to 10 range and a feedback value of 0 before the stored
            // brightness is read. If no valid "Brightness" value exists, the slider stays at 0
            // while CurrentBright keeps its initial 10.
            Slider_Brightness._slider.Maximum = 10;
            Slider_Brightness._slider.Minimum = 0;
            Slider_Brightness.Set_FeedBack_CurValue(0);
            // Asks the service for the VGA display flag and reads only byte 0. A value of 1 shows
            // the GPU block, and any other value hides it.
            byte[] tmpbyte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsShowVGA);
            DataCenter.Print("Display VGA: " + tmpbyte[0].ToString());
            if (tmpbyte[0] == 1)
            {
                gr_HW_GPU_block.Visibility = Visibility.Visible;
            }
            else
            {
                // With the GPU block hidden, its three GPU checkboxes are cleared and the "More"
                // block moves to the fixed margin (1281, 842). The GPU fields of the stored list
                // are zeroed further down by testing this same Visibility.
                gr_HW_GPU_block.Visibility = Visibility.Hidden;
                ckbGPU_Frequency.IsChecked = false;
                ckbGPU_Usage.IsChecked = false;
                ckbGPU_Temperature.IsChecked = false;
                Thickness gr_HW_More_block_new = new Thickness(1281, 842, 0, 0);
                gr_HW_More_block.Margin = gr_HW_More_block_new;
            }

            // Popup setup pattern repeated for most menus: show the inner grid, size grid_main to
            // 2800 by 1535, hide the popup, then add it to CanvasMain so it is in the visual tree
            // before it is first shown.
            Popup_Menu_HardwareMonitorLuckyInfo.gridHardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
            Popup_Menu_HardwareMonitorLuckyInfo.grid_main.Width = 2800;
            Popup_Menu_HardwareMonitorLuckyInfo.grid_main.Height = 1535;
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_HardwareMonitorLuckyInfo);
            //Switch
            string tmpStr = "";
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "LCD_Switch");
            // Any value other than the exact text "False" turns the LCD box on. A missing value
            // gives on as well, because null != "False" is true.
            ckbLCD.IsChecked = tmpStr != "False";

            if (ckbLCD.IsChecked == false)
            {
                // With the LCD switched off, the brightness button is disabled. Nothing here
                // enables it, so with the switch on it keeps its XAML state.
                Button_Brightness.IsEnabled = false;
            }
            //Brightness
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Brightness");
            // Convert.ToInt32 runs before the slider call, so a non-numeric value such as "ten"
            // throws FormatException first and none of the three assignments happen. The empty
            // catch then leaves the initial values.
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    Slider_Brightness.SetFeedBackValue(Convert.ToInt32(tmpStr));
                    CurrentBright = Convert.ToInt32(tmpStr);
                    TempBright = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            //Direction
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Direction");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    // A parsed direction is stored on the panel and Direction_Close is called. A
                    // value that fails to parse skips both, and the panel's own CurrentDirection
                    // is used for the layout switch below.
                    Panel_DirectionSetting.CurrentDirection = Convert.ToInt32(tmpStr);
                    Direction_Close();
                }
                catch { }
            }
            //HWMonitor
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "HM_list_S");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // Both copies keep the full stored text before it is split, so later edits can
                // compare a changed list with the loaded one.
                check_list = tmpStr;
                temp_check_list = tmpStr;
                //CPU Frequency;CPU Temperature;GPU Frequency;GPU Usage;Pump;Radiator;WaterBlock;GI;Liquid Temperature;FPS;PSU Temperature;PSU output Wattage;PSU effeciency;
                try
                {
                    // Fields are taken by position from the split text. Positions 13 and 14 hold
                    // CPU usage and GPU temperature, after the names listed above. Text with fewer
                    // than 15 fields throws IndexOutOfRangeException part way, so boxes before the
                    // missing position are set and the rest keep their XAML state.
                    string[] str = tmpStr.Split(';');
                    // With no GPU shown, positions 2, 3 and 14 are forced to "0" before use, so
                    // the GPU frequency, usage and temperature boxes come out unchecked whatever
                    // was stored. The test reads the Visibility set from the VGA flag, so that
                    // block must stay above this one.
                    if (gr_HW_GPU_block.Visibility == System.Windows.Visibility.Hidden)
                    {
                        str[2] = "0";
                        str[3] = "0";
                        str[14] = "0";
                    }
                    // Only the exact text "1" checks a box. "0", "true" or an empty field all
                    // leave it unchecked.
                    ckbCPU_Frequency.IsChecked = (str[0] == "1");
                    ckbCPU_Temperature.IsChecked = (str[1] == "1");
                    ckbGPU_Frequency.IsChecked = (str[2] == "1");
                    ckbGPU_Usage.IsChecked = (str[3] == "1");
                    ckbFanSpeed_Pump.IsChecked = (str[4] == "1");
                    ckbFanSpeed_Radiator.IsChecked = (str[5] == "1");
                    ckbFanSpeed_WaterBlock.IsChecked = (str[6] == "1");
                    ckbFanSpeed_GISmart.IsChecked = (str[7] == "1");
                    ckbMore_LiquidTemperature.IsChecked = (str[8] == "1");
                    ckbMore_FPS.IsChecked = (str[9] == "1");
                    ckbPSU_PSUTemperature.IsChecked = (str[10] == "1");
                    ckbPSU_PSUOutputWattage.IsChecked = (str[11] == "1");
                    ckbPSU_PSUEffeciency.IsChecked = (str[12] == "1");
                    ckbCPU_Usage.IsChecked = (str[13] == "1");
                    ckbGPU_Temperature.IsChecked = (str[14] == "1");
                }
                catch { }
            }
            // Called even when no list was stored, once every box has its final checked state from
            // the block above.
            CheckHMlist();
            //HWdesign
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWDesignIndex");
            // Each block from here follows one pattern: read one registry value, skip it when null
            // or empty, and parse it separately into the Current and Temp fields. No range check
            // is made, so a stored index of 9 or a colour of 300 is kept as is.
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWDesignIndex = Convert.ToInt32(tmpStr);
                    TempHWDesignIndex = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFontType");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWFontType = Convert.ToInt32(tmpStr);
                    TempHWFontType = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFrameColorR");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    // A colour channel stored as 300 stays 300 here. It only becomes 44 (300 -
                    // 256) when it is later cast to byte for a brush.
                    CurrentHWFrameColorR = Convert.ToInt32(tmpStr);
                    TempHWFrameColorR = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFrameColorG");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWFrameColorG = Convert.ToInt32(tmpStr);
                    TempHWFrameColorG = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFrameColorB");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWFrameColorB = Convert.ToInt32(tmpStr);
                    TempHWFrameColorB = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFontColorR");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWFontColorR = Convert.ToInt32(tmpStr);
                    TempHWFontColorR = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFontColorG");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWFontColorG = Convert.ToInt32(tmpStr);
                    TempHWFontColorG = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentHWFontColorB");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentHWFontColorB = Convert.ToInt32(tmpStr);
                    TempHWFontColorB = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            //GifImage
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentGifIndex");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    // CurrentGifIndex is a position in the image galleries built below, not a file
                    // name, so it is checked against the gallery size only when the page is
                    // restored.
                    CurrentGifIndex = Convert.ToInt32(tmpStr);
                    TempGifIndex = Convert.ToInt32(tmpStr);
                }
                catch { }
            }

            //Banner
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerIndex");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerIndex = Convert.ToInt32(tmpStr);
                    TempBannerIndex = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Banner Text");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // The banner text is used as stored, without parsing. The counter shows its length
                // against 61; for example, a 12-character text shows "12 / 61". tbxBannerTypeHere
                // is hidden. A missing or empty text leaves the box, counter and hint as built in
                // XAML.
                tbxBannerText.Text = tmpStr;
                tbkBannerCount.Text = tbxBannerText.Text.Length + " / 61";
                tbxBannerTypeHere.Visibility = Visibility.Hidden;
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontSizeIndex");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    // The size index and the size itself are separate registry values, so a stored
                    // index of 2 with a stored size of 23 is loaded exactly as given.
                    CurrentBannerFontSizeIndex = Convert.ToInt32(tmpStr);
                    TempBannerFontSizeIndex = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontSize");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerFontSize = Convert.ToInt32(tmpStr);
                    TempBannerFontSize = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontType");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerFontType = Convert.ToInt32(tmpStr);
                    TempBannerFontType = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontLines");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    // A stored 0 here selects the multi-line style for the lines button and
                    // vertical scrolling in the preview loop below. Any other value scrolls
                    // horizontally.
                    CurrentBannerFontLines = Convert.ToInt32(tmpStr);
                    TempBannerFontLines = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontSpeed");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerFontSpeed = Convert.ToInt32(tmpStr);
                    TempBannerFontSpeed = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontColorR");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerFontColorR = Convert.ToInt32(tmpStr);
                    TempBannerFontColorR = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontColorG");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerFontColorG = Convert.ToInt32(tmpStr);
                    TempBannerFontColorG = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontColorB");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentBannerFontColorB = Convert.ToInt32(tmpStr);
                    TempBannerFontColorB = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            //Clock
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "ClockType");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                try
                {
                    CurrentClockType = Convert.ToInt32(tmpStr);
                    TempClockType = Convert.ToInt32(tmpStr);
                }
                catch { }
            }
            //Weather
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "WeatherSwitch");
            // Unlike the other values, this one is tested for null only. An empty text counts as
            // stored and sets both the checkbox and bUpdateWeather to false. Only a null result
            // leaves the XAML state of ckbWeather and the current value of bUpdateWeather.
            if (tmpStr != null)
            {
                ckbWeather.IsChecked = (tmpStr == "True");
                bUpdateWeather = (tmpStr == "True");
            }
            else
            {
                tmpStr = "";
            }
            // Both weather labels are cleared first, so a missing value shows an empty label
            // rather than the XAML text.
            LCD_Weather_Location.Text = "";
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Location");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                LCD_Weather_Location.Text = tmpStr;
            }
            LCD_Weather_LastUpdateTime.Text = "";
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "LastUpdateTime");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                LCD_Weather_LastUpdateTime.Text = tmpStr;
            }
            //CheckInternetTask
            Task.Factory.StartNew(() =>
            {
                // Background loop with no exit condition, running for the life of the process.
                // While bUpdateWeather is true, it polls every 100 ms until the stored Location
                // differs from an empty string. It then posts a UI update and waits 3 * 3600 =
                // 10800 ms before checking again. With the flag false, it waits 3000 ms.
                int uvInterval = 100;
                while (true)
                {
                    if (bUpdateWeather)
                    {
                        uvInterval = 100;

                        // The registry is read on the worker thread, then Location and
                        // LastUpdateTime are read again inside the dispatched action. The labels
                        // therefore show whatever is stored when the action runs on the UI thread.
                        if (CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Location") != "")
                        {
                            // BeginInvoke queues the action and returns at once. Controls and the
                            // storyboard may only be touched on the dispatcher thread, so every
                            // change to them from this loop goes through here.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                LCD_Weather_Location.Text = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "Location");
                                LCD_Weather_LastUpdateTime.Text = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "LastUpdateTime");
                                // The loading canvas is hidden, the main UI is asked to drop its
                                // mask, and the spinner is stopped. These steps run again on each
                                // later positive check while a location stays stored.
                                Canvas_Loading.Visibility = Visibility.Hidden;
                                //隱藏遮罩
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                story.Stop();
                            }));
                            // After a location is found, the next check comes 10800 ms later,
                            // compared with 100 ms while still waiting for one.
                            uvInterval = 3 * 3600;
                        }
                    }
                    else
                    {
                        // When weather updates are off, the loop only wakes every 3000 ms to see
                        // whether bUpdateWeather has been turned on.
                        uvInterval = 3000;
                    }

                    Thread.Sleep(uvInterval);
                }
            });
            //GifImg List
            WrapPanelImgV.Children.Clear();
            // Each gallery starts with seven fixed entries at indices 0 to 6. Slot 0 is built with
            // the first flag true and no format or path. Slots 1 to 6 are built-ins whose formats
            // depend on DataCenter.bDseries: GIF and PNG when it is set, GIF, MP4 and BMP
            // otherwise. User files are appended after them, so the first user file gets index 7.
            if (DataCenter.bDseries)
            {
                UserControl_ImageVideoV uc_imgv_V = new UserControl_ImageVideoV(0, "Image", true, true, "", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(1, "Image", false, true, "GIF", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(2, "Image", false, true, "GIF", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(3, "Image", false, true, "GIF", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(4, "Image", false, true, "GIF", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(5, "Image", false, true, "PNG", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(6, "Image", false, true, "PNG", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);
            }
            else
            {
                // In this branch, slots 3 and 4 are labelled MP4 and slots 5 and 6 BMP. The slot
                // numbers match the other branch, so a stored index of 1 to 6 always means a
                // built-in.
                UserControl_ImageVideoV uc_imgv_V = new UserControl_ImageVideoV(0, "Image", true, true, "", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(1, "Image", false, true, "GIF", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(2, "Image", false, true, "GIF", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(3, "Image", false, true, "MP4", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(4, "Image", false, true, "MP4", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(5, "Image", false, true, "BMP", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);

                uc_imgv_V = new UserControl_ImageVideoV(6, "Image", false, true, "BMP", "");
                WrapPanelImgV.Children.Add(uc_imgv_V);
            }

            // Lists only the top level of the ImageV folder, in the order the file system returns.
            // Each file's index is the current child count, so entries get consecutive indices 7,
            // 8, 9 and so on. A stored CurrentGifIndex refers to this position, so adding or
            // removing files changes which entry a stored index selects.
            string[] files = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageV\");
            for (int i = 0; i < files.Length; i++)
            {
                // A file whose entry throws during construction is skipped by the empty catch. The
                // next file then takes the index it would have had, because indices come from
                // Children.Count.
                try
                {
                    UserControl_ImageVideoV uc_imgv_V;
                    // Extension matching ignores case: ".GIF" and ".gif" both give GIF, ".mp4"
                    // gives MP4, and every other extension, including ".png", ".jpg" or none, is
                    // labelled BMP.
                    switch (Path.GetExtension(files[i]).ToLowerInvariant())
                    {
                        case ".gif":
                            uc_imgv_V = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", files[i]);
                            break;
                        case ".mp4":
                            uc_imgv_V = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "MP4", files[i]);
                            break;
                        default:
                            uc_imgv_V = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", files[i]);
                            break;
                    }
                    WrapPanelImgV.Children.Add(uc_imgv_V);
                }
                catch { }
            }

            // The horizontal gallery repeats the vertical build with UserControl_ImageVideoH and
            // the ImageH folder. Both lists get the same seven fixed entries, so a built-in index
            // means the same slot in either list, while user files may differ.
            WrapPanelImgH.Children.Clear();
            if (DataCenter.bDseries)
            {
                UserControl_ImageVideoH uc_imgh_H = new UserControl_ImageVideoH(0, "Image", true, true, "", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(1, "Image", false, true, "GIF", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(2, "Image", false, true, "GIF", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(3, "Image", false, true, "GIF", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(4, "Image", false, true, "GIF", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(5, "Image", false, true, "PNG", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(6, "Image", false, true, "PNG", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);
            }
            else
            {
                UserControl_ImageVideoH uc_imgh_H = new UserControl_ImageVideoH(0, "Image", true, true, "", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(1, "Image", false, true, "GIF", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(2, "Image", false, true, "GIF", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(3, "Image", false, true, "MP4", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(4, "Image", false, true, "MP4", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(5, "Image", false, true, "BMP", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);

                uc_imgh_H = new UserControl_ImageVideoH(6, "Image", false, true, "BMP", "");
                WrapPanelImgH.Children.Add(uc_imgh_H);
            }

            // Same file scan as for ImageV, with the same extension rules and consecutive indices
            // starting at 7.
            string[] filesH = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageH\");
            for (int i = 0; i < filesH.Length; i++)
            {
                try
                {
                    UserControl_ImageVideoH uc_imgv_H;
                    switch (Path.GetExtension(filesH[i]).ToLowerInvariant())
                    {
                        case ".gif":
                            uc_imgv_H = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", filesH[i]);
                            break;
                        case ".mp4":
                            uc_imgv_H = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "MP4", filesH[i]);
                            break;
                        default:
                            uc_imgv_H = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", filesH[i]);
                            break;
                    }
                    WrapPanelImgH.Children.Add(uc_imgv_H);
                }
                catch { }
            }
            //New
            Popup_Menu_ImageAdd.gridImageAdd.Visibility = Visibility.Visible;
            // Same popup pattern as the hardware monitor menu: full 2800 by 1535 grid, hidden
            // until needed.
            Popup_Menu_ImageAdd.grid_main.Width = 2800;
            Popup_Menu_ImageAdd.grid_main.Height = 1535;
            Popup_Menu_ImageAdd.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_ImageAdd);
            //Banner List
            WrapPanelBannerV.Children.Clear();
            // Banner galleries use the same seven-slot layout but their own built-in formats: GIF
            // and PNG when bDseries is set, BMP and GIF otherwise. Slots 1 to 5 get a left margin
            // of 38, and slots 0 and 6 get none, matching the Count % 6 rule used for user files
            // below.
            if (DataCenter.bDseries)
            {
                UserControl_ImageVideoV uc_banv_V = new UserControl_ImageVideoV(0, "Banner", true, true, "", "");
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(1, "Banner", false, true, "GIF", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(2, "Banner", false, true, "GIF", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(3, "Banner", false, true, "PNG", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(4, "Banner", false, true, "PNG", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(5, "Banner", false, true, "GIF", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(6, "Banner", false, true, "GIF", "");
                WrapPanelBannerV.Children.Add(uc_banv_V);
            }
            else
            {
                UserControl_ImageVideoV uc_banv_V = new UserControl_ImageVideoV(0, "Banner", true, true, "", "");
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(1, "Banner", false, true, "BMP", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(2, "Banner", false, true, "BMP", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(3, "Banner", false, true, "BMP", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(4, "Banner", false, true, "GIF", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(5, "Banner", false, true, "GIF", "");
                uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                WrapPanelBannerV.Children.Add(uc_banv_V);

                uc_banv_V = new UserControl_ImageVideoV(6, "Banner", false, true, "GIF", "");
                WrapPanelBannerV.Children.Add(uc_banv_V);
            }

            // Reuses the files array for the BannerV folder. Only ".gif" is labelled GIF here;
            // every other extension, MP4 included, is labelled BMP.
            files = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerV\");
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    UserControl_ImageVideoV uc_banv_V;
                    if (Path.GetExtension(files[i]).ToLowerInvariant() == ".gif")
                    {
                        uc_banv_V = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", files[i]);
                    }
                    else
                    {
                        uc_banv_V = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", files[i]);
                    }
                    // Every entry whose index is not a multiple of six gets the 38 left margin.
                    // The first user file at index 7 gets it (7 % 6 = 1), and the one at index 12
                    // does not (12 % 6 = 0).
                    if ((WrapPanelBannerV.Children.Count % 6) != 0)
                    {
                        uc_banv_V.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                    }
                    WrapPanelBannerV.Children.Add(uc_banv_V);
                }
                catch { }
            }

            // Horizontal banner gallery, built by the same rules as the vertical one but with a
            // left margin of 15 instead of 38.
            WrapPanelBannerH.Children.Clear();
            if (DataCenter.bDseries)
            {
                UserControl_ImageVideoH uc_banh_H = new UserControl_ImageVideoH(0, "Banner", true, true, "", "");
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(1, "Banner", false, true, "GIF", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(2, "Banner", false, true, "GIF", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(3, "Banner", false, true, "PNG", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(4, "Banner", false, true, "PNG", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(5, "Banner", false, true, "GIF", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(6, "Banner", false, true, "GIF", "");
                WrapPanelBannerH.Children.Add(uc_banh_H);
            }
            else
            {
                UserControl_ImageVideoH uc_banh_H = new UserControl_ImageVideoH(0, "Banner", true, true, "", "");
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(1, "Banner", false, true, "BMP", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(2, "Banner", false, true, "BMP", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(3, "Banner", false, true, "BMP", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(4, "Banner", false, true, "GIF", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(5, "Banner", false, true, "GIF", "");
                uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                WrapPanelBannerH.Children.Add(uc_banh_H);

                uc_banh_H = new UserControl_ImageVideoH(6, "Banner", false, true, "GIF", "");
                WrapPanelBannerH.Children.Add(uc_banh_H);
            }

            string[] filesBanH = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerH\");
            for (int i = 0; i < filesBanH .Length; i++)
            {
                try
                {
                    UserControl_ImageVideoH uc_banh_H;
                    if (Path.GetExtension(filesBanH[i]).ToLowerInvariant() == ".gif")
                    {
                        uc_banh_H = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", filesBanH[i]);
                    }
                    else
                    {
                        uc_banh_H = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", filesBanH[i]);
                    }
                    // Same multiple-of-six rule as the vertical banner list: index 13 gets the 15
                    // margin, and index 18 does not.
                    if ((WrapPanelBannerH.Children.Count % 6) != 0)
                    {
                        uc_banh_H.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                    }
                    WrapPanelBannerH.Children.Add(uc_banh_H);
                }
                catch { }
            }
            //BannerTextInfo
            Popup_Menu_BannerTextInfo.gridBannerTextInfo.Visibility = Visibility.Visible;
            // Unlike the other popups, this one is placed by right and top alignment with a margin
            // of (0, 835, 242, 0), and its grid_main size is left unchanged.
            Popup_Menu_BannerTextInfo.HorizontalAlignment = HorizontalAlignment.Right;
            Popup_Menu_BannerTextInfo.VerticalAlignment = VerticalAlignment.Top;
            Popup_Menu_BannerTextInfo.Margin = new Thickness(0, 835, 242, 0);
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_BannerTextInfo);
            //BannerTextType
            Popup_Menu_BannerTextType.gridBannerTextType.Visibility = Visibility.Visible;
            // The type, colour, lines and speed popups all follow the full-size hidden pattern and
            // are added to CanvasMain in this order.
            Popup_Menu_BannerTextType.grid_main.Width = 2800;
            Popup_Menu_BannerTextType.grid_main.Height = 1535;
            Popup_Menu_BannerTextType.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_BannerTextType);
            //BannerTextColor
            Popup_Menu_BannerTextColor.gridBannerTextColor.Visibility = Visibility.Visible;
            Popup_Menu_BannerTextColor.grid_main.Width = 2800;
            Popup_Menu_BannerTextColor.grid_main.Height = 1535;
            Popup_Menu_BannerTextColor.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_BannerTextColor);
            // Colour channels are cast from int to byte with no range check. In the default
            // unchecked context, a stored 300 becomes 44 and -1 becomes 255.
            LCD_Banner_rect_Color.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentBannerFontColorR, (byte)CurrentBannerFontColorG, (byte)CurrentBannerFontColorB));
            //BannerTextLines
            Popup_Menu_BannerTextLines.gridBannerTextLines.Visibility = Visibility.Visible;
            Popup_Menu_BannerTextLines.grid_main.Width = 2800;
            Popup_Menu_BannerTextLines.grid_main.Height = 1535;
            Popup_Menu_BannerTextLines.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_BannerTextLines);
            if(CurrentBannerFontLines == 0)
            {
                // TryFindResource returns null when the key is missing, and the as-cast keeps null
                // rather than throwing, so a missing style clears the button's style.
                LCD_Banner_tb_Lines.Style = TryFindResource("Style_Button_MultiLine") as Style;
            }
            //BannerTextSpeed
            Popup_Menu_BannerTextSpeed.gridBannerTextSpeed.Visibility = Visibility.Visible;
            Popup_Menu_BannerTextSpeed.grid_main.Width = 2800;
            Popup_Menu_BannerTextSpeed.grid_main.Height = 1535;
            Popup_Menu_BannerTextSpeed.Visibility = Visibility.Hidden;
            CanvasMain.Children.Add(Popup_Menu_BannerTextSpeed);
            // Called only after every banner font value has been read from the registry above.
            BannerTextChangeFontFamily();
            Task.Factory.StartNew(new Action(() =>
            {
                // Start offsets equal the preview box sizes set in the direction switch below: the
                // vertical box is 184 wide by 222 tall, the horizontal box 218 wide by 152 tall.
                // These locals are captured by the dispatched actions, which move them by 5 per
                // tick on the UI thread.
                double textVposY = 222;
                double textHposY = 152;
                double textVposX = 184;
                double textHposX = 218;
                // Loop with no exit, ticking every 50 ms. When CurrentBannerFontLines is 0, the
                // text moves up; otherwise it moves left. While bRunTextPreview is false, the
                // offsets are reset to their start values on the worker thread, so the next run
                // begins from the start again.
                while (true)
                {
                    if (CurrentBannerFontLines == 0)
                    {
                        if (bRunTextPreview)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                LCD_BannerTextpreviewV.Margin = new Thickness(0, textVposY, 0, 0);
                                LCD_BannerTextpreviewH.Margin = new Thickness(0, textHposY, 0, 0);
                                textVposY = textVposY - 5;
                                textHposY = textHposY - 5;
                                // Once the text has moved past its own height, it restarts at the
                                // start offset. For a vertical preview 100 high, 222 - 5k < -100
                                // first holds at k = 65, so one pass takes 65 ticks, about 3.25 s
                                // at 50 ms each.
                                if (textVposY < -LCD_BannerTextpreviewV.Height) { textVposY = 222; }
                                if (textHposY < -LCD_BannerTextpreviewH.Height) { textHposY = 152; }
                            }));
                        }
                        else
                        {
                            textVposY = 222;
                            textHposY = 152;
                        }
                    }
                    else
                    {
                        if (bRunTextPreview)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {   
                                // Horizontal mode moves the left margin instead. The wrap test
                                // compares against Width and restarts at 184 or 218.
                                LCD_BannerTextpreviewV.Margin = new Thickness(textVposX, 0, 0, 0);
                                LCD_BannerTextpreviewH.Margin = new Thickness(textHposX, 0, 0, 0);
                                textVposX = textVposX - 5;
                                textHposX = textHposX - 5;
                                if (textVposX < -LCD_BannerTextpreviewV.Width) { textVposX = 184; }
                                if (textHposX < -LCD_BannerTextpreviewH.Width) { textHposX = 218; }
                            }));
                        }
                        else
                        {
                            textVposX = 184;
                            textHposX = 218;
                        }
                    }                 
                    // The loop queues up to 20 position updates per second with BeginInvoke. It
                    // does not wait for them, so a busy UI thread applies them late rather than
                    // slowing the loop.
                    Thread.Sleep(50);
                }
            }));
            //Clock
            if (CurrentClockType > -1)
            {
                // Only types 1 to 5 have a case. The V and H radio buttons are set together, so
                // both orientations show the same choice.
                switch (CurrentClockType)
                {
                    case 1:
                        rdbDefaultClockV1.IsChecked = true;
                        rdbDefaultClockH1.IsChecked = true;
                        break;
                    case 2:
                        rdbDefaultClockV2.IsChecked = true;
                        rdbDefaultClockH2.IsChecked = true;
                        break;
                    case 3:
                        rdbDefaultClockV3.IsChecked = true;
                        rdbDefaultClockH3.IsChecked = true;
                        break;
                    case 4:
                        rdbDefaultClockV4.IsChecked = true;
                        rdbDefaultClockH4.IsChecked = true;
                        break;
                    case 5:
                        rdbDefaultClockV5.IsChecked = true;
                        rdbDefaultClockH5.IsChecked = true;
                        break;
                }
            }
            //Direction to show preview and controller UI
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                // Directions 1 and 3 produce the same settings: H grids, preview and GIF canvas
                // shown, V ones hidden, and banner text boxes 218 by 152 at x = 2280. The banner
                // text preview canvas copies the preview's margin so the scrolling text sits over
                // it.
                case 1: //Horizontal ↑
                    gridHardwareMonitorH.Visibility = Visibility.Visible;
                    gridGifImgH.Visibility = Visibility.Visible;
                    gridBannerH.Visibility = Visibility.Visible;
                    gridClockH.Visibility = Visibility.Visible;
                    gridHardwareMonitorV.Visibility = Visibility.Hidden;
                    gridGifImgV.Visibility = Visibility.Hidden;
                    gridBannerV.Visibility = Visibility.Hidden;
                    gridClockV.Visibility = Visibility.Hidden;
                    LCD_previewV.Visibility = Visibility.Hidden;
                    LCD_previewH.Visibility = Visibility.Visible;
                    Canvas_CGIFParseV.Visibility = Visibility.Hidden;
                    Canvas_CGIFParseH.Visibility = Visibility.Visible;
                    tbxBannerText.Width = 218;
                    tbxBannerText2.Width = 218;
                    tbxBannerText.Margin = new Thickness(2280, 865, 0, 0);
                    tbxBannerText_Copy.Width = 218;
                    tbxBannerText_Copy.Height = 152;
                    tbxBannerText_Copy.Margin = new Thickness(2280, 865, 0, 0);
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                    break;
                case 3: //Horizontal ↓
                    gridHardwareMonitorH.Visibility = Visibility.Visible;
                    gridGifImgH.Visibility = Visibility.Visible;
                    gridBannerH.Visibility = Visibility.Visible;
                    gridClockH.Visibility = Visibility.Visible;
                    gridHardwareMonitorV.Visibility = Visibility.Hidden;
                    gridGifImgV.Visibility = Visibility.Hidden;
                    gridBannerV.Visibility = Visibility.Hidden;
                    gridClockV.Visibility = Visibility.Hidden;
                    LCD_previewV.Visibility = Visibility.Hidden;
                    LCD_previewH.Visibility = Visibility.Visible;
                    Canvas_CGIFParseV.Visibility = Visibility.Hidden;
                    Canvas_CGIFParseH.Visibility = Visibility.Visible;
                    tbxBannerText.Width = 218;
                    tbxBannerText2.Width = 218;
                    tbxBannerText.Margin = new Thickness(2280, 865, 0, 0);
                    tbxBannerText_Copy.Width = 218;
                    tbxBannerText_Copy.Height = 152;
                    tbxBannerText_Copy.Margin = new Thickness(2280, 865, 0, 0);
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                    break;
                // Any other direction, including a missing or unparsed one, uses the vertical
                // layout, with boxes 184 by 222 at x = 2300.
                default:
                    gridHardwareMonitorV.Visibility = Visibility.Visible;
                    gridGifImgV.Visibility = Visibility.Visible;
                    gridBannerV.Visibility = Visibility.Visible;
                    gridClockV.Visibility = Visibility.Visible;
                    gridHardwareMonitorH.Visibility = Visibility.Hidden;
                    gridGifImgH.Visibility = Visibility.Hidden;
                    gridBannerH.Visibility = Visibility.Hidden;
                    gridClockH.Visibility = Visibility.Hidden;
                    LCD_previewV.Visibility = Visibility.Visible;
                    LCD_previewH.Visibility = Visibility.Hidden;
                    Canvas_CGIFParseV.Visibility = Visibility.Visible;
                    Canvas_CGIFParseH.Visibility = Visibility.Hidden;
                    tbxBannerText.Width = 184;
                    tbxBannerText2.Width = 184;
                    tbxBannerText.Margin = new Thickness(2300, 865, 0, 0);
                    tbxBannerText_Copy.Width = 184;
                    tbxBannerText_Copy.Height = 222;
                    tbxBannerText_Copy.Margin = new Thickness(2300, 865, 0, 0);
                    canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                    break;
            }
            //Current Page Selection
            CurrentLCDPage = LCDPage.HW_Monitor;
            tmpStr = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentLCDPage");
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // Any exception during page restore, such as a failed cast of a gallery entry, is
                // swallowed and leaves the page partly restored. The constructor then carries on
                // with the spinner setup.
                try
                {
                    switch (tmpStr)
                    {
                        case "GifImg":
                            rdbGifImage.IsChecked = true;
                            CurrentLCDPage = LCDPage.GifImg;
                            gridHardwareMonitor.Visibility = Visibility.Hidden;
                            gridGifImg.Visibility = Visibility.Visible;
                            gridBanner.Visibility = Visibility.Hidden;
                            gridClock.Visibility = Visibility.Hidden;
                            gridWeather.Visibility = Visibility.Hidden;
                            // Both previews are cleared before the page chooses what to show, so
                            // no earlier image stays behind the restored one.
                            LCD_previewV.Source = null;
                            LCD_previewH.Source = null;
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1: //Horizontal ↑                        
                                case 3: //Horizontal ↓
                                    // Valid indices run from 1 to Children.Count - 1. Indices 1 to
                                    // 6 are built-ins and use ShowDefaultImage; 7 and up are files
                                    // and pass the entry's own format and path. With 9 entries, a
                                    // stored 9 fails the test because 9 is not below 9, so the
                                    // index is reset to 1.
                                    if ((CurrentGifIndex > 0) && (CurrentGifIndex < WrapPanelImgH.Children.Count))
                                    {
                                        switch (CurrentGifIndex)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 5:
                                            case 6:
                                                ShowDefaultImage();
                                                break;
                                            default:
                                                ShowUserImage("H", CurrentGifIndex, ((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).FilePath);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // After either branch, the chosen entry's rdbFrame is set
                                        // false and then true. Assigning a RadioButton the value
                                        // it already holds raises no Checked event, so the toggle
                                        // raises one even when the entry was already checked.
                                        CurrentGifIndex = 1;
                                        ShowDefaultImage();
                                    }
                                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                                    break;
                                default:
                                    // Vertical directions use the V gallery and pass "V" to
                                    // ShowUserImage. The same stored index can name a different
                                    // file here, because the V and H folders are listed
                                    // separately.
                                    if ((CurrentGifIndex > 0) && (CurrentGifIndex < WrapPanelImgV.Children.Count))
                                    {
                                        switch (CurrentGifIndex)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 5:
                                            case 6:
                                                ShowDefaultImage();
                                                break;
                                            default:
                                                ShowUserImage("V", CurrentGifIndex, ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).FilePath);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        CurrentGifIndex = 1;
                                        ShowDefaultImage();
                                    }
                                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Banner":
                            rdbBanner.IsChecked = true;
                            CurrentLCDPage = LCDPage.Banner;
                            gridHardwareMonitor.Visibility = Visibility.Hidden;
                            gridGifImg.Visibility = Visibility.Hidden;
                            gridBanner.Visibility = Visibility.Visible;
                            gridClock.Visibility = Visibility.Hidden;
                            gridWeather.Visibility = Visibility.Hidden;
                            LCD_previewV.Source = null;
                            LCD_previewH.Source = null;
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1: //Horizontal ↑                        
                                case 3: //Horizontal ↓
                                    // Banner restore uses the same bounds test, the split between
                                    // built-ins 1 to 6 and user files, and the reset to 1 as the
                                    // image page, with ShowDefaultBanner and ShowUserBanner.
                                    if ((CurrentBannerIndex > 0) && (CurrentBannerIndex < WrapPanelBannerH.Children.Count))
                                    {
                                        switch (CurrentBannerIndex)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 5:
                                            case 6:
                                                ShowDefaultBanner();
                                                break;
                                            default:
                                                ShowUserBanner("H", CurrentBannerIndex, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex]).FileFormat, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex]).FilePath);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        CurrentBannerIndex = 1;
                                        ShowDefaultBanner();
                                    }
                                    ((UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex]).rdbFrame.IsChecked = false;
                                    ((UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex]).rdbFrame.IsChecked = true;
                                    break;
                                default:
                                    if ((CurrentBannerIndex > 0) && (CurrentBannerIndex < WrapPanelBannerV.Children.Count))
                                    {
                                        switch (CurrentBannerIndex)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 5:
                                            case 6:
                                                ShowDefaultBanner();
                                                break;
                                            default:
                                                ShowUserBanner("V", CurrentBannerIndex, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex]).FileFormat, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex]).FilePath);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        CurrentBannerIndex = 1;
                                        ShowDefaultBanner();
                                    }
                                    ((UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex]).rdbFrame.IsChecked = false;
                                    ((UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex]).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Clock":
                            rdbClock.IsChecked = true;
                            CurrentLCDPage = LCDPage.Clock;
                            gridHardwareMonitor.Visibility = Visibility.Hidden;
                            gridGifImg.Visibility = Visibility.Hidden;
                            gridBanner.Visibility = Visibility.Hidden;
                            gridClock.Visibility = Visibility.Visible;
                            gridWeather.Visibility = Visibility.Hidden;
                            LCD_previewV.Source = null;
                            LCD_previewH.Source = null;
                            // Clock restore sets both radio buttons and copies the matching
                            // default clock images into both previews. A type outside 1 to 5
                            // leaves the previews empty after the clear above.
                            if (CurrentClockType > -1)
                            {
                                switch (CurrentClockType)
                                {                         
                                    case 1:
                                        rdbDefaultClockV1.IsChecked = true;
                                        LCD_previewV.Source = DefaultClockV1.Source;
                                        rdbDefaultClockH1.IsChecked = true;
                                        LCD_previewH.Source = DefaultClockH1.Source;
                                        break;
                                    case 2:
                                        rdbDefaultClockV2.IsChecked = true;
                                        LCD_previewV.Source = DefaultClockV2.Source;
                                        rdbDefaultClockH2.IsChecked = true;
                                        LCD_previewH.Source = DefaultClockH2.Source;
                                        break;
                                    case 3:
                                        rdbDefaultClockV3.IsChecked = true;
                                        LCD_previewV.Source = DefaultClockV3.Source;
                                        rdbDefaultClockH3.IsChecked = true;
                                        LCD_previewH.Source = DefaultClockH3.Source;
                                        break;
                                    case 4:
                                        rdbDefaultClockV4.IsChecked = true;
                                        LCD_previewV.Source = DefaultClockV4.Source;
                                        rdbDefaultClockH4.IsChecked = true;
                                        LCD_previewH.Source = DefaultClockH4.Source;
                                        break;
                                    case 5:
                                        rdbDefaultClockV5.IsChecked = true;
                                        LCD_previewV.Source = DefaultClockV5.Source;
                                        rdbDefaultClockH5.IsChecked = true;
                                        LCD_previewH.Source = DefaultClockH5.Source;
                                        break;
                                }
                            }
                            break;
                        case "Weather":
                            rdbWeather.IsChecked = true;
                            CurrentLCDPage = LCDPage.Weather;
                            gridHardwareMonitor.Visibility = Visibility.Hidden;
                            gridGifImg.Visibility = Visibility.Hidden;
                            gridBanner.Visibility = Visibility.Hidden;
                            gridClock.Visibility = Visibility.Hidden;
                            gridWeather.Visibility = Visibility.Visible;
                            LCD_previewV.Source = null;
                            LCD_previewH.Source = null;
                            // With weather on, bUpdateWeather is set, so the background loop polls
                            // at 100 ms again. The location label is cleared until that loop
                            // refills it from the registry.
                            if (ckbWeather.IsChecked == true)
                            {
                                LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                                LCD_Weather_Location.Visibility = Visibility.Visible;
                                gridWeatherOn.Visibility = Visibility.Visible;
                                gridWeatherOff.Visibility = Visibility.Hidden;
                                LCD_Weather_Location.Text = "";
                                bUpdateWeather = true;
                                // Both players are stopped and their canvases emptied and made
                                // transparent before one is recreated, so an animation left on the
                                // other orientation's canvas does not keep running.
                                _CGIFParseV.Stop();
                                Canvas_CGIFParseV.Children.Clear();
                                Canvas_CGIFParseV.Background = Brushes.Transparent;
                                _CGIFParseH.Stop();
                                Canvas_CGIFParseH.Children.Clear();
                                Canvas_CGIFParseH.Background = Brushes.Transparent;
                                // Canvas sizes swap between orientations: 186 by 248 for vertical
                                // and 248 by 186 for horizontal.
                                Canvas_CGIFParseV.Width = 186;
                                Canvas_CGIFParseV.Height = 248;
                                Canvas_CGIFParseH.Width = 248;
                                Canvas_CGIFParseH.Height = 186;
                                switch (Panel_DirectionSetting.CurrentDirection)
                                {
                                    case 1: //Horizontal ↑                        
                                    case 3: //Horizontal ↓
                                        _CGIFParseH = new CGIFParse();
                                        // The "_F" animation is chosen only when MainData's
                                        // temperature unit value equals 1 and the FWVer test
                                        // passes. Every other case loads the plain animation for
                                        // the same orientation.
                                        if (MainData.PELRAVELTempUnit == 1)
                                        {
                                            if (MainData.FWVer > 10 || MainData.FWVer > 0)
                                            {
                                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01_F.gif", Canvas_CGIFParseH, false, true, 10);
                                            }
                                            else
                                            {
                                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                                            }
                                        }
                                        else
                                        {
                                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                                        }
                                        // The horizontal branch blocks the constructing thread for
                                        // 500 ms between SetGIFAnimation and Start; the vertical
                                        // branch starts at once.
                                        Thread.Sleep(500);
                                        _CGIFParseH.Start();
                                        break;
                                    default:
                                        _CGIFParseV = new CGIFParse();
                                        if (MainData.PELRAVELTempUnit == 1)
                                        {
                                            if (MainData.FWVer > 10 || MainData.FWVer > 0)
                                            {
                                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01_F.gif", Canvas_CGIFParseV, false, true, 10);
                                            }
                                            else
                                            {
                                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                                            }
                                        }
                                        else
                                        {
                                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                                        }
                                        _CGIFParseV.Start();
                                        break;
                                } 
                            }
                            else
                            {
                                // With weather off, polling is disabled, both players are stopped
                                // and cleared, and a disabled-weather picture is shown in the
                                // preview for the active orientation.
                                bUpdateWeather = false;
                                LCD_Weather_imgLocation.Visibility = Visibility.Hidden;
                                LCD_Weather_Location.Visibility = Visibility.Hidden;
                                gridWeatherOn.Visibility = Visibility.Hidden;
                                gridWeatherOff.Visibility = Visibility.Visible;
                                _CGIFParseV.Stop();
                                Canvas_CGIFParseV.Children.Clear();
                                Canvas_CGIFParseV.Background = Brushes.Transparent;
                                _CGIFParseH.Stop();
                                Canvas_CGIFParseH.Children.Clear();
                                Canvas_CGIFParseH.Background = Brushes.Transparent;
                                switch (Panel_DirectionSetting.CurrentDirection)
                                {
                                    case 1: //Horizontal ↑                        
                                    case 3: //Horizontal ↓
                                        LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_h.png")); 
                                        break;
                                    default:
                                        LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_v.png"));
                                        break;
                                }
                                LCD_Weather_Location.Text = "";
                            }
                            break;
                        default:
                            // Designs 1 to 4 toggle their V and H radio buttons false then true,
                            // so a Checked event is raised even if XAML already had them checked.
                            // Any other design index leaves all of these buttons as built.
                            switch (CurrentHWDesignIndex)
                            {
                                case 1:
                                    rdbDefaultHardwareMonitorV1.IsChecked = false;
                                    rdbDefaultHardwareMonitorV1.IsChecked = true;
                                    rdbDefaultHardwareMonitorH1.IsChecked = false;
                                    rdbDefaultHardwareMonitorH1.IsChecked = true;
                                    break;
                                case 2:
                                    rdbDefaultHardwareMonitorV2.IsChecked = false;
                                    rdbDefaultHardwareMonitorV2.IsChecked = true;
                                    rdbDefaultHardwareMonitorH2.IsChecked = false;
                                    rdbDefaultHardwareMonitorH2.IsChecked = true;
                                    break;
                                case 3:
                                    rdbDefaultHardwareMonitorV3.IsChecked = false;
                                    rdbDefaultHardwareMonitorV3.IsChecked = true;
                                    rdbDefaultHardwareMonitorH3.IsChecked = false;
                                    rdbDefaultHardwareMonitorH3.IsChecked = true;
                                    break;
                                case 4:
                                    rdbDefaultHardwareMonitorV4.IsChecked = false;
                                    rdbDefaultHardwareMonitorV4.IsChecked = true;
                                    rdbDefaultHardwareMonitorH4.IsChecked = false;
                                    rdbDefaultHardwareMonitorH4.IsChecked = true;
                                    // For design 4, the frame rectangles are filled with the
                                    // stored frame colour only when "M0-S0-V-R0.png" exists in the
                                    // HWMonitor background folder. Without that file, they keep
                                    // their current fill.
                                    if (System.IO.File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R0.png"))
                                    {
                                        HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                                        HardwareMonitor_RectH.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                                    }
                                    break;
                            }
                            break;
                    }
                }
                catch { }
            }
            //Loading
            DoubleAnimation da = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // The target path RenderTransform.Angle resolves only because this RotateTransform is
            // assigned to LCD_Loading before the storyboard runs.
            RotateTransform rt = new RotateTransform();
            LCD_Loading.RenderTransform = rt;

            Storyboard.SetTarget(da, LCD_Loading);
            Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle"));
            da.RepeatBehavior = RepeatBehavior.Forever;

            // The storyboard is only filled here, not started. The weather loop stops it once a
            // location has been stored.
            story.Children.Add(da);
            //Add Reg LCD_Switch if does not existed.
            if (string.IsNullOrEmpty(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "LCD_Switch")))
            {
                // ckbLCD defaults to on when the value is missing, so a first run writes "True".
                // An existing value is never rewritten here.
                if (ckbLCD.IsChecked == true)
                {
                    MainData.SetRegKey_LCD("LCD_Switch", "True");
                }
                else
                {
                    MainData.SetRegKey_LCD("LCD_Switch", "False");
                }
            }
            //Add Reg IsRunning if does not existed.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Coreliquid\LCD", "IsRunning") < 0)
            {
                // Any negative result from GetKeyIntValue is replaced by 0; a value of 0 or more
                // is left as it is.
                MainData.SetRegIntKey_LCD("IsRunning", 0);
            }
            try
            {
                // WMI RegistryValueChangeEvent queries watch the IsRunning and LCD_Switch values
                // under the LCD key in the 32-bit (WOW6432Node) view of HKEY_LOCAL_MACHINE. WQL
                // strings need each backslash doubled. EventArrived is raised on a WMI thread, not
                // the UI thread.
                WqlEventQuery eventQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Coreliquid\\LCD' AND ValueName='IsRunning'");
                CompanionWatcher = new ManagementEventWatcher(eventQuery);
                CompanionWatcher.EventArrived += new EventArrivedEventHandler(CompanionWatcher_EventArrived);
                // Start Watcher
                CompanionWatcher.Start();
                // The second watcher is created after the first has started. If creating it
                // throws, CompanionWatcher keeps running, LCDDisplayWatcher is left unset, and
                // only the log line records the failure.
                WqlEventQuery eventQuery2 = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Coreliquid\\LCD' AND ValueName='LCD_Switch'");
                LCDDisplayWatcher = new ManagementEventWatcher(eventQuery2);
                LCDDisplayWatcher.EventArrived += new EventArrivedEventHandler(LCDDisplayWatcher_EventArrived);
                // Start Watcher
                LCDDisplayWatcher.Start();
            }
            catch (Exception EX)
            {
                // A failure here is only logged, and construction continues without the registry
                // watchers.
                DataCenter.Print("Created timer fail. " + EX.Message);
            }

            // Set as the very last step, after every swallowed failure above, so a true bInitial
            // marks a finished constructor rather than a fully successful one.
            bInitial = true;
        }
    }
}
