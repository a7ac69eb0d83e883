/*
 * Builds a list of game tiles and shows the shared sync panel for the tile that is clicked. A tile
 * is made for each light object whose tile reports it exists and whose token is not in
 * DataCenter.List_GameSync_Define. The constructor copies the "isenablesdk" switch into the main
 * window's game-sync check box and subscribes to its Checked and Unchecked events. Those handlers
 * lock or unlock two other sync controls and store the state in the registry. GameModeChanged
 * pushes per-game vFX on/off values from MainData.GameData for the current
 * MainData.iGameOptionIndex. Wheel scrolling that hits a list's limit is passed on to the
 * enclosing ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.UC_TabPages
{
    /// <summary>
    /// UC_Panel_GameMode.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GameMode : UserControl
    {
        /// <summary>
        /// Tiles created in the constructor. The click handler clears the selection on each of
        /// them, and the first pass of GameModeChanged walks only their tokens.
        /// </summary>
        private List<UserControl_GameImage> list_game = new List<UserControl_GameImage>();
        /// <summary>
        /// Created on the first tile click and reused on every later click. It stays null until
        /// then, which LanguageRefresh checks for.
        /// </summary>
        public UC_Panel_GameModeSync Panel_GameModeSync;
        public UC_Panel_GameMode()
        {
            InitializeComponent();
            this.canGameContent.Children.Clear();
            // The box starts checked only when the stored switch reads "true" in any letter case.
            // It is set before the handlers below are attached, so their side effects do not run
            // at startup.
            MainData.main_window.GameSyncCheck.IsChecked = MainData.all_switch["isenablesdk"].ToUpper() == "TRUE";
            // Mirrors what the Checked handler does, so a box that starts checked also leaves the
            // two other sync options disabled.
            if (MainData.main_window.GameSyncCheck.IsChecked == true)
            {
                MainData.main_window.SignalRGBSyncCheck.IsEnabled = false;
                MainData.main_window.CheckBox_EnableSwitch.IsEnabled = false;
            }

            MainData.main_window.GameSyncCheck.Unchecked += AllSwitchSyncCheck_Unchecked;
            MainData.main_window.GameSyncCheck.Checked += AllSwitchSyncCheck_Checked;
            // Any exception while building tiles is swallowed. A failure keeps the tiles added so
            // far and drops the rest.
            try
            {
                for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
                {
                    UserControl_GameImage UC_GI = new UserControl_GameImage(MainData.lightobjEx_list[i].application_token);
                    // FindIndex returns -1 when the token is absent, so any token listed in
                    // List_GameSync_Define gets no tile.
                    if (UC_GI.bExist && DataCenter.List_GameSync_Define.FindIndex(x => x == MainData.lightobjEx_list[i].application_token) <= -1)
                    {
                        UC_GI.Width = 518;
                        UC_GI.Height = 165;
                        UC_GI.MouseLeftButtonUp += new MouseButtonEventHandler(this.UC_GI_MouseLeftButtonUp);
                        list_game.Add(UC_GI);
                        StackPanelGames.Children.Add(UC_GI);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turning game sync on disables the two other sync options and resets the ambient panel if
        /// it exists. It posts a ModeOff selection to the local SDK endpoint and stores True under
        /// Ambi_AllSwitch.
        /// </summary>
        private void AllSwitchSyncCheck_Checked(object sender, RoutedEventArgs e)
        {
            MainData.main_window.DisabledVoicemod();
            MainData.main_window.SignalRGBSyncCheck.IsEnabled = false;
            MainData.main_window.CheckBox_EnableSwitch.IsEnabled = false;
            MainData.Send_CollectInfo("AmbientLinkSync");

            if (MainData.ambi_window.Panel_AmbiMode != null)
                MainData.ambi_window.Panel_AmbiMode.ResetState();
            WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"smode_select\":\"ModeOff\"}");
            MainData.SetRegKey("LED", "Ambi_AllSwitch", "True", Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Only re-enables the two options and stores False; no command is sent to the SDK
        /// endpoint.
        /// </summary>
        private void AllSwitchSyncCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            MainData.main_window.SignalRGBSyncCheck.IsEnabled = true;
            MainData.main_window.CheckBox_EnableSwitch.IsEnabled = true;
            MainData.SetRegKey("LED", "Ambi_AllSwitch", "False", Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Keeps a single selection by clearing every tile before marking the sender.
        /// </summary>
        private void UC_GI_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < list_game.Count; i++)
            {
                list_game[i].SetSelected(false);
            }

            UserControl_GameImage UC_GI = sender as UserControl_GameImage;
            UC_GI.SetSelected(true);

            // The canvas is cleared first so the reused panel is never added twice.
            this.canGameContent.Children.Clear();
            if (Panel_GameModeSync == null)
                Panel_GameModeSync = new UC_Panel_GameModeSync();

            // initial must run before SetGameModeStyleZone, because it sets the light-object index
            // that SetGameModeStyleZone reads.
            Panel_GameModeSync.initial(UC_GI.Game_Token);
            Panel_GameModeSync.Slider_Brightness.SetFeedBackValue(MainData.ambi_window.iCurrentAmbiBright);
            this.canGameContent.Children.Add(Panel_GameModeSync);
            Panel_GameModeSync.SetGameModeStyleZone(0);
        }

        /// <summary>
        /// For a game with SupportOption {2,5} and Option {true,false}, an iGameOptionIndex of 5
        /// finds position 1 and gives vfx off. If the light object is already off, nothing is
        /// posted. Only a changed value is written and sent through PostLightObj.
        /// </summary>
        public void GameModeChanged()
        {
            try
            {
                if (MainData.GameData == null || MainData.GameData.List_GameData == null) return;
                bool HasSetting = false;
                // First pass: only games that have a tile, and only data that lists the current
                // option.
                for (int i = 0; i < list_game.Count; i++)
                {
                    #region app option setting
                    {
                        foreach (var gamedata in MainData.GameData.List_GameData)
                        {
                            if (gamedata.GUID == null || gamedata.SupportOption == null || gamedata.Option == null || gamedata.GUID != list_game[i].Game_Token || !gamedata.SupportOption.Contains(MainData.iGameOptionIndex)) continue;
                            int GameOptionIndex = Array.FindIndex(gamedata.SupportOption, x => x == MainData.iGameOptionIndex);
                            // break ends the search for this tile when the option position has no
                            // matching Option entry or the value is unchanged.
                            if (GameOptionIndex <= -1 || GameOptionIndex >= gamedata.Option.Length) break;
                            bool isvFXon = gamedata.Option[GameOptionIndex];
                            int lightobjindex = MainData.lightobjEx_list.FindIndex(x => x.application_token == list_game[i].Game_Token);
                            if (lightobjindex <= -1 || lightobjindex >= MainData.lightobjEx_list.Count || isvFXon == MainData.lightobjEx_list[lightobjindex].option.vfx_on) break;
                            MainData.lightobjEx_list[lightobjindex].option.vfx_on = isvFXon;
                            MainData.ambi_window.PostLightObj(list_game[i].Game_Token);
                            HasSetting = true;
                            break;
                        }
                    }
                    #endregion
                }

                // Fallback when no tile game changed: every light object is checked. A missing
                // option makes FindIndex return -1 and ends that object's search.
                if(!HasSetting)
                {
                    #region set default VFX On
                    for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
                    {
                        foreach (var gamedata in MainData.GameData.List_GameData)
                        {
                            if (gamedata.GUID == null || gamedata.SupportOption == null || gamedata.Option == null || gamedata.GUID != MainData.lightobjEx_list[i].application_token) continue;
                            int GameOptionIndex = Array.FindIndex(gamedata.SupportOption, x => x == MainData.iGameOptionIndex);
                            if (GameOptionIndex <= -1 || GameOptionIndex >= gamedata.Option.Length) break;
                            bool isvFXon = gamedata.Option[GameOptionIndex];
                            if (isvFXon == MainData.lightobjEx_list[i].option.vfx_on) break;
                            MainData.lightobjEx_list[i].option.vfx_on = isvFXon;
                            MainData.ambi_window.PostLightObj(MainData.lightobjEx_list[i].application_token);
                            break;
                        }
                    }
                    #endregion
                }
            }
            catch
            {

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reloads three localized strings into the sync panel. It does nothing before the first
        /// tile click creates the panel.
        /// </summary>
        public void LanguageRefresh()
        {
            if(Panel_GameModeSync != null)
            {
                Panel_GameModeSync.Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;
                Panel_GameModeSync.lblGameEvents.Content = this.TryFindResource("StringLabelABGameEvent") as string;
                Panel_GameModeSync.Button_BrightnessInfo.ToolTip = this.TryFindResource("StringLabelABBrightnessTip") as string;
            }
        }

        /// <summary>
        /// The event goes to the parent only when the inner viewer cannot move further in the wheel
        /// direction. For example, a Delta of -120 at the bottom gives integer -40, so the parent
        /// offset grows by 40.
        /// </summary>
        private void GameScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null)
            {
                double scrollOffset = sv.VerticalOffset;
                double scrollableHeight = sv.ScrollableHeight;
                bool isScrollingDown = e.Delta < 0;
                bool isScrollingUp = e.Delta > 0;

                if (!((isScrollingDown && scrollOffset < scrollableHeight) || (isScrollingUp && scrollOffset > 0)))
                {
                    // 找到最近的 ScrollViewer 祖先並滾動它
                    // 獲取父 ScrollViewer 的引用
                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(sv);
                    if (parentScrollViewer != null)
                    {
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                        e.Handled = true; // 防止當前 ScrollViewer 也滾動
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the child's parent, so the child itself is never returned. Returns the first
        /// ancestor of type T, or null at the root.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
