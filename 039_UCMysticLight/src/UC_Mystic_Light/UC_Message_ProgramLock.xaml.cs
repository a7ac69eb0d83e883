/*
 * Handles a Yes button that clears the external LED registry values Status and CMD and then writes
 * the Request_MSI Center command. A background task shows the loading animation and polls Status
 * every 500 ms for up to 20 seconds, waiting for "API Ready". Then, on the dispatcher, it stops
 * the animation and writes a Done or Timeout command back to CMD. Last, it collapses
 * Grid_Message_OtherProcess and hides the popup mask.
 */
using Microsoft.Win32;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Message_ProgramLock.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Message_ProgramLock : UserControl
    {
        public UC_Message_ProgramLock()
        {
            InitializeComponent();
        }

        private void Btn_Yes_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("ProgramLock Click");
            MainData.SetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\LED\", "Status", "", RegistryValueKind.String);
            MainData.SetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\LED\", "CMD", "", RegistryValueKind.String);
            // CMD passes through an empty value, and after a 10 ms pause on the UI thread it is
            // set to the request.
            Thread.Sleep(10);
            MainData.SetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\LED\", "CMD", "Request_MSI Center", RegistryValueKind.String);

            // Written by the polling loop and read by the final dispatcher callback, which is
            // queued only after the loop ends and so sees the final value.
            bool apiReady = false;
            Task.Factory.StartNew(() =>
            {

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                    MainData.main_window.story.Begin();
                }));
                var startTime = DateTime.Now;
                // Ends on "API Ready" in any letter case, or after 20 seconds, which is about 40
                // reads at 500 ms each.
                while ((DateTime.Now - startTime).TotalSeconds < 20)
                {
                    string _status = CS_CommonAPI.C_Registry.GetExternKeyValue(@"SOFTWARE\Wow6432Node\MSI\LED\", "Status");
                    if (_status.Equals("API Ready", StringComparison.OrdinalIgnoreCase))
                    {
                        apiReady = true;
                        break;
                    }
                    Thread.Sleep(500);
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.main_window.story.Stop();
                    MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                    // Either outcome writes back a distinct CMD value and logs it; the popup and
                    // the mask close in both cases.
                    if (apiReady)
                    {
                        MainData.LogMessage.WriteErrLog("Request_MSI Center_Done");
                        MainData.SetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\LED\", "CMD", "Request_MSI Center_Done", RegistryValueKind.String);
                    }
                    else
                    {
                        MainData.LogMessage.WriteErrLog("Request_MSI Center_Timeout");
                        MainData.SetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\LED\", "CMD", "Request_MSI Center_Timeout", RegistryValueKind.String);
                    }
                    MainData.main_window.Grid_Message_OtherProcess.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
