/*
 * Switches the view to the ambient device when its stack button is clicked. It unchecks every
 * other stack button and turns off their sync checkboxes, then checks the ambient button. It then
 * loads the ambient panel's brightness and its selected mode from a local SDK endpoint. If the
 * ambient mode switch is off, it greys out the mode list before showing the ambient device panel.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : UserControl
	{
		private void stack_button_PreviewMouseLeftButtonDown (System.Object sender, MouseButtonEventArgs e)
		{
		}
		
		private void ABLdevice_Stack_button_Click (System.Object sender, System.Windows.RoutedEventArgs e)
		{
			bApplyClick = false;
			if (tempList.Count > 0) {
				SetAnimationOff ();
			}
			// Null slots in StackButtonArray are skipped, so the array may be partly filled.
			for (int i = 0; i < StackButtonArray.Length; i++) {
				if (StackButtonArray [i] != null) {
					StackButtonArray [i].stack_button.IsChecked = false;
					StackButtonArray [i].SyncCheck.IsEnabled = false;
				}
			}
			Style_Button_ABLdevice.stack_button.IsChecked = true;
			Style_Button_ABLdevice.SyncCheck.IsEnabled = false;
			MainData.ambi_window.Panel_AmbiMode.Slider_Brightness.SetFeedBackValue (MainData.ambi_window.iCurrentAmbiBright);
			string jsonInfo = WebClient.WebRequestGet ("http://localhost:1462/sdk/command", 500);
			// An empty reply skips parsing, so the mode selection stays as it was.
			if (jsonInfo != "") {
				CommandSDK command = MainData.ambi_window.JavaScriptDeserialize<CommandSDK> (jsonInfo);
				for (int i = 0; i < MainData.ambi_window.Panel_AmbiMode.list_ambi_mode.Count; i++) {
					// Every mode whose Name equals the SDK's smode_select is checked and has its
					// style effect applied.
					if (MainData.ambi_window.Panel_AmbiMode.list_ambi_mode [i].Name == command.smode_select) {
						MainData.ambi_window.Panel_AmbiMode.list_ambi_mode [i].IsChecked = true;
						MainData.ambi_window.Panel_AmbiMode.SetStyleEffect (MainData.ambi_window.Panel_AmbiMode.list_ambi_mode [i].Name);
					}
				}
			}
			// IsChecked is a nullable bool, so an unset (null) switch leaves the modes enabled.
			if (MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked == false) {
				MainData.ambi_window.Panel_AmbiMode.ResetState ();
				for (int i = 0; i < MainData.ambi_window.Panel_AmbiMode.list_ambi_mode.Count; i++) {
					MainData.ambi_window.Panel_AmbiMode.list_ambi_mode [i].IsEnabled = false;
					MainData.ambi_window.Panel_AmbiMode.list_ambi_mode [i].Opacity = 0.5;
				}
			}
			Main_ABL_Devices.Visibility = Visibility.Visible;
			Main_ML_Devices.Visibility = Visibility.Hidden;
		}
	}
}
