/*
 * Keeps the hardware monitor page's Apply button and LCD preview in step with its metric
 * checkboxes, its select-all box and its multi-info toggle. A checked metric is matched by its
 * control name to an index. For designs 1 to 3 that index picks one prebuilt style image; for any
 * other design it picks separate title, number, unit and background layers. The bSelectAll flag
 * lets unchecking one metric clear the select-all box without that box's Unchecked handler then
 * clearing every metric. In multi-info mode the count of checked boxes sets Apply,
 * HWM_Multi_preview draws the preview, and a GIF background plays on Canvas_CGIFParseV. Each
 * handler first sets bEditCheck to true.
 */
using static UC_Gaming_Gear.DataCenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
	public partial class UC_MEG_HMI : UserControl
	{
		/// <summary>
		/// Checks the seventeen metric boxes listed below, one after another.
		/// </summary>
		private void CheckBox_HardwareMonitor_SelectAll_new_Checked(object sender, RoutedEventArgs e)
		{
			bEditCheck = true;
			CheckBox_HardwareMonitor_CPU_Frequency_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_CPU_Usage_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_CPU_Temperature_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_CPU_CPUFan_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_CPU_CPUFanP_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_CPU_PumpFan1_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_GPU_Clock_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_GPU_Usage_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_GPU_Temerature_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_GPU_GPUFan_new.IsChecked = new bool?(true);
			CheckBox_HardwareMonitor_GPU_GPUFanP_new.IsChecked = new bool?(true);
			WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new.IsChecked = new bool?(true);
			WrapPanel_HardwareMonitor_More_FPS_new.IsChecked = new bool?(true);
			WrapPanel_HardwareMonitor_SystemFan_new.IsChecked = new bool?(true);
			WrapPanel_HardwareMonitor_SystemFanP_new.IsChecked = new bool?(true);
			WrapPanel_HardwareMonitor_Upload_new.IsChecked = new bool?(true);
			WrapPanel_HardwareMonitor_Download_new.IsChecked = new bool?(true);
		}

		/// <summary>
		/// Unchecks every metric box listed below, unless bSelectAll says this uncheck came from a
		/// single metric being turned off.
		/// </summary>
		private void CheckBox_HardwareMonitor_SelectAll_new_Unchecked(object sender, RoutedEventArgs e)
		{
			bEditCheck = true;
			// HWMonitor_Performance_new_UnChecked sets bSelectAll just before it unchecks this
			// box. The flag is reset here, and the early return leaves the other metrics checked.
			// Without it, turning off one metric would clear all of them.
			if (bSelectAll)
			{
				bSelectAll = false;
				return;
			}
			CheckBox_HardwareMonitor_CPU_Frequency_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_CPU_Usage_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_CPU_Temperature_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_CPU_CPUFan_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_CPU_CPUFanP_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_CPU_PumpFan1_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_GPU_Clock_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_GPU_Usage_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_GPU_Temerature_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_GPU_GPUFan_new.IsChecked = new bool?(false);
			CheckBox_HardwareMonitor_GPU_GPUFanP_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_More_FPS_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_MOS_Temerature_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_SystemFan_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_SystemFanP_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_Upload_new.IsChecked = new bool?(false);
			WrapPanel_HardwareMonitor_Download_new.IsChecked = new bool?(false);
		}

		/// <summary>
		/// Runs when a metric box is checked. It turns Apply on, works out the metric index from
		/// the sender's name, then draws either the multi preview or the single-metric preview.
		/// </summary>
		private void HWMonitor_Performance_new_Checked(object sender, RoutedEventArgs e)
		{
			int num = 1;
			bEditCheck = true;
			Button_Apply.IsEnabled = true;
			// All preview layers are cleared first. This stops a style image from designs 1 to 3
			// from showing under another design's title, digit and unit layers, and the reverse.
			LCD_previewV.Source = null;
			HardwareMonitor_title.Source = null;
			HardwareMonitor_1.Source = null;
			HardwareMonitor_point.Source = null;
			HardwareMonitor_2.Source = null;
			HardwareMonitor_3.Source = null;
			HardwareMonitor_4.Source = null;
			HardwareMonitor_unit.Source = null;
			string name = (sender as CheckBox).Name;
			// The order of these tests matters because Contains matches substrings. Names with
			// FanP are tested before CPU_CPUFan, GPU_GPUFan and SystemFan, which would also match
			// them. A name that matches nothing falls back to index 1.
			if (name.Contains("CPU_Frequency"))
			{
				num = 1;
			}
			else if (name.Contains("CPU_CPUFanP"))
			{
				num = 5;
			}
			else if (name.Contains("GPU_GPUFanP"))
			{
				num = 12;
			}
			else if (name.Contains("SystemFanP"))
			{
				num = 16;
			}
			else if (name.Contains("CPU_Usage"))
			{
				num = 2;
			}
			else if (name.Contains("CPU_Temperature"))
			{
				num = 3;
			}
			else if (name.Contains("CPU_CPUFan"))
			{
				num = 4;
			}
			else if (name.Contains("CPU_PumpFan1"))
			{
				num = 6;
			}
			else if (name.Contains("GPU_Clock"))
			{
				num = 8;
			}
			else if (name.Contains("GPU_Usage"))
			{
				num = 9;
			}
			else if (name.Contains("GPU_Temerature"))
			{
				num = 10;
			}
			else if (name.Contains("GPU_GPUFan"))
			{
				num = 11;
			}
			else if (name.Contains("More_SystemMemoryFrequency"))
			{
				num = 13;
			}
			else if (name.Contains("More_FPS"))
			{
				num = 14;
			}
			else if (name.Contains("SystemFan"))
			{
				num = 15;
			}
			else if (name.Contains("MOS_Temerature"))
			{
				num = 7;
			}
			else if (name.Contains("Upload"))
			{
				num = 17;
			}
			else if (name.Contains("Download"))
			{
				num = 18;
			}
			else
			{
				num = 1;
			}
			// When Degree_Temperature is 1, the three temperature indexes move to their Fahrenheit
			// image numbers. For example, CPU temperature 3 becomes 19, so design 1 loads
			// mb_hwmonitor_style3_19.png. Design 4 is excluded, so it keeps 3, 7 and 10 for its
			// unit and title lookups below.
			if (DataCenter.PlatformInfo.Degree_Temperature == 1 && CurrentHWDesignIndex != 4)
			{
				switch (num)
				{
				case 3:
					num = 19;
					break;
				case 7:
					num = 21;
					break;
				case 10:
					num = 20;
					break;
				}
			}
			// Counts the checked boxes in checkboxCollection. A count of 17 means every metric is
			// on, so the select-all box is checked to match.
			int num2 = checkboxCollection.Count((CheckBox CheckBox) => CheckBox.IsChecked.GetValueOrDefault());
			if (num2 == 17)
			{
				CheckBox_HardwareMonitor_SelectAll_new.IsChecked = new bool?(true);
			}
			// In multi mode Apply needs at least two metrics. HWM_Multi_preview draws the preview
			// instead of the single-metric layers, and the method returns here.
			if (ToggleButton_Multi_info.IsChecked.GetValueOrDefault())
			{
				if (num2 < 2)
				{
					Button_Apply.IsEnabled = false;
				}
				else
				{
					Button_Apply.IsEnabled = true;
				}
				HWM_Multi_preview();
				return;
			}
			// Designs 1, 2 and 3 load a prebuilt image named by index from the style3, style1 and
			// style2 folders, in that order. Each returns before the layered path below.
			switch (CurrentHWDesignIndex)
			{
			case 1:
			{
				FileStream streamSource = new FileStream(ImagePath + "\\Hardware Monitor\\style3\\mb_hwmonitor_style3_" + num.ToString() + ".png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				// OnLoad decodes the whole file during EndInit, which is why the stream can be
				// closed right after. Without it the image could try to read from the closed
				// stream later.
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource.Close();
				return;
			}
			case 2:
			{
				FileStream streamSource2 = new FileStream(ImagePath + "\\Hardware Monitor\\style1\\mb_hwmonitor_style1_" + num.ToString() + ".png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource2;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource2.Close();
				return;
			}
			case 3:
			{
				FileStream streamSource3 = new FileStream(ImagePath + "\\Hardware Monitor\\style2\\mb_hwmonitor_style2_" + num.ToString() + ".png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource3;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource3.Close();
				return;
			}
			}
			// Any other design builds the preview from layers. The unit image is picked by index
			// group: 1 uses LM; 2, 5, 9, 12 and 16 use PERCENT; 3, 7 and 10 use F or C; 4, 6, 11
			// and 15 use RPM; 8 and 13 use V; 14 uses FPS; 17 and 18 use Kbs.
			switch (num)
			{
			case 1:
			{
				FileStream streamSource4 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource4;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource4.Close();
				break;
			}
			case 2:
			case 5:
			case 9:
			case 12:
			case 16:
			{
				FileStream streamSource5 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R046.png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource5;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource5.Close();
				break;
			}
			case 3:
			case 7:
			case 10:
			{
				FileStream streamSource6;
				// The temperature unit is chosen from Degree_Temperature here, because this path
				// kept the indexes 3, 7 and 10 rather than 19 to 21.
				if (DataCenter.PlatformInfo.Degree_Temperature == 1)
				{
					streamSource6 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\F\\M0-S1-O-R050.png", FileMode.Open, FileAccess.Read);
				}
				else
				{
					streamSource6 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R041.png", FileMode.Open, FileAccess.Read);
				}
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource6;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource6.Close();
				break;
			}
			case 4:
			case 6:
			case 11:
			case 15:
			{
				FileStream streamSource7 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R044.png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource7;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource7.Close();
				break;
			}
			case 8:
			case 13:
			{
				FileStream streamSource8 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R043.png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource8;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource8.Close();
				break;
			}
			case 14:
			{
				FileStream streamSource9 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R042.png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource9;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource9.Close();
				break;
			}
			case 17:
			case 18:
			{
				FileStream streamSource10 = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\Kbs\\M0-S1-O-R047.png", FileMode.Open, FileAccess.Read);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource10;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource10.Close();
				break;
			}
			}
			// The title path is built from the index: the folder is num-1 and the file suffix is
			// num+10 after "R0". So num 3 gives title\2\M0-S1-O-R013.png, and num 14 gives
			// title\13\M0-S1-O-R024.png.
			FileStream streamSource11 = new FileStream(BasePath + "\\LCD\\HWMonitor\\title\\" + (num - 1).ToString() + "\\M0-S1-O-R0" + (num + 10).ToString() + ".png", FileMode.Open, FileAccess.Read);
			BitmapImage bitmapImage2 = new BitmapImage();
			bitmapImage2.BeginInit();
			bitmapImage2.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage2.StreamSource = streamSource11;
			bitmapImage2.EndInit();
			HardwareMonitor_title.Source = bitmapImage2;
			streamSource11.Close();
			// Only HardwareMonitor_1 gets a number image, from number\0. The point layer and the
			// other digit layers stay cleared, and the background then replaces LCD_previewV.
			FileStream streamSource12 = new FileStream(BasePath + "\\LCD\\HWMonitor\\number\\0\\M0-S1-O-R000.png", FileMode.Open, FileAccess.Read);
			BitmapImage bitmapImage3 = new BitmapImage();
			bitmapImage3.BeginInit();
			bitmapImage3.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage3.StreamSource = streamSource12;
			bitmapImage3.EndInit();
			HardwareMonitor_1.Source = bitmapImage3;
			streamSource12.Close();
			FileStream streamSource13 = new FileStream(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png", FileMode.Open, FileAccess.Read);
			BitmapImage bitmapImage4 = new BitmapImage();
			bitmapImage4.BeginInit();
			bitmapImage4.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage4.StreamSource = streamSource13;
			bitmapImage4.EndInit();
			LCD_previewV.Source = bitmapImage4;
			streamSource13.Close();
		}

		/// <summary>
		/// Runs when a metric box is unchecked. It updates Apply, uncouples the select-all box and,
		/// in multi mode only, redraws the preview.
		/// </summary>
		private void HWMonitor_Performance_new_UnChecked(object sender, RoutedEventArgs e)
		{
			bEditCheck = true;
			int num = checkboxCollection.Count((CheckBox CheckBox) => CheckBox.IsChecked.GetValueOrDefault());
			if (ToggleButton_Multi_info.IsChecked.GetValueOrDefault())
			{
				if (num < 2)
				{
					Button_Apply.IsEnabled = false;
				}
				else
				{
					// bSelectAll is set before the select-all box is unchecked, so that box's
					// Unchecked handler returns early and the remaining metrics stay checked.
					if (CheckBox_HardwareMonitor_SelectAll_new.IsChecked.GetValueOrDefault())
					{
						bSelectAll = true;
						CheckBox_HardwareMonitor_SelectAll_new.IsChecked = new bool?(false);
					}
					Button_Apply.IsEnabled = true;
				}
				HWM_Multi_preview();
				return;
			}
			// Single mode needs at least one metric. With none left, Apply is disabled and the
			// method returns without touching the select-all box. The single preview is not
			// redrawn on any uncheck.
			if (num < 1)
			{
				Button_Apply.IsEnabled = false;
				return;
			}
			if (CheckBox_HardwareMonitor_SelectAll_new.IsChecked.GetValueOrDefault())
			{
				bSelectAll = true;
				CheckBox_HardwareMonitor_SelectAll_new.IsChecked = new bool?(false);
			}
			Button_Apply.IsEnabled = true;
		}

		/// <summary>
		/// Enters multi mode. It clears the single-metric preview, draws the multi preview and
		/// starts a GIF background that matches the current design.
		/// </summary>
		private void ToggleButton_Multi_info_Checked(object sender, RoutedEventArgs e)
		{
			bEditCheck = true;
			// Multi mode enables Apply only when at least two metrics are checked.
			if (checkboxCollection.Count((CheckBox CheckBox) => CheckBox.IsChecked.GetValueOrDefault()) < 2)
			{
				Button_Apply.IsEnabled = false;
			}
			else
			{
				Button_Apply.IsEnabled = true;
			}
			// Stops the running GIF and empties its canvas, the rectangle fill and every
			// single-metric layer before HWM_Multi_preview runs.
			this._CGIFParseV.Stop();
			Canvas_CGIFParseV.Children.Clear();
			LCD_previewV.Source = null;
			HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
			HardwareMonitor_title.Source = null;
			HardwareMonitor_1.Source = null;
			HardwareMonitor_point.Source = null;
			HardwareMonitor_2.Source = null;
			HardwareMonitor_3.Source = null;
			HardwareMonitor_4.Source = null;
			HardwareMonitor_unit.Source = null;
			HWM_Multi_preview();
			int num = 1;
			// Maps the design index to a GIF style folder using the same pairing as the static
			// images: design 1 uses style3, design 2 uses style1 and design 3 uses style2. Any
			// other design stays at style1.
			switch (CurrentHWDesignIndex)
			{
			case 1:
				num = 3;
				break;
			case 2:
				num = 1;
				break;
			case 3:
				num = 2;
				break;
			}
			// The current parser is stopped and the canvas emptied again right before the parser
			// is replaced. For example, design 1 then plays Multi
			// info\style3\hw_straight_one_page_bg_3.gif.
			this._CGIFParseV.Stop();
			Canvas_CGIFParseV.Children.Clear();
			this._CGIFParseV = new CGIFParse();
			this._CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(string.Concat(new string[]
			{
				ImagePath,
				"\\Hardware Monitor\\Multi info\\style",
				num.ToString(),
				""
			}), "hw_straight_one_page_bg_" + num.ToString() + ".gif"), Canvas_CGIFParseV, false, true, 10);
			this._CGIFParseV.Start();
		}

		/// <summary>
		/// Leaves multi mode. Apply needs one checked metric, the GIF is stopped, and the preview
		/// goes back to the index 1 view whatever metrics are checked.
		/// </summary>
		private void ToggleButton_Multi_info_Unchecked(object sender, RoutedEventArgs e)
		{
			bEditCheck = true;
			if (checkboxCollection.Count((CheckBox CheckBox) => CheckBox.IsChecked.GetValueOrDefault()) < 1)
			{
				Button_Apply.IsEnabled = false;
			}
			else
			{
				Button_Apply.IsEnabled = true;
			}
			this._CGIFParseV.Stop();
			Canvas_CGIFParseV.Children.Clear();
			LCD_previewV.Source = null;
			HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
			HardwareMonitor_title.Source = null;
			HardwareMonitor_1.Source = null;
			HardwareMonitor_point.Source = null;
			HardwareMonitor_2.Source = null;
			HardwareMonitor_3.Source = null;
			HardwareMonitor_4.Source = null;
			HardwareMonitor_unit.Source = null;
			FileStream streamSource = null;
			BitmapImage bitmapImage = new BitmapImage();
			// Designs 1 to 3 show their style image for index 1, not for the metric that is
			// currently checked.
			switch (CurrentHWDesignIndex)
			{
			case 1:
				streamSource = new FileStream(ImagePath + "\\Hardware Monitor\\style3\\mb_hwmonitor_style3_1.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource.Close();
				return;
			case 2:
				streamSource = new FileStream(ImagePath + "\\Hardware Monitor\\style1\\mb_hwmonitor_style1_1.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource.Close();
				return;
			case 3:
				streamSource = new FileStream(ImagePath + "\\Hardware Monitor\\style2\\mb_hwmonitor_style2_1.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource.Close();
				return;
			}
			// For other designs, the layered preview is rebuilt only if the background file
			// exists. It uses title\0 with R011, number\0 and the LM unit, which are the same
			// files the Checked handler loads for index 1.
			if (File.Exists(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
			{
				streamSource = new FileStream(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				LCD_previewV.Source = bitmapImage;
				streamSource.Close();
				streamSource = new FileStream(BasePath + "\\LCD\\HWMonitor\\title\\0\\M0-S1-O-R011.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				HardwareMonitor_title.Source = bitmapImage;
				streamSource.Close();
				streamSource = new FileStream(BasePath + "\\LCD\\HWMonitor\\number\\0\\M0-S1-O-R000.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				HardwareMonitor_1.Source = bitmapImage;
				streamSource.Close();
				streamSource = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png", FileMode.Open, FileAccess.Read);
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = streamSource;
				bitmapImage.EndInit();
				HardwareMonitor_unit.Source = bitmapImage;
				streamSource.Close();
				return;
			}
			// If that background file is missing, a customize image is loaded from a file URI
			// instead of a stream, and no title, number or unit layer is set.
			LCD_previewV.Source = new BitmapImage(new System.Uri(System.IO.Path.Combine(ImagePath + "\\Hardware Monitor\\style4_customize\\BG", "mb_hwmonitor_customize_s_01.png")));
		}
	}
}
