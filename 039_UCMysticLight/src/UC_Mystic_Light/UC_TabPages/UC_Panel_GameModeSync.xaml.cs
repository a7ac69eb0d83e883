/*
 * Edits the event color profile of one game's light object. initial stores the token and finds its
 * position in MainData.lightobjEx_list. SetGameModeStyleZone then lists that object's non-device
 * events in ComboBox_Style, so it must come after initial. Choosing an entry maps the combo
 * position back to an event index and builds up to three color buttons, checking the one that
 * matches the event's stored current_profile. Checking a button records the event index in
 * CurrentStyleIndex, and Apply writes the checked button's profile index into that event and posts
 * the light object.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using static UC_Mystic_Light.DataCenter;
using Windows.Devices.Bluetooth;
using System.IO.Packaging;

namespace UC_Mystic_Light.UC_TabPages
{
    /// <summary>
    /// UC_Panel_GameModeSync.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GameModeSync : UserControl
    {
        bool StartFeedBack_CurValue = false;
        string token= "";
        /// <summary>
        /// The loop keeps the last matching position. With no match, the value from before the call
        /// remains, starting at -1.
        /// </summary>
        int iCurrentToken = -1;

        public UC_Panel_GameModeSync()
        {
            InitializeComponent();
            Slider_Brightness.Set_FeedBack_CurValue(4);

            Slider_Brightness.LabelTitle.Text = this.TryFindResource("StringLabelBRIGHTNESS") as string;

            // Brightness is shown on a 0–100 scale.
            Slider_Brightness._slider.Minimum = 0;
            Slider_Brightness._slider.Maximum = 100;
        }

        public void initial(string _token)
        {
            token = _token;
            for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
            {
                if (token == MainData.lightobjEx_list[i].application_token)
                {
                    iCurrentToken = i;
                }
            }

            lblGameEvents.Content = this.TryFindResource("StringLabelABGameEvent") as string;
            Button_BrightnessInfo.ToolTip = this.TryFindResource("StringLabelABBrightnessTip") as string;


            // The PCName_I platform shows the keyboard label and every other platform shows the
            // all-devices label. Hidden still keeps the layout space of the other label.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.PCName_I)
            {
                lblKB.Visibility = Visibility.Visible;
                lblAllDevice.Visibility = Visibility.Hidden;
            }
            else
            {
                lblKB.Visibility = Visibility.Hidden;
                lblAllDevice.Visibility = Visibility.Visible;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox tCB = sender as ComboBox;
            // Clearing Items in SetGameModeStyleZone can leave SelectedIndex at -1, and that state
            // builds nothing.
            if(tCB.SelectedIndex > -1)
            {
                if (tCB.Name == "ComboBox_Style")
                {
                    StyleName_Checked2(EventIndexOf(ComboBox_Style.SelectedIndex));
                }
            }
        }

        /// <summary>
        /// index is a position in the combo box, not an event index.
        /// </summary>
        public void SetGameModeStyleZone(int index)
        {
            lbl_GameTitle.Text = MainData.lightobjEx_list[iCurrentToken].application_description;

            ComboBox_Style.Items.Clear();

            for (int i = 0; i < MainData.lightobjEx_list[iCurrentToken].event_count; i++)
            {
                // Only events whose eventtype.device is false are listed. The combo position is
                // later mapped back to an index into events.
                if(MainData.lightobjEx_list[iCurrentToken].events.ElementAt(i).Value.eventtype.device == false)
                {
                    ComboBox_Style.Items.Add(MainData.lightobjEx_list[iCurrentToken].events.ElementAt(i).Value.description);
                }
            }

            ComboBox_Style.SelectedIndex = index;
        }

        /// <summary>
        /// comboIndex is counted down only on non-device events, because the &amp;&amp;
        /// short-circuits. For example, with device flags [true,false,true,false] and comboIndex 1,
        /// it is decremented at i=1 and hits zero at i=3, which is returned. It returns -1 when the
        /// position is past the listed events.
        /// </summary>
        private int EventIndexOf(int comboIndex)
        {
            for (int i = 0; i < MainData.lightobjEx_list[iCurrentToken].event_count; i++)
            {
                if (MainData.lightobjEx_list[iCurrentToken].events.ElementAt(i).Value.eventtype.device == false && comboIndex-- == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// index is an event index. The Default button is always added, and Color 1 and Color 2
        /// only when bExist is true. They sit in one row at x 142, 287 and 432.
        /// </summary>
        private void StyleName_Checked2(int index) 
        {
            ProfileColorZone.Children.Clear();

            UserControl_ProfileColorBTN uc = new UserControl_ProfileColorBTN(token, "Default", index, 0);
            uc.Width = 80;
            uc.Height = 80;
            uc.StyleName.Checked += StyleName_Checked3;
            uc.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "Default color");

            Canvas.SetLeft(uc, 142);
            Canvas.SetTop(uc, 404);
            ProfileColorZone.Children.Add(uc);

            uc = new UserControl_ProfileColorBTN(token, "Color 1", index, 1);
            if (uc.bExist == true)
            {
                uc.Width = 80;
                uc.Height = 80;
                uc.StyleName.Checked += StyleName_Checked3;
                uc.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "Color 1");
                Canvas.SetLeft(uc, 287);
                Canvas.SetTop(uc, 404);
                ProfileColorZone.Children.Add(uc);
            }

            uc = new UserControl_ProfileColorBTN(token, "Color 2", index, 2);
            if (uc.bExist == true)
            {
                uc.Width = 80;
                uc.Height = 80;
                uc.StyleName.Checked += StyleName_Checked3;
                uc.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "Color 2");
                Canvas.SetLeft(uc, 432);
                Canvas.SetTop(uc, 404);
                ProfileColorZone.Children.Add(uc);
            }


            // current_profile is a profile index, so the button whose Tag carries that profile
            // is checked. Checking the button raises StyleName_Checked3,
            // which sets CurrentStyleIndex.
            int current_profile = MainData.lightobjEx_list[iCurrentToken].events.ElementAt(index).Value.vfx_infos.current_profile;
            foreach (UserControl_ProfileColorBTN ctm in ProfileColorZone.Children)
            {
                // The Tag is read as two comma-separated numbers: the event index, then the
                // profile index. If no button matches, none is checked and CurrentStyleIndex keeps
                // its previous value.
                if (Convert.ToInt32(ctm.StyleName.Tag.ToString().Split(',')[1]) == current_profile)
                {
                    ctm.StyleName.IsChecked = true;
                    break;
                }
            }



        }

        /// <summary>
        /// Unchecking the buttons and setting IsChecked inside StyleName_Checked3 raises Checked
        /// again. Clearing this flag makes those nested calls do nothing.
        /// </summary>
        bool IsStyleEvent = true;
        int CurrentStyleIndex = -1;
        private void StyleName_Checked3(object sender, RoutedEventArgs e)
        {
            if (IsStyleEvent == true)
            {
                IsStyleEvent = false;

                // Clears every button, then checks only the sender, so the group behaves like
                // radio buttons.
                for (int i = 0; i < ProfileColorZone.Children.Count; i++)
                {

                    UserControl_ProfileColorBTN uc = ProfileColorZone.Children[i] as UserControl_ProfileColorBTN;
                    uc.StyleName.IsChecked = false;
                    uc.SetState(false);

                }

                CheckBox cb = sender as CheckBox;
                cb.IsChecked = true;

                string[] list = cb.Tag.ToString().Split(',');


                // Part 0 of the Tag is the event index that SetAmbiProfile later writes to.
                CurrentStyleIndex = Convert.ToInt32(list[0]);
                SetStyle(MainData.lightobjEx_list[iCurrentToken].events.ElementAt(Convert.ToInt32(list[0])).Value.eventname, Convert.ToInt32(list[1]));
                IsStyleEvent = true;
            }
        }



        /// <summary>
        /// Nothing is saved until Apply is clicked. Checking a button only changes the selection on
        /// screen.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {

            SetAmbiProfile();


        }

        /// <summary>
        /// Saves the first checked button among the first three. The stored value is the profile
        /// index from the button's Tag, the same one read back in StyleName_Checked2. With nothing checked, nothing is
        /// saved or posted. A checked button means StyleName_Checked3 has already set
        /// CurrentStyleIndex.
        /// </summary>
        private void SetAmbiProfile()
        {
            int index = -1;
            for(int i=0; i<3 && i < ProfileColorZone.Children.Count; i++)
            {
                UserControl_ProfileColorBTN uc = ProfileColorZone.Children[i] as UserControl_ProfileColorBTN;
                if (uc.StyleName.IsChecked == true)
                {
                    index = Convert.ToInt32(uc.StyleName.Tag.ToString().Split(',')[1]);
                    break;
                }
            }

            if(index >= 0)
            {
                MainData.lightobjEx_list[iCurrentToken].events.ElementAt(CurrentStyleIndex).Value.vfx_infos.current_profile = index;
                MainData.ambi_window.PostLightObj(token);
            }
        }

        public void SetStyle(string EventMode, int profileIndex)
        {
        }
    }
}
