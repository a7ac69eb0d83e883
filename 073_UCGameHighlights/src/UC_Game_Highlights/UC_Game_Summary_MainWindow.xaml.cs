/*
 * Lists recorded matches and their videos for supported games, read from the shared static
 * _overwolfObj, once install and version checks pass. Selection flows through SelectGameIndex,
 * MatchIndex and VideoIndex along updateMatchInformation, MatchSelectEvent, VideoSelectEvent and
 * MatchVideoTimeLine, and the event-filter checkboxes narrow each step. A registry watcher
 * delivers underscore-separated commands on a worker thread, and these are marshalled to the UI
 * thread. Deletes take two steps: a handler stores the target ids and opens a confirmation
 * overlay, and the confirm button turns them into a JSON command. A MediaElement plays the chosen
 * clip, kept in step with the slider by a 10 ms timer and with the full-screen view through
 * syncVideoTime.
 */
using Microsoft.Win32;
using Overwolf_PELRAVEL_companion;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Management;
using System.Globalization;
using System.Windows.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using static UC_Game_Highlights.DataCenter;
using Windows.Storage;
using Windows.System;
using System.Text;
using System.Threading;

namespace UC_Game_Highlights
{
    /// <summary>
    /// UC_Game_Summary_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Game_Summary_MainWindow : UserControl
    {
        //共用物件
        private DispatcherTimer timerVideoTime;
        /// <summary>
        /// The LCID picks which language and style XAML is loaded, and it is later turned into a
        /// CultureInfo for date text. The constructor drops it to 1033 when the language file for
        /// the reported LCID can't be loaded, so styles and date formats follow the same fallback.
        /// </summary>
        public uint iSystemDefaultLangID = PlatformInfo.DisplayLCID;
        /// <summary>
        /// Because the field is static, one value serves every instance. The constructor replaces
        /// this built-in default with the registry "Version" value under the Game Highlights
        /// component key whenever that value is present and non-empty.
        /// </summary>
        public static System.Version GameHighlightsVersion = new Version("1.0.0.8");
        /// <summary>
        /// Created once in the constructor. Bt_GS_VideoFull_Click replaces it when the existing
        /// view is no longer active. It reports playback state back through syncVideoTime.
        /// </summary>
        public UC_VideoFullScreen _UC_VideoFullScreen;
        public UC_Settings_Page _UC_Settings_Page;
        /// <summary>
        /// Started at the end of the constructor and stopped, disposed and cleared only by Release.
        /// Unloading the control leaves it running.
        /// </summary>
        public ManagementEventWatcher outputDataWatcher = null;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();
        /// <summary>
        /// Static and shared by every instance. Its dOverwolfGameMatchList is keyed by game id, and
        /// each value holds that game's matches. The code here walks both levels by position with
        /// ElementAt, so enumeration order decides which match counts as first or last.
        /// </summary>
        public static OverwolfObj _overwolfObj = new OverwolfObj(PlatformInfo.Path_Reg_Root);
       
        /// <summary>
        /// One-shot guard for the game combobox. Code that changes the selection itself sets this
        /// to false first. Cb_GS_game_list_SelectionChanged then only sets it back to true instead
        /// of rebuilding, which keeps updateMatchInformation from re-entering itself.
        /// </summary>
        private bool bIsComboBoxSelectionChanged_NeedUpdate = true;
        /// <summary>
        /// Position in cb_GS_game_list of the chosen game, or -1 when none has been chosen.
        /// updateMatchInformation falls back to 0 when it is -1 or past the end of the list.
        /// </summary>
        private int SelectGameIndex = -1;
        /// <summary>
        /// A display position in ScrollViewer_MatchInfoList_Child, not a dictionary position. The
        /// list is built newest-first, so 0 is the last entry of the game's match dictionary. -1
        /// means no match is selected.
        /// </summary>
        private int MatchIndex = -1;
        /// <summary>
        /// Position of the current video in ScrollViewer_VideoList_Child, which holds only the
        /// videos that passed the type and event filters. Share, full-screen and delete handlers
        /// index that strip with it.
        /// </summary>
        private int VideoIndex = -1;

        /// <summary>
        /// Pending delete target, held while the confirmation overlay is open, and
        /// Bt_apply_to_delete_Click picks its action from all three fields. A game id with an empty
        /// match id and a video of -1 deletes the whole game. A match id with a video of -1 deletes
        /// one match. A video index of 0 or more deletes one video. Every close path resets the
        /// three fields to "", "" and -1.
        /// </summary>
        private string DeleteGameId = "";
        private string DeleteMatchId = "";
        private int DeleteVideoId = -1;
        public string OverwolfDownloadUrl = "";

        /// <summary>
        /// Set when a press on the slider pauses a playing video, so that
        /// TimelineSlider_MouseLeftButtonUp knows to resume playback after the seek.
        /// </summary>
        private bool bPrePlaying = false;
        /// <summary>
        /// Written by PELRAVELCompanionChecking and read right after it: on the UI thread in
        /// StartContent and on the worker thread in the Discover retry loop. It is true only when
        /// the host checks passed but the companion entry's version is too old.
        /// </summary>
        private bool IsOverwolfNeedUpdate = false;

        /// <summary>
        /// Dispatcher.Invoke takes a plain Delegate, so method groups are cast to these typed
        /// delegates before being queued. The int form carries the Discover countdown and status
        /// codes to Update_Bt_GS_Overwolf_Checking_Discover.
        /// </summary>
        private delegate void TimerDispatcherDelegate();
        private delegate void TimerDispatcherDelegate2(string s);
        private delegate void TimerDispatcherDelegates(int i);

         /// <summary>
         /// Game ids the UI will list, with their display names. updateMatchInformation skips any
         /// game whose id is not a key here and uses the name for the combobox text and tooltip.
         /// The same ids pick the event-filter layout and the "gi_" icon resource key.
         /// </summary>
         public Dictionary<string, string> dicSupportGameID = new Dictionary<string, string>
         {
             { "21216", "Fortnite" },
             { "21566", "Apex Legends" },
             { "5426", "League of Legends" },
             { "21640", "Valorant" },
             { "10906", "PLAYERUNKNOWN'S BATTLEGROUNDS" },
             { "10844", "Overwatch" },
             { "10624", "Heroes of the Storm" },
             { "10826", "Tom Clancy's Rainbow Six Siege" }, 
             { "7314", "Dota II"}
         };

         /// <summary>
         /// A second table keyed by GUID-form strings. Each entry pairs one of the same game ids
         /// with its name in a GameInfo record.
         /// </summary>
         public Dictionary<string, GameInfo> dicSupportGameInfos = new Dictionary<string, GameInfo>
         {
            { "95324862-6f3f-47ab-a988-a97cae784162", new GameInfo("21216", "Fortnite") },
            { "95324862-6f3f-47ab-a988-a97cae784163", new GameInfo("21566", "Apex Legends") },
            { "95324862-6f3f-47ab-a988-a97cae784164", new GameInfo("5426", "League of Legends") },
            { "95324862-6f3f-47ab-a988-a97cae784166", new GameInfo("21640", "Valorant") },
            { "95324862-6f3f-47ab-a988-a97cae784167", new GameInfo("10906", "PLAYERUNKNOWN'S BATTLEGROUNDS") },
            { "95324862-6f3f-47ab-a988-a97cae784169", new GameInfo("10844", "Overwatch") },
            { "95324862-6f3f-47ab-a988-a97cae78416a", new GameInfo("10624", "Heroes of the Storm") },
            { "95324862-6f3f-47ab-a988-a97cae78416b", new GameInfo("10826", "Tom Clancy's Rainbow Six Siege") },
            { "95324862-6f3f-47ab-a988-a97cae78416c", new GameInfo("7314", "Dota II")}
         };

        /// <summary>
        /// Order matters here. InitializeComponent must run first so the named elements exist. The
        /// language dictionary must be resolved before the style one, because a failed language
        /// load rewrites the LCID that the style lookup uses. The slider hooks need the templates
        /// applied before they can reach template parts.
        /// </summary>
        public UC_Game_Summary_MainWindow()
        {
            InitializeComponent();

            //Initialize Language
            try
            {
                // Setting Source loads the dictionary at once, so a culture with no bundled file
                // throws here. For example, LCID 1041 asks for Resources/Langs/1041.xaml, and if
                // that file isn't there the catch switches to 1033.
                resLanguageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Game Highlights;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    // The LCID changes only after the 1033 file has loaded, so a failure here
                    // leaves the original value in place.
                    resLanguageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception) { }
            }

            // The dictionary is merged into this control's own resources, which is where
            // FindResource resolves string keys such as "Str_GS_Games".
            if (resLanguageDictionary.Source != null) { this.Resources.MergedDictionaries.Add(resLanguageDictionary); }

            //Initialize Custom Style
            try
            {
                // Uses the LCID as the language step left it, so a language fallback to 1033 also
                // pulls in the 1033 style file.
                resCustomStyleDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Game Highlights;Component/Resources/Custom/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    // Falls back to the 1033 style without touching iSystemDefaultLangID.
                    resCustomStyleDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Game Highlights;Component/Resources/Custom/1033.xaml"), UriKind.RelativeOrAbsolute);
                }
                catch (Exception) { }
            }

            if (resCustomStyleDictionary.Source != null) { this.Resources.MergedDictionaries.Add(resCustomStyleDictionary); }

