/*
 * Shows one program's row in an application list: its icon, description, a five-entry priority
 * combo box, send and receive speed-limit items and a block checkbox. The constructor reads the
 * program's existing priority, limit and block settings from the main window's c_setting and falls
 * back to defaults where none exist. Each UI handler writes its change back through c_setting,
 * keyed by sModuleName. bEnableEdit is false while code itself sets controls, so those
 * programmatic changes are not written back as user edits. Blocking and speed limits interact:
 * while blocked, limit edits are only cached in currentLimit and are reapplied to c_setting when
 * the block is lifted.
 */
using cfos_obj;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ALRODEX_Manager
{
    /// <summary>
    /// UC_Application_Child.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Application_Child : UserControl
    {
        private UC_EntryInterface_cfos ThisMainWindow;

        /// <summary>
        /// Cached copies of this program's settings; currentLimit holds limits in the units the
        /// speed items report, with -1 meaning no limit.
        /// </summary>
        private cfos_obj.cfos_setting.priority currentPriority;
        private cfos_obj.cfos_setting.limit currentLimit;

        /// <summary>
        /// Key passed to every c_setting call made by this row.
        /// </summary>
        public string sModuleName;//from net combobox name
        private bool bEnableEdit;

        /// <summary>
        /// Row height shared by all rows; the constructor sets it to 110, the same step used for
        /// the top margin.
        /// </summary>
        public static double dHeight_UC_Application_Child { get; protected set; }

        public int index = -1;
        public UC_Application_Child(int _index, UC_EntryInterface_cfos _MainWindow, string _sModuleName, string _sFileName)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;

            ThisMainWindow = _MainWindow;
            sModuleName = _sModuleName;

            // A null result means no stored priority, so a default of level 2 under type "Other"
            // is built, using the module name as both name and description.
            currentPriority = ThisMainWindow.c_setting.c_get_priority_info(sModuleName);
            if (currentPriority == null)
            {
                currentPriority = new cfos_obj.cfos_setting.priority(sModuleName, "Other", 2, _sModuleName);
            }

            dHeight_UC_Application_Child = 110;

            index = _index;
            // Rows are stacked by top margin, e.g. index 3 gives a top margin of 330.
            this.Margin = new Thickness(0, index * 110, 0, 0);
            tk_App_Name.Text = currentPriority.sDesc;
            // The resource must be a string array with at least five entries, one per priority
            // level.
            string[] myStrings_Priority = (string[])ThisMainWindow.FindResource("Str_cb_App_Priority");
            cb_App_Priority.Items.Add(myStrings_Priority[0]);
            cb_App_Priority.Items.Add(myStrings_Priority[1]);
            cb_App_Priority.Items.Add(myStrings_Priority[2]);
            cb_App_Priority.Items.Add(myStrings_Priority[3]);
            cb_App_Priority.Items.Add(myStrings_Priority[4]);
            // bEnableEdit is still false here, so the SelectionChanged this raises does not write
            // the priority back.
            cb_App_Priority.SelectedIndex = currentPriority.iLevel;//由下拉選單選擇頻寬優先等級

            Cv_App_Icon.Background = new ImageBrush(GetIcon(_sFileName));

            // A null result means no stored limits; -1 in both directions stands for unlimited.
            currentLimit = ThisMainWindow.c_setting.c_get_class_filter_info(sModuleName);
            if (currentLimit == null)
            {
                currentLimit = new cfos_obj.cfos_setting.limit(-1, -1);
            }
            // Each speed item gets its initial value and a callback that this row handles in
            // Speed_Limit_Tx_Handler or Speed_Limit_Rx_Handler.
            Cv_App_Speed_Limit_tx.Children.Add(new UC_Application_Speed_Limit_Item(new System.EventHandler(Speed_Limit_Tx_Handler),currentLimit.iTx));
            Cv_App_Speed_Limit_rx.Children.Add(new UC_Application_Speed_Limit_Item(new System.EventHandler(Speed_Limit_Rx_Handler), currentLimit.iRx));

            // Set before editing is enabled, so the Checked handler does not add a second block
            // filter for a program already blocked.
            ch_App_Block.IsChecked = ThisMainWindow.c_setting.c_get_block_filter_limit(cfos.cType_PROG, sModuleName);  //是否停止連線

            // Handlers start writing to c_setting only after every control holds its loaded value.
            bEnableEdit = true;
        }

        /*! 
        * \brief     This method retrieves the icon associated with a file.
        * \param     fileName    :The name of the file.
        * \date      2024/6/27 
        */
        private ImageSource GetIcon(string fileName)
        {
            // A missing or empty path falls back to the generic system application icon.
            if (File.Exists(fileName) == true)
            {
                var icon = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                return Imaging.CreateBitmapSourceFromHIcon(
                    icon.Handle,
                    new Int32Rect(0, 0, icon.Width, icon.Height),
                    BitmapSizeOptions.FromEmptyOptions());
            }
            else
            {
                return Imaging.CreateBitmapSourceFromHIcon(
                    System.Drawing.SystemIcons.Application.Handle,
                    new Int32Rect(0, 0, System.Drawing.SystemIcons.Application.Width, System.Drawing.SystemIcons.Application.Height),
                    BitmapSizeOptions.FromEmptyOptions());
            }
        }

        /// <summary>
        /// The speed item passes the new value as sender. A positive value is cached, and passed to
        /// c_setting multiplied by 1000 unless the program is blocked, e.g. 5 becomes 5000. Zero or
        /// less removes the limit (again only when not blocked), caches -1 and clears the text box.
        /// </summary>
        private void Speed_Limit_Tx_Handler(object sender, EventArgs e)
        {
            if (bEnableEdit == true)
            { 
                if (Convert.ToInt64(sender) > 0)
                {
                    if (ch_App_Block.IsChecked.Value == false)
                    {
                        ThisMainWindow.c_setting.c_add_class_filter_limit(cfos.cTX, cfos.cType_PROG, sModuleName, Convert.ToInt64(sender) * 1000);
                    }
                    currentLimit.iTx = Convert.ToInt64(sender);
                }
                else
                {
                    if (ch_App_Block.IsChecked.Value == false)
                    {
                        ThisMainWindow.c_setting.c_remove_class_filter_limit(cfos.cTX, cfos.cType_PROG, sModuleName);
                    }
                    currentLimit.iTx = -1;
                    ((UC_Application_Speed_Limit_Item)Cv_App_Speed_Limit_tx.Children[0]).tb_App_Speed_Limit.Text = "";
                }
            }
        }

        /// <summary>
        /// Receive-direction twin of Speed_Limit_Tx_Handler, with the same scaling by 1000 and the
        /// same handling of a blocked program.
        /// </summary>
        private void Speed_Limit_Rx_Handler(object sender, EventArgs e)
        {
            if (bEnableEdit == true)
            { 
                if (Convert.ToInt64(sender) > 0)
                {
                    if (ch_App_Block.IsChecked.Value == false)
                    {
                        ThisMainWindow.c_setting.c_add_class_filter_limit(cfos.cRX, cfos.cType_PROG, sModuleName, Convert.ToInt64(sender) * 1000);
                    }
                    currentLimit.iRx = Convert.ToInt64(sender);
                }
                else
                {
                    if (ch_App_Block.IsChecked.Value == false)
                    {
                        ThisMainWindow.c_setting.c_remove_class_filter_limit(cfos.cRX, cfos.cType_PROG, sModuleName);
                    }
                    currentLimit.iRx = -1;
                    ((UC_Application_Speed_Limit_Item)Cv_App_Speed_Limit_rx.Children[0]).tb_App_Speed_Limit.Text = "";
                }
            }
        }

        /*! 
        * \brief     This method handling to reset UI and configurations of applications on list when receiving reset command from UI.
        * \param     sender  :The object that generated the click event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/15 
        */
        public void Send_App_Reset_Item_Click_Handler(object sender, EventArgs e)
        {
            // Editing is turned off so the SelectedIndex and IsChecked changes below do not re-add
            // settings through their handlers.
            bEnableEdit = false;

            ThisMainWindow.c_setting.c_remove_priority(sModuleName);
            // After removal the priority is read again; if c_setting still reports one, its level
            // is shown, otherwise the default level 2.
            cfos_obj.cfos_setting.priority temp_priority = ThisMainWindow.c_setting.c_get_priority_info(sModuleName);
            if (temp_priority != null)
            {
                currentPriority.iLevel = temp_priority.iLevel;
            }
            else
            {
                currentPriority.iLevel = 2;
            }
            cb_App_Priority.SelectedIndex = currentPriority.iLevel;

            // The block filter is removed directly because ch_App_Block_Unchecked is inert while
            // bEnableEdit is false.
            ThisMainWindow.c_setting.c_remove_block_filter_limit(cfos.cType_PROG, sModuleName);
            ch_App_Block.IsChecked = false;

            ((UC_Application_Speed_Limit_Item)Cv_App_Speed_Limit_tx.Children[0]).tb_App_Speed_Limit.Text = "";
            ((UC_Application_Speed_Limit_Item)Cv_App_Speed_Limit_rx.Children[0]).tb_App_Speed_Limit.Text = "";
            // Both limits are removed and the cache reset to -1, so a later unblock does not
            // reapply old limits.
            ThisMainWindow.c_setting.c_remove_class_filter_limit(cfos.cTX, cfos.cType_PROG, sModuleName);
            ThisMainWindow.c_setting.c_remove_class_filter_limit(cfos.cRX, cfos.cType_PROG, sModuleName);
            currentLimit.iTx = -1;
            currentLimit.iRx = -1;

            bEnableEdit = true;
        }

        /*! 
        * \brief     This method handling the block net traffics from one application to internet when CheckBox checked.
        * \param     sender  :The object that generated the check event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/15 
        */
        private void ch_App_Block_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (bEnableEdit)
            { 
                // Only the block filter is added; cached limits and any limit filters already in
                // c_setting are left as they are.
                ThisMainWindow.c_setting.c_add_block_filter_limit(cfos.cType_PROG, sModuleName);
            }
        }

        /*! 
        * \brief     This method handling the block net traffics from one application to internet when CheckBox unchecked.
        * \param     sender  :The object that generated the unchecked event.
        * \param     e       :Event data (RoutedEventArgs) containing event information.
        * \date      2024/4/15 
        */
        private void ch_App_Block_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (bEnableEdit)
            {
                // After lifting the block, the cached limits are reapplied: a value of 0 or more
                // is set scaled by 1000 (e.g. 20 becomes 20000), and -1 removes the filter.
                ThisMainWindow.c_setting.c_remove_block_filter_limit(cfos.cType_PROG, sModuleName);
                if (currentLimit.iTx >= 0)
                {
                    ThisMainWindow.c_setting.c_add_class_filter_limit(cfos.cTX, cfos.cType_PROG, sModuleName, currentLimit.iTx * 1000);
                }
                else
                {
                    ThisMainWindow.c_setting.c_remove_class_filter_limit(cfos.cTX, cfos.cType_PROG, sModuleName);
                }
                if (currentLimit.iRx >= 0)
                {
                    ThisMainWindow.c_setting.c_add_class_filter_limit(cfos.cRX, cfos.cType_PROG, sModuleName, currentLimit.iRx * 1000);
                }
                else
                {
                    ThisMainWindow.c_setting.c_remove_class_filter_limit(cfos.cRX, cfos.cType_PROG, sModuleName);
                }
            }
        }

        /*! 
        * \brief     This method handling the priority configuration of one application when application priority value was changed on the UI.
        * \param     sender  :The object that generated the selection changed event.
        * \param     e       :Event data (SelectionChangedEventArgs) containing event information.
        * \date      2024/4/15 
        */
        private void cb_App_Priority_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (bEnableEdit)
            { 
                // The combo index is stored directly as the priority level, together with the
                // cached type, name and description.
                ThisMainWindow.c_setting.c_add_priority(currentPriority.sType, cb_App_Priority.SelectedIndex, currentPriority.sName, currentPriority.sDesc);
                currentPriority.iLevel = cb_App_Priority.SelectedIndex;
            }
        }

        /// <summary>
        /// Rebuilds the combo items from the resource and reselects the cached level. It runs only
        /// when editing is enabled, so it is skipped during construction and reset. It turns
        /// editing off while working, so the Clear and reselect do not write the priority back.
        /// </summary>
        private void Cb_App_Priority_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Update priority number List
            if (bEnableEdit)
            {
                bEnableEdit = false;
                cb_App_Priority.Items.Clear();
                string[] myStrings_Priority = (string[])ThisMainWindow.FindResource("Str_cb_App_Priority");
                cb_App_Priority.Items.Add(myStrings_Priority[0]);
                cb_App_Priority.Items.Add(myStrings_Priority[1]);
                cb_App_Priority.Items.Add(myStrings_Priority[2]);
                cb_App_Priority.Items.Add(myStrings_Priority[3]);
                cb_App_Priority.Items.Add(myStrings_Priority[4]);
                cb_App_Priority.SelectedIndex = currentPriority.iLevel;
                bEnableEdit = true;
            }
        }
    }
}
