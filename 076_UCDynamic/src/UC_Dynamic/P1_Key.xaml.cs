/*
 * UserControl whose DC_Launch asks Windows to open a custom URI scheme.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Windows.System;

namespace UC_Dynamic
{
    /// <summary>
    /// P1_Key.xaml 的互動邏輯
    /// </summary>
    public partial class P1_Key : UserControl
    {
        public P1_Key()
        {
            InitializeComponent();
        }


        public void DC_Launch()
        {
            // Queues the launch on this control's dispatcher and returns at once, so callers on
            // other threads do not wait.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchOnePELRAVEL();
            }));
        }

        private async void launchOnePELRAVEL()
        {
            await Launcher.LaunchUriAsync(new Uri("pelravel-mc:"));
        }
    }
}
