/*
 * Holds a four-way direction picker for the panel that DataCenter._UC_P13 refers to. Codes are 0
 * down, 1 left, 2 up, 3 right. A caller sets CurrentDirection and calls initial() to check the
 * matching radio button. Each radio's Checked handler only records TempDirection. Save copies it
 * into CurrentDirection and sets bSave; Cancel clears bSave and keeps the old value. Both then ask
 * _UC_P13 to close the dialog.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_EZ_Display
{
    public partial class UC_Panel_DirectionSetting_P : UserControl
	{
		public UC_Panel_DirectionSetting_P()
		{
			this.InitializeComponent();
		}

		public void initial()
		{
			// Any value other than 1 to 3, such as 0 or 7, checks the down button.
			switch (this.CurrentDirection)
			{
			case 1:
				this.rdbDireLeft.IsChecked = new bool?(true);
				return;
			case 2:
				this.rdbDireUp.IsChecked = new bool?(true);
				return;
			case 3:
				this.rdbDireRight.IsChecked = new bool?(true);
				return;
			default:
				this.rdbDireDown.IsChecked = new bool?(true);
				return;
			}
		}

		private void Button_Save_Click(object sender, RoutedEventArgs e)
		{
			// The choice is committed only here; until then the radio handlers change
			// TempDirection alone.
			this.CurrentDirection = this.TempDirection;
			this.bSave = true;
			if (DataCenter._UC_P13 != null)
			{
				DataCenter._UC_P13.Direction_Close();
			}
		}

		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.bSave = false;
			if (DataCenter._UC_P13 != null)
			{
				DataCenter._UC_P13.Direction_Close();
			}
		}

		private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
		{
			this.TempDirection = 3;
		}

		private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
		{
			this.TempDirection = 2;
		}

		private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
		{
			this.TempDirection = 1;
		}

		private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
		{
			this.TempDirection = 0;
		}

		/// <summary>
		/// Committed direction code, read and written by the owning panel.
		/// </summary>
		public int CurrentDirection;

		/// <summary>
		/// Tells the owner after closing whether the dialog ended with Save (true) or Cancel
		/// (false).
		/// </summary>
		public bool bSave;

		private int TempDirection;
	}
}
