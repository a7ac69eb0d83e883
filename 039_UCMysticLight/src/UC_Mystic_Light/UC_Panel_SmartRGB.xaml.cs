/*
 * Drives a panel that turns a smart RGB mode on or off and chooses between a temperature and a
 * weather source, keeping both choices in the "LED" registry values SmartRGB_Mode and
 * SmartRGB_Type through MainData. The constructor loads the icons once, and initial() must then be
 * called to read the saved values into the controls. Only after initial() finishes does bInitial
 * let the checkbox and radio handlers write changes back. The mode checkbox enables or greys out
 * the two type selectors, and the image and label clicks just check the matching radio button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
	public partial class UC_Panel_SmartRGB : UserControl
	{
		/// <summary>
		/// Smart RGB UI
		/// </summary>
		
		private System.Windows.Media.ImageSource Icon_TypeTempDefault, Icon_TypeTempDisable, Icon_TypeTempDown, Icon_TypeWeatDefault, Icon_TypeWeatDisable, Icon_TypeWeatDown;
		/// <summary>
		/// 0 means temperature and 1 means weather; it mirrors the checked radio button so the type
		/// can be written again when the mode is switched on.
		/// </summary>
		private int selectedRGBType = 0;
		/// <summary>
		/// Stays false while initial() sets control state, so the Checked and Unchecked handlers
		/// skip their work during loading.
		/// </summary>
		private bool bInitial = false;
		
		public UC_Panel_SmartRGB()
		{
			this.InitializeComponent();
			// Each resource key must resolve to a string that forms an absolute URI; each type has
			// three icon states: default, pressed (down) and disabled.
			Icon_TypeTempDefault = new BitmapImage(new System.Uri(TryFindResource("ML_SmartRGB_Icon_TypeTemp_default").ToString()));
			Icon_TypeTempDown = new BitmapImage(new System.Uri(TryFindResource("ML_SmartRGB_Icon_TypeTemp_down").ToString()));
			Icon_TypeTempDisable = new BitmapImage(new System.Uri(TryFindResource("ML_SmartRGB_Icon_TypeTemp_disable").ToString()));
			Icon_TypeWeatDefault = new BitmapImage(new System.Uri(TryFindResource("ML_SmartRGB_Icon_TypeWeat_default").ToString()));
			Icon_TypeWeatDown = new BitmapImage(new System.Uri(TryFindResource("ML_SmartRGB_Icon_TypeWeat_down").ToString()));
			Icon_TypeWeatDisable = new BitmapImage(new System.Uri(TryFindResource("ML_SmartRGB_Icon_TypeWeat_disable").ToString()));
		}
		
		public void initial()
		{
			// Cleared first so that checking the radio buttons and the checkbox below does not
			// save back the values being read.
			this.bInitial = false;
			
			//initial RGB type
			if (MainData.GetRegKey("LED", "SmartRGB_Type") == "Weather")
			{
				this.rdbTypeWeat.IsChecked = true;
				this.imgTemperature.Visibility = Visibility.Hidden;
				this.tblTemp.Visibility = Visibility.Hidden;
				this.imgWeat.Source = this.Icon_TypeWeatDown;
				this.imgWeather.Visibility = Visibility.Visible;
				this.tblWeat.Visibility = Visibility.Visible;
				this.selectedRGBType = 1;
			}
			else
			{
				// Any stored type other than exactly "Weather", including a missing value, falls
				// to this temperature branch.
				this.rdbTypeTemp.IsChecked = true;
				this.imgTemperature.Visibility = Visibility.Visible;
				this.imgTemp.Source = this.Icon_TypeTempDown;
				this.tblTemp.Visibility = Visibility.Visible;
				this.imgWeather.Visibility = Visibility.Hidden;
				this.tblWeat.Visibility = Visibility.Hidden;
				this.selectedRGBType = 0;
			}
			
			//initial RGB mode
			if (MainData.GetRegKey("LED", "SmartRGB_Mode").IndexOf("Enabled") > -1)
			{
				// The mode counts as enabled when its value contains "Enabled" anywhere:
				// "*Enabled", as the handlers store it, matches at index 1, while "*Disabled"
				// gives -1 and lands in the else branch.
				this.CheckBox_Start.IsChecked = true;
				this.lblTemp.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
				this.lblWeat.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
			}
			else
			{
				// With the mode off, both type selectors, their labels and their icons are greyed
				// out and made inert, whatever type is saved.
				this.CheckBox_Start.IsChecked = false;
				this.rdbTypeTemp.IsEnabled = false;
				this.rdbTypeWeat.IsEnabled = false;
				this.lblTemp.Foreground = this.TryFindResource("ML_SmartRGB_Icon_Type_disable_Foreground") as SolidColorBrush;
				this.lblWeat.Foreground = this.TryFindResource("ML_SmartRGB_Icon_Type_disable_Foreground") as SolidColorBrush;
				this.lblTemp.IsEnabled = false;
				this.lblWeat.IsEnabled = false;
				this.imgTemp.Source = this.Icon_TypeTempDisable;
				this.imgWeat.Source = this.Icon_TypeWeatDisable;
				this.imgTemp.IsEnabled = false;
				this.imgWeat.IsEnabled = false;
			}
			
			this.bInitial = true;
		}
		
		private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
		{
			// Drags the first window in the application's window list, so a press on the top thumb
			// moves that window.
			Application.Current.Windows.OfType<Window>().FirstOrDefault().DragMove();
		}
		
		private void Button_Back_Click(object sender, RoutedEventArgs e)
		{
			// Hides the grid on the main window that holds this panel, rather than closing
			// anything.
			MainData.main_window.grid_oled.Visibility = Visibility.Collapsed;
		}
		
		private void Button_Location_Click(object sender, RoutedEventArgs e)
		{
			using (Process p = new Process())
			{
				// The ms-settings URI opens the Windows location privacy page; disposing the
				// Process object releases only its handle, not the page it opened.
				p.StartInfo.FileName = "ms-settings:privacy-location";
				p.Start();
			}
		}
		
		private void CheckBox_Start_Checked(object sender, RoutedEventArgs e)
		{
			if (this.bInitial)
			{
				// Runs on the main window each time the user switches the mode on, before the
				// controls and registry are updated.
				MainData.main_window.SmartRGB_Break_Chan();
				this.rdbTypeTemp.IsEnabled = true;
				this.rdbTypeWeat.IsEnabled = true;
				this.lblTemp.IsEnabled = true;
				this.lblWeat.IsEnabled = true;
				this.lblTemp.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
				this.lblWeat.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
				this.imgTemp.IsEnabled = true;
				this.imgWeat.IsEnabled = true;
				
				// The checked type gets its pressed icon and the other type gets its default one.
				if (this.rdbTypeTemp.IsChecked == true)
				{
					this.imgTemp.Source = this.Icon_TypeTempDown;
					this.imgWeat.Source = this.Icon_TypeWeatDefault;
				}
				else if (this.rdbTypeWeat.IsChecked == true)
				{
					this.imgTemp.Source = this.Icon_TypeTempDefault;
					this.imgWeat.Source = this.Icon_TypeWeatDown;
				}
				
				// Writes the type again from selectedRGBType so the registry matches the visible
				// selection; 1 stores "Weather", and any other value stores "Temperature".
				if (this.selectedRGBType == 1)
					MainData.SetRegKey("LED", "SmartRGB_Type", "Weather", RegistryValueKind.String);
				else
					MainData.SetRegKey("LED", "SmartRGB_Type", "Temperature", RegistryValueKind.String);
				
				// The leading asterisk is harmless, because initial() only looks for the substring
				// "Enabled".
				MainData.SetRegKey("LED", "SmartRGB_Mode", "*Enabled", RegistryValueKind.String);
			}
		}
		
		private void CheckBox_Start_Unchecked(object sender, RoutedEventArgs e)
		{
			if (this.bInitial)
			{
				this.rdbTypeTemp.IsEnabled = false;
				this.rdbTypeWeat.IsEnabled = false;
				this.lblTemp.Foreground = this.TryFindResource("ML_SmartRGB_Icon_Type_disable_Foreground") as SolidColorBrush;
				this.lblWeat.Foreground = this.TryFindResource("ML_SmartRGB_Icon_Type_disable_Foreground") as SolidColorBrush;
				this.lblTemp.IsEnabled = false;
				this.lblWeat.IsEnabled = false;
				this.imgTemp.Source = this.Icon_TypeTempDisable;
				this.imgWeat.Source = this.Icon_TypeWeatDisable;
				this.imgTemp.IsEnabled = false;
				this.imgWeat.IsEnabled = false;
				
				// Only the mode is written; SmartRGB_Type keeps its last value, so the same type
				// comes back when the mode is enabled again.
				MainData.SetRegKey("LED", "SmartRGB_Mode", "*Disabled", RegistryValueKind.String);
			}
		}
		
		private void RdbTypeTemp_Checked(object sender, RoutedEventArgs e)
		{
			if (this.bInitial)
			{
				// Shows the temperature image and text, hides the weather ones, and records type 0
				// both in memory and in the registry.
				this.imgTemp.Source = this.Icon_TypeTempDown;
				this.imgWeat.Source = this.Icon_TypeWeatDefault;
				this.imgTemperature.Visibility = Visibility.Visible;
				this.tblTemp.Visibility = Visibility.Visible;
				this.imgWeather.Visibility = Visibility.Hidden;
				this.tblWeat.Visibility = Visibility.Hidden;
				this.selectedRGBType = 0;
				MainData.SetRegKey("LED", "SmartRGB_Type", "Temperature", RegistryValueKind.String);
			}
		}
		
		private void RdbTypeWeat_Checked(object sender, RoutedEventArgs e)
		{
			if (this.bInitial)
			{
				// Mirrors the temperature handler: the weather visuals are shown and type 1 is
				// stored as "Weather".
				this.imgTemp.Source = this.Icon_TypeTempDefault;
				this.imgWeat.Source = this.Icon_TypeWeatDown;
				this.imgTemperature.Visibility = Visibility.Hidden;
				this.tblTemp.Visibility = Visibility.Hidden;
				this.imgWeather.Visibility = Visibility.Visible;
				this.tblWeat.Visibility = Visibility.Visible;
				this.selectedRGBType = 1;
				MainData.SetRegKey("LED", "SmartRGB_Type", "Weather", RegistryValueKind.String);
			}
		}
		
		private void ImgTemp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// While the mode is off, this image is disabled and gets no mouse input, so a click
			// here cannot change the type.
			this.rdbTypeTemp.IsChecked = true;
		}
		
		private void ImgWeat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.rdbTypeWeat.IsChecked = true;
		}
		
		private void LblTemp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Same as the icon handler, for the text label beside the temperature icon.
			this.rdbTypeTemp.IsChecked = true;
		}
		
		private void LblWeat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.rdbTypeWeat.IsChecked = true;
		}
	}
}
