/*
 * Drives the firmware-upgrade page. Hover handlers show and hide two info panels. Radio handlers
 * switch between the local-file and online panels and request data for the one shown. Button
 * handlers pick, clear and submit a firmware file. Picking a file goes through a background task
 * that takes _lockFlag with Interlocked.CompareExchange and runs OpenFirmwareFileDialog on the UI
 * thread through Dispatcher.Invoke. The chosen full path is kept in tb_Firmware_path, and Save
 * checks that it still names an existing file before passing a resource text and an upload
 * identifier to InvalidMessageShow.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region 1.PELRAVEL Router Info
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW_MouseEnter(object sender, MouseEventArgs e)
        {
            // Acts only when the grid field is set; MouseEnter shows the FW info panel and
            // MouseLeave below collapses it, so it is visible only while the pointer is over the
            // button. The Online pair works the same way.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info.Visibility = System.Windows.Visibility.Visible;

            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info.Visibility = System.Windows.Visibility.Collapsed;

            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info.Visibility = System.Windows.Visibility.Visible;

            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info.Visibility = System.Windows.Visibility.Collapsed;

            }
        }

        #endregion
        #region 2.FW. Event

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                // Cancel blanks the stored path and shows the localized no-file text, returning to
                // the state Save treats as nothing chosen.
                tb_Firmware_path.Text = "";
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_FirmwareUpgrade_NoFile");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Save_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                // Save needs a non-empty path that still exists on disk at click time; a file
                // moved or deleted after selection makes Save do nothing. The identifier is a
                // string literal, so renaming the upload button will not update it.
                if ((!string.IsNullOrEmpty(tb_Firmware_path.Text)) &&
                    System.IO.File.Exists(tb_Firmware_path.Text))
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_FirmwareUpgrade_Firmware_Upload_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload");
            }
        }

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Checked(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                // Each radio handler writes both grids, leaving exactly one of FW and Online
                // visible, and then requests data using its own radio's name.
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.Visibility = System.Windows.Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.Visibility = System.Windows.Visibility.Collapsed;
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW));
            }
        }

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Checked(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.Visibility = System.Windows.Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.Visibility = System.Windows.Visibility.Visible;
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                //檢查韌體是否有更新

                API_Query_Loading(nameof(bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                // Online Cancel only blanks the check-result message and sends no request.
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = "";
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Save_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null) &&
                (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null))
            {
                // Unlike the local Save, online Save checks no path before passing the online
                // upload identifier to InvalidMessageShow.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_FirmwareUpgrade_Firmware_Upload_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select_Click(object sender, RoutedEventArgs e)
        {
            // The button and the whole control are disabled at once to block further clicks;
            // OpenFirmwareFileDialog's finally re-enables both.
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select.IsEnabled = false;
            this.IsEnabled = false;

            // Dispatcher.Invoke blocks this worker until the dialog method returns on the UI
            // thread, so _lockFlag stays 1 for the dialog's whole lifetime. Example: a second task
            // that starts while it is 1 gets 1 back from CompareExchange and skips the body, and
            // after the dialog closes Decrement brings the flag from 1 back to 0.
            Task.Factory.StartNew(() =>
            {
                // 原子操作：嘗試從 0 修改為 1，如果原值是 0，就執行底下的 Code
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // 觸發 Main 執行序處理 UI

                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                                new UpdateUIDispatcherDelegate(OpenFirmwareFileDialog));

                    // 原子操作：將 _lockFlag 修改回原始值 0
                    Interlocked.Decrement(ref _lockFlag);
                }
            });
        }

        private void OpenFirmwareFileDialog()
        {
            try
            {
                // Configure open file dialog box
                Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.DefaultExt = ".bin"; // Default file extension
                fileDialog.Filter = "BIN files(*.bin)|*.bin"; // Filter files by extension

                // Show open file dialog box
                Nullable<bool> result = fileDialog.ShowDialog();

                // Process open file dialog box results
                if (result == true)
                {
                    // Open document
                    string filename = fileDialog.FileName;
                    // The full path is kept for Save's File.Exists check, while only
                    // Path.GetFileName is displayed; for example D:\fw\image.bin shows as
                    // image.bin.
                    tb_Firmware_path.Text = filename;
                    tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file.Text = System.IO.Path.GetFileName(tb_Firmware_path.Text);
                }
            }
            #region 新增 Exception 檢查
            catch (Exception)
            {
            }
            #endregion
            finally
            {
                // Re-enables what the Select click disabled, whether the dialog was confirmed,
                // cancelled or threw.
                bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select.IsEnabled = true;
                this.IsEnabled = true;

            }
        }
        #endregion
    }
}
