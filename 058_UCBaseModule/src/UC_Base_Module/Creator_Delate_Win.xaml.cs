/*
 * Confirmation pop-up control: callers pick a mode through M_messageBoxStatus, which swaps the
 * visible inner grid, then read UserStatus once a button has been pressed. Every button handler
 * hides the hosting Grid, sends CMD_Hide_PopWindow_Mask to "MainUI" through DataCenter, and sets
 * isWaitDialog to true. Delete and Full answers store true, Get stores false, and Cancel or Close
 * leave the earlier answer in place.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// Creator_Delate_Win.xaml 的互動邏輯
    /// </summary>
    public partial class Creator_Delate_Win : UserControl
    {
        bool userStatus;
        /// <summary>
        /// Holds the last answer and is not reset when the pop-up is shown again, so a Cancel or
        /// Close after an earlier choice still reads as that earlier choice.
        /// </summary>
        public bool UserStatus {
            get { return userStatus; }
            set {
                userStatus = value;
            }
        }

        public enum MessageBoxStatus { RepeatAlarm, Delete, Full };

        MessageBoxStatus m_MessageBoxStatus = MessageBoxStatus.RepeatAlarm;
        public MessageBoxStatus M_messageBoxStatus
        {
            get { return m_MessageBoxStatus; }
            set
            {
                m_MessageBoxStatus = value;
                // Each case only touches the grids it names. RepeatAlarm has no case, so switching
                // back to it leaves the grids as the previous mode set them.
                switch (value) { 
                    case MessageBoxStatus.Delete: 
                            uxDelGrid.Visibility = Visibility.Visible;
                            uxRepeatGrid.Visibility = Visibility.Hidden;
                        break;
                    case MessageBoxStatus.Full: 
                            uxRepeatGrid.Visibility = Visibility.Hidden;
                            uxFullGrid.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// Every button handler sets this to true, and nothing in this class clears it.
        /// </summary>
        public bool isWaitDialog = false;

        /// <summary>
        /// Applies the dark or light colours before loading the current UI language strings.
        /// </summary>
        public Creator_Delate_Win(bool isDark)
        {
            InitializeComponent();
            C_Localization.ChangeUI_Color(isDark, this);
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }
        public Creator_Delate_Win()
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }

        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;

            (Parent as Grid).Visibility = Visibility.Hidden;


            DataCenter.Transfer_ToUI("MainUI",DataCenter.CMD_Hide_PopWindow_Mask);

            isWaitDialog = true;
        }

        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Grid).Visibility = Visibility.Hidden;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            isWaitDialog = true;
        }


        /// <summary>
        /// Get is the only button that records false.
        /// </summary>
        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = false;

            (Parent as Grid).Visibility = Visibility.Hidden;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            isWaitDialog = true;
        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Grid).Visibility = Visibility.Hidden;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            isWaitDialog = true;

            isWaitDialog = true;
        }

        private void UxFullBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;

            (Parent as Grid).Visibility = Visibility.Hidden;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            isWaitDialog = true;
        }
    }


}
