/*
 * A game tile that takes a game token, finds the matching light-object entry in MainData, and
 * shows its description, its image and a sync check box bound to that entry's option.vfx_on flag.
 * On construction the box is set from MainData.GameData when that data lists the token with the
 * current game option, and from vfx_on otherwise. A stored value that differs from vfx_on is
 * copied into vfx_on and may be posted over HTTP. Checking or unchecking the box updates vfx_on,
 * posts it through the ambient window, and saves the choice into the game data for installed
 * games.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_GameImage.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_GameImage : UserControl
    {
        LinearGradientBrush brush = new System.Windows.Media.LinearGradientBrush();
        private ImageSource BG_Source = null;
        public string Game_Token = "";
        int iCurrentToken = -1;
        /// <summary>
        /// Cleared when the game-specific image fails to load, at the same point the sync box is
        /// hidden.
        /// </summary>
        public bool bExist = true;
        public bool bGameModeEvent = false;
        public UserControl_GameImage(string token)
        {

            InitializeComponent();
            Game_Token = token;

            // The loop has no break, so if several entries share the token the last match is used.
            // If none match, iCurrentToken stays -1.
            for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
            {
                if (Game_Token == MainData.lightobjEx_list[i].application_token)
                {
                    iCurrentToken = i;
                }
            }

            //Set VFX Sync Check
            if (MainData.GameData == null)
            {
                // Game data is loaded lazily, the first time it is needed. If it is still null
                // after loading, the else branch below falls back to vfx_on.
                MainData.GetGameData_GameMode();
            }

            try
            {
                if (MainData.GameData != null && MainData.GameData.List_GameData != null)
                {
                    bool bFind = false;
                    foreach (Online_GameDataV2.GameData info in MainData.GameData.List_GameData)
                    {
                        if (info.GUID != null && info.SupportOption != null && info.Option != null)
                        {
                            if (info.GUID == Game_Token && info.SupportOption.Contains(MainData.iGameOptionIndex))
                            {
                                // SupportOption and Option are parallel arrays. For example, with
                                // SupportOption {1, 3}, Option {true, false} and iGameOptionIndex
                                // 3, the index is 1 and the box starts unchecked.
                                int index = Array.FindIndex(info.SupportOption, x => x == MainData.iGameOptionIndex);
                                SyncCheck.IsChecked = info.Option[index];

                                // The stored game-data value takes precedence: vfx_on is
                                // overwritten to match it. The post below is only attempted when
                                // the two values differed.
                                if (MainData.lightobjEx_list[iCurrentToken].option.vfx_on != info.Option[index])
                                {
                                    MainData.lightobjEx_list[iCurrentToken].option.vfx_on = info.Option[index];

                                    int inn = -1;
                                    // The loop scans MainData.loader for the token as a key, and
                                    // the last matching position wins.
                                    for (int z = 0; z < MainData.loader.Count; z++)
                                    {
                                        if (token == MainData.loader.ElementAt(z).Key)
                                        {
                                            inn = z; //找到目前已啟動遊戲的編號
                                        }
                                    }

                                    if (inn > -1)  //有已啟動遊戲
                                    {
                                        // The lightobjEx_list entry at the loader position found
                                        // above is serialized to JSON and posted to the local SDK
                                        // profile route for this token.
                                        WebClient.WebRequestPost("http://localhost:1462/sdk/" + Game_Token + "/profile", JavaScriptSerialize(MainData.lightobjEx_list[inn]));
                                    }
                                }

                                
                                bFind = true;
                                break;
                            }
                        }
                    }

                    // No entry with this GUID supports the current option, so the box mirrors
                    // vfx_on.
                    if (!bFind)
                    {
                        SyncCheck.IsChecked = MainData.lightobjEx_list[iCurrentToken].option.vfx_on;
                    }

                }
                else
                {
                    SyncCheck.IsChecked = MainData.lightobjEx_list[iCurrentToken].option.vfx_on;
                }
            }
            catch
            {
                // Any exception during the lookup or the post ends here, and the box falls back to
                // vfx_on.
                SyncCheck.IsChecked = MainData.lightobjEx_list[iCurrentToken].option.vfx_on;
            }

            //regist check box event
            SyncCheck.Checked += new RoutedEventHandler(SyncCheck_Checked);
            // The handlers are attached only after IsChecked has been set, so setting the initial
            // state does not run SyncCheck_Checked or SyncCheck_Unchecked, and therefore does not
            // post or save.
            SyncCheck.Unchecked += new RoutedEventHandler(SyncCheck_Unchecked);

            //set automation name
            SyncCheck.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, MainData.lightobjEx_list[iCurrentToken].application_description + " sync");

            //add text
            lblName.Text = MainData.lightobjEx_list[iCurrentToken].application_description;

            try
            {
                // The image is named after the token. If loading it throws, the generic image is
                // used instead and the sync box is hidden.
                BG_Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/Ambient/Games/" + token + ".png"));
            }
            catch
            {
                BG_Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/Ambient/no game.png"));
                SyncCheck.Visibility = Visibility.Hidden;
                bExist = false;
            }


        }

        /// <summary>
        /// Converts the object to a JSON string with JavaScriptSerializer, for the HTTP post above.
        /// </summary>
        private string JavaScriptSerialize<T>(T t)
        {
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            return serializer.Serialize(t);
        }

        private void SyncCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            // vfx_on is changed before PostLightObj is called, so the post happens with the new
            // value in place.
            MainData.lightobjEx_list[iCurrentToken].option.vfx_on = false;
            MainData.ambi_window.PostLightObj(Game_Token);

            //Set VFX Sync Check
            if (MainData.GameData == null)
            {
                MainData.GetGameData_GameMode();
            }

            if (MainData.GameData != null && MainData.GameData.List_GameData != null)
            {
                foreach (Online_GameDataV2.GameData info in MainData.GameData.List_GameData)
                {
                    if (info.GUID != null && info.SupportOption != null && info.Option != null)
                    {
                        if (info.GUID == Game_Token && info.SupportOption.Contains(MainData.iGameOptionIndex))
                        {
                            // Only installed games have their stored option changed and saved. The
                            // loop stops at the first entry whose GUID matches and whose options
                            // include the current one, whether or not that game is installed.
                            if (info.Installed)
                            {
                                int index = Array.FindIndex(info.SupportOption, x => x == MainData.iGameOptionIndex);
                                info.Option[index] = false;

                                MainData.SetGameData_GameMode();
                            }
                            break;
                        }
                    }
                }
            }
        }

        private void SyncCheck_Checked(object sender, RoutedEventArgs e)
        {
            MainData.lightobjEx_list[iCurrentToken].option.vfx_on = true;
            MainData.ambi_window.PostLightObj(Game_Token);

            // Checking any game's sync box turns on the main window's GameSyncCheck and disables
            // the two other controls. The Unchecked handler does not undo this.
            if (MainData.main_window.GameSyncCheck.IsChecked == false)
            {
                MainData.main_window.GameSyncCheck.IsChecked = true;
                MainData.main_window.SignalRGBSyncCheck.IsEnabled = false;
                MainData.main_window.CheckBox_EnableSwitch.IsEnabled = false;
            }

            //Set VFX Sync Check
            if (MainData.GameData == null)
            {
                MainData.GetGameData_GameMode();
            }

            if (MainData.GameData != null && MainData.GameData.List_GameData != null)
            {
                foreach (Online_GameDataV2.GameData info in MainData.GameData.List_GameData)
                {
                    if (info.GUID != null && info.SupportOption != null && info.Option != null)
                    {
                        if (info.GUID == Game_Token && info.SupportOption.Contains(MainData.iGameOptionIndex))
                        {
                            if (info.Installed)
                            {
                                int index = Array.FindIndex(info.SupportOption, x => x == MainData.iGameOptionIndex);
                                info.Option[index] = true;

                                MainData.SetGameData_GameMode();
                            }

                            break;
                        }
                    }
                }
            }
        }


        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The source is built in the constructor and only assigned to the image once the
            // control has loaded.
            bg.Source = BG_Source;
        }

        public void SetSelected(bool bState)
        {
            if (bState)
            {
                // The border's Tag is the only selection state kept here: it is either "Selected"
                // or an empty string.
                _Border.Tag = "Selected";
            }
            else
            {
                _Border.Tag = "";
            }
        }
    }
}
