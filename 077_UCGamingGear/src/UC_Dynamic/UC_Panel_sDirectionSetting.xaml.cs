/*
 * A WPF panel that lets the user pick one of two direction values, 0 or 3, with radio buttons. A
 * caller sets CurrentDirection and calls initial() to check the matching button. Checking a button
 * only stages its value in TempDirection. Save copies the staged value into CurrentDirection, sets
 * bSave, shows a spinning loading canvas, then stops it and closes the panel through
 * DataCenter._MEG_HMI on the UI dispatcher. Cancel clears bSave and closes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_sDirectionSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_sDirectionSetting : UserControl
    {
        public int CurrentDirection = 0;

        public bool bSave = false;

        private Storyboard story = new Storyboard();

        private int TempDirection = 0;

        public UC_Panel_sDirectionSetting()
        {
            InitializeComponent();

            // Going from 0 to 3600 degrees over 20 seconds is ten turns at 180 degrees per second,
            // repeated until story.Stop().
            DoubleAnimation doubleAnimation2 = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotateTransform1 = new RotateTransform();

            LCD_Loading.RenderTransform = rotateTransform1;
            Storyboard.SetTarget(doubleAnimation2, LCD_Loading);
            Storyboard.SetTargetProperty(doubleAnimation2, new PropertyPath("RenderTransform.Angle"));

            doubleAnimation2.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(doubleAnimation2);

        }

        public void initial()
        {
            // Any value other than 0, including 3, checks the left button.
            switch (CurrentDirection)
            {
                case 0:
                    rdbDireUp.IsChecked = true;
                    break;

                case 3:
                    rdbDireLeft.IsChecked = true;
                    break;

                default:
                    rdbDireLeft.IsChecked = true;
                    break;
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            CurrentDirection = TempDirection;
            bSave = true;

            Task.Factory.StartNew(() =>
            {
                // Controls may only be changed on the UI thread, so the stop and close are posted
                // back to the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    if(DataCenter._MEG_HMI != null)DataCenter._MEG_HMI.Direction_Close();
                }));
            });
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // CurrentDirection is left unchanged, so the last saved direction stays in effect.
            bSave = false;
            if (DataCenter._MEG_HMI != null) DataCenter._MEG_HMI.Direction_Close();
        }

        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 0;
        }

        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 3;
        }
    }
}
