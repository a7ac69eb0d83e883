/*
 * Lets the user choose the display direction, either up or left. initial() checks the radio button
 * that matches CurrentDirection, and the radio handlers record the pending choice. Save commits
 * that choice and applies it on a background task while a spinning indicator and a main-UI mask
 * are shown, then closes through Panel_OLED3. Cancel closes without applying anything.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>  
    /// UC_Panel_sDirectionSetting.xaml 的互動邏輯  
    /// </summary>  
    public partial class UC_Panel_sDirectionSetting : UserControl
    {
        public int CurrentDirection = 0;
        public bool bSave = false;

        private int TempDirection = 0;

        private Storyboard story = new Storyboard();

        public UC_Panel_sDirectionSetting()
        {
            InitializeComponent();
            // Turns 0 to 3600 degrees in 20 s, which is ten full turns at 180 degrees per second,
            // repeating until story.Stop() is called.
            DoubleAnimation doubleAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotateTransform = new RotateTransform();
            LCD_Loading.RenderTransform = rotateTransform;
            Storyboard.SetTarget(doubleAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle"));
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(doubleAnimation);
        }

        public void initial()
        {
            switch (CurrentDirection)
            {
                case 0:
                    rdbDireUp.IsChecked = true;
                    break;
                case 1:
                    rdbDireLeft.IsChecked = true;
                    break;
                // Any value other than 0 or 1 is shown as Left.
                default:
                    rdbDireLeft.IsChecked = true;
                    break;

            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            // The pending radio choice becomes the committed direction only here; Cancel never
            // copies it.
            CurrentDirection = TempDirection;
            bSave = true;
            Task.Factory.StartNew(() =>
            {
                MainData.SetSDirection(CurrentDirection.ToString());
                // The UI updates run back on the dispatcher because they touch controls from the
                // worker task, and they happen only after SetSDirection returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    MainData.Panel_OLED3?.Direction_Close();
                }));
            });
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bSave = false;
            MainData.Panel_OLED3?.Direction_Close();
        }

        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            // 0 means Up, matching case 0 in initial().
            TempDirection = 0;
        }

        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            // 1 means Left, matching case 1 in initial().
            TempDirection = 1;
        }
    }
}
