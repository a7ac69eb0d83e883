/*
 * A WPF panel where the user picks one of four directions with radio buttons; the pick waits in a
 * pending value until Save copies it into CurrentDirection and passes it to MainData on a
 * background task. While that task runs, a spinning loading graphic and a main-window mask are
 * shown. When it ends, the spin stops, the mask hides and Panel_OLED3 closes the direction view.
 * initial() checks the radio button for CurrentDirection, so CurrentDirection must be set before
 * it is called.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_sDirectionSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_sDirectionSetting : UserControl
    {
        private Storyboard story = new Storyboard();
        public int CurrentDirection = 0;
        /// <summary>
        /// Only Save copies this into CurrentDirection, so Cancel drops the pending choice.
        /// </summary>
        private int TempDirection=0;
        public bool bSave = false;
    
        public UC_Panel_sDirectionSetting()
        {
            InitializeComponent();

            // From 0 to 3600 degrees in 20 seconds is ten turns, 180 degrees per second, repeated
            // until story.Stop.
            DoubleAnimation animation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform transform = new RotateTransform();
            // The transform must be attached before the path "RenderTransform.Angle" can resolve
            // on LCD_Loading.
            LCD_Loading.RenderTransform = transform;
            Storyboard.SetTarget(animation, LCD_Loading);
            Storyboard.SetTargetProperty(animation, new PropertyPath("RenderTransform.Angle"));
            animation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(animation);

        }

       


        public void initial()
        {
            switch (CurrentDirection)
            {
                case (int)Pattern.CurrentDeviceKind.Direction_Up:
                    rdbDireUp.IsChecked = true;
                    break;
                case (int)Pattern.CurrentDeviceKind.Direction_Left:
                    rdbDireLeft.IsChecked = true;
                    break;
                case (int)Pattern.CurrentDeviceKind.Direction_Down:
                    rdbDireDown.IsChecked = true;
                    break;
                // Any value other than Up, Left or Down falls back to Right.
                default:
                    rdbDireRight.IsChecked = true;
                    break;
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI(Pattern.Page_Type.MainUI.ToString(), DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // CurrentDirection is set before the task starts, so the task sends the saved value as
            // a string.
            CurrentDirection = TempDirection;
            bSave = true; 

            // SetSDirection runs off the UI thread. The cleanup must go back through the
            // dispatcher because WPF elements can only be changed on their own thread.
            System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                MainData.SetSDirection(CurrentDirection.ToString());
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    DataCenter.Transfer_ToUI(Pattern.Page_Type.MainUI.ToString(), DataCenter.CMD_Hide_PopWindow_Mask);
                    if (MainData.Panel_OLED3 != null) { MainData.Panel_OLED3.Direction_Close(); }
                }));
            });


        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bSave = false;
            if (MainData.Panel_OLED3 != null) { MainData.Panel_OLED3.Direction_Close(); }
        }





        /// <summary>
        /// These handlers set only the pending value and persist nothing.
        /// </summary>
        private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = (int)Pattern.CurrentDeviceKind.Direction_Right;
        }

        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = (int)Pattern.CurrentDeviceKind.Direction_Up;
        }

        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = (int)Pattern.CurrentDeviceKind.Direction_Left;
        }

        private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = (int)Pattern.CurrentDeviceKind.Direction_Down;
        }
        
    }
}
