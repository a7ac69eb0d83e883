/*
 * Represents one selectable row in a vertically stacked list, placed by its index and reporting
 * that index as the sender to a handler passed in by its creator. Rows created with the same
 * GroupName are mutually exclusive. A check, a button click, or a mouse-up on the row canvas each
 * call the handler, so one action can reach it twice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALRODEX_Manager
{
    public partial class UC_Performance_Child : UserControl
    {
        private event System.EventHandler Send_bt_Per_App_Item_Click_Handler;

        private UC_EntryInterface_cfos ThisMainWindow;

        int index = -1;

        public UC_Performance_Child(int _index, double _dHeight, System.EventHandler _Per_App_Handler, string _GroupName = "", UC_EntryInterface_cfos _MainWindow = null)
        {
            this.InitializeComponent();

            ThisMainWindow = _MainWindow;

            index = _index;

            Send_bt_Per_App_Item_Click_Handler += _Per_App_Handler;

            // Rows are stacked by top margin. For example, index 3 with a height of 40 sits 120
            // units down.
            this.Margin = new Thickness(0, (index) * _dHeight, 0, 0);

            bt_Per_App_Item.GroupName = _GroupName;
        }

        private void bt_Per_App_Item_Checked(object sender, RoutedEventArgs e)
        {
            // The boxed index is passed as the sender so the shared handler can tell which row
            // fired.
            Send_bt_Per_App_Item_Click_Handler(index, e);
        }

        private void bt_Per_App_Item_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Cv_Per_Child_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Checking an unchecked row raises the Checked handler first, so this explicit call
            // makes a second notification.
            bt_Per_App_Item.IsChecked = true;
            Send_bt_Per_App_Item_Click_Handler(index, e);
        }

        private void bt_Per_App_Item_Click(object sender, RoutedEventArgs e)
        {
            Send_bt_Per_App_Item_Click_Handler(index, e);
        }
    }
}