            try
            {
                // Picks the image set from the platform code, and several codes share a file.
                // Codes 1, 6 and 21 load the same file, as do 2, 5 and 22; so do 13 and 15, and 14
                // and 16. A code not listed, such as 0 or 17 to 20, leaves Source unset, and no
                // image dictionary is merged.
                if (PlatformInfo.UI_Platform == 1)
                {
                    //Gaming
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 2)
                {
                    //Prestige
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 3)
                {
                    //EVA Dark
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 4)
                {
                    //EVA Light
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 5)
                {
                    //Stem
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 6)
                {
                    //PELRAVEL Gaming 2022
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 7)
                {
                    //High Contrast 2022
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 8)
                {
                    //NORDEVEX 2022
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 9)
                {
                    //MLG 2022
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/MLG.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 10)
                {
                    //MH 2023
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/MH.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 11)
                {
                    //STALKER2 2023
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 12)
                {
                    //ToyStory
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 13)
                {
                    //MLG_S_Light (MSP Gaming 2024)
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 14)
                {
                    //MLG_S_Dark (MSP Gaming 2024)
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 15)
                {
                    //MAG_S_Light
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 16)
                {
                    //MAG_S_Dark
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 21)
                {
                    //Gaming_UI_v2.0
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (PlatformInfo.UI_Platform == 22)
                {
                    //Prestige_UI_v2.0
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                // When loading the chosen image set throws, this falls back to the file that codes
                // 2, 5 and 22 use.
                resImageDictionary.Source = new Uri("pack://application:,,,/UC_Game Highlights;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }

            if (resImageDictionary.Source != null) { this.Resources.MergedDictionaries.Add(resImageDictionary); }

            // Created up front so _UC_VideoFullScreen is not null when the full-screen button is
            // first pressed. syncVideoTime is the callback through which the view hands position,
            // volume, mute and play state back.
            _UC_VideoFullScreen = new UC_VideoFullScreen(this, new EventHandler(syncVideoTime));
            // The 10 ms interval keeps the slider and time label close to the player position
            // during playback. The timer starts on play and stops on pause, stop, end of media and
            // presses on the slider.
            timerVideoTime = new DispatcherTimer();
            timerVideoTime.Interval = TimeSpan.FromMilliseconds(10);
            timerVideoTime.Tick += timerVideoTime_Tick;

            // handledEventsToo is true because the Slider marks mouse button events as handled. A
            // plain += subscription would never see the press or release that this code uses to
            // pause and seek.
            timelineSlider.AddHandler(Slider.MouseLeftButtonUpEvent, new MouseButtonEventHandler(TimelineSlider_MouseLeftButtonUp), true);
            timelineSlider.AddHandler(Slider.MouseLeftButtonDownEvent, new MouseButtonEventHandler(TimelineSlider_MouseLeftButtonDown), true);
            // ApplyTemplate builds the visual tree now, so FindName can locate PART_Track; before
            // that the template parts don't exist and the cast would give null. The thumb is then
            // hooked so that a press that starts on the track and slides onto the thumb can become
            // a real drag in thumb_MouseEnter.
            timelineSlider.ApplyTemplate();
            (timelineSlider.Template.FindName("PART_Track", timelineSlider) as System.Windows.Controls.Primitives.Track).Thumb.MouseEnter += new System.Windows.Input.MouseEventHandler(thumb_MouseEnter);

            // Registered with handledEventsToo for the same reason as the timeline slider, so
            // releasing after a volume drag applies the final value.
            volumeSlider.AddHandler(Slider.MouseLeftButtonUpEvent, new MouseButtonEventHandler(volumeSlider_MouseLeftButtonUp), true);
            volumeSlider.ApplyTemplate();

            // The settings page gets a back-reference to this control and lives inside
            // cv_Settings_Page. Bt_GS_Settings_Click and CloseSubPage toggle that container's
            // visibility.
            _UC_Settings_Page = new UC_Settings_Page(this);
            cv_Settings_Page.Children.Add(_UC_Settings_Page);

            // WQL string literals need every backslash doubled, so the registry root has its
            // separators doubled before the fixed tail is added: a root of SOFTWARE\X becomes
            // SOFTWARE\\X. The query watches the single value "Output" under the Service key in
            // HKEY_LOCAL_MACHINE.
            WqlEventQuery query = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE " +
                                @"Hive='HKEY_LOCAL_MACHINE' AND " +
                                @"KeyPath='" + PlatformInfo.Path_Reg_Root.Replace(@"\",@"\\") + @"\\Component\\Game Highlights\\Service' AND " +
                                @"ValueName='Output'");
            outputDataWatcher = new ManagementEventWatcher(query);
            // EventArrived is raised on a WMI worker thread, which is why updateInformation pushes
            // every UI change through the Dispatcher.
            outputDataWatcher.EventArrived += new EventArrivedEventHandler(updateInformation);
            outputDataWatcher.Start();

            // Read through the 32-bit registry view. The value must be a string, because the
            // result is cast to string below.
            object objDIsplayVersion = RegistryReadValue(RegistryHive.LocalMachine, PlatformInfo.Path_Reg_Root + "\\Component\\Game Highlights", "Version", RegistryView.Registry32);
            if (objDIsplayVersion != null)
            {
                string strDisplayVersion = (string)objDIsplayVersion;
                if (strDisplayVersion != string.Empty && strDisplayVersion != "")
                { GameHighlightsVersion = new System.Version(strDisplayVersion); }
            }

        }

        /// <summary>
        /// The handler uses nothing from the event itself. Instead it re-reads the "Output" value
        /// and treats it as a command: underscore-separated tokens whose first token names the
        /// action. Action names are matched with a case-insensitive substring test, so
        /// "UPDATE-GAMES" also matches. This runs on the watcher's thread, and every UI touch goes
        /// through the Dispatcher.
        /// </summary>
        public void updateInformation(object sender, EventArgs e)
        {
            object objValue = RegistryReadValue(RegistryHive.LocalMachine, PlatformInfo.Path_Reg_Root + "\\Component\\Game Highlights\\Service", "Output", RegistryView.Registry32);
            if (objValue != null)
            {
                // For example, "update-video_5426_other" splits into "update-video", "5426" and
                // "other". Any underscore inside an id would split it further.
                string[] CmdStr = ((string)objValue).Split('_');

                // String.Split returns at least one element, so this test always passes. The real
                // guards are the Length checks inside each branch.
                if (CmdStr.Length > 0)
                {
                    if (CmdStr[0].IndexOf("update-video", StringComparison.InvariantCultureIgnoreCase) >= 0)//param: update-video_guid_1
                    {
                        if (CmdStr.Length >= 3)
                        {
                            // Refreshes the shared game-match dictionary before looking up the
                            // game id, so the positions found below match the dictionary that
                            // updateMatchInformation will read.
                            _overwolfObj.updateOverwolfGameMatchList();

                            int iSelectGameIndex = -1;
                            // Linear scan for the position of the game id token. Keys are unique,
                            // so at most one position is recorded. If no key matches,
                            // SelectGameIndex and MatchIndex keep their values.
                            for (int i = 0; _overwolfObj.dOverwolfGameMatchList.Count > i; i++)
                            {
                                try
                                {
                                    if (_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key == CmdStr[1])
                                    {
                                        iSelectGameIndex = i;
                                    }
                                }
                                catch { continue; }
                            }

                            if (iSelectGameIndex >= 0)
                            {
                                SelectGameIndex = iSelectGameIndex;

                                // With "other" as the third token, MatchIndex becomes Count - 1 of
                                // that game's entries. The match list is displayed newest-first,
                                // so display position Count - 1 is the item built from the
                                // dictionary's first entry; with 5 entries that is display index
                                // 4. Any other token gives -1, which later selects display index
                                // 0, the dictionary's last entry.
                                if (CmdStr[2] == "other")
                                {
                                    if (_overwolfObj.dOverwolfGameMatchList.ElementAt(iSelectGameIndex).Value.Count > 0)
                                    {
                                        MatchIndex = _overwolfObj.dOverwolfGameMatchList.ElementAt(iSelectGameIndex).Value.Count - 1;
                                    }
                                    else
                                    {
                                        MatchIndex = -1;
                                    }
                                }
                                else
                                {
                                    MatchIndex = -1;
                                }
                            }

                            // Invoke is synchronous, so the watcher thread waits until the rebuild
                            // finishes on the UI thread. The ?. skips the call when no Dispatcher
                            // is available.
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegate)this.updateMatchInformation);
                        }
                        else if (CmdStr.Length == 2)
                        {
                            // A two-token command refreshes the data and drops the match choice
                            // but keeps the current game selected.
                            _overwolfObj.updateOverwolfGameMatchList();

                            MatchIndex = -1;

                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegate)this.updateMatchInformation);
                        }
                    }
                    else if (CmdStr[0].IndexOf("update-games", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // The settings page may not exist yet, so each of these update commands
                        // checks it before forwarding to the matching refresh method on the UI
                        // thread.
                        if (_UC_Settings_Page != null)
                        {
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegate)_UC_Settings_Page.GameDataUpdate);
                        }
                    }
                    else if (CmdStr[0].IndexOf("update-capture", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (_UC_Settings_Page != null)
                        {
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegate)_UC_Settings_Page.CaptureDataUpdate);
                        }
                    }
                    else if (CmdStr[0].IndexOf("update-storage", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    { 
                        if (_UC_Settings_Page != null)
                        {
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegate)_UC_Settings_Page.StorageDataUpdate);
                        }
                    }
                    else if (CmdStr[0].IndexOf("update-not-handshak", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // The companion message is shown only when the install and version checks
                        // pass. The target surface is decided inside the dispatched delegate,
                        // because visibility must be read on the UI thread. It is the settings
                        // page if that is visible, otherwise the full-screen view if visible,
                        // otherwise this control's own error overlay.
                        if (PELRAVELCompanionChecking())
                        {
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (System.Action)delegate ()
                            {
                                if (_UC_Settings_Page != null && cv_Settings_Page.Visibility == Visibility.Visible)
                                {
                                    _UC_Settings_Page.ErrorMsgUpdate((string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Ready"));
                                }
                                else if (_UC_VideoFullScreen != null && _UC_VideoFullScreen.Visibility == Visibility.Visible)
                                {
                                    _UC_VideoFullScreen.ErrorMsgUpdate((string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Ready"));
                                }
                                else
                                {
                                    ErrorMsgUpdate((string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Ready"));
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty message is ignored. Otherwise the overlay is shown and the main window is told
        /// to show its mask. The text is also set as the automation name and focused, so keyboard
        /// and screen-reader users land on it. Bt_Error_Message_Close_Click undoes both the overlay
        /// and the mask.
        /// </summary>
        public void ErrorMsgUpdate(string msg)
        {
            if (msg != "")
            {
                cv_Error_Message.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                tb_Error_Message.Text = msg;
                tb_Error_Message.SetValue(AutomationProperties.NameProperty, msg);
                tb_Error_Message.Focusable = true;
                tb_Error_Message.Focus();
            }
        }

        /// <summary>
        /// The Tag holds the URL string placed there by the -3 case of
        /// Update_Bt_GS_Overwolf_Checking_Discover. Closing the overlay resets it to "".
        /// </summary>
        private void Bt_Error_Message_hyperlink_Click(object sender, RoutedEventArgs e)
        {
            HyperLink((string)bt_Error_Message_hyperlink.Tag);
        }

        /// <summary>
        /// async void with a catch-all. A malformed or empty string makes the Uri constructor throw
        /// inside the try, so the click does nothing.
        /// </summary>
        public async void HyperLink(string _url)
        {
            try
            {
                await Launcher.LaunchUriAsync(new System.Uri(_url));
            }
            catch
            { }
        }

        /// <summary>
        /// Rebuilds the whole browsing view from _overwolfObj: the game combobox, the chosen game,
        /// the per-game filter layout, that game's match list and finally a match selection. The
        /// selection cascades into MatchSelectEvent, VideoSelectEvent and MatchVideoTimeLine. It
        /// must run on the UI thread, so callers on other threads go through the Dispatcher.
        /// </summary>
        public void updateMatchInformation()
        {
            //Update Match Items
            if (ScrollViewer_MatchInfoList_Child != null)
            {
                // The match list is emptied first, so a rebuild that returns early or finds no
                // data leaves no stale match items behind.
                ScrollViewer_MatchInfoList_Child.Children.Clear();

                if (_overwolfObj.dOverwolfGameMatchList != null && _overwolfObj.dOverwolfGameMatchList.Count > 0)
                {
                    // Starts from the "no game" look, with the picker hidden and a plain
                    // background. It switches to the populated look only after at least one
                    // supported game has been added.
                    Gr_UserGuide.Visibility = Visibility.Hidden;
                    Gr_MainWindow.Visibility = Visibility.Visible;

                    // Items.Clear below changes the selection and raises SelectionChanged.
                    // Clearing the flag first makes the handler swallow that event instead of
                    // calling back into this method.
                    bIsComboBoxSelectionChanged_NeedUpdate = false;

                    cb_GS_game_list.Items.Clear();
                    cb_GS_game_list.IsEnabled = true;
                    cb_GS_game_list.Visibility = Visibility.Hidden;
                    Gr_MainBackground.SetResourceReference(BackgroundProperty, "ImageBrush_PNG_DCv2_bg_nothing");
                    
                    
                    tb_GS_game_list_title.Visibility = Visibility.Hidden;
                    bt_GS_Select_Game.Visibility = Visibility.Hidden;
                    bt_GS_Select_Game.Content = "";
                    
                    // The items were just cleared, so this starts at 0. It is also passed as each
                    // new item's index, so every UC_IconComboBox's index equals its position in
                    // the combobox, and GameAllMatchDeleteEvent relies on that.
                    int iGameCount = cb_GS_game_list.Items.Count;

                    //Update Game List
                    for (int i = 0; i < _overwolfObj.dOverwolfGameMatchList.Count; i++)
                    {
                        // Only games listed in dicSupportGameID get an entry, so the combobox can
                        // hold fewer positions than the dictionary does.
                        if (dicSupportGameID.ContainsKey(_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key))
                        {
                            try
                            {
                                // Looks for an existing entry with the same game id text before
                                // adding one, so a game is never listed twice.
                                bool bFindIconInComboBox = cb_GS_game_list.Items.Cast<UC_IconComboBox>().
                                    Any(cbi => cbi.tb_GS_Game_id.Text == _overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key);

                                if (!bFindIconInComboBox)
                                {
                                    UC_IconComboBox IconComboBox = new UC_IconComboBox(this, cb_GS_game_list, iGameCount, new EventHandler(GameAllMatchDeleteEvent));
                                    IconComboBox.SetValue(AutomationProperties.NameProperty, this.FindResource("Str_GS_Games"));
                                    // The dynamic resource key is built from the id, e.g.
                                    // "gi_5426". If no such resource exists, the icon background
                                    // stays empty rather than throwing.
                                    IconComboBox.cv_GS_Game_Icon.SetResourceReference(BackgroundProperty, "gi_" + _overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key);
                                    IconComboBox.tb_GS_Game_Name.Text = dicSupportGameID[_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key];
                                    IconComboBox.ToolTip = dicSupportGameID[_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key];
                                    IconComboBox.tb_GS_Game_id.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key;

                                    // An "other" bucket is not counted as a match, so a game with
                                    // 4 entries, one of them keyed "other", shows 3.
                                    if (_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.ContainsKey("other"))
                                    {
                                        IconComboBox.tb_GS_Match_Count.Text = (_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.Count - 1).ToString();
                                    }
                                    else
                                    {
                                        IconComboBox.tb_GS_Match_Count.Text = (_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.Count).ToString();
                                    }

                                    if(_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.Count > 0)
                                    {
                                        // Shows the start time of the game's last dictionary entry
                                        // in the "f" pattern (long date, short time) of the UI
                                        // culture. CultureInfo.GetCultureInfo throws for an LCID
                                        // it doesn't know, and the catch below then leaves this
                                        // game out of the list.
                                        IconComboBox.tb_GS_LastMatch_Time.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.ElementAt(_overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.Count - 1).Value.match_start_time.ToString("f", CultureInfo.GetCultureInfo(Convert.ToInt32(iSystemDefaultLangID)));
                                    }
                                    else
                                    {
                                        IconComboBox.tb_GS_LastMatch_Time.Text = "N/A";
                                    }

                                    cb_GS_game_list.Items.Add(IconComboBox);
                                    iGameCount++;
                                }
                                else
                                {
                                    UC_IconComboBox item = cb_GS_game_list.Items.Cast<UC_IconComboBox>().First(cbi => cbi.tb_GS_Game_id.Text == _overwolfObj.dOverwolfGameMatchList.ElementAt(i).Key);
                                    if (item != null)
                                    {
                                        item.tb_GS_Match_Count.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(i).Value.Count.ToString();
                                        iGameCount++;
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                    // Reached when at least one supported game was added. It shows the filter bar,
                    // the picker and the pink background.
                    if (iGameCount > 0)
                    {
                        gr_Filter.Visibility = Visibility.Visible;

                        cb_GS_game_list.Visibility = Visibility.Visible;

                        tb_GS_game_list_title.Visibility = Visibility.Visible;
                        bt_GS_Select_Game.Visibility = Visibility.Visible;
                        Gr_MainBackground.SetResourceReference(BackgroundProperty, "ImageBrush_PNG_DCv2_bg_pink");
                    }

                    // Chooses which game to show. With no earlier choice, the first entry is
                    // taken. A remembered choice still in range is restored, and one past the end
                    // resets to 0. With no entries at all, the guide screen is shown and the
                    // method returns before any filters or matches are built.
                    if (SelectGameIndex == -1 && cb_GS_game_list.Items.Count > 0)
                    {
                        //Default Selected Index = 0
                        SelectGameIndex = 0;
                        bt_GS_Select_Game.Content = ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).tb_GS_Game_Name.Text;

                        // Setting SelectedIndex raises SelectionChanged, so the flag is cleared
                        // first to keep the handler from rebuilding again. The line after
                        // SelectedIndex also marks the item's own visual as selected, separately
                        // from SelectedIndex.
                        bIsComboBoxSelectionChanged_NeedUpdate = false;
                        cb_GS_game_list.SelectedIndex = 0;

                        ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).cb_icon_item.IsSelected = true;
                    }
                    else if (cb_GS_game_list.Items.Count > SelectGameIndex && cb_GS_game_list.SelectedIndex != SelectGameIndex)
                    {
                        //Last Select Game Index
                        bt_GS_Select_Game.Content = ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).tb_GS_Game_Name.Text;

                        bIsComboBoxSelectionChanged_NeedUpdate = false;
                        cb_GS_game_list.SelectedIndex = SelectGameIndex;

                        ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).cb_icon_item.IsSelected = true;
                    }
                    else if(cb_GS_game_list.Items.Count > 0)
                    {
                        //Default Selected Index = 0
                        SelectGameIndex = 0;
                        bt_GS_Select_Game.Content = ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).tb_GS_Game_Name.Text;

                        bIsComboBoxSelectionChanged_NeedUpdate = false;
                        cb_GS_game_list.SelectedIndex = SelectGameIndex;

                        ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).cb_icon_item.IsSelected = true;
                    }
                    else
                    {
                        // Reached only when no supported game was added. The combobox is disabled
                        // so the user can't open an empty list.
                        bIsComboBoxSelectionChanged_NeedUpdate = false;
                        cb_GS_game_list.Items.Clear();
                        cb_GS_game_list.IsEnabled = false;
                        bt_GS_Select_Game.Content = "";
                        Gr_UserGuide.Visibility = Visibility.Visible;
                        Gr_MainWindow.Visibility = Visibility.Hidden;
                        return;
                    }

                    //Update Filter Icons
                    ch_GS_Respawned.Visibility = Visibility.Hidden;
                    // Every per-game event filter is hidden first, and only the selected game's
                    // set is shown again. Later code treats a hidden checkbox as "this event kind
                    // doesn't apply", so its events get no icon and no timeline marker even when
                    // the box is ticked. ch_GS_Other is not part of this reset.
                    ch_GS_Revived.Visibility = Visibility.Hidden;
                    ch_GS_Assist.Visibility = Visibility.Hidden;
                    ch_GS_Victory.Visibility = Visibility.Hidden;
                    ch_GS_Death.Visibility = Visibility.Hidden;
                    ch_GS_Knockedout.Visibility = Visibility.Hidden;
                    ch_GS_Knockout.Visibility = Visibility.Hidden;
                    ch_GS_Kill.Visibility = Visibility.Hidden;

                    if (SelectGameIndex != -1 && cb_GS_game_list.Items.Count > SelectGameIndex)
                    {
                        if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "21216")
                        {
                            ch_GS_Revived.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Victory.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 210, 0);
                            ch_GS_Knockedout.Margin = new Thickness(0, 0, 280, 0);
                            ch_GS_Knockout.Margin = new Thickness(0, 0, 350, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 420, 0);

                            ch_GS_Revived.Visibility = Visibility.Visible;
                            ch_GS_Victory.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Knockedout.Visibility = Visibility.Visible;
                            ch_GS_Knockout.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 490, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 512, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 582, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 652, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "21566")
                        {
                            ch_GS_Respawned.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Revived.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Victory.Margin = new Thickness(0, 0, 210, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 280, 0);
                            ch_GS_Knockedout.Margin = new Thickness(0, 0, 350, 0);
                            ch_GS_Knockout.Margin = new Thickness(0, 0, 420, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 490, 0);

                            ch_GS_Respawned.Visibility = Visibility.Visible;
                            ch_GS_Revived.Visibility = Visibility.Visible;
                            ch_GS_Victory.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Knockedout.Visibility = Visibility.Visible;
                            ch_GS_Knockout.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 560, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 582, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 652, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 722, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "5426")
                        {
                            ch_GS_Assist.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Victory.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 210, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 280, 0);

                            ch_GS_Assist.Visibility = Visibility.Visible;
                            ch_GS_Victory.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 350, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 372, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 442, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 512, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "21640")
                        {
                            ch_GS_Assist.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 210, 0);

                            ch_GS_Assist.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 280, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 302, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 372, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 442, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "10906")
                        {
                            ch_GS_Revived.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Victory.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 210, 0);
                            ch_GS_Knockedout.Margin = new Thickness(0, 0, 280, 0);
                            ch_GS_Knockout.Margin = new Thickness(0, 0, 350, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 420, 0);

                            ch_GS_Revived.Visibility = Visibility.Visible;
                            ch_GS_Victory.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Knockedout.Visibility = Visibility.Visible;
                            ch_GS_Knockout.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 490, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 512, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 582, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 652, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "10844")
                        {
                            ch_GS_Death.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 140, 0);

                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 210, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 232, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 302, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 372, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "10624")
                        {
                            ch_GS_Assist.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 210, 0);

                            ch_GS_Assist.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 280, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 302, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 372, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 442, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "10826")
                        {
                            ch_GS_Victory.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Death.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Knockedout.Margin = new Thickness(0, 0, 210, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 280, 0);

                            ch_GS_Victory.Visibility = Visibility.Visible;
                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Knockedout.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 350, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 372, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 442, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 512, 0);
                        }
                        else if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Key == "7314")
                        {
                            ch_GS_Death.Margin = new Thickness(0, 0, 70, 0);
                            ch_GS_Knockedout.Margin = new Thickness(0, 0, 140, 0);
                            ch_GS_Kill.Margin = new Thickness(0, 0, 210, 0);

                            ch_GS_Death.Visibility = Visibility.Visible;
                            ch_GS_Knockedout.Visibility = Visibility.Visible;
                            ch_GS_Kill.Visibility = Visibility.Visible;

                            br_Filter_line.Margin = new Thickness(0, 0, 280, 0);
                            ch_GS_Video.Margin = new Thickness(0, 0, 302, 0);
                            ch_GS_Highlight.Margin = new Thickness(0, 0, 372, 0);
                            tb_GS_Show_Filter.Margin = new Thickness(0, 0, 442, 0);
                        }

                        //Update Match List
                        int iTempMatchCount = 0;
                        if (!_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ContainsKey("other"))
                        {
                            iTempMatchCount = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.Count;
                        }
                        else
                        {
                            iTempMatchCount = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.Count - 1;
                        }
                        
                        // Builds the match items newest-first by walking the dictionary from its
                        // last entry to its first. loopindex is the display position, passed as
                        // the item's index; i is the dictionary position, passed as match_index.
                        // The title appends the start time as HHmm, so a match starting at 14:05
                        // gets "1405".
                        int loopindex = 0;
                        for (int i = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.Count - 1; i >= 0; i--)
                        {
                            UC_MatchItem MatchItem = new UC_MatchItem(this, loopindex,
                                (string)this.FindResource("Str_GS_Sub_Title") + " " +
                                    _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_start_time.ToString("HHmm"),
                                i, new EventHandler(MatchSelectEvent), new EventHandler(MatchDeleteEvent));

                            // The "other" bucket shows its end time instead of its start time, and
                            // it gets a fixed title.
                            if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_id == "other")
                            {
                                MatchItem.tb_GS_Match_ID.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_id;
                                MatchItem.tb_GS_Match_Start_Time.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_end_time.ToString("G", CultureInfo.GetCultureInfo(Convert.ToInt32(iSystemDefaultLangID)));
                                MatchItem.tb_GS_Match_Title.Text = "Other";
                            }
                            else
                            {
                                MatchItem.tb_GS_Match_ID.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_id;
                                MatchItem.tb_GS_Match_Start_Time.Text = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_start_time.ToString("G", CultureInfo.GetCultureInfo(Convert.ToInt32(iSystemDefaultLangID)));
                                iTempMatchCount = iTempMatchCount - 1;
                            }

                            // Set Video Event
                            if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos != null && _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos.Count > 0)
                            {
                                // These flags let each event kind contribute at most one icon per
                                // match. iEventCount caps the row at four icons across all of the
                                // match's videos.
                                int iEventCount = 0;
                                bool bFine_kill = false;
                                bool bFine_knockout = false;
                                bool bFine_knockedout = false;
                                bool bFine_death = false;
                                bool bFine_victory = false;
                                bool bFine_assist = false;
                                bool bFine_revived = false;
                                bool bFine_respawned = false;
                                bool bFine_other = false;
                                for (int j = 0; _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos.Count > j; j++)
                                {
                                    // Set Icon
                                    if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos.ElementAt(j).events != null &&
                                        _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos.ElementAt(j).events.Count > 0)
                                    {
                                        // Walks the videos and their events in order. The first
                                        // qualifying event of each kind claims that kind's icon.
                                        for (int k = 0; iEventCount < 4 && _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos.ElementAt(j).events.Count > k; k++)
                                        {
                                            string strEvent = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(i).Value.match_video_infos.ElementAt(j).events[k];

                                            // kill
                                            if (bFine_kill == false && ch_GS_Kill.Visibility == Visibility.Visible)
                                            {
                                                // The tests run in this order, and each hit ends
                                                // with continue, so the order sets precedence: an
                                                // event containing both "kill" and "assist" becomes
                                                // a kill icon. All tests are case-sensitive
                                                // substring checks. Once the kill icon is taken, a
                                                // later kill event falls through to the remaining
                                                // tests and, failing them, adds nothing.
                                                if (ch_GS_Kill.IsChecked.Value && (strEvent.Contains("kill") || strEvent.Contains("elimination")))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    // Icons are placed from the left at 500, 400, 300
                                                    // and 200 for the first to fourth icon, so the first
                                                    // one found sits furthest right.
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_kill = true;
                                                    continue;
                                                }
                                            }

                                            // knockout
                                            if (bFine_knockout == false && ch_GS_Knockout.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Knockout.IsChecked.Value && (strEvent.Contains("knockout") || strEvent.Contains("knockdown")))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_knockout = true;
                                                    continue;
                                                }
                                            }

                                            // knockedout
                                            if (bFine_knockedout == false && ch_GS_Knockedout.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Knockedout.IsChecked.Value && (strEvent.Contains("knockedout") || strEvent.Contains("knocked_out")))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_knockedout = true;
                                                    continue;
                                                }
                                            }

                                            // death
                                            if (bFine_death == false && ch_GS_Death.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Death.IsChecked.Value && strEvent.Contains("death"))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_death = true;
                                                    continue;
                                                }
                                            }

