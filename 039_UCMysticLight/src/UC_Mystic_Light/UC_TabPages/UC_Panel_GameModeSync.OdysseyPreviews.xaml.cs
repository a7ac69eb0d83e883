/*
 * Shows one game's lighting events and colour profiles and previews them on device panels. initial
 * stores the token, looks up its light-object index and rebuilds the Hue and Nano previews. It
 * adds a keyboard preview on PC or an all-device preview otherwise. SetGameModeStyleZone lists the
 * non-device events; picking one rebuilds the profile buttons and checks the saved profile.
 * Checking a button previews it on each panel, and Apply writes the checked profile back and posts
 * the light object. initial has to be called before SetGameModeStyleZone.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Mystic_Light.Animation;

namespace UC_Mystic_Light.UC_TabPages
{
    /// <summary>
    /// UC_Panel_GameModeSync.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GameModeSync : UserControl
    {
        private string token = "";
        /// <summary>
        /// Position of token in MainData.lightobjEx_list, set by initial. It is -1 until a match is
        /// found, and an unmatched token leaves the earlier value in place.
        /// </summary>
        private int iCurrentToken = -1;
        /// <summary>
        /// Guard against re-entry: StyleName_Checked3 checks boxes itself, which would raise
        /// Checked again while it runs.
        /// </summary>
        private bool IsStyleEvent = true;
        /// <summary>
        /// Event index taken from the last checked profile button's tag. SetAmbiProfile writes the
        /// profile into this event.
        /// </summary>
        private int CurrentStyleIndex = -1;
        private bool StartFeedBack_CurValue = false;

        /// <summary>
        /// Replaced on every initial call. The keyboard or all-device panel not built for this
        /// platform stays at its earlier value, and SetStyle skips nulls.
        /// </summary>
        private UC_Panel_ACOdysseyHue Panel_ACOdysseyHue;
        private UC_Panel_ACOdysseyNano Panel_ACOdysseyNano;
        private UC_Panel_ACOdysseyKB Panel_ACOdysseyKB;
        private UC_Panel_ACOdysseyAllDevice Panel_ACOdysseyAllDevice;

        public UC_Panel_GameModeSync()
        {
            InitializeComponent();
            this.Slider_Brightness.Set_FeedBack_CurValue(4);
            this.Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;
            // Brightness is shown on a 0 to 100 scale.
            this.Slider_Brightness._slider.Minimum = 0;
            this.Slider_Brightness._slider.Maximum = 100;
        }

        public void initial(string _token)
        {
            token = _token;
            // If several entries share the token, the last one wins.
            for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
            {
                if (token == MainData.lightobjEx_list[i].application_token)
                    iCurrentToken = i;
            }

            // Clears the old game's previews so only the current game's panels remain.
            canHue.Children.Clear();
            canNano.Children.Clear();
            canKB.Children.Clear();
            canAllDevice.Children.Clear();
            this.lblGameEvents.Content = this.TryFindResource("StringLabelABGameEvent") as string;
            this.Button_BrightnessInfo.ToolTip = this.TryFindResource("StringLabelABBrightnessTip") as string;
            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.PC)
            {
                lblKB.Visibility = System.Windows.Visibility.Visible;
                lblAllDevice.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblKB.Visibility = System.Windows.Visibility.Hidden;
                lblAllDevice.Visibility = System.Windows.Visibility.Visible;
            }

            Panel_ACOdysseyHue = new UC_Panel_ACOdysseyHue(token);
            Panel_ACOdysseyNano = new UC_Panel_ACOdysseyNano(token);
            canHue.Children.Add(Panel_ACOdysseyHue);
            canNano.Children.Add(Panel_ACOdysseyNano);

            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.PC)
            {
                Panel_ACOdysseyKB = new UC_Panel_ACOdysseyKB(token);
                canKB.Children.Add(Panel_ACOdysseyKB);
            }
            else
            {
                Panel_ACOdysseyAllDevice = new UC_Panel_ACOdysseyAllDevice(token);
                canAllDevice.Children.Add(Panel_ACOdysseyAllDevice);
            }
        }

        /// <summary>
        /// Index -1, raised while the items are cleared, is ignored.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).SelectedIndex > -1 && (sender as ComboBox).Name == "ComboBox_Style")
            {
                StyleName_Checked2(ToEventIndex(ComboBox_Style.SelectedIndex));
            }
        }

        /// <summary>
        /// Maps a combo box index, which counts only non-device events, to the index in all events.
        /// </summary>
        private int ToEventIndex(int comboIndex)
        {
            // Example: device flags [true,false,true,false] and comboIndex 1 give n=0 at i=1 and
            // n=1 at i=3, so the result is 3. With too few matches, comboIndex is returned
            // unchanged.
            int n = -1;
            for (int i = 0; i < MainData.lightobjEx_list[iCurrentToken].event_count; i++)
            {
                if (MainData.lightobjEx_list[iCurrentToken].events.ElementAt(i).Value.eventtype.device == false && ++n == comboIndex)
                    return i;
            }
            return comboIndex;
        }

        public void SetGameModeStyleZone(int index)
        {
            lbl_GameTitle.Text = MainData.lightobjEx_list[iCurrentToken].application_description;
            // Clearing resets the selection to -1. Setting index afterwards raises
            // SelectionChanged, which builds the profile buttons.
            ComboBox_Style.Items.Clear();
            for (int i = 0; i < MainData.lightobjEx_list[iCurrentToken].event_count; i++)
            {
                if (MainData.lightobjEx_list[iCurrentToken].events.ElementAt(i).Value.eventtype.device == false)
                    ComboBox_Style.Items.Add(MainData.lightobjEx_list[iCurrentToken].events.ElementAt(i).Value.description);
            }
            ComboBox_Style.SelectedIndex = index;
        }

        /// <summary>
        /// Default is always child 0 at x 142. Color 1 and Color 2 are added at x 287 and 432 only
        /// when they exist. The saved current_profile is then used as a child position, and its
        /// button is checked.
        /// </summary>
        private void StyleName_Checked2(int index)
        {
            ProfileColorZone.Children.Clear();
            UserControl_ProfileColorBTN UC_P = new UserControl_ProfileColorBTN(token, "Default", index, 0);
            UC_P.Width = 80; UC_P.Height = 80;
            UC_P.StyleName.Checked += StyleName_Checked3;
            UC_P.SetValue(AutomationProperties.NameProperty, "Default color");
            Canvas.SetLeft(UC_P, 142);
            Canvas.SetTop(UC_P, 404);
            ProfileColorZone.Children.Add(UC_P);
            UC_P = new UserControl_ProfileColorBTN(token, "Color 1", index, 1);
            if (UC_P.bExist)
            {
                UC_P.Width = 80; UC_P.Height = 80;
                UC_P.StyleName.Checked += StyleName_Checked3;
                UC_P.SetValue(AutomationProperties.NameProperty, "Color 1");
                Canvas.SetLeft(UC_P, 287);
                Canvas.SetTop(UC_P, 404);
                ProfileColorZone.Children.Add(UC_P);
            }
            UC_P = new UserControl_ProfileColorBTN(token, "Color 2", index, 2);
            if (UC_P.bExist)
            {
                UC_P.Width = 80; UC_P.Height = 80;
                UC_P.StyleName.Checked += StyleName_Checked3;
                UC_P.SetValue(AutomationProperties.NameProperty, "Color 2");
                Canvas.SetLeft(UC_P, 432);
                Canvas.SetTop(UC_P, 404);
                ProfileColorZone.Children.Add(UC_P);
            }

            (ProfileColorZone.Children[MainData.lightobjEx_list[iCurrentToken].events.ElementAt(index).Value.vfx_infos.current_profile] as UserControl_ProfileColorBTN).StyleName.IsChecked = true;
        }

        /// <summary>
        /// Only one button stays checked: all are unchecked and reset before the sender is checked
        /// again.
        /// </summary>
        private void StyleName_Checked3(object sender, RoutedEventArgs e)
        {
            if (IsStyleEvent)
            {
                IsStyleEvent = false;
                for (int i = 0; i < ProfileColorZone.Children.Count; i++)
                {
                    (ProfileColorZone.Children[i] as UserControl_ProfileColorBTN).StyleName.IsChecked = false;
                    (ProfileColorZone.Children[i] as UserControl_ProfileColorBTN).SetState(false);
                }
                (sender as CheckBox).IsChecked = true;
                // The tag is read as two comma-separated integers. The first is the event index
                // and the second is the profile index passed to SetStyle.
                string[] index = (sender as CheckBox).Tag.ToString().Split(',');
                CurrentStyleIndex = Convert.ToInt32(index[0]);
                SetStyle(MainData.lightobjEx_list[iCurrentToken].events.ElementAt(Convert.ToInt32(index[0])).Value.eventname, Convert.ToInt32(index[1]));

                // Re-armed so the next user click is handled.
                IsStyleEvent = true;
            }
        }


        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            SetAmbiProfile();
        }

        /// <summary>
        /// Finds the first checked button among at most three children. If none is checked, nothing
        /// is saved or posted.
        /// </summary>
        private void SetAmbiProfile()
        {
            int profileIndex = -1;
            for (int i = 0; i < ProfileColorZone.Children.Count && i < 3; i++)
            {
                if ((ProfileColorZone.Children[i] as UserControl_ProfileColorBTN).StyleName.IsChecked == true)
                {
                    profileIndex = i;
                    break;
                }
            }

            if (profileIndex >= 0)
            {
                // Stores the child position, not the tag's profile number, as the event's current
                // profile.
                MainData.lightobjEx_list[iCurrentToken].events.ElementAt(CurrentStyleIndex).Value.vfx_infos.current_profile = profileIndex;
                MainData.ambi_window.PostLightObj(token);
            }
        }

        /// <summary>
        /// Forwards the event name and profile to each preview panel that exists.
        /// </summary>
        public void SetStyle(string EventMode, int profileIndex)
        {
            if (Panel_ACOdysseyHue != null)
                Panel_ACOdysseyHue.SetStyleEffect(token, EventMode, profileIndex);
            if (Panel_ACOdysseyNano != null)
                Panel_ACOdysseyNano.SetStyleEffect(token, EventMode, profileIndex);
            if (Panel_ACOdysseyKB != null)
                Panel_ACOdysseyKB.SetStyleEffect(token, EventMode, profileIndex);
            if (Panel_ACOdysseyAllDevice != null)
                Panel_ACOdysseyAllDevice.SetStyleEffect(token, EventMode, profileIndex);
        }
    }
}
