/*
 * Runs the ambient-light panel: nine radio buttons pick a mode, and two check boxes turn the light
 * and its sounds on or off. Each change is posted as JSON to a local SDK command endpoint, shown
 * as an on-screen animation, optionally paired with a looping sound, and saved to the current
 * profile file. At construction the panel reads the SDK's current state to preselect a mode and
 * the sound flag. The user-driven handlers act only once bInitial is true, and they share the mode
 * number kept in MainData.ambi_window.iCurrentAmbiMode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Management;

using System.IO;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Media.Effects;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.AccessControl;

using System.Web.Script.Serialization;
namespace UC_Mystic_Light.UC_TabPages
{
    public partial class UC_Panel_AmbiMode : UserControl
    {

        /// <summary>
        /// Holds the one storyboard currently running, so SetStyleEffect can stop it before
        /// starting another; only slot 0 is ever assigned.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Pause taken in SetStyleEffect right after the music element's Tag is set to "Stop".
        /// </summary>
        int SleepTime = 10;
        Style StyleResource;
        /// <summary>
        /// Gate for every user-driven handler below; while false they post nothing, save nothing
        /// and change no effect.
        /// </summary>
        public bool bInitial = false;
        /// <summary>
        /// Order matters: the list position plus 2 is taken as the mode number elsewhere, so Sky is
        /// mode 2 and Rainbow is mode 10.
        /// </summary>
        public List<RadioButton> list_ambi_mode = new List<RadioButton>();
        bool StartFeedBack_CurValue = false;
        /// <summary>
        /// While true, SaveCurrentProfile writes nothing, so loading a profile does not immediately
        /// overwrite it.
        /// </summary>
        public bool fLoadingProfile = false;

        public UC_Panel_AmbiMode()
        {
            InitializeComponent();

            list_ambi_mode.Add(rdbSky);
            list_ambi_mode.Add(rdbForest);
            list_ambi_mode.Add(rdbMeteorShower);
            list_ambi_mode.Add(rdbCampfire);
            list_ambi_mode.Add(rdbClub);
            list_ambi_mode.Add(rdbAudio);
            list_ambi_mode.Add(rdbMovie);
            list_ambi_mode.Add(rdbSea);
            list_ambi_mode.Add(rdbRainbow);


            // Brightness is a 0 to 100 percentage on the slider.
            Slider_Brightness.Set_FeedBack_CurValue(3);
            Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Brightness._slider.Minimum = 0;
            Slider_Brightness._slider.Maximum = 100;

            // Starts with every effect overlay hidden and no storyboard running.
            SetStyleEffect("");


            // Asks the SDK for its current state; an empty reply is treated as no state, and the
            // panel keeps its defaults.
            string res_state = WebClient.WebRequestGet("http://localhost:1462/sdk/command",500);
            if (res_state != "")
            {
                // The reply's smode_select holds a radio button name, so matching it against each
                // button's Name picks the mode to show.
                CommandSDK currentSDK = JavaScriptDeserialize<CommandSDK>(res_state);
                for (int i = 0; i < list_ambi_mode.Count; i++)
                {
                    if (list_ambi_mode[i].Name == currentSDK.smode_select)
                    {
                        // The Checked handlers return early while bInitial is still false, so the
                        // effect is applied here directly rather than through them.
                        list_ambi_mode[i].IsChecked = true;
                        SetStyleEffect(list_ambi_mode[i].Name);
                    }
                }
                // imode_music 1 means sound on; any other value turns it off.
                bPlaySound = (currentSDK.imode_music == 1);
            }

            // Rewinding and replaying on MediaEnded makes every mode sound loop until the player
            // is closed.
            player.MediaEnded += player_MediaEnded;
        }

        /// <summary>
        /// Restarts the current sound from the beginning each time it finishes.
        /// </summary>
        private void player_MediaEnded(object sender, EventArgs e)
        {
            player.Position = TimeSpan.Zero;
            player.Play();
        }

        /// <summary>
        /// Stores the sound flag and replays, or stops, the sound for the mode that is currently
        /// selected.
        /// </summary>
        public void SetSoundPlayOnOff(bool state)
        {
            bPlaySound = state;
            Play9ModeSound(MainData.ambi_window.iCurrentAmbiMode);
        }

        MediaPlayer player = new MediaPlayer();
        public bool bPlaySound = true;

        string CampfireSound = "Mystic Light\\Sound\\Campfire.mp3";
        string ForestSound = "Mystic Light\\Sound\\Forest.mp3";
        string MeteorShowerSound = "Mystic Light\\Sound\\MeteorShower.mp3";
        string OceanSound = "Mystic Light\\Sound\\Ocean.mp3";
        string RainbowSound = "Mystic Light\\Sound\\Rainbow.mp3";
        string SkySound = "Mystic Light\\Sound\\Sky.mp3";

        /// <summary>
        /// Maps a mode number to its sound file. Modes 2, 3, 4, 5, 9 and 10 have sounds; any other
        /// mode, such as 6 to 8 or 0, leaves soundMode empty, so nothing new is opened.
        /// </summary>
        private void Play9ModeSound(int mode)
        {
            string soundMode = "";
            switch (mode)
            {
                case 2:
                    soundMode = SkySound;
                    break;
                case 3:
                    soundMode = ForestSound;
                    break;
                case 4:
                    soundMode = MeteorShowerSound;
                    break;
                case 5:
                    soundMode = CampfireSound;
                    break;
                case 9:
                    soundMode = OceanSound;
                    break;
                case 10:
                    soundMode = RainbowSound;
                    break;
            }

            // Queued on the application dispatcher, so the player is used on the UI thread and
            // reads bPlaySound when the queued work runs.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {

                if (bPlaySound)
                {
                    // The path is the application base directory joined with the relative path
                    // above, for example base directory plus "Mystic Light\Sound\Forest.mp3" for
                    // mode 3; a missing file is skipped silently.
                    if (soundMode != "" && File.Exists(AppDomain.CurrentDomain.BaseDirectory + soundMode))
                    {
                        try
                        {
                            player.Open(new Uri(AppDomain.CurrentDomain.BaseDirectory + soundMode));
                            player.Play();
                        }
                        catch { }
                    }
                }
                else
                {
                    // With sound off, closing the player stops any looping sound.
                    player.Close();
                }

            }));

        }

        /// <summary>
        /// JavaScriptSerializer fills the members of T whose names match the JSON property names.
        /// </summary>
        public T JavaScriptDeserialize<T>(string jsonString)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            return jss.Deserialize<T>(jsonString); ;
        }
        /// <summary>
        /// Turning the light on. Inside bInitial, the check box is locked for 200 ms to absorb
        /// rapid toggles, and the profile is saved. Outside bInitial, the mode buttons are
        /// re-enabled whenever the ambient window exists.
        /// </summary>
        public void CheckBox_AmbiModeSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CheckBox_AmbiModeSwitch.IsEnabled = false;
                Slider_Brightness.IsEnabled = true;
                // A user change clears the device sync check, but a change made while a profile is
                // loading keeps it.
                if (!MainData.main_window.bAmbi_LoadProfile)
                {
                    MainData.main_window.Style_Button_ABLdevice.SyncCheck.IsChecked = false;
                }

                // Mode 1 has no radio button, so it is re-sent to the SDK as "ModeOn" here; other
                // modes are not re-posted.
                if (MainData.ambi_window.iCurrentAmbiMode == 1)
                {
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"smode_select\":\"ModeOn\"}");
                }
                SaveCurrentProfile();

                // The sleep runs on a pool thread, so the UI stays responsive; re-enabling has to
                // go back through the dispatcher because the check box belongs to the UI thread.
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    System.Threading.Thread.Sleep(200);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_AmbiModeSwitch.IsEnabled = true;
                    }));
                });
            }
            if (MainData.ambi_window != null)
            {
                // Re-checks the button for the stored mode: mode 9 gives index 7, rdbSea. Modes
                // below 2 check nothing.
                if ((MainData.ambi_window.iCurrentAmbiMode - 2) >= 0) { list_ambi_mode[MainData.ambi_window.iCurrentAmbiMode - 2].IsChecked = true; }
                for (int i = 0; i < list_ambi_mode.Count; i++)
                {
                    list_ambi_mode[i].IsEnabled = true;
                    list_ambi_mode[i].Opacity = 1;
                }
            }
        }

        /// <summary>
        /// Turning the light off mirrors the Checked handler. It posts "ModeOff", clears the
        /// selection through ResetState and greys out every mode button at 50% opacity so none can
        /// be picked.
        /// </summary>
        public void CheckBox_AmbiModeSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CheckBox_AmbiModeSwitch.IsEnabled = false;
                Slider_Brightness.IsEnabled = false;
                if (!MainData.main_window.bAmbi_LoadProfile)
                {
                    MainData.main_window.Style_Button_ABLdevice.SyncCheck.IsChecked = false;
                }
                WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"smode_select\":\"ModeOff\"}");
                SaveCurrentProfile();

                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    System.Threading.Thread.Sleep(200);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_AmbiModeSwitch.IsEnabled = true;
                    }));
                });
            }
            if (MainData.ambi_window != null)
            {
                ResetState();
                for (int i = 0; i < list_ambi_mode.Count; i++)
                {
                    list_ambi_mode[i].IsEnabled = false;
                    list_ambi_mode[i].Opacity = 0.5;
                }
            }
        }
        /// <summary>
        /// Turns the SDK's music flag on (imode_music 1) and saves the profile, with the same 200
        /// ms lock on the check box. The local sound player is not touched here.
        /// </summary>
        private void CheckBox_SoundModeSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CheckBox_SoundModeSwitch.IsEnabled = false;
                WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"imode_music\":1}}"));
                SaveCurrentProfile();

                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    System.Threading.Thread.Sleep(200);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_SoundModeSwitch.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Turns the SDK's music flag off (imode_music 0), with the same save and 200 ms lock.
        /// </summary>
        private void CheckBox_SoundModeSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CheckBox_SoundModeSwitch.IsEnabled = false;
                WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"imode_music\":0}}"));
                SaveCurrentProfile();

                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    System.Threading.Thread.Sleep(200);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_SoundModeSwitch.IsEnabled = true;
                    }));
                });
            }
        }

        void FeedBack_CurValue(int OptionIndex, int CurValue)
        {
            if (StartFeedBack_CurValue == false)
            {
                StartFeedBack_CurValue = true;

                StartFeedBack_CurValue = false;
            }
        }


        /// <summary>
        /// Unchecks all nine mode buttons, hides every effect and stops the sound. iCurrentAmbiMode
        /// is left unchanged, so a later Checked handler can restore the old selection from it.
        /// </summary>
        public void ResetState()
        {
            rdbSky.IsChecked = false;
            rdbForest.IsChecked = false;
            rdbMeteorShower.IsChecked = false;
            rdbCampfire.IsChecked = false;
            rdbClub.IsChecked = false;
            rdbAudio.IsChecked = false;
            rdbMovie.IsChecked = false;
            rdbSea.IsChecked = false;
            rdbRainbow.IsChecked = false;
            SetStyleEffect("");

            player.Close();
        }

        /// <summary>
        /// Writes the panel state into the current profile file, for example "Profile_2.cfg" when
        /// CurrentProfileIndex is 2. This happens only when the device button is visible, the panel
        /// exists and no profile is loading.
        /// </summary>
        public void SaveCurrentProfile()
        {
            Class_INI myINI = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");

            if (MainData.main_window.Style_Button_ABLdevice.Visibility == Visibility.Visible)
            {
                // A null check box state makes IsChecked.Value throw; that exception, like any
                // write failure, is swallowed, so the whole write is skipped without an error.
                try
                {
                    if ((MainData.ambi_window.Panel_AmbiMode != null)&&(!fLoadingProfile))
                    {
                        myINI.IniWriteValue("Style_Button_ABLdevice", "SyncCheck", MainData.main_window.Style_Button_ABLdevice.SyncCheck.IsChecked.Value.ToString());
                        myINI.IniWriteValue("Style_Button_ABLdevice", "LED", MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked.Value.ToString());
                        myINI.IniWriteValue("Style_Button_ABLdevice", "Sound", MainData.ambi_window.Panel_AmbiMode.CheckBox_SoundModeSwitch.IsChecked.Value.ToString());
                        // Brightness and mode are stored as the integers kept on the ambient
                        // window, not read from the controls.
                        myINI.IniWriteValue("Style_Button_ABLdevice", "Bright", MainData.ambi_window.iCurrentAmbiBright.ToString());
                        myINI.IniWriteValue("Style_Button_ABLdevice", "Mode", MainData.ambi_window.iCurrentAmbiMode.ToString());
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Set by the Checked handlers and cleared by RdbSky_Click. WPF raises Checked before
        /// Click, so a false value at Click time means the button was already checked.
        /// </summary>
        bool bModeChecked = false;
        /// <summary>
        /// User selection of a mode. The button's Tag is parsed as the mode number. The new mode is
        /// posted only while the global LED switch registry value is not "False" and no profile is
        /// loading.
        /// </summary>
        public void rdbSky_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                bModeChecked = true;
                RadioButton e1 = sender as RadioButton;
                // Choosing an ambient mode takes the game sync check off.
                MainData.main_window.GameSyncCheck.IsChecked = false;
                if (!MainData.main_window.bAmbi_LoadProfile) 
                { 
                    MainData.main_window.Style_Button_ABLdevice.SyncCheck.IsChecked = false; 
                }

                if ((MainData.GetRegKey("LED", "GlobalSwitchState") != "False") && (!MainData.main_window.bAmbi_LoadProfile))
                {
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"smode_select\":\"{0}\"}}", e1.Name)); 
                }
                MainData.ambi_window.iCurrentAmbiMode = Convert.ToInt32(e1.Tag);
                SetStyleEffect(e1.Name);
                // Closed first so the previous mode's sound stops even when the new mode has no
                // sound of its own.
                player.Close();
                Play9ModeSound(MainData.ambi_window.iCurrentAmbiMode);
                SaveCurrentProfile();
            }
        }

        /// <summary>
        /// Variant used while loading a profile. It leaves GameSyncCheck alone and posts the mode
        /// only when the device sync check is off, instead of testing bAmbi_LoadProfile.
        /// </summary>
        public void loadProfile_rdbSky_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                bModeChecked = true;
                RadioButton e1 = sender as RadioButton;
                if (MainData.GetRegKey("LED", "GlobalSwitchState") != "False")
                {
                    if (!MainData.main_window.Style_Button_ABLdevice.SyncCheck.IsChecked.GetValueOrDefault())
                    {
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"smode_select\":\"{0}\"}}", e1.Name));
                    }
                }
                MainData.ambi_window.iCurrentAmbiMode = Convert.ToInt32(e1.Tag);
                SetStyleEffect(e1.Name);
                player.Close();
                Play9ModeSound(MainData.ambi_window.iCurrentAmbiMode);
                SaveCurrentProfile();
            }
        }

        /// <summary>
        /// Lets a second click on the selected mode turn it off. Clicking an already-checked button
        /// raises no Checked event, so bModeChecked is still false. The button is then unchecked,
        /// "ModeOff" is posted and the mode becomes 0.
        /// </summary>
        private void RdbSky_Click(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                MainData.main_window.Style_Button_ABLdevice.SyncCheck.IsChecked = false;
                if (bModeChecked == false)
                {
                    RadioButton e1 = sender as RadioButton;
                    e1.IsChecked = false;
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"smode_select\":\"ModeOff\"}");
                    MainData.ambi_window.iCurrentAmbiMode = 0;
                    SetStyleEffect("");
                    player.Close();
                }
                // Reset so the next click is judged afresh.
                bModeChecked = false;
                SaveCurrentProfile();
            }
        }


        /// <summary>
        /// Shows the overlay for the named mode. An empty or unknown name just hides everything and
        /// stops the current storyboard, which is how callers clear the effect.
        /// </summary>
        public void SetStyleEffect(string EventMode)
        {
            Byte color = 255;
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // The music element's Tag is set to "Stop" here and again in the Audio and Movie cases
            // before its style is replaced.
            music.Tag = "Stop"; Thread.Sleep(SleepTime);
            music.Visibility = System.Windows.Visibility.Hidden;
            Sky.Visibility = System.Windows.Visibility.Hidden;
            Forest.Visibility = System.Windows.Visibility.Hidden;
            MeteorShower.Visibility = System.Windows.Visibility.Hidden;
            Campfire.Visibility = System.Windows.Visibility.Hidden;
            Club.Visibility = System.Windows.Visibility.Hidden;
            Sea.Visibility = System.Windows.Visibility.Hidden;
            Rainbow.Visibility = System.Windows.Visibility.Hidden;

            switch (EventMode)
            {
                case "rdbSky":
                    Sky.Visibility = System.Windows.Visibility.Visible;
                    // The storyboard's resource key is the radio button name itself, for example
                    // "rdbSky"; if no such resource is found, nothing is started.
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                case "rdbForest":
                    Forest.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                case "rdbMeteorShower":
                    MeteorShower.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                case "rdbCampfire":
                    Campfire.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                case "rdbClub":
                    Club.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                // Audio and Movie use no storyboard. Instead they swap a style on the music
                // element, set Tag to "Stop" before and "Start" after the swap, and Audio also
                // paints the element orange (255, 128, 0) at full alpha.
                case "rdbAudio":
                    music.Visibility = System.Windows.Visibility.Visible;
                    StyleResource = TryFindResource("Animation_Music") as Style;
                    music.Tag = "Stop";
                    music.Fill = new SolidColorBrush(Color.FromArgb(color, 255, 128, 0));
                    music.Style = StyleResource;
                    music.Tag = "Start";
                    break;
                case "rdbMovie":
                    music.Visibility = System.Windows.Visibility.Visible;
                    StyleResource = TryFindResource("Animation_MusicColor") as Style;
                    music.Tag = "Stop";
                    music.Style = StyleResource;
                    music.Tag = "Start";
                    break;
                case "rdbSea":
                    Sea.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                case "rdbRainbow":
                    Rainbow.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
            }
        }

        /// <summary>
        /// Sets the localized label and tooltip texts when the control loads; a missing resource
        /// leaves the text null.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            lblLED.Content = TryFindResource("StringLabelLED") as string;
            lblSound.Content = TryFindResource("StringLabelABSound") as string;
            Button_BrightnessInfo.ToolTip = TryFindResource("StringLabelABBrightnessTip") as string;
            Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
        }


        /// <summary>
        /// Applies an external on or off request, but only after initialisation. With On true, the
        /// check box decides: checked posts "ModeOn" and hides AmbiMask, unchecked posts "ModeOff"
        /// and shows it. With On false, "ModeOff" is posted and the mask is shown whatever the
        /// check box says.
        /// </summary>
        public void AmbiModeSwitch(bool On)
        {
            if (bInitial)
            {
                if (On)
                {
                    if (CheckBox_AmbiModeSwitch.IsChecked == true)
                    {
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"smode_select\":\"ModeOn\"}}"));
                        AmbiMask.Visibility = Visibility.Collapsed;
                        return;
                    }
                }
            }


            if (bInitial)
            {
                if (On)
                {
                    // A null check box state matches neither branch, so On true then does nothing.
                    if (CheckBox_AmbiModeSwitch.IsChecked == false)
                    {
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"smode_select\":\"ModeOff\"}}"));
                        AmbiMask.Visibility = Visibility.Visible;
                        return;
                    }
                }
            }

            if (bInitial)
            {
                if (!On)
                {
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", String.Format("{{\"smode_select\":\"ModeOff\"}}"));
                    AmbiMask.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
