/*
 * Drives an LCD and fan control page. UI_Refresh reloads localized texts and brushes, the
 * radio-button handlers switch between the fan and LCD grids and between the hardware-monitor and
 * image/GIF LCD pages, and the delete handler removes list items and their files. Static state is
 * shared by every instance: the bInitial gate makes the handlers do nothing until it is set, a
 * single background thread is started on Loaded and aborted on Unloaded, and the current LCD page,
 * design index and GIF index are kept. Page changes are saved to the registry and, on newer SDK
 * versions, reported through C_Client.SendData with the shared DataCenter.CMD_ActionData buffer.
 */
using CS_CommonAPI.Component_Data;
using CS_CommonAPI.Component_IO;
using CS_CommonAPI.Extension;
using CS_CommonAPI.Plugin;
using CS_CommonAPI.Windows;
using Common;
using Microsoft.Win32;
using PELRAVEL.UC_Coreliquid.Common;
using PELRAVEL.UC_Coreliquid.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management.Instrumentation;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
	public partial class MainWindow_X : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Does nothing until the static bInitial flag is set. Each value comes from
		/// TryFindResource, so a missing key leaves a null Text or Foreground rather than throwing.
		/// </summary>
		private void UI_Refresh()
		{
			if (MainWindow_X.bInitial)
            {
				// All assignments share one try block, so an exception stops at that control and
				// the controls after it keep their previous text and brushes. The error is
				// swallowed.
				try
				{
					this.Coreliquid_Title.Text = (this.TryFindResource("CoreliquidStringTitle") as string);
					this.LCD_Switch.Text = (this.TryFindResource("CoreliquidStringLCDDisplay") as string);
					this.LCD_Preview.Text = (this.TryFindResource("CoreliquidStringPreview") as string);
					this.LCD_HW_Choose.Text = (this.TryFindResource("CoreliquidStringChoose3Items") as string);
					this.LCD_HardwareMonitor_Display.Text = (this.TryFindResource("CoreliquidStringDisplay") as string);
					// The same foreground brush resource is applied to most labels below, so
					// changing that one resource restyles all of them on the next refresh.
					this.LCD_HardwareMonitor_Display.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_HardwareMonitor_ChooseUp5.Text = (this.TryFindResource("CoreliquidStringChoose5Items") as string);
					this.LCD_HardwareMonitor_LuckyMode.Text = (this.TryFindResource("CoreliquidStringLuckyMode") as string);
					this.LCD_HardwareMonitor_LuckyMode.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_HardwareMonitor_Design.Text = (this.TryFindResource("CoreliquidStringDesign") as string);
					this.LCD_HardwareMonitor_Design.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.HWMitem_CPU.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.HWMitem_GPU.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.HWMitem_More.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.HWMitem_FanSpeed.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.HWMitem_PSU.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Image_Display.Text = (this.TryFindResource("CoreliquidStringDisplay") as string);
					this.LCD_Image_Display.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Image_FormatV.Text = (this.TryFindResource("CoreliquidStringImageSupportFileV") as string);
					this.LCD_Image_FormatH.Text = (this.TryFindResource("CoreliquidStringImageSupportFileH") as string);
					this.LCD_Banner_Step1.Text = (this.TryFindResource("CoreliquidStringChooseBackground") as string);
					this.LCD_Banner_Step1.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Banner_Step2.Text = (this.TryFindResource("CoreliquidStringTypeText") as string);
					this.LCD_Banner_Step2.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Banner_FormatV.Text = (this.TryFindResource("CoreliquidStringBannerSupportFileV") as string);
					this.LCD_Banner_FormatH.Text = (this.TryFindResource("CoreliquidStringBannerSupportFileH") as string);
					this.LCD_Clock_Choose.Text = (this.TryFindResource("CoreliquidStringChooseClock") as string);
					this.LCD_Clock_Choose.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather.Text = (this.TryFindResource("CoreliquidStringWeather") as string);
					this.LCD_Weather.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_Location.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_WeatherOn_Info1.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_WeatherOn_Info2.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_WeatherOn_Info3.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_WeatherOn_Info4.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_WeatherOn_Info5.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_LastUpdateTime.Foreground = (System.Windows.Media.Brush)(this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as System.Windows.Media.SolidColorBrush);
					this.LCD_Weather_WeatherOff_Info.Text = (this.TryFindResource("CoreliquidStringWeatherOffInfo") as string);
					this.tb_RadiatorFan.Text = (this.TryFindResource("CoreliquidStringRadiatorFan") as string);
					this.tb_PumpFan.Text = (this.TryFindResource("CoreliquidStringPUMPFan") as string);
					this.tb_CPUFan.Text = (this.TryFindResource("CoreliquidStringWaterBlockFan") as string);
					this.tb_CustomizeFan.Text = (this.TryFindResource("CoreliquidStringCustomizeFan") as string);
					this.tb_FanWarning.Text = (this.TryFindResource("CoreliquidStringFanWarning") as string);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Runs each time the control enters the visual tree. The whole body is in one try block,
		/// so a failed step skips every step after it without any report.
		/// </summary>
		private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{				
				DataCenter.Print("Coreliquid X Loaded");
				// Cleared here and set again in UserControl_Unloaded, so other code can tell
				// whether the control is currently shown.
				this.bUnLoad = false;
				// Selecting the LCD tab raises RadioButton_LCD_Checked, which changes the layout
				// only once bInitial is true.
				this.RadioButton_LCD.IsChecked = new bool?(true);				
				// The slider value is scaled by 10 for the label. For example, a slider value of 7
				// shows the brightness prefix followed by "70%".
				this.Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%";
				this.UI_Refresh();
				// The thread and its ThreadStart are static, so only one monitor thread runs no
				// matter how many instances load. The null check stops a second Loaded from
				// starting another, and Unloaded nulls both fields so the next Loaded starts a
				// fresh one.
				if (MainWindow_X.Thread_MonitorShow == null)
				{
					MainWindow_X.ThreadStart_MonitorShow = new ThreadStart(this.ShowMonitorImg);
					MainWindow_X.Thread_MonitorShow = new Thread(MainWindow_X.ThreadStart_MonitorShow);
					MainWindow_X.Thread_MonitorShow.IsBackground = true;
					MainWindow_X.Thread_MonitorShow.Start();
				}
				// Sends the ASCII command to this component and decodes the reply as UTF-8. Only a
				// reply of exactly "1" counts as support.
				string command = "CheckFWver";
				byte[] bytes = Encoding.ASCII.GetBytes(command);
				byte[] reply = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, bytes);
				string result = Encoding.UTF8.GetString(reply);
				// If SendData throws or returns nothing usable, the catch below leaves both
				// checkboxes at their previous visibility.
				if (result == "1")
				{
					DataCenter.Print("Support (13)(14) >> " + result);
					this.ckbCPU_Usage.Visibility = Visibility.Visible;
					this.ckbGPU_Temperature.Visibility = Visibility.Visible;
				}
				else
				{
					DataCenter.Print("Not support (13)(14) >> " + result);
					// Hidden, not Collapsed, so the two checkboxes still take their layout space
					// and the controls around them stay in place.
					this.ckbCPU_Usage.Visibility = Visibility.Hidden;
					this.ckbGPU_Temperature.Visibility = Visibility.Hidden;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sets bUnLoad before stopping the thread, so code that checks the flag sees the control
		/// as unloaded. The static fields are then nulled so UserControl_Loaded creates a new
		/// thread next time.
		/// </summary>
		private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			DataCenter.Print("Coreliquid X UnLoaded");
			this.bUnLoad = true;
			if (MainWindow_X.Thread_MonitorShow != null)
			{
				// Thread.Abort raises a ThreadAbortException inside ShowMonitorImg on .NET
				// Framework, ending the loop wherever it is.
				MainWindow_X.Thread_MonitorShow.Abort();
				// Nulling both static fields lets the null check in UserControl_Loaded pass again.
				MainWindow_X.ThreadStart_MonitorShow = null;
				MainWindow_X.Thread_MonitorShow = null;
			}
		}
		/// <summary>
		/// Returns the chosen BMP path only if it passes the size and dimension checks. Type 0
		/// needs 240 x 320 and type 1 needs 320 x 240. Any other outcome returns an empty string.
		/// </summary>
		private string GetOpenFile(int type)
		{
			string result = "";
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = ".bmp";
			openFileDialog.Filter = "BMP Files (*.bmp)|*.bmp";
			Nullable<bool> flag = openFileDialog.ShowDialog();
			// True only when the user confirmed the dialog. Cancelling or closing it returns an
			// empty string and shows no message.
			if (flag.GetValueOrDefault() == true && flag != null)
			{
				FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
				// 1048576 bytes is 1 MiB. A larger file skips the dimension check, leaves result
				// empty and falls through to the message below.
				if (fileInfo.Length <= 1048576L)
				{
					System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(openFileDialog.FileName);
					int width = bitmap.Width;
					int height = bitmap.Height;
					// Only types 0 and 1 are handled. Any other type leaves result empty, and no
					// message is shown for it either, because the message switch handles the same
					// two cases.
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
				// Reached after a confirmed dialog when the file was too large or had the wrong
				// dimensions. The message names the accepted size for the requested type.
				if (result == "")
				{
					switch (type)
					{
					case 0:
						System.Windows.MessageBox.Show("Supported file: 240 x 320px BMP Only");
						break;
					case 1:
						System.Windows.MessageBox.Show("Supported file: 320 x 240px BMP Only");
						break;
					}
				}
			}
			// An empty string means "no usable file", so callers must check for it before using
			// the path.
			return result;
		}

		public void DeleteUpload_Close()
		{
		}
		private void RdbProfile_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			bool isSelected = (sender as System.Windows.Controls.RadioButton).Tag.ToString() == "1";
		}
		/// <summary>
		/// Dispatches on exact string equality ("Image", "Banner", "H", "V"), unlike
		/// Button_ProfileDelete_Click, which matches with IndexOf. A mode other than "Image" or
		/// "Banner", or a direction other than "H" or "V", does nothing. An out-of-range _listindex
		/// makes the Children indexer throw, and nothing here catches it.
		/// </summary>
		public void Button_DeleteInitial(string _functionmode, string _direction, int _listindex, string _filename)
		{
			if (!(_functionmode == "Image"))
			{
				if (_functionmode == "Banner")
				{
					if (!(_direction == "H"))
					{
						if (_direction == "V")
						{
							if (_listindex % 6 == 5)
							{
								double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelBannerV.Children[_listindex]);
								double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelBannerV.Children[_listindex]);
							}
							else
							{
								double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelBannerV.Children[_listindex]);
								double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelBannerV.Children[_listindex]);
							}
						}
					}
					else
					{
						if (_listindex % 6 == 5)
						{
							double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelBannerH.Children[_listindex]);
							double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelBannerH.Children[_listindex]);
						}
						else
						{
							double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelBannerH.Children[_listindex]);
							double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelBannerH.Children[_listindex]);
						}
					}
				}
			}
			else
			{
				if (!(_direction == "H"))
				{
					if (_direction == "V")
					{
						if (_listindex % 6 == 5)
						{
							double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelImgV.Children[_listindex]);
							double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelImgV.Children[_listindex]);
						}
						else
						{
							double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelImgV.Children[_listindex]);
							double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelImgV.Children[_listindex]);
						}
					}
				}
				else
				{
					if (_listindex % 6 == 5)
					{
						double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelImgH.Children[_listindex]);
						double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelImgH.Children[_listindex]);
					}
					else
					{
						double left = System.Windows.Controls.Canvas.GetLeft(this.WrapPanelImgH.Children[_listindex]);
						double top = System.Windows.Controls.Canvas.GetTop(this.WrapPanelImgH.Children[_listindex]);
					}
				}
			}
		}
		/// <summary>
		/// Stops and clears every preview surface, removes item _listindex from the panel chosen by
		/// mode and direction, and then deletes the file and its matching video. Mode and direction
		/// are matched by substring, so "Image" is tested before "Banner", and "V" is tested before
		/// "H".
		/// </summary>
		public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
		{
			// Both GIF players, both static previews and the video player are reset first,
			// whichever list the item is in, so no preview is still showing any item while the
			// list and files change.
			this._CGIFParseV.Stop();
			this.Canvas_CGIFParseV.Children.Clear();
			this._CGIFParseH.Stop();
			this.Canvas_CGIFParseH.Children.Clear();
			this.LCD_previewV.Source = null;
			this.LCD_previewH.Source = null;
			this.LCD_Video.Close();
			this.LCD_Video.Source = null;
			// Removal errors, such as an index out of range or a child of another type, are
			// swallowed by each branch's catch. The file deletion at the end still runs.
			if (_functionmode.IndexOf("Image") > -1)
            {
				if (_direction.IndexOf("V") > -1)
				{
					try
					{
						UserControl_ImageVideoV _Item = this.WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV;
						_Item.btnDelete.UnHook();
						// Each later item's Index is lowered by one before the removal, so Index
						// still matches the item's position. For example, deleting item 2 of 5
						// turns the Index values 3 and 4 into 2 and 3.
						for (int _cnt = _listindex + 1; _cnt < this.WrapPanelImgV.Children.Count; _cnt++)
							(this.WrapPanelImgV.Children[_cnt] as UserControl_ImageVideoV).Index -= 1;
						// Only the event hook on the delete button is removed before this. The
						// item itself is then dropped from the panel.
						this.WrapPanelImgV.Children.RemoveAt(_listindex);
					}
					catch
					{
					}
				}
				else if (_direction.IndexOf("H") > -1)
				{
					try
					{
						UserControl_ImageVideoH _Item = this.WrapPanelImgH.Children[_listindex] as UserControl_ImageVideoH;
						_Item.btnDelete.UnHook();
						for (int _cnt = _listindex + 1; _cnt < this.WrapPanelImgH.Children.Count; _cnt++)
							(this.WrapPanelImgH.Children[_cnt] as UserControl_ImageVideoH).Index -= 1;
						this.WrapPanelImgH.Children.RemoveAt(_listindex);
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
						UserControl_ImageVideoV _Item = this.WrapPanelBannerV.Children[_listindex] as UserControl_ImageVideoV;
						_Item.btnDelete.UnHook();
						for (int _cnt = _listindex + 1; _cnt < this.WrapPanelBannerV.Children.Count; _cnt++)
							(this.WrapPanelBannerV.Children[_cnt] as UserControl_ImageVideoV).Index -= 1;
						this.WrapPanelBannerV.Children.RemoveAt(_listindex);
						// Only banner lists reset their margins. From the removed position on,
						// each item whose position is a multiple of 6 gets no left margin and the
						// rest get 38, so rows of six stay aligned. For example, after deleting
						// item 4 of 10, the item that moves to position 6 gets margin 0.
						for (int _cnt = _listindex; _cnt < this.WrapPanelBannerV.Children.Count; _cnt++)
						{
							// The positions used here are taken after the removal, so an item that
							// shifts into the first slot of a row loses its left gap.
							if (_cnt % 6 == 0)
							{
								(this.WrapPanelBannerV.Children[_cnt] as UserControl_ImageVideoV).Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
							}
							else
							{
								(this.WrapPanelBannerV.Children[_cnt] as UserControl_ImageVideoV).Margin = new System.Windows.Thickness(38.0, 0.0, 0.0, 0.0);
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
						UserControl_ImageVideoH _Item = this.WrapPanelBannerH.Children[_listindex] as UserControl_ImageVideoH;
						_Item.btnDelete.UnHook();
						for (int _cnt = _listindex + 1; _cnt < this.WrapPanelBannerH.Children.Count; _cnt++)
							(this.WrapPanelBannerH.Children[_cnt] as UserControl_ImageVideoH).Index -= 1;
						this.WrapPanelBannerH.Children.RemoveAt(_listindex);
						// Same realignment as the vertical list, but with a 15-pixel left margin
						// between items instead of 38.
						for (int _cnt = _listindex; _cnt < this.WrapPanelBannerH.Children.Count; _cnt++)
						{
							if (_cnt % 6 == 0)
							{
								(this.WrapPanelBannerH.Children[_cnt] as UserControl_ImageVideoH).Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
							}
							else
							{
								(this.WrapPanelBannerH.Children[_cnt] as UserControl_ImageVideoH).Margin = new System.Windows.Thickness(15.0, 0.0, 0.0, 0.0);
							}
						}
					}
					catch
					{
					}
				}
			}
			// Runs whatever the panel branches did. A path that does not exist skips deleting both
			// the file and the video.
			if (System.IO.File.Exists(_filename))
			{
				// Assumes the name ends in 15 characters plus a three-letter extension. For
				// example, "D:\x\ABCDEFGHIJKLMN.bmp" gives the folder "D:\x\", and the next line
				// takes "ABCDEFGHIJKLMN.", which includes the dot. A path shorter than 18
				// characters makes Substring throw, and this part has no catch.
				string _path = _filename.Substring(0, _filename.Length - 18);
				string _image_video_name = _filename.Substring(_filename.Length - 18, 15);
				// The companion video is looked for in a "Video" subfolder under the same stem.
				// With the example above, that is "D:\x\Video\ABCDEFGHIJKLMN.mp4".
				string _videofile = _path + "Video\\" + _image_video_name + "mp4";
				if (System.IO.File.Exists(_videofile))
				{
					System.IO.File.Delete(_videofile);
				}
				// The video is deleted before the file itself, and only if it exists.
				System.IO.File.Delete(_filename);
			}
		}

		/// <summary>
		/// Shows the LCD grid and moves the LCD switch border and checkbox to fixed positions. The
		/// fan handler moves both by the same 671 pixels, so their offset from each other, 540
		/// across and 20 down, stays the same on either tab.
		/// </summary>
		private void RadioButton_LCD_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (MainWindow_X.bInitial)
			{
				gridFan.Visibility = Visibility.Hidden;
				gridLCD.Visibility = Visibility.Visible;
				LCD_Switch_Border.Margin = new Thickness(1421, 130, 0, 0);
				ckbLCD.Margin = new Thickness(1961, 110, 0, 0);
			}
		}
		/// <summary>
		/// Shows the fan grid, picks the background images and refreshes the ball colors of all
		/// three fan views. Does nothing until bInitial is set.
		/// </summary>
		private void RadioButton_Fan_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (MainWindow_X.bInitial)
			{
				this.gridFan.Visibility = System.Windows.Visibility.Visible;
				this.gridLCD.Visibility = System.Windows.Visibility.Hidden;
				LCD_Switch_Border.Margin = new Thickness(2092, 130, 0, 0);
				ckbLCD.Margin = new Thickness(2632, 110, 0, 0);
				// Any fan mode containing "Customize" uses the per-fan "s_" images. Every other
				// mode uses one shared image for all three fans. Within each case, a
				// CurrentDegree_Temp of exactly 1 selects the "_f" variants.
				if (MainData.sFanMode.Contains("Customize"))
				{
					if (DataCenter.CurrentDegree_Temp == 1)
					{
						this.Image_Smart_Radiator.Source = (this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator_f") as System.Windows.Media.ImageSource);
						this.Image_Smart_Pump.Source = (this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump_f") as System.Windows.Media.ImageSource);
						this.Image_Smart_CPU.Source = (this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource);
					}
					else
					{
						this.Image_Smart_Radiator.Source = (this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as System.Windows.Media.ImageSource);
						this.Image_Smart_Pump.Source = (this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as System.Windows.Media.ImageSource);
						this.Image_Smart_CPU.Source = (this.TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as System.Windows.Media.ImageSource);
					}
				}
				else
				{
					if (DataCenter.CurrentDegree_Temp == 1)
					{
						this.Image_Smart_Radiator.Source = (this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource);
						this.Image_Smart_Pump.Source = (this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource);
						this.Image_Smart_CPU.Source = (this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as System.Windows.Media.ImageSource);
					}
					else
					{
						this.Image_Smart_Radiator.Source = (this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as System.Windows.Media.ImageSource);
						this.Image_Smart_Pump.Source = (this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as System.Windows.Media.ImageSource);
						this.Image_Smart_CPU.Source = (this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as System.Windows.Media.ImageSource);
					}
				}
				// Refreshes slots 0 to 2 of the three view arrays. The main_window_x check is
				// repeated on each pass, and when it is null no view is updated.
				for (int _cnt = 0; _cnt < 3; _cnt++)
				{
					if (MainData.main_window_x != null)
					{
						_View_SamrtFAN[_cnt].UpdateBallColor();
						_View_SamrtFAN_Customize[_cnt].UpdateBallColor();
						_View_SamrtFAN_Silent[_cnt].UpdateBallColor();
					}
				}
			}
		}
		/// <summary>
		/// Switches the LCD to the hardware-monitor page. It saves the choice, hides the other
		/// pages, clears every preview and GIF canvas, re-selects the stored design and, if the SDK
		/// is new enough, reports the page change.
		/// </summary>
		private void RdbHardwareMonitor_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (MainWindow_X.bInitial)
			{
				MainWindow_X.CurrentLCDPage = MainWindow_X.LCDPage.HW_Monitor;
				// Saved as the enum name under the LCD registry key, so the last page can be read
				// back later.
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);
				gridHardwareMonitor.Visibility = System.Windows.Visibility.Visible;
				gridGifImg.Visibility = System.Windows.Visibility.Hidden;
				gridBanner.Visibility = System.Windows.Visibility.Hidden;
				gridClock.Visibility = System.Windows.Visibility.Hidden;
				gridWeather.Visibility = System.Windows.Visibility.Hidden;
				LCD_Video.Visibility = System.Windows.Visibility.Hidden;
				// All other content is cleared before CheckHMlist and the design selection, so the
				// design's Checked handlers draw on an empty preview.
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
				this._CGIFParseV.Stop();
				this.Canvas_CGIFParseV.Children.Clear();
				this.Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
				this._CGIFParseH.Stop();
				this.Canvas_CGIFParseH.Children.Clear();
				this.Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
				CheckHMlist();
				// Setting IsChecked to true when it is already true does not raise Checked in WPF.
				// Setting it to false first forces the design's handler to run again for both the
				// vertical and horizontal radio buttons. An index outside 1 to 4 selects no
				// design.
				switch (MainWindow_X.CurrentHWDesignIndex)
				{
				case 1:
					this.rdbDefaultHardwareMonitorV1.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorV1.IsChecked = new bool?(true);
					this.rdbDefaultHardwareMonitorH1.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorH1.IsChecked = new bool?(true);
					break;
				case 2:
					this.rdbDefaultHardwareMonitorV2.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorV2.IsChecked = new bool?(true);
					this.rdbDefaultHardwareMonitorH2.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorH2.IsChecked = new bool?(true);
					break;
				case 3:
					this.rdbDefaultHardwareMonitorV3.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorV3.IsChecked = new bool?(true);
					this.rdbDefaultHardwareMonitorH3.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorH3.IsChecked = new bool?(true);
					break;
				case 4:
					this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(true);
					this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(false);
					this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(true);
					break;
				}
				// The frame fill is only restored when this background image exists on disk.
				// Otherwise the frames stay transparent from the reset above.
				if (System.IO.File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png"))
				{
					// Each int channel is cast to byte, so only its low 8 bits are kept. For
					// example, 256 becomes 0 and 300 becomes 44.
					this.HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
					this.HardwareMonitor_RectH.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
				}
				// For example, Minor 2021 with Build 502 passes, Minor 2021 with Build 501 fails,
				// and Minor 2022 passes with any build.
				if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
				{
					// The payload is the first feature name and the page name joined with an
					// underscore.
					byte[] btContent = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "HardwareMonitor"));
					// Array.Resize keeps the first 8 bytes of the shared command buffer and sets
					// its length to 8 plus the payload. The payload is then copied in from offset
					// 8, so any previous, longer payload is cut off.
					Array.Resize(ref DataCenter.CMD_ActionData, 8 + btContent.Length);
					Array.Copy(btContent, 0, DataCenter.CMD_ActionData, 8, btContent.Length);
					// The reply is stored in the ByteBuffer field, which other code can also read.
					ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

					if (ByteBuffer.Length == 1)
					{
						int res = ByteBuffer[0];
					}
				}
			}
		}

		/// <summary>
		/// Switches the LCD to the image/GIF page with the same save, hide and clear sequence as
		/// the hardware-monitor page, re-selects the current GIF item, and reports the page on
		/// newer SDK versions. HardwareMonitor_RectV and HardwareMonitor_RectH are not reset here,
		/// unlike in RdbHardwareMonitor_Checked.
		/// </summary>
		private void RdbGifImage_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (MainWindow_X.bInitial)
			{
				MainWindow_X.CurrentLCDPage = MainWindow_X.LCDPage.GifImg;
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);
				gridHardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
				gridGifImg.Visibility = System.Windows.Visibility.Visible;
				gridBanner.Visibility = System.Windows.Visibility.Hidden;
				gridClock.Visibility = System.Windows.Visibility.Hidden;
				gridWeather.Visibility = System.Windows.Visibility.Hidden;
				LCD_Video.Visibility = System.Windows.Visibility.Hidden;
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
				this._CGIFParseV.Stop();
				this.Canvas_CGIFParseV.Children.Clear();
				this.Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
				this._CGIFParseH.Stop();
				this.Canvas_CGIFParseH.Children.Clear();
				this.Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
				// Directions 1 and 3 use the horizontal list. Every other value, including ones
				// outside the expected set, uses the vertical list.
				switch (Panel_DirectionSetting.CurrentDirection)
				{
				case 1:
				case 3:
					// A valid CurrentGifIndex is 1 to Count minus 1, and position 0 is never
					// selected here. The false-then-true toggle re-raises Checked even when the
					// item is already checked.
					if (CurrentGifIndex > 0 && CurrentGifIndex < this.WrapPanelImgH.Children.Count)
					{
						(this.WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = new bool?(false);
						(this.WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = new bool?(true);
					}
					else
					{
						// An index out of range falls back to 1, and that value is kept even when
						// the list has only one child. For example, with Count 1 the index becomes
						// 1 and nothing is checked.
						this.CurrentGifIndex = 1;
						if (this.WrapPanelImgH.Children.Count > 1)
						{
							(this.WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = new bool?(false);
							(this.WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = new bool?(true);
						}
					}
					break;
				default:
					if (CurrentGifIndex > 0 && CurrentGifIndex < this.WrapPanelImgV.Children.Count)
					{
						(this.WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = new bool?(false);
						(this.WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = new bool?(true);
					}
					else
					{
						this.CurrentGifIndex = 1;
						if (this.WrapPanelImgV.Children.Count > 1)
						{
							(this.WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = new bool?(false);
							(this.WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = new bool?(true);
						}
					}
					break;
				}
				// Same version gate and command layout as RdbHardwareMonitor_Checked, with
				// "GifImage" as the page name.
				if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
				{
					byte[] btContent = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "GifImage"));
					Array.Resize(ref DataCenter.CMD_ActionData, 8 + btContent.Length);
					Array.Copy(btContent, 0, DataCenter.CMD_ActionData, 8, btContent.Length);
					ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
					if (ByteBuffer.Length == 1)
					{
						int res = ByteBuffer[0];
					}
				}
			}
		}
	}
}
