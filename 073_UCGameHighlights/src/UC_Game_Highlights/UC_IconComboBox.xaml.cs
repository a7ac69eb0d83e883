/*
 * Content for one entry of a game combo box, showing the game's name, last-match time and match
 * count. A left click writes this entry's stored index into the owning combo box's SelectedIndex
 * and closes the drop-down. Selecting or unselecting the entry swaps its text brushes between
 * normal and "_down" resource keys. Entering the grid shows a delete button and leaving the item
 * hides it; clicking that button invokes the callback given to the constructor.
 */
using Microsoft.Win32;
using System;
using System.Management;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using static UC_Game_Highlights.UC_Game_Summary_MainWindow;

namespace UC_Game_Highlights
{
	/// <summary>
	/// Description of UC_IconComboBox.
	/// </summary>
	public partial class UC_IconComboBox : UserControl
	{
		/// <summary>
		/// Invoked with this control as sender, so the handler can read index to tell which game
		/// was asked to be deleted.
		/// </summary>
		private System.EventHandler GameAllMatchDeleteEventHandler;

		ComboBox cb;
		UC_Game_Summary_MainWindow ThisMainWindow;

		/// <summary>
		/// Must equal this entry's position in cb's items, because a click copies it straight into
		/// SelectedIndex; stays -1 only until the constructor runs.
		/// </summary>
		public int index = -1;

		public UC_IconComboBox(UC_Game_Summary_MainWindow _MainWindow, ComboBox _cb, int _index, System.EventHandler _GameAllMatchDeleteEventHandler)
		{
			InitializeComponent();

			this.ThisMainWindow = _MainWindow;
			// FindResource throws if the main window cannot resolve "Str_GS_Games".
			this.SetValue(AutomationProperties.NameProperty, (string)_MainWindow.FindResource("Str_GS_Games"));

			this.cb = _cb;
			this.index = _index;

			this.GameAllMatchDeleteEventHandler += _GameAllMatchDeleteEventHandler;
		}

		private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			cb.SelectedIndex = index;
			// Closing after setting the index makes one click both choose the game and dismiss the
			// list.
			cb.IsDropDownOpen = false;
		}

		private void ComboBoxItem_Selected(object sender, System.Windows.RoutedEventArgs e)
		{
			// SetResourceReference binds to the key, not a fixed brush, so later changes to that
			// resource still reach the text.
			this.tb_GS_Game_Name.SetResourceReference(ForegroundProperty, "tb_GS_Game_Name_Foreground_down");
			this.tb_GS_LastMatch_Time.SetResourceReference(ForegroundProperty, "tb_GS_LastMatch_Time_Foreground_down");
			this.tb_GS_Match_Count.SetResourceReference(ForegroundProperty, "tb_GS_Match_Count_Foreground_down");
			this.tb_GS_Label_Match.SetResourceReference(ForegroundProperty, "tb_GS_Label_Match_Foreground_down");
		}

		private void ComboBoxItem_Unselected(object sender, System.Windows.RoutedEventArgs e)
		{
			this.tb_GS_Game_Name.SetResourceReference(ForegroundProperty, "tb_GS_Game_Name_Foreground");
			this.tb_GS_LastMatch_Time.SetResourceReference(ForegroundProperty, "tb_GS_LastMatch_Time_Foreground");
			this.tb_GS_Match_Count.SetResourceReference(ForegroundProperty, "tb_GS_Match_Count_Foreground");
			this.tb_GS_Label_Match.SetResourceReference(ForegroundProperty, "tb_GS_Label_Match_Foreground");
		}

		private void Cb_icon_item_MouseEnter(object sender, MouseEventArgs e)
		{
		}

		private void Cb_icon_item_MouseLeave(object sender, MouseEventArgs e)
		{
			// Paired with Grid_MouseEnter, which makes the button visible again.
			this.bt_GS_GameInfo_delete.Visibility = System.Windows.Visibility.Hidden;
		}

		private void Grid_MouseEnter(object sender, MouseEventArgs e)
		{
			this.bt_GS_GameInfo_delete.Visibility = System.Windows.Visibility.Visible;
		}

		private void Bt_GS_GameInfo_delete_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (GameAllMatchDeleteEventHandler != null)
			{
				// Passes the click's RoutedEventArgs through unchanged.
				GameAllMatchDeleteEventHandler(this, e);
			}
		}
	}
}
