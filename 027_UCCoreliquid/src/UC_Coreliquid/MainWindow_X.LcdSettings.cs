/*
 * Drives the LCD settings part of MainWindow_X: choosing the display page (banner, clock,
 * weather), brightness, screen direction, the LCD on/off switch and a callback that closes an
 * image alarm. Each page handler does nothing until bInitial is true. It then saves the page name
 * with MainData.SetRegKey_LCD, shows only that page's grid, blanks the preview images and hardware
 * monitor images, and stops both GIF players. Selections are replayed by setting a radio button or
 * checkbox to the opposite state and back, which in WPF raises its Checked or Unchecked handler
 * even when the value ends up unchanged. Direction_Close moves the preview elements to match
 * Panel_DirectionSetting.CurrentDirection and, when that panel's bSave is set, sends the direction
 * and replays the current page. The banner and clock handlers also send a feature command through
 * CS_CommonAPI.C_Client.SendData, using the shared DataCenter.CMD_ActionData buffer, when the SDK
 * version is high enough.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Coreliquid
{
/// <summary>
/// MainWindow_X
/// </summary>
public partial class MainWindow_X : UserControl, IComponentConnector
{
	/// <summary>
	/// Switches the LCD to the banner page, clears what the other pages left on the preview, then
	/// reselects the current banner frame so its own Checked handler fills the preview.
	/// </summary>
	private void RdbBanner_Checked(object sender, RoutedEventArgs e)
	{
		if (this.bInitial)
		{
			this.CurrentLCDPage = MainWindow_X.LCDPage.Banner;
			// The enum's ToString is stored, so the registry value is the page name, for example
			// "Banner", not a number.
			MainData.SetRegKey_LCD("CurrentLCDPage", this.CurrentLCDPage.ToString());
			this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
			this.gridGifImg.Visibility = Visibility.Collapsed;
			this.gridBanner.Visibility = Visibility.Visible;
			this.gridClock.Visibility = Visibility.Collapsed;
			this.gridWeather.Visibility = Visibility.Collapsed;
			this.LCD_Video.Visibility = Visibility.Collapsed;
			this.LCD_previewV.Source = null;
			this.LCD_previewH.Source = null;
			this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
			this.HardwareMonitor_title.Source = null;
			this.HardwareMonitor_1.Source = null;
			this.HardwareMonitor_2.Source = null;
			this.HardwareMonitor_3.Source = null;
			this.HardwareMonitor_4.Source = null;
			this.HardwareMonitor_unit.Source = null;
			// Both GIF players are stopped and their canvases emptied so no frame from an earlier
			// GIF page stays on top of the banner preview.
			this._CGIFParseV.Stop();
			this.Canvas_CGIFParseV.Children.Clear();
			this.Canvas_CGIFParseV.Background = Brushes.Transparent;
			this._CGIFParseH.Stop();
			this.Canvas_CGIFParseH.Children.Clear();
			this.Canvas_CGIFParseH.Background = Brushes.Transparent;
			// Directions 1 and 3 use the horizontal banner panel and every other direction uses
			// the vertical one, the same split Direction_Close uses to show the H or V grids.
			int direction = this.Panel_DirectionSetting.CurrentDirection;
			if (direction == 1 || direction == 3)
			{
				// Only indexes from 1 to Count-1 are reused, and index 0 is never reused. Setting
				// IsChecked to false and then to true makes the frame's Checked handler run again
				// even if it was already checked.
				if (CurrentBannerIndex > 0 && CurrentBannerIndex < this.WrapPanelBannerH.Children.Count)
				{
					((this.WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH)?.rdbFrame).IsChecked = false;
					((this.WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH)?.rdbFrame).IsChecked = true;
				}
				else
				{
					// An out-of-range index, for example 0, or 7 in a panel of 5 children, falls
					// back to child 1, so the panel must hold at least two children.
					CurrentBannerIndex = 1;
					((this.WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH)?.rdbFrame).IsChecked = false;
					((this.WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH)?.rdbFrame).IsChecked = true;
				}
			}
			else if (CurrentBannerIndex > 0 && CurrentBannerIndex < this.WrapPanelBannerV.Children.Count)
			{
				((this.WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV)?.rdbFrame).IsChecked = false;
				((this.WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV)?.rdbFrame).IsChecked = true;
			}
			else
			{
				CurrentBannerIndex = 1;
				((this.WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV)?.rdbFrame).IsChecked = false;
				((this.WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV)?.rdbFrame).IsChecked = true;
			}
			// The version gate passes when Minor is above 2021, or when Minor is 2021 and Build is
			// at least 502. For example, 2021.501 fails, while 2021.502 and 2022.0 pass.
			bool flag = DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502);
			if (flag)
			{
				// The payload is "<FeatureName[0]>_Banner" in UTF-8. If FeatureName[0] were "Lcd",
				// that is 10 bytes, and the buffer becomes 18 bytes long.
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "Banner"));
				// Array.Resize keeps the existing first 8 bytes of the shared static buffer and
				// replaces its reference. The text then always starts at offset 8, after that
				// header.
				Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
				Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
				// The reply is kept in ByteBuffer, and only a one-byte reply is read.
				this.ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
				if (this.ByteBuffer.Length == 1)
				{
					byte data = this.ByteBuffer[0];
				}
			}
		}
	}

	/// <summary>
	/// Switches the LCD to the clock page. Unlike the banner handler, it also stops the banner text
	/// preview, then reselects the saved clock style.
	/// </summary>
	private void RdbClock_Checked(object sender, RoutedEventArgs e)
	{
		if (this.bInitial)
		{
			this.CurrentLCDPage = MainWindow_X.LCDPage.Clock;
			MainData.SetRegKey_LCD("CurrentLCDPage", this.CurrentLCDPage.ToString());
			this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
			this.gridGifImg.Visibility = Visibility.Collapsed;
			this.gridBanner.Visibility = Visibility.Collapsed;
			this.gridClock.Visibility = Visibility.Visible;
			this.gridWeather.Visibility = Visibility.Collapsed;
			this.LCD_Video.Visibility = Visibility.Collapsed;
			this.BannerTextStopPreview();
			this.LCD_previewV.Source = null;
			this.LCD_previewH.Source = null;
			this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
			this.HardwareMonitor_title.Source = null;
			this.HardwareMonitor_1.Source = null;
			this.HardwareMonitor_2.Source = null;
			this.HardwareMonitor_3.Source = null;
			this.HardwareMonitor_4.Source = null;
			this.HardwareMonitor_unit.Source = null;
			this._CGIFParseV.Stop();
			this.Canvas_CGIFParseV.Children.Clear();
			this.Canvas_CGIFParseV.Background = Brushes.Transparent;
			this._CGIFParseH.Stop();
			this.Canvas_CGIFParseH.Children.Clear();
			this.Canvas_CGIFParseH.Background = Brushes.Transparent;
			// Only clock types 1 to 5 are reselected. Any other value leaves no clock radio button
			// replayed, so the preview stays blank.
			int currentClockType = this.CurrentClockType;
			switch (currentClockType)
			{
				case 1:
					this.rdbDefaultClockV1.IsChecked = false;
					this.rdbDefaultClockV1.IsChecked = true;
					break;
				case 2:
					this.rdbDefaultClockV2.IsChecked = false;
					this.rdbDefaultClockV2.IsChecked = true;
					break;
				case 3:
					this.rdbDefaultClockV3.IsChecked = false;
					this.rdbDefaultClockV3.IsChecked = true;
					break;
				case 4:
					this.rdbDefaultClockV4.IsChecked = false;
					this.rdbDefaultClockV4.IsChecked = true;
					break;
				case 5:
					this.rdbDefaultClockV5.IsChecked = false;
					this.rdbDefaultClockV5.IsChecked = true;
					break;
			}
			// Uses the same version gate as the banner page. Only the payload suffix changes to
			// "Clock".
			bool flag = DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502);
			if (flag)
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "Clock"));
				Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
				Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
				this.ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
				if (this.ByteBuffer.Length == 1)
				{
					byte data = this.ByteBuffer[0];
				}
			}
		}
	}

	/// <summary>
	/// Switches the LCD to the weather page. The weather content itself comes from the weather
	/// checkbox handlers.
	/// </summary>
	private void RdbWeather_Checked(object sender, RoutedEventArgs e)
	{
		if (this.bInitial)
		{
			this.CurrentLCDPage = MainWindow_X.LCDPage.Weather;
			MainData.SetRegKey_LCD("CurrentLCDPage", this.CurrentLCDPage.ToString());
			this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
			this.gridGifImg.Visibility = Visibility.Collapsed;
			this.gridBanner.Visibility = Visibility.Collapsed;
			this.gridClock.Visibility = Visibility.Collapsed;
			this.gridWeather.Visibility = Visibility.Visible;
			this.LCD_Video.Visibility = Visibility.Collapsed;
			this.BannerTextStopPreview();
			this.LCD_previewV.Source = null;
			this.LCD_previewH.Source = null;
			this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
			this.HardwareMonitor_title.Source = null;
			this.HardwareMonitor_1.Source = null;
			this.HardwareMonitor_2.Source = null;
			this.HardwareMonitor_3.Source = null;
			this.HardwareMonitor_4.Source = null;
			this.HardwareMonitor_unit.Source = null;
			this._CGIFParseV.Stop();
			this.Canvas_CGIFParseV.Children.Clear();
			this.Canvas_CGIFParseV.Background = Brushes.Transparent;
			this._CGIFParseH.Stop();
			this.Canvas_CGIFParseH.Children.Clear();
			this.Canvas_CGIFParseH.Background = Brushes.Transparent;
			// Calls the checkbox handler that matches its current state, passing null sender and
			// args. A null IsChecked counts as false, so it takes the Unchecked path.
			if (this.ckbWeather.IsChecked.GetValueOrDefault())
			{
				this.CkbWeather_Checked(null, null);
				return;
			}
			this.CkbWeather_Unchecked(null, null);
		}
	}

	/// <summary>
	/// Stores the raw brightness step in TempBright and labels the button with ten times that
	/// value. For example, 7 shows as the brightness resource text followed by "70%"; if the
	/// resource is missing, the as-cast gives null and only the percentage shows.
	/// </summary>
	public void SetButtonBrightness(int value)
	{
		this.TempBright = value;
		this.Button_Brightness.Content = this.TryFindResource("CoreliquidStringBrightness") as string + (value * 10).ToString() + "%";
	}

	/// <summary>
	/// Cancel discards the slider change by moving the slider back to the saved CurrentBright;
	/// nothing is written.
	/// </summary>
	private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
	{
		this.Slider_Brightness.SetFeedBackValue(this.CurrentBright);
	}

	/// <summary>
	/// Convert.ToInt32 rounds the slider's double to the nearest even value on a tie, so 6.5
	/// becomes 6 and 7.5 becomes 8. The result is then saved, shown on the button, written to the
	/// registry and sent.
	/// </summary>
	private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
	{
		this.CurrentBright = Convert.ToInt32(this.Slider_Brightness._slider.Value);
		this.SetButtonBrightness(this.CurrentBright);
		MainData.SetRegKey_LCD("Brightness", this.CurrentBright);
		MainData.SetSBrightness(this.CurrentBright.ToString());
	}

	/// <summary>
	/// Toggles the brightness slider panel, so a second click hides it again.
	/// </summary>
	private void Button_Brightness_Click(object sender, RoutedEventArgs e)
	{
		if (this.gridSlider_Brightness.Visibility == Visibility.Visible)
		{
			this.gridSlider_Brightness.Visibility = Visibility.Collapsed;
			return;
		}
		this.gridSlider_Brightness.Visibility = Visibility.Visible;
	}

	/// <summary>
	/// The children are cleared before adding, because adding the same panel to the collection
	/// twice would throw. initial() runs first so the panel opens showing its current state.
	/// </summary>
	private void Button_Direction_Click(object sender, RoutedEventArgs e)
	{
		this.Panel_DirectionSetting.initial();
		this.Canvas_Direction.Children.Clear();
		this.Canvas_Direction.Children.Add(this.Panel_DirectionSetting);
		this.Panel_DirectionSetting.Visibility = Visibility.Visible;
		this.Canvas_Direction.Visibility = Visibility.Visible;
	}

	/// <summary>
	/// Applies the chosen direction. Directions 0 and 2 use the portrait layout (186 wide by 248
	/// high) and move only the V previews. Direction 3, and any value other than 0, 2 or 3, uses
	/// the landscape layout (248 by 186) and moves only the H previews.
	/// </summary>
	public void Direction_Close()
	{
		this.Canvas_Direction.Visibility = Visibility.Hidden;
		int currentDirection = this.Panel_DirectionSetting.CurrentDirection;
		if (currentDirection != 2)
		{
			if (currentDirection != 3)
			{
				if (currentDirection != 0)
				{
					this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_x_right.png"));
					this.LCD_previewH.Margin = new Thickness(265.0, 987.0, 0.0, 0.0);
					this.Canvas_CGIFParseH.Margin = new Thickness(265.0, 987.0, 0.0, 0.0);
					this.LCD_Video.Width = 248.0;
					this.LCD_Video.Height = 186.0;
					this.LCD_Video.Margin = new Thickness(265.0, 987.0, 0.0, 0.0);
				}
				else
				{
					this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_x_down.png"));
					this.LCD_previewV.Margin = new Thickness(335.0, 915.0, 0.0, 0.0);
					this.Canvas_CGIFParseV.Margin = new Thickness(335.0, 915.0, 0.0, 0.0);
					this.LCD_Video.Width = 186.0;
					this.LCD_Video.Height = 248.0;
					this.LCD_Video.Margin = new Thickness(335.0, 915.0, 0.0, 0.0);
				}
			}
			else
			{
				this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_x_left.png"));
				this.LCD_previewH.Margin = new Thickness(347.0, 987.0, 0.0, 0.0);
				this.Canvas_CGIFParseH.Margin = new Thickness(347.0, 987.0, 0.0, 0.0);
				this.LCD_Video.Width = 248.0;
				this.LCD_Video.Height = 186.0;
				this.LCD_Video.Margin = new Thickness(347.0, 987.0, 0.0, 0.0);
			}
		}
		else
		{
			this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_x_up.png"));
			this.LCD_previewV.Margin = new Thickness(335.0, 997.0, 0.0, 0.0);
			this.Canvas_CGIFParseV.Margin = new Thickness(335.0, 997.0, 0.0, 0.0);
			this.LCD_Video.Width = 186.0;
			this.LCD_Video.Height = 248.0;
			this.LCD_Video.Margin = new Thickness(335.0, 997.0, 0.0, 0.0);
		}
		// The direction is written to the registry only after start-up, so applying the saved
		// direction during load does not write it back.
		if (this.bInitial)
		{
			MainData.SetRegKey_LCD("Direction", this.Panel_DirectionSetting.CurrentDirection);
		}
		// Grid visibility is chosen by a second test: 1 and 3 show the horizontal grids, and every
		// other value shows the vertical ones.
		currentDirection = this.Panel_DirectionSetting.CurrentDirection;
		if (currentDirection != 1)
		{
			if (currentDirection != 3)
			{
				this.gridHardwareMonitorV.Visibility = Visibility.Visible;
				this.gridGifImgV.Visibility = Visibility.Visible;
				this.gridBannerV.Visibility = Visibility.Visible;
				this.gridClockV.Visibility = Visibility.Visible;
				this.gridHardwareMonitorH.Visibility = Visibility.Collapsed;
				this.gridGifImgH.Visibility = Visibility.Collapsed;
				this.gridBannerH.Visibility = Visibility.Collapsed;
				this.gridClockH.Visibility = Visibility.Collapsed;
				this.LCD_previewV.Visibility = Visibility.Visible;
				this.LCD_previewH.Visibility = Visibility.Collapsed;
				this.Canvas_CGIFParseV.Visibility = Visibility.Visible;
				this.Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
				this.tbxBannerText.Width = 184.0;
				this.tbxBannerText2.Width = 184.0;
				this.tbxBannerText.Margin = new Thickness(2300.0, 923.0, 0.0, 0.0);
				this.tbxBannerText_Copy.Width = 184.0;
				this.tbxBannerText_Copy.Height = 222.0;
				this.tbxBannerText_Copy.Margin = new Thickness(2300.0, 923.0, 0.0, 0.0);
				// The banner text canvas copies the V preview margin set above, so it overlays the
				// preview; this has to come after that margin is set.
				this.canLCD_BannerTextpreviewV.Margin = new Thickness(this.LCD_previewV.Margin.Left, this.LCD_previewV.Margin.Top, this.LCD_previewV.Margin.Right, this.LCD_previewV.Margin.Bottom);
			}
			else
			{
				this.gridHardwareMonitorH.Visibility = Visibility.Visible;
				this.gridGifImgH.Visibility = Visibility.Visible;
				this.gridBannerH.Visibility = Visibility.Visible;
				this.gridClockH.Visibility = Visibility.Visible;
				this.gridHardwareMonitorV.Visibility = Visibility.Collapsed;
				this.gridGifImgV.Visibility = Visibility.Collapsed;
				this.gridBannerV.Visibility = Visibility.Collapsed;
				this.gridClockV.Visibility = Visibility.Collapsed;
				this.LCD_previewV.Visibility = Visibility.Collapsed;
				this.LCD_previewH.Visibility = Visibility.Visible;
				this.Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
				this.Canvas_CGIFParseH.Visibility = Visibility.Visible;
				this.tbxBannerText.Width = 218.0;
				this.tbxBannerText2.Width = 218.0;
				this.tbxBannerText.Margin = new Thickness(2280.0, 923.0, 0.0, 0.0);
				this.tbxBannerText_Copy.Width = 218.0;
				this.tbxBannerText_Copy.Height = 152.0;
				this.tbxBannerText_Copy.Margin = new Thickness(2280.0, 923.0, 0.0, 0.0);
				// The same overlay rule applies in landscape, using the H preview's margin.
				this.canLCD_BannerTextpreviewH.Margin = new Thickness(this.LCD_previewH.Margin.Left, this.LCD_previewH.Margin.Top, this.LCD_previewH.Margin.Right, this.LCD_previewH.Margin.Bottom);
			}
		}
		else
		{
			this.gridHardwareMonitorH.Visibility = Visibility.Visible;
			this.gridGifImgH.Visibility = Visibility.Visible;
			this.gridBannerH.Visibility = Visibility.Visible;
			this.gridClockH.Visibility = Visibility.Visible;
			this.gridHardwareMonitorV.Visibility = Visibility.Collapsed;
			this.gridGifImgV.Visibility = Visibility.Collapsed;
			this.gridBannerV.Visibility = Visibility.Collapsed;
			this.gridClockV.Visibility = Visibility.Collapsed;
			this.LCD_previewV.Visibility = Visibility.Collapsed;
			this.LCD_previewH.Visibility = Visibility.Visible;
			this.Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
			this.Canvas_CGIFParseH.Visibility = Visibility.Visible;
			this.tbxBannerText.Width = 218.0;
			this.tbxBannerText2.Width = 218.0;
			this.tbxBannerText.Margin = new Thickness(2280.0, 923.0, 0.0, 0.0);
			this.tbxBannerText_Copy.Width = 218.0;
			this.tbxBannerText_Copy.Height = 152.0;
			this.tbxBannerText_Copy.Margin = new Thickness(2280.0, 923.0, 0.0, 0.0);
			this.canLCD_BannerTextpreviewH.Margin = new Thickness(this.LCD_previewH.Margin.Left, this.LCD_previewH.Margin.Top, this.LCD_previewH.Margin.Right, this.LCD_previewH.Margin.Bottom);
		}
		// Only a saved direction change is sent to the device and triggers a redraw of the current
		// page in the new orientation.
		if (this.Panel_DirectionSetting.bSave)
		{
			MainData.SetSDirection(this.Panel_DirectionSetting.CurrentDirection.ToString());
			// The previews are kept only when the clock radio button is exactly true; false or
			// null clears them. This keeps the clock preview if CurrentClockType is outside 1 to
			// 5.
			bool? flag = this.rdbClock.IsChecked;
			bool flag2 = true;
			if (!((flag.GetValueOrDefault() == flag2) & (flag != null)))
			{
				this.LCD_previewV.Source = null;
				this.LCD_previewH.Source = null;
			}
			this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
			this.HardwareMonitor_title.Source = null;
			this.HardwareMonitor_1.Source = null;
			this.HardwareMonitor_2.Source = null;
			this.HardwareMonitor_3.Source = null;
			this.HardwareMonitor_4.Source = null;
			this.HardwareMonitor_unit.Source = null;
			this._CGIFParseV.Stop();
			this.Canvas_CGIFParseV.Children.Clear();
			this.Canvas_CGIFParseV.Background = Brushes.Transparent;
			this._CGIFParseH.Stop();
			this.Canvas_CGIFParseH.Children.Clear();
			this.Canvas_CGIFParseH.Background = Brushes.Transparent;
			// Both V and H items are reselected because the page's content exists in both
			// orientations and only one set is visible.
			switch (this.CurrentLCDPage)
			{
				// Each GIF player is stopped and its canvas cleared before a new CGIFParse
				// replaces it, so the old animation cannot keep drawing on the canvas. The default
				// GIF paths include MainData.sS_SP.
				case MainWindow_X.LCDPage.GifImg:
					(this.WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
					(this.WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
					(this.WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
					(this.WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
					this.LCD_Video.Visibility = Visibility.Collapsed;
					this._CGIFParseV.Stop();
					this.Canvas_CGIFParseV.Children.Clear();
					this._CGIFParseV = new CGIFParse();
					this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_02.gif", this.Canvas_CGIFParseV, false, true, 10);
					this._CGIFParseV.Start();
					this._CGIFParseH.Stop();
					this.Canvas_CGIFParseH.Children.Clear();
					this._CGIFParseH = new CGIFParse();
					this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif", this.Canvas_CGIFParseH, false, true, 10);
					this._CGIFParseH.Start();
					break;
				// The banner preview is reset to child 1 of each panel, whatever
				// CurrentBannerIndex holds, and shows that child's ImgView image.
				case MainWindow_X.LCDPage.Banner:
					(this.WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
					(this.WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
					(this.WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
					(this.WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
					this.LCD_previewV.Source = (this.WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).ImgView.Source;
					this.LCD_previewH.Source = (this.WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).ImgView.Source;
					break;
				// The preview takes the DefaultClockV and DefaultClockH image whose number matches
				// CurrentClockType, for example 3 uses DefaultClockV3 and DefaultClockH3. Other
				// values leave the sources unchanged.
				case MainWindow_X.LCDPage.Clock:
					{
						int num = this.CurrentClockType;
						if (num != 1)
						{
							if (num != 2)
							{
								if (num != 3)
								{
									if (num != 4)
									{
										if (num == 5)
										{
											this.LCD_previewV.Source = this.DefaultClockV5.Source;
											this.LCD_previewH.Source = this.DefaultClockH5.Source;
										}
									}
									else
									{
										this.LCD_previewV.Source = this.DefaultClockV4.Source;
										this.LCD_previewH.Source = this.DefaultClockH4.Source;
									}
								}
								else
								{
									this.LCD_previewV.Source = this.DefaultClockV3.Source;
									this.LCD_previewH.Source = this.DefaultClockH3.Source;
								}
							}
							else
							{
								this.LCD_previewV.Source = this.DefaultClockV2.Source;
								this.LCD_previewH.Source = this.DefaultClockH2.Source;
							}
						}
						else
						{
							this.LCD_previewV.Source = this.DefaultClockV1.Source;
							this.LCD_previewH.Source = this.DefaultClockH1.Source;
						}
						break;
					}
				// A checked box goes false then true, which fires Unchecked then Checked.
				// Otherwise it goes true then false, which fires Checked and then Unchecked and
				// leaves it unchecked, including when it was null.
				case MainWindow_X.LCDPage.Weather:
					{
						flag = this.ckbWeather.IsChecked;
						bool flag3 = true;
						if (flag.GetValueOrDefault() == flag3 & flag != null)
						{
							this.ckbWeather.IsChecked = false;
							this.ckbWeather.IsChecked = true;
						}
						else
						{
							this.ckbWeather.IsChecked = true;
							this.ckbWeather.IsChecked = false;
						}
						break;
					}
			}
		}
	}

	/// <summary>
	/// Turns the LCD on, enables brightness and direction, saves the switch state and resends the
	/// slider's brightness. The checkbox stays disabled for about 100 ms to block rapid
	/// re-toggling.
	/// </summary>
	private void CkbLCD_Checked(object sender, RoutedEventArgs e)
	{
		if (this.bInitial)
		{
			this.ckbLCD.IsEnabled = false;
			this.Button_Brightness.IsEnabled = true;
			this.Button_Direction.IsEnabled = true;
			MainData.SetRegKey_LCD("LCD_Switch", "True");
			MainData.SetSBrightness(this.Slider_Brightness._slider.Value.ToString());
			Task.Factory.StartNew(delegate()
			{
				System.Threading.Thread.Sleep(100);
				// The re-enable is posted through the dispatcher because the delay runs on a pool
				// thread, which cannot touch WPF controls.
				Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.ckbLCD.IsEnabled = true;
				}), Array.Empty<object>());
			});
		}
	}

	/// <summary>
	/// Turns the LCD off by sending brightness "0" instead of a separate off command. It also hides
	/// and disables the brightness and direction controls, using the same 100 ms lockout as
	/// switching on.
	/// </summary>
	private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
	{
		if (this.bInitial)
		{
			this.ckbLCD.IsEnabled = false;
			this.gridSlider_Brightness.Visibility = Visibility.Collapsed;
			this.Button_Brightness.IsEnabled = false;
			this.Button_Direction.IsEnabled = false;
			MainData.SetRegKey_LCD("LCD_Switch", "False");
			MainData.SetSBrightness("0");
			Task.Factory.StartNew(delegate()
			{
				System.Threading.Thread.Sleep(100);
				Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.ckbLCD.IsEnabled = true;
				}), Array.Empty<object>());
			});
		}
	}

	/// <summary>
	/// Hides the direction canvas and records bDelete in bReplaceOldest before anything else. Only
	/// when bDelete is true does "Image" show the add-image popup and "Banner" open the banner file
	/// dialog flow; other function names do nothing more.
	/// </summary>
	public void CloseImageAlarm(string function, string direction, bool bDelete)
	{
		this.Canvas_Direction.Visibility = Visibility.Hidden;
		this.bReplaceOldest = bDelete;
		if (bDelete)
		{
			if (!(function == "Image"))
			{
				if (!(function == "Banner"))
				{
					return;
				}
			}
			else
			{
				this.Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
				return;
			}
			this.OpenBannerFile();
		}
	}
}
}
