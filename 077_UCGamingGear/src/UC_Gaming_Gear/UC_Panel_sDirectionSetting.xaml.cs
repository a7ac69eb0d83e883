/*
 * A WPF panel lets the user choose between two direction codes, 0 for Up and 3 for Left, using
 * radio buttons. The Checked handlers stage the choice in TempDirection. Save commits it to
 * CurrentDirection, sets bSave, shows a spinning overlay and then closes through
 * DataCenter._MEG_HMI. Cancel clears bSave and closes without touching CurrentDirection. Callers
 * set CurrentDirection and call initial so the buttons match it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading.Tasks;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Panel_sDirectionSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_sDirectionSetting : UserControl
    {
        public int CurrentDirection = 0;
        public bool bSave;
        int TempDirection;

        Storyboard story = new Storyboard();

        public UC_Panel_sDirectionSetting()
        {
            InitializeComponent();

            // 0 to 3600 degrees over 20 seconds is ten turns, or 180 degrees per second, repeated
            // forever.
            DoubleAnimation da = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();

            LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(da, LCD_Loading);
            // The path resolves Angle on the RotateTransform assigned just above.
            Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle"));

            da.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(da);
        }

        public void initial()
        {
            // Checking a button that was unchecked raises its Checked handler, so TempDirection
            // follows as well.
            switch (CurrentDirection)
            {
                case 0:
                    {
                        rdbDireUp.IsChecked = true;
                        break;
                    }
                case 3:
                    {
                        rdbDireLeft.IsChecked = true;
                        break;
                    }
                // Any code other than 0 or 3 falls back to Left.
                default:
                    {
                        rdbDireLeft.IsChecked = true;
                        break;
                    }
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // If no button was ever checked, TempDirection still holds its default 0, so Up is
            // saved.
            CurrentDirection = TempDirection;

            bSave = true;

            // The task only posts back to the dispatcher, so the overlay is hidden and the panel
            // closed on the UI thread shortly after this handler returns.
            Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = System.Windows.Visibility.Hidden;
                    if (DataCenter._MEG_HMI != null)
                    {
                        DataCenter._MEG_HMI.Direction_Close();
                    }
                }));
            });
            
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bSave = false;
            if (DataCenter._MEG_HMI != null)
            {
                DataCenter._MEG_HMI.Direction_Close();
            }
            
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
