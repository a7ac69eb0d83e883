/*
 * Welcome screen that sends the user to account creation, to the login view, or back to the device
 * view, and sizes its text and buttons for one of two layouts when loaded. Join Now first checks
 * the internet connection and shows a warning overlay if it is down. Otherwise it hosts a shared
 * create-account control in Canvas_Main. Login and Close hand a shared control, kept on DataCenter
 * and created on first use, to Class_Login._Container.ReplaceUC, which swaps the container's
 * content.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_Welcome.xaml
    /// </summary>
    public partial class UC_Welcome : UserControl
    {
        public UC_Welcome()
        {
            InitializeComponent();
        }

        private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Moves whichever application window reports IsActive, so pressing the thumb drags the
            // window that hosts this control.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        private void JoinNow_Click(object sender, RoutedEventArgs e)
        {

            // With no connection the method stops here and shows the localized text in the
            // ShowWarning overlay; Warning_Click hides it again.
            if (!Class_Login.Check_Internet_Conn())
            {
                ixleRex.C_Log.Print("NoNetwork");
                warning_text.Text = (string)TryFindResource("T_String_No_Network");
                ShowWarning.Visibility = Visibility.Visible;
                return;
            }

            // The create-account control is shared through Class_Login and built once with the
            // "default" arguments; every later click reuses that same instance.
            if (Class_Login._CreateAccount == null)
                Class_Login._CreateAccount = new UC_CreateAccount("default", "", false);
            // Reset on every click, so a reused instance does not keep an EnterLogin value set
            // elsewhere.
            Class_Login._CreateAccount.EnterLogin = false;

            // A WPF element can have only one parent, so removing it from whatever Panel holds it
            // first keeps the Children.Add below from throwing InvalidOperationException.
            if (VisualTreeHelper.GetParent(Class_Login._CreateAccount) is Panel parent)
                parent.Children.Remove(Class_Login._CreateAccount);
            // Clearing first leaves the create-account control as the canvas's only child.
            Canvas_Main.Children.Clear();
            Canvas_Main.Children.Add(Class_Login._CreateAccount);
            grid_pop_window.Visibility = Visibility.Visible;
        }

        #region System_Account
        #region  Login2
        private void Login_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._RegisterLogin == null)
                DataCenter._RegisterLogin = new UC_RegisterLogin();

            // Shows the login pop-up and empties any pending registration data before the
            // container switches to the shared login control.
            DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
            if (DataCenter._st_Registration != null)
                DataCenter._st_Registration.Clear();
            Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
        }
        #endregion
        #endregion
        #region 系統帳號註冊/登入取消
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Asks the main UI to hide its pop-up mask before the view switches back to the
            // devices.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            if (DataCenter._MyDevice == null)
                DataCenter._MyDevice = new UC_MyDevice(false);

            // The device view's canvas and both stacks are emptied before Devicer_UI is called on
            // it, and its pop-up grid is hidden before the container shows it.
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
            DataCenter._MyDevice.stack_registeration.Children.Clear();
            DataCenter._MyDevice.stack_device.Children.Clear();
            DataCenter._MyDevice.Devicer_UI();
            DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Hidden;

            Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the canvas of the shared DataCenter._Welcome instance, which is this control
            // only when this is the instance stored there.
            DataCenter._Welcome.Canvas_Main.Children.Clear();
            // Platform value 12 gets 1220x70 buttons at left 90; any other value gets 800x100
            // buttons at left 337. Both branches set the same text and panel visibility and differ
            // only in sizes and margins.
            if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                Grid_TB_Login_New.Height = 345;
                Grid_TB_Login_New.Margin = new Thickness(90, 74, 0, 0);
                TextBlock_Login_New.Text = (string)Application.Current.FindResource("T_String_Login_Login_content1");
                StackPanel_TB_Popup_Title.Visibility = Visibility.Visible;
                StackPanel_TB_Login_Advantage.Visibility = Visibility.Visible;
                StackPanel_TB_Welcome_Info.Visibility = Visibility.Hidden;

                Btn_JoinNow.Width = 1220;
                Btn_JoinNow.Height = 70;
                Btn_JoinNow.Margin = new Thickness(90, 1162, 0, 0);

                Btn_Welcome_Login.Width = 1220;
                Btn_Welcome_Login.Height = 70;
                Btn_Welcome_Login.Margin = new Thickness(90, 1262, 0, 0);
            }
            else
            {
                Grid_TB_Login_New.Height = 350;
                Grid_TB_Login_New.Margin = new Thickness(187, 140, 0, 0);
                TextBlock_Login_New.Text = (string)Application.Current.FindResource("T_String_Login_Login_content1");
                StackPanel_TB_Popup_Title.Visibility = Visibility.Visible;
                StackPanel_TB_Login_Advantage.Visibility = Visibility.Visible;
                StackPanel_TB_Welcome_Info.Visibility = Visibility.Hidden;

                Btn_JoinNow.Width = 800;
                Btn_JoinNow.Height = 100;
                Btn_JoinNow.Margin = new Thickness(337, 1030, 0, 0);

                Btn_Welcome_Login.Width = 800;
                Btn_Welcome_Login.Height = 100;
                Btn_Welcome_Login.Margin = new Thickness(337, 1212, 0, 0);
            }
            
        }

        /// <summary>
        /// Hides the offline warning that JoinNow_Click shows.
        /// </summary>
        private void Warning_Click(object sender, RoutedEventArgs e)
        {
            ShowWarning.Visibility = Visibility.Hidden;
        }
    }
}
