/*
 * Voice pop-up control whose buttons record an answer and collapse the control. It does not change
 * its own language, colours or panels, and it sends no message to the main UI. Delete, Get and
 * Full set UserStatus to true, while Cancel and Close only collapse it.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// Dragon_Voice_Win.xaml 的互動邏輯
    /// </summary>
    public partial class Dragon_Voice_Win : UserControl
    {
        /// <summary>
        /// Only ever set to true here, so a reused instance keeps reporting true after one
        /// accepting press.
        /// </summary>
        bool userStatus;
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
            // Only stores the mode; no panel visibility depends on it in this class.
            set
            {
                m_MessageBoxStatus = value;
            }
        }

        public Dragon_Voice_Win()
        {
            InitializeComponent();
        }

        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;

            Visibility = Visibility.Collapsed;
        }

        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;

            Visibility = Visibility.Collapsed;
        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        private void UxFullBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;

            Visibility = Visibility.Collapsed;
        }
    }
}
