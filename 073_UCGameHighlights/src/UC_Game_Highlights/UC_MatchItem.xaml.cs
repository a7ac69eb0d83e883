/*
 * One row in a list of matches, placed by giving it a top margin of 100 times its index rather
 * than by layout order. The index also picks an alternating background brush. Clicking the row
 * invokes the select callback and the delete button invokes the delete callback, each with this
 * row as sender. The delete button is shown on hover only when GameHighlightsVersion is at least
 * 1.0.0.09. Checking the row's radio button applies the "_down" brushes, and unchecking restores
 * the striped background from index.
 */
using Microsoft.Win32;
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using static UC_Game_Highlights.UC_Game_Summary_MainWindow;

namespace UC_Game_Highlights
{
	/// <summary>
	/// Description of UC_MatchItem.xaml
	/// </summary>
	public partial class UC_MatchItem : UserControl
	{
		private System.EventHandler MatchSelectEventHandler;
		private System.EventHandler MatchDeleteEventHandler;
		UC_Game_Summary_MainWindow ThisMainWindow;

		/// <summary>
		/// Row position; drives both the top margin and the stripe parity, so it must stay the same
		/// after construction.
		/// </summary>
		public int index = -1;
		/// <summary>
		/// Kept apart from index and only stored here; callbacks get it through the sender.
		/// </summary>
		public int match_index = -1;

		public UC_MatchItem(UC_Game_Summary_MainWindow _MainWindow, int _index, string title, int _match_index, System.EventHandler _ClickEventHandler, System.EventHandler _MatchDeleteEventHandler)
		{
			InitializeComponent();

			this.ThisMainWindow = _MainWindow;

			// Index 3 gives a top margin of 300, so rows sit 100 units apart.
			this.Margin = new System.Windows.Thickness(0.0, 100 * _index, 0.0, 0.0);
			index = _index;
			match_index = _match_index;
			tb_GS_Match_Title.Text = title;

			// 背景に色付けして見やすくする
			if (_index % 2 == 0)
			{
				// An even index uses the "_odd" key: index 0 gets the odd brush, index 1 the even
				// one.
				br_GS_MatchItem.SetResourceReference(Border.BackgroundProperty, "br_GS_MatchItem_border_background_brush_odd");
			}
			else
			{
				br_GS_MatchItem.SetResourceReference(Border.BackgroundProperty, "br_GS_MatchItem_border_background_brush_even");
			}

			MatchSelectEventHandler += _ClickEventHandler;
			MatchDeleteEventHandler += _MatchDeleteEventHandler;
		}

		private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Click！
			if (MatchSelectEventHandler != null)
			{
				MatchSelectEventHandler(this, e);
			}
		}

		private void Bt_GS_Match_delete_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (MatchDeleteEventHandler != null)
			{
				MatchDeleteEventHandler(this, e);
			}
		}

		private void Gr_GS_MatchItem_MouseEnter(object sender, MouseEventArgs e)
		{
			if (UC_Game_Summary_MainWindow.GameHighlightsVersion >= new Version("1.0.0.09"))
			{
				this.bt_GS_Match_delete.Visibility = System.Windows.Visibility.Visible;
			}
		}

		private void Gr_GS_MatchItem_MouseLeave(object sender, MouseEventArgs e)
		{
			this.bt_GS_Match_delete.Visibility = System.Windows.Visibility.Hidden;
		}

		private void Rb_GS_MatchItem_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			// While checked, the highlight brushes replace the stripe.
			br_GS_MatchItem.SetResourceReference(Border.BackgroundProperty, "br_GS_MatchItem_border_background_brush_down");
			br_GS_MatchItem.SetResourceReference(Border.BorderBrushProperty, "br_GS_MatchItem_border_brush_down");
		}

		private void Rb_GS_MatchItem_Unchecked(object sender, System.Windows.RoutedEventArgs e)
		{
			// Repeats the constructor's parity rule so the row returns to its original stripe,
			// then resets the border to "_nor".
			if (index % 2 == 0)
			{
				br_GS_MatchItem.SetResourceReference(Border.BackgroundProperty, "br_GS_MatchItem_border_background_brush_odd");
			}
			else
			{
				br_GS_MatchItem.SetResourceReference(Border.BackgroundProperty, "br_GS_MatchItem_border_background_brush_even");
			}
			br_GS_MatchItem.SetResourceReference(Border.BorderBrushProperty, "br_GS_MatchItem_border_brush_nor");
		}
	}
}
