/*
 * Shows one selectable tile per light object in MainData.lightobjEx_list, skipping tokens already
 * in DataCenter.List_GameSync_Define and tiles whose bExist is false. Clicking a tile marks it
 * alone as selected and loads one shared UC_Panel_GameModeSync detail panel for that tile's token.
 * The constructor also ties the main window's game sync check box to two other sync check boxes
 * and to a registry value. GameModeChanged copies the vfx_on flag for the current
 * MainData.iGameOptionIndex from the online game data into the light objects and posts each one it
 * changes. A wheel handler passes scrolling to an outer ScrollViewer once the inner one reaches
 * its top or bottom edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace UC_Mystic_Light.UC_TabPages
{
    /// <summary>
    /// UC_Panel_GameMode.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GameMode : UserControl
    {
        /// <summary>
        /// Created on the first tile click and reused for every later one; until then it is null,
        /// which LanguageRefresh checks before touching it.
        /// </summary>
        public UC_Panel_GameModeSync Panel_GameModeSync;
        /// <summary>
        /// Holds only the tiles actually shown, in the same order as StackPanelGames, so
        /// GameModeChanged matches game data against visible games only.
        /// </summary>
        List<UserControl_GameImage> list_game = new List<UserControl_GameImage>();

        public UC_Panel_GameMode()
        {
            InitializeComponent();

            // The detail area stays empty until a tile is clicked.
            canGameContent.Children.Clear();

            // Any switch value other than "true", in any letter case, leaves the box unchecked.
            // The handlers are attached only after this assignment, so setting the startup state
            // posts no command and writes no registry value.
            MainData.main_window.GameSyncCheck.IsChecked = (MainData.all_switch["isenablesdk"].ToUpper() == "TRUE"); 
            // Repeats the check box part of the Checked handler, because that handler is not
            // attached yet.
            if (MainData.main_window.GameSyncCheck.IsChecked == true)
            {
                MainData.main_window.SignalRGBSyncCheck.IsEnabled = false;
                MainData.main_window.CheckBox_EnableSwitch.IsEnabled = false;
            }
            MainData.main_window.GameSyncCheck.Unchecked += AllSwitchSyncCheck_Unchecked;
            MainData.main_window.GameSyncCheck.Checked += AllSwitchSyncCheck_Checked;

            try
            {
                // An exception anywhere in this loop stops it, and the tiles added before it stay
                // on screen.
                for(int i=0; i<MainData.lightobjEx_list.Count; i++)
                {
                    UserControl_GameImage uc = new UserControl_GameImage(MainData.lightobjEx_list[i].application_token);
                    if (uc.bExist == true)
                    {
                        //因為GameMode已經有DataCenter.List_GameSync_Define資料，所以都排除
                        if (DataCenter.List_GameSync_Define.FindIndex(x => x == MainData.lightobjEx_list[i].application_token) > -1)
                        {
                            continue;
                        }


                        // Every tile gets the same fixed size.
                        uc.Width = 518;
                        uc.Height = 165;
                        uc.MouseLeftButtonUp += UC_GI_MouseLeftButtonUp;
                        list_game.Add(uc);
                        StackPanelGames.Children.Add(uc);
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// While game sync is on, the two other sync check boxes are disabled so they cannot be
        /// turned on at the same time. The handler also resets the ambient panel if one exists,
        /// posts a command that switches the SDK mode off, and then stores "True".
        /// </summary>
        private void AllSwitchSyncCheck_Checked(object sender, RoutedEventArgs e)
        {
            MainData.main_window.DisabledVoicemod();

            MainData.main_window.SignalRGBSyncCheck.IsEnabled = false;
            MainData.main_window.CheckBox_EnableSwitch.IsEnabled = false;

            MainData.Send_CollectInfo("AmbientLinkSync");

            if (MainData.ambi_window.Panel_AmbiMode != null)
            {
                MainData.ambi_window.Panel_AmbiMode.ResetState();
            }

            WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"smode_select\":\"ModeOff\"}");

            MainData.SetRegKey("LED", "Ambi_AllSwitch", "True", Microsoft.Win32.RegistryValueKind.String);
        }
        /// <summary>
        /// Only re-enables the other check boxes and stores "False". The mode-off command and the
        /// ambient reset are not reversed.
        /// </summary>
        private void AllSwitchSyncCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            MainData.main_window.SignalRGBSyncCheck.IsEnabled = true;
            MainData.main_window.CheckBox_EnableSwitch.IsEnabled = true;

            MainData.SetRegKey("LED", "Ambi_AllSwitch", "False", Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Clears the selection on every tile before selecting the sender, so at most one tile
        /// appears selected. The cast assumes that only tiles are wired to this handler.
        /// </summary>
        private void UC_GI_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for(int i = 0; i < list_game.Count; i++)
            {
                list_game[i].SetSelected(false);
            }

            UserControl_GameImage ugi = sender as UserControl_GameImage;
            ugi.SetSelected(true);

            canGameContent.Children.Clear();
            if (Panel_GameModeSync == null)
            {
                Panel_GameModeSync = new UC_Panel_GameModeSync();
            }
            // initial must run before SetGameModeStyleZone, because it sets the light object index
            // that SetGameModeStyleZone reads. SetGameModeStyleZone(0) then selects the first
            // listed event, which builds that event's color buttons.
            Panel_GameModeSync.initial(ugi.Game_Token);
            Panel_GameModeSync.Slider_Brightness.SetFeedBackValue(MainData.ambi_window.iCurrentAmbiBright);
            canGameContent.Children.Add(Panel_GameModeSync);

            Panel_GameModeSync.SetGameModeStyleZone(0);
        }

        /// <summary>
        /// The first pass only changes visible tiles. The fallback pass runs only when the first
        /// pass changed nothing.
        /// </summary>
        public void GameModeChanged()
        {
            try
            {
                if (MainData.GameData != null && MainData.GameData.List_GameData != null)
                {
                    bool HaveMatchGameOption = false;

                    for (int i = 0; i < list_game.Count; i++)
                    {
                        foreach (Online_GameDataV2.GameData gamedata in MainData.GameData.List_GameData)
                        {
                            if (gamedata.GUID != null && gamedata.SupportOption != null && gamedata.Option != null && gamedata.GUID == list_game[i].Game_Token)
                            {
                                // The position of the option in SupportOption picks the flag in
                                // Option. For example, with SupportOption {0,3,5} and option index
                                // 3, the position is 1, so Option[1] is used.
                                if (gamedata.SupportOption.Contains(MainData.iGameOptionIndex) == true)
                                {
                                    int index = Array.FindIndex(gamedata.SupportOption, x => x == MainData.iGameOptionIndex);
                                    if (index <= -1 || index >= gamedata.Option.Length)
                                    {
                                        break;
                                    }
                                    bool Option = gamedata.Option[index];
                                    
                                    int gameindex = MainData.lightobjEx_list.FindIndex(x => x.application_token == list_game[i].Game_Token);
                                    // A flag that already matches posts nothing and does not count
                                    // as a match. The break stops the search for this tile at its
                                    // first supporting entry.
                                    if (gameindex <= -1 || gameindex >= MainData.lightobjEx_list.Count || Option == MainData.lightobjEx_list[gameindex].option.vfx_on)
                                    {
                                        break;
                                    }

                                    MainData.lightobjEx_list[gameindex].option.vfx_on = Option; // 這裏的Option是指vfx_on的開關
                                    MainData.ambi_window.PostLightObj(list_game[i].Game_Token);
                                    // HaveMatchGameOption becomes true only when some tile's flag
                                    // actually changed and was posted.
                                    HaveMatchGameOption = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (HaveMatchGameOption == false) //沒有Game資料符合，則回輸，例如Desktop或Unknown的Option
                    {
                        // The fallback pass walks every light object, including those with no
                        // tile, such as the excluded ones. It has no Contains test: when the
                        // option is not supported, FindIndex returns -1 and the entry is skipped.
                        for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
                        {
                            foreach (Online_GameDataV2.GameData gamedata in MainData.GameData.List_GameData)
                            {
                                if (gamedata.GUID != null && gamedata.SupportOption != null && gamedata.Option != null && gamedata.GUID == MainData.lightobjEx_list[i].application_token)
                                {
                                    int index = Array.FindIndex(gamedata.SupportOption, x => x == MainData.iGameOptionIndex);
                                    if (index <= -1 || index >= gamedata.Option.Length)
                                    {
                                        break;
                                    }
                                    bool Option = gamedata.Option[index];
                                    if (Option == MainData.lightobjEx_list[i].option.vfx_on)
                                    {
                                        break;
                                    }
                                    MainData.lightobjEx_list[i].option.vfx_on = Option;
                                    MainData.ambi_window.PostLightObj(MainData.lightobjEx_list[i].application_token);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void LanguageRefresh()
        {
            if (Panel_GameModeSync != null)
            {
                Panel_GameModeSync.Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;
                Panel_GameModeSync.lblGameEvents.Content = this.TryFindResource("StringLabelABGameEvent") as string;
                Panel_GameModeSync.Button_BrightnessInfo.ToolTip = this.TryFindResource("StringLabelABBrightnessTip") as string;
            }
        }

        /// <summary>
        /// While the inner viewer can still move in the wheel's direction, the handler returns and
        /// leaves the event unhandled, so the inner viewer scrolls. Only at its edge is the wheel
        /// sent on.
        /// </summary>
        private void GameScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ScrollViewer scrollViewer)
            {
                double verticalOffset = scrollViewer.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;
                bool isScrollingDown = e.Delta < 0; 
                bool isScrollingUp = e.Delta > 0;   

                if ((isScrollingDown && verticalOffset < scrollableHeight) || (isScrollingUp && verticalOffset > 0))
                {
                    return;
                }

                ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                if (parentScrollViewer != null)
                {
                    // The parent moves by Delta/3 in integer division. One standard wheel notch of
                    // 120 moves it 40 units, and a negative delta (scrolling down) raises the
                    // offset.
                    parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Starts at the child's visual parent, so the child itself is never returned. It climbs
        /// the visual tree to the nearest ancestor of type T, or returns null when there is none.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            return parentObject as T;
        }
    }
}
