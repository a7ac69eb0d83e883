/*
 * Builds the device picture and the pop-up panels of the MainWindow control, and switches the
 * color palette and favorite-color swatches on or off. The flip handler reads the selected part's
 * tag, maps it through the UI definition list to a key, and puts the matching front-view panel,
 * sized to 1360 by 800, on the device canvas. The button handlers create their panel in MainData
 * the first time and then reuse it. Each one sets the panel's title from resources, puts it into
 * Canvas_PopOLED as the only child and shows grid_oled. ColorPaletteEnable decides from the
 * selected part's device and name whether the favorite swatches stay active, are dimmed, or are
 * hidden.
 */
using Dynamic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
	{
		/// <summary>
		/// Rebuilds Canvas_DevicePanel with the front-view panel for the selected part. If the key
		/// matches no case, the canvas is left empty.
		/// </summary>
		private void CheckBox_Flip_Unchecked(object sender, RoutedEventArgs e)
		{
			// Skips events raised before the control has finished initializing.
			if (bInited == false)
				return;
			// Needs a selected part (index not -1) and at least one entry in tempList, or there is
			// nothing to draw.
			if (CurrentPartIndex < 0 || tempList.Count <= 0)
				return;

			// The tag is '|'-separated and its second field is the lookup key, so a tag without a
			// '|' would have no tag[1].
			string[] tag = CurrentPartTag.Split('|');
			// The panels are shared instances that may already sit in this canvas, and WPF will
			// not add an element that still has a parent. Clearing first avoids that and leaves
			// only one panel shown.
			Canvas_DevicePanel.Children.Clear();
			

			bool isFlip = false;

			string szUiPN = tag[1];
			// Each definition entry is "key,alias". When the alias equals the tag value, the key
			// replaces it, and the first match wins. With no match, the tag value itself is used
			// as the switch key.
			foreach (string item in DataCenter.List_FileUI_Define)
			{
				string[] strArray = item.Split(',');
				if (strArray[1] == szUiPN)
				{
					szUiPN = strArray[0];
					break;
				}
			}

			switch (szUiPN)
			{
				case "10DE1B0636011462":
				case "10DE1B0636021462":
				case "10DE1B0636031462":
				case "10DE1B8033621462":
				case "10DE1B8033631462":
				case "10DE1B8033651462":
				case "10DE1B8133061462":
				case "10DE1B8133021462":
				case "10DE1B8133041462":
				case "10DE1C0332801462":
				case "10DE1C0332811462":
				case "10DE1C0332821462":
				case "10DE1C0232841462":
				case "10DE1C0232851462":
				case "10DE1C0232861462":
				case "10DE1B82C3011462":
				case "10DE1B82C3021462":
				case "10DE1B82C3031462":
				case "10DE1B82330F1462":
				case "10DE1B82C3001462":
				case "10DE1B82C3051462":
				case "10DE1B82C3061462":
				case "10DE1C0632891462":
				case "10DE1C06328A1462":
				case "100267DF34171462MSV34113F0":
				case "100267DF34171462MSV34113F1":
				case "100267DF34171462MSV34113F2":
				case "100267DF34161462MSV34113F3":
				case "100267DF34161462MSV34113F4":
				case "100267DF34161462MSV34113F5":
				case "100267DF34191462MSV34130F0":
				case "100267DF34191462MSV34130F1":
				case "100267DF34191462MSV34130F2":
				case "10DE1C8233501462":
				case "10DE1C8233511462":
				case "10DE1C8233521462":
				case "10DE1C8133531462":
				case "10DE1C8133541462":
				case "10DE1C8133551462":
				case "10DE1B0636051462":
				case "100267DF341C1462":
				case "100267DF341D1462":
					Canvas_DevicePanel.Children.Add(this.Panel_1080Ti_Gaming_Front);
					break;

				case "10DE1C038C941462":
				case "10DE1C028C951462":
				case "10DE1C068C9A1462":
				case "10DE1C028C9B1462":
				case "10DE1C038C9B1462":
				case "10DE1C068C9B1462":
				case "10DE1B8033691462":
				case "10DE1B06360A1462":
				case "10DE1B8133091462":
				case "10DE1B82C3041462":
					Canvas_DevicePanel.Children.Add(this.Panel_Duke_Front);
					break;

				case "10DE1B8033611462":
				case "10DE1B80336A1462":
				case "10DE1B8133031462":
				case "10DE1B8133051462":
				case "10DE1B81330C1462":
				case "10DE1B81330D1462":
				case "10DE1B0636041462":
					Canvas_DevicePanel.Children.Add(this.Panel_1080Ti_Gaming_Front);
					break;
				case "10DE1B0636601462":
				case "10DE1B0636611462":
				case "10DE1B0636621462":
				case "10DE1B0636641462":
					// Canvas.SetTop and SetLeft store the -50 offset on the panel instance itself,
					// so it stays on the shared panel after the canvas is cleared.
					Canvas.SetTop(this.Panel_1080Ti_Lightning_Front, -50);
					Canvas.SetLeft(this.Panel_1080Ti_Lightning_Front, -50);
					Canvas_DevicePanel.Children.Add(this.Panel_1080Ti_Lightning_Front);
					break;
				case "10DE1B06360B1462":
				case "10DE1B06360C1462":
				case "10DE1B06360D1462":
					Canvas_DevicePanel.Children.Add(this.Panel_1080Ti_TRIO_Front);
					break;

				case "10DE1E07371E1462":
				case "10DE1E0737151462":
				case "10DE1E0737161462":
				case "10DE1E8737261462":
				case "10DE1E8737271462":
				case "10DE1E82372E1462":
				case "10DE1E81C7241462":
				case "10DE1E81C7251462":
				case "10DE1E84C7261462":
				case "10DE1E84C7271462":
				case "10DE1E8437B61462":
				case "10DE1E8137B91462":
				case "10DE1E8137BA1462":
					Canvas_DevicePanel.Children.Add(this.Panel_2080Ti_TRIO_Front);
					break;

				case "10DE1F0737321462":
				case "10DE1F0737331462":
				case "10DE1F0237331462":
				case "10DE1F02C7501462":
				case "10DE1F0837381462":
				case "10DE1F0837391462":
				case "10DE1E84373E1462":
				case "10DE1E84373F1462":
				case "10DE1E89373E1462":
				case "10DE1E89373F1462":
				case "10DE1F08373E1462":
				case "10DE1F08373F1462":
					Canvas_DevicePanel.Children.Add(this.Panel_2080Ti_GAMING_Front);
					break;

				case "10DE220638821462":
				case "10DE220638831462":
					Canvas_DevicePanel.Children.Add(this.Panel_3080_TRIO_Front);
					break;

				case "10DE220438861462":
				case "10DE220438821462":
				case "10DE220438831462":
				case "10DE220638971462":
				case "10DE220638941462":
				case "10DE220638951462":
				case "10DE221638971462":
				case "10DE221638941462":
				case "10DE221638951462":
				case "10DE248439011462":
				case "10DE248439021462":
				case "10DE2484390C1462":
				case "10DE249439011462":
				case "10DE249439021462":
				case "10DE248250511462":

				case "10DE220538881462":
				case "10DE220538891462":
				case "10DE220838971462":
					Canvas_DevicePanel.Children.Add(this.Panel_3080_TRIO_Suprim_Front);
					break;

				case "10DE220350901462":
					Canvas_DevicePanel.Children.Add(this.Panel_3090_TRIO_Suprim16Pin_Front);
					break;
				case "10DE268451051462":
					Canvas_DevicePanel.Children.Add(this.Panel_4000_AD103_TRIO_MS41_Front);
					break;	
				case "VID_1038&PID_1126":
					Canvas_DevicePanel.Children.Add(this.Panel_MPG27CQ_Front);
					isFlip = false;
					break;
				case "VID_1038&PID_1128":
					Canvas_DevicePanel.Children.Add(this.Panel_MPG34_Front);
					isFlip = false;
					break;
				case "VID_1038&PID_1136":
					Canvas_DevicePanel.Children.Add(this.Panel_MEG38_Front);
					isFlip = false;
					break;
				default:
					break;

			}

			// Only the panel just added is resized, and only when one of the cases matched.
			if (Canvas_DevicePanel.Children.Count > 0)
			{
				(Canvas_DevicePanel.Children[0] as UserControl).Width = 1360;
				(Canvas_DevicePanel.Children[0] as UserControl).Height = 800;
			}

			if (isFlip)
			{
				SetAnimationOn();
				Canvas_DevicePanel.Visibility = Visibility.Hidden;
				Canvas_DevicePanel.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// The panel is created on the first click and reused after that, so its state carries over
		/// between openings.
		/// </summary>
		private void Button_OLED_Click(object sender, RoutedEventArgs e)
		{
			if (MainData.Panel_OLED == null)
				MainData.Panel_OLED = new UC_Panel_OLED();

			MainData.Panel_OLED.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboard") as string;

			Canvas_PopOLED.Children.Clear();
			// This is to prevent an exception to show when the OLED canvas appear again
			Canvas_PopOLED.Children.Add(MainData.Panel_OLED);
			grid_oled.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// The MKT value is passed only when the panel is first created. Later clicks reuse the
		/// panel without passing it again.
		/// </summary>
		private void Button_OLED2_Click(object sender, RoutedEventArgs e)
		{
			if (MainData.Panel_OLED2 == null)
				MainData.Panel_OLED2 = new UC_Panel_OLED2(DataCenter.PlatformInfo.MKT);

			MainData.Panel_OLED2.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboardII") as string;
			MainData.Panel_OLED2.tbxTitle.Text = this.TryFindResource("StringLabelDynamicDashboardII") as string;
			Canvas_PopOLED.Children.Clear();
			// This is to prevent an exception to show when the OLED canvas appear again
			Canvas_PopOLED.Children.Add(MainData.Panel_OLED2);
			grid_oled.Visibility = Visibility.Visible;
		}

		private void Button_OLED3_Click(object sender, RoutedEventArgs e)
		{
			if (MainData.Panel_OLED3 == null)
				MainData.Panel_OLED3 = new UC_Panel_OLED3();

			// bInitial makes initial() run only once for the shared panel.
			if (MainData.Panel_OLED3.bInitial == false)
				MainData.Panel_OLED3.initial();

			MainData.Panel_OLED3.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboardIII") as string;
			Canvas_PopOLED.Children.Clear();
			// This is to prevent an exception to show when the OLED canvas appear again
			Canvas_PopOLED.Children.Add(MainData.Panel_OLED3);
			grid_oled.Visibility = Visibility.Visible;
			// Video playback resumes only after the panel is in the visual tree and shown.
			MainData.Panel_OLED3.ResumeVideo();

			// Template parts such as "_Label" exist only after WPF applies the checkbox template,
			// which happens some time after the panel is added. A worker thread checks every 50 ms
			// through the Dispatcher, because the controls belong to the UI thread. It then sets
			// the hardware-monitor titles on the UI thread. The Sleep runs off the UI thread, so
			// the window stays responsive while it waits.
			Task.Factory.StartNew(() =>
			{
				while (this.Dispatcher.Invoke(() => (Label)MainData.Panel_OLED3.ckbHWM_Temperature.Template.FindName("_Label",
					MainData.Panel_OLED3.ckbHWM_Temperature)) == null)
				{
					System.Threading.Thread.Sleep(50);
				}
				this.Dispatcher.Invoke(() => MainData.Panel_OLED3.HWMonitorSetTitle());
			});
		}

		private void Button_VGA_OLED_Click(object sender, RoutedEventArgs e)
		{
			if (MainData.Panel_VGA_OLED == null)
				MainData.Panel_VGA_OLED = new UC_Panel_VGA_OLED();

			MainData.Panel_VGA_OLED.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboard") as string;
			// This expects tempList[0].ExtendParameter1 to be a List<int> with at least two items,
			// and it takes the second one. The value is assigned before initial() is called.
			MainData.Panel_VGA_OLED.iAdapter = (tempList[0].ExtendParameter1 as List<int>)[1];
			MainData.Panel_VGA_OLED.initial();
			MainData.Panel_VGA_OLED.Visibility = Visibility.Visible;
			Canvas_PopOLED.Children.Clear();
			// This is to prevent an exception to show when the OLED canvas appear again
			Canvas_PopOLED.Children.Add(MainData.Panel_VGA_OLED);
			grid_oled.Visibility = Visibility.Visible;
		}

		private void Button_VGA_Persistence_Click(object sender, RoutedEventArgs e)
		{
			if (MainData.Panel_VGA_Persistence == null)
				MainData.Panel_VGA_Persistence = new UC_Panel_VGA_Persistence();

			MainData.Panel_VGA_Persistence.lblTitle.Content = this.TryFindResource("StringLabelPhantom") as string;
			// The same adapter value is taken here as for the VGA OLED panel: the second item of
			// tempList[0]'s ExtendParameter1 list.
			MainData.Panel_VGA_Persistence.iAdapter = (tempList[0].ExtendParameter1 as List<int>)[1];
			MainData.Panel_VGA_Persistence.Visibility = Visibility.Visible;


			MainData.Panel_VGA_Persistence.initial();
			Canvas_PopOLED.Children.Clear();
			// This is to prevent an exception to show when the OLED canvas appear again
			Canvas_PopOLED.Children.Add(MainData.Panel_VGA_Persistence);
			grid_oled.Visibility = Visibility.Visible;
		}

		private void Button_SmartRGB_Click(object sender, RoutedEventArgs e)
		{
			if (MainData.Panel_SmartRGB == null)
				MainData.Panel_SmartRGB = new UC_Panel_SmartRGB();

			MainData.Panel_SmartRGB.lblTitle.Content = this.TryFindResource("StringLabelSmartRGB") as string;
			MainData.Panel_SmartRGB.initial();
			Canvas_PopOLED.Children.Clear();
			// This is to prevent an exception to show when the OLED canvas appear again
			Canvas_PopOLED.Children.Add(MainData.Panel_SmartRGB);
			grid_oled.Visibility = Visibility.Visible;
		}
		/// <summary>
		/// MainData.Panel_Settings must already exist, because it is not created here. initial()
		/// runs on every click before the options grid is shown.
		/// </summary>
		public void Button_Option_Click(object sender, RoutedEventArgs e)
		{
			MainData.Panel_Settings.initial();
			grid_option.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Restarts the animation and turns rainbow back on for each device path index stored in
		/// list_Rainbow.
		/// </summary>
		public void OLED_Close()
		{
			SetAnimationOn();
			foreach (int item in list_Rainbow)
			{
				SetDevicePathRainbow(item, true);
			}
		}
		/// <summary>
		/// Both palettes follow state. The favorite-color canvas may be disabled or hidden for
		/// certain devices, even when state is true.
		/// </summary>
		public void ColorPaletteEnable(bool state)
		{
			ColorPalette.IsEnabled = state;
			ColorPalette2.IsEnabled = state;
			// Both elements are made visible first, so that hiding them for one device does not
			// carry over to the next part selected.
			tbFavoriteColor.Visibility = Visibility.Visible;
			canFavoriteColors.Visibility = Visibility.Visible;
			// The per-device exceptions apply only when a part is selected and all-sync is off.
			// Otherwise the favorites simply follow state.
			if (!CurrentPartIndex.Equals(-1) && bAllSyncSwitchChecked == false)
			{
				// GK41 is matched only when its show name is the side name. The other four devices
				// are matched by device string alone. All of them get a visible but disabled
				// favorites canvas.
				if (((MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41" && MainData.List_PartItem[CurrentPartIndex].ShowName == UC_Dynamic.Multimedia.GK41_ShowName_Side) ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50" || MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11" ||
					MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D2E" || MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B30")))
				{
					canFavoriteColors.IsEnabled = false;
				}
				else if (((MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" ||
					MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("JARGB_V2_1") || MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("JARGB_V2_2") || MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("JARGB_V2_3")))) // For JARGB
				{
					// For JARGB parts the favorites label and canvas are hidden completely, not
					// just disabled.
					tbFavoriteColor.Visibility = Visibility.Collapsed;
					canFavoriteColors.Visibility = Visibility.Collapsed;
					canFavoriteColors.IsEnabled = false;
				}
				else
					canFavoriteColors.IsEnabled = state;
			}
			else
				canFavoriteColors.IsEnabled = state;

			if (state)
			{
				// Enabled swatches return to full opacity. Their stroke is not changed, so the
				// highlight on a selected swatch stays.
				if (canFavoriteColors.IsEnabled.Equals(true))
				{
					
					for (int i = 0; i < listFavoriteColors.Count; i++)
					{
						listFavoriteColors[i].Opacity = 1;
					}
				}
				else
				{
					// Disabled swatches are dimmed to 0.3 with a 2 px white outline, and the
					// selection is cleared by setting the index to -1.
					for (int i = 0; i < listFavoriteColors.Count; i++)
					{
						listFavoriteColors[i].Stroke = Brushes.White;
						listFavoriteColors[i].StrokeThickness = 2;
						listFavoriteColors[i].Opacity = 0.3;
					}
					CurrentFavoriteColorsIndex = -1;
				}
			}
			else
			{
				// When the palette is turned off, the swatches get the same dimmed look and the
				// selection is cleared in the same way.
				for (int i = 0; i < listFavoriteColors.Count; i++)
				{
					listFavoriteColors[i].Stroke = Brushes.White;
					listFavoriteColors[i].StrokeThickness = 2;
					listFavoriteColors[i].Opacity = 0.3;
				}
				CurrentFavoriteColorsIndex = -1;
			}


			// A visible but disabled second palette is reset to its first grid item.
			if (ColorPalette2.Visibility == Visibility.Visible && !ColorPalette2.IsEnabled)
				ColorPalette2.GridViewSelectIndex = 0;

			if (state && !bRainbowSelect)
				ColorPalette.SetSelectionEnable(4, false); //  Rainbow set default color, but not rainbow selected.
		}
	}
}
