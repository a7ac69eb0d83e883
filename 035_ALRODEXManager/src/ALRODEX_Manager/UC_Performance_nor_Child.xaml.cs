/*
 * A list row like the performance child control, but tied to AlroDexMainWindow. It notifies the
 * handler only from a button click or a canvas mouse-up, not from its Checked event. Its
 * constructor positions the row at index times height and sets the radio group.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALRODEX_Manager
{
    public partial class UC_Performance_nor_Child : UserControl
    {
        private event System.EventHandler Send_bt_Per_App_Item_Click_Handler;

        private AlroDexMainWindow ThisMainWindow;

        int index = -1;

        public UC_Performance_nor_Child(int _index, double _dHeight, System.EventHandler _Per_App_Handler, string _GroupName = "", AlroDexMainWindow _MainWindow = null)
        {
            this.InitializeComponent();

            ThisMainWindow = _MainWindow;

            index = _index;

            Send_bt_Per_App_Item_Click_Handler += _Per_App_Handler;

            // Rows are stacked by top margin. For example, index 2 with a height of 50 sits 100
            // units down.
            this.Margin = new Thickness(0, (index) * _dHeight, 0, 0);

            bt_Per_App_Item.GroupName = _GroupName;
        }

        private void Cv_Per_Child_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Checking the row keeps the group's selection in step with the canvas click before
            // the handler receives this row's index.
            bt_Per_App_Item.IsChecked = true;
            Send_bt_Per_App_Item_Click_Handler(index, e);
        }

        private void bt_Per_App_Item_Click(object sender, RoutedEventArgs e)
        {
            Send_bt_Per_App_Item_Click_Handler(index, e);
        }
    }
}
