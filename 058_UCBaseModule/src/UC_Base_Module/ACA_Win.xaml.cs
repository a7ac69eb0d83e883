/*
 * Backs a popup control, hosted directly inside a parent Grid, that takes the user through a
 * series of panels. Error_Num shows the panel for a numbered state and starts or stops the
 * scanStoryboard animation, and Change_ACA_Mode shows one of three mode images. Most button
 * handlers close the popup by hiding that parent Grid, record the user's answer in UserStatus,
 * M_ACA_Status or isWaitDialog for the caller to read, and may ask MainUI through DataCenter to
 * hide its mask. Other handlers write a value through the named pipe client's WriteRegistry and
 * move to state 4 or 6 without closing, and one forces an immediate restart.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace UC_Base_Module
{
    /// <summary>
    /// ACA_Win.xaml 的互動邏輯
    /// </summary>
    public partial class ACA_Win : UserControl
    {
        /// <summary>
        /// Backing field for UserStatus: the Del and Full buttons set it to true and the Get button
        /// sets it to false, while Cancel and Close leave it as it was.
        /// </summary>
        private bool userStatus;
        private MessageBoxStatus m_MessageBoxStatus;
        /// <summary>
        /// The mic OK button sets this to true after it writes ACA_CH as "2"; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool EnableMic_NotRestart = false;
        public MessageBoxStatus M_messageBoxStatus
        {
            get
            {
                return m_MessageBoxStatus;
            }
            set
            {

                m_MessageBoxStatus = value;
            }
        }

        /// <summary>
        /// Result the caller reads after the popup closes: Detected when it is closed from the
        /// detected panel, and Error_Close when it is closed from the close or completed buttons.
        /// </summary>
        private ACA_Status m_ACA_Status;
        public ACA_Status M_ACA_Status
        {
            get
            {
                return m_ACA_Status;
            }
            set
            {
                m_ACA_Status = value;
            }
        }
        /// <summary>
        /// The Del, Cancel, Get and Full buttons set this to true when they hide the popup, and it
        /// is never cleared here, so it stays true across reuses unless the caller resets it.
        /// </summary>
        public bool isWaitDialog = false;
        public enum MessageBoxStatus
        {
            RepeatAlarm,
            Delete,
            Full
        }
        public enum ACA_Status
        {
            Error_Close,
            Update,
            UpdateComp,
            Detected
        }
        public bool UserStatus
        {
            get { return userStatus; }
            set { userStatus = value; }
        }

        /// <summary>
        /// Taken from the scanStoryboard resource; state 4 begins it and states 1, 3 and 5 stop it.
        /// FindResource throws if the key is missing.
        /// </summary>
        private Storyboard sb;

        /// <summary>
        /// The theme is applied before the language strings are loaded. ChangeUI_Color picks the
        /// theme from DataCenter.PlatformInfo.UI_Platform and does not read isDark.
        /// </summary>
        public ACA_Win(bool isDark)
        {
            InitializeComponent();
            C_Localization.ChangeUI_Color(isDark, this);
            sb = base.FindResource("scanStoryboard") as Storyboard;
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }

        /// <summary>
        /// Works like the other constructor, except that the theme dictionary stays as the XAML
        /// declares it.
        /// </summary>
        public ACA_Win()
        {
            InitializeComponent();
            sb = base.FindResource("scanStoryboard") as Storyboard;
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }

        public void ChangeColor(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
        }

        /// <summary>
        /// Each closing handler casts Parent to Grid, so the control must be a direct child of a
        /// Grid, or these handlers throw a NullReferenceException.
        /// </summary>
        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;
            ((Parent as Grid) as Grid).Visibility = Visibility.Hidden;
            isWaitDialog = true;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            ((Parent as Grid) as Grid).Visibility = Visibility.Hidden;
            isWaitDialog = true;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Hides the popup but does not send CMD_Hide_PopWindow_Mask, unlike the Del and Cancel
        /// handlers.
        /// </summary>
        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = false;
            ((Parent as Grid) as Grid).Visibility = Visibility.Hidden;
            isWaitDialog = true;
        }

        /// <summary>
        /// Tells the two close routes apart by whether DetectedGrid is visible. From the detected
        /// panel, the status becomes Detected and that panel is collapsed so it does not carry
        /// over. Otherwise the status is Error_Close.
        /// </summary>
        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            if (DetectedGrid.Visibility == Visibility.Visible)
            {
                m_ACA_Status = ACA_Status.Detected;
                DetectedGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_ACA_Status = ACA_Status.Error_Close;
            }
            ((Parent as Grid) as Grid).Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UxFullBtn_Click(object sender, RoutedEventArgs e)
        {
            UserStatus = true;
            ((Parent as Grid) as Grid).Visibility = Visibility.Hidden;
            isWaitDialog = true;
        }

        /// <summary>
        /// The sender must be a Hyperlink; the absolute form of its NavigateUri is handed to
        /// Process.Start.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo((sender as Hyperlink).NavigateUri.AbsoluteUri));
        }

        /// <summary>
        /// Collapses the parent Grid and the detected panel, where the other handlers only hide the
        /// Grid, and leaves M_ACA_Status unchanged.
        /// </summary>
        private void UxCancelBtn2_Click(object sender, RoutedEventArgs e)
        {
            ((Parent as Grid) as Grid).Visibility = Visibility.Collapsed;
            DetectedGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Every index collapses DetectedGrid. Each case shows or hides only the panels it names,
        /// so a panel shown by an earlier call stays visible unless a later case hides it; for
        /// example, state 6 hides the uxMicrGrid that state 0 showed. An index outside 0 to 6
        /// changes nothing else.
        /// </summary>
        public void Error_Num(int index)
        {
            DetectedGrid.Visibility = Visibility.Collapsed;

            switch (index)
            {
                case 0: // No Microphone
                    uxClose.Visibility = Visibility.Visible;
                    uxMicrGrid.Visibility = Visibility.Visible;
                    break;
                case 1: // PELRAVEL Sound not Available
                    uxUpdatingSP.Visibility = Visibility.Hidden;
                    uxClose.Visibility = Visibility.Visible;
                    uxNotAvailableGrid.Visibility = Visibility.Visible;
                    sb.Stop();
                    break;
                case 2: // Update OS
                    uxClose.Visibility = Visibility.Visible;
                    uxUpdateGrid.Visibility = Visibility.Visible;
                    break;
                case 3: // Update Comp
                    uxClose.Visibility = Visibility.Visible;
                    uxUpdatingSP.Visibility = Visibility.Hidden;
                    UpdateCompleted.Visibility = Visibility.Visible;
                    sb.Stop();
                    break;
                // In this busy state the close button is hidden while the animation runs, so the
                // popup can only move on through a later Error_Num call, such as 3 or 5, which
                // shows the close button again.
                case 4:
                    uxUpdateGrid.Visibility = Visibility.Hidden;
                    uxUpdatingSP.Visibility = Visibility.Visible;
                    uxClose.Visibility = Visibility.Hidden;
                    uxCheckTheConnection.Visibility = Visibility.Hidden;
                    sb.Begin();
                    break;
                case 5: // Check The Connection
                    uxClose.Visibility = Visibility.Visible;
                    uxUpdatingSP.Visibility = Visibility.Hidden;
                    uxCheckTheConnection.Visibility = Visibility.Visible;
                    sb.Stop();
                    break;
                case 6: // Miacro phone is off.
                    uxClose.Visibility = Visibility.Visible;
                    uxMicrGrid.Visibility = Visibility.Hidden;
                    uxNotAvailableMicReStart.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For 0 to 2, exactly one of the three mode images is shown; any other Mode leaves the
        /// images as they are.
        /// </summary>
        public void Change_ACA_Mode(int Mode)
        {
            switch (Mode)
            {
                case 0: //stand
                    uxQuientImg.Visibility = Visibility.Collapsed;
                    uxStandImg.Visibility = Visibility.Visible;
                    uxSilentImg.Visibility = Visibility.Collapsed;
                    break;
                case 1: //quiet
                    uxQuientImg.Visibility = Visibility.Visible;
                    uxStandImg.Visibility = Visibility.Collapsed;
                    uxSilentImg.Visibility = Visibility.Collapsed;
                    break;
                case 2: //Silent
                    uxQuientImg.Visibility = Visibility.Collapsed;
                    uxStandImg.Visibility = Visibility.Collapsed;
                    uxSilentImg.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Connects to the pipe server, writes ACA_CH = "1" under the User Scenario key in the
        /// local-machine hive, then puts the popup into busy state 4.
        /// </summary>
        private void UxDelBtn3_Click(object sender, RoutedEventArgs e)
        {
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_CH", "1");
            Error_Num(4);
        }

        private void UxCompleted_Click(object sender, RoutedEventArgs e)
        {
            m_ACA_Status = ACA_Status.Error_Close;
            ((Parent as Grid) as Grid).Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Does the same as the Del3 handler, and also writes ACA_ST = "14" before entering state
        /// 4.
        /// </summary>
        private void UxRetryBtn_Click(object sender, RoutedEventArgs e)
        {
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_CH", "1");
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_ST", "14");
            Error_Num(4);
        }

        /// <summary>
        /// Writes ACA_CH = "2", records EnableMic_NotRestart, and switches to state 6, which swaps
        /// uxMicrGrid for the restart panel.
        /// </summary>
        private void UxOK_MicBtn_Click(object sender, RoutedEventArgs e)
        {
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_CH", "2");
            EnableMic_NotRestart = true;
            Error_Num(6);
        }

        private void UxOK_Restart_MicBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // shutdown /r /f /t 0 restarts at once and forces open applications to close. If
                // the process cannot be started, a message box asks the user to restart by hand.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("shutdown", "/r /f /t 0") { CreateNoWindow = true, UseShellExecute = false });
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
            }
        }
    }
}
