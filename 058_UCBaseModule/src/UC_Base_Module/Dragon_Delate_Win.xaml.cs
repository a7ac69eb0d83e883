/*
 * Confirmation pop-up control with five modes: M_messageBoxStatus shows the delete, full or WinFn
 * panel, and for WinFn and FnWin it picks which of two images appears inside that panel. Each
 * button handler collapses this control itself and sends CMD_Hide_PopWindow_Mask to "MainUI"
 * through DataCenter. Delete, Get and Full answers set UserStatus to true, while Cancel and Close
 * leave it unchanged. The only constructor needs the dark flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// Dragon_Delate_Win.xaml 的互動邏輯
    /// </summary>
    public partial class Dragon_Delate_Win : UserControl
    {
        bool userStatus;
        /// <summary>
        /// Nothing in this class sets this back to false, so once any accepting button is pressed
        /// it stays true for the life of the control.
        /// </summary>
        public bool UserStatus
        {
            get { return userStatus; }
            set
            {
                userStatus = value;
            }
        }

        public enum MessageBoxStatus { RepeatAlarm, Delete, Full, WinFn, FnWin };

        MessageBoxStatus m_MessageBoxStatus = MessageBoxStatus.RepeatAlarm;
        public MessageBoxStatus M_messageBoxStatus
        {
            get { return m_MessageBoxStatus; }
            set
            {
                m_MessageBoxStatus = value;
                switch (value) {
                    // RepeatAlarm changes nothing, keeping whatever panels the last mode left
                    // visible.
                    case MessageBoxStatus.RepeatAlarm:  break;
                    case MessageBoxStatus.Delete:
                            uxDelGrid.Visibility = Visibility.Visible;
                            uxRepeatGrid.Visibility = Visibility.Hidden;
                            uxWinFn.Visibility = Visibility.Hidden;
                        break;

                    case MessageBoxStatus.Full:
                            uxRepeatGrid.Visibility = Visibility.Hidden;
                            uxFullGrid.Visibility = Visibility.Visible;
                            uxWinFn.Visibility = Visibility.Hidden;
                        break;

                    // WinFn and FnWin share the uxWinFn panel and differ only in which image is
                    // visible. For example, FnWin shows uxFnWinImg and hides uxWinFnImg.
                    case MessageBoxStatus.WinFn:
                            uxDelGrid.Visibility = Visibility.Hidden;
                            uxRepeatGrid.Visibility = Visibility.Hidden;
                            uxWinFnImg.Visibility = Visibility.Visible;
                            uxFnWinImg.Visibility = Visibility.Hidden;
                            uxWinFn.Visibility = Visibility.Visible;
                        break;
                    case MessageBoxStatus.FnWin:
                            uxDelGrid.Visibility = Visibility.Hidden;
                            uxRepeatGrid.Visibility = Visibility.Hidden;
                            uxWinFnImg.Visibility = Visibility.Hidden;
                            uxFnWinImg.Visibility = Visibility.Visible;
                            uxWinFn.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the current language strings first, then applies the colour scheme chosen by
        /// isDark.
        /// </summary>
        public Dragon_Delate_Win(bool isDark)
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            C_Localization.ChangeUI_Color(isDark, this);
        }

        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            userStatus = true;

            UserStatus = true;

            // Collapsed removes the control from layout, so it takes no space until a caller makes
            // it visible again.
            Visibility = Visibility.Collapsed;


            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
            userStatus = true;

            UserStatus = true;

            Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Close behaves like Cancel: it hides the control and removes the mask without touching
        /// UserStatus.
        /// </summary>
        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UxFullBtn_Click(object sender, RoutedEventArgs e)
        {
            userStatus = true;

            UserStatus = true;

            Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
    }
}
