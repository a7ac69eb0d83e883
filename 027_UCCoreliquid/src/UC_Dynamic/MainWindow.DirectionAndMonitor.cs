/*
 * Applies the LCD orientation chosen in the direction panel, saves LCD switch and hardware-monitor
 * choices, and keeps between one and three monitor readings selected. Direction_Close swaps the
 * background image and moves and shows either the horizontal (H) or vertical (V) preview widgets.
 * When bInitial is set, it also writes the direction through MainData, and when the panel's bSave
 * is set it reloads default content for the current LCD page. The checkbox handlers act only while
 * bInitial is true, and clear it briefly while they revert a checkbox themselves. CheckHMlist
 * turns the eight monitor checkboxes into one flag string and passes it to the registry and to
 * MainData.SetShowHWMonitor.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Management;
using loader;
using Microsoft.Win32;

namespace UC_Dynamic
{
	public partial class MainWindow : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Reads Panel_DirectionSetting.CurrentDirection as it stands. Directions 1 and 3 use the H
		/// widget set, and 2 or any other value uses the V set.
		/// </summary>
		public void Direction_Close()
		{
			Canvas_Direction.Visibility = Visibility.Hidden;

			// Each direction has its own background image and its own offsets for the preview
			// image and GIF canvas. Only the widget set that will be shown is moved. A value
			// outside 1–3 falls to the default branch, which uses the right-facing image and the V
			// set.
			switch (Panel_DirectionSetting.CurrentDirection)
			{
				case 1:
					bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_up.png"));
					LCD_previewH.Margin = new Thickness(383, 1103, 0, 0);
					Canvas_CGIFParseH.Margin = new Thickness(383, 1103, 0, 0);
					break;
				case 2:
					bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_left.png"));
					LCD_previewV.Margin = new Thickness(426, 1056, 0, 0);
					Canvas_CGIFParseV.Margin = new Thickness(426, 1056, 0, 0);
					break;
				case 3:
					bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_down.png"));
					LCD_previewH.Margin = new Thickness(373, 1069, 0, 0);
					Canvas_CGIFParseH.Margin = new Thickness(383, 1103, 0, 0);
					break;
				default:
					bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_right.png"));
					LCD_previewV.Margin = new Thickness(392, 1054, 0, 0);
					Canvas_CGIFParseV.Margin = new Thickness(392, 1054, 0, 0);
					break;
			}
			// While bInitial is false, only the layout changes and nothing is written or sent.
			if (bInitial)
			{
				// The int direction is stored as a string registry value.
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "Direction", Panel_DirectionSetting.CurrentDirection, RegistryValueKind.String);

				// Brightness and direction go out in one call, so the current slider value is sent
				// again unchanged with the new direction.
				MainData.SetBrightnessDirection(Slider_Brightness._slider.Value.ToString(), Panel_DirectionSetting.CurrentDirection.ToString());
			}
			// Each H/V pair of grids, previews and GIF canvases ends with exactly one member
			// visible and the other collapsed.
			switch (Panel_DirectionSetting.CurrentDirection)
			{
				case 1:
				case 3:
					gridGifImgH.Visibility = Visibility.Visible;
					gridBannerH.Visibility = Visibility.Visible;
					gridClockH.Visibility = Visibility.Visible;
					gridGifImgV.Visibility = Visibility.Collapsed;
					gridBannerV.Visibility = Visibility.Collapsed;
					gridClockV.Visibility = Visibility.Collapsed;
					LCD_previewV.Visibility = Visibility.Collapsed;
					LCD_previewH.Visibility = Visibility.Visible;
					Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
					Canvas_CGIFParseH.Visibility = Visibility.Visible;
					break;
				default:
					gridGifImgV.Visibility = Visibility.Visible;
					gridBannerV.Visibility = Visibility.Visible;
					gridClockV.Visibility = Visibility.Visible;
					gridGifImgH.Visibility = Visibility.Collapsed;
					gridBannerH.Visibility = Visibility.Collapsed;
					gridClockH.Visibility = Visibility.Collapsed;
					LCD_previewV.Visibility = Visibility.Visible;
					LCD_previewH.Visibility = Visibility.Collapsed;
					Canvas_CGIFParseV.Visibility = Visibility.Visible;
					Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
					break;
			}

			// Previews are reset to default content only when bSave is set. Otherwise whatever
			// they showed is left in place.
			if (Panel_DirectionSetting.bSave)
			{
				// Preview image sources are kept while the clock radio button is checked.
				if (rdbClock.IsChecked != true)
				{
					LCD_previewV.Source = null;
					LCD_previewH.Source = null;
				}

				// Both GIF players are stopped and both canvases are emptied before the page
				// switch. The HW_Monitor page therefore returns with blank, transparent canvases.
				_CGIFParseV.Stop();
				Canvas_CGIFParseV.Children.Clear();
				Canvas_CGIFParseV.Background = Brushes.Transparent;

				_CGIFParseH.Stop();
				Canvas_CGIFParseH.Children.Clear();
				Canvas_CGIFParseH.Background = Brushes.Transparent;

				switch (CurrentLCDPage)
				{
					case LCDPage.HW_Monitor:
						return;

					case LCDPage.GifImg:
						// Setting IsChecked to false and then to true makes WPF raise Checked even
						// if the button was already checked.
						rdbDefaultGifImgV1.IsChecked = false;
						rdbDefaultGifImgV1.IsChecked = true;

						rdbDefaultGifImgH1.IsChecked = false;
						rdbDefaultGifImgH1.IsChecked = true;

						// Each canvas gets a new CGIFParse after the old one is stopped.
						// ModelIndex 50 selects the _04 GIF files, and any other model selects the
						// _01 files.
						_CGIFParseV.Stop();
						Canvas_CGIFParseV.Children.Clear();
						_CGIFParseV = new CGIFParse();
						if (MainData.ModelIndex == 50)
						{
							_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
						}
						else
						{
							_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
						}
						_CGIFParseV.Start();

						_CGIFParseH.Stop();
						Canvas_CGIFParseH.Children.Clear();
						_CGIFParseH = new CGIFParse();
						if (MainData.ModelIndex == 50)
						{
							_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
						}
						else
						{
							_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
						}
						_CGIFParseH.Start();

						// After both players start, the player for the active orientation is
						// rebuilt once more. The default radio buttons are also synced so that
						// only the active orientation's button stays checked. bGifEvent is held
						// true during that change and cleared after it, and the sync is skipped if
						// bGifEvent is already true.
						switch (Panel_DirectionSetting.CurrentDirection)
						{
							case 1:
								if (!bGifEvent)
								{
									bGifEvent = true;
									rdbDefaultGifImgV1.IsChecked = false;
									rdbDefaultGifImgH1.IsChecked = true;
									bGifEvent = false;
								}
								
								_CGIFParseH.Stop();
								Canvas_CGIFParseH.Children.Clear();
								_CGIFParseH = new CGIFParse();
								if (MainData.ModelIndex == 50)
								{
									_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
								}
								else
								{
									_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
								}
								_CGIFParseH.Start();
								break;

							case 2:
								if (!bGifEvent)
								{
									bGifEvent = true;
									rdbDefaultGifImgH1.IsChecked = false;
									rdbDefaultGifImgV1.IsChecked = true;
									bGifEvent = false;
								}
								
								_CGIFParseV.Stop();
								Canvas_CGIFParseV.Children.Clear();
								_CGIFParseV = new CGIFParse();
								if (MainData.ModelIndex == 50)
								{
									_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
								}
								else
								{
									_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
								}
								_CGIFParseV.Start();
								break;

							case 3:
								if (!bGifEvent)
								{
									bGifEvent = true;
									rdbDefaultGifImgV1.IsChecked = false;
									rdbDefaultGifImgH1.IsChecked = true;
									bGifEvent = false;
								}
								
								_CGIFParseH.Stop();
								Canvas_CGIFParseH.Children.Clear();
								_CGIFParseH = new CGIFParse();
								if (MainData.ModelIndex == 50)
								{
									_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
								}
								else
								{
									_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
								}
								_CGIFParseH.Start();
								break;

							default:
								if (!bGifEvent)
								{
									bGifEvent = true;
									rdbDefaultGifImgH1.IsChecked = false;
									rdbDefaultGifImgV1.IsChecked = true;
									bGifEvent = false;
								}

								_CGIFParseV.Stop();
								Canvas_CGIFParseV.Children.Clear();
								_CGIFParseV = new CGIFParse();
								if (MainData.ModelIndex == 50)
								{
									_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
								}
								else
								{
									_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
								}
								_CGIFParseV.Start();
								break;
						}
						break;
					// Uses the same false-then-true toggle, then copies the default banner images
					// straight into both previews.
					case LCDPage.Banner:
						rdbDefaultBannerImgV1.IsChecked = false;
						rdbDefaultBannerImgV1.IsChecked = true;
						rdbDefaultBannerImgH1.IsChecked = false;
						rdbDefaultBannerImgH1.IsChecked = true;
						LCD_previewV.Source = DefaultBannerImgV1.Source;
						LCD_previewH.Source = DefaultBannerImgH1.Source;
						break;
					case LCDPage.Clock:
						// CurrentClockType 1, 2 or 3 selects the matching default clock image for
						// both orientations. Any other value assigns nothing.
						switch (CurrentClockType)
						{
							case 1:
								LCD_previewV.Source = DefaultClockV1.Source;
								LCD_previewH.Source = DefaultClockH1.Source;
								break;
							case 2:
								LCD_previewV.Source = DefaultClockV2.Source;
								LCD_previewH.Source = DefaultClockH2.Source;
								break;
							case 3:
								LCD_previewV.Source = DefaultClockV3.Source;
								LCD_previewH.Source = DefaultClockH3.Source;
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Supplies CurrentDirection and the bSave flag read by Direction_Close.
		/// </summary>
		UC_Panel_DirectionSetting Panel_DirectionSetting;

		/// <summary>
		/// Drives the GIF on the vertical canvas. Direction_Close replaces it with a new instance,
		/// stopping the old one first.
		/// </summary>
		CGIFParse _CGIFParseV;
		/// <summary>
		/// Drives the GIF on the horizontal canvas and is replaced the same way as the vertical
		/// player.
		/// </summary>
		CGIFParse _CGIFParseH;

		/// <summary>
		/// Turning the LCD on enables the brightness and direction buttons, records the switch as
		/// "True", and sets the main window and the slider to 10. The label shows the slider value
		/// times 10, so 10 reads as "100%".
		/// </summary>
		private void CkbLCD_Checked(object sender, RoutedEventArgs e)
		{
			if (bInitial)
			{
				Button_Brightness.IsEnabled = true;
				Button_Direction.IsEnabled = true;
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "LCD_Switch", "True", RegistryValueKind.String);
				MainData.SetBrightnessDirection(Slider_Brightness._slider.Value.ToString(), Panel_DirectionSetting.CurrentDirection.ToString());
				MainData.main_window.SetButtonBrightness(10);
				Slider_Brightness._slider.Value = 10;
				Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10) + "%";
			}
		}

		/// <summary>
		/// Turning the LCD off hides the slider, disables both buttons, and sends brightness "0"
		/// with the current direction. The slider is set to 0, so the label reads "0%".
		/// </summary>
		private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
		{
			if (bInitial)
			{
				gridSlider_Brightness.Visibility = Visibility.Collapsed;
				Button_Brightness.IsEnabled = false;
				Button_Direction.IsEnabled = false;
				MainData.SetRegKey("Component\\Coreliquid\\LCD", "LCD_Switch", "False", RegistryValueKind.String);
				MainData.SetBrightnessDirection("0", Panel_DirectionSetting.CurrentDirection.ToString());
				MainData.main_window.SetButtonBrightness(0);
				Slider_Brightness._slider.Value = 0;
				Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10) + "%";
			}
		}

		/// <summary>
		/// Counts the monitor boxes that are checked after this change. If the count goes above
		/// three, the box just ticked is unticked again and nothing is saved. For example, with
		/// three already checked, ticking a fourth gives 4 and is reverted.
		/// </summary>
		private void CkbCPU_Frequency_Checked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			int HM_Count = 0;
			if (ckbCPU_Frequency.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbCPU_Temperature.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbGPU_Frequency.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbGPU_Usage.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbFanSpeed_Pump.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbFanSpeed_Radiator.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbFanSpeed_WaterBlock.IsChecked == true)
			{
				HM_Count++;
			}
			if (ckbFanSpeed_GISmart.IsChecked == true)
			{
				HM_Count++;
			}

			if (HM_Count > 3)
			{
				// bInitial is cleared around the revert so that any handler guarded by it, such as
				// the Unchecked handler below, returns at once instead of counting or saving.
				CheckBox CkbSender = sender as CheckBox;
				bInitial = false;
				CkbSender.IsChecked = false;
				bInitial = true;
				return;
			}
			CheckHMlist();
		}

		private void CkbCPU_Frequency_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// Starts at 8 and subtracts one for each box that is unchecked, which leaves the
			// number still checked. Unchecking the last one gives 0, so that box is checked again
			// and at least one reading always stays selected.
			int HM_Count = 8;
			if (ckbCPU_Frequency.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbCPU_Temperature.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbGPU_Frequency.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbGPU_Usage.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbFanSpeed_Pump.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbFanSpeed_Radiator.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbFanSpeed_WaterBlock.IsChecked == false)
			{
				HM_Count--;
			}
			if (ckbFanSpeed_GISmart.IsChecked == false)
			{
				HM_Count--;
			}

			if (HM_Count < 1)
			{
				CheckBox CkbSender = sender as CheckBox;
				bInitial = false;
				CkbSender.IsChecked = true;
				bInitial = true;
				return;
			}
			CheckHMlist();
		}

		/// <summary>
		/// Writes one flag per checkbox in a fixed order: CPU frequency, CPU temperature, GPU
		/// frequency, GPU usage, then the pump, radiator, water-block and GI Smart fan speeds. With
		/// only CPU frequency and pump checked, the result is "1;0;0;0;1;0;0;0".
		/// </summary>
		private void CheckHMlist()
		{
			string HMlist = "";
			if (ckbCPU_Frequency.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbCPU_Temperature.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbGPU_Frequency.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbGPU_Usage.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbFanSpeed_Pump.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbFanSpeed_Radiator.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbFanSpeed_WaterBlock.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}
			if (ckbFanSpeed_GISmart.IsChecked == true)
			{
				HMlist += "1;";
			}
			else
			{
				HMlist += "0;";
			}

			// The built string is always 16 characters, so this always removes the trailing
			// separator and leaves 15 characters.
			if (HMlist.Length > 1)
			{
				HMlist = HMlist.Substring(0, HMlist.Length - 1);
			}
			// The same flag string is saved in the registry and passed to SetShowHWMonitor.
			MainData.SetRegKey("Component\\Coreliquid\\LCD", "HM_list", HMlist, RegistryValueKind.String);
			MainData.SetShowHWMonitor(HMlist);
		}
	}
}
