/*
 * Places a tile in a three-column grid and scrolls the text of a wide TextBlock under the pointer
 * as a marquee. Mouse enter saves the text and starts a 100 ms DispatcherTimer, each tick rotates
 * the text by one character, and mouse leave stops the timer and restores the saved text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ALRODEX_Manager
{
	public partial class UC_Information_SquzreChild : UserControl
	{
		private delegate void TimerDispatcherDelegate();

		private AlroDexMainWindow ThisMainWindow;

		private int index = -1;

		private int wIndex = -1;

		private int hIndex = -1;

		private string tborig;

		private string tbMarquee;

		private DispatcherTimer readDataTimer = new DispatcherTimer();

		private TextBlock _tbTraget;

		private event EventHandler Send_bt_Conn_Item_Click_Handler;

		public UC_Information_SquzreChild(int _index, double _dHeight, double _dWidth, string _GroupName = "", AlroDexMainWindow _MainWindow = null)
		{
			InitializeComponent();
			ThisMainWindow = _MainWindow;
			index = _index;
			// Column is index mod 3 and row is index div 3; index 7 gives column 1 and row 2, so
			// the tile sits one width right and two heights down.
			wIndex = _index % 3;
			hIndex = _index / 3;
			base.Margin = new Thickness((double)wIndex * _dWidth, (double)hIndex * _dHeight, 0.0, 0.0);
		}

		private void Cv_Info_Child_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		private void bt_Conn_Item_Click(object sender, RoutedEventArgs e)
		{
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Moves the first character to the end on each tick, so "abcd" becomes "bcda", then
			// "cdab".
			string text = tbMarquee.Substring(0, 1);
			tbMarquee = tbMarquee.Substring(1, tbMarquee.Length - 1) + text;
			_tbTraget.Text = tbMarquee;
		}

		private void tb_Marquee_MouseEnter(object sender, MouseEventArgs e)
		{
			if (sender != null)
			{
				_tbTraget = sender as TextBlock;
				// Only blocks at least 400 units wide scroll; narrower ones are left as they are.
				if (_tbTraget.ActualWidth >= 400.0)
				{
					tbMarquee = _tbTraget.Text;
					tborig = _tbTraget.Text;
					// Removing the handler before adding it keeps exactly one Tick subscription
					// across repeated mouse enters.
					readDataTimer.Tick -= timer1_Tick;
					readDataTimer.Tick += timer1_Tick;
					readDataTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
					readDataTimer.Start();
				}
			}
		}

		private void tb_Marquee_MouseLeave(object sender, MouseEventArgs e)
		{
			if (sender != null && _tbTraget.ActualWidth >= 400.0)
			{
				readDataTimer.Stop();
				if (_tbTraget != null)
				{
					_tbTraget.Text = tborig;
				}
				tbMarquee = tborig;
				// Clearing the target ends this marquee; the next mouse enter takes the new sender
				// as its target.
				_tbTraget = null;
			}
		}
	}
}
