/*
 * Hosts the ambient-light area as a control that talks to a local SDK service over HTTP. The
 * constructor reads a stored ID from the registry, then fetches the device list, each device's
 * profile, the global switch setting and the current command, keeping MainData.loader and
 * MainData.lightobjEx_list index-aligned. It then sets MainData.WindowState and, only when devices
 * and profiles were found, calls Initial. SetTabPage swaps one lazily built panel into
 * canTabContent: game mode, ambient mode, connection, or a shared sync panel for any device token.
 * PostLightObj sends a profile back by looking up the token's position in loader, which depends on
 * that alignment.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Mystic_Light.UC_TabPages;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    public partial class AmbiWindow : UserControl
    {

        /// <summary>
        /// Set at the end of Initial, so the radio button Checked handlers do nothing until the
        /// first page has been chosen.
        /// </summary>
        private bool bInited = false;
        private bool bActive = false;
        public int iCurrentAmbiMode = 0;
        public string CurrentAmbiMode = "";
        /// <summary>
        /// Starts with the defaults 11 and 4, which are replaced by the service's imode_size values
        /// only when it returns at least two.
        /// </summary>
        public List<int> iCurrentAmbiModeSize = new List<int>();
        public int iCurrentAmbiBright = 0;
        public UC_Mystic_Light.UC_TabPages.UC_Panel_GameMode Panel_GameMode;
        public UC_Mystic_Light.UC_TabPages.UC_Panel_GameModeSync Panel_GameModeSync;
        public UC_Mystic_Light.UC_TabPages.UC_Panel_AmbiMode Panel_AmbiMode;
        public UC_Mystic_Light.UC_TabPages.UC_Panel_AmbiMode Panel_AmbiMode2;
        public UC_Mystic_Light.UC_TabPages.UC_Panel_AmbiConnect Panel_AmbiConnect;

        public AmbiWindow()
        {
            InitializeComponent();
            // Notebooks read the ID from a different registry key; if the key is missing,
            // GameDataID keeps whatever value it already had.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NoteBook)
            {
                if (C_Registry.IsKeyExist(@"Component\Base Module"))
                    MainData.GameDataID = C_Registry.GetKeyIntValue(@"Component\Base Module", "ID");
            }
            else
            {
                if (C_Registry.IsKeyExist(@"Component\Gaming Mode"))
                    MainData.GameDataID = C_Registry.GetKeyIntValue(@"Component\Gaming Mode", "ID");
            }

            iCurrentAmbiModeSize.Add(11);
            iCurrentAmbiModeSize.Add(4);

            string urlString = "";
            string respString = "";


            // Every request here passes 500 to WebRequestGet, and an empty result is checked for
            // and skipped.
            urlString = WebClient.WebRequestGet("http://localhost:1462/sdk/loader", 500); //get device info

            try
            {
                if (urlString != "")
                {
                    // loader maps a token, which is used in the profile URLs, to a value that
                    // Initial compares with MainData.ShowPage.
                    MainData.loader = JavaScriptDeserialize<Dictionary<string, string>>(urlString);
                }

                // If loader is still null here, the Count below throws, the catch skips every
                // later step, and the check after the try sets WindowState to 0.
                MainData.lightobjEx_list = new List<LightObjEx>();
                // Profiles are only added when a response is non-empty, and a device whose profile
                // comes back empty is dropped from loader so both keep the same order.
                for (int i = 0; i < MainData.loader.Count; i++)
                {
                    respString = WebClient.WebRequestGet("http://localhost:1462/sdk/" + MainData.loader.ElementAt(i).Key + "/profile", 500);
                    if (!string.IsNullOrEmpty(respString))
                    {
                        MainData.lightobjEx_list.Add(JavaScriptDeserialize<LightObjEx>(respString));
                    }
                    else
                    {
                        MainData.loader.Remove(MainData.loader.ElementAt(i).Key);
                        // Decrementing i makes the next pass test the entry that is now at
                        // position i after the removal.
                        i--;
                    }
                }
                urlString = WebClient.WebRequestGet("http://localhost:1462/sdk/setting", 500);  //get all switch status
                if (urlString != "")
                {
                    MainData.all_switch = JavaScriptDeserialize<Dictionary<string, string>>(urlString);
                    // The service's isenablesdk flag is mirrored, ignoring case, into the LED
                    // registry value Ambi_AllSwitch as the string True or False; a missing key
                    // throws and ends the try.
                    if (MainData.all_switch["isenablesdk"].ToUpper() == "TRUE") MainData.SetRegKey("LED", "Ambi_AllSwitch", "True", RegistryValueKind.String);
                    else MainData.SetRegKey("LED", "Ambi_AllSwitch", "False", RegistryValueKind.String);
                }


                string respCommand = WebClient.WebRequestGet("http://localhost:1462/sdk/command", 500); //get command
                if (respCommand != "")
                {
                    CommandSDK platist = JavaScriptDeserialize<CommandSDK>(respCommand);
                    // Both ambient panels are built here only when the command request answers;
                    // otherwise they stay null until SetTabPage creates Panel_AmbiMode.
                    Panel_AmbiMode = new UC_Panel_AmbiMode();
                    Panel_AmbiMode2 = new UC_Panel_AmbiMode();

                    // A null smode_select turns both switches on, and a value containing neither
                    // "rdb" nor "ModeOn" turns them off. A value containing either leaves the
                    // checkboxes as the panel created them.
                    if (platist.smode_select != null)
                    {
                        if (platist.smode_select.IndexOf("rdb") <= -1 && platist.smode_select.IndexOf("ModeOn") <= -1)
                        {
                            Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked = false;
                            Panel_AmbiMode2.CheckBox_AmbiModeSwitch.IsChecked = false;
                        }
                    }
                    else
                    {
                        Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked = true;
                        Panel_AmbiMode2.CheckBox_AmbiModeSwitch.IsChecked = true;
                    }
                    // An imode_music of 0 unchecks the sound switch, and any other number checks
                    // it; both panels get the same state.
                    if (platist.imode_music == 0) Panel_AmbiMode.CheckBox_SoundModeSwitch.IsChecked = false;
                    else Panel_AmbiMode.CheckBox_SoundModeSwitch.IsChecked = true;
                    Panel_AmbiMode.bInitial = true;
                    if (platist.imode_music == 0) Panel_AmbiMode2.CheckBox_SoundModeSwitch.IsChecked = false;
                    else Panel_AmbiMode2.CheckBox_SoundModeSwitch.IsChecked = true;
                    Panel_AmbiMode2.bInitial = true;

                    if (platist.imode_size != null && platist.imode_size.Count > 1)
                    {
                        iCurrentAmbiModeSize[0] = platist.imode_size[0];
                        iCurrentAmbiModeSize[1] = platist.imode_size[1];
                    }
                    iCurrentAmbiBright = platist.ibrightness;
                }
            }
            catch (Exception ex)
            {
                // A failure is only written to the console, and whatever was assigned before it
                // stays in place.
                System.Console.WriteLine(ex.Message);
            }

            // With no devices or no profiles, WindowState stays 0 and Initial is skipped, so no
            // page is put into canTabContent and bInited stays false.
            if (MainData.loader == null || MainData.loader.Count == 0 || MainData.lightobjEx_list.Count == 0)
            {
                MainData.WindowState = 0;
                return;
            }
            else
            {
                MainData.WindowState = 1;
                Initial();

            }
        }

        public void Initial()
        {
            // Game mode is shown first; a match below replaces it, and when several loader values
            // match, the last one wins.
            SetTabPage("Style_Button_GameMode");

            if (MainData.ShowPage != "")
            {
                for (int i = 0; i < MainData.loader.Count; i++)
                {
                    if (MainData.loader.ElementAt(i).Value == MainData.ShowPage)
                    {
                        // A loader key is a device token, not one of the three page names, so this
                        // lands in SetTabPage's default branch and opens the sync panel for that
                        // device.
                        SetTabPage(MainData.loader.ElementAt(i).Key);
                    }
                }
            }
            bInited = true;
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lbl_Title.Content = this.TryFindResource("StringLabelAmbientLink") as string;

            // Each panel can be null here, because the constructor may have returned or failed
            // before creating it and the others are built only on first use.
            if (Panel_AmbiMode != null)
                Panel_AmbiMode.Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;
            if (Panel_AmbiMode2 != null)
                Panel_AmbiMode2.Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;

            if (Panel_GameModeSync != null)
            {
                Panel_GameModeSync.Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;
            }
            if (Panel_AmbiConnect != null)
            {
                // Six Hue strings and six Nano strings are appended in the same order, one list
                // per device family.
                Panel_AmbiConnect.HueMessages.Add(this.TryFindResource("StringAmbientSentenceConnectFinishHue") as string);
                Panel_AmbiConnect.HueMessages.Add(this.TryFindResource("StringAmbientSentenceStartDiscoverHue") as string);
                Panel_AmbiConnect.HueMessages.Add(this.TryFindResource("StringAmbientSentenceFindHue") as string);
                Panel_AmbiConnect.HueMessages.Add(this.TryFindResource("StringAmbientSentencePressHue") as string);
                Panel_AmbiConnect.HueMessages.Add(this.TryFindResource("StringAmbientSentenceConnectFailHue") as string);
                Panel_AmbiConnect.HueMessages.Add(this.TryFindResource("StringAmbientSentenceNotFindHue") as string);

                Panel_AmbiConnect.NanoMessages.Add(this.TryFindResource("StringAmbientSentenceConnectFinishNano") as string);
                Panel_AmbiConnect.NanoMessages.Add(this.TryFindResource("StringAmbientSentenceStartDiscoverNano") as string);
                Panel_AmbiConnect.NanoMessages.Add(this.TryFindResource("StringAmbientSentenceFindNano") as string);
                Panel_AmbiConnect.NanoMessages.Add(this.TryFindResource("StringAmbientSentencePressNano") as string);
                Panel_AmbiConnect.NanoMessages.Add(this.TryFindResource("StringAmbientSentenceConnectFailNano") as string);
                Panel_AmbiConnect.NanoMessages.Add(this.TryFindResource("StringAmbientSentenceNotFindNano") as string);
            }
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags the first window in the application's Windows collection, which is not
            // necessarily the window that hosts this control.
            Application.Current.Windows.OfType<Window>().FirstOrDefault().DragMove();
        }

        public T JavaScriptDeserialize<T>(string jsonString)
        {
            // A new serializer is created for every call.
            JavaScriptSerializer s = new JavaScriptSerializer();
            return s.Deserialize<T>(jsonString);
        }

        public string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer s = new JavaScriptSerializer();
            return s.Serialize(t);
        }

        public void PostLightObj(string token)
        {
            int index = -1;
            // A token's position in loader is also the position of its profile in lightobjEx_list,
            // because the constructor adds and removes entries in step.
            for (int i = 0; i < MainData.loader.Count; i++)
            {
                if (token == MainData.loader.ElementAt(i).Key)
                {
                    index = i;
                }
            }

            // An unknown token posts nothing.
            if (index > -1)
            {
                WebClient.WebRequestPost("http://localhost:1462/sdk/" + token + "/profile", JavaScriptSerialize(MainData.lightobjEx_list[index]));
            }

        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Unchecks AmbientLight, closes the ambient area and collapses test on the main
            // window, in that order.
            MainData.main_window.AmbientLight.IsChecked = false;
            MainData.main_window.AmbientLight_Close();
            MainData.main_window.test.Visibility = Visibility.Collapsed;
        }

        #region +++++++++++++++++ - SetTabPage - +++++++++++++++++

        private void RadioButton_GameMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited) SetTabPage("Style_Button_GameMode");
        }
        private void RadioButton_AmbientMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited) SetTabPage("Style_Button_AmbiMode");
        }
        private void RadioButton_AmbientLink_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited) SetTabPage("Style_Button_AmbiConnect");
        }
        
        public void SetSoundOnOff(bool bState)
        {
            if (Panel_AmbiMode != null)
                Panel_AmbiMode.SetSoundPlayOnOff(bState);
            if (Panel_AmbiMode2 != null)
                Panel_AmbiMode2.SetSoundPlayOnOff(bState);
        }
        public void SetTabPage(string type)
        {
            // Clearing first keeps a single panel in canTabContent, since each branch adds exactly
            // one; panels are cached in fields, so their state survives page switches.
            canTabContent.Children.Clear();
            switch (type)
            {
                case "Style_Button_GameMode":
                    {
                        if (Panel_GameMode == null)
                            Panel_GameMode = new UC_Panel_GameMode();
                        canTabContent.Children.Add(Panel_GameMode);
                        break;
                    }
                case "Style_Button_AmbiMode":
                    {
                        if (Panel_AmbiMode == null)
                            Panel_AmbiMode = new UC_Panel_AmbiMode();
                        // The brightness read at construction is pushed into the slider each time
                        // this page opens.
                        Panel_AmbiMode.Slider_Brightness.SetFeedBackValue(iCurrentAmbiBright);

                        // The command is fetched again, so the selected mode follows the service's
                        // current state rather than the one read at construction.
                        string respCommand = WebClient.WebRequestGet("http://localhost:1462/sdk/command", 500); //get command
                        if (respCommand != "")
                        {
                            CommandSDK platist = JavaScriptDeserialize<CommandSDK>(respCommand);
                            for (int i = 0; i < Panel_AmbiMode.list_ambi_mode.Count; i++)
                            {
                                // The mode button whose Name equals smode_select is checked, the
                                // master switch is turned on and that effect is applied; with no
                                // match the panel is left as it was.
                                if (Panel_AmbiMode.list_ambi_mode[i].Name == platist.smode_select)
                                {
                                    Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked = true;
                                    Panel_AmbiMode.list_ambi_mode[i].IsChecked = true;
                                    Panel_AmbiMode.SetStyleEffect(Panel_AmbiMode.list_ambi_mode[i].Name);
                                }
                            }
                        }

                        canTabContent.Children.Add(Panel_AmbiMode);
                        // Runs after the panel has been added; with the switch off, the state is
                        // reset and every mode button is disabled and dimmed to half opacity.
                        if (Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked == false)
                        {
                            Panel_AmbiMode.ResetState();
                            for (int i = 0; i < Panel_AmbiMode.list_ambi_mode.Count; i++)
                            {
                                Panel_AmbiMode.list_ambi_mode[i].IsEnabled = false;
                                Panel_AmbiMode.list_ambi_mode[i].Opacity = 0.5;
                            }
                        }
                        break;
                    }
                case "Style_Button_AmbiConnect":
                    {
                        if (Panel_AmbiConnect == null)
                            Panel_AmbiConnect = new UC_Panel_AmbiConnect();
                        Panel_AmbiConnect.initial();
                        canTabContent.Children.Add(Panel_AmbiConnect);
                        break;
                    }
                default:
                    {
                        // One sync panel serves every device: initial(type) points it at the given
                        // token, brightness is refreshed, and zone 0 is selected once the panel is
                        // in the tree.
                        if (Panel_GameModeSync == null)
                            Panel_GameModeSync = new UC_Panel_GameModeSync();
                        Panel_GameModeSync.initial(type);
                        Panel_GameModeSync.Slider_Brightness.SetFeedBackValue(iCurrentAmbiBright);
                        canTabContent.Children.Add(Panel_GameModeSync);
                        Panel_GameModeSync.SetGameModeStyleZone(0);
                        break;
                    }
            }
        }
        #endregion
        public void LanguageRefresh()
        {
            // Only the game mode panel is refreshed here.
            if (Panel_GameMode != null)
            {
                Panel_GameMode.LanguageRefresh();
            }
        }
    }
}
