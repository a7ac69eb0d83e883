/*
 * User control whose DC_Launch queues, on its dispatcher, an asynchronous launch of a fixed
 * custom-scheme URI through the Windows Launcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Windows.System;

namespace UC_Monitor
{
    public partial class P1_Key : UserControl
    {
        public P1_Key()
        {
            InitializeComponent();

        }
        public void DC_Launch()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchOnePELRAVEL();
            }));
        }
        /// <summary>
        /// Async void, so DC_Launch receives no result from the launch.
        /// </summary>
        async void launchOnePELRAVEL()
        {
            await Launcher.LaunchUriAsync(new Uri("pelravel-mc:"));
        }
    }


}
