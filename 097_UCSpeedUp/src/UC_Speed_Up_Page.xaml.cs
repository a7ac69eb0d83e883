/*
 * Code-behind for the speed-up page: two toggles for USB and storage boost whose state is loaded
 * from the registry, sent through C_Client.SendData as two-byte commands, and logged as named
 * actions. MainEntry must run before the page loads, because UserControl_Loaded copies the cached
 * switch flags into the controls. The Loaded handler also shapes the title icon for the active
 * skin and, from a background thread, shows the toggles to administrators or a notice to other
 * users.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Text;

namespace UC_Speed_Up
{
    /// <summary>
    /// UC_Speed Up.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Speed_Up_Page : UserControl
    {
        private ResourceDictionary MultiLang;
        private ResourceDictionary rStyleDictionary;
        /// <summary>
        /// Read from the SDK Version registry value in the constructor; new Version throws when
        /// that string is empty or is not a valid version, so construction depends on that entry.
        /// </summary>
        private Version SDK_Version;

        private bool Switch_USB_Boost;
        private bool Switch_Storage_Boost;

        //觸發動作
        private static byte[] CMD_SetUSB_On = new byte[] { 0, 1 };
        /// <summary>
        /// Sent through C_Client.SendData with this plugin's ComponentID; the USB pair starts with
        /// 0 and the storage pair with 2.
        /// </summary>
        private static byte[] CMD_SetUSB_Off = new byte[] { 0, 2 };
        private static byte[] CMD_SetStorage_On = new byte[] { 2, 1 };
        private static byte[] CMD_SetStorage_Off = new byte[] { 2, 2 };

        public UC_Speed_Up_Page()
        {
            SDK_Version = new Version(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\SDK", "Version"));
            InitializeComponent();
        }

        public int MainEntry()
        {
            // A value of -1 or 1 turns the switch on and any other value turns it off, so 0 or 2
            // starts with boost off; each key is read from the registry up to twice.
            if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.ComponentName, "USB_Boost") == -1)
                Switch_USB_Boost = true;
            else if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.ComponentName, "USB_Boost") == 1)
                Switch_USB_Boost = true;
            else
                Switch_USB_Boost = false;

            if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.ComponentName, "Storage_Boost") == -1)
                Switch_Storage_Boost = true;
            else if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.ComponentName, "Storage_Boost") == 1)
                Switch_Storage_Boost = true;
            else
                Switch_Storage_Boost = false;

            return 1;
        }

        private void RadioButton_Storage_Click(object sender, RoutedEventArgs e)
        {
            // The new checked state picks the command, and the cached switch follows it so a later
            // Loaded restores the same state. A failure while logging is swallowed, so it never
            // reverses a command that was already sent.
            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_SetStorage_On);

                Switch_Storage_Boost = true;

                //觸發action：Speed Up_Storage Boost On
                try
                {
                    LogTriggerEvent("Speed Up_Storage Boost On");
                }
                catch
                {

                }
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_SetStorage_Off);

                Switch_Storage_Boost = false;

                //觸發action：Speed Up_Storage Boost Off
                try
                {
                    LogTriggerEvent("Speed Up_Storage Boost Off");
                }
                catch
                {

                }
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the toggles from the cached switches each time the page loads, including
            // each time MapToContent remounts it.
            if (Switch_USB_Boost)
                RadioButton_USB.IsChecked = true;
            else
                RadioButton_USB.IsChecked = false;

            if (Switch_Storage_Boost)
                RadioButton_Storage.IsChecked = true;
            else
                RadioButton_Storage.IsChecked = false;

            Change_Title_Icon_Style(DataCenter.PlatformInfo.UI_Platform);


            // While a session change is flagged, the thread rechecks once per second for up to 30
            // tries, about 30 seconds; SpinUntil with a condition that is never true just waits
            // out its 1000 ms timeout.
            int iBreakCounts = 30;
            Thread thread = new Thread(() => {

                while (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && iBreakCounts > 0)
                {
                    SpinWait.SpinUntil(() => { return false; }, 1000);
                    iBreakCounts--;
                }

                // Visibility is set through Dispatcher.Invoke because WPF controls can only be
                // changed on the thread that owns them.
                Dispatcher.Invoke(() =>
                {
                    if (DataCenter.PlatformInfo.CurUserIsAdmin)
                    {
                        _grid_notify.Visibility = Visibility.Collapsed;
                        _grid_USB.Visibility = Visibility.Visible;
                        _grid_Storage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _grid_notify.Visibility = Visibility.Visible;
                        _grid_USB.Visibility = Visibility.Collapsed;
                        _grid_Storage.Visibility = Visibility.Collapsed;
                    }
                }); 

            });

            thread.Start();
        }

        private void RadioButton_USB_Click(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_SetUSB_On);


                Switch_USB_Boost = true;

                //觸發action：Speed Up_USB Boost On
                try
                {
                    LogTriggerEvent("Speed Up_USB Boost On");
                }
                catch
                {

                }
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_SetUSB_Off);
                Switch_USB_Boost = false;

                //觸發action：Speed Up_USB Boost Off
                try
                {
                    LogTriggerEvent("Speed Up_USB Boost Off");
                }
                catch
                {

                }

            }
        }

        private void LogTriggerEvent(String log)
        {
            // Builds the log packet in the shared DataCenter.CMD_ActionData: Array.Resize keeps
            // the 8-byte header and sizes the array to exactly the header plus the text, so no
            // tail from a longer earlier message is left. For example, "Speed Up_USB Boost On" is
            // 21 UTF-8 bytes, which gives a 29-byte packet.
            Byte[] bLogText = Encoding.UTF8.GetBytes(log);
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + bLogText.Length);
            Array.Copy(bLogText, 0, DataCenter.CMD_ActionData, 8, bLogText.Length);
             
            Byte[] bReval = C_Client.SendData(9999, DataCenter.CMD_ActionData);

            //傳送LOG格式
            if (SDK_Version >= Version.Parse("3.2021.0502.1"))
            {
                if (bReval.Length == 1)
                {
                    //bReval[0]：0(因為不在內部做意外模式判斷)
                }
            }
        }

        private void Change_Title_Icon_Style(uint UI_Platform)
        {
            // The if and the switch both set visibility, but the switch runs last and wins, so the
            // icon ends up visible for 3, 4, 9 and 10 and collapsed for every other value. The if
            // reads DataCenter, while the switch uses the argument that Loaded passes from the
            // same field.
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4 || DataCenter.PlatformInfo.UI_Platform == 9)
                Setting_icon_ic_title.Visibility = Visibility.Visible;
            else
                Setting_icon_ic_title.Visibility = Visibility.Collapsed;

            switch (UI_Platform)
            {
                case 3:
                case 4:
                    // Each visible case sets its own size and top margin and loads
                    // PNG_DCv2_title_icon with TryFindResource, which gives null, and so no image,
                    // if no dictionary defines it; for example, 9 gives a 145 by 145 icon 70 units
                    // from the top.
                    Setting_icon_ic_title.Width = 50;
                    Setting_icon_ic_title.Height = 50;
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                    Setting_icon_ic_title.Margin = new Thickness(0, 37, 10, 0);
                    break;
                case 9:
                    Setting_icon_ic_title.Width = 145;
                    Setting_icon_ic_title.Height = 145;
                    Setting_icon_ic_title.Margin = new Thickness(0, 70, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case 10:
                    Setting_icon_ic_title.Width = 200;
                    Setting_icon_ic_title.Height = 180;
                    Setting_icon_ic_title.Margin = new Thickness(0, 58, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                default:
                    Setting_icon_ic_title.Visibility = Visibility.Collapsed;
                    break;
            }
        }

    }
}
