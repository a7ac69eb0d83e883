using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Win32;
using System.Security.Policy;
using cfos_obj;

namespace ALRODEX_Manager
{
    public partial class UC_Advanced_Page : UserControl
    {
        /// <summary>
        /// Main window that owns the shared setting objects (c_gset, c_iplist) and raises
        /// Update_Advanced_Handler when the configuration changes.
        /// </summary>
        private UC_EntryInterface_cfos ThisMainWindow;
        /// <summary>
        /// Guard for the IP blocker handlers: false while the page is loading state into the check
        /// boxes, so that setting IsChecked from code does not write the block list back or show
        /// the file-not-found message.
        /// </summary>
        private bool bEnableEdit;

        private bool bMouseLeftDown;
        private bool bMouseMove;

        /// <summary>
        /// Static, so one file dialog at a time is allowed across every instance of this page; 0
        /// means free and 1 means a dialog is open.
        /// </summary>
        private static int _lockFlag;

        private delegate void UpdateUIDispatcherDelegate();

        /*! 
        * \brief     Advanced class constructor
        * \details   When creating Advanced object 
        * \param     _MainWindow to  Specify the Advanced window that contains this object
        * \date      2024/4/7 
        */
        public UC_Advanced_Page(UC_EntryInterface_cfos _MainWindow)
        {
            InitializeComponent();
            ThisMainWindow = _MainWindow;

            // The subscription is never removed, so this page lives as long as the main window
            // that raises the event.
            ThisMainWindow.Update_Advanced_Handler += new EventHandler(Update_Advanced_Handler);

            bEnableEdit = true;
        }

        /*! 
        * \brief     When UI mouse up , this method hides the advanced message and re-enables the controls.
        * \date      2024/6/13 
        */
        private void Window_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A press that turned into a drag leaves the message open; only a plain click
            // dismisses it and restores the controls the message disabled.
            if (bMouseMove == false)
            {
                cv_Advanced_Message.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                bt_Pop_Close.IsEnabled = true;
                ch_Adv_Auto_RWIN.IsEnabled = true;
                ch_Adv_IP_Blocker.IsEnabled = true;
                bt_Adv_IP_Search.IsEnabled = true;
                bt_Adv_IP_Reset.IsEnabled = true;
                bt_Adv_WiFi_Point.IsEnabled = true;
            }
            // Both flags are cleared on every release so the next click starts from a clean state.
            bMouseLeftDown = false;
            bMouseMove = false;
        }

