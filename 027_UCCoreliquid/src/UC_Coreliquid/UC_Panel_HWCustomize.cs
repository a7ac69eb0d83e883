/*
 * Lets the user pick a frame color, a font color and one of three fonts for a hardware-monitor LCD
 * layout, shows them in a live preview, and on OK renders the result into PNG files on the system
 * drive. The constructor builds three 40-entry lists of image URIs, one per font, and a spinning
 * loading animation. SetPara then stores the current settings, and the Loaded handler pushes them
 * into the preview. While the control is open, the two radio buttons set iSelect, which tells
 * ColorChangeCallBack whether palette changes go to the frame color or the font color. On OK,
 * Update_Display_Items copies the values to the main window, tints both background images and
 * every image in the chosen font list, and saves them; Cancel closes without copying or writing
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using UC_Coreliquid;

namespace UC_Coreliquid
{
	public partial class UC_Panel_HWCustomize : UserControl
	{
		/// <summary>
		/// Orientation code from SetPara. Values 1 and 3 show the horizontal preview frame, and any
		/// other value shows the vertical one.
		/// </summary>
		private int Direction = 1;

		/// <summary>
		/// Which swatch the palette edits: 0 is the frame color (set by RdbFrameColor_Checked) and
		/// 1 is the font color (set by RdbFontColor_Checked). ColorChangeCallBack ignores any other
		/// value.
		/// </summary>
		private int iSelect;

		/// <summary>
		/// Frame color channels, written by SetPara and ColorChangeCallBack. They are expected to
		/// be 0–255: they are cast to byte for the preview and passed to
		/// System.Drawing.Color.FromArgb, which throws ArgumentException outside that range.
		/// </summary>
		private int FrameColorR;

		private int FrameColorG;

		private int FrameColorB;

		/// <summary>
		/// Font color channels. They follow the same rules as the frame channels but color the
		/// preview text and the glyph images.
		/// </summary>
		private int FontColorR;

		private int FontColorG;

		private int FontColorB;

		/// <summary>
		/// Set only at the end of the constructor, so the Checked, mouse and SelectionChanged
		/// handlers do nothing while InitializeComponent and the setup code raise events.
		/// </summary>
		private bool bInit;

		/// <summary>
		/// True only while UserControl_Loaded writes the palette's text boxes, so
		/// ColorChangeCallBack ignores any palette callback raised during those writes.
		/// </summary>
		private bool IsTextChangeEvent;

		/// <summary>
		/// One list per font, indexed like cmbFontFamily. Each holds 40 URIs in a fixed order: 15
		/// titles at 0–14, 15 units at 15–29 and digits 0–9 at 30–39. Update_Display_Items turns
		/// each position into an output file name, so adding, removing or reordering entries
		/// changes which file each image overwrites.
		/// </summary>
		private List<string> listResourceFont0 = new List<string>();

		private List<string> listResourceFont1 = new List<string>();

		private List<string> listResourceFont2 = new List<string>();

		/// <summary>
		/// Loading spinner for the OK step; it is built in the constructor and started and stopped
		/// in Button_OK_Click.
		/// </summary>
		private Storyboard story = new Storyboard();

		public UC_Panel_HWCustomize()
		{
			InitializeComponent();
			// The dictionaries must be merged before the TryFindResource calls below, which look
			// up the item text in them; if the key is not found, the Content of each item becomes
			// null.
			base.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);
			base.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);
			// MainData.sS_SP is spliced in right after "Images" and so chooses the folder the
			// preview images come from. Update_Display_Items loads the same two paths to build the
			// saved backgrounds.
			ImgH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png"));
			ImgV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png"));
			// The palette starts on red with block 0 focused; ColorChangeCallBack later reads the
			// chosen value through GetCurrentRGB.
			ColorPalette.InitBlockColor(new byte[3] { 255, 0, 0 });
			ColorPalette.ColorBlockFocus = 0;
			UC_ColorPalette3 colorPalette = ColorPalette;
			// Delegate.Combine appends this handler, so any callbacks already attached stay in
			// place.
			colorPalette.SetColorCallback = (Func<object>)Delegate.Combine(colorPalette.SetColorCallback, new Func<object>(ColorChangeCallBack));
			// All three items show the same resource string, each drawn in its own font, so the
			// drop-down works as a font sample. Their order (DINPro, ONE_CND_Fonts, Square721 BT)
			// is the index that ChangeFontFamily, Update_Display_Items and listResourceFont0/1/2
			// rely on.
			ComboBoxItem newItem = new ComboBoxItem
			{
				Content = TryFindResource("CoreliquidStringMEG") as string,
				FontSize = 28.0,
				FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro")
			};
			ComboBoxItem newItem_Compulsive = new ComboBoxItem
			{
				Content = TryFindResource("CoreliquidStringMEG") as string,
				FontSize = 28.0,
				FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts")
			};
			ComboBoxItem newItem_Tactical_Gothic = new ComboBoxItem
			{
				Content = TryFindResource("CoreliquidStringMEG") as string,
				FontSize = 28.0,
				FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT")
			};
			cmbFontFamily.Items.Clear();
			cmbFontFamily.Items.Add(newItem);
			cmbFontFamily.Items.Add(newItem_Compulsive);
			cmbFontFamily.Items.Add(newItem_Tactical_Gothic);
			// This selection happens while bInit is still false, so CmbFontFamily_SelectionChanged
			// ignores it; UserControl_Loaded applies the font later through ChangeFontFamily.
			cmbFontFamily.SelectedIndex = 1;
			listResourceFont0.Clear();
			// Titles 01 to 15 fill indices 0 to 14; the "D2" format pads the number, so 7 becomes
			// "07".
			for (int i = 1; i <= 15; i++)
			{
				listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_title_" + i.ToString("D2") + ".png");
			}
			// Index 15, which Update_Display_Items saves as unit slot 0.
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_01.png");
			// The unit image chosen here depends on PELRAVELTempUnit, the device series and the
			// firmware version. The same choice is repeated at unit slots 1, 7, 9 and 14, and also
			// in the Font1 and Font2 lists.
			if (MainData.PELRAVELTempUnit == 1)
			{
				// The result is unit_06 only when PELRAVELTempUnit is 1 and the device is either
				// S-series with FWVer above 10 or D-series with FWVer above 0. Every other case
				// gives unit_02, for example an S-series device with FWVer 10, while FWVer 11
				// gives unit_06. This entry is index 16, saved as unit slot 1.
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
			}
			// Indices 17 to 22 are unit_01, unit_03 and then unit_04 four times; each copy is
			// still saved on its own, as unit slots 2 to 7.
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_01.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
			// This conditional entry is index 23, saved as unit slot 8.
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
			}
			// unit_07 is index 24 (slot 9), and the conditional entry after it is index 25 (slot
			// 10).
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_07.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
			}
			// Indices 26 to 28 (slots 11 to 13) are unit_05 and then unit_03 twice; the final
			// conditional entry is index 29 (slot 14), which completes the 15 units.
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_05.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
			listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
			}
			// Digits 0 to 9 fill indices 30 to 39; Update_Display_Items saves index 30 + d as the
			// number image whose name ends in "R2" followed by d.
			for (int j = 0; j <= 9; j++)
			{
				listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/S_HW monitor_" + j + ".png");
			}
			// Font1 uses the same 40-entry layout and the same unit conditions as Font0; only the
			// folder differs.
			listResourceFont1.Clear();
			for (int k = 1; k <= 15; k++)
			{
				listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_title_" + k.ToString("D2") + ".png");
			}
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_01.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
			}
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_01.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
			}
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_07.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
			}
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_05.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
			listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
			}
			for (int l = 0; l <= 9; l++)
			{
				listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/S_HW monitor_" + l + ".png");
			}
			// Font2 repeats that layout from its own folder.
			listResourceFont2.Clear();
			for (int m = 1; m <= 15; m++)
			{
				listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_title_" + m.ToString("D2") + ".png");
			}
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_01.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
			}
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_01.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
			}
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_07.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
			}
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_05.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
			listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
			if (MainData.PELRAVELTempUnit == 1)
			{
				if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_06.png");
				}
				else
				{
					listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
				}
			}
			else
			{
				listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
			}
			for (int n = 0; n <= 9; n++)
			{
				listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/S_HW monitor_" + n + ".png");
			}
			// 3600 degrees over 20 seconds is ten turns, or 180 degrees per second (one turn every
			// 2 seconds). RepeatBehavior.Forever keeps it running until story.Stop is called.
			DoubleAnimation dba = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
			RotateTransform rt = new RotateTransform();
			// The RotateTransform must be set before the storyboard starts, because the property
			// path RenderTransform.Angle resolves through it.
			LCD_Loading.RenderTransform = rt;
			Storyboard.SetTarget(dba, LCD_Loading);
			Storyboard.SetTargetProperty(dba, new PropertyPath("RenderTransform.Angle", Array.Empty<object>()));
			dba.RepeatBehavior = RepeatBehavior.Forever;
			story.Children.Add(dba);
			// From here on, the guarded handlers react to events.
			bInit = true;
		}

		/// <summary>
		/// Copies the values stored by SetPara into the preview. SetPara only stores them, so they
		/// become visible here.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			Canvas_Loading.Visibility = Visibility.Hidden;
			IsTextChangeEvent = true;
			// The text boxes always receive the frame color, which matches SetPara leaving
			// rdbFrameColor checked (iSelect 0).
			ColorPalette.Text_ColorR.Text = FrameColorR.ToString();
			ColorPalette.Text_ColorG.Text = FrameColorG.ToString();
			ColorPalette.Text_ColorB.Text = FrameColorB.ToString();
			IsTextChangeEvent = false;
			// The byte casts are unchecked by default, so a channel of 256 would show as 0 in the
			// preview.
			FrameColor.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
			bordH.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
			bordV.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
			FontColor.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
			tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(byte.MaxValue, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
			// Applies the current combo index to the combo box and the preview text. This covers
			// the selection made in the constructor, which happened before bInit was set.
			ChangeFontFamily();
		}

		/// <summary>
		/// Stores the colors and the orientation without touching any brush; the preview reflects
		/// the colors only when UserControl_Loaded runs. _select is the combo index, 0 to 2.
		/// </summary>
		public void SetPara(int direct, int _FrameColorR, int _FrameColorG, int _FrameColorB, int _FontColorR, int _FontColorG, int _FontColorB, int _select)
		{
			Direction = direct;
			FrameColorR = _FrameColorR;
			FrameColorG = _FrameColorG;
			FrameColorB = _FrameColorB;
			FontColorR = _FontColorR;
			FontColorG = _FontColorG;
			FontColorB = _FontColorB;
			// Setting false and then true raises Checked even when the button was already checked,
			// so iSelect goes back to 0 and the frame swatch gets its white border.
			rdbFrameColor.IsChecked = false;
			rdbFrameColor.IsChecked = true;
			// With bInit already true, a changed index raises CmbFontFamily_SelectionChanged,
			// which applies the font right away.
			cmbFontFamily.SelectedIndex = _select;
			if (direct == 1 || direct == 3)
			{
				bordH.Visibility = Visibility.Visible;
				bordV.Visibility = Visibility.Hidden;
			}
			else
			{
				bordH.Visibility = Visibility.Hidden;
				bordV.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// A white border marks the swatch the palette is editing; the mouse handlers below draw
		/// and clear that same border.
		/// </summary>
		private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
		{
			if (bInit)
			{
				iSelect = 0;
				FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
			}
		}

		private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
		{
			if (bInit)
			{
				FrameColor.BorderBrush = Brushes.Transparent;
			}
		}

		private void RdbFrameColor_MouseEnter(object sender, MouseEventArgs e)
		{
			if (bInit)
			{
				FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
			}
		}

		/// <summary>
		/// Leaving clears the border even when this radio button is checked, so the hover outline
		/// and the selection outline share one brush.
		/// </summary>
		private void RdbFrameColor_MouseLeave(object sender, MouseEventArgs e)
		{
			if (bInit)
			{
				FrameColor.BorderBrush = Brushes.Transparent;
			}
		}

		private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
		{
			if (bInit)
			{
				iSelect = 1;
				FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
			}
		}

		private void RdbFontColor_Unchecked(object sender, RoutedEventArgs e)
		{
			if (bInit)
			{
				FontColor.BorderBrush = Brushes.Transparent;
			}
		}

		private void RdbFontColor_MouseEnter(object sender, MouseEventArgs e)
		{
			if (bInit)
			{
				FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
			}
		}

		private void RdbFontColor_MouseLeave(object sender, MouseEventArgs e)
		{
			if (bInit)
			{
				FontColor.BorderBrush = Brushes.Transparent;
			}
		}

		/// <summary>
		/// Reads GetCurrentRGB as three bytes (R, G, B) and writes them to the fields and preview
		/// of the swatch named by iSelect. It always returns null, so only its side effects matter.
		/// </summary>
		public Func<object> ColorChangeCallBack()
		{
			if (!IsTextChangeEvent)
			{
				switch (iSelect)
				{
				case 0:
					FrameColorR = ColorPalette.GetCurrentRGB[0];
					FrameColorG = ColorPalette.GetCurrentRGB[1];
					FrameColorB = ColorPalette.GetCurrentRGB[2];
					// Both bordH and bordV are recolored, whichever one is visible, so switching
					// orientation shows the same color.
					FrameColor.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
					bordH.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
					bordV.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
					break;
				case 1:
					FontColorR = ColorPalette.GetCurrentRGB[0];
					FontColorG = ColorPalette.GetCurrentRGB[1];
					FontColorB = ColorPalette.GetCurrentRGB[2];
					// The font swatch and the preview text change together; the glyph images are
					// tinted only later, in Update_Display_Items.
					FontColor.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
					tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
					break;
				}
			}
			return null;
		}

		private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (bInit)
			{
				ChangeFontFamily();
			}
		}

		private void ChangeFontFamily()
		{
			// Index 1 selects ONE_CND_Fonts and index 2 selects Square721 BT. Any other index,
			// including 0 and -1 when nothing is selected, selects DINPro.
			switch (cmbFontFamily.SelectedIndex)
			{
			default:
				cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
				tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
				break;
			case 1:
				cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
				tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
				break;
			case 2:
				cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
				tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
				break;
			}
		}

		/// <summary>
		/// Nothing is copied to the main window and no file is written. Close_HWCustomize(false)
		/// runs only when the main window exists, but the mask is hidden in every case.
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			if (DataCenter.main_window_s != null)
			{
				DataCenter.main_window_s.Close_HWCustomize(bOK: false);
			}
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
		}

		private void Button_OK_Click(object sender, RoutedEventArgs e)
		{
			// The overlay is shown here on the UI thread, before any file is written.
			Canvas_Loading.Visibility = Visibility.Visible;
			// The spinner starts before the synchronous rendering below and is stopped once it
			// finishes.
			story.Begin();
			// Update_Display_Items runs before Close_HWCustomize, so the main window's CurrentHW
			// values and the saved files are already updated when the main window is told the
			// dialog closed with OK.
			Update_Display_Items();
			if (DataCenter.main_window_s != null)
			{
				DataCenter.main_window_s.Close_HWCustomize(bOK: true);
			}
			story.Stop();
			Canvas_Loading.Visibility = Visibility.Hidden;
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
		}

		/// <summary>
		/// Works in three passes: it copies the chosen values to the main window (skipped when
		/// there is none, though the files are still written), tints and saves the two background
		/// images, then tints and saves every image of the chosen font. Nothing here creates
		/// folders, so each Save throws if its target directory does not exist.
		/// </summary>
		public void Update_Display_Items()
		{
			if (DataCenter.main_window_s != null)
			{
				DataCenter.main_window_s.CurrentHWFrameColorR = FrameColorR;
				DataCenter.main_window_s.CurrentHWFrameColorG = FrameColorG;
				DataCenter.main_window_s.CurrentHWFrameColorB = FrameColorB;
				DataCenter.main_window_s.CurrentHWFontColorR = FontColorR;
				DataCenter.main_window_s.CurrentHWFontColorG = FontColorG;
				DataCenter.main_window_s.CurrentHWFontColorB = FontColorB;
				DataCenter.main_window_s.CurrentHWFontType = cmbFontFamily.SelectedIndex;
			}
			// Only fully transparent pixels (A == 0) are filled with the opaque frame color; any
			// pixel with alpha above 0 keeps its own color. The frame color therefore shows only
			// through the transparent areas of the artwork.
			System.Drawing.Bitmap tempBitmapV = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png", UriKind.Absolute)));
			if (tempBitmapV != null)
			{
				for (int index = 0; index < tempBitmapV.Size.Width; index++)
				{
					for (int index2 = 0; index2 < tempBitmapV.Size.Height; index2++)
					{
						// GetPixel and SetPixel are called once per pixel, so a 100 × 50 image
						// takes 5,000 reads.
						System.Drawing.Color color = tempBitmapV.GetPixel(index, index2);
						if (color.A == 0)
						{
							tempBitmapV.SetPixel(index, index2, System.Drawing.Color.FromArgb(byte.MaxValue, FrameColorR, FrameColorG, FrameColorB));
						}
					}
				}
				// The path is built on the root of the system drive. With Windows on C:, the file
				// goes to C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background. The
				// vertical image is saved as R0 and the horizontal one as R1.
				tempBitmapV.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png", tempBitmapV.RawFormat);
				tempBitmapV.Dispose();
			}
			// The same variable is reused for the horizontal image and is disposed after saving,
			// just like the first one.
			tempBitmapV = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png", UriKind.Absolute)));
			if (tempBitmapV != null)
			{
				for (int index3 = 0; index3 < tempBitmapV.Size.Width; index3++)
				{
					for (int index4 = 0; index4 < tempBitmapV.Size.Height; index4++)
					{
						System.Drawing.Color color2 = tempBitmapV.GetPixel(index3, index4);
						if (color2.A == 0)
						{
							tempBitmapV.SetPixel(index3, index4, System.Drawing.Color.FromArgb(byte.MaxValue, FrameColorR, FrameColorG, FrameColorB));
						}
					}
				}
				tempBitmapV.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R1.png", tempBitmapV.RawFormat);
				tempBitmapV.Dispose();
			}
			List<string> listFonts = new List<string>();
			// Index 0 uses Font0 and index 2 uses Font2; any other index, including 1 and -1, uses
			// Font1. A copy of the list is made, so the stored lists are never modified here.
			switch (cmbFontFamily.SelectedIndex)
			{
			case 0:
				listFonts = new List<string>(listResourceFont0);
				break;
			default:
				listFonts = new List<string>(listResourceFont1);
				break;
			case 2:
				listFonts = new List<string>(listResourceFont2);
				break;
			}
			for (int index5 = 0; index5 < listFonts.Count; index5++)
			{
				tempBitmapV = ImageSourceToBitmap(new BitmapImage(new Uri(listFonts[index5], UriKind.Absolute)));
				if (tempBitmapV == null)
				{
					continue;
				}
				for (int index6 = 0; index6 < tempBitmapV.Size.Width; index6++)
				{
					for (int index7 = 0; index7 < tempBitmapV.Size.Height; index7++)
					{
						// This is the opposite test from the backgrounds: every pixel that is not
						// fully transparent becomes fully opaque font color, so a half-transparent
						// edge pixel with A = 128 leaves with A = 255.
						if (tempBitmapV.GetPixel(index6, index7).A != 0)
						{
							tempBitmapV.SetPixel(index6, index7, System.Drawing.Color.FromArgb(byte.MaxValue, FontColorR, FontColorG, FontColorB));
						}
					}
				}
				// The position picks the folder and the name. For example, index 4 gives
				// title\M0-S4-O-R12.png, index 20 gives unit\M0-S5-O-R13.png, and index 33 gives
				// number\M0-S0-O-R23.png.
				if (index5 < 15)
				{
					tempBitmapV.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + index5 + "-O-R12.png", tempBitmapV.RawFormat);
					tempBitmapV.Dispose();
				}
				else if (index5 < 30)
				{
					tempBitmapV.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + (index5 - 15) + "-O-R13.png", tempBitmapV.RawFormat);
					tempBitmapV.Dispose();
				}
				else
				{
					tempBitmapV.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R2" + (index5 - 30) + ".png", tempBitmapV.RawFormat);
					tempBitmapV.Dispose();
				}
			}
		}

		/// <summary>
		/// Allocates a 32bppArgb bitmap of the same size and locks its whole area write-only.
		/// CopyPixels then fills it, with Int32Rect.Empty meaning the entire source and a buffer of
		/// Height × Stride bytes; for example, 100 pixels wide gives a stride of 400, and 50 rows
		/// give 20,000 bytes. UnlockBits must run before the bitmap is returned, so that GetPixel
		/// and Save can use it.
		/// </summary>
		public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource imageSource)
		{
			// Throws InvalidCastException if the source is not a BitmapSource. The result is
			// straight (not premultiplied) 32-bit ARGB, as the PNG sources decode, and the caller
			// owns and must dispose it.
			BitmapSource obj = (BitmapSource)imageSource;
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(obj.PixelWidth, obj.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			System.Drawing.Imaging.BitmapData obj2 = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			obj.CopyPixels(Int32Rect.Empty, obj2.Scan0, obj2.Height * obj2.Stride, obj2.Stride);
			bitmap.UnlockBits(obj2);
			return bitmap;
		}
	}
}
