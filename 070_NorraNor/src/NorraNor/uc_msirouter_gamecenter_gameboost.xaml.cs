/*
 * Holds the Game Boost settings: an on/off choice, mode radio buttons, and a priority-list area
 * that can only be edited in QoS mode. Save turns the checked options into a tag string for
 * MainWindow.API_Query_Loading. For AI and gaming mode while MainWindow.bPrivacy is false, it
 * shows the privacy consent popup instead and stores the pending mode in seleted_Mode_index. No
 * mode is sent while MainWindow.isModeInit is true. FirstListCount and DeleteFirstList track
 * removals from the priority list: set_PELRAVELFirst_Init resets them, and
 * delete_PELRAVELFirst_StandBy counts down and records a MAC.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Automation.Peers;
using System.Windows.Threading;


namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_GameCenter_GameBoost.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_GameCenter_GameBoost : UserControl
    {
        /// <summary>
        /// FirstListCount and DeleteFirstList are reset together by set_PELRAVELFirst_Init and
        /// changed together by delete_PELRAVELFirst_StandBy.
        /// </summary>
        public int FirstListCount = 0;
        /// <summary>
        /// Null until the first call to delete_PELRAVELFirst_StandBy after a reset, so readers must
        /// treat null as no pending deletions.
        /// </summary>
        public List<string> DeleteFirstList = null;
        
        public NorraNor_MainWindow MainWindow;
        
        public FENRAVIKRouter_GameCenter_GameBoost(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }
        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            gr_PELRAVELRoute_MainPage_Content_GameBoost_Info.Visibility = Visibility.Visible;
        }
        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            gr_PELRAVELRoute_MainPage_Content_GameBoost_Info.Visibility = Visibility.Hidden;
        }
        private void Ch_PELRAVELRouter_MainPage_GameBoost_Mode_Checked(object sender, RoutedEventArgs e)
        {
            // Compares the sender's XAML name. AI and gaming lock the priority on/off buttons and
            // hide the list. QoS unlocks them and, in router mode only, queries the list right
            // away.
            if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai")
            {
                ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsEnabled = false;
                ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_Off.IsEnabled = false;
                gr_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Visibility = Visibility.Hidden;

            }
            else if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming")
            {
                ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsEnabled = false;
                ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_Off.IsEnabled = false;
                gr_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Visibility = Visibility.Hidden;
            }
            else if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS")
            {
                ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsEnabled = true;
                ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_Off.IsEnabled = true;
                gr_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Visibility = Visibility.Visible;
                if (MainWindow.bRoutermode) {
                    MainWindow.API_Query_Loading("Ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Checked");
                }
            }
        }
        private void Ch_PELRAVELRouter_MainPage_Content_GameBoost_On_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still running, before this grid
            // exists, so the null check skips that early call.
            if (gr_PELRAVELRouter_MainPage_Content_PELRAVEL_First != null)
            {
                gr_PELRAVELRouter_MainPage_Content_PELRAVEL_First.Visibility = Visibility.Visible;
                ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true; // reset Default mode is 'AI'
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_GameBoost_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_PELRAVEL_First != null)
            {
                gr_PELRAVELRouter_MainPage_Content_PELRAVEL_First.Visibility = Visibility.Hidden;
                // Also hides the QoS child list, so it does not stay visible with Game Boost off.
                gr_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Visibility = Visibility.Hidden;
            }
        }

        private void bt_PELRAVELRouter_MainPage_GameBoost_QoS_Setting_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.bt_PELRAVELRouter_MainPage_GameBoost_QoS_Setting_Click(this, null);
        }
        /// <summary>
        /// Values run None 0, AI 1, Gaming 2, Streaming 3, WFH 4, QoS 5. Only AI and Gaming are
        /// stored here, as the mode that is waiting for consent.
        /// </summary>
        private enum ModeIndex
        {
            None = 0,
            AI,
            Gaming,
            Streaming,
            WFH,
            QoS,
        };

        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Cancel_Click(object sender, RoutedEventArgs e)
        {

            // Cancel sends the sub-menu's own tag rather than a save tag.
            MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost");

        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Save_Click(object sender, RoutedEventArgs e)
        {
            // The popup is created on demand, before any branch below uses it.
            if (MainWindow._child_PrivacyPopoup == null)
                MainWindow.createPrivacyPopup();
            if (this.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked.Value)
            {
                if (this.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked.Value)
                {
                    if (!MainWindow.isModeInit)
                    {
                        if (!MainWindow.bPrivacy)
                        {
                            // Without privacy consent, nothing is sent. The consent grid and mask
                            // are shown, with the general agree button visible and the
                            // AIQos-specific one hidden, and the chosen mode is kept in
                            // seleted_Mode_index.
                            MainWindow._child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = System.Windows.Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainWindow._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                            MainWindow._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Hidden;
                            MainWindow.seleted_Mode_index = (int)ModeIndex.AI;
                        }
                        else
                        {
                            MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai");
                        }
                    }
                }
                else if (this.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked.Value)
                {
                    if (!MainWindow.isModeInit)
                    {
                        if (!MainWindow.bPrivacy)
                        {
                            MainWindow._child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = System.Windows.Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainWindow._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                            MainWindow._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Hidden;
                            MainWindow.seleted_Mode_index = (int)ModeIndex.Gaming;
                        }
                        else
                        {
                            MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming");
                        }
                    }
                }
                else if (this.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked.Value)
                {
                    // QoS mode does not need privacy consent, so it is sent directly when
                    // isModeInit is false.
                    if (!MainWindow.isModeInit)
                    {
                        MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS");
                    }
                }
            }
            else if (this.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked.Value == false)
            {
                MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_None");
            }
        }

        private void tb_STR_tb_PELRAVELRouter_MainPage_GameBoost_Title_Enable_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (null != sender)
            {
                var senderBuffer = sender as TextBlock;
                // Moves a wrapped title up. A height of 80 or more gives a top margin of 10, and
                // 60 gives 25. A height of 0 leaves the margin as it is.
                if (senderBuffer.ActualHeight >= 80)
                {
                    senderBuffer.Margin = new Thickness(350, 10, 0, 0);
                }
                else if (senderBuffer.ActualHeight > 00 && senderBuffer.ActualHeight < 80)
                {
                    senderBuffer.Margin = new Thickness(350, 25, 0, 0);
                }
            }
        }
        
        public void set_PELRAVELFirst_Init(int _ListCount)
        {
            this.FirstListCount = _ListCount;
            this.DeleteFirstList = null;
        }
        /// <summary>
        /// There is no lower bound: more calls than the count set by set_PELRAVELFirst_Init make
        /// FirstListCount negative. The same MAC passed twice is recorded twice.
        /// </summary>
        public void delete_PELRAVELFirst_StandBy(string _MAC)
        {
            FirstListCount--;
            if (this.DeleteFirstList == null)
            {
                this.DeleteFirstList = new List<string>();
            }
            this.DeleteFirstList.Add(_MAC);
        }

        private void sv_gameboost_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Passes the wheel event to MainWindow's handler, so scrolling over this view uses the
            // main window's scrolling.
            MainWindow.SV_Main_PreviewMouseWheel(sender, e);
        }
    }
}
