/*
 * Code-behind for the gaming mode switch, which drives the shared page reached through
 * DataCenter.Gaming_Mode_V2. When the switch is off, the mask is shown and every game card and the
 * add-game control become editable. When it is on, the mask is collapsed and editing is turned
 * off. Loaded applies that state once. A click on the switch also stores the state through
 * GameData and SetGameData, and on new enough SDKs sends an On or Off message to the client. The
 * info checkbox shifts the page layout to make room for the description.
 */
using CS_CommonAPI;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_ID_GamingSwitch_V2.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_GamingSwitch_V2 : UserControl
    {
        private byte[] ShowOuterLineFlash = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        private byte[] CloseOuterLineFlash = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };
        public UC_ID_GamingSwitch_V2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the control loads and brings the page in line with the switch's current state.
        /// A null page or member throws, and the error is only printed through DataCenter.Print.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (checkbox_GamingMode.IsChecked == false)
                {
                    DataCenter.Gaming_Mode_V2.Scroll_Main.VerticalScrollBarVisibility = (DataCenter.Gaming_Mode_V2.btn_GamingSwitch.checkbox_GamingMode.IsChecked == true) ? ScrollBarVisibility.Visible : ScrollBarVisibility.Disabled;
                    DataCenter.Gaming_Mode_V2.border_Mask.Visibility = Visibility.Visible;
                    if (DataCenter.Gaming_Mode_V2.List_GamingMode_Card != null)
                    {
                        foreach (UC_GamingMode_Card_New Item in DataCenter.Gaming_Mode_V2.List_GamingMode_Card)
                        {
                            Item.EditorEnabled = true;
                        }
                    }
                    DataCenter.Gaming_Mode_V2.uc_addgame.EditorEnabled = true;
                }
                else
                {
                    DataCenter.Gaming_Mode_V2.border_Mask.Visibility = Visibility.Collapsed;
                    if (DataCenter.Gaming_Mode_V2.List_GamingMode_Card != null)
                    {
                        foreach (UC_GamingMode_Card_New Item in DataCenter.Gaming_Mode_V2.List_GamingMode_Card)
                        {
                            Item.EditorEnabled = false;
                        }
                    }
                    DataCenter.Gaming_Mode_V2.uc_addgame.EditorEnabled = false;
                }
                // LCID 2052 gets the Chinese title; every other LCID gets the English one.
                SwitchTitle.Text = (DataCenter.PlatformInfo.DisplayLCID == 2052) ? "电竞模式" : "Gaming Mode";
            }
            catch (Exception Error)
            {
                DataCenter.Print(Error.Message);
            }
        }


        /// <summary>
        /// Showing the description pushes the no-game grid and the mask down. The mask's bottom
        /// edge stays nearly the same: 815 + 718 = 1533 when shown, against 255 + 1280 = 1535 when
        /// hidden.
        /// </summary>
        private void Checkbox_Info_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.Gaming_Mode_V2 != null)
            {
                if (checkbox_info.IsChecked == true)
                {
                    DataCenter.Gaming_Mode_V2.GamingDescription.Visibility = Visibility.Visible;
                    DataCenter.Gaming_Mode_V2.Grid_No_Game.Margin = new Thickness(800, 920, 0, 0);
                    DataCenter.Gaming_Mode_V2.border_Mask.Height = 718;
                    DataCenter.Gaming_Mode_V2.border_Mask.Margin = new Thickness(0, 815, 0, 0);
                }
                else
                {
                    DataCenter.Gaming_Mode_V2.GamingDescription.Visibility = Visibility.Collapsed;
                    DataCenter.Gaming_Mode_V2.Grid_No_Game.Margin = new Thickness(800, 670, 0, 0);
                    DataCenter.Gaming_Mode_V2.border_Mask.Height = 1280;
                    DataCenter.Gaming_Mode_V2.border_Mask.Margin = new Thickness(0, 255, 0, 0);
                }
            }
        }

        private void Checkbox_GamingMode_Click(object sender, RoutedEventArgs e)
        {
            // While DataCenter.bGameMode_IsCheck is true, a click only toggles the checkbox itself
            // and leaves the page and the saved data untouched.
            if (!DataCenter.bGameMode_IsCheck)
            {
                if (DataCenter.Gaming_Mode_V2 != null)
                {
                    DataCenter.Gaming_Mode_V2.Scroll_Main.VerticalScrollBarVisibility = (DataCenter.Gaming_Mode_V2.btn_GamingSwitch.checkbox_GamingMode.IsChecked == true) ? ScrollBarVisibility.Visible : ScrollBarVisibility.Disabled;
                    // Reading .Value assumes the checkbox never reports the indeterminate null
                    // state.
                    DataCenter.Gaming_Mode_V2.GameData.Enabled = checkbox_GamingMode.IsChecked.Value;
                    DataCenter.Gaming_Mode_V2.SetGameData();
                    if (checkbox_GamingMode.IsChecked == true)
                    {
                        DataCenter.Gaming_Mode_V2.border_Mask.Visibility = Visibility.Collapsed;
                        if (DataCenter.Gaming_Mode_V2.List_GamingMode_Card != null)
                        {
                            foreach (UC_GamingMode_Card_New Item in DataCenter.Gaming_Mode_V2.List_GamingMode_Card)
                            {
                                Item.EditorEnabled = false;
                            }
                        }
                        DataCenter.Gaming_Mode_V2.uc_addgame.EditorEnabled = false;
                    }
                    else
                    {
                        DataCenter.Gaming_Mode_V2.border_Mask.Visibility = Visibility.Visible;
                        if (DataCenter.Gaming_Mode_V2.List_GamingMode_Card != null)
                        {
                            foreach (UC_GamingMode_Card_New Item in DataCenter.Gaming_Mode_V2.List_GamingMode_Card)
                            {
                                Item.EditorEnabled = true;
                            }
                        }
                        DataCenter.Gaming_Mode_V2.uc_addgame.EditorEnabled = true;
                    }

                    //2021/5/2 v3.0.0.16
                    if ((DataCenter.sSDK_Version.Minor > 2021) || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                    {
                        // The message is FeatureName[0], an underscore, then On or Off, encoded as
                        // UTF-8.
                        byte[] Send_Msg = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], (checkbox_GamingMode.IsChecked == true) ? "On" : "Off"));
                        // Resizing keeps the first 8 bytes of the shared DataCenter.CMD_ActionData
                        // and drops any older payload past them. For example, a 10-byte message
                        // makes the buffer 18 bytes long, with the message at offset 8.
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + Send_Msg.Length);
                        Array.Copy(Send_Msg, 0, DataCenter.CMD_ActionData, 8, Send_Msg.Length);
                        byte[] Recv_Msg = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        // Only a one-byte reply equal to 1 is logged. Any other reply, including
                        // null, is ignored with no retry and no error.
                        if (Recv_Msg != null && Recv_Msg.Length == 1)
                        {
                            if (Recv_Msg[0] == 1)
                            {
                                DataCenter.Print("Gaming Mode SendData OK.");
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Asks the shared page to reload its data; nothing happens if the page is not set.
        /// </summary>
        private void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.Gaming_Mode_V2 != null)
            {
                DataCenter.Gaming_Mode_V2.RefreshData(false, true);
            }
        }
    }
}
