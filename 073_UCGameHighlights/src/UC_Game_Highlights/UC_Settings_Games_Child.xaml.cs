/*
 * Settings row for one game: an icon taken from a resource key, the name shown as text, tooltip
 * and checkbox automation name, and an enable checkbox. Checking or unchecking raises the Enable
 * or Disable event with the game ID string as sender and null event args.
 */
using Microsoft.Win32;
using System;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using static UC_Game_Highlights.UC_Game_Summary_MainWindow;

namespace UC_Game_Highlights
{
	/// <summary>
	/// Description of UC_Settings_Games_Child.xaml
	/// </summary>
	public partial class UC_Settings_Games_Child : UserControl
	{
		/// <summary>
		/// Handed to subscribers as the event sender in place of this control.
		/// </summary>
		private string sGameID = string.Empty;

		public event System.EventHandler Ch_GS_Setting_Games_Enable_Handler;
		public event System.EventHandler Ch_GS_Setting_Games_Disable_Handler;

		public UC_Settings_Games_Child(UC_Game_Summary_MainWindow _MainWindow, string _sGameID, string _imgGameIcon, string _sGameName, bool _bIsEnable = true)
		{
			InitializeComponent();

			sGameID = _sGameID;

			// _imgGameIcon is a resource key, not a path; the canvas background follows that
			// resource dynamically.
			this.Cv_GS_Settings_Game_Icon.SetResourceReference(Canvas.BackgroundProperty, _imgGameIcon);
			this.tb_GS_Setting_Game_Name.Text = _sGameName;
			this.br_GS_Settings_Games_Child.ToolTip = _sGameName;
			// No subscriber can be attached before the constructor returns, so any Checked event
			// fired here raises nothing.
			this.ch_GS_Setting_Game_Enable.IsChecked = _bIsEnable;
			this.ch_GS_Setting_Game_Enable.SetValue(AutomationProperties.NameProperty, _sGameName);
		}

		private void Ch_GS_Setting_Games_Enable_Checked(object sender, RoutedEventArgs e)
		{
			if (Ch_GS_Setting_Games_Enable_Handler != null)
			{
				// Subscribers must cast sender to string to get the game ID and must not rely on
				// the EventArgs, which is null.
				Ch_GS_Setting_Games_Enable_Handler(sGameID, null);
			}
		}

		private void Ch_GS_Setting_Games_Enable_Unchecked(object sender, RoutedEventArgs e)
		{
			if (Ch_GS_Setting_Games_Disable_Handler != null)
			{
				Ch_GS_Setting_Games_Disable_Handler(sGameID, null);
			}
		}
	}
}
