/*
 * Builds the pop-up handlers, LCD preview and helpers of a user control that configures an LCD
 * panel, and collects installed Steam, Uplay and Epic games into three lists. The edit-check
 * pop-up switches the LCD page between hardware monitor, image/GIF, clock and weather. It reads
 * SelectMenu and CurrentLCDPage and resets the shared preview elements: LCD_Video, _CGIFParseV
 * with Canvas_CGIFParseV, and LCD_previewV. Brightness is staged in TempBright by the slider and
 * only committed to CurrentBright by the OK button. Settings are written through SetRegValue,
 * which sends a packed text command through C_Client instead of touching the registry itself. The
 * image-limit check and CloseImageAlarm work as a pair: the first may raise an alarm panel, and
 * the second reopens the add menu after it.
 */
using CS_CommonAPI;
using HidSharp;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WinForms = System.Windows.Forms;
using WinMedia = System.Windows.Media;
using Newtonsoft.Json.Linq;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.ComponentModel;
using GongSolutions.Wpf.DragDrop;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        #region Add button to "AddNewFeature" ListBox
        /// <summary>
        /// Creates one radio button for the feature picker, adds it to
        /// WrapPanel_AddFeature_AllFeature and returns it so the caller can hook events or select
        /// it. The raw Name drives three things: the localized label chosen by the switch, the Tag
        /// and the icon file name.
        /// </summary>
        private RadioButton NewFeatureDataRadioButton(string Name)
        {
            var TempRadioBtn = new RadioButton();
            var TempModelInfo = new MacroKey();
            // The Obnenex string is the fallback label, so an unlisted Name still gets a label.
            // The image URI below has no such fallback: a missing PNG for Name fails when the
            // image loads.
            String KeyName = TryFindResource("T_String_MEG_HMI_Obnenex") as string;

            // Only exact, case-sensitive matches change the label. For example "Power" maps to
            // T_String_MEG_HMI_Power, while "power" keeps the fallback label.
            switch (Name)
            {
                case "Obnenex":
                    KeyName = TryFindResource("T_String_MEG_HMI_Obnenex") as string;
                    break;
                case "Volume Adjustment":
                    KeyName = TryFindResource("T_String_MEG_HMI_VolumeAdjustment") as string;
                    break;
                case "User Scenario":
                    KeyName = TryFindResource("T_String_MEG_HMI_UserScenario") as string;
                    break;
                case "Music Switch":
                    KeyName = TryFindResource("T_String_MEG_HMI_MusicSwitch") as string;
                    break;
                case "Free Up Memory":
                    KeyName = TryFindResource("T_String_MEG_HMI_FreeUpMemory") as string;
                    break;
                case "Countdown Timer":
                    KeyName = TryFindResource("T_String_MEG_HMI_CountdownTimer") as string;
                    break;
                case "Mystic Light":
                    KeyName = TryFindResource("T_String_MEG_HMI_MysticLight") as string;
                    break;
                case "Gaming Mode":
                    KeyName = TryFindResource("T_String_MEG_HMI_GamingMode") as string;
                    break;
                case "OSD Control":
                    KeyName = TryFindResource("T_String_MEG_HMI_OSDControl") as string;
                    break;
                case "Hardware Monitor":
                    KeyName = TryFindResource("T_String_MEG_HMI_HardwareMonitor") as string;
                    break;
                case "Power":
                    KeyName = TryFindResource("T_String_MEG_HMI_Power") as string;
                    break;
                case "AI Engine":
                    KeyName = TryFindResource("T_String_MEG_HMI_AIEngine") as string;
                    break;
            }

            TempRadioBtn.Content = KeyName;
            TempRadioBtn.Style = (Style)TryFindResource("CheckBox_Style_MEG_HMI_RadioButton_AddAppGames");
            // The Tag keeps the unlocalized Name behind a fixed prefix, so code reading the
            // selection can recover the feature regardless of UI language; for "Power" the Tag is
            // "B922_Power".
            TempRadioBtn.Tag = "B922_" + Name;

            var imgBrush = new ImageBrush();
            var img = new Image();
            // The icon is loaded from an embedded resource named after Name, e.g.
            // ".../AppShortCut/Mystic Light.png", so every Name passed in needs a matching PNG in
            // the assembly.
            img.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/MEG_HMI/AppShortCut/" + Name + ".png"));
            // The image is painted through the button's Background brush; the radio button style
            // is expected to render that background as the tile picture.
            imgBrush.ImageSource = img.Source;
            TempRadioBtn.Background = imgBrush;

            WrapPanel_AddFeature_AllFeature.Children.Add(TempRadioBtn);
            return TempRadioBtn;
        }

        #endregion

        #region Game Login Data
        /// <summary>
        /// Rebuilds List_SteamData, List_UPlayData and List_EpicData from scratch. It scans the
        /// 32-bit uninstall view for Uplay entries, then the native uninstall view for Steam
        /// entries, then the Epic launcher's manifest folder. Each call replaces the previous
        /// results, so it can be re-run to refresh the lists.
        /// </summary>
        public void Parse_GameData()
        {
            string reg_path = @"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            string unInstKeyPath = "", key = "";
            var gamesInst = C_Registry.GetExternKeyNames(reg_path);
            GameData_Common game = null;

            // Clearing first keeps repeated calls from stacking duplicate entries.
            List_SteamData.Clear();
            List_UPlayData.Clear();
            List_EpicData.Clear();

            // Each subkey name under the uninstall key is one installed product. A GameData_Common
            // is built for every one, but only entries passing the icon/name check and the Uplay
            // prefix test are kept.
            foreach (var item in gamesInst)
            {
                unInstKeyPath = reg_path + "\\" + item;
                game = new GameData_Common()
                {
                    Bit = 86,
                    KeyPath = item,
                    DisplayIcon = C_Registry.GetExternKeyValue(unInstKeyPath, "DisplayIcon"),
                    DisplayName = C_Registry.GetExternKeyValue(unInstKeyPath, "DisplayName"),
                    InstallLocation = C_Registry.GetExternKeyValue(unInstKeyPath, "InstallLocation")
                };

                // Install paths are normalized to end in a backslash, so later code can append a
                // file name directly: "C:\Games\X" becomes "C:\Games\X\", while "C:\Games\X\" is
                // left alone.
                if (!string.IsNullOrWhiteSpace(game.InstallLocation))
                {
                    if ((game.InstallLocation.LastIndexOf("\\")) != game.InstallLocation.Length - 1)
                    {
                        game.InstallLocation += "\\";
                    }
                }
                game.Publisher = C_Registry.GetExternKeyValue(unInstKeyPath, "Publisher");

                // Entries without both an icon and a display name are skipped, which drops many
                // non-launchable components registered under the same key.
                if (!string.IsNullOrWhiteSpace(game.DisplayIcon) &&
                    !string.IsNullOrWhiteSpace(game.DisplayName))
                {
                    game.CompareData = game.KeyPath;
                    key = item;
                    if (key.IndexOf("Uplay Install", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        game.Execution = "uplay://launch/" + game.KeyPath.Replace("Uplay Install ", "") + "/0";
                        List_UPlayData.Add(game);
                    }
                }
            }

            // Second pass over the native (non-WOW6432Node) uninstall view, where Steam registers
            // its games. Bit is set to 64 to record which view the entry came from.
            reg_path = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            gamesInst = C_Registry.GetExternKeyNames(reg_path);

            foreach (var item in gamesInst)
            {
                unInstKeyPath = reg_path + "\\" + item;
                game = new GameData_Common();
                game.Bit = 64;
                game.KeyPath = item;
                game.DisplayIcon = C_Registry.GetExternKeyValue(unInstKeyPath, "DisplayIcon");
                game.DisplayName = C_Registry.GetExternKeyValue(unInstKeyPath, "DisplayName");
                game.InstallLocation = C_Registry.GetExternKeyValue(unInstKeyPath, "InstallLocation");

                if (!string.IsNullOrWhiteSpace(game.InstallLocation))
                {
                    if ((game.InstallLocation.LastIndexOf("\\")) != game.InstallLocation.Length - 1)
                    {
                        game.InstallLocation += "\\";
                    }
                }
                game.Publisher = C_Registry.GetExternKeyValue(unInstKeyPath, "Publisher");

                if (!string.IsNullOrWhiteSpace(game.DisplayIcon) &&
                    !string.IsNullOrWhiteSpace(game.DisplayName))
                {
                    game.CompareData = game.KeyPath;
                    key = item;
                    if (key.IndexOf("Steam App", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        game.Execution = "steam://rungameid/" + game.KeyPath.Replace("Steam App ", "");
                        List_SteamData.Add(game);
                    }
                }
            }

            // Any exception here, such as a missing Manifests folder or an unreadable manifest,
            // silently ends the Epic scan. Epic games already added in this call stay in
            // List_EpicData, and the Steam and Uplay lists are unaffected.
            try
            {
                var epicPath = C_Registry.GetExternKeyValue(@"SOFTWARE\WOW6432Node\Epic Games\EpicGamesLauncher", "AppDataPath");
                if (!string.IsNullOrWhiteSpace(epicPath))
                {
                    // AppDataPath is concatenated directly with "Manifests\", so the registry
                    // value is expected to end with a separator already.
                    DirectoryInfo theFolder = new DirectoryInfo(epicPath + @"Manifests\");
                    FileInfo[] dirInfo = theFolder.GetFiles();
                    GameData_EPIC epicGameInfo = null;
                    for (int i = 0; i < dirInfo.Length; i++)
                    {
                        // Every file in the folder is read as text and parsed as GameData_EPIC.
                        // Tabs are widened to four spaces before parsing. A file that
                        // GetFileContent rejects comes back as "", and the deserializer then
                        // returns default.
                        epicGameInfo = JSONDeSerializer<GameData_EPIC>(GetFileContent(dirInfo[i].FullName).Replace("\t", "    "));

                        // A manifest is kept only when it has an app name, a display name and an
                        // install location. These supply the compare key, the label and the base
                        // of the icon path.
                        if ((!string.IsNullOrWhiteSpace(epicGameInfo.AppName)) &&
                            (!string.IsNullOrWhiteSpace(epicGameInfo.DisplayName)) &&
                            (!string.IsNullOrWhiteSpace(epicGameInfo.InstallLocation)))
                        {

                            game = new GameData_Common();
                            game.Bit = 86;
                            game.KeyPath = "";
                            game.DisplayName = epicGameInfo.DisplayName;
                            game.InstallLocation = epicGameInfo.InstallLocation;

                            if (!string.IsNullOrWhiteSpace(game.InstallLocation))
                            {
                                if ((game.InstallLocation.LastIndexOf("\\")) != game.InstallLocation.Length - 1)
                                {
                                    game.InstallLocation += "\\";
                                }
                            }
                            // Epic stores the executable path with forward slashes relative to the
                            // install folder. They are flipped so the result is a normal Windows
                            // path, e.g. "C:\Epic\Game\" + "Bin/Game.exe" gives
                            // "C:\Epic\Game\Bin\Game.exe".
                            game.DisplayIcon = game.InstallLocation + epicGameInfo.LaunchExecutable.Replace("/", "\\");
                            game.Publisher = "";
                            // For Epic games CompareData is the manifest's AppName rather than a
                            // registry key, because these entries have no uninstall key (KeyPath
                            // is "").
                            game.CompareData = epicGameInfo.AppName;
                            // "%3A" is a URL-encoded colon. The launcher URI reads
                            // "apps/<namespace>:<itemId>:<appName>?action=launch&silent=true",
                            // with the colons escaped so they survive as part of a single path
                            // segment.
                            game.Execution = "com.epicgames.launcher://apps/" + epicGameInfo.MainGameCatalogNamespace + "%3A" + epicGameInfo.MainGameCatalogItemId + "%3A" + epicGameInfo.MainGameAppName + "?action=launch&silent=true";
                            List_EpicData.Add(game);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Returns a file's whole text, with every line ending in Environment.NewLine because
        /// AppendLine re-terminates each line read. It returns "" when the file is missing, when
        /// reading throws, or when the text begins with the seven-character marker checked below.
        /// </summary>
        public static String GetFileContent(String _FilePath)
        {
            try
            {
                if (File.Exists(_FilePath))//不是 MSI 的檔案，則檔案結構會與 MSI 的 DB 格式類似
                {
                    string buff1 = "";
                    StringBuilder buff = new StringBuilder();

                    using (StreamReader file = new StreamReader(_FilePath))
                    {
                        while ((buff1 = file.ReadLine()) != null)
                        {
                            buff.AppendLine(buff1);
                        }
                    }

                    string chkMsi = "";
                    // The marker test is only made on content longer than seven characters.
                    // Shorter text leaves chkMsi empty and is therefore returned as is.
                    if (buff.Length > 7) { chkMsi = buff.ToString(0, 7); }

                    if (!(chkMsi.Equals("!!MSI!!")))  // 排除 MSI 的檔案
                    {
                        return buff.ToString();
                    }
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// 將 JSON 字串還原成 物件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="JSONString"></param>
        /// <returns></returns>
        public static T JSONDeSerializer<T>(String JSONString)
        {
            T o = default(T);

            if (!string.IsNullOrWhiteSpace(JSONString))
            {
                try
                {
                    using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(JSONString)))
                    {
                        DataContractJsonSerializer deseralizer = new DataContractJsonSerializer(typeof(T));
                        object data = deseralizer.ReadObject(ms);
                        o = (T)data;
                    }
                }
                catch (Exception e)
                {
                    // Failures are only written to the console and never rethrown, so a bad file
                    // cannot abort the caller's loop through this method.
                    Console.WriteLine("JSON deserializer : " + e.ToString());
                }
            }
            return o;
        }
        #endregion

        #region Edit Check pop-up window's Handler

        /// <summary>
        /// Cancelling the edit-check prompt undoes the radio-button click that raised it. It
        /// re-checks the button of the page still shown in CurrentLCDPage, and an unknown page
        /// falls back to the hardware monitor button.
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
            Canvas_POPWindow_EditCheckAlarm.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Confirming the prompt applies the page named by SelectMenu, the name of the radio button
        /// that was clicked. Each case sets CurrentLCDPage, shows only its own grid, and clears the
        /// shared video, GIF and hardware-monitor images left by the previous page. A SelectMenu
        /// matching no case only hides the prompt.
        /// </summary>
        private void Button_EditCheckAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_EditCheckAlarm.Visibility = Visibility.Hidden;
            // bEditCheck is lowered before any radio button is re-checked below, so the Checked
            // handlers fired here do not raise this same prompt again.
            bEditCheck = false;

            switch (SelectMenu)
            {
                case "RadioButton_HardwareMonitor":
                    CurrentLCDPage = LCDPage.HW_Monitor;
                    Grid_HardwareMonitor.Visibility = Visibility.Visible;
                    Grid_GifImg.Visibility = Visibility.Hidden;
                    Grid_SystemClock.Visibility = Visibility.Hidden;
                    Grid_Weather.Visibility = Visibility.Hidden;

                    LCD_Video.Stop();
                    LCD_Video.Close();
                    LCD_Video.Visibility = Visibility.Hidden;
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

                    foreach (RadioButton item in Grid_HardwareMonitor_Design.Children.OfType<RadioButton>())
                    {
                        if (item.Uid.Equals(CurrentHWDesignIndex.ToString()))
                        {
                            // Setting IsChecked to false and then true makes the Checked event
                            // fire even when the button was already checked. This re-runs its
                            // handler so the saved design (matched by Uid against
                            // CurrentHWDesignIndex) is redrawn.
                            item.IsChecked = false;
                            item.IsChecked = true;
                            break;
                        }
                    }

                    string backgroundPath = BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png";
                    bool tmpF = File.Exists(backgroundPath);

                    bEditCheck = false;
                    break;

                case "RadioButton_GifImage":

                    Button_Apply.IsEnabled = true;
                    CurrentLCDPage = LCDPage.GifImg;
                    Grid_HardwareMonitor.Visibility = Visibility.Hidden;
                    Grid_SystemClock.Visibility = Visibility.Hidden;
                    Grid_Weather.Visibility = Visibility.Hidden;

                    LCD_Video.Stop();
                    LCD_Video.Close();
                    LCD_Video.Visibility = Visibility.Hidden;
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

                    // The thumbnail selection is queued through the dispatcher so it runs after
                    // this handler has finished and the GIF grid is visible. StartNew only hands
                    // the work to a pool thread that posts it back to the UI thread.
                    Task.Factory.StartNew(() =>
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Grid_GifImg.Visibility = Visibility.Visible;

                            // Index 0 is excluded from the "keep current selection" branch. Any
                            // index outside 1 to Count-1 falls back to 1, which assumes
                            // WrapPanelImgV holds at least two children.
                            if ((CurrentGifIndex > 0) && (CurrentGifIndex < WrapPanelImgV.Children.Count))
                            {
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                                bEditCheck = false;
                            }
                            else
                            {
                                /* 預設顯示第 1 張靜態圖(index[1]) */
                                CurrentGifIndex = 1;
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                                bEditCheck = false;
                            }
                        }));
                    });

                    bEditCheck = false;
                    break;

                case "RadioButton_Clock":
                    CurrentLCDPage = LCDPage.Clock;
                    Button_Apply.IsEnabled = true;
                    Grid_HardwareMonitor.Visibility = Visibility.Hidden;
                    Grid_GifImg.Visibility = Visibility.Hidden;
                    Grid_SystemClock.Visibility = Visibility.Visible;
                    Grid_Weather.Visibility = Visibility.Hidden;

                    LCD_Video.Stop();
                    LCD_Video.Close();
                    LCD_Video.Visibility = Visibility.Hidden;

                    LCD_previewV.Source = null;
                    HardwareMonitor_Rect.Fill = Brushes.Transparent;
                    HardwareMonitor_title.Source = null;

                    HardwareMonitor_1.Source = null;
                    HardwareMonitor_point.Source = null;
                    HardwareMonitor_2.Source = null;
                    HardwareMonitor_3.Source = null;
                    HardwareMonitor_4.Source = null;
                    HardwareMonitor_unit.Source = null;

                    // Same uncheck/recheck trick as the hardware monitor case, choosing the clock
                    // style whose Uid equals CurrentClockType.
                    foreach (RadioButton item in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
                    {
                        if (item.Uid.Equals(CurrentClockType.ToString()))
                        {
                            item.IsChecked = false;
                            item.IsChecked = true;
                            break;
                        }
                    }
                    bEditCheck = false;
                    break;

                case "RadioButton_Weather":

                    CurrentLCDPage = LCDPage.Weather;
                    Button_Apply.IsEnabled = true;
                    Grid_HardwareMonitor.Visibility = Visibility.Hidden;
                    Grid_GifImg.Visibility = Visibility.Hidden;
                    Grid_SystemClock.Visibility = Visibility.Hidden;
                    Grid_Weather.Visibility = Visibility.Visible;

                    LCD_Video.Stop();
                    LCD_Video.Close();
                    LCD_Video.Visibility = Visibility.Hidden;

                    HardwareMonitor_Rect.Fill = Brushes.Transparent;
                    HardwareMonitor_title.Source = null;

                    HardwareMonitor_1.Source = null;
                    HardwareMonitor_point.Source = null;
                    HardwareMonitor_2.Source = null;
                    HardwareMonitor_3.Source = null;
                    HardwareMonitor_4.Source = null;
                    HardwareMonitor_unit.Source = null;

                    // With weather enabled, the weather-on view is shown and bUpdateWeather is
                    // raised. The current animation is stopped and cleared before a new one is
                    // created, so two parsers never draw into Canvas_CGIFParseV at once.
                    if (ToggleButton_Weather.IsChecked == true)
                    {
                        Image_Weather_Location.Visibility = Visibility.Visible;

                        Grid_WeatherOn.Visibility = Visibility.Visible;
                        Grid_WeatherOff.Visibility = Visibility.Hidden;

                        bUpdateWeather = true;

                        /* Weather 預設值會顯示 weather_s_01.gif*/
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        LCD_previewV.Source = null;

                        // The 100 ms sleep runs on a pool thread, so the UI is not blocked. The
                        // CGIFParse setup is then dispatched back because it attaches to
                        // Canvas_CGIFParseV, a UI element that must be touched on the UI thread.
                        Task.Factory.StartNew(() =>
                        {
                            Thread.Sleep(100);
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _CGIFParseV = new CGIFParse();
                                _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + @"\Live Weather", "weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                                _CGIFParseV.Start();
                            }));
                        });
                    }
                    else
                    {
                        // With weather disabled, the toggle's Unchecked handler is called directly
                        // with null arguments to reuse its "weather off" layout; that handler must
                        // not depend on sender or e.
                        ToggleButton_Weather_Unchecked(null, null);
                    }
                    bEditCheck = false;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Agree Weather pop-up window's Handler
        /// <summary>
        /// Accepting the weather notice opens the Windows location privacy page, switches the panel
        /// to the weather-on view and starts the default weather animation after the same short
        /// delay used elsewhere.
        /// </summary>
        private void Button_WeatherAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
            //Open Location setting page
            LinkToPrivacySetting();

            Canvas_POPWindow_WeatherAlarm.Visibility = Visibility.Hidden;
            Image_Weather_Location.Visibility = Visibility.Visible;

            Grid_WeatherOn.Visibility = Visibility.Visible;
            Grid_WeatherOff.Visibility = Visibility.Hidden;

            /* Weather 預設值會顯示 weather_s_01.gif*/
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + @"\Live Weather", "weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }));
            });
        }

        // Open Location settings
        public async Task LinkToPrivacySetting()
        {
            await global::Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-location"));
        }

        /// <summary>
        /// Re-tests connectivity and swaps the pop-up's contents. When online it shows the privacy
        /// text and Yes button; when offline it keeps the "check network" text and this reconnect
        /// button visible for another try.
        /// </summary>
        private void Button_Weather_Reconnect_Click(object sender, RoutedEventArgs e)
        {
            //Check network
            bGetNetworkStatus = GetNetworkStatus();

            if (bGetNetworkStatus == true)
            {
                Button_Yes.Visibility = Visibility.Visible;
                Weather_Privacy.Visibility = Visibility.Visible;
                Weather_ConfirmTheNetwork.Visibility = Visibility.Hidden;
                Button_Weather_Reconnect.Visibility = Visibility.Hidden;
            }
            else
            {
                Button_Yes.Visibility = Visibility.Hidden;
                Weather_Privacy.Visibility = Visibility.Hidden;
                Weather_ConfirmTheNetwork.Visibility = Visibility.Visible;
                Button_Weather_Reconnect.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Declining the weather notice turns the toggle off and runs its Unchecked handler
        /// explicitly, so the off layout is applied even if setting IsChecked alone did not trigger
        /// it.
        /// </summary>
        private void Button_WeatherAlarm_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_WeatherAlarm.Visibility = Visibility.Hidden;
            ToggleButton_Weather.IsChecked = false;
            ToggleButton_Weather_Unchecked(null, null);
        }
        #endregion

        #region Brightness Controller event handler

        /// <summary>
        /// Called with the slider's value and stages it in TempBright without applying it. The
        /// label shows the value times ten as a percentage, so 7 reads as "70%".
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;
            Button_Brightness.Content = TryFindResource("T_String_Brightness") as string + ": " + (value * 10).ToString() + "%";
        }
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel discards the staged value by moving the slider back to the last committed
            // CurrentBright.
            Slider_Brightness.SetFeedBackValue(CurrentBright);
        }

        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled for about 100 ms after a click, so rapid repeat clicks
            // cannot send overlapping brightness commands.
            Button_Brightness_OK.IsEnabled = false;

            // Commits the staged value and sends it with a "Brightness_Apply" flag of 1. Both
            // values go out as DWord settings through SetRegValue.
            CurrentBright = TempBright;
            SetRegInt(MEG_HMI_Path, "Brightness", CurrentBright);
            SetRegInt(MEG_HMI_Path, "Brightness_Apply", 1);

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Button_Brightness_OK.IsEnabled = true;
                }));
            });
        }

        #endregion

        #region LCD Data display
        /// <summary>
        /// Shows one of the bundled default items for CurrentGifIndex. Indexes 1 and 2 are still
        /// PNGs shown in LCD_previewV, and 3 to 6 are MP4 files played in LCD_Video. Any other
        /// index leaves the preview empty after the reset below.
        /// </summary>
        public void ShowDefaultImage()
        {
            LCD_Video.Visibility = Visibility.Hidden;
            LCD_Video.Stop();
            LCD_Video.Close();

            FileStream imgstream = null;
            BitmapImage bmpImg = new BitmapImage();
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            LCD_previewV.Source = null;
            // The GIF canvas is reset to a 282 by 470 portrait area each time, matching the
            // vertical preview.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;

            switch (CurrentGifIndex)
            {
                case 1:
                    imgstream = new FileStream(ImagePath + @"\Video_GIF_Image\mb_default_img_s_01.png", FileMode.Open, FileAccess.Read);
                    bmpImg = new BitmapImage();
                    bmpImg.BeginInit();
                    // OnLoad makes the bitmap read the whole stream during EndInit, which is why
                    // the stream can be closed right after without losing the image.
                    bmpImg.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImg.StreamSource = imgstream;
                    bmpImg.EndInit();
                    LCD_previewV.Source = bmpImg;

                    imgstream.Close();
                    break;
                case 2:
                    imgstream = new FileStream(ImagePath + @"\Video_GIF_Image\mb_default_img_s_02.png", FileMode.Open, FileAccess.Read);
                    bmpImg = new BitmapImage();
                    bmpImg.BeginInit();
                    bmpImg.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImg.StreamSource = imgstream;
                    bmpImg.EndInit();
                    LCD_previewV.Source = bmpImg;

                    imgstream.Close();
                    break;
                case 3:
                    LCD_Video.Source = new Uri(System.IO.Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_video_s_01.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                case 4:
                    LCD_Video.Source = new Uri(System.IO.Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_video_s_02.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                case 5:
                    LCD_Video.Source = new Uri(System.IO.Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_gif_s_01.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
                case 6:
                    LCD_Video.Source = new Uri(System.IO.Path.Combine(ImagePath + @"\Video_GIF_Image", "mb_default_gif_s_02.mp4"));
                    LCD_Video.Play();
                    LCD_Video.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Shows a user-chosen item. "AVI" plays FilePath in LCD_Video. "GIF" animates FilePath
        /// into the canvas for the vertical layout only. Any other format copies the already-loaded
        /// thumbnail at Index in WrapPanelImgV into LCD_previewV. The "H" direction does nothing in
        /// either branch.
        /// </summary>
        public void ShowUserImage(String direct, Int32 Index, String FileFormat, String FilePath)
        {
            LCD_Video.Visibility = Visibility.Hidden;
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
                            // As with the weather animation, a new CGIFParse is created on the UI
                            // thread after a short delay, replacing the one stopped at the top of
                            // this method.
                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(100);
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    _CGIFParseV = new CGIFParse();
                                    _CGIFParseV.SetGIFAnimation(FilePath, Canvas_CGIFParseV, false, true, 10);
                                    _CGIFParseV.Start();
                                }));
                            });
                            break;
                    }
                    break;
                default:
                    switch (direct)
                    {
                        case "H":
                            break;
                        case "V":
                            // Index must be a valid child position in WrapPanelImgV. The preview
                            // reuses the thumbnail's ImageSource instead of reading the file
                            // again.
                            LCD_previewV.Source = ((UserControl_ImageVideoV)WrapPanelImgV.Children[Index]).ImgView.Source;
                            Canvas_CGIFParseV.Children.Clear();
                            break;
                    }

                    break;
            }
        }

        #endregion

        #region Titlebar dragdrop event handler
        /// <summary>
        /// Drags the currently active application window by the custom title bar. Window.DragMove
        /// only works while the left mouse button is held down, so this handler must run from a
        /// left-button-down event.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e) // Title bar mouse drag window event
        {
            var FormShow = from p in System.Windows.Application.Current.Windows.OfType<System.Windows.Window>() where p.IsActive == true select p;
            var FormTemp = FormShow.SingleOrDefault();
            FormTemp.DragMove();
        }
        #endregion

        #region Registry

        private static string GetRegString(string KeyPath, string KeyName)
        {
            return C_Registry.GetExternKeyValue(KeyPath, KeyName);
        }

        private static int GetRegInt(string KeyPath, string KeyName)
        {
            return C_Registry.GetExternKeyIntValue(KeyPath, KeyName);
        }

        public static void SetRegString(string KeyPath, string KeyName, Object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);
        }

        public static void SetRegInt(string KeyPath, string KeyName, Object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.DWord);
        }

        private static void SetRegValue(string KeyPath, string KeyName, Object KeyValue, RegistryValueKind Kind)
        {
            // Packs the request as "path;name;kind;value" text. Kind is the numeric
            // RegistryValueKind, String = 1 and DWord = 4, so SetRegInt(p, "Brightness", 7) sends
            // "p;Brightness;4;7". A null value contributes nothing after the last separator.
            string Param = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString() + ";" + (KeyValue != null ? KeyValue.ToString() : null);
            byte[] ParamBuffer = System.Text.Encoding.UTF8.GetBytes(Param);

            // DataCenter.CMD_LanneRia is a shared static buffer. Array.Resize keeps its first
            // bytes, so bytes 0 and 1 carry over from the existing array, byte 2 is set to 0, and
            // the UTF-8 text fills the rest from offset 3. Every call overwrites the buffer used
            // by the previous one.
            System.Array.Resize(ref DataCenter.CMD_LanneRia, 3 + ParamBuffer.Length);
            DataCenter.CMD_LanneRia[2] = 0;
            System.Array.Copy(ParamBuffer, 0, DataCenter.CMD_LanneRia, 3, ParamBuffer.Length);

            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LanneRia);
        }
        #endregion

        #region Image library

        /// <summary>
        /// Before adding an image, counts the files already in BasePath\LCD\Image plus dire (dire
        /// "V" gives ...\LCD\ImageV\). At ten or more it raises the alarm panel with ("Image",
        /// dire); below ten it opens the add menu directly.
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            if (Directory.Exists(BasePath + "\\LCD\\ImageV"))
            {
                int FilesCount = Directory.GetFiles(BasePath + "\\LCD\\Image" + dire + "\\").Length;

                if (FilesCount >= 10)
                {
                    Panel_ImageAlarm.SetPara("Image", dire);
                    Panel_ImageAlarm.Visibility = Visibility.Visible;
                }
                else
                {
                    Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Called when the image-limit alarm closes. bDelete is stored in bReplaceOldest for the
        /// add step that follows. The add menu opens only for the "Image" function with bDelete
        /// true; otherwise the add is abandoned.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            bReplaceOldest = bDelete;
            if ((function == "Image") && bDelete)
            {
                Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
            }
        }

        #endregion
    }
}
