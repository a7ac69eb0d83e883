/*
 * Shows and edits upload and download bandwidth limits held in the main window's c_set object.
 * Values appear in the text boxes divided by 1000 and are written back multiplied by 1000, and a
 * limit of -1 in both directions means bandwidth control is off. The page refreshes from c_set
 * when the main window raises Update_Network_Handler and whenever the page becomes visible. If
 * enabling control leaves both limits at -1, a message canvas and a main-UI mask appear and the
 * other controls are disabled. The close button, a mouse-up without a drag, or hiding the page
 * dismisses the message and re-enables the controls. Input is limited to typed digits, with paste
 * and spaces blocked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALRODEX_Manager
{
    public partial class UC_Network_Page : UserControl
    {
        /// <summary>
        /// Fixes number formatting to en-US so the limits shown in the text boxes do not depend on
        /// the user's current culture.
        /// </summary>
        protected System.IFormatProvider IFpder = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

        private UC_EntryInterface_cfos ThisMainWindow;

        bool bMouseLeftDown;
        /// <summary>
        /// Read by Window_MouseLeftButtonUp to tell a plain click from a drag, and cleared together
        /// with bMouseLeftDown after every mouse-up and when the page is hidden.
        /// </summary>
        bool bMouseMove;

        public UC_Network_Page(UC_EntryInterface_cfos _MainWindow)
        {
            this.InitializeComponent();
            ThisMainWindow = _MainWindow;
            // Because the page subscribes here, its boxes and checkbox are reloaded from c_set
            // every time the main window raises this event, whether or not the page is shown.
            ThisMainWindow.Update_Network_Handler += Update_Network_Handler;
        }

        private void Window_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A plain click anywhere on the page dismisses the message canvas exactly as its close
            // button does, restoring every control that the Checked handler disabled.
            if (bMouseMove == false) // 未移動滑鼠
            {
                cv_Network_Message.Visibility = System.Windows.Visibility.Hidden;

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                bt_Pop_Close.IsEnabled = true;
                bt_Net_Test.IsEnabled = true;
                tb_Net_Upload_Speed.IsEnabled = true;
                tb_Net_Download_Speed.IsEnabled = true;

                ch_Enable_Bandwidth_Control.IsEnabled = true;
            }

            bMouseLeftDown = false;
            bMouseMove = false;
        }

        private void bt_Network_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            cv_Network_Message.Visibility = System.Windows.Visibility.Hidden;
            bt_Pop_Close.IsEnabled = true;
            bt_Net_Test.IsEnabled = true;
            tb_Net_Upload_Speed.IsEnabled = true;
            tb_Net_Download_Speed.IsEnabled = true;

            ch_Enable_Bandwidth_Control.IsEnabled = true;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        // 收到 cfos 更新網路資訊訊息
        private void Update_Network_Handler(object sender, System.EventArgs e)
        {

            // Refreshing first makes rx_limit and tx_limit current before they are read.
            ThisMainWindow.c_set.refresh();

            // A negative limit leaves the box text unchanged. For example, an rx_limit of 2000000
            // shows as 2000.
            if(ThisMainWindow.c_set.rx_limit >= 0)
                tb_Net_Download_Speed.Text = (ThisMainWindow.c_set.rx_limit / 1000).ToString(IFpder);

            if (ThisMainWindow.c_set.tx_limit >= 0)
                tb_Net_Upload_Speed.Text   = (ThisMainWindow.c_set.tx_limit / 1000).ToString(IFpder);

            // Changing IsChecked raises the Checked or Unchecked handler, so unchecking here
            // writes -1 to both limits again, and checking writes the box values back to c_set.
            if (ThisMainWindow.c_set.rx_limit == -1 && ThisMainWindow.c_set.tx_limit == -1)
                ch_Enable_Bandwidth_Control.IsChecked = false;
            else
                ch_Enable_Bandwidth_Control.IsChecked = true;
        }


        private void ch_Enable_Bandwidth_Control_Checked(object sender, RoutedEventArgs e)
        {
            // An empty box is skipped rather than written as zero. For example, "300" is written
            // as 300000. An over-long digit string makes Convert.ToInt64 throw OverflowException.
            if(tb_Net_Download_Speed.Text != "")
                ThisMainWindow.c_set.c_rx_limit(Convert.ToInt64(tb_Net_Download_Speed.Text) * 1000);
            
            if (tb_Net_Upload_Speed.Text != "")
                ThisMainWindow.c_set.c_tx_limit(Convert.ToInt64(tb_Net_Upload_Speed.Text) * 1000);

            ThisMainWindow.c_set.refresh();

            // Both limits still at -1 after the write (for example, both boxes were empty) means
            // nothing was enabled, so the user is told and the checkbox is reverted.
            if (ThisMainWindow.c_set.rx_limit == -1 && ThisMainWindow.c_set.tx_limit == -1)
            {
                // Giving the close button the message text as its automation name lets assistive
                // tools announce the message when focus lands on the button.
                bt_Network_Message_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)this.FindResource("Str_msg_Enable_Bandwidth_Control"));
                cv_Network_Message.Visibility = System.Windows.Visibility.Visible;

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                
                // Reverting the checkbox raises the Unchecked handler, which writes -1 to both
                // limits.
                ch_Enable_Bandwidth_Control.IsChecked = false;

                // All other inputs stay disabled until the message is dismissed, so the user has
                // to acknowledge it first.
                bt_Pop_Close.IsEnabled = false;
                bt_Net_Test.IsEnabled = false;
                tb_Net_Upload_Speed.IsEnabled = false;
                tb_Net_Download_Speed.IsEnabled = false;

                ch_Enable_Bandwidth_Control.IsEnabled = false;
                bt_Network_Message_Close.Focus();
            }
        }

        private void ch_Enable_Bandwidth_Control_Unchecked(object sender, RoutedEventArgs e)
        {
            // -1 is the "no limit" value that the rest of the page tests for, so both directions
            // are switched off together.
            ThisMainWindow.c_set.c_rx_limit(-1);
            ThisMainWindow.c_set.c_tx_limit(-1);
        }

        private void tb_Net_Download_Speed_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ch_Enable_Bandwidth_Control.IsChecked == true) // 已開啟頻寬管理
            {
                // The empty check comes first so that Convert.ToInt64 is never given an empty
                // string, which would throw FormatException. For example, "50" becomes a limit of
                // 50000.
                if (tb_Net_Download_Speed.Text != "" && Convert.ToInt64(tb_Net_Download_Speed.Text) > 0)
                {
                    ThisMainWindow.c_set.c_rx_limit(Convert.ToInt64(tb_Net_Download_Speed.Text) * 1000);
                }
                else // 目前數值為 0
                {
                    // A zero or empty box switches only this direction off. If upload is also at
                    // -1 afterwards, the checkbox is unchecked, which writes -1 to both.
                    ThisMainWindow.c_set.c_rx_limit(-1);

                    ThisMainWindow.c_set.refresh();

                    if (ThisMainWindow.c_set.rx_limit == -1 && ThisMainWindow.c_set.tx_limit == -1)
                        ch_Enable_Bandwidth_Control.IsChecked = false;

                    tb_Net_Download_Speed.Text = ""; // 清空為預設空白值
                }
            }
            else // 未開啟頻寬管理
            {
                // With control off, any value that parses to zero, such as "0" or "000", is
                // blanked instead of shown.
                if (tb_Net_Download_Speed.Text != "" && Convert.ToInt64(tb_Net_Download_Speed.Text) == 0)
                    tb_Net_Download_Speed.Text = ""; // 清空為預設空白值
            }
        }

        private void tb_Net_Upload_Speed_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ch_Enable_Bandwidth_Control.IsChecked == true) // 已開啟頻寬管理
            {
                // Mirrors the download handler for tx_limit: a positive value is stored times
                // 1000, and zero or empty switches upload off and may uncheck the checkbox.
                if (tb_Net_Upload_Speed.Text != "" && Convert.ToInt64(tb_Net_Upload_Speed.Text) > 0)
                {
                    ThisMainWindow.c_set.c_tx_limit(Convert.ToInt64(tb_Net_Upload_Speed.Text) * 1000);
                }
                else // 目前數值為 0
                {
                    ThisMainWindow.c_set.c_tx_limit(-1);

                    ThisMainWindow.c_set.refresh();

                    if (ThisMainWindow.c_set.rx_limit == -1 && ThisMainWindow.c_set.tx_limit == -1)
                        ch_Enable_Bandwidth_Control.IsChecked = false;

                    tb_Net_Upload_Speed.Text = ""; // 清空為預設空白值
                }
            }
            else // 未開啟頻寬管理
            {
                if (tb_Net_Upload_Speed.Text != "" && Convert.ToInt64(tb_Net_Upload_Speed.Text) == 0)
                    tb_Net_Upload_Speed.Text = ""; // 清空為預設空白值
            }
        }

        private void tb_Net_Upload_Speed_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                // By this point the text is non-empty, and the length test short-circuits before
                // char.Parse, so char.Parse only ever sees exactly one character. Anything but a
                // single digit is rejected.
                if (e.Text.Length > 1 || char.Parse(e.Text) < '0' || char.Parse(e.Text) > '9')
                {
                    e.Handled = true;
                    // Enter moves focus on, which raises LostFocus on this box and commits the
                    // typed value.
                    if (e.Text == "\r")//按下Enter後Focus移動至下一個TextBox
                    {
                        System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        // Also strips any earlier copies of the rejected character from the box.
                        // For example, typing "a" into "12a3" leaves "123".
                        tb_Net_Upload_Speed.Text = tb_Net_Upload_Speed.Text.Replace(e.Text, "");
                    }
                }
            }
        }

        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocking paste keeps the digit-only filter from being bypassed, since pasted text
            // does not pass through PreviewTextInput.
            if (e.Command == ApplicationCommands.Paste) e.Handled = true;
        }

        private void tb_Net_Download_Speed_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                // Same single-digit filter as the upload box, applied to the download box.
                if (e.Text.Length > 1 || char.Parse(e.Text) < '0' || char.Parse(e.Text) > '9')
                {
                    e.Handled = true;
                    if (e.Text == "\r")//按下Enter後Focus移動至下一個TextBox
                    {
                        System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        tb_Net_Download_Speed.Text = tb_Net_Download_Speed.Text.Replace(e.Text, "");
                    }
                }
            }
        }

        private async void bt_Net_Test_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled while the launch is awaited so repeated clicks cannot
            // start more launches. Any launch failure is swallowed and the button is re-enabled.
            bt_Net_Test.IsEnabled = false;

            try{await Windows.System.Launcher.LaunchUriAsync(
                new Uri("http://www.cfosspeed.de/speed-test/speed-test_en.htm"));}catch { }
            
            bt_Net_Test.IsEnabled = true;
        }

        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            // Only when DataCenter.bCFOS is set does closing switch the entry interface back to
            // sub page 0 and hide the main-UI mask.
            if (DataCenter.bCFOS)
            {
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is always cancelled. The window is never closed here, only navigated away
            // from.
            e.Cancel = true;
            if(DataCenter.bCFOS)
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // The handler is called directly with a dummy sender to reload the limits each
                // time the page is shown.
                Update_Network_Handler(new Object(), new System.EventArgs());
                // Builds the close button's automation name from two resources joined by a space.
                bt_Pop_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)this.FindResource("Str_ti_Exit") + " " + (string)this.FindResource("Str_bt_Network"));
            }
            else
            {
                // Hiding the page clears any pending message, its mask and its disabled state, so
                // the page reopens in a normal state.
                cv_Network_Message.Visibility = System.Windows.Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                bt_Pop_Close.IsEnabled = true;
                bt_Net_Test.IsEnabled = true;
                tb_Net_Upload_Speed.IsEnabled = true;
                tb_Net_Download_Speed.IsEnabled = true;

                ch_Enable_Bandwidth_Control.IsEnabled = true;

                bMouseLeftDown = false;
                bMouseMove = false;
            }
        }
        /// <summary>
        /// Strips spaces whatever path they came in by. The re-raised TextChanged then finds no
        /// spaces and changes nothing.
        /// </summary>
        private void Tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            ((TextBox)sender).Text = ((TextBox)sender).Text.Replace(" ", string.Empty);
        }
    }
}