                                            // victory
                                            if (bFine_victory == false && ch_GS_Victory.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Victory.IsChecked.Value && strEvent.Contains("victory"))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_victory = true;
                                                    continue;
                                                }
                                            }

                                            // assist
                                            if (bFine_assist == false && ch_GS_Assist.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Assist.IsChecked.Value && strEvent.Contains("assist"))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_assist = true;
                                                    continue;
                                                }
                                            }

                                            // revived
                                            if (bFine_revived == false && ch_GS_Revived.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Revived.IsChecked.Value && strEvent.Contains("revived"))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_revived = true;
                                                    continue;
                                                }
                                            }

                                            // respawned
                                            if (bFine_respawned == false && ch_GS_Respawned.Visibility == Visibility.Visible)
                                            {
                                                if (ch_GS_Respawned.IsChecked.Value && strEvent.Contains("respawned"))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, strEvent, false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_respawned = true;
                                                    continue;
                                                }
                                            }

                                            // other
                                            if (bFine_other == false && ch_GS_Other.Visibility == Visibility.Visible)
                                            {
                                                // The "other" icon goes to the first event that
                                                // contains none of the eleven known fragments, and
                                                // that icon gets an empty event string.
                                                if (ch_GS_Other.IsChecked.Value &&
                                                    !strEvent.Contains("kill") &&
                                                    !strEvent.Contains("elimination") &&
                                                    !strEvent.Contains("knockout") &&
                                                    !strEvent.Contains("knockedout") &&
                                                    !strEvent.Contains("knocked_out") &&
                                                    !strEvent.Contains("knockdown") &&
                                                    !strEvent.Contains("death") &&
                                                    !strEvent.Contains("victory") &&
                                                    !strEvent.Contains("assist") &&
                                                    !strEvent.Contains("revived") &&
                                                    !strEvent.Contains("respawned"))
                                                {
                                                    UC_VideoEventIcon videoEventIcon = new UC_VideoEventIcon(iEventCount, "", false);
                                                    videoEventIcon.Margin = new Thickness(500 - iEventCount * 100, 0, 0, 0);
                                                    MatchItem.cv_GS_Video_Events.Children.Add(videoEventIcon);
                                                    iEventCount++; bFine_other = true;
                                                }
                                            }

                                            // This break and the one after the inner loop are both
                                            // needed to stop scanning once the fourth icon is
                                            // placed.
                                            if (iEventCount >= 4)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    if (iEventCount >= 4)
                                    {
                                        break;
                                    }
                                }

                                // The width follows the icon count, so three icons give a 300 px
                                // canvas.
                                MatchItem.cv_GS_Video_Events.Width = iEventCount * 100;
                            }
                            else
                            {
                                // A match with no videos shows the info text instead of icons.
                                MatchItem.tb_GS_Match_Info.Visibility = Visibility.Visible;
                            }

                            ScrollViewer_MatchInfoList_Child.Children.Add(MatchItem);
                            loopindex = loopindex + 1;
                        }

                        // Sized at 100 px per dictionary entry, an "other" bucket included, so 6
                        // entries give 600.
                        ScrollViewer_MatchInfoList_Child.Height = (double)_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.Count * 100;


                        //Default Selected Index = 0
                        if (ScrollViewer_MatchInfoList_Child.Children.Count > 0)
                        {
                            // MatchIndex is copied and then reset to -1, because MatchSelectEvent
                            // does nothing when the requested item's index equals MatchIndex. The
                            // reset forces the video strip to be rebuilt even when the same match
                            // is chosen again. With no stored choice, display index 0, the newest
                            // entry, is selected.
                            if (MatchIndex >= 0)
                            {
                                int tMatchIndex = MatchIndex;
                                MatchIndex = -1;
                                MatchSelectEvent(ScrollViewer_MatchInfoList_Child.Children[tMatchIndex], new EventArgs());
                            }
                            else
                            {
                                MatchIndex = -1;
                                MatchSelectEvent(ScrollViewer_MatchInfoList_Child.Children[0], new EventArgs());
                            }
                        }
                    }
                }
                else
                {
                    //Update Game List UI
                    bIsComboBoxSelectionChanged_NeedUpdate = false;
                    cb_GS_game_list.Items.Clear();
                    cb_GS_game_list.IsEnabled = false;
                    cb_GS_game_list.Visibility = Visibility.Hidden;
                    Gr_MainBackground.SetResourceReference(BackgroundProperty, "ImageBrush_PNG_DCv2_bg_nothing");
                    tb_GS_game_list_title.Visibility = Visibility.Hidden;
                    bt_GS_Select_Game.Visibility = Visibility.Hidden;
                    bt_GS_Select_Game.Content = "";
                    Gr_UserGuide.Visibility = Visibility.Visible;
                    Gr_MainWindow.Visibility = Visibility.Hidden;
                }

            }
        }

        /// <summary>
        /// sender must be a UC_MatchItem. The call is ignored when its match_index is past the
        /// game's entry count, or when its display index already equals MatchIndex, so clicking the
        /// current match does not reset the strip. Otherwise it records the new MatchIndex and
        /// rebuilds the video strip for that match. It then selects the first video, which also
        /// redraws the timeline.
        /// </summary>
        public void MatchSelectEvent(object sender, EventArgs e)
        {
            //Update Video Items
            if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.Count > ((UC_MatchItem)sender).match_index && MatchIndex != ((UC_MatchItem)sender).index)
            {
                MatchIndex = ((UC_MatchItem)sender).index;
                ((UC_MatchItem)sender).rb_GS_MatchItem.IsChecked = true;
                tb_GS_sub_title.Text = ((UC_MatchItem)sender).tb_GS_Match_Title.Text;

                ScrollViewer_VideoList_Child.Children.Clear();
                gr_TimeLine.Children.Clear();

                int iVideoLoopCount = 0;
                for (int i = 0; i < _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos.Count; i++)
                {
                    // && binds tighter than ||. A video passes when Highlight is ticked and its
                    // type is "HIGHLIGHT", or when Video is ticked and its type is "REPLAY". Any
                    // other type is never listed.
                    if (ch_GS_Highlight.IsChecked == true && _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos[i].videoType == "HIGHLIGHT" ||
                        ch_GS_Video.IsChecked == true && _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos[i].videoType == "REPLAY")
                    {
                        // Set Video
                        bool bVideoItemShow = true;
                        // A video with no rawEvents list passes on its type alone. A video that
                        // has a list, even an empty one, needs at least one event matching a
                        // visible, ticked filter. The fragments are the same ones the match icons
                        // use.
                        if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos[i].rawEvents != null)
                        {
                            bVideoItemShow = false;
                            for (int j = 0; j < _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos[i].rawEvents.Count; j++)
                            {
                                string strEventType = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos[i].rawEvents[j].type;

                                if (ch_GS_Kill.Visibility == Visibility.Visible && ch_GS_Kill.IsChecked.Value && (strEventType.Contains("kill") || strEventType.Contains("elimination")))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Knockout.Visibility == Visibility.Visible && ch_GS_Knockout.IsChecked.Value && (strEventType.Contains("knockout") || strEventType.Contains("knockdown")))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Knockedout.Visibility == Visibility.Visible && ch_GS_Knockedout.IsChecked.Value && (strEventType.Contains("knockedout") || strEventType.Contains("knocked_out")))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Death.Visibility == Visibility.Visible && ch_GS_Death.IsChecked.Value && strEventType.Contains("death"))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Victory.Visibility == Visibility.Visible && ch_GS_Victory.IsChecked.Value && strEventType.Contains("victory"))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Assist.Visibility == Visibility.Visible && ch_GS_Assist.IsChecked.Value && strEventType.Contains("assist"))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Revived.Visibility == Visibility.Visible && ch_GS_Revived.IsChecked.Value && strEventType.Contains("revived"))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Respawned.Visibility == Visibility.Visible && ch_GS_Respawned.IsChecked.Value && strEventType.Contains("respawned"))
                                {
                                    bVideoItemShow = true;
                                }
                                else if (ch_GS_Other.Visibility == Visibility.Visible && ch_GS_Other.IsChecked.Value &&
                                    !strEventType.Contains("kill") &&
                                    !strEventType.Contains("elimination") &&
                                    !strEventType.Contains("knockout") &&
                                    !strEventType.Contains("knockdown") &&
                                    !strEventType.Contains("knockedout") &&
                                    !strEventType.Contains("knocked_out") &&
                                    !strEventType.Contains("death") &&
                                    !strEventType.Contains("victory") &&
                                    !strEventType.Contains("assist") &&
                                    !strEventType.Contains("revived") &&
                                    !strEventType.Contains("respawned"))
                                {
                                    bVideoItemShow = true;
                                }
                            }
                        }

                        if (bVideoItemShow)
                        {
                            // The nine booleans are the effective filter states, each one visible
                            // and ticked. Their fixed order is kill, knockout, knockedout, death,
                            // victory, assist, revived, respawned, other.
                            UC_VideoItem VideoItem = new UC_VideoItem(this, iVideoLoopCount, _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)sender).match_index).Value.match_video_infos[i], new EventHandler(VideoSelectEvent), new EventHandler(VideoDeletetEvent), ch_GS_Kill.Visibility == Visibility.Visible && ch_GS_Kill.IsChecked.Value, ch_GS_Knockout.Visibility == Visibility.Visible && ch_GS_Knockout.IsChecked.Value, ch_GS_Knockedout.Visibility == Visibility.Visible && ch_GS_Knockedout.IsChecked.Value, ch_GS_Death.Visibility == Visibility.Visible && ch_GS_Death.IsChecked.Value, ch_GS_Victory.Visibility == Visibility.Visible && ch_GS_Victory.IsChecked.Value, ch_GS_Assist.Visibility == Visibility.Visible && ch_GS_Assist.IsChecked.Value, ch_GS_Revived.Visibility == Visibility.Visible && ch_GS_Revived.IsChecked.Value, ch_GS_Respawned.Visibility == Visibility.Visible && ch_GS_Respawned.IsChecked.Value, ch_GS_Other.Visibility == Visibility.Visible && ch_GS_Other.IsChecked.Value);
                            ScrollViewer_VideoList_Child.Children.Add(VideoItem);

                            iVideoLoopCount = iVideoLoopCount + 1;
                        }
                    }
                }

                if (ScrollViewer_VideoList_Child.Children.Count > 0)
                {
                    VideoSelectEvent(0, new EventArgs());
                    // Each video item takes a 365 px stride with no gap after the last one, so
                    // three videos give 3 × 365 − 20 = 1075 px. The same 365 drives the scroll
                    // buttons and C_Click.
                    ScrollViewer_VideoList_Child.Width = (double)((ScrollViewer_VideoList_Child.Children.Count * 365) - 20);
                    ScrollViewer_VideoList_Child.Visibility = Visibility.Visible;
                }
                else
                {
                    // When no videos are left after filtering, index 0 fails VideoSelectEvent's
                    // range check. Its else branch then stops the player and shows the not-found
                    // text with "N/A" timeline labels.
                    VideoSelectEvent(0, new EventArgs());
                    ScrollViewer_VideoList_Child.Children.Clear();
                    ScrollViewer_VideoList_Child.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// sender is the UC_MatchItem whose delete button was pressed. Its match_index, a
        /// dictionary position, resolves the match_id to confirm, and the game id is read from the
        /// combobox item at SelectGameIndex. On any exception the overlay, the mask and the pending
        /// ids are reset.
        /// </summary>
        public void MatchDeleteEvent(object sender, EventArgs e)
        {
            try
            {
                if (SelectGameIndex >= 0 && cb_GS_game_list.Items.Count > SelectGameIndex) //Game Index
                {
                    DeleteGameId = ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).tb_GS_Game_id.Text;

                    if (sender != null) //Match Index
                    {
                        int iMatchIndex = ((UC_MatchItem)sender).match_index;
                        if (_overwolfObj.dOverwolfGameMatchList.ContainsKey(DeleteGameId) && _overwolfObj.dOverwolfGameMatchList[DeleteGameId].Values.Count > iMatchIndex)
                        {
                            DeleteMatchId = _overwolfObj.dOverwolfGameMatchList[DeleteGameId].Values.ElementAt(iMatchIndex).match_id;
                            // -1 tells the confirm step that this is a match delete, not a video
                            // delete.
                            DeleteVideoId = -1;

                            cv_DeleteWarning_Message.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                            tb_DeleteWarning_Message.Text = (string)this.FindResource("Str_bt_GS_Match_delete_content");
                            tb_DeleteWarning_Message.SetValue(AutomationProperties.NameProperty, tb_DeleteWarning_Message.Text);
                            tb_DeleteWarning_Message.Focusable = true;
                            tb_DeleteWarning_Message.Focus();
                        }
                    }
                }
            }
            catch
            {
                cv_DeleteWarning_Message.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                DeleteGameId = "";
                DeleteMatchId = "";
                DeleteVideoId = -1;
            }
        }

        /// <summary>
        /// Redraws the marker row for the match at display position index, with one button per
        /// matching event of every video in the strip. VideoSelectEvent calls it only after
        /// confirming the strip holds at least one video, which the scale calculation below needs.
        /// </summary>
        public void MatchVideoTimeLine(int index)
        {
            gr_TimeLine.Children.Clear();

            if (ScrollViewer_MatchInfoList_Child.Children.Count > index)
            {
                // Guards against a match item whose dictionary position is no longer inside the
                // selected game's entries.
                if (_overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.Count > ((UC_MatchItem)ScrollViewer_MatchInfoList_Child.Children[index]).match_index)
                {

                    // Converts the match start to milliseconds on the same basis as the video
                    // times, by shifting the epoch by the current local UTC offset and
                    // subtracting. With an offset of +8 h, a start of 1970-01-01 09:00 local
                    // yields 3,600,000 ms.
                    DateTime matchstart = _overwolfObj.dOverwolfGameMatchList.ElementAt(cb_GS_game_list.SelectedIndex).Value.ElementAt(((UC_MatchItem)ScrollViewer_MatchInfoList_Child.Children[index]).match_index).Value.match_start_time;

                    DateTime EpochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    TimeSpan span = matchstart - EpochTime.AddHours(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours);
                    double MatchStart_ms = span.TotalMilliseconds;

                    // The span runs from match start to the end of the last video in the strip,
                    // its time plus its duration. FindTotalTime rounds the span up to a scale
                    // bucket and updates the middle and end labels.
                    double totalt = FindTotalTime(MatchStart_ms, ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[ScrollViewer_VideoList_Child.Children.Count - 1]).videoinfo.time + ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[ScrollViewer_VideoList_Child.Children.Count - 1]).videoinfo.duration);

                    // A scale of 0 means the span reached 24 hours or more, so no markers are
                    // drawn.
                    if (totalt > 0)
                    {
                        for (int i = 0; i < ScrollViewer_VideoList_Child.Children.Count; i++)
                        {
                            // A marker's time is the video's offset from match start plus the
                            // event's offset inside the video.
                            double NewTime = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[i]).videoinfo.time - MatchStart_ms;
                            if (((UC_VideoItem)ScrollViewer_VideoList_Child.Children[i]).videoinfo.rawEvents!=null) 
                            {
                                for (int j = 0; j < ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[i]).videoinfo.rawEvents.Count; j++)
                                {
                                    double NewEventTime = NewTime + ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[i]).videoinfo.rawEvents[j].time;
                                    string EventType = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[i]).videoinfo.rawEvents[j].type;

                                    // Each kind is chosen by visibility and event text alone, and
                                    // only then is the tick checked. An event whose kind is
                                    // visible but unticked therefore gets no marker at all and
                                    // does not fall through to "other". The match icons differ
                                    // here: there an unticked kind lets the event try the later
                                    // kinds.
                                    if (ch_GS_Kill.Visibility == Visibility.Visible && (EventType.Contains("kill") || EventType.Contains("elimination")))
                                    {
                                        if (ch_GS_Kill.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            // Markers that belong to the selected video use the
                                            // "_down" background so they stand out.
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Kill_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Kill_time");
                                            // Scales the time onto a 1450 px track and shifts it 5
                                            // px left. With a 10-minute scale (600,000 ms) and an
                                            // event at 150,000 ms, x = 1450 / 600000 × 150000 − 5
                                            // = 357.5.
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            // The Tag is the video's position in the strip, which
                                            // C_Click uses to select that video and scroll to it.
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Kill"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Kill");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Knockout.Visibility == Visibility.Visible && (EventType.Contains("knockout") || EventType.Contains("knockdown")))
                                    {
                                        if (ch_GS_Knockout.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Knockout_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Knockout_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Knockout"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Knockout");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Knockedout.Visibility == Visibility.Visible && (EventType.Contains("knockedout") || EventType.Contains("knocked_out")))
                                    {
                                        if (ch_GS_Knockedout.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Knockedout_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Knockedout_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Knockedout"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Knockedout");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Death.Visibility == Visibility.Visible && EventType.Contains("death"))
                                    {
                                        if (ch_GS_Death.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Death_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Death_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Death"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Death");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Victory.Visibility == Visibility.Visible && EventType.Contains("victory"))
                                    {
                                        if (ch_GS_Victory.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Victory_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Victory_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Victory"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Victory");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Assist.Visibility == Visibility.Visible && EventType.Contains("assist"))
                                    {
                                        if (ch_GS_Assist.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Assist_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Assist_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Assist"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Assist");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Revived.Visibility == Visibility.Visible && EventType.Contains("revived"))
                                    {
                                        if (ch_GS_Revived.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Revived_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Revived_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Revived"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Revived");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Respawned.Visibility == Visibility.Visible && EventType.Contains("respawned"))
                                    {
                                        if (ch_GS_Respawned.IsChecked.Value)
                                        {
                                            Button bt_TimeLine = new Button();
                                            bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                            if (VideoIndex >= 0 && VideoIndex == i)
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Respawned_time_down");
                                            else
                                                bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Respawned_time");
                                            bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                            bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                            bt_TimeLine.Tag = i;
                                            bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Respawned"));
                                            bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Respawned");
                                            gr_TimeLine.Children.Add(bt_TimeLine);
                                            continue;
                                        }
                                    }
                                    else if (ch_GS_Other.Visibility == Visibility.Visible && ch_GS_Other.IsChecked.Value &&
                                        !EventType.Contains("kill") &&
                                        !EventType.Contains("elimination") &&
                                        !EventType.Contains("knockout") &&
                                        !EventType.Contains("knockdown") &&
                                        !EventType.Contains("knockedout") &&
                                        !EventType.Contains("knocked_out") &&
                                        !EventType.Contains("death") &&
                                        !EventType.Contains("victory") &&
                                        !EventType.Contains("assist") &&
                                        !EventType.Contains("revived") &&
                                        !EventType.Contains("respawned"))
                                    {
                                        // Reached only when Other is visible and ticked and the
                                        // event text has none of the eleven known fragments.
                                        Button bt_TimeLine = new Button();
                                        bt_TimeLine.SetResourceReference(StyleProperty, "bt_TimeLine_Icon");
                                        if (VideoIndex >= 0 && VideoIndex == i)
                                            bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Other_time_down");
                                        else
                                            bt_TimeLine.SetResourceReference(BackgroundProperty, "rb_GS_Other_time");
                                        bt_TimeLine.Margin = new Thickness(1450 / totalt * NewEventTime - 5, 0, 0, 0);
                                        bt_TimeLine.Click += new RoutedEventHandler(C_Click);
                                        bt_TimeLine.Tag = i;
                                        bt_TimeLine.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_ch_GS_Other"));
                                        bt_TimeLine.ToolTip = (string)this.FindResource("Str_ch_GS_Other");
                                        gr_TimeLine.Children.Add(bt_TimeLine);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the video the marker belongs to and scrolls the strip to its slot, so a Tag of 3
        /// scrolls to 3 × 365 = 1095 px.
        /// </summary>
        private void C_Click(object sender, RoutedEventArgs e)
        {
            VideoSelectEvent((int)((Button)sender).Tag, new EventArgs());
            ScrollViewer_VideoList_Parent.ScrollToHorizontalOffset((int)((Button)sender).Tag * 365);
        }

        /// <summary>
        /// Does the same as C_Click for canvas-based icons whose Tag holds the video position.
        /// </summary>
        private void TimeLineIconSelectEvent_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            VideoSelectEvent((int)((Canvas)sender).Tag, new EventArgs());
            ScrollViewer_VideoList_Parent.ScrollToHorizontalOffset((int)((Canvas)sender).Tag * 365);
        }

        /// <summary>
        /// Picks the smallest scale longer than end − start, writes half of it and all of it to the
        /// two labels, and returns it in milliseconds. A 7-minute span falls under 10 minutes and
        /// gives "5m", "10m" and 600,000. A span of a day or more returns 0 with "N/A" labels. A
        /// negative span lands in the first bucket.
        /// </summary>
        public double FindTotalTime(double start, double end)
        {
            if (end - start < 5 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "2.5m";
                tb_GS_end_t.Text = "5m";
                return 5 * 60 * 1000;
            }
            else if (end - start < 10 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "5m";
                tb_GS_end_t.Text = "10m";
                return 10 * 60 * 1000;
            }
            else if (end - start < 20 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "10m";
                tb_GS_end_t.Text = "20m";
                return 20 * 60 * 1000;

            }
            else if (end - start < 40 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "20m";
                tb_GS_end_t.Text = "40m";
                return 40 * 60 * 1000;
            }
            else if (end - start < 60 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "30m";
                tb_GS_end_t.Text = "60m";
                return 60 * 60 * 1000;
            }
            else if (end - start < 90 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "45m";
                tb_GS_end_t.Text = "90m";
                return 90 * 60 * 1000;
            }
            else if (end - start < 120 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "60m";
                tb_GS_end_t.Text = "120m";
                return 120 * 60 * 1000;
            }
            else if (end - start < 1440 * 60 * 1000)
            {
                tb_GS_middle_t.Text = "12H";
                tb_GS_end_t.Text = "24H";
                return 1440 * 60 * 1000;
            }
            tb_GS_middle_t.Text = "N/A";
            tb_GS_end_t.Text = "N/A";
            return 0;
        }

        /// <summary>
        /// sender is a boxed int position in the video strip, not a control, so any other type
        /// fails the cast. When the position is in range, the video shows only if both its file and
        /// its thumbnail exist. When it is out of range, playback stops and the timeline labels
        /// read "N/A".
        /// </summary>
        public void VideoSelectEvent(object sender, EventArgs e)
        {
            if (ScrollViewer_VideoList_Child.Children.Count > (int)sender)
            {
                VideoIndex = (int)sender;
                string strPlayPath = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[(int)sender]).videoinfo.path;
                string strThumbnailPath = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[(int)sender]).videoinfo.thumbnailPath;

                if (File.Exists(strPlayPath) && File.Exists(strThumbnailPath))
                {
                    // The source is replaced only when the path changes, so choosing the loaded
                    // video again keeps its position. Stop and the position reset come before the
                    // new Source, so the old clip stops and the new one opens at 0 with the play
                    // button shown.
                    if ((me_VideoPlayer.Source == null) || (me_VideoPlayer.Source != null && me_VideoPlayer.Source.LocalPath != strPlayPath))
                    {
                        me_VideoPlayer.Stop();
                        timerVideoTime.Stop();

                        bt_GS_VideoPlay.Visibility = Visibility.Visible;
                        bt_GS_VideoPause.Visibility = Visibility.Hidden;

                        me_VideoPlayer.Position = new TimeSpan(0, 0, 0, 0, 0);                
                        me_VideoPlayer.Source = new Uri(strPlayPath, UriKind.RelativeOrAbsolute);
                    }

                    // The timeline is redrawn on each selection so that the chosen video's markers
                    // switch to their "_down" look.
                    MatchVideoTimeLine(MatchIndex);
                    ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[(int)sender]).rb_SelectVideo.IsChecked = true;

                    me_VideoPlayer.Visibility = Visibility.Visible;
                    tb_GS_Video_Not_Found.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Markers are still drawn when the files are gone, so the user can move to
                    // other videos from the timeline.
                    MatchVideoTimeLine(MatchIndex);

                    if (me_VideoPlayer.Source != null)
                    {
                        me_VideoPlayer.Stop();
                        timerVideoTime.Stop();
                    }
                   
                    ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[(int)sender]).rb_SelectVideo.IsChecked = true;

                    me_VideoPlayer.Visibility = Visibility.Hidden;
                    me_VideoPlayer_ControlPanel.Visibility = Visibility.Hidden;
                    me_VideoPlayer_SharePanel.Visibility = Visibility.Hidden;
                    tb_GS_Video_Not_Found.Visibility = Visibility.Visible;


                }
            }
            else
            {
                if (me_VideoPlayer.Source != null)
                {
                    me_VideoPlayer.Stop();
                    timerVideoTime.Stop();
                }

                me_VideoPlayer.Visibility = Visibility.Hidden;
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Hidden;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Hidden;
                tb_GS_Video_Not_Found.Visibility = Visibility.Visible;
                tb_GS_middle_t.Text = "N/A";
                tb_GS_end_t.Text = "N/A";
            }
        }

        /// <summary>
        /// sender is the boxed int position of the video to delete, checked against the selected
        /// match's match_video_infos count. The match comes from MatchIndex, a display position,
        /// mapped through the item's match_index to the dictionary entry and its match_id. On
        /// failure the overlay and pending ids are reset, as in the other delete handlers.
        /// </summary>
        public void VideoDeletetEvent(object sender, EventArgs e)
        {
            try
            {
                if (SelectGameIndex >= 0 && cb_GS_game_list.Items.Count > SelectGameIndex)
                {
                    DeleteGameId = ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).tb_GS_Game_id.Text;

                    if (MatchIndex >= 0 && ScrollViewer_MatchInfoList_Child.Children.Count > MatchIndex)
                    {
                        // MatchIndex counts displayed items, which run newest-first, so it must go
                        // through match_index before indexing the dictionary.
                        int iMatchIndex = ((UC_MatchItem)ScrollViewer_MatchInfoList_Child.Children[MatchIndex]).match_index;
                        if (_overwolfObj.dOverwolfGameMatchList.ContainsKey(DeleteGameId) == true)
                        {
                            if (_overwolfObj.dOverwolfGameMatchList[DeleteGameId].Values.Count > iMatchIndex)
                            {
                                DeleteMatchId = _overwolfObj.dOverwolfGameMatchList[DeleteGameId].Values.ElementAt(iMatchIndex).match_id;

                                if (sender != null && _overwolfObj.dOverwolfGameMatchList[DeleteGameId].Values.ElementAt(iMatchIndex).match_video_infos.Count > (int)sender) //Video Index
                                {
                                    DeleteVideoId = (int)sender;

                                    cv_DeleteWarning_Message.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                                    tb_DeleteWarning_Message.Text = (string)this.FindResource("Str_bt_GS_Video_delete_content");
                                    tb_DeleteWarning_Message.SetValue(AutomationProperties.NameProperty, tb_DeleteWarning_Message.Text);
                                    tb_DeleteWarning_Message.Focusable = true;
                                    tb_DeleteWarning_Message.Focus();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                cv_DeleteWarning_Message.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                DeleteGameId = "";
                DeleteMatchId = "";
                DeleteVideoId = -1;
            }
        }

       
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //此寫法為 等待OP系統Session初始化;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Waits in one-second steps while PlatformInfo.IsWTSSESSION_CHANGE is true,
                    // for at most 30 steps. It leaves early once the flag clears, and after 30 s
                    // it carries on regardless.
                    for (int i = 30; PlatformInfo.IsWTSSESSION_CHANGE && i > 0; i--)
                    {
                        System.Threading.SpinWait.SpinUntil(() => false, 1000);
                    }
                    // StartContent touches UI elements, so this worker task queues it to the UI
                    // thread.
                    this.Dispatcher.BeginInvoke((System.Action)delegate ()
                    {
                        StartContent();
                    });
                }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// Only playback and the mask are handled here. The registry watcher keeps running until
        /// Release is called.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopContent();
        }

        /// <summary>
        /// There are three outcomes. A non-admin user gets the not-admin panel. An admin who passes
        /// the companion checks gets the picker and settings plus a full rebuild. An admin who
        /// fails the checks gets the checking panel, worded for "needs update" or "not found", with
        /// the picker and settings collapsed and disabled.
        /// </summary>
        public void StartContent()
        {
            if (PlatformInfo.CurUserIsAdmin)
            {
                br_GameList.Visibility = Visibility.Visible;
                Gr_UserGuide.Visibility = Visibility.Visible;
                Gr_UserNotAdmin.Visibility = Visibility.Hidden;

                if (PELRAVELCompanionChecking() == true)
                {
                    gr_GS_Overwolf_Checking_Message.Visibility = Visibility.Hidden;

                    tb_GS_game_list_title.Visibility = Visibility.Visible;
                    cb_GS_game_list.Visibility = Visibility.Visible;
                    bt_GS_Select_Game.Visibility = Visibility.Visible;
                    bt_GS_Select_Game.IsEnabled = true;
                    bt_GS_Settings.Visibility = Visibility.Visible;
                    bt_GS_Settings.IsEnabled = true;

                    updateMatchInformation();
                }
                else
                {
                    // IsOverwolfNeedUpdate is set as a side effect of the PELRAVELCompanionChecking
                    // call above.
                    if (IsOverwolfNeedUpdate == true)
                    {
                        tb_GS_Overwolf_Checking_Message.Text = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Message_need_update");
                        tb_GS_PELRAVEL_Companion_Message.Text = (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_need_update");
                        bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover");
                    }
                    else
                    {
                        tb_GS_Overwolf_Checking_Message.Text = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Message");
                        tb_GS_PELRAVEL_Companion_Message.Text = (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Found");
                        bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover");
                    }

                    gr_GS_Overwolf_Checking_Message.Visibility = Visibility.Visible;

                    tb_GS_game_list_title.Visibility = Visibility.Collapsed;
                    cb_GS_game_list.Visibility = Visibility.Collapsed;
                    bt_GS_Select_Game.Visibility = Visibility.Collapsed;
                    bt_GS_Select_Game.IsEnabled = false;
                    bt_GS_Settings.Visibility = Visibility.Collapsed;
                    bt_GS_Settings.IsEnabled = false;
                }
            }
            else
            {
                br_GameList.Visibility = Visibility.Hidden;
                Gr_UserGuide.Visibility = Visibility.Hidden;
                Gr_UserNotAdmin.Visibility = Visibility.Visible;
                gr_GS_Overwolf_Checking_Message.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Playback is stopped only when a source is loaded, but the main window's mask is hidden
        /// in every case.
        /// </summary>
        public void StopContent()
        {
            //這裡寫 server 應該停止執行的程序
            if (me_VideoPlayer.Source != null)
            {
                me_VideoPlayer.Stop();
                timerVideoTime.Stop();

                bt_GS_VideoPlay.Visibility = Visibility.Visible;
                bt_GS_VideoPause.Visibility = Visibility.Hidden;
            }
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Stopping before Dispose ends event delivery. Setting the field to null makes a second
        /// call do nothing.
        /// </summary>
        public void Release()
        {
            if (outputDataWatcher != null)
            {
                outputDataWatcher.Stop();
                outputDataWatcher.Dispose();
                outputDataWatcher = null;
            }
        }

        /// <summary>
        /// A user selection stores the new game, shows its name on the button, clears MatchIndex so
        /// the newest match is chosen, and rebuilds the view. A change made by code arrives with
        /// the flag false and only re-arms the flag.
        /// </summary>
        private void Cb_GS_game_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bIsComboBoxSelectionChanged_NeedUpdate)
            {
                SelectGameIndex = ((ComboBox)sender).SelectedIndex;
                bt_GS_Select_Game.Content = ((UC_IconComboBox)cb_GS_game_list.Items[SelectGameIndex]).tb_GS_Game_Name.Text;

                MatchIndex = -1;
                updateMatchInformation();
            }
            else
            {
                bIsComboBoxSelectionChanged_NeedUpdate = true;
            }
        }

        /// <summary>
        /// sender is the combobox item whose delete button was pressed. Its index must still be
        /// inside the combobox, and its game id must be present in the dictionary. The empty match
        /// id and the video of -1 make the confirm step delete the whole game.
        /// </summary>
        public void GameAllMatchDeleteEvent(object sender, EventArgs e)
        {
            try
            {
                if (sender != null) //Game Id
                {
                    DeleteGameId = ((UC_IconComboBox)sender).tb_GS_Game_id.Text;
                    int iGameIndex = ((UC_IconComboBox)sender).index;

                    if (iGameIndex >= 0 && cb_GS_game_list.Items.Count > iGameIndex && _overwolfObj.dOverwolfGameMatchList.ContainsKey(DeleteGameId))
                    {
                        DeleteMatchId = "";
                        DeleteVideoId = -1;

                        cv_DeleteWarning_Message.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                        tb_DeleteWarning_Message.Text = (string)this.FindResource("Str_bt_GS_Match_delete_content");
                        tb_DeleteWarning_Message.SetValue(AutomationProperties.NameProperty, tb_DeleteWarning_Message.Text);
                        tb_DeleteWarning_Message.Focusable = true;
                        tb_DeleteWarning_Message.Focus();
                    }
                }
            }
            catch
            {
                cv_DeleteWarning_Message.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                DeleteGameId = "";
                DeleteMatchId = "";
                DeleteVideoId = -1;
            }
        }

        /// <summary>
        /// All four filter handlers just rebuild the view. The null and count checks keep them
        /// quiet while the XAML is still loading, when Checked can fire before the combobox field
        /// is set or filled.
        /// </summary>
        private void Ch_GS_VideoTypeFilter_Unchecked(object sender, RoutedEventArgs e)
        {
            if (cb_GS_game_list != null && cb_GS_game_list.Items.Count > 0)
            {
                updateMatchInformation();
            }
        }

        private void Ch_GS_VideoTypeFilter_Checked(object sender, RoutedEventArgs e)
        {
            if (cb_GS_game_list != null && cb_GS_game_list.Items.Count > 0)
            {
                updateMatchInformation();
            }
        }

        private void Ch_GS_GameEventFilter_Unchecked(object sender, RoutedEventArgs e)
        {
            if (cb_GS_game_list != null && cb_GS_game_list.Items.Count > 0)
            {
                updateMatchInformation();
            }
        }

        private void Ch_GS_GameEventFilter_Checked(object sender, RoutedEventArgs e)
        {
            if (cb_GS_game_list != null && cb_GS_game_list.Items.Count > 0)
            {
                updateMatchInformation();
            }
        }

        /// <summary>
        /// Starts the player and the slider timer together. InitializePropertyValues reapplies the
        /// slider volume unless muted, and resets the speed to 1 every time play starts.
        /// </summary>
        private void Bt_GS_VideoPlay_Click(object sender, RoutedEventArgs args)
        {
            me_VideoPlayer.Play();
            timerVideoTime.Start();
            InitializePropertyValues();

            bt_GS_VideoPlay.Visibility = Visibility.Hidden;
            bt_GS_VideoPause.Visibility = Visibility.Visible;
        }

        private void Bt_GS_VideoPause_Click(object sender, RoutedEventArgs args)
        {
            me_VideoPlayer.Pause();
            timerVideoTime.Stop();

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Hidden;
        }

        private void Bt_GS_VideoStop_Click(object sender, RoutedEventArgs args)
        {
            me_VideoPlayer.Stop();
            timerVideoTime.Stop();

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The visible button doubles as the play state. If the play button is shown, the video is
        /// paused and a click plays it. If the pause button is shown, the video is playing and a
        /// click pauses it.
        /// </summary>
        private void Me_VideoPlayer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (me_VideoPlayer.Source != null)
            {
                if (bt_GS_VideoPlay.Visibility == Visibility.Visible)
                {
                    Bt_GS_VideoPlay_Click(new object(), null);
                }
                else if (bt_GS_VideoPause.Visibility == Visibility.Visible)
                {
                    Bt_GS_VideoPause_Click(new object(), null);
                }
            }
        }

        /// <summary>
        /// Maps the 0–100 slider onto the player's 0–1 volume, so 35 becomes 0.35. While muted, the
        /// player volume stays at 0.
        /// </summary>
        private void ChangeMediaVolume(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            if (ch_GS_volume_mute.IsChecked.Value == false)
            {
                me_VideoPlayer.Volume = (double)volumeSlider.Value/100;
            }
        }

        /// <summary>
        /// Sets the slider range in milliseconds and writes the total and current times as
        /// hh:mm:ss, so 83 s shows "00:01:23". When the duration isn't known yet, it polls up to
        /// 501 times 10 ms apart and stops at the first known duration. Any exception ends the
        /// handler quietly.
        /// </summary>
        private void Me_VideoPlayer_MediaOpened(object sender, EventArgs e)
        {
            try
            {
                if (me_VideoPlayer.Source != null)
                {
                    if (me_VideoPlayer.NaturalDuration.HasTimeSpan == true)
                    {
                        timelineSlider.Maximum = me_VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds;
                        tb_timeline_total_time.Text = me_VideoPlayer.NaturalDuration.TimeSpan.ToString(@"hh\:mm\:ss");

                        timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
                        tb_timeline_now_time.Text = me_VideoPlayer.Position.ToString(@"hh\:mm\:ss");
                    }
                    else
                    {
                        for (int i = 0; i <= 500; i++)
                        {
                            if (me_VideoPlayer.Source != null)
                            {
                                if (me_VideoPlayer.NaturalDuration.HasTimeSpan == true)
                                {
                                    timelineSlider.Maximum = me_VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds;
                                    tb_timeline_total_time.Text = me_VideoPlayer.NaturalDuration.TimeSpan.ToString(@"hh\:mm\:ss");

                                    timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
                                    tb_timeline_now_time.Text = me_VideoPlayer.Position.ToString(@"hh\:mm\:ss");
                                    break;
                                }
                            }
                            //Delay
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void Me_VideoPlayer_MediaEnded(object sender, EventArgs e)
        {
            me_VideoPlayer.Stop();
            timerVideoTime.Stop();

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Hidden;
        }

        private void SeekToMediaPosition(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
        }

        /// <summary>
        /// Copies the player position into the slider.
        /// </summary>
        private void MediaTimeChanged(object sender, EventArgs e)
        {
            timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
        }

        private void InitializePropertyValues()
        {
            if (ch_GS_volume_mute.IsChecked.Value == false)
            {
                me_VideoPlayer.Volume = (double)volumeSlider.Value / 100;
            }
            me_VideoPlayer.SpeedRatio = 1;
        }

        /// <summary>
        /// The control and share panels appear on hover only while the player is visible, so they
        /// stay hidden over the not-found text.
        /// </summary>
        private void Me_VideoPlayer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (me_VideoPlayer.IsVisible)
            {
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Visible;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Visible;
            }
        }

        private void Me_VideoPlayer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (me_VideoPlayer.IsVisible)
            {
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Hidden;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// sender is a list of at least four values from the full-screen view: position in ms,
        /// volume 0–1, mute (1 = on) and playing (1 = yes). For 45000, 0.5, 0, 1 the player moves
        /// to 00:00:45, the slider reads 50, the volume becomes 0.5 and playback resumes. Nothing
        /// happens until the player knows a non-zero duration.
        /// </summary>
        private void syncVideoTime(object sender, EventArgs e)
        {
            if (me_VideoPlayer.NaturalDuration.HasTimeSpan == true)
            {
                if (me_VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds > 0)
                {
                    List<double> doubleListValue = (List<double>)sender;

                    if (doubleListValue.Count >= 4)
                    {
                        // The int cast truncates the position to whole milliseconds, and TimeSpan
                        // is built from milliseconds alone.
                        TimeSpan ts = new TimeSpan(0, 0, 0, 0, (int)doubleListValue[0]);
                        me_VideoPlayer.Position = ts;

                        timelineSlider.Value = (int)doubleListValue[0];
                        tb_timeline_now_time.Text = ts.ToString(@"hh\:mm\:ss");

                        ch_GS_volume_mute.IsChecked = doubleListValue[2] == 1;
                        if (ch_GS_volume_mute.IsChecked.Value == false)
                        {
                            me_VideoPlayer.Volume = doubleListValue[1];
                        }
                        // The slider is set even when muted, so unmuting later restores the volume
                        // chosen in the full-screen view.
                        volumeSlider.Value = doubleListValue[1] * 100;

                        if (doubleListValue[3] == 1)
                        {
                            me_VideoPlayer.Play();
                            timerVideoTime.Start();

                            bt_GS_VideoPlay.Visibility = Visibility.Hidden;
                            bt_GS_VideoPause.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On each 10 ms tick, once the duration is known and non-zero, mirrors the position into
        /// the slider and the label.
        /// </summary>
        private void timerVideoTime_Tick(object sender, EventArgs e)
        {
            if (me_VideoPlayer.NaturalDuration.HasTimeSpan == true)
            {
                if (me_VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds > 0)
                {
                    timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
                    tb_timeline_now_time.Text = me_VideoPlayer.Position.ToString(@"hh\:mm\:ss");
                }
            }
        }

        /// <summary>
        /// Pauses here and hands the current video to the full-screen view. It passes the position
        /// in ms, the volume 0–1, mute and the play state, which is taken from whether the play
        /// button is hidden. The play button is shown afterwards because this player is now paused.
        /// </summary>
        private void Bt_GS_VideoFull_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && ScrollViewer_VideoList_Child.Children.Count > VideoIndex)
            {
                me_VideoPlayer.Pause();
                timerVideoTime.Stop();
                oriOverwolfGameVideo m_oriOverwolfGameVideo = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[VideoIndex]).videoinfo;

                if (_UC_VideoFullScreen.IsActive == false)
                {
                    // A view that is no longer active is replaced with a fresh one wired to the
                    // same syncVideoTime callback.
                    _UC_VideoFullScreen = new UC_VideoFullScreen(this, new EventHandler(syncVideoTime));
                }

                _UC_VideoFullScreen.Show(m_oriOverwolfGameVideo, (int)timelineSlider.Value, (double)volumeSlider.Value / 100, ch_GS_volume_mute.IsChecked.Value, bt_GS_VideoPlay.Visibility != Visibility.Visible);
                bt_GS_VideoPlay.Visibility = Visibility.Visible;
                bt_GS_VideoPause.Visibility = Visibility.Hidden;
            }
        }

        private async void Bt_GS_VideoShare_Folder_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && ScrollViewer_VideoList_Child.Children.Count > VideoIndex)
            {
                try
                {
                    // Takes the folder part of the path up to the last backslash, so
                    // C:\clips\a.mp4 gives C:\clips.
                    string vpath = me_VideoPlayer.Source.LocalPath.Substring(0, me_VideoPlayer.Source.LocalPath.LastIndexOf("\\"));

                    StorageFolder fvideo = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(vpath);
                    await Windows.System.Launcher.LaunchFolderAsync(fvideo);

                    // Clears Topmost on the active window so that the window opened by the launch
                    // is not held behind it.
                    Window curActiveWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                    if (curActiveWindow != null)
                    {
                        curActiveWindow.Topmost = false;
                    }
                }
                catch (Exception)
                {
                   
                }
            }
        }

        /// <summary>
        /// The share handlers differ only in the messageType set on the selected video's info. That
        /// info is then serialized to JSON, ASCII-encoded and passed to C_Client.SendData with
        /// DataCenter.ComponentID. Afterwards Topmost is cleared as in the folder handler.
        /// </summary>
        private void Bt_GS_VideoShare_Youtube_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && ScrollViewer_VideoList_Child.Children.Count > VideoIndex) 
            {
                oriOverwolfGameVideo m_oriOverwolfGameVideo = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[VideoIndex]).videoinfo;
                m_oriOverwolfGameVideo.messageType = "SHARE_VIDEO_YOUTUBE";
                byte[] dataBytes = Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize(m_oriOverwolfGameVideo));
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);

                Window curActiveWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (curActiveWindow != null)
                {
                    curActiveWindow.Topmost = false;
                }
            }
        }

        /// <summary>
        /// Same steps as the handler above, with its own messageType value.
        /// </summary>
        private void Bt_GS_VideoShare_Twitter_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && ScrollViewer_VideoList_Child.Children.Count > VideoIndex)
            {
                oriOverwolfGameVideo m_oriOverwolfGameVideo = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[VideoIndex]).videoinfo;
                m_oriOverwolfGameVideo.messageType = "SHARE_VIDEO_TWITTER";
                byte[] dataBytes = Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize(m_oriOverwolfGameVideo));
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);

                Window curActiveWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (curActiveWindow != null)
                {
                    curActiveWindow.Topmost = false;
                }
            }
        }

        /// <summary>
        /// Same steps as the share handlers above, with its own messageType value.
        /// </summary>
        private void Bt_GS_VideoShare_Gfycat_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && ScrollViewer_VideoList_Child.Children.Count > VideoIndex)
            {
                oriOverwolfGameVideo m_oriOverwolfGameVideo = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[VideoIndex]).videoinfo;
                m_oriOverwolfGameVideo.messageType = "SHARE_VIDE_GFYCAT";
                byte[] dataBytes = Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize(m_oriOverwolfGameVideo));
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);

                Window curActiveWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (curActiveWindow != null)
                {
                    curActiveWindow.Topmost = false;
                }
            }
        }

        /// <summary>
        /// Same steps as the share handlers above, with its own messageType value.
        /// </summary>
        private void Bt_GS_VideoShare_Discord_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && ScrollViewer_VideoList_Child.Children.Count > VideoIndex)
            {
                oriOverwolfGameVideo m_oriOverwolfGameVideo = ((UC_VideoItem)ScrollViewer_VideoList_Child.Children[VideoIndex]).videoinfo;
                m_oriOverwolfGameVideo.messageType = "SHARE_VIDEO_DISCORD";
                byte[] dataBytes = Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize(m_oriOverwolfGameVideo));
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);
                
                Window curActiveWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (curActiveWindow != null)
                {
                    curActiveWindow.Topmost = false;
                }
            }
        }

        /// <summary>
        /// Handles a press that began elsewhere and then moved onto the thumb: the left button is
        /// down but nothing holds capture. Playback is paused, and a synthetic left-button-down is
        /// raised on the thumb so that the Thumb starts a drag as if it had been pressed directly.
        /// </summary>
        void thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && e.MouseDevice.Captured == null)
            {
                me_VideoPlayer.Pause();
                timerVideoTime.Stop();

                bt_GS_VideoPlay.Visibility = Visibility.Visible;
                bt_GS_VideoPause.Visibility = Visibility.Hidden;

                MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
                args.RoutedEvent = Slider.MouseLeftButtonDownEvent;
                (sender as System.Windows.Controls.Primitives.Thumb).RaiseEvent(args);
            }
        }

        /// <summary>
        /// Records whether the video was playing, based on the pause button being visible, before
        /// pausing, so that the release can resume it.
        /// </summary>
        private void TimelineSlider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            me_VideoPlayer.Pause();
            timerVideoTime.Stop();

            if (bt_GS_VideoPlay.Visibility != Visibility.Visible)
            {
                bPrePlaying = true;
            }

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Seeks to the slider value in milliseconds, so 90500 becomes 00:01:30. The int cast drops
        /// any fraction of a millisecond.
        /// </summary>
        private void TimelineSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int SliderValue = (int)timelineSlider.Value;
            TimeSpan moveTimeSpan = new TimeSpan(0, 0, 0, 0, SliderValue);
            me_VideoPlayer.Position = moveTimeSpan;
            tb_timeline_now_time.Text = moveTimeSpan.ToString(@"hh\:mm\:ss");

            if (bPrePlaying == true)
            {
                bPrePlaying = false;
                me_VideoPlayer.Play();
                timerVideoTime.Start();

                bt_GS_VideoPlay.Visibility = Visibility.Hidden;
                bt_GS_VideoPause.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Muting disables the slider and sets the volume to 0. Unmuting, in the handler below,
        /// restores slider value / 100.
        /// </summary>
        private void Ch_GS_volume_mute_Checked(object sender, RoutedEventArgs e)
        {
            volumeSlider.IsEnabled = false;
            me_VideoPlayer.Volume = 0;
        }

        private void Ch_GS_volume_mute_Unchecked(object sender, RoutedEventArgs e)
        {
            volumeSlider.IsEnabled = true;
            me_VideoPlayer.Volume = (double)volumeSlider.Value / 100;
        }

        /// <summary>
        /// Applies the final volume when a drag on the volume slider ends.
        /// </summary>
        private void volumeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            me_VideoPlayer.Volume = (double)volumeSlider.Value/100;
        }

        /// <summary>
        /// Clicking the border opens the game list, but only while the combobox is enabled.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (cb_GS_game_list.IsEnabled == true)
            {
                cb_GS_game_list.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Shows the settings page together with the main window's mask. CloseSubPage hides both.
        /// </summary>
        private void Bt_GS_Settings_Click(object sender, RoutedEventArgs e)
        {
            cv_Settings_Page.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        public void CloseSubPage()
        {
            cv_Settings_Page.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Opens the host's download page, using the registry download-URL value under the Service
        /// key when it is present and non-empty and a built-in address otherwise. Launch failures
        /// and a malformed stored URL are swallowed.
        /// </summary>
        private async void Bt_GS_Overwolf_Checking_Download_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object objValue = RegistryReadValue(RegistryHive.LocalMachine, PlatformInfo.Path_Reg_Root + "\\Component\\Game Highlights\\Service\\", "OverwolfUrl", RegistryView.Registry32);
                if (objValue != null)
                {
                    string strValue = (string)objValue;
                    if (strValue != "")
                    {
                        await Windows.System.Launcher.LaunchUriAsync(new System.Uri(strValue));
                    }
                    else
                    {
                        await Windows.System.Launcher.LaunchUriAsync(new System.Uri("https://download.overwolf.com/install/Download?Channel=website2&PartnerId=PARTNER_ID"));
                    }
                }
                else
                {
                    await Windows.System.Launcher.LaunchUriAsync(new System.Uri("https://download.overwolf.com/install/Download?Channel=website2&PartnerId=PARTNER_ID"));
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Disables the button and retries the companion check on a worker thread, up to 10 times 1
        /// s apart, reporting each step through Update_Bt_GS_Overwolf_Checking_Discover. The codes
        /// sent are the remaining count while waiting, -3 on success, -2 when an update is needed,
        /// 0 when the count runs out and -1 from finally. If every try fails, the UI gets 10 down
        /// to 1, then 0, then -1. Success on the third try gives 10, 9, 8, -3, -1.
        /// </summary>
        private void Bt_GS_Overwolf_Checking_Discover_Click(object sender, RoutedEventArgs e)
        {
            bt_GS_Overwolf_Checking_Discover.IsEnabled = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    int retry = 10;
                    for (; retry > 0; retry--)
                    {
                        this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegates)this.Update_Bt_GS_Overwolf_Checking_Discover, retry);
                        if (PELRAVELCompanionChecking() == true)
                        {
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegates)this.Update_Bt_GS_Overwolf_Checking_Discover, -3);
                            return;
                        }
                        else if (IsOverwolfNeedUpdate == true)
                        {
                            // After a -2 the loop breaks with retry unchanged, so the line after
                            // the loop sends that count again before finally sends -1.
                            this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegates)this.Update_Bt_GS_Overwolf_Checking_Discover, -2);
                            break;
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                    this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegates)this.Update_Bt_GS_Overwolf_Checking_Discover, retry);
                }
                catch (Exception) { }
                finally
                {
                    this.Dispatcher?.Invoke(DispatcherPriority.Normal, (TimerDispatcherDelegates)this.Update_Bt_GS_Overwolf_Checking_Discover, -1);
                }
            });
        }

        /// <summary>
        /// A positive i is a countdown, shown on the button as "(n)". 0 shows the not-found
        /// message, -1 restores the button and -2 shows the needs-update message. -3 hides the
        /// checking panel, shows the picker and settings, and rebuilds the view. Values below -3
        /// fall to the countdown text.
        /// </summary>
        public void Update_Bt_GS_Overwolf_Checking_Discover(int i)
        {
            if (i == 0)
            {
                tb_GS_Overwolf_Checking_Message.Text = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Message");
                tb_GS_PELRAVEL_Companion_Message.Text = (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Found");
                bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover");
                br_GS_PELRAVEL_Companion_Message.Visibility = Visibility.Visible;

                bt_GS_PELRAVEL_Companion_Message_Close.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Found"));
                bt_GS_PELRAVEL_Companion_Message_Close.Focus();

                bt_GS_Overwolf_Checking_Discover.IsEnabled = true;
            }
            else if (i == -1)
            {
                bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover");
                bt_GS_Overwolf_Checking_Discover.IsEnabled = true;
            }
            else if (i == -2)
            {
                tb_GS_Overwolf_Checking_Message.Text = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Message_need_update");
                tb_GS_PELRAVEL_Companion_Message.Text = (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_need_update");
                bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover");
                br_GS_PELRAVEL_Companion_Message.Visibility = Visibility.Visible;

                bt_GS_PELRAVEL_Companion_Message_Close.SetValue(AutomationProperties.NameProperty, (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_need_update"));
                bt_GS_PELRAVEL_Companion_Message_Close.Focus();

                bt_GS_Overwolf_Checking_Discover.IsEnabled = true;
            }
            else if (i == -3)
            {
                tb_GS_Overwolf_Checking_Message.Text = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Message");
                tb_GS_PELRAVEL_Companion_Message.Text = (string)this.FindResource("Str_tb_GS_PELRAVEL_Companion_Message_Not_Found");
                bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover");
                gr_GS_Overwolf_Checking_Message.Visibility = Visibility.Hidden;

                tb_GS_game_list_title.Visibility = Visibility.Visible;
                cb_GS_game_list.Visibility = Visibility.Visible;
                bt_GS_Select_Game.Visibility = Visibility.Visible;
                bt_GS_Select_Game.IsEnabled = true;
                bt_GS_Settings.Visibility = Visibility.Visible;
                bt_GS_Settings.IsEnabled = true;
                bt_GS_Overwolf_Checking_Discover.IsEnabled = true;

                updateMatchInformation();

                // After a successful check, this reads the board product name from the BIOS
                // registry key. When that name contains a specific model string, the error overlay
                // opens with an encoder message and a link whose URL comes from the resources.
                object objValue = RegistryReadValue(RegistryHive.LocalMachine, @"HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", RegistryView.Registry32);
                if (objValue != null)
                {
                    if(((string)objValue).IndexOf("MS-158P", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        ErrorMsgUpdate((string)this.FindResource("Str_tb_GS_Message_Encoder_need_change"));
                        bt_Error_Message_hyperlink.Visibility = Visibility.Visible;
                        bt_Error_Message_hyperlink.Content = (string)this.FindResource("Str_tb_GS_Message_Encoder_need_change_link");
                        bt_Error_Message_hyperlink.Tag = (string)this.FindResource("Str_tb_GS_Message_Encoder_need_change_link_url");
                    }
                }
            }
            else
            {
                bt_GS_Overwolf_Checking_Discover.Content = (string)this.FindResource("Str_tb_GS_Overwolf_Checking_Discover") + " ...(" + i.ToString() + ")";
            }
        }

        /// <summary>
        /// Three checks run in a chain, and any failure returns false. The host's CurrentVersion
        /// must be at least 0.141.0.0. The host executable must exist at InstallFolder plus the
        /// file name, joined with no separator, so the folder value must end in a backslash. The
        /// companion's uninstall entry under HKEY_CURRENT_USER must report a DisplayVersion of at
        /// least 2.0.15. IsOverwolfNeedUpdate is set only when this last check fails.
        /// </summary>
        public bool PELRAVELCompanionChecking()
        {
            IsOverwolfNeedUpdate = false;

            //1. 偵測Overwolf安裝與版本號 
            object objOverwolf = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\Overwolf", "CurrentVersion", RegistryView.Registry32);
            if (objOverwolf != null)
            {
                string strDIsplayVersion = (string)objOverwolf;
                if (strDIsplayVersion != "")
                {
                    System.Version Ver_device = new System.Version(strDIsplayVersion);
                    System.Version Ver_base = new System.Version("0.141.0.0");
                    if (Ver_device.CompareTo(Ver_base) >= 0)
                    {
                        //2. 偵測Overwolf路徑是否存在
                        objOverwolf = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\Overwolf", "InstallFolder", RegistryView.Registry32);
                        if (objOverwolf != null && File.Exists((string)objOverwolf + "Overwolf.exe"))
                        {
                            //3: 偵測Msi Companion安裝與版本號
                            objOverwolf = RegistryReadValue(RegistryHive.CurrentUser, "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Overwolf_ddlhcmnbjcondncokaaocnpbhbmhchohknbhpnbd", "DisplayVersion", RegistryView.Registry32);
                            if (objOverwolf != null)
                            {
                                string strPELRAVELVersion = (string)objOverwolf;
                                if (strPELRAVELVersion != "")
                                {
                                    System.Version Ver_pelravel_device = new System.Version(strPELRAVELVersion);
                                    System.Version Ver_pelravel_base = new System.Version("2.0.15");
                                    if (Ver_pelravel_device.CompareTo(Ver_pelravel_base) >= 0)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        IsOverwolfNeedUpdate = true;
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the hive in the requested view, then the subkey read-only, and returns the raw
        /// value. A missing key, a missing value or any exception all yield null. Callers cast the
        /// result to string, so the value must be a string type. With RegistryView.Registry32 on
        /// 64-bit Windows, HKLM SOFTWARE paths resolve through the 32-bit redirected view.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey regKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                regKey = regKey.OpenSubKey(sRegPath, false);
                if (regKey != null)
                {
                    return regKey.GetValue(sValueName, null);
                }
            }
            catch (Exception){}
            return null;
        }

        private void Bt_GS_PELRAVEL_Companion_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            br_GS_PELRAVEL_Companion_Message.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets the link button so that a later ErrorMsgUpdate without a link doesn't show the
        /// previous one.
        /// </summary>
        private void Bt_Error_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            cv_Error_Message.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            bt_Error_Message_hyperlink.Content = "";
            bt_Error_Message_hyperlink.Tag = "";
            bt_Error_Message_hyperlink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Scrolls left by one 365 px video slot; the right-scroll handler below moves by the same
        /// amount.
        /// </summary>
        private void Bt_GS_Video_Scroll_left_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer_VideoList_Parent.ScrollToHorizontalOffset(ScrollViewer_VideoList_Parent.HorizontalOffset - 365);
        }

        private void Bt_GS_Video_Scroll_right_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer_VideoList_Parent.ScrollToHorizontalOffset(ScrollViewer_VideoList_Parent.HorizontalOffset + 365);
        }

        /// <summary>
        /// The scroll arrows appear only when the strip holds more than four videos.
        /// </summary>
        private void Grid_VideoList_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ScrollViewer_VideoList_Child.Children.Count > 4)
            {
                bt_GS_Video_Scroll_left.Visibility = Visibility.Visible;
                bt_GS_Video_Scroll_right.Visibility = Visibility.Visible;
            }
        }

        private void Grid_VideoList_MouseLeave(object sender, MouseEventArgs e)
        {
            bt_GS_Video_Scroll_left.Visibility = Visibility.Hidden;
            bt_GS_Video_Scroll_right.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Cancelling clears the pending ids, so a later confirm with nothing set sends nothing.
        /// </summary>
        private void Bt_DeleteWarning_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            cv_DeleteWarning_Message.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            DeleteGameId = "";
            DeleteMatchId = "";
            DeleteVideoId = -1;
        }

        /// <summary>
        /// Builds a JSON message from the pending ids by string concatenation. Game 5426 alone
        /// gives {"messageType":"DELETE_GAME_MATCH_INFO","game_id":"5426"}, and with video 2 the
        /// message ends "video_index":2}, the index unquoted. An empty DeleteGameId sends nothing.
        /// The finally block hides the overlay and mask and clears the pending ids whether or not
        /// sending succeeded.
        /// </summary>
        private void Bt_apply_to_delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DeleteGameId != "")
                {
                    if (DeleteVideoId < 0 && DeleteMatchId == "")
                    {
                        //Delete Game
                        string strSendCmd = "{\"messageType\":\"DELETE_GAME_MATCH_INFO\",";
                        strSendCmd = strSendCmd + "\"game_id\":\"" + DeleteGameId + "\"}";
                        byte[] dataBytes = Encoding.ASCII.GetBytes(strSendCmd);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);
                    }
                    else if (DeleteVideoId < 0 && DeleteMatchId != "")
                    {
                        //Delete Match
                        string strSendCmd = "{\"messageType\":\"DELETE_MATCH_INFO\",";
                        strSendCmd = strSendCmd + "\"game_id\":\"" + DeleteGameId + "\",";
                        strSendCmd = strSendCmd + "\"match_id\":\"" + DeleteMatchId + "\"}";
                        byte[] dataBytes = Encoding.ASCII.GetBytes(strSendCmd);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);
                    }
                    else
                    {
                        //Delete Video
                        string strSendCmd = "{\"messageType\":\"DELETE_VIDEO\",";
                        strSendCmd = strSendCmd + "\"game_id\":\"" + DeleteGameId + "\",";
                        strSendCmd = strSendCmd + "\"match_id\":\"" + DeleteMatchId + "\",";
                        strSendCmd = strSendCmd + "\"video_index\":" + DeleteVideoId.ToString() + "}";
                        byte[] dataBytes = Encoding.ASCII.GetBytes(strSendCmd);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, dataBytes);
                    }
                }

            }
            catch
            {

            }
            finally
            {
                cv_DeleteWarning_Message.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                DeleteGameId = "";
                DeleteMatchId = "";
                DeleteVideoId = -1;
            }
        }

        /// <summary>
        /// Lets the user drag the active window by pressing on any part of the control that doesn't
        /// handle the press itself.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window curActiveWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            if (curActiveWindow != null)
            {
                curActiveWindow.DragMove();
            }
        }

        /// <summary>
        /// Does the same as Border_MouseLeftButtonUp: the list opens only while the combobox is
        /// enabled.
        /// </summary>
        private void Bt_GS_Select_Game_Click(object sender, RoutedEventArgs e)
        {
            if (cb_GS_game_list.IsEnabled == true)
            {
                cb_GS_game_list.IsDropDownOpen = true;
            }
        }

    }
}
