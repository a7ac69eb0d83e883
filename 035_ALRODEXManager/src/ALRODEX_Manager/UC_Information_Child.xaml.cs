/*
 * A row in a vertical list that, when clicked, passes its guid as the sender to the handler its
 * creator supplied.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALRODEX_Manager
{
	public partial class UC_Information_Child : UserControl
	{
		private delegate void TimerDispatcherDelegate();

		private Guid guid;

		private AlroDexMainWindow ThisMainWindow;

		private int index = -1;

		private event EventHandler Send_bt_Conn_Item_Click_Handler;

		public UC_Information_Child(int _index, Guid _guid, double _dHeight, EventHandler _Conn_List_Handler, string _GroupName = "", AlroDexMainWindow _MainWindow = null)
		{
			InitializeComponent();
			ThisMainWindow = _MainWindow;
			index = _index;
			guid = _guid;
			Send_bt_Conn_Item_Click_Handler += _Conn_List_Handler;
			// Rows stack by index; for example, index 2 with a height of 40 sits 80 units down.
			base.Margin = new Thickness(0.0, (double)index * _dHeight, 0.0, 0.0);
			// Buttons that share a group name form one radio group, so checking one row unchecks
			// the others.
			bt_Conn_Item.GroupName = _GroupName;
		}

		private void Cv_Info_Child_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Checking the button first lets a click anywhere on the row select it, then the guid
			// is reported just as the button click does.
			bt_Conn_Item.IsChecked = true;
			this.Send_bt_Conn_Item_Click_Handler?.Invoke(guid, e);
		}

		private void bt_Conn_Item_Click(object sender, RoutedEventArgs e)
		{
			this.Send_bt_Conn_Item_Click_Handler?.Invoke(guid, e);
		}
	}
}
