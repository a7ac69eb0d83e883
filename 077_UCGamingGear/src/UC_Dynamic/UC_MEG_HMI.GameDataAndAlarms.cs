/*
 * Collects installed games from the registry's Uninstall keys (Uplay entries from the 32-bit view,
 * Steam entries from the 64-bit view) and from Epic launcher manifest files, and turns each into a
 * launch URL plus icon that NewGameDataRadioButton shows as a selectable button. It also handles
 * the LCD page settings UI: the confirm and cancel popups for switching pages, the weather privacy
 * and network prompts, and brightness apply. It plays the default or user image, GIF and video
 * previews on the shared LCD preview elements. Setting writes do not touch the registry locally;
 * they are packed into DataCenter.CMD_LanneRia as text and sent through CS_CommonAPI.C_Client. The
 * image-folder checks decide between a full-folder alarm and the add menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG_HMI : UserControl
    {
        #region(*Function*)
        #region > Game
        /// <summary>
        /// Builds one game button and appends it to WrapPanel_AddGame_AllGames. Its Tag is a
        /// MacroKey holding the name, launch string and icon path. When bEpic_game is set, the icon
        /// is extracted from the DisplayIcon file itself. Otherwise the icon file is copied into
        /// the app's game folder and shown directly, with a tinted fill when it is missing. The
        /// button is added and returned even if any icon step throws, because both catch blocks are
        /// empty.
        /// </summary>
        private RadioButton NewGameDataRadioButton(GameData_Common game)
        {
            RadioButton radioCurrent = new RadioButton();
            MacroKey macro = new MacroKey();
            macro.DisplayName = game.DisplayName;
           
            //save icon file to directory
            if(bEpic_game)
            {
                try
                {
                    ImageBrush brush_icon = new ImageBrush();
                    macro.Execution = game.Execution;
                    macro.DisplayIcon = game.DisplayIcon;
                    radioCurrent.Content = game.DisplayName;
                    radioCurrent.Tag = macro;
                    // TryFindResource returns null when the key is missing, and the cast then
                    // leaves the button with no explicit style instead of throwing.
                    radioCurrent.Style = (System.Windows.Style)this.TryFindResource("CheckBox_Style_MEG_HMI_RadioButton_AddAppGames");
                    // ExtractAssociatedIcon takes the icon embedded in the file at DisplayIcon, so
                    // the path can be an executable. A missing file throws here, which skips the
                    // background but still adds the button.
                    System.Drawing.Icon DisIcon = System.Drawing.Icon.ExtractAssociatedIcon(macro.DisplayIcon);
                    brush_icon.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(DisIcon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    radioCurrent.Background = brush_icon;
                    // The GDI icon is disposed only after the WPF bitmap has been built from its
                    // handle. An exception before this line skips the disposal.
                    DisIcon.Dispose();
                }
                catch
                {

                }
                // This line sits outside the try, so the flag is cleared even when extraction
                // failed, and only the one call right after it is set takes the Epic path.
                bEpic_game = false;
            }
            else
            {
                macro.Execution = game.Execution;
                macro.DisplayIcon = game.DisplayIcon;
                radioCurrent.Content = game.DisplayName;
                radioCurrent.Tag = macro;
                radioCurrent.Style = (System.Windows.Style)this.TryFindResource("CheckBox_Style_MEG_HMI_RadioButton_AddAppGames");

                
                //add icon to radio button background
                try
                {

                    ImageBrush brush_icon = new ImageBrush();
                    // This mutates the caller's GameData_Common object, not a copy.
                    game.DisplayIcon_KnobController = "";
                    string strfolderpath = "";
                    strfolderpath = game.Execution.Substring(game.Execution.LastIndexOf("/") + 1);

                    if (System.IO.File.Exists(game.DisplayIcon))
                    {
                        FileInfo SourseFile = new FileInfo(game.DisplayIcon);

                        // The folder is created before the copy, because FileInfo.CopyTo fails
                        // when the target directory does not exist.
                        if (!Directory.Exists(BasePath + @"\LCD\UserApp\Games\" + strfolderpath))
                            Directory.CreateDirectory(BasePath + @"\LCD\UserApp\Games\" + strfolderpath);

                        // ':' is not allowed in Windows file names, so "Game: Part 2" becomes
                        // "Game  Part 2". The button's visible label changes along with the .ico
                        // file name.
                        if(radioCurrent.Content.ToString().Contains(":"))
                            radioCurrent.Content = radioCurrent.Content.ToString().Replace(":", " ");
                        // The true argument overwrites an existing copy, so re-running the scan
                        // refreshes the icon instead of throwing.
                        SourseFile.CopyTo(BasePath + @"\LCD\UserApp\Games\" + strfolderpath + @"\" + radioCurrent.Content + ".ico", true);

                        Image IconImg = new Image();
                        // The brush reads the original icon path, not the copied file.
                        IconImg.Source = new BitmapImage(new Uri(game.DisplayIcon, System.UriKind.RelativeOrAbsolute));
                        brush_icon.ImageSource = IconImg.Source;

                        radioCurrent.Background = brush_icon;
                    }
                    else
                    {
                        // The fallback fill is a semi-transparent colour with alpha 77 of 255,
                        // about 30% opacity, so buttons without an icon file stay visible.
                        radioCurrent.Background = new SolidColorBrush(Color.FromArgb(77, 72, 90, 135));
                    }
                }
                catch
                {

                }

            }


            WrapPanel_AddGame_AllGames.Children.Add(radioCurrent);
            return radioCurrent;
        }

        /// <summary>
        /// Rebuilds List_SteamData, List_UPlayData and List_EpicData from scratch on each call.
        /// Only registry entries with both DisplayIcon and DisplayName set, whose key name starts
        /// with the platform prefix, are kept. Epic entries come from manifest files found through
        /// the launcher's AppDataPath value.
        /// </summary>
        public void Parse_GameData()
        {
            string strKeyNameFormat = "";
            GameData_Common gameCurrent = null;

            //clear data
            List_SteamData.Clear();
            List_UPlayData.Clear();
            List_EpicData.Clear();

            #region > 32 bits
            // Entries under WOW6432Node are tagged Bit = 86, and those from the native key are
            // tagged 64. Only this 32-bit pass looks for Uplay keys.
            string strRegUninstall = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (string strKeyNameCurrent in CS_CommonAPI.C_Registry.GetExternKeyNames(strRegUninstall))
            {
                strKeyNameFormat = strRegUninstall + "\\" + strKeyNameCurrent;
                gameCurrent = new GameData_Common
                {
                    Bit = 86,
                    KeyPath = strKeyNameCurrent,
                    DisplayIcon = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "DisplayIcon"),
                    DisplayName = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "DisplayName"),
                    InstallLocation = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "InstallLocation")
                };
                // Appends a trailing backslash so later code can join file names by plain
                // concatenation. For example, "C:\Games\X" becomes "C:\Games\X\". Null or blank
                // locations are left unchanged.
                if (!string.IsNullOrWhiteSpace(gameCurrent.InstallLocation))
                {
                    if (!(gameCurrent.InstallLocation.LastIndexOf(@"\") == gameCurrent.InstallLocation.Length - 1))
                    {
                        gameCurrent.InstallLocation += @"\";
                    }
                }
                gameCurrent.Publisher = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "Publisher");
                // CompareData gets the uninstall key name for registry games and the AppName for
                // Epic games.
                if (!string.IsNullOrWhiteSpace(gameCurrent.DisplayIcon) &&
                    !string.IsNullOrWhiteSpace(gameCurrent.DisplayName)
                    )
                {
                    //General
                    gameCurrent.CompareData = gameCurrent.KeyPath;
                    //Uplay
                    if (strKeyNameCurrent.IndexOf("Uplay Install", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        gameCurrent.Execution = "uplay://launch/" + gameCurrent.KeyPath.Replace("Uplay Install ", "") + "/0";
                        List_UPlayData.Add(gameCurrent);
                    }

                }
            }
            #endregion
            #region > 64 bits
            // The second pass reads the native Uninstall key and picks up only Steam entries.
            strRegUninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (string strKeyNameCurrent in CS_CommonAPI.C_Registry.GetExternKeyNames(strRegUninstall))
            {
                strKeyNameFormat = strRegUninstall + "\\" + strKeyNameCurrent;
                gameCurrent = new GameData_Common();
                {
                    gameCurrent.Bit = 64;
                    gameCurrent.KeyPath = strKeyNameCurrent;
                    gameCurrent.DisplayIcon = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "DisplayIcon");
                    gameCurrent.DisplayName = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "DisplayName");
                    gameCurrent.InstallLocation = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "InstallLocation");
                }
                if (!string.IsNullOrWhiteSpace(gameCurrent.InstallLocation))
                {
                    if (!(gameCurrent.InstallLocation.LastIndexOf(@"\") == gameCurrent.InstallLocation.Length - 1))
                    {
                        gameCurrent.InstallLocation += @"\";
                    }
                }
                gameCurrent.Publisher = CS_CommonAPI.C_Registry.GetExternKeyValue(strKeyNameFormat, "Publisher");
                if (!string.IsNullOrWhiteSpace(gameCurrent.DisplayIcon) &&
                    !string.IsNullOrWhiteSpace(gameCurrent.DisplayName)
                    )
                {
                    //General
                    gameCurrent.CompareData = gameCurrent.KeyPath;
                    //Steam
                    if (strKeyNameCurrent.IndexOf("Steam App", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        gameCurrent.Execution = "steam://rungameid/" + gameCurrent.KeyPath.Replace("Steam App ", "");
                        List_SteamData.Add(gameCurrent);
                    }
                }
            }
            #endregion
            #region > Epic
            // One try wraps the whole Epic scan. A missing Manifests folder, or a manifest whose
            // LaunchExecutable is null, ends the loop early. Games added before that point stay in
            // List_EpicData.
            try
            {
                string strEpicPath = CS_CommonAPI.C_Registry.GetExternKeyValue(@"SOFTWARE\WOW6432Node\Epic Games\EpicGamesLauncher", "AppDataPath");
                if (!string.IsNullOrWhiteSpace(strEpicPath))
                {
                    // AppDataPath is joined without a separator, so it must already end with a
                    // backslash for the folder to resolve.
                    DirectoryInfo directory = new DirectoryInfo(strEpicPath + @"Manifests\");
                    FileInfo[] jsonFiles = directory.GetFiles();
                    GameData_EPIC ge = null;
                    for (int i = 0; i < jsonFiles.Length; i++)
                    {
                        string jsonStr = "";
                        // GetFileContent returns "" for unreadable or MSI-marked files.
                        // JSONDeSerializer then returns null for "", and the null check skips that
                        // file.
                        jsonStr = GetFileContent(jsonFiles[i].FullName);
                        // Tabs are expanded to four spaces before the DataContractJsonSerializer
                        // parses the text.
                        jsonStr = jsonStr.Replace("\t", "    ");
                        ge = JSONDeSerializer<GameData_EPIC>(jsonStr);
                        // A manifest is used only when it has AppName, DisplayName and
                        // InstallLocation. Other fields such as LaunchExecutable are not checked.
                        if (ge != null &&
                            !string.IsNullOrWhiteSpace(ge.AppName) &&
                            !string.IsNullOrWhiteSpace(ge.DisplayName) &&
                            !string.IsNullOrWhiteSpace(ge.InstallLocation) 
                            )
                        {
                            gameCurrent = new GameData_Common();
                            gameCurrent.Bit = 86;
                            gameCurrent.KeyPath = "";
                            gameCurrent.DisplayName = ge.DisplayName;
                            gameCurrent.InstallLocation = ge.InstallLocation;
                            if (!string.IsNullOrWhiteSpace(gameCurrent.InstallLocation))
                            {
                                if (!(gameCurrent.InstallLocation.LastIndexOf(@"\") == gameCurrent.InstallLocation.Length - 1))
                                {
                                    gameCurrent.InstallLocation += @"\";
                                }
                            }
                            // The icon path is the install folder plus the launcher's relative
                            // executable, with '/' turned into '\'. For example, "C:\Epic\Game\" +
                            // "bin/game.exe" gives "C:\Epic\Game\bin\game.exe".
                            gameCurrent.DisplayIcon = gameCurrent.InstallLocation + ge.LaunchExecutable.Replace("/", @"\");
                            gameCurrent.Publisher = "";
                            //for list data
                            gameCurrent.CompareData = ge.AppName;
                            // "%3A" is the URL-encoded ':', so the three catalog fields become one
                            // "namespace:item:app" segment in the launcher URL.
                            gameCurrent.Execution = "com.epicgames.launcher://apps/" + ge.MainGameCatalogNamespace + "%3A" + ge.MainGameCatalogItemId + "%3A" + ge.MainGameAppName + "?action=launch&silent=true";
                            List_EpicData.Add(gameCurrent);
                        }
                    }
                }
            }
            catch (Exception ex) {  }
            #endregion

        }
        /// <summary>
        /// Reads a whole text file line by line. AppendLine ends every line, the last included,
        /// with Environment.NewLine. It returns "" when the file is missing, reading throws, or the
        /// text starts with "!!MSI!!".
        /// </summary>
        public static string GetFileContent(string _FilePath)
        {
            //读取文件，判断文件类型，防止.msi 安装文件读取出现变态的结果
            try
            {
                if (File.Exists(_FilePath))
                {
                    string _ReadLine = "";
                    StringBuilder _AllContent = new StringBuilder();
                    using (StreamReader sr = new StreamReader(_FilePath))
                    {
                        while ((_ReadLine = sr.ReadLine()) != null)
                            _AllContent.AppendLine(_ReadLine);
                    }
                    string _IsMSI = "";
                    // The MSI marker is checked only when the content is longer than 7 characters.
                    // Shorter content leaves _IsMSI empty and is returned as normal text.
                    if (_AllContent.Length > 7)
                    {
                        _IsMSI = _AllContent.ToString(0, 7);
                    }

                    if (_IsMSI.Equals("!!MSI!!"))
                    {
                        //安装程序，忽略不进行解析
                    }
                    else
                    //正常程序
                    {
                        return _AllContent.ToString();
                    }
                }
            }
            catch { }
            return "";
        }
        /// <summary>
        /// Parses JSON into T with DataContractJsonSerializer over UTF-8 bytes. It returns
        /// default(T), which is null for reference types, when the input is blank or parsing
        /// throws; the exception text goes to the console.
        /// </summary>
        public static T JSONDeSerializer<T>(string JSONString)
        {
            T result = default(T);
            if (!string.IsNullOrWhiteSpace(JSONString))
            {
                try
                {
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(JSONString)))
                    {
                        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                        result = (T)serializer.ReadObject(ms);
                    }
                }
                catch (Exception ex2)
                {
                    Console.WriteLine("JSON deserializer : " + ex2.ToString());
                }
            }
            return result;
        }
        #endregion


        #region > Key Settings
        /// <summary>
        /// Dismisses the page-switch confirmation by re-checking the menu button of the page still
        /// in use, CurrentLCDPage. Unknown page values fall back to the hardware monitor button.
        /// </summary>
        private void Button_EditCheckAlarm_Cancel_Click(object sender, RoutedEventArgs e)
        {
            switch (CurrentLCDPage)
            {
                case LCDPage.HW_Monitor:
                    RadioButton_HardwareMonitor.IsChecked = true;
                    break;
                case LCDPage.GifImg:
                    RadioButton_GifImage.IsChecked = true;
                    break;
                case LCDPage.Clock:
                    RadioButton_Clock.IsChecked = true;
                    break;
                case LCDPage.Weather:
                    RadioButton_Weather.IsChecked = true;
                    break;
                default:
                    RadioButton_HardwareMonitor.IsChecked = true;
                    break;
            }
            this.Canvas_POPWindow_EditCheckAlarm.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Confirms switching to the menu named in SelectMenu. Each branch sets CurrentLCDPage,
        /// shows only that page's grid, stops and closes LCD_Video, and blanks the hardware-monitor
        /// preview layers before restoring the page's saved selection. An unmatched SelectMenu only
        /// hides the popup and clears bEditCheck.
        /// </summary>
        private void Button_EditCheckAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Canvas_POPWindow_EditCheckAlarm.Visibility = Visibility.Collapsed;
            bEditCheck = false;

            switch (SelectMenu)
            {
                case "RadioButton_HardwareMonitor":
                    {
                        CurrentLCDPage = LCDPage.HW_Monitor;

                        Grid_HardwareMonitor.Visibility = Visibility.Visible;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Collapsed;

                        // Close is called after Stop so the MediaElement also drops its media
                        // source, not just pausing at the current frame.
                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;
                        //GIF image class
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();

                        LCD_previewV.Source = null;
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;

                        // Finds the design button whose Uid equals CurrentHWDesignIndex. Setting
                        // IsChecked to true on an already checked button raises no Checked event,
                        // so it is unchecked first to force its handler to redraw the preview.
                        foreach (RadioButton rdbtn in Grid_HardwareMonitor_Design.Children.OfType<RadioButton>())
                        {
                            //E3覆蓋
                            if (rdbtn.Uid.Equals(CurrentHWDesignIndex.ToString()))
                            {
                                rdbtn.IsChecked = false;
                                rdbtn.IsChecked = true;
                                break;
                            }
                        }

                    }
                    break;
                case "RadioButton_GifImage":
                    {
                        Button_Apply.IsEnabled = true;
                        CurrentLCDPage = LCDPage.GifImg;
                        Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Collapsed;

                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();

                        LCD_previewV.Source = null;

                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;
                        //restore current display option
                        Task.Factory.StartNew(() =>
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Grid_GifImg.Visibility = Visibility.Visible;
                                // Index 0 and any index at or past the child count both reset the
                                // selection to 1. This means WrapPanelImgV must have at least two
                                // children for the else branch.
                                if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count)
                                {
                                    ((WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame as RadioButton).IsChecked = false;
                                    ((WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame as RadioButton).IsChecked = true;
                                    // bEditCheck is cleared again inside the callback, so it is
                                    // false after the deferred re-check has run as well as after
                                    // this handler returns.
                                    bEditCheck = false;
                                }
                                else
                                {
                                    CurrentGifIndex = 1;
                                    ((WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame as RadioButton).IsChecked = false;
                                    ((WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame as RadioButton).IsChecked = true;
                                    bEditCheck = false;
                                }
                            }));
                        });
                        bEditCheck = false;
                    }
                    break;
                case "RadioButton_Clock":
                    {
                        CurrentLCDPage = LCDPage.Clock;
                        Button_Apply.IsEnabled = true;
                        Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Visible;
                        Grid_Weather.Visibility = Visibility.Collapsed;

                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;

                        LCD_previewV.Source = null;

                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;
                        //如果原本是使用amalog_1,analog_2,analog_3，輪詢revert
                        foreach (RadioButton rdbtn in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
                        {
                            if (rdbtn.Uid.Equals(CurrentClockType.ToString()))
                            {
                                rdbtn.IsChecked = false;
                                rdbtn.IsChecked = true;
                                break;
                            }
                        }

                    }
                    break;
                case "RadioButton_Weather":
                    {
                        CurrentLCDPage = LCDPage.Weather;
                        Button_Apply.IsEnabled = true;
                        Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Visible;


                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;

                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;

                        //restore weather live & not
                        if (ToggleButton_Weather.IsChecked == true)
                        {
                            Image_Weather_Location.Visibility = Visibility.Visible;
                            Grid_WeatherOn.Visibility = Visibility.Visible;
                            Grid_WeatherOff.Visibility = Visibility.Collapsed;
                            bUpdateWeather = true;

                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;

                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(100);
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    //GIF image class
                                    _CGIFParseV = new CGIFParse();
                                    _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + @"\Live Weather", "weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                                    _CGIFParseV.Start();
                                }));
                            });
                        }
                        else
                        {
                            ToggleButton_Weather_Unchecked(null, null);
                        }
                    }
                    break;
                default:
                    break;
            }
            bEditCheck = false;
        }
        #endregion

        #region > Weather
        /// <summary>
        /// Runs LinkToPrivacySetting without awaiting it. That method contains no await, so its
        /// visibility changes finish before the popup closes. The weather GIF is then started on
        /// the UI thread after a 100 ms pause on a pool thread.
        /// </summary>
        private void Button_WeatherAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
            LinkToPrivacySetting();
            Canvas_POPWindow_WeatherAlarm.Visibility = Visibility.Collapsed;
            Image_Weather_Location.Visibility = Visibility.Visible;
            Grid_WeatherOn.Visibility = Visibility.Visible;
            Grid_WeatherOff.Visibility = Visibility.Collapsed;

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //GIF image class
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + @"\Live Weather", "weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }));
            });
        }
        /// <summary>
        /// Switches the weather popup between its privacy text with the Yes button and its
        /// network-check text with the Reconnect button, based on GetNetworkStatus. The result is
        /// also stored in bGetNetworkStatus.
        /// </summary>
        public async Task LinkToPrivacySetting()
        {
            #region > Check Privacy setting
            //check lcoation icon to rerfresh it
            bGetNetworkStatus = GetNetworkStatus();
            if (bGetNetworkStatus)
            {
                Button_Yes.Visibility = Visibility.Visible;
                Weather_Privacy.Visibility = Visibility.Visible;
                Weather_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                Button_Weather_Reconnect.Visibility = Visibility.Collapsed;
            }
            else
            {
                Button_Yes.Visibility = Visibility.Collapsed;
                Weather_Privacy.Visibility = Visibility.Collapsed;
                Weather_ConfirmTheNetwork.Visibility = Visibility.Visible;
                Button_Weather_Reconnect.Visibility = Visibility.Visible;
            }

            #endregion
        }
     #endregion

        /// <summary>
        /// Repeats the same network check and visibility switch as LinkToPrivacySetting each time
        /// the user retries.
        /// </summary>
        private void Button_Weather_Reconnect_Click(object sender, RoutedEventArgs e)
        {
            bGetNetworkStatus = GetNetworkStatus();
            if (bGetNetworkStatus)
            {
                Button_Yes.Visibility = Visibility.Visible;
                Weather_Privacy.Visibility = Visibility.Visible;
                Weather_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                Button_Weather_Reconnect.Visibility = Visibility.Collapsed;
            }
            else
            {
                Button_Yes.Visibility = Visibility.Collapsed;
                Weather_Privacy.Visibility = Visibility.Collapsed;
                Weather_ConfirmTheNetwork.Visibility = Visibility.Visible;
                Button_Weather_Reconnect.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Declining the weather popup turns the live-weather toggle off and runs its Unchecked
        /// handler explicitly.
        /// </summary>
        private void Button_WeatherAlarm_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_WeatherAlarm.Visibility = Visibility.Collapsed;

            ToggleButton_Weather.IsChecked = false;
            ToggleButton_Weather_Unchecked(null, null);
        }
        #region > Brightness
        /// <summary>
        /// Stores the pending level in TempBright without applying it, and shows it as a percentage
        /// by multiplying by 10. For example, 7 shows "&lt;T_String_Brightness&gt;: 70%".
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;
            Button_Brightness.Content = (TryFindResource("T_String_Brightness") as string) + ": " + (value * 10).ToString() + "%";
        }
        /// <summary>
        /// Moves the slider back to the last applied level, CurrentBright.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Slider_Brightness.SetFeedBackValue(CurrentBright);
        }
        /// <summary>
        /// Commits TempBright and sends two setting writes: the level, then Brightness_Apply = 1.
        /// The button stays disabled for about 100 ms, re-enabled through the dispatcher, which
        /// blocks rapid repeat clicks.
        /// </summary>
        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Button_Brightness_OK.IsEnabled = false;
            CurrentBright = TempBright;
            SetRegInt(MEG_HMI_Path, "Brightness", CurrentBright);
            SetRegInt(MEG_HMI_Path, "Brightness_Apply", 1);

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Button_Brightness_OK.IsEnabled = true;
                }));
            });
        }
        #endregion

        /// <summary>
        /// Clears any running video, GIF and still preview, then loads the bundled default for
        /// CurrentGifIndex. Values 1–2 show PNG images, 3–6 play MP4 files in LCD_Video, and any
        /// other value leaves the preview blank.
        /// </summary>
        public void ShowDefaultImage()
        {
            LCD_Video.Visibility = Visibility.Collapsed;
            LCD_Video.Stop();
            LCD_Video.Close();
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();

            LCD_previewV.Source = null;
            // The canvas is reset to 282×470 before each preview so a previous animation's size
            // does not carry over.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;

            switch (CurrentGifIndex)
            {
                case 1:
                    LCD_previewV.Source = new BitmapImage(new Uri(Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_img_s_01.png")));
                    break;
                case 2:
                    LCD_previewV.Source = new BitmapImage(new Uri(Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_img_s_02.png")));
                    break;
                case 3:
                    LCD_Video.Source = new Uri(Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_video_s_01.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                case 4:
                    LCD_Video.Source = new Uri(Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_video_s_02.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                case 5:
                    LCD_Video.Source = new Uri(Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_gif_s_01.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                case 6:
                    LCD_Video.Source = new Uri(Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_gif_s_02.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Shows a user item on the vertical preview. "AVI" plays FilePath in LCD_Video whatever
        /// the direction. "GIF" and other formats are shown only when direct is "V"; "H" and other
        /// directions leave the preview cleared.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            LCD_Video.Visibility = Visibility.Collapsed;
            LCD_Video.Stop();
            LCD_Video.Close();
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();

            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;

            switch (FileFormat)
            {
                case "AVI":
                    LCD_Video.Visibility = Visibility.Visible;
                    LCD_Video.Close();
                    LCD_Video.Source = new Uri(FilePath);
                    LCD_Video.Play();
                    break;
                case "GIF":
                    switch (direct)
                    {
                        case "H":
                            break;
                        case "V":
                            //只播放直立式V
                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(100);
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    //GIF image class
                                    _CGIFParseV = new CGIFParse();
                                    _CGIFParseV.SetGIFAnimation(FilePath, Canvas_CGIFParseV, false, true, 10);
                                    _CGIFParseV.Start();
                                }));
                            });
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    //縮略圖效果不佳，因此會使用回原圖
                    switch (direct)
                    {
                        case "H":
                            break;
                        case "V":
                            // Reuses the full image already loaded in the thumbnail control at
                            // Index. Index must point to a UserControl_ImageVideoV child of
                            // WrapPanelImgV.
                            LCD_previewV.Source = (WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
                            Canvas_CGIFParseV.Children.Clear();
                            break;
                        default:
                            break;
                    }

                    break;
            }
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags the one active window. DragMove requires the left mouse button to be down, and
            // SingleOrDefault yields null when no window is active.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }
        #endregion


        #region Registry
        /// <summary>
        /// Reads go straight to CS_CommonAPI.C_Registry, while writes go through SetRegValue as a
        /// sent command.
        /// </summary>
        private string GetRegString(string KeyPath, string KeyName)
        {
            string result = CS_CommonAPI.C_Registry.GetExternKeyValue(KeyPath, KeyName);
            return result;
        }

        private int GetRegInt(string KeyPath, string KeyName)
        {
            int result = CS_CommonAPI.C_Registry.GetExternKeyIntValue(KeyPath, KeyName);
            return result;
        }

        public void SetRegString(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);
        }

        public void SetRegInt(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Encodes a write as UTF-8 text "KeyPath;KeyName;kind;value", where kind is the
        /// RegistryValueKind number: 1 for String and 4 for DWord. SetRegInt(p, "Brightness", 7)
        /// sends "p;Brightness;4;7". The shared buffer is resized to 3 + payload length, keeping
        /// its first two bytes. Byte 2 is set to 0, the text is copied from offset 3, and the whole
        /// buffer is sent to DataCenter.ComponentID.
        /// </summary>
        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string result = $"{KeyPath};{KeyName};{(int)Kind};{KeyValue}";
            byte[] array = System.Text.Encoding.UTF8.GetBytes(result);
            Array.Resize(ref DataCenter.CMD_LanneRia, 3 + array.Length);
            DataCenter.CMD_LanneRia[2] = 0x00;
            Array.Copy(array, 0, DataCenter.CMD_LanneRia, 3, array.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LanneRia);

        }
        #endregion


        #region Image V
        /// <summary>
        /// Runs only when the LCD\ImageV folder exists, but lists the folder "Image" + dire. With
        /// 10 or more files it opens the full-folder alarm with ("Image", dire); otherwise it opens
        /// the add menu. For example, dire "V" lists BasePath\LCD\ImageV\.
        /// </summary>
        public void CheckImageFiles(string dire)
        {

            if (System.IO.Directory.Exists(BasePath + @"\LCD\ImageV"))
            {
                string[] filePathsList = System.IO.Directory.GetFiles(BasePath + @"\LCD\Image" + dire + @"\");
                if (filePathsList.Length >= 10)
                {
                    Panel_ImageAlarm.SetPara("Image", dire);
                    Panel_ImageAlarm.Visibility = Visibility.Visible;
                }
                else
                    Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Records the user's choice in bReplaceOldest. Only a true choice for "Image" reopens the
        /// add menu; false or other function names just store the flag.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, Boolean bDelete)
        {
            bReplaceOldest = bDelete;
            if (bDelete)
            {
                switch (function)
                {

                    case "Image":
                        Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
                        break;
                }
            }
        }
        #endregion
    }
}
