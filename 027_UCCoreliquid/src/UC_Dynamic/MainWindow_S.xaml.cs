/*
 * Drives the settings page for one liquid-cooler control panel, split into an LCD tab and a Fan
 * tab, with LCD sub-pages for hardware monitor, GIF or image, banner, clock and weather. Loading
 * the page fills in the localized text, adds a model suffix to the title, starts a background
 * monitor thread once and asks the component which optional sensors it supports. Unloading aborts
 * and clears that thread, so the next load starts a fresh one. Each LCD page handler resets the
 * shared preview surfaces, saves the page choice to the registry and, on newer SDK versions,
 * reports the page to the service. Most handlers do nothing until bInitial is set.
 */
namespace UC_Dynamic;

public partial class MainWindow_S : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
{
	private void UI_Refresh()
	{
		// Until bInitial is set, the named elements may not be ready, so the refresh is skipped.
		// UserControl_Loaded calls this again after load.
		if (!bInitial)
		{
			return;
		}
		// Each value is fetched with TryFindResource plus an as-cast, so a missing key or wrong
		// type yields null rather than an exception. The empty catch below ends the refresh at the
		// first statement that throws, leaving every later element unchanged.
		try
		{
			// Resetting the title here also removes any model suffix added on an earlier load.
			// That way UserControl_Loaded can append the suffix again without doubling it.
			Coreliquid_Title.Text = TryFindResource("CoreliquidStringTitle") as string;
			LCD_Switch.Text = TryFindResource("CoreliquidStringLCDDisplay") as string;
			LCD_Preview.Text = TryFindResource("CoreliquidStringPreview") as string;
			LCD_HW_Choose.Text = TryFindResource("CoreliquidStringChoose3Items") as string;
			LCD_HardwareMonitor_Display.Text = TryFindResource("CoreliquidStringDisplay") as string;
			LCD_HardwareMonitor_Display.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_HardwareMonitor_ChooseUp5.Text = TryFindResource("CoreliquidStringChoose5Items") as string;
			LCD_HardwareMonitor_LuckyMode.Text = TryFindResource("CoreliquidStringLuckyMode") as string;
			LCD_HardwareMonitor_LuckyMode.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_HardwareMonitor_Design.Text = TryFindResource("CoreliquidStringDesign") as string;
			LCD_HardwareMonitor_Design.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			HWMitem_CPU.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			HWMitem_GPU.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			HWMitem_More.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			HWMitem_FanSpeed.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			HWMitem_PSU.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Image_Display.Text = TryFindResource("CoreliquidStringDisplay") as string;
			LCD_Image_Display.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Image_FormatV.Text = TryFindResource("CoreliquidStringImageSupportFileV") as string;
			LCD_Image_FormatH.Text = TryFindResource("CoreliquidStringImageSupportFileH") as string;
			LCD_Banner_Step1.Text = TryFindResource("CoreliquidStringChooseBackground") as string;
			LCD_Banner_Step1.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Banner_Step2.Text = TryFindResource("CoreliquidStringTypeText") as string;
			LCD_Banner_Step2.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			// A Uri is built from a string resource. If that resource is missing, the null
			// argument throws, and the catch then skips every assignment below.
			LCD_Banner_Text_Info.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(TryFindResource("Coreliquid_PNG_TabLCD_Banner_img_Info") as string));
			LCD_Banner_FormatV.Text = TryFindResource("CoreliquidStringBannerSupportFileV") as string;
			LCD_Banner_FormatH.Text = TryFindResource("CoreliquidStringBannerSupportFileH") as string;
			LCD_Clock_Choose.Text = TryFindResource("CoreliquidStringChooseClock") as string;
			LCD_Clock_Choose.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather.Text = TryFindResource("CoreliquidStringWeather") as string;
			LCD_Weather.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_Location.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_WeatherOn_Info1.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_WeatherOn_Info2.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_WeatherOn_Info3.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_WeatherOn_Info4.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_WeatherOn_Info5.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_LastUpdateTime.Foreground = (System.Windows.Media.Brush)(TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
			LCD_Weather_WeatherOff_Info.Text = TryFindResource("CoreliquidStringWeatherOffInfo") as string;
			tb_RadiatorFan.Text = TryFindResource("CoreliquidStringRadiatorFan") as string;
			tb_PumpFan.Text = TryFindResource("CoreliquidStringPUMPFan") as string;
			tb_CPUFan.Text = TryFindResource("CoreliquidStringWaterBlockFan") as string;
			tb_CustomizeFan.Text = TryFindResource("CoreliquidStringCustomizeFan") as string;
			tb_FanWarning.Text = TryFindResource("CoreliquidStringFanWarning") as string;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Order matters on load: the unload flag is cleared, the LCD tab is selected, the text is
	/// refreshed before the title suffix is appended, the monitor thread is started, and the
	/// firmware query runs last. Any exception is swallowed and stops the remaining steps.
	/// </summary>
	private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
	{
		try
		{
			DataCenter.Print("Coreliquid S Loaded");
			bUnLoad = false;
			// Checking this radio button raises RadioButton_LCD_Checked, which shows the LCD grid
			// only if bInitial is already set.
			RadioButton_LCD.IsChecked = true;
			// The slider value is scaled by ten for the label. For example, a slider value of 7.0
			// produces the localized brightness text followed by "70%".
			Button_Brightness.Content = (TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10.0).ToString() + "%";
			UI_Refresh();
			// A ModelSeries of -1 leaves the title as UI_Refresh set it. Values 4, 5 and 6 each
			// append a fixed model suffix, and any other value resets the title to the plain
			// localized string.
			if (DataCenter._Coreliquid.ModelSeries != -1)
			{
				switch (DataCenter._Coreliquid.ModelSeries)
				{
				case 4:
					Coreliquid_Title.Text += " - BRATETEC CORELIQUID S280";
					break;
				case 5:
					Coreliquid_Title.Text += " - BRATETEC CORELIQUID S360";
					break;
				case 6:
					Coreliquid_Title.Text += " - BRATETEC CORELIQUID S360 SP";
					break;
				default:
					Coreliquid_Title.Text = TryFindResource("CoreliquidStringTitle") as string;
					break;
				}
			}
			// The thread is created only when none exists, so reloading without an unload in
			// between never starts a second one. It is a background thread, so it does not keep
			// the process alive.
			if (Thread_MonitorShow == null)
			{
				ThreadStart_MonitorShow = ShowMonitorImg;
				Thread_MonitorShow = new System.Threading.Thread(ThreadStart_MonitorShow);
				Thread_MonitorShow.IsBackground = true;
				Thread_MonitorShow.Start();
			}
			// The ASCII command is sent to this component through the common client. The reply
			// bytes are decoded as UTF-8 and compared as text.
			byte[] bytData = System.Text.Encoding.ASCII.GetBytes("CheckFWver");
			byte[] array = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, bytData);
			string @string = System.Text.Encoding.UTF8.GetString(array);
			// Only the exact reply "1" shows the two extra checkboxes. Any other reply, including
			// an empty one, hides them with Hidden, which keeps their layout space.
			if (@string == "1")
			{
				DataCenter.Print("Support (13)(14) >> " + @string);
				ckbCPU_Usage.Visibility = System.Windows.Visibility.Visible;
				ckbGPU_Temperature.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				DataCenter.Print("Not support (13)(14) >> " + @string);
				ckbCPU_Usage.Visibility = System.Windows.Visibility.Hidden;
				ckbGPU_Temperature.Visibility = System.Windows.Visibility.Hidden;
			}
		}
		catch
		{
		}
	}

	private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
	{
		DataCenter.Print("Coreliquid S UnLoaded");
		// The unload flag is set before the thread is aborted. Clearing both the thread and its
		// start delegate lets the next UserControl_Loaded create a new thread.
		bUnLoad = true;
		if (Thread_MonitorShow != null)
		{
			Thread_MonitorShow.Abort();
			ThreadStart_MonitorShow = null;
			Thread_MonitorShow = null;
		}
	}

	/// <summary>
	/// Returns the chosen BMP path only when it passes every check. Otherwise it returns an empty
	/// string: with no message if the dialog is cancelled, with a popup if the file is rejected,
	/// and silently for a type other than 0 or 1.
	/// </summary>
	private string GetOpenFile(int type)
	{
		string result = "";
		Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
		openFileDialog.DefaultExt = ".bmp";
		openFileDialog.Filter = "BMP Files (*.bmp)|*.bmp";
		if (openFileDialog.ShowDialog() == true)
		{
			// Files larger than 1048576 bytes (1 MiB) are rejected without being opened, so result
			// stays empty and the popup below is shown.
			if (new System.IO.FileInfo(openFileDialog.FileName).Length <= 1048576)
			{
				System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(openFileDialog.FileName);
				int width = bitmap.Width;
				int height = bitmap.Height;
				// Type 0 accepts only a portrait 240x320 bitmap and type 1 only a landscape
				// 320x240 one. For example, a 320x240 file passed as type 0 is rejected.
				switch (type)
				{
				case 0:
					if (width == 240 && height == 320)
					{
						result = openFileDialog.FileName;
					}
					break;
				case 1:
					if (width == 320 && height == 240)
					{
						result = openFileDialog.FileName;
					}
					break;
				}
			}
			// The popup is reached for an oversized file or wrong dimensions, because result is
			// still empty here only when the dialog was confirmed.
			if (result == "")
			{
				switch (type)
				{
				case 0:
					gr_MessageBox.Visibility = System.Windows.Visibility.Visible;
					PopMessage.Visibility = System.Windows.Visibility.Visible;
					PopMessage.tb_Message.Text = "Supported file: 240 x 320px BMP Only";
					break;
				case 1:
					gr_MessageBox.Visibility = System.Windows.Visibility.Visible;
					PopMessage.Visibility = System.Windows.Visibility.Visible;
					PopMessage.tb_Message.Text = "Supported file: 320 x 240px BMP Only";
					break;
				}
			}
		}
		return result;
	}

	public void DeleteUpload_Close()
	{
	}

	private void RdbProfile_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		if ((sender as System.Windows.Controls.RadioButton).Tag.ToString() == "1")
		{
		}
	}

