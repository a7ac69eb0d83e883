/*
 * Drives the LCD page radio buttons and the brightness and direction controls of this user
 * control. Each page handler acts only when bInitial is set. It stores the chosen page in the
 * registry, shows that page's grid and hides the other three, and stops and empties both GIF
 * canvases. It then passes the current selection to MainData and rebuilds the vertical and
 * horizontal previews from whichever radio buttons are checked. On a new enough SDK it also sends
 * the feature and page name through C_Client with code 9999. The brightness methods build the
 * button label from the slider, and one of them also saves the value and passes it on with the
 * current direction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using DPISetting;

namespace UC_Dynamic
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : UserControl
	{
		/// <summary>
		/// Switches the LCD to the GIF page and rebuilds both previews from the checked GIF radio
		/// buttons.
		/// </summary>
		private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
		{
			// When bInitial is false the event is ignored entirely, so no registry write, preview
			// change or SDK message happens.
			if (bInitial)
			{
				CurrentLCDPage = LCDPage.GifImg;
				// Stores the enum name as a string, so this page is saved as "GifImg".
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);

				gridHardwareMonitor.Visibility = Visibility.Collapsed;
				gridGifImg.Visibility = Visibility.Visible;
				gridBanner.Visibility = Visibility.Collapsed;
				gridClock.Visibility = Visibility.Collapsed;

				// Both previews and both animations are reset first, so nothing from the previous
				// page stays on screen when the new selection draws only one orientation or none.
				LCD_previewV.Source = null;
				LCD_previewH.Source = null;

				#region v
				_CGIFParseV.Stop();
				Canvas_CGIFParseV.Children.Clear();
				Canvas_CGIFParseV.Background = Brushes.Transparent;
				_CGIFParseH.Stop();
				Canvas_CGIFParseH.Children.Clear();
				Canvas_CGIFParseH.Background = Brushes.Transparent;

				// Indexes 0 through 5 select a built-in GIF. Anything else, such as -1 or 6, falls
				// to SetShowProfile("Gif").
				if (CurrentGifIndex >= 0 && CurrentGifIndex <= 5)
				{
					MainData.SetGifDefault(CurrentGifIndex);
				}
				else
				{
					MainData.SetShowProfile("Gif");
				}

				// For default slots 1 to 3 the vertical preview is an animation drawn into the
				// canvas. The old parser is stopped and the canvas cleared before a new CGIFParse
				// is created and started, so only one animation draws there.
				if (rdbDefaultGifImgV1.IsChecked == true)
				{
					LCD_previewV.Source = null;
					_CGIFParseV.Stop();
					Canvas_CGIFParseV.Children.Clear();
					_CGIFParseV = new CGIFParse();
					// When ModelIndex is 50 the first default slot loads v_gif_04 instead of
					// v_gif_01.
					if (MainData.ModelIndex == 50)
					{
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
					}
					else
					{
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
					}

					_CGIFParseV.Start();
				}

				if (rdbDefaultGifImgV2.IsChecked == true)
				{
					LCD_previewV.Source = null;
					_CGIFParseV.Stop();
					Canvas_CGIFParseV.Children.Clear();
					_CGIFParseV = new CGIFParse();
					_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_02.gif", Canvas_CGIFParseV, false, true, 10);
					_CGIFParseV.Start();
				}

				if (rdbDefaultGifImgV3.IsChecked == true)
				{
					LCD_previewV.Source = null;
					_CGIFParseV.Stop();
					Canvas_CGIFParseV.Children.Clear();
					_CGIFParseV = new CGIFParse();
					_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_03.gif", Canvas_CGIFParseV, false, true, 10);
					_CGIFParseV.Start();
				}

				// Default slots 4 to 6 and all profile slots show a still image copied from the
				// matching thumbnail's Source, and no animation is started.
				if (rdbDefaultGifImgV4.IsChecked == true)
				{
					LCD_previewV.Source = DefaultGifImgV4.Source;
				}

				if (rdbDefaultGifImgV5.IsChecked == true)
				{
					LCD_previewV.Source = DefaultGifImgV5.Source;
				}

				if (rdbDefaultGifImgV6.IsChecked == true)
				{
					LCD_previewV.Source = DefaultGifImgV6.Source;
				}


				// Each button is tested separately, so if several were checked the last matching
				// test would decide the preview.
				if (rdbProfileGifImgV1.IsChecked == true)
				{
					LCD_previewV.Source = ProfileGifImgV1.Source;
				}
				if (rdbProfileGifImgV2.IsChecked == true)
				{
					LCD_previewV.Source = ProfileGifImgV2.Source;
				}
				if (rdbProfileGifImgV3.IsChecked == true)
				{
					LCD_previewV.Source = ProfileGifImgV3.Source;
				}
				if (rdbProfileGifImgV4.IsChecked == true)
				{
					LCD_previewV.Source = ProfileGifImgV4.Source;
				}
				if (rdbProfileGifImgV5.IsChecked == true)
				{
					LCD_previewV.Source = ProfileGifImgV5.Source;
				}
				if (rdbProfileGifImgV6.IsChecked == true)
				{
					LCD_previewV.Source = ProfileGifImgV6.Source;
				}
				#endregion

				#region h
				// Unlike the vertical branch, horizontal default slots 1 to 3 set the still
				// preview and also start an animation on the canvas.
				if (rdbDefaultGifImgH1.IsChecked == true)
				{
					LCD_previewH.Source = DefaultGifImgH1.Source;
					_CGIFParseH.Stop();
					Canvas_CGIFParseH.Children.Clear();
					_CGIFParseH = new CGIFParse();

					// As with the vertical preview, ModelIndex 50 swaps h_gif_01 for h_gif_04.
					if (MainData.ModelIndex == 50)
					{
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
					}
                    else
					{
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
					}

					_CGIFParseH.Start();
				}
				if (rdbDefaultGifImgH2.IsChecked == true)
				{
					LCD_previewH.Source = DefaultGifImgH2.Source;
					_CGIFParseH.Stop();
					Canvas_CGIFParseH.Children.Clear();
					_CGIFParseH = new CGIFParse();
					_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_02.gif", Canvas_CGIFParseH, false, true, 10);
					_CGIFParseH.Start();
				}
				if (rdbDefaultGifImgH3.IsChecked == true)
				{
					LCD_previewH.Source = DefaultGifImgH3.Source;
					_CGIFParseH.Stop();
					Canvas_CGIFParseH.Children.Clear();
					_CGIFParseH = new CGIFParse();
					_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_03.gif", Canvas_CGIFParseH, false, true, 10);
					_CGIFParseH.Start();
				}

				if (rdbDefaultGifImgH4.IsChecked == true)
				{
					LCD_previewH.Source = DefaultGifImgH4.Source;
				}

				if (rdbDefaultGifImgH5.IsChecked == true)
				{
					LCD_previewH.Source = DefaultGifImgH5.Source;
				}

				if (rdbDefaultGifImgH6.IsChecked == true)
				{
					LCD_previewH.Source = DefaultGifImgH6.Source;
				}


				if (rdbProfileGifImgH1.IsChecked == true)
				{
					LCD_previewH.Source = ProfileGifImgH1.Source;
				}
				if (rdbProfileGifImgH2.IsChecked == true)
				{
					LCD_previewH.Source = ProfileGifImgH2.Source;
				}
				if (rdbProfileGifImgH3.IsChecked == true)
				{
					LCD_previewH.Source = ProfileGifImgH3.Source;
				}
				if (rdbProfileGifImgH4.IsChecked == true)
				{
					LCD_previewH.Source = ProfileGifImgH4.Source;
				}
				if (rdbProfileGifImgH5.IsChecked == true)
				{
					LCD_previewH.Source = ProfileGifImgH5.Source;
				}
				if (rdbProfileGifImgH6.IsChecked == true)
				{
					LCD_previewH.Source = ProfileGifImgH6.Source;
				}
				#endregion

				// The page message is sent only for SDK version 2021.502 or later: Minor 2021 with
				// Build 501 skips it, while any Minor above 2021 sends it.
				if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
				{
					#region LCD preview - switch to specific screen when user changes features
					//FeatureName	GifImage	string
					byte[] bytesData = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "GifImage"));
					// Array.Resize keeps the first 8 bytes of the shared command buffer and cuts
					// or grows the rest to fit the name. For example, a 9-byte string such as
					// "X_GifImage" makes the array 17 bytes long with the text at offsets 8 to 16.
					Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytesData.Length);
					Array.Copy(bytesData, 0, DataCenter.CMD_ActionData, 8, bytesData.Length);
					// The reply is kept in the ByteBuffer field, replacing whatever the previous
					// command returned.
					ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
					if (ByteBuffer.Length == 1)
					{
						var a = ByteBuffer[0];
					}
					#endregion
				}
			}
		}

		/// <summary>
		/// Switches the LCD to the Banner page. It follows the same reset, registry and message
		/// steps as the GIF handler, but banners are always still images.
		/// </summary>
		private void RdbBanner_Checked(object sender, RoutedEventArgs e)
		{
			if (bInitial)
			{
				CurrentLCDPage = LCDPage.Banner;
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);

				gridHardwareMonitor.Visibility = Visibility.Collapsed;
				gridGifImg.Visibility = Visibility.Collapsed;
				gridBanner.Visibility = Visibility.Visible;
				gridClock.Visibility = Visibility.Collapsed;

				LCD_previewV.Source = null;
				LCD_previewH.Source = null;

				#region v
				_CGIFParseV.Stop();
				Canvas_CGIFParseV.Children.Clear();
				Canvas_CGIFParseV.Background = Brushes.Transparent;
				_CGIFParseH.Stop();
				Canvas_CGIFParseH.Children.Clear();
				Canvas_CGIFParseH.Background = Brushes.Transparent;

				// Banner indexes 0 to 3 are built-in banners. Index -1 is treated as built-in
				// banner 0, and any other value is shown as a profile.
				switch (CurrentBannerIndex)
				{
					case 0:
					case 1:
					case 2:
					case 3:
						MainData.SetBannerDefault(CurrentBannerIndex);
						break;
					// Besides selecting banner 0, this checks the first default button for both
					// orientations, so the preview code below finds a selection.
					case -1://default
						MainData.SetBannerDefault(0);
						rdbDefaultBannerImgV1.IsChecked = true;
						rdbDefaultBannerImgH1.IsChecked = true;
						break;
					default:
						MainData.SetShowProfile("Banner");
						break;
				}

				// Vertical banner preview: four default slots and six profile slots, each copying
				// its thumbnail's Source.
				if (rdbDefaultBannerImgV1.IsChecked == true)
				{
					LCD_previewV.Source = DefaultBannerImgV1.Source;
				}

				if (rdbDefaultBannerImgV2.IsChecked == true)
				{
					LCD_previewV.Source = DefaultBannerImgV2.Source;
				}

				if (rdbDefaultBannerImgV3.IsChecked == true)
				{
					LCD_previewV.Source = DefaultBannerImgV3.Source;
				}

				if (rdbDefaultBannerImgV4.IsChecked == true)
				{
					LCD_previewV.Source = DefaultBannerImgV4.Source;
				}

				if (rdbProfileBannerImgV1.IsChecked == true)
				{
					LCD_previewV.Source = ProfileBannerImgV1.Source;
				}
				if (rdbProfileBannerImgV2.IsChecked == true)
				{
					LCD_previewV.Source = ProfileBannerImgV2.Source;
				}
				if (rdbProfileBannerImgV3.IsChecked == true)
				{
					LCD_previewV.Source = ProfileBannerImgV3.Source;
				}
				if (rdbProfileBannerImgV4.IsChecked == true)
				{
					LCD_previewV.Source = ProfileBannerImgV4.Source;
				}
				if (rdbProfileBannerImgV5.IsChecked == true)
				{
					LCD_previewV.Source = ProfileBannerImgV5.Source;
				}
				if (rdbProfileBannerImgV6.IsChecked == true)
				{
					LCD_previewV.Source = ProfileBannerImgV6.Source;
				}
				#endregion

				#region h
				// Horizontal banner preview, with the same slots as the vertical one.
				if (rdbDefaultBannerImgH1.IsChecked == true)
				{
					LCD_previewH.Source = DefaultBannerImgH1.Source;
				}

				if (rdbDefaultBannerImgH2.IsChecked == true)
				{
					LCD_previewH.Source = DefaultBannerImgH2.Source;
				}

				if (rdbDefaultBannerImgH3.IsChecked == true)
				{
					LCD_previewH.Source = DefaultBannerImgH3.Source;
				}

				if (rdbDefaultBannerImgH4.IsChecked == true)
				{
					LCD_previewH.Source = DefaultBannerImgH4.Source;
				}

				if (rdbProfileBannerImgH1.IsChecked == true)
				{
					LCD_previewH.Source = ProfileBannerImgH1.Source;
				}
				if (rdbProfileBannerImgH2.IsChecked == true)
				{
					LCD_previewH.Source = ProfileBannerImgH2.Source;
				}
				if (rdbProfileBannerImgH3.IsChecked == true)
				{
					LCD_previewH.Source = ProfileBannerImgH3.Source;
				}
				if (rdbProfileBannerImgH4.IsChecked == true)
				{
					LCD_previewH.Source = ProfileBannerImgH4.Source;
				}
				if (rdbProfileBannerImgH5.IsChecked == true)
				{
					LCD_previewH.Source = ProfileBannerImgH5.Source;
				}
				if (rdbProfileBannerImgH6.IsChecked == true)
				{
					LCD_previewH.Source = ProfileBannerImgH6.Source;
				}
				#endregion

				// Same version gate and buffer layout as the GIF handler, with "Banner" as the
				// page name.
				if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
				{
					#region LCD preview - switch to specific screen when user changes features
					//FeatureName	Banner	string
					byte[] bytesData = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "Banner"));
					Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytesData.Length);
					Array.Copy(bytesData, 0, DataCenter.CMD_ActionData, 8, bytesData.Length);
					ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
					if (ByteBuffer.Length == 1)
					{
						var a = ByteBuffer[0];
					}
					#endregion
				}
			}
		}
		/// <summary>
		/// Switches the LCD to the Clock page. No preview image is set here, and the clock radio
		/// buttons are re-checked so their own handlers run.
		/// </summary>
		private void RdbClock_Checked(object sender, RoutedEventArgs e)
		{
			if (bInitial)
			{
				CurrentLCDPage = LCDPage.Clock;
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);

				gridHardwareMonitor.Visibility = Visibility.Collapsed;
				gridGifImg.Visibility = Visibility.Collapsed;
				gridBanner.Visibility = Visibility.Collapsed;
				gridClock.Visibility = Visibility.Visible;

				LCD_previewV.Source = null;
				LCD_previewH.Source = null;

				#region v
				// The clock page uses neither GIF canvas, so both are left stopped, empty and
				// transparent.
				_CGIFParseV.Stop();
				Canvas_CGIFParseV.Children.Clear();
				Canvas_CGIFParseV.Background = Brushes.Transparent;
				_CGIFParseH.Stop();
				Canvas_CGIFParseH.Children.Clear();
				Canvas_CGIFParseH.Background = Brushes.Transparent;


				#endregion

				// CurrentClockType counts from 1 while SetClockStyle counts from 0, so clock type
				// 2 sends style 1.
				MainData.SetClockStyle(CurrentClockType - 1);
				// A value outside 1 to 3 matches no case, so no clock button is re-checked.
				switch (CurrentClockType)
				{
					// Setting IsChecked to false and then true makes WPF raise Checked again, even
					// when the button was already checked.
					case 1:
						rdbDefaultClockV1.IsChecked = false;
						rdbDefaultClockV1.IsChecked = true;
						break;
					case 2:
						rdbDefaultClockV2.IsChecked = false;
						rdbDefaultClockV2.IsChecked = true;
						break;
					case 3:
						rdbDefaultClockV3.IsChecked = false;
						rdbDefaultClockV3.IsChecked = true;
						break;
				}

				// Same version gate and buffer layout as the other page handlers, with "Clock" as
				// the page name.
				if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
				{
					#region LCD preview - switch to specific screen when user changes features
					//FeatureName	Clock	string
					byte[] bytesData = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "Clock"));
					Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytesData.Length);
					Array.Copy(bytesData, 0, DataCenter.CMD_ActionData, 8, bytesData.Length);
					ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
					if (ByteBuffer.Length == 1)
					{
						var a = ByteBuffer[0];
					}
					#endregion
				}
			}
		}

		/// <summary>
		/// Updates the brightness label, saves the value under the LCD registry key and passes it
		/// to MainData with the current direction.
		/// </summary>
		public void SetButtonBrightness(int value)
		{
			// The label is read from the slider, not from the value argument: a slider value of 7
			// shows as 70% after the localized brightness text.
			Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
			// The registry receives the raw argument, not the percentage shown in the label.
			MainData.SetRegKey("Component\\Coreliquid\\LCD", "Brightness", value, RegistryValueKind.String);
			MainData.SetBrightnessDirection(value.ToString(), Panel_DirectionSetting.CurrentDirection.ToString());
		}

		/// <summary>
		/// Refreshes only the label text, with no registry write and no call to MainData.
		/// </summary>
		public void SetButtonBrightnessShowValue(int value)
		{
			Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
		}

		/// <summary>
		/// Each click toggles the visibility of the brightness slider panel.
		/// </summary>
		private void Button_Brightness_Click(object sender, RoutedEventArgs e)
		{
			if (gridSlider_Brightness.Visibility == Visibility.Visible)
			{
				gridSlider_Brightness.Visibility = Visibility.Collapsed;
			}
			else
			{
				gridSlider_Brightness.Visibility = Visibility.Visible;
			}
		}
		/// <summary>
		/// Resets the direction panel and shows it inside Canvas_Direction.
		/// </summary>
		private void Button_Direction_Click(object sender, RoutedEventArgs e)
		{
			Panel_DirectionSetting.initial();

			// The canvas is cleared before the panel is added, so repeated clicks never leave the
			// same panel in it twice.
			Canvas_Direction.Children.Clear();
			Canvas_Direction.Children.Add(Panel_DirectionSetting);
			Panel_DirectionSetting.Visibility = Visibility.Visible;
			Canvas_Direction.Visibility = Visibility.Visible;
		}
	}
}
