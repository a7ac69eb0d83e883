/*
 * Applies the LCD settings: orientation, brightness and the hardware-monitor item list, and
 * mirrors them into the preview controls and through MainData. Direction_Close runs when the
 * direction panel closes. It compares the newly chosen direction with the one stored under the LCD
 * registry key. When the orientation group changes, it keeps or resets the stored banner and GIF
 * indexes and restarts the preview animations. The checkbox handlers limit how many monitor items
 * may be selected, then build the semicolon list that CheckHMlist saves. The shared bInitial field
 * gates every handler; code sets it false around its own IsChecked changes so the handlers return
 * early instead of re-entering.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

using CS_CommonAPI;

namespace UC_Coreliquid
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
		/// <summary>
		/// Everything after hiding the canvas and zeroing both indexes happens only when the
		/// panel's bSave is set. If bSave is false, the indexes stay at 0 and no previews, registry
		/// values or animations are touched.
		/// </summary>
		public void Direction_Close()
		{
			this.Canvas_Direction.Visibility = Visibility.Collapsed;
			this.CurrentGifIndex = 0;
			this.CurrentBannerIndex = 0;
			// flag3 is set when the orientation group changes: directions 1 and 3 use the H
			// previews, while 2 and any other value use the V previews. flag2 and flag then mark
			// whether the banner or GIF selection must fall back to its first default.
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			if (this.Panel_DirectionSetting.bSave)
			{
				// Values that are missing or fail to parse become 0, so a first run behaves like a
				// stored direction 0 with both indexes at 0.
				int num;
				if (!int.TryParse(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction"), out num))
				{
					num = 0;
				}
				int num2;
				if (!int.TryParse(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex"), out num2))
				{
					num2 = 0;
				}
				int num3;
				if (!int.TryParse(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex"), out num3))
				{
					num3 = 0;
				}
				int currentDirection = this.Panel_DirectionSetting.CurrentDirection;
				if (currentDirection != 1)
				{
					if (currentDirection != 2)
					{
						if (currentDirection != 3)
						{
							// Any direction other than 1, 2 or 3 lands here and uses the V preview
							// layout. For example, a new direction 0 with a stored direction of 1
							// sets flag3.
							this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_right.png"));
							this.LCD_previewV.Margin = new Thickness(392.0, 942.0, 0.0, 0.0);
							this.Canvas_CGIFParseV.Margin = new Thickness(392.0, 942.0, 0.0, 0.0);
							if (num == 1 || num == 3)
							{
								flag3 = true;
							}
						}
						else
						{
							this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_down.png"));
							this.LCD_previewH.Margin = new Thickness(373.0, 955.0, 0.0, 0.0);
							this.Canvas_CGIFParseH.Margin = new Thickness(383.0, 955.0, 0.0, 0.0);
							if (num == 0 || num == 2)
							{
								flag3 = true;
							}
						}
					}
					else
					{
						this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_left.png"));
						this.LCD_previewV.Margin = new Thickness(426.0, 942.0, 0.0, 0.0);
						this.Canvas_CGIFParseV.Margin = new Thickness(426.0, 942.0, 0.0, 0.0);
						if (num == 1 || num == 3)
						{
							flag3 = true;
						}
					}
				}
				else
				{
					this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_up.png"));
					this.LCD_previewH.Margin = new Thickness(383.0, 989.0, 0.0, 0.0);
					this.Canvas_CGIFParseH.Margin = new Thickness(383.0, 989.0, 0.0, 0.0);
					if (num == 0 || num == 2)
					{
						flag3 = true;
					}
				}
				// A banner index is kept across an orientation change only when it is 1 to 3. If
				// the orientation is unchanged, the stored index is restored whatever its value.
				// For example, a stored 2 with flag3 true gives CurrentBannerIndex 2. A stored 0
				// or 4 with flag3 true sets flag2 and leaves the index at 0.
				if (flag3 && (num2 >= 4 || num2 <= 0))
				{
					flag2 = true;
				}
				else
				{
					this.CurrentBannerIndex = num2;
					flag2 = false;
				}
				// The GIF index follows the same rule but keeps values 1 to 5. A stored 6 with
				// flag3 true sets flag.
				if (flag3 && (num3 >= 6 || num3 <= 0))
				{
					flag = true;
				}
				else
				{
					this.CurrentGifIndex = num3;
					flag = false;
				}
				// These registry writes use the indexes chosen just above. When flag2 or flag
				// later forces a default, that reset is reported separately through
				// SetBannerDefault or SetGifDefault.
				if (this.bInitial)
				{
					MainData.SetRegKey_LCD("Direction", this.Panel_DirectionSetting.CurrentDirection);
					double value = this.Slider_Brightness._slider.Value;
					MainData.SetBrightnessDirection(value.ToString(), this.Panel_DirectionSetting.CurrentDirection.ToString());
					MainData.SetRegKey_LCD("CurrentBannerIndex", this.CurrentBannerIndex);
					MainData.SetRegKey_LCD("CurrentGifIndex", this.CurrentGifIndex);
				}
				// Directions 1 and 3 show only the H grids and previews, while 2 and the default
				// show only the V ones. This matches the orientation groups used for flag3.
				currentDirection = this.Panel_DirectionSetting.CurrentDirection;
				switch (currentDirection)
				{
				case 1:
					this.gridGifImgH.Visibility = Visibility.Visible;
					this.gridBannerH.Visibility = Visibility.Visible;
					this.gridClockH.Visibility = Visibility.Visible;
					this.gridGifImgV.Visibility = Visibility.Collapsed;
					this.gridBannerV.Visibility = Visibility.Collapsed;
					this.gridClockV.Visibility = Visibility.Collapsed;
					this.LCD_previewV.Visibility = Visibility.Collapsed;
					this.LCD_previewH.Visibility = Visibility.Visible;
					this.Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
					this.Canvas_CGIFParseH.Visibility = Visibility.Visible;
					break;
				case 2:
					this.gridGifImgV.Visibility = Visibility.Visible;
					this.gridBannerV.Visibility = Visibility.Visible;
					this.gridClockV.Visibility = Visibility.Visible;
					this.gridGifImgH.Visibility = Visibility.Collapsed;
					this.gridBannerH.Visibility = Visibility.Collapsed;
					this.gridClockH.Visibility = Visibility.Collapsed;
					this.LCD_previewV.Visibility = Visibility.Visible;
					this.LCD_previewH.Visibility = Visibility.Collapsed;
					this.Canvas_CGIFParseV.Visibility = Visibility.Visible;
					this.Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
					break;
				case 3:
					this.gridGifImgH.Visibility = Visibility.Visible;
					this.gridBannerH.Visibility = Visibility.Visible;
					this.gridClockH.Visibility = Visibility.Visible;
					this.gridGifImgV.Visibility = Visibility.Collapsed;
					this.gridBannerV.Visibility = Visibility.Collapsed;
					this.gridClockV.Visibility = Visibility.Collapsed;
					this.LCD_previewV.Visibility = Visibility.Collapsed;
					this.LCD_previewH.Visibility = Visibility.Visible;
					this.Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
					this.Canvas_CGIFParseH.Visibility = Visibility.Visible;
					break;
				default:
					this.gridGifImgV.Visibility = Visibility.Visible;
					this.gridBannerV.Visibility = Visibility.Visible;
					this.gridClockV.Visibility = Visibility.Visible;
					this.gridGifImgH.Visibility = Visibility.Collapsed;
					this.gridBannerH.Visibility = Visibility.Collapsed;
					this.gridClockH.Visibility = Visibility.Collapsed;
					this.LCD_previewV.Visibility = Visibility.Visible;
					this.LCD_previewH.Visibility = Visibility.Collapsed;
					this.Canvas_CGIFParseV.Visibility = Visibility.Visible;
					this.Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
					break;
				}
				// When the clock option is not selected, both preview images are cleared. The
				// Clock page below then repopulates them from the default clock sources.
				if (!this.rdbClock.IsChecked.GetValueOrDefault())
				{
					this.LCD_previewV.Source = null;
					this.LCD_previewH.Source = null;
				}
				// Both GIF players are stopped and their canvases emptied on every save, including
				// orientation-only changes. Only the GifImg page with flag set starts them again
				// below.
				this._CGIFParseV.Stop();
				this.Canvas_CGIFParseV.Children.Clear();
				this.Canvas_CGIFParseV.Background = Brushes.Transparent;
				this._CGIFParseH.Stop();
				this.Canvas_CGIFParseH.Children.Clear();
				this.Canvas_CGIFParseH.Background = Brushes.Transparent;
				MainWindow.LCDPage currentLCDPage = this.CurrentLCDPage;
				// The HW_Monitor page needs no preview work here. The Banner and GifImg pages act
				// only when their reset flag is set, so an unchanged selection keeps the previews
				// cleared above.
				if (currentLCDPage != MainWindow.LCDPage.HW_Monitor)
				{
					if (currentLCDPage != MainWindow.LCDPage.GifImg)
					{
						if (currentLCDPage != MainWindow.LCDPage.Banner)
						{
							if (currentLCDPage == MainWindow.LCDPage.Clock)
							{
								// CurrentClockType is compared as text. Any type other than "1",
								// "2" or "3" leaves both previews empty.
								string a = this.CurrentClockType.ToString();
								if (!(a == "1"))
								{
									if (!(a == "2"))
									{
										if (a == "3")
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
							}
						}
						else if (flag2)
						{
							// Each radio button is set false before true so a real change occurs
							// and its Checked handler runs, even when it was already checked.
							this.rdbDefaultBannerImgV1.IsChecked = new bool?(false);
							this.rdbDefaultBannerImgV1.IsChecked = new bool?(true);
							this.rdbDefaultBannerImgH1.IsChecked = new bool?(false);
							this.rdbDefaultBannerImgH1.IsChecked = new bool?(true);
							this.LCD_previewV.Source = this.DefaultBannerImgV1.Source;
							this.LCD_previewH.Source = this.DefaultBannerImgH1.Source;
							MainData.SetBannerDefault(0);
							this.CurrentBannerIndex = 0;
						}
					}
					else if (flag)
					{
						// The same false-then-true toggle is used for the GIF radio buttons so
						// their Checked handlers run.
						this.rdbDefaultGifImgV1.IsChecked = new bool?(false);
						this.rdbDefaultGifImgV1.IsChecked = new bool?(true);
						this.rdbDefaultGifImgH1.IsChecked = new bool?(false);
						this.rdbDefaultGifImgH1.IsChecked = new bool?(true);
						this._CGIFParseV.Stop();
						this.Canvas_CGIFParseV.Children.Clear();
						this._CGIFParseV = new CGIFParse();
						// ModelIndex 50 selects the 04 GIF assets, and every other model uses the
						// 01 assets. The same choice is repeated for each player that is rebuilt.
						if (MainData.ModelIndex == 50)
						{
							this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", this.Canvas_CGIFParseV, false, true, 10);
						}
						else
						{
							this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", this.Canvas_CGIFParseV, false, true, 10);
						}
						this._CGIFParseV.Start();
						this._CGIFParseH.Stop();
						this.Canvas_CGIFParseH.Children.Clear();
						this._CGIFParseH = new CGIFParse();
						if (MainData.ModelIndex == 50)
						{
							this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", this.Canvas_CGIFParseH, false, true, 10);
						}
						else
						{
							this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", this.Canvas_CGIFParseH, false, true, 10);
						}
						this._CGIFParseH.Start();
						MainData.SetGifDefault(0);
						this.CurrentGifIndex = 0;
						// After both players restart, only the player matching the new direction
						// is rebuilt again. bGifEvent is set around the radio changes, and it is
						// left untouched when it is already true on entry.
						currentDirection = this.Panel_DirectionSetting.CurrentDirection;
						if (currentDirection != 1)
						{
							if (currentDirection != 2)
							{
								if (currentDirection != 3)
								{
									if (!this.bGifEvent)
									{
										this.bGifEvent = true;
										this.rdbDefaultGifImgH1.IsChecked = new bool?(false);
										this.rdbDefaultGifImgV1.IsChecked = new bool?(true);
										this.bGifEvent = false;
									}
									this._CGIFParseV.Stop();
									this.Canvas_CGIFParseV.Children.Clear();
									this._CGIFParseV = new CGIFParse();
									if (MainData.ModelIndex == 50)
									{
										this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", this.Canvas_CGIFParseV, false, true, 10);
									}
									else
									{
										this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", this.Canvas_CGIFParseV, false, true, 10);
									}
									this._CGIFParseV.Start();
								}
								else
								{
									if (!this.bGifEvent)
									{
										this.bGifEvent = true;
										this.rdbDefaultGifImgV1.IsChecked = new bool?(false);
										this.rdbDefaultGifImgH1.IsChecked = new bool?(true);
										this.bGifEvent = false;
									}
									this._CGIFParseH.Stop();
									this.Canvas_CGIFParseH.Children.Clear();
									this._CGIFParseH = new CGIFParse();
									if (MainData.ModelIndex == 50)
									{
										this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", this.Canvas_CGIFParseH, false, true, 10);
									}
									else
									{
										this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", this.Canvas_CGIFParseH, false, true, 10);
									}
									this._CGIFParseH.Start();
								}
							}
							else
							{
								if (!this.bGifEvent)
								{
									this.bGifEvent = true;
									this.rdbDefaultGifImgH1.IsChecked = new bool?(false);
									this.rdbDefaultGifImgV1.IsChecked = new bool?(true);
									this.bGifEvent = false;
								}
								this._CGIFParseV.Stop();
								this.Canvas_CGIFParseV.Children.Clear();
								this._CGIFParseV = new CGIFParse();
								if (MainData.ModelIndex == 50)
								{
									this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", this.Canvas_CGIFParseV, false, true, 10);
								}
								else
								{
									this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", this.Canvas_CGIFParseV, false, true, 10);
								}
								this._CGIFParseV.Start();
							}
						}
						else
						{
							if (!this.bGifEvent)
							{
								this.bGifEvent = true;
								this.rdbDefaultGifImgV1.IsChecked = new bool?(false);
								this.rdbDefaultGifImgH1.IsChecked = new bool?(true);
								this.bGifEvent = false;
							}
							this._CGIFParseH.Stop();
							this.Canvas_CGIFParseH.Children.Clear();
							this._CGIFParseH = new CGIFParse();
							if (MainData.ModelIndex == 50)
							{
								this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", this.Canvas_CGIFParseH, false, true, 10);
							}
							else
							{
								this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", this.Canvas_CGIFParseH, false, true, 10);
							}
							this._CGIFParseH.Start();
						}
					}
				}
			}
		}
		/// <summary>
		/// The brightness sent to MainData is the slider value before it is forced to 10. The
		/// button label then shows slider times 10, which is 100% here and 0% in the Unchecked
		/// handler.
		/// </summary>
		private void CkbLCD_Checked(object sender, RoutedEventArgs e)
		{
			if (this.bInitial)
			{
				this.Button_Brightness.IsEnabled = true;
				this.Button_Direction.IsEnabled = true;
				MainData.SetRegKey_LCD("LCD_Switch", "True");
				double value = this.Slider_Brightness._slider.Value;
				MainData.SetBrightnessDirection(value.ToString(), this.Panel_DirectionSetting.CurrentDirection.ToString());
				DataCenter.main_window.SetButtonBrightness(10);
				this.Slider_Brightness._slider.Value = 10.0;
				this.Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%";
			}
		}
		/// <summary>
		/// Turning the LCD off hides the brightness slider, disables the brightness and direction
		/// buttons, and sends brightness "0" with the current direction.
		/// </summary>
		private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
		{
			if (this.bInitial)
			{
				this.gridSlider_Brightness.Visibility = Visibility.Collapsed;
				this.Button_Brightness.IsEnabled = false;
				this.Button_Direction.IsEnabled = false;
				MainData.SetRegKey_LCD("LCD_Switch", "False");
				MainData.SetBrightnessDirection("0", this.Panel_DirectionSetting.CurrentDirection.ToString());
				DataCenter.main_window.SetButtonBrightness(0);
				this.Slider_Brightness._slider.Value = 0.0;
				this.Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%";
			}
		}
		/// <summary>
		/// This handler reads the sender rather than ckbCPU_Frequency, so it can serve every
		/// monitor checkbox. An unchecked sender is passed on to CkbCPU_Frequency_Unchecked.
		/// </summary>
		private void CkbCPU_Frequency_Checked(object sender, RoutedEventArgs e)
		{
			if (!this.bInitial)
			{
				return;
			}
			CheckBox checkBox = sender as CheckBox;
			bool? isChecked = checkBox.IsChecked;
			bool flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				this.CkbCPU_Frequency_Unchecked(checkBox);
				return;
			}
			// The count includes the box that was just checked. For example, a fourth checked box
			// makes num 4, and that box is unchecked again.
			int num = 0;
			isChecked = this.ckbCPU_Frequency.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbCPU_Temperature.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbGPU_Frequency.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbGPU_Usage.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbFanSpeed_Pump.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbFanSpeed_Radiator.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbFanSpeed_WaterBlock.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			isChecked = this.ckbFanSpeed_GISmart.IsChecked;
			if (isChecked.GetValueOrDefault())
			{
				num++;
			}
			if (num > 3)
			{
				CheckBox checkBox2 = sender as CheckBox;
				// bInitial is cleared while unchecking the sender so this handler returns early on
				// the resulting event. No list update is made for the rejected item.
				this.bInitial = false;
				checkBox2.IsChecked = new bool?(false);
				this.bInitial = true;
				return;
			}
			this.CheckHMlist();
		}
		private void CkbCPU_Frequency_Unchecked(CheckBox _ckb)
		{
			if (!this.bInitial)
			{
				return;
			}
			// The count starts at 8 and drops only for boxes whose IsChecked is exactly false, so
			// a null state counts as selected. The last remaining box is re-checked, which keeps
			// at least one item.
			int num = 8;
			bool? isChecked = this.ckbCPU_Frequency.IsChecked;
			bool flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbCPU_Temperature.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbGPU_Frequency.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbGPU_Usage.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbFanSpeed_Pump.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbFanSpeed_Radiator.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbFanSpeed_WaterBlock.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			isChecked = this.ckbFanSpeed_GISmart.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}
			if (num < 1)
			{
				this.bInitial = false;
				_ckb.IsChecked = new bool?(true);
				this.bInitial = true;
				return;
			}
			this.CheckHMlist();
		}
		/// <summary>
		/// The list holds eight 0/1 entries in a fixed order: CPU frequency, CPU temperature, GPU
		/// frequency, GPU usage, pump, radiator, water block and GI smart. The two GPU entries
		/// count as selected only while gr_HW_GPU_block is visible.
		/// </summary>
		private void CheckHMlist()
		{
			string text = "";
			int num = 0;
			if (this.ckbCPU_Frequency.IsChecked.GetValueOrDefault())
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbCPU_Temperature.IsChecked.GetValueOrDefault())
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbGPU_Frequency.IsChecked.GetValueOrDefault() && (this.gr_HW_GPU_block.Visibility == Visibility.Visible))
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbGPU_Usage.IsChecked.GetValueOrDefault() && (this.gr_HW_GPU_block.Visibility == Visibility.Visible))
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbFanSpeed_Pump.IsChecked.GetValueOrDefault())
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbFanSpeed_Radiator.IsChecked.GetValueOrDefault())
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbFanSpeed_WaterBlock.IsChecked.GetValueOrDefault())
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			if (this.ckbFanSpeed_GISmart.IsChecked.GetValueOrDefault())
			{
				text += "1;";
				num++;
			}
			else
			{
				text += "0;";
			}
			// Eight entries always produce 16 characters, so this check always passes and only the
			// trailing semicolon is removed. For example, CPU temperature plus pump gives
			// "0;1;0;0;1;0;0;0".
			if (text.Length > 1)
			{
				text = text.Substring(0, text.Length - 1);
			}
			// A count of zero can also occur when only GPU boxes are checked and the GPU block is
			// hidden. That is why both GPU boxes are explicitly cleared along with the default
			// items being checked.
			if (num == 0)
			{
				text = "0;1;0;0;1;1;0;0";
				MainData.SetRegKey_LCD("HM_list_K", text);
				// bInitial is cleared so the default check changes do not run the handlers that
				// would call CheckHMlist again.
				this.bInitial = false;
				this.ckbCPU_Temperature.IsChecked = new bool?(true);
				this.ckbFanSpeed_Pump.IsChecked = new bool?(true);
				this.ckbFanSpeed_Radiator.IsChecked = new bool?(true);
				this.ckbGPU_Frequency.IsChecked = new bool?(false);
				this.ckbGPU_Usage.IsChecked = new bool?(false);
				this.bInitial = true;
				DataCenter.Print("Set HW Monitor as default");
			}
			else
			{
				MainData.SetRegKey_LCD("HM_list_K", text);
				DataCenter.Print("HM_list_K: " + text);
			}
			// The final list, default or built, is passed to SetShowHWMonitor after it is written
			// to the registry.
			MainData.SetShowHWMonitor(text);
		}
    }
}