	public void Button_DeleteInitial(string _functionmode, string _direction, int _listindex, string _filename)
	{
		if (_functionmode == "Image")
		{
			if (_direction == "H")
			{
				if (_listindex % 6 == 5)
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelImgH.Children[_listindex]);
				}
				else
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelImgH.Children[_listindex]);
				}
				System.Windows.Controls.Canvas.GetTop(WrapPanelImgH.Children[_listindex]);
			}
			else
			{
				if (!(_direction == "V"))
				{
					return;
				}
				if (_listindex % 6 == 5)
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelImgV.Children[_listindex]);
				}
				else
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelImgV.Children[_listindex]);
				}
				System.Windows.Controls.Canvas.GetTop(WrapPanelImgV.Children[_listindex]);
			}
		}
		else
		{
			if (!(_functionmode == "Banner"))
			{
				return;
			}
			if (_direction == "H")
			{
				if (_listindex % 6 == 5)
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelBannerH.Children[_listindex]);
				}
				else
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelBannerH.Children[_listindex]);
				}
				System.Windows.Controls.Canvas.GetTop(WrapPanelBannerH.Children[_listindex]);
			}
			else
			{
				if (!(_direction == "V"))
				{
					return;
				}
				if (_listindex % 6 == 5)
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelBannerV.Children[_listindex]);
				}
				else
				{
					System.Windows.Controls.Canvas.GetLeft(WrapPanelBannerV.Children[_listindex]);
				}
				System.Windows.Controls.Canvas.GetTop(WrapPanelBannerV.Children[_listindex]);
			}
		}
	}

	/// <summary>
	/// Removes one entry from the image or banner list for the given orientation, then deletes its
	/// file and any matching video. Mode and direction are matched with IndexOf, so any string
	/// containing "Image" or "Banner", or "V" or "H", is accepted. Image is checked before Banner,
	/// and V before H.
	/// </summary>
	public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
	{
		// Both GIF players, both still previews and the video player are stopped and cleared
		// before the list is changed or files are deleted. After this, no preview still shows the
		// entry being removed.
		_CGIFParseV.Stop();
		Canvas_CGIFParseV.Children.Clear();
		_CGIFParseH.Stop();
		Canvas_CGIFParseH.Children.Clear();
		LCD_previewV.Source = null;
		LCD_previewH.Source = null;
		LCD_Video.Close();
		LCD_Video.Source = null;
		if (_functionmode.IndexOf("Image") > -1)
		{
			if (_direction.IndexOf("V") > -1)
			{
				try
				{
					((UserControl_ImageVideoV)WrapPanelImgV.Children[_listindex]).btnDelete.UnHook();
					// Each entry after the removed one has its Index lowered by one, so stored
					// indexes still match panel positions after RemoveAt. For example, removing
					// index 2 from five entries renumbers entries 3 and 4 to 2 and 3.
					for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
					{
						((UserControl_ImageVideoV)WrapPanelImgV.Children[i]).Index--;
					}
					WrapPanelImgV.Children.RemoveAt(_listindex);
				}
				catch
				{
				}
			}
			else if (_direction.IndexOf("H") > -1)
			{
				try
				{
					((UserControl_ImageVideoH)WrapPanelImgH.Children[_listindex]).btnDelete.UnHook();
					for (int j = _listindex + 1; j < WrapPanelImgH.Children.Count; j++)
					{
						((UserControl_ImageVideoH)WrapPanelImgH.Children[j]).Index--;
					}
					WrapPanelImgH.Children.RemoveAt(_listindex);
				}
				catch
				{
				}
			}
		}
		else if (_functionmode.IndexOf("Banner") > -1)
		{
			if (_direction.IndexOf("V") > -1)
			{
				try
				{
					((UserControl_ImageVideoV)WrapPanelBannerV.Children[_listindex]).btnDelete.UnHook();
					for (int k = _listindex + 1; k < WrapPanelBannerV.Children.Count; k++)
					{
						((UserControl_ImageVideoV)WrapPanelBannerV.Children[k]).Index--;
					}
					WrapPanelBannerV.Children.RemoveAt(_listindex);
					// Banner entries are laid out six per row: positions 0, 6, 12 and so on get no
					// left margin, and the rest get 38 here or 15 in the horizontal list. After
					// removing index 4, the entry that moves from 6 to 5 gets a 38 margin, and the
					// one that moves from 7 to 6 gets 0.
					for (int l = _listindex; l < WrapPanelBannerV.Children.Count; l++)
					{
						if (l % 6 == 0)
						{
							((UserControl_ImageVideoV)WrapPanelBannerV.Children[l]).Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
						}
						else
						{
							((UserControl_ImageVideoV)WrapPanelBannerV.Children[l]).Margin = new System.Windows.Thickness(38.0, 0.0, 0.0, 0.0);
						}
					}
				}
				catch
				{
				}
			}
			else if (_direction.IndexOf("H") > -1)
			{
				try
				{
					((UserControl_ImageVideoH)WrapPanelBannerH.Children[_listindex]).btnDelete.UnHook();
					for (int m = _listindex + 1; m < WrapPanelBannerH.Children.Count; m++)
					{
						((UserControl_ImageVideoH)WrapPanelBannerH.Children[m]).Index--;
					}
					WrapPanelBannerH.Children.RemoveAt(_listindex);
					for (int n = _listindex; n < WrapPanelBannerH.Children.Count; n++)
					{
						if (n % 6 == 0)
						{
							((UserControl_ImageVideoH)WrapPanelBannerH.Children[n]).Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
						}
						else
						{
							((UserControl_ImageVideoH)WrapPanelBannerH.Children[n]).Margin = new System.Windows.Thickness(15.0, 0.0, 0.0, 0.0);
						}
					}
				}
				catch
				{
				}
			}
		}
		// The file is deleted only if it exists, and it is deleted even if the list update above
		// failed.
		if (System.IO.File.Exists(_filename))
		{
			// The path is taken to end in an 18-character name, whose first 15 characters are
			// reused under a sibling "Video" folder with "mp4" appended. For example, a name
			// ABCDEFGHIJKLMN.bmp maps to Video\ABCDEFGHIJKLMN.mp4.
			string text = _filename.Substring(0, _filename.Length - 18);
			string text2 = _filename.Substring(_filename.Length - 18, 15);
			string text3 = text + "Video\\" + text2 + "mp4";
			if (System.IO.File.Exists(text3))
			{
				System.IO.File.Delete(text3);
			}
			System.IO.File.Delete(_filename);
		}
	}

	private void RadioButton_LCD_Checked(object sender, System.Windows.RoutedEventArgs e)
	{
		if (bInitial)
		{
			gridFan.Visibility = System.Windows.Visibility.Collapsed;
			gridLCD.Visibility = System.Windows.Visibility.Visible;
			// The LCD tab and the Fan tab place the checkbox 540 units to the right of the switch
			// border: 1961 - 1421 here and 2632 - 2092 on the Fan tab.
			LCD_Switch_Border.Margin = new System.Windows.Thickness(1421.0, 130.0, 0.0, 0.0);
			ckbLCD.Margin = new System.Windows.Thickness(1961.0, 110.0, 0.0, 0.0);
		}
	}

	private void RadioButton_Fan_Checked(object sender, System.Windows.RoutedEventArgs e)
	{
		if (!bInitial)
		{
			return;
		}
		gridFan.Visibility = System.Windows.Visibility.Visible;
		gridLCD.Visibility = System.Windows.Visibility.Collapsed;
		LCD_Switch_Border.Margin = new System.Windows.Thickness(2092.0, 130.0, 0.0, 0.0);
		ckbLCD.Margin = new System.Windows.Thickness(2632.0, 110.0, 0.0, 0.0);
		// In Customize mode each of the three fans gets its own background image. Otherwise all
		// three share one image. When CurrentDegree_Temp equals 1, each set uses its "_f" resource
		// variant.
		if (MainData.sFanMode.Contains("Customize"))
		{
			if (DataCenter.CurrentDegree_Temp == 1)
			{
				Image_Smart_Radiator.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator_f") as System.Windows.Media.ImageSource;
				Image_Smart_Pump.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump_f") as System.Windows.Media.ImageSource;
				Image_Smart_CPU.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource;
			}
			else
			{
				Image_Smart_Radiator.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as System.Windows.Media.ImageSource;
				Image_Smart_Pump.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as System.Windows.Media.ImageSource;
				Image_Smart_CPU.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as System.Windows.Media.ImageSource;
			}
		}
		else if (DataCenter.CurrentDegree_Temp == 1)
		{
			Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource;
			Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource;
			Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource;
		}
		else
		{
			Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as System.Windows.Media.ImageSource;
			Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as System.Windows.Media.ImageSource;
			Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as System.Windows.Media.ImageSource;
		}
		// The three fan views of each kind are recolored only while MainData.main_window_s is set.
		// The check is repeated on every pass of the loop.
		for (int i = 0; i < 3; i++)
		{
			if (MainData.main_window_s != null)
			{
				_View_SamrtFAN[i].UpdateBallColor();
				_View_SamrtFAN_Customize[i].UpdateBallColor();
				_View_SamrtFAN_Silent[i].UpdateBallColor();
			}
		}
	}

	private void RdbHardwareMonitor_Checked(object sender, System.Windows.RoutedEventArgs e)
	{
		if (!bInitial)
		{
			return;
		}
		// The page choice is saved to the registry as the enum member name, and then every other
		// LCD page grid, the video and the banner preview are hidden or stopped.
		CurrentLCDPage = LCDPage.HW_Monitor;
		MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
		gridHardwareMonitor.Visibility = System.Windows.Visibility.Visible;
		gridGifImg.Visibility = System.Windows.Visibility.Collapsed;
		gridBanner.Visibility = System.Windows.Visibility.Collapsed;
		gridClock.Visibility = System.Windows.Visibility.Collapsed;
		gridWeather.Visibility = System.Windows.Visibility.Collapsed;
		LCD_Video.Visibility = System.Windows.Visibility.Collapsed;
		BannerTextStopPreview();
		LCD_previewV.Source = null;
		LCD_previewH.Source = null;
		HardwareMonitor_RectV.Fill = System.Windows.Media.Brushes.Transparent;
		HardwareMonitor_RectH.Fill = System.Windows.Media.Brushes.Transparent;
		HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
		HardwareMonitor_title.Source = null;
		HardwareMonitor_1.Source = null;
		HardwareMonitor_2.Source = null;
		HardwareMonitor_3.Source = null;
		HardwareMonitor_4.Source = null;
		HardwareMonitor_unit.Source = null;
		_CGIFParseV.Stop();
		Canvas_CGIFParseV.Children.Clear();
		Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
		_CGIFParseH.Stop();
		Canvas_CGIFParseH.Children.Clear();
		Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
		// Each radio pair is set to false and then true, so Checked fires even when that button
		// was already selected. This reapplies the stored design. A CurrentHWDesignIndex outside 1
		// to 4 reselects nothing.
		CheckHMlist();
		switch (CurrentHWDesignIndex)
		{
		case 1:
			rdbDefaultHardwareMonitorV1.IsChecked = false;
			rdbDefaultHardwareMonitorV1.IsChecked = true;
			rdbDefaultHardwareMonitorH1.IsChecked = false;
			rdbDefaultHardwareMonitorH1.IsChecked = true;
			break;
		case 2:
			rdbDefaultHardwareMonitorV2.IsChecked = false;
			rdbDefaultHardwareMonitorV2.IsChecked = true;
			rdbDefaultHardwareMonitorH2.IsChecked = false;
			rdbDefaultHardwareMonitorH2.IsChecked = true;
			break;
		case 3:
			rdbDefaultHardwareMonitorV3.IsChecked = false;
			rdbDefaultHardwareMonitorV3.IsChecked = true;
			rdbDefaultHardwareMonitorH3.IsChecked = false;
			rdbDefaultHardwareMonitorH3.IsChecked = true;
			break;
		case 4:
			rdbDefaultHardwareMonitorV4.IsChecked = false;
			rdbDefaultHardwareMonitorV4.IsChecked = true;
			rdbDefaultHardwareMonitorH4.IsChecked = false;
			rdbDefaultHardwareMonitorH4.IsChecked = true;
			break;
		}
		// The frame color is applied only when this background file exists. Each channel is cast
		// to byte, so a value above 255 keeps only its low eight bits; for example, 300 becomes
		// 44.
		if (System.IO.File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png"))
		{
			HardwareMonitor_RectV.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
			HardwareMonitor_RectH.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
		}
		// The page is reported only when the SDK version is newer than 2021.502, in Minor.Build
		// order. For example, Minor 2021 with Build 501 returns here, while Build 502 or any Minor
		// above 2021 continues.
		if (DataCenter.sSDK_Version.Minor <= 2021 && (DataCenter.sSDK_Version.Minor != 2021 || DataCenter.sSDK_Version.Build < 502))
		{
			return;
		}
		// The message is the first feature name, an underscore and the page name. It is copied in
		// after the first 8 bytes of the shared CMD_ActionData buffer, which Resize keeps. If the
		// feature name is "X", the 17-byte text makes the buffer 25 bytes long.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "HardwareMonitor"));
		System.Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
		System.Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
		// The reply is stored in the shared ByteBuffer field, and anything other than a single
		// byte ends the method here.
		ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
		if (ByteBuffer.Length != 1)
		{
			return;
		}
		_ = ByteBuffer[0];
	}

	private void RdbGifImage_Checked(object sender, System.Windows.RoutedEventArgs e)
	{
		if (!bInitial)
		{
			return;
		}
		// Same reset sequence as the hardware-monitor page, except the hardware-monitor frame
		// fills for each orientation are left as they are.
		CurrentLCDPage = LCDPage.GifImg;
		MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
		gridHardwareMonitor.Visibility = System.Windows.Visibility.Collapsed;
		gridGifImg.Visibility = System.Windows.Visibility.Visible;
		gridBanner.Visibility = System.Windows.Visibility.Collapsed;
		gridClock.Visibility = System.Windows.Visibility.Collapsed;
		gridWeather.Visibility = System.Windows.Visibility.Collapsed;
		LCD_Video.Visibility = System.Windows.Visibility.Collapsed;
		BannerTextStopPreview();
		LCD_previewV.Source = null;
		LCD_previewH.Source = null;
		HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
		HardwareMonitor_title.Source = null;
		HardwareMonitor_1.Source = null;
		HardwareMonitor_2.Source = null;
		HardwareMonitor_3.Source = null;
		HardwareMonitor_4.Source = null;
		HardwareMonitor_unit.Source = null;
		_CGIFParseV.Stop();
		Canvas_CGIFParseV.Children.Clear();
		Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
		_CGIFParseH.Stop();
		Canvas_CGIFParseH.Children.Clear();
		Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
		// Directions 1 and 3 use the horizontal image list, and every other direction uses the
		// vertical one. The chosen entry is selected by toggling its frame radio button off and
		// then on, so its Checked handler runs again.
		int currentDirection = Panel_DirectionSetting.CurrentDirection;
		if (currentDirection == 1 || currentDirection == 3)
		{
			// Index 0 is never selected, and an out-of-range index falls back to 1. That fallback
			// is selected only when the panel holds at least two children.
			if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgH.Children.Count)
			{
				((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
				((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
			}
			else
			{
				CurrentGifIndex = 1;
				if (CurrentGifIndex < WrapPanelImgH.Children.Count)
				{
					((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
					((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
				}
			}
		}
		else if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count)
		{
			((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
			((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
		}
		else
		{
			// The vertical list follows the same rule as the horizontal one: index 0 or an
			// out-of-range index falls back to 1, and nothing is selected when the panel has fewer
			// than two entries.
			CurrentGifIndex = 1;
			if (CurrentGifIndex < WrapPanelImgV.Children.Count)
			{
				((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
				((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
			}
		}
		if (DataCenter.sSDK_Version.Minor <= 2021 && (DataCenter.sSDK_Version.Minor != 2021 || DataCenter.sSDK_Version.Build < 502))
		{
			return;
		}
		// This uses the same version gate and buffer layout as the hardware-monitor page, with
		// "GifImage" as the page name.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "GifImage"));
		System.Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
		System.Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
		ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
		if (ByteBuffer.Length != 1)
		{
			return;
		}
		_ = ByteBuffer[0];
	}
}