        /*! 
        * \brief     This method handles the event when the advanced message close button is clicked on UI.
        * \param     sender  :The object that generated the click event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/7/1 
        */
        private void bt_Advanced_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            // This undoes each step taken when the message was shown: the mask is hidden and every
            // control disabled with the message is enabled again.
            cv_Advanced_Message.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            bt_Pop_Close.IsEnabled = true;
            ch_Adv_Auto_RWIN.IsEnabled = true;
            ch_Adv_IP_Blocker.IsEnabled = true;
            bt_Adv_IP_Search.IsEnabled = true;
            bt_Adv_IP_Reset.IsEnabled = true;
            bt_Adv_WiFi_Point.IsEnabled = true;
        }

        /*! 
        * \brief     This method updates the advanced page based on configuration changes.
        * \param     sender  :The object raising the event.
        * \param     e       :The event arguments.
        * \date      2024/11/25 
        */
        private void Update_Advanced_Handler(object sender, EventArgs e)
        {
            // Edits are blocked while the check boxes are set from stored state, so the IP blocker
            // Checked and Unchecked handlers only mirror that state.
            bEnableEdit = false;
            ThisMainWindow.c_gset.refresh();
            ch_Adv_Auto_RWIN.IsChecked = ThisMainWindow.c_gset.expand_rwin;
            // Only the first entry of the stored block list is shown. If that file no longer
            // exists, the stored list is cleared so the check box and the saved setting stay the
            // same.
            if (ThisMainWindow.c_iplist.sIplists.Count() > 0)
            {
                if (File.Exists(ThisMainWindow.c_iplist.sIplists[0]))
                {
                    tb_Adv_IP_Blocker.Text = ThisMainWindow.c_iplist.sIplists[0];
                    ch_Adv_IP_Blocker.IsChecked = true;
                }
                else
                {
                    ThisMainWindow.c_iplist.clear();
                    ch_Adv_IP_Blocker.IsChecked = false;
                }
            }
            else
            {
                ch_Adv_IP_Blocker.IsChecked = false;
            }
            bEnableEdit = true;
        }

        /*! 
        * \brief     This method handling the RWin expansion feature turned off.
        * \param     sender  :The object that generated the unchecked event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private void ch_Adv_Auto_RWIN_Unchecked(object sender, RoutedEventArgs e)
        {
            // The check box is set back from the value read again after the change, so a setting
            // that fails shows its real state. Setting IsChecked to its current value raises no
            // second event.
            ThisMainWindow.c_gset.c_expand_rwin(false);
            ch_Adv_Auto_RWIN.IsChecked = ThisMainWindow.c_gset.expand_rwin;
        }
        
        /*! 
        * \brief     This method handling the RWin expansion feature turned on
        * \param     sender  :The object that generated the clicked event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private void ch_Adv_Auto_RWIN_Checked(object sender, RoutedEventArgs e)
        {
            ThisMainWindow.c_gset.c_expand_rwin(true);
            ch_Adv_Auto_RWIN.IsChecked = ThisMainWindow.c_gset.expand_rwin;
        }

        /*! 
        * \brief     This method handling the IP Black List configuration feature was enabled on UI.
        * \param     sender  :The object that generated the check event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private void ch_Adv_IP_Blocker_Checked(object sender, RoutedEventArgs e)
        {
            // Runs only for a user change. If the path is empty or the file is missing, the box is
            // unchecked and a modal message is shown instead of saving an unusable list.
            if (bEnableEdit == true)
            {
                if (tb_Adv_IP_Blocker.Text != "" && File.Exists(tb_Adv_IP_Blocker.Text))
                {
                    ThisMainWindow.c_iplist.set_iplist_ex(new List<string>() { tb_Adv_IP_Blocker.Text });
                }
                else
                {
                    tb_Advanced_Message.Text = (string)ThisMainWindow.FindResource("Str_msg_File_Not_Found");
                    bt_Advanced_Message_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)this.FindResource("Str_msg_File_Not_Found"));
                    cv_Advanced_Message.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    // Unchecking here raises Unchecked, which clears the stored list while
                    // bEnableEdit is true.
                    ch_Adv_IP_Blocker.IsChecked = false;
                    // Every other control is disabled until the message is dismissed by its close
                    // button, a click on the page, or the page being hidden.
                    bt_Pop_Close.IsEnabled = false;
                    ch_Adv_Auto_RWIN.IsEnabled = false;
                    ch_Adv_IP_Blocker.IsEnabled = false;
                    bt_Adv_IP_Search.IsEnabled = false;
                    bt_Adv_IP_Reset.IsEnabled = false;
                    bt_Adv_WiFi_Point.IsEnabled = false;
                    bt_Advanced_Message_Close.Focus();
                }
            }
        }

        /*! 
        * \brief     This method handling the IP Black List configuration feature was disabled on UI.
        * \param     sender  :The object that generated the unchecked event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private void ch_Adv_IP_Blocker_Unchecked(object sender, RoutedEventArgs e)
        {
            // A user uncheck removes the whole block list. The file path stays in the text box so
            // it can be checked again.
            if (bEnableEdit == true)
            {
                ThisMainWindow.c_iplist.clear();
            }
        }

        /*! 
        * \brief     This method handling the IP Black List configuration reset function.
        * \param     sender  :The object that generated the click event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private void bt_Adv_IP_Reset_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking first clears the stored list through the Unchecked handler, and only then
            // is the path emptied.
            bt_Adv_IP_Reset.IsEnabled = false;
            ch_Adv_IP_Blocker.IsChecked = false;
            tb_Adv_IP_Blocker.Text = "";
            bt_Adv_IP_Reset.IsEnabled = true;
        }

        /*! 
        * \brief     This method handling the IP Black List configuration import function.
        * \param     sender  :The object that generated the click event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private void bt_Adv_IP_Search_Click(object sender, RoutedEventArgs e)
        {
            bt_Adv_IP_Search.IsEnabled = false;
            // The whole main window is disabled until OpenFileDialog re-enables it in its finally
            // block.
            ThisMainWindow.IsEnabled = false;
            Task.Factory.StartNew(() =>
            {
                // If a dialog is already open, this task does nothing.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // Invoke blocks until the dialog closes, so the flag is released only after
                    // the dialog is gone.
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(OpenFileDialog));
                    Interlocked.Decrement(ref _lockFlag);
                }
            });
        }

        /*! 
        * \brief     This method handles opening a file dialog to select a file for IP blocking.
        * \date      2024/6/27 
        */
        private void OpenFileDialog()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.DefaultExt = ".dat";
                openFileDialog.Filter = "DAT files(*.dat)|*.dat";
                if (openFileDialog.ShowDialog() == true)
                {
                    string filePath = openFileDialog.FileName;
                    tb_Adv_IP_Blocker.Text = filePath;
                    // A new file replaces the active list only while blocking is on. Otherwise it
                    // is just kept in the text box for a later check.
                    if (ch_Adv_IP_Blocker.IsChecked.Value == true)
                    {
                        ThisMainWindow.c_iplist.clear();
                        ThisMainWindow.c_iplist.set_iplist_ex(new List<string>() { tb_Adv_IP_Blocker.Text});
                    }
                }
                // The finally block still runs after this return and after any swallowed
                // exception, so the button and the main window are always enabled again.
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                bt_Adv_IP_Search.IsEnabled = true;
                ThisMainWindow.IsEnabled = true;
            }
        }

        /*! 
        * \brief     This method opens the mobile hotspot settings when a wireless interface is available.
        * \param     sender  :The object that generated the click event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/14 
        */
        private async void bt_Adv_WiFi_Point_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled while the launch is awaited, which stops repeated
            // launches. On failure the catch enables it again.
            bt_Adv_WiFi_Point.IsEnabled = false;
            try
            {
                //check interface
                if (ThisMainWindow._UC_WlanAnalysis_Page != null && ThisMainWindow._UC_WlanAnalysis_Page.checkWlanInterfaceAvailable() == true)
                { 
                    // Opens the Windows mobile hotspot page through the ms-settings URI scheme.
                    // The await returns once the launch request is handled, not when the settings
                    // window closes.
                    await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:network-mobilehotspot"));
                    bt_Adv_WiFi_Point.IsEnabled = true;
                }
                else
                {
                    tb_Advanced_Message.Text = (string)ThisMainWindow.FindResource("Str_No_Wireless_Interface");
                    bt_Advanced_Message_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)this.FindResource("Str_No_Wireless_Interface"));
                    cv_Advanced_Message.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    bt_Pop_Close.IsEnabled = false;
                    ch_Adv_Auto_RWIN.IsEnabled = false;
                    ch_Adv_IP_Blocker.IsEnabled = false;
                    bt_Adv_IP_Search.IsEnabled = false;
                    bt_Adv_IP_Reset.IsEnabled = false;
                    // This button stays disabled as part of the modal message state until the
                    // message is dismissed.
                    bt_Adv_WiFi_Point.IsEnabled = false;
                    bt_Advanced_Message_Close.Focus();
                }
            }
            catch
            {
                bt_Adv_WiFi_Point.IsEnabled = true;
            }
        }

        /*! 
        * \brief     This method handles the event when the Close button is clicked on the user interface.
        * \param     sender  :The object that generated the click event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/6/27 
        */
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            // Going to sub page 0 leaves this page, and the pop-up mask is then hidden.
            DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
        
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /*! 
        * \brief     This method handles the window closing event and cancels the closing operation.
        * \param     sender  :The object that triggered the event (unused).
        * \param     e       :The cancel event arguments.
        * \date      2024/9/12 
        */
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is turned into navigation back to sub page 0, so the page is never actually
            // closed.
            e.Cancel = true;

            DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /*! 
        * \brief     This method handles the visibility change of the main cfos page window.
        * \param     sender  :The object that generates the event.
        * \param     e       :The event arguments containing the new visibility value.
        * \date      2024/6/27 
        */
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                // Each time the page becomes visible it reloads its state from the settings, so
                // changes made elsewhere appear.
                Update_Advanced_Handler(new object(), new EventArgs());
                bt_Pop_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)this.FindResource("Str_ti_Exit") + " " + (string)this.FindResource("Str_bt_Advanced"));
            }
            else
            {
                // On hide, any open message is dropped and the controls are restored, so the page
                // never comes back stuck in the modal state.
                cv_Advanced_Message.Visibility = Visibility.Collapsed;

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                bt_Pop_Close.IsEnabled = true;
                ch_Adv_Auto_RWIN.IsEnabled = true;
                ch_Adv_IP_Blocker.IsEnabled = true;
                bt_Adv_IP_Search.IsEnabled = true;
                bt_Adv_IP_Reset.IsEnabled = true;
                bt_Adv_WiFi_Point.IsEnabled = true;
                bMouseLeftDown = false;
                bMouseMove = false;
            }
        }
    }
}
