/*
 * Handles clicks on the Administration pages (system management, restore defaults, system log) and
 * runs the folder and file pickers used for configuration export and import. Each click handler
 * first requires all four Administration child views to be set. It then either passes a control's
 * identifier to API_Query_Loading, or passes a localized resource text plus a button identifier to
 * InvalidMessageShow. Cancel, upload and restore actions also blank the SysManagement account and
 * password boxes. The two picker helpers write the chosen path into a RestoreDef text box before
 * calling API_Query_Loading, and re-enable their button and this control in a finally block.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region 6.Administration SystemLog Event

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save_Click(object sender, RoutedEventArgs e)
        {
            // If any of the four child views is null the click does nothing at all; every handler
            // in this region repeats this same guard before touching a child.
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // nameof yields the identifier as a compile-time string, so the key follows the
                // control if it is renamed in code; Save sends the Save button's name, whereas
                // Cancel below sends the page radio's name.
                API_Query_Loading(nameof(_child_Administration_SysManagement.bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // The account, password and verify boxes are blanked before the reload, so
                // anything typed on the page is discarded rather than left in the fields.
                this._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                this._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                this._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";
                // The reload uses the SysManagement radio button's name, the same key its Checked
                // handler sends, so Cancel issues the same request as reopening that page.
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // Clears the same three SysManagement boxes that the SysManagement cancel clears,
                // before the RestoreDef reload below.
                this._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                this._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                this._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";
                // The reload key is the RestoreDef radio's name, the one Rb_..._RestoreDef_Checked
                // also sends.
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";

                // Upload sends no request here; it passes the localized text and the Upload
                // button's identifier to InvalidMessageShow. FindResource throws if the key is
                // absent, and the cast throws if that resource is not a string.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_Upload_Warning_Content"), nameof(_child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload));


            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // Cancel and Refresh both send the SystemLog radio's name, so they trigger the
                // identical request as checking that radio.
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // Apply sends its own button identifier instead, keeping its request distinct from
                // the reload key used by Cancel and Refresh.
                API_Query_Loading(nameof(_child_Administration_SystemLog.bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Refresh_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // Load-defaults follows the Upload pattern: its own resource text and button
                // identifier go to InvalidMessageShow, and nothing is sent to API_Query_Loading
                // here.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_LoadDef_Warning_Content"), nameof(_child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                // Reboot takes the same route with its own resource key and button identifier.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_Reboot_Warning_Content"), nameof(_child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot));
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region 7.For Event/Button event

        /// <summary>
        /// Shows a Windows Forms folder picker and, when the user confirms a folder, stores it in
        /// tb_export_path and sends the Export button's identifier to API_Query_Loading. It writes
        /// to controls directly, so it has to run on the UI thread.
        /// </summary>
        private void OpenExportFileDialog()
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();

                // Both conditions must hold; && short-circuits, so SelectedPath is only read after
                // OK, and Cancel or a blank path leaves tb_export_path unchanged and sends
                // nothing.
                if ((folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) &&
                    (!string.IsNullOrWhiteSpace(folderDialog.SelectedPath)))
                {
                    string sPath = folderDialog.SelectedPath;
                    // The path is written before API_Query_Loading is called, so the text box
                    // already holds the new folder while that call runs.
                    _child_Administration_RestoreDef.tb_export_path.Text = sPath;
                    API_Query_Loading(nameof(_child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export));
                }
            }
            #region 新增 Exception 檢查
            catch (Exception)
            {
            }
            #endregion
            finally
            {
                // The finally re-enables the Export button and this whole control whether the
                // picker was confirmed, cancelled or threw, so a caller that disabled them
                // beforehand gets them back.
                _child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export.IsEnabled = true;
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Import counterpart: a WPF OpenFileDialog limited to .bin files; a confirmed path goes
        /// into tb_import_path and the Select button's identifier goes to API_Query_Loading.
        /// </summary>
        private void OpenImportFileDialog()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.DefaultExt = ".bin";
                // The filter string is display text and pattern separated by |; listing only *.bin
                // shows only .bin files, and DefaultExt appends .bin when a name is typed without
                // an extension.
                fileDialog.Filter = "BIN files(*.bin)|*.bin";

                Nullable<bool> result = fileDialog.ShowDialog();

                // ShowDialog returns bool?; comparing with true treats both false and null as no
                // selection, so only a confirmed file proceeds.
                if (result == true)
                {
                    string filename = fileDialog.FileName;
                    _child_Administration_RestoreDef.tb_import_path.Text = filename;
                    API_Query_Loading(nameof(_child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select));
                }
            }
            #region 新增 Exception 檢查
            catch (Exception)
            {
            }
            #endregion
            finally
            {
                // Re-enables the Select button and the control in every outcome, the same way the
                // export helper does.
                _child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select.IsEnabled = true;
                this.IsEnabled = true;
            }
        }
        #endregion
    }
}
