/*
 * Shows a registration-complete view for three seconds, then returns to the device screen with a
 * thank-you popup for the next queued product. Loaded starts a DispatcherTimer; its first Tick
 * stops and unhooks it, so the handoff runs once, and consumes the head of
 * DataCenter._notRegister.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Registration_Complete.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Registration_Complete : UserControl
    {
        public UC_Registration_Complete()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Tick += TimerTick;
            timer.Start();
        }
        private void TimerTick(object sender, EventArgs e) 
        {
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();
            timer.Tick -= TimerTick;
            Class_Login._Container.ReplaceUC(new UC_MyDevice(false));
            // Entry 0 must be read here, before RemoveAt below drops it from the queue.
            DataCenter._Product_Registration_Thanks = new UC_Product_Registration_Thanks(DB.Get_DB_SN(DataCenter._notRegister[0].csProductName), DataCenter._notRegister[0].type);
            DataCenter._notRegister.RemoveAt(0);
            // Clearing first leaves the thank-you popup as the canvas's only child.
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
            DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration_Thanks);
            DataCenter._MyDevice.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
