/*
 * Sets up the LCD and hardware-monitor control when it is created. It first asks the device client
 * whether a GPU is present. If C_Registry returns no HM_list_K value, it copies the LCD settings
 * from MainData.cIni through MainData.SetRegKey_LCD and sends brightness, direction and the saved
 * page content to MainData. It then reads the same key names back through C_Registry to set the
 * checkboxes, the brightness slider, the direction-dependent grids, and the selected GIF, banner
 * or clock item with its preview. Bitmaps numbered 1 to 6 in four folders under BasePath fill the
 * profile thumbnails. The order of steps matters: the GPU check comes before the INI copy so that
 * the hidden GPU entries can be zeroed, and the stored indices are read before the radio buttons
 * and previews that depend on them.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Coreliquid
{
	public partial class MainWindow : UserControl
	{
		/// <summary>
		/// Direction panel. The INI copy sets its CurrentDirection first, and the stored Direction
		/// value can replace it. The switch near the end of the constructor reads it to choose
		/// between the horizontal and vertical grids.
		/// </summary>
		private UC_Panel_DirectionSetting Panel_DirectionSetting = new UC_Panel_DirectionSetting();
		public UC_Profile_Delete Profile_Delete = new UC_Profile_Delete();
		/// <summary>
		/// One GIF player per orientation. In the GifImg page branch each one is stopped, its
		/// canvas is cleared and the field is replaced by a new instance before the next animation
		/// is set, so an instance is never restarted.
		/// </summary>
		private CGIFParse _CGIFParseV = new CGIFParse();
		private CGIFParse _CGIFParseH = new CGIFParse();
		/// <summary>
		/// Clock style counted from 1. Values 1 to 3 map to the three clock radio pairs, and the
		/// INI copy subtracts one before calling MainData.SetClockStyle. The default of 1 selects
		/// the first style when no ClockType is stored.
		/// </summary>
		private int CurrentClockType = 1;
		/// <summary>
		/// Three-slot arrays. The constructor does not fill them, so every element is null right
		/// after construction.
		/// </summary>
		internal View_SamrtFAN[] _View_SamrtFAN = new View_SamrtFAN[3];
		internal View_SamrtFAN_Customize[] _View_SamrtFAN_Customize = new View_SamrtFAN_Customize[3];
		internal View_SamrtFAN_Smart[] _View_SamrtFAN_Smart = new View_SamrtFAN_Smart[3];
		/// <summary>
		/// Both index fields start at -1, a value that lies outside any 0-based index.
		/// </summary>
		private int FocusIndex = -1;
		private int FanTipIndex = -1;
		/// <summary>
		/// Example: if Environment.SystemDirectory is C:\Windows\system32, GetPathRoot gives "C:\"
		/// with its trailing backslash, and the fixed folder is appended straight after it. The LCD
		/// subfolders and the numbered bitmaps used below all hang off this path.
		/// </summary>
		private string BasePath = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid";
		private string StrBuffer = "";
		/// <summary>
		/// Storyboard for the loading spinner. The constructor adds the rotation animation to it
		/// but does not begin it.
		/// </summary>
		public Storyboard story = new Storyboard();
		private bool bUnLoad = true;
		/// <summary>
		/// One flag per slot, all false at construction.
		/// </summary>
		private bool[] ResetButton = new bool[3];
		/// <summary>
		/// Popup for the banner symbol limit. The constructor places it on CanvasMain and leaves it
		/// hidden.
		/// </summary>
		public UC_Popup_Menu Popup_Menu_BannerSymbolLimit = new UC_Popup_Menu();

		public MainWindow()
		{
			InitializeComponent();
			// Published to DataCenter before any other step, so DataCenter.main_window already
			// points at this instance even if a later step throws.
			DataCenter.main_window = this;
			DataCenter.bSseries = false;
			// Directory.CreateDirectory also creates missing parent folders and does nothing when
			// the folder already exists. On the first run these four calls build the whole
			// BasePath tree, and on later runs they change nothing. The File.Exists checks further
			// down look inside these folders.
			Directory.CreateDirectory(BasePath + "\\LCD\\GifImageV");
			Directory.CreateDirectory(BasePath + "\\LCD\\GifImageH");
			Directory.CreateDirectory(BasePath + "\\LCD\\BannerV");
			Directory.CreateDirectory(BasePath + "\\LCD\\BannerH");
			// Sends CMD_IsShowVGA to the client for this component. Only byte 0 of the reply is
			// read: the value 1 shows the GPU block, and any other value hides it.
			byte[] readData = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsShowVGA);
			DataCenter.Print("Display VGA: " + readData[0]);
			if (readData[0] == 1)
			{
				gr_HW_GPU_block.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				// Without a GPU, the GPU frequency and usage boxes are unchecked and the fan-speed
				// block gets a fixed margin of left 1556 and top 769.
				gr_HW_GPU_block.Visibility = System.Windows.Visibility.Hidden;
				ckbGPU_Frequency.IsChecked = false;
				ckbGPU_Usage.IsChecked = false;
				Thickness thickness = new Thickness(1556.0, 769.0, 0.0, 0.0);
				gr_HW_FanSpeed_block.Margin = thickness;
			}
			// This block runs only when C_Registry returns null or empty for HM_list_K. Otherwise
			// every INI read below is skipped and only the stored registry values drive the rest
			// of the constructor.
			if (string.IsNullOrEmpty(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list_K")))
			{
				DataCenter.Print("********123");
				// Pauses the thread that is building this control for one full second before the
				// INI file is read.
				Thread.Sleep(1000);
				string text = "";
				text = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "HM_list_K", "");
				if (!string.IsNullOrEmpty(text))
				{
					DataCenter.Print("********456");
					// The list is split on ';' into per-item flags, in the same order as the
					// checkboxes read further down.
					string[] array = text.Split(';');
					// When the GPU block was hidden above, entries 2 and 3 (GPU frequency and GPU
					// usage) are forced to "0" and the list is joined again with ';'. Example:
					// "0;1;1;1;1;1;0;0" becomes "0;1;0;0;1;1;0;0". This step assumes the INI list
					// has at least four entries.
					if (gr_HW_GPU_block.Visibility == System.Windows.Visibility.Hidden)
					{
						array[2] = "0";
						array[3] = "0";
						text = "";
						for (int i = 0; i < array.Length; i++)
						{
							text += array[i];
							if (i < array.Length - 1)
							{
								text += ";";
							}
						}
					}
					// The list is written only when the INI file held a non-empty one. If the INI
					// file had no list, HM_list_K stays empty and the default list further down is
					// used.
					MainData.SetRegKey_LCD("HM_list_K", text);
					DataCenter.Print("Update HM_list_K: " + text);
				}
				string text2 = "";
				// Each INI read below supplies its own default, here "True". A non-empty result is
				// handed to SetRegKey_LCD under the same key name that the C_Registry reads
				// further down use.
				text2 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "LCD_Switch", "True");
				if (!string.IsNullOrEmpty(text2))
				{
					MainData.SetRegKey_LCD("LCD_Switch", text2);
				}
				string text3 = "";
				text3 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "Banner Text", "");
				if (!string.IsNullOrEmpty(text3))
				{
					MainData.SetRegKey_LCD("Banner Text", text3);
				}
				string text4 = "";
				// Brightness defaults to "10", which equals the slider maximum set later.
				text4 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "Brightness", "10");
				if (!string.IsNullOrEmpty(text4))
				{
					MainData.SetRegKey_LCD("Brightness", text4);
				}
				string text5 = "";
				// ClockType, CurrentBannerIndex, CurrentGifIndex and CurrentLCDPage default to
				// empty, so a missing key is neither written nor used in the page switch below.
				text5 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "ClockType", "");
				if (!string.IsNullOrEmpty(text5))
				{
					MainData.SetRegKey_LCD("ClockType", text5);
				}
				string text6 = "";
				text6 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex", "");
				if (!string.IsNullOrEmpty(text6))
				{
					MainData.SetRegKey_LCD("CurrentBannerIndex", text6);
				}
				string text7 = "";
				text7 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "CurrentGifIndex", "");
				if (!string.IsNullOrEmpty(text7))
				{
					MainData.SetRegKey_LCD("CurrentGifIndex", text7);
				}
				string text8 = "";
				text8 = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "CurrentLCDPage", "");
				if (!string.IsNullOrEmpty(text8))
				{
					MainData.SetRegKey_LCD("CurrentLCDPage", text8);
				}
				string strDi = "";
				// Direction defaults to "0". It goes through Convert.ToInt32 outside any try
				// block, so the INI value must be an integer string. The panel direction is set
				// before the value is copied.
				strDi = MainData.cIni.IniReadValue("Component\\Coreliquid\\LCD", "Direction", "0");
				Panel_DirectionSetting.CurrentDirection = Convert.ToInt32(strDi);
				if (!string.IsNullOrEmpty(strDi))
				{
					MainData.SetRegKey_LCD("Direction", strDi);
				}
				// Brightness and direction are sent together in one call, and only when both
				// strings are non-empty.
				if (text4 != "" && strDi != "")
				{
					MainData.SetBrightnessDirection(text4, strDi);
				}
				// Chooses which content to push to the device from the INI CurrentLCDPage value.
				// "GifImg", "Banner" and "Clock" are handled; any other value, including empty,
				// sends nothing.
				switch (text8)
				{
				case "GifImg":
					if (!string.IsNullOrEmpty(text7))
					{
						try
						{
							// Indexes 0 to 5 are the built-in GIFs and are sent by number. Any
							// other integer, such as 8 or -1, only signals a "Gif" profile. A
							// non-numeric value throws inside the try, the exception is swallowed,
							// and nothing is sent.
							int num = Convert.ToInt32(text7);
							if (num >= 0 && num <= 5)
							{
								MainData.SetGifDefault(Convert.ToInt32(text7));
							}
							else
							{
								MainData.SetShowProfile("Gif");
							}
						}
						catch
						{
						}
					}
					break;
				case "Banner":
					if (!string.IsNullOrEmpty(text6))
					{
						try
						{
							// Same split for banners, where 0 to 3 are built in and anything else
							// signals a "Banner" profile. The 100 ms pause follows either call.
							int num2 = Convert.ToInt32(text6);
							if (num2 >= 0 && num2 <= 3)
							{
								MainData.SetBannerDefault(Convert.ToInt32(text6));
							}
							else
							{
								MainData.SetShowProfile("Banner");
							}
							Thread.Sleep(100);
						}
						catch
						{
						}
					}
					// The banner text is sent whenever it is non-empty, even when the banner index
					// could not be parsed.
					if (!string.IsNullOrEmpty(text3))
					{
						MainData.SetBannerText(text3);
					}
					break;
				case "Clock":
					if (!string.IsNullOrEmpty(text5))
					{
						try
						{
							// ClockType is stored counted from 1, while SetClockStyle receives it
							// counted from 0: a stored "2" sends 1.
							MainData.SetClockStyle(Convert.ToInt32(text5) - 1);
						}
						catch
						{
						}
					}
					break;
				}
			}
			// The slider range is 0 to 10. The value 0 is set first and is replaced by the stored
			// Brightness below when that value parses.
			Slider_Brightness._slider.Maximum = 10.0;
			Slider_Brightness._slider.Minimum = 0.0;
			Slider_Brightness.Set_FeedBack_CurValue(0);
			// The popup's inner limit grid is made visible, but the popup itself is hidden. It is
			// anchored top-right with a top margin of 776 and a right margin of 203.
			Popup_Menu_BannerSymbolLimit.gridBannerSymbolLimit.Visibility = System.Windows.Visibility.Visible;
			Popup_Menu_BannerSymbolLimit.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
			Popup_Menu_BannerSymbolLimit.VerticalAlignment = System.Windows.VerticalAlignment.Top;
			Popup_Menu_BannerSymbolLimit.Margin = new Thickness(0.0, 776.0, 203.0, 0.0);
			Popup_Menu_BannerSymbolLimit.Visibility = System.Windows.Visibility.Hidden;
			CanvasMain.Children.Add(Popup_Menu_BannerSymbolLimit);
			// For ModelIndex 50, the first built-in GIF thumbnails show the default4 images. This
			// matches the v_gif_04 and h_gif_04 animations that index 0 plays for that model
			// further down.
			if (MainData.ModelIndex == 50)
			{
				DefaultGifImgV1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_gif_default4_v.png"));
				DefaultGifImgH1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_gif_default4_h.png"));
			}
			string keyValue = "";
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
			// Any value other than exactly "False", including a missing or empty one, leaves the
			// LCD switch checked. When it is unchecked, the brightness and direction buttons are
			// disabled.
			ckbLCD.IsChecked = keyValue != "False";
			if (ckbLCD.IsChecked == false)
			{
				Button_Brightness.IsEnabled = false;
				Button_Direction.IsEnabled = false;
			}
			// A stored Direction that parses replaces the INI value, and Direction_Close is then
			// called. If parsing fails, the earlier direction is kept and Direction_Close is not
			// called.
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					Panel_DirectionSetting.CurrentDirection = Convert.ToInt32(keyValue);
					Direction_Close();
				}
				catch
				{
				}
			}
			// Applies the stored Brightness to the slider only when it parses as an integer;
			// otherwise the slider keeps the value 0 set above.
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					Slider_Brightness.SetFeedBackValue(Convert.ToInt32(keyValue));
				}
				catch
				{
				}
			}
			// Default fan-source state before HM_list_K is read: GI smart is disabled and radiator
			// is enabled. Both the no-list branch and a failure early in the try block keep this
			// state.
			ckbFanSpeed_GISmart.IsEnabled = false;
			ckbFanSpeed_Radiator.IsEnabled = true;
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list_K");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					// HM_list_K holds eight ';'-separated flags in this order: CPU frequency, CPU
					// temperature, GPU frequency, GPU usage, pump, radiator, water block, GI
					// smart. Only "1" checks a box. If the list has fewer entries, the
					// out-of-range index throws and the catch keeps the boxes already set.
					string[] array2 = keyValue.Split(';');
					ckbCPU_Frequency.IsChecked = (array2[0] == "1");
					ckbCPU_Temperature.IsChecked = (array2[1] == "1");
					ckbGPU_Frequency.IsChecked = (array2[2] == "1");
					ckbGPU_Usage.IsChecked = (array2[3] == "1");
					ckbFanSpeed_Pump.IsChecked = (array2[4] == "1");
					ckbFanSpeed_Radiator.IsChecked = (array2[5] == "1");
					ckbFanSpeed_WaterBlock.IsChecked = (array2[6] == "1");
					ckbFanSpeed_GISmart.IsChecked = (array2[7] == "1");
					// If the fan Mode contains "smart" in any letter case, only the GI smart box
					// is enabled and a radiator check moves onto it. Any other mode does the
					// reverse. When this step completes, at most one of the two boxes is checked,
					// and it is the enabled one.
					if (C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode").ToLower().IndexOf("smart") > -1)
					{
						ckbFanSpeed_GISmart.IsEnabled = true;
						ckbFanSpeed_Radiator.IsEnabled = false;
						if (ckbFanSpeed_Radiator.IsChecked==true)
						{
							ckbFanSpeed_GISmart.IsChecked = true;
							ckbFanSpeed_Radiator.IsChecked = false;
						}
					}
					else
					{
						ckbFanSpeed_GISmart.IsEnabled = false;
						ckbFanSpeed_Radiator.IsEnabled = true;
						if (ckbFanSpeed_GISmart.IsChecked==true)
						{
							ckbFanSpeed_GISmart.IsChecked = false;
							ckbFanSpeed_Radiator.IsChecked = true;
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				// With no stored list, a default list is passed to SetRegKey_LCD and the same
				// three boxes are checked: CPU temperature, pump and radiator, which are positions
				// 1, 4 and 5 of that string.
				MainData.SetRegKey_LCD("HM_list_K", "0;1;0;0;1;1;0;0");
				ckbCPU_Temperature.IsChecked = true;
				ckbFanSpeed_Pump.IsChecked = true;
				ckbFanSpeed_Radiator.IsChecked = true;
			}
			// Each of the 24 blocks below loads slot N.bmp from one folder into the matching
			// profile thumbnail. OnLoad caching makes EndInit read the whole stream, which is why
			// the file can be closed straight afterwards. The thumbnail is made fully opaque and
			// its radio button's Tag becomes "1", marking a slot that holds an image. A missing
			// file leaves the thumbnail and its Tag untouched.
			if (File.Exists(BasePath + "\\LCD\\GifImageV\\1.bmp"))
			{
				FileStream stream = new FileStream(BasePath + "\\LCD\\GifImageV\\1.bmp", FileMode.Open);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = stream;
				bitmapImage.EndInit();
				ProfileGifImgV1.Source = bitmapImage;
				ProfileGifImgV1.Opacity = 1.0;
				rdbProfileGifImgV1.Tag = "1";
				stream.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageV\\2.bmp"))
			{
				FileStream stream2 = new FileStream(BasePath + "\\LCD\\GifImageV\\2.bmp", FileMode.Open);
				BitmapImage bitmapImage2 = new BitmapImage();
				bitmapImage2.BeginInit();
				bitmapImage2.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage2.StreamSource = stream2;
				bitmapImage2.EndInit();
				ProfileGifImgV2.Source = bitmapImage2;
				ProfileGifImgV2.Opacity = 1.0;
				rdbProfileGifImgV2.Tag = "1";
				stream2.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageV\\3.bmp"))
			{
				FileStream stream3 = new FileStream(BasePath + "\\LCD\\GifImageV\\3.bmp", FileMode.Open);
				BitmapImage bitmapImage3 = new BitmapImage();
				bitmapImage3.BeginInit();
				bitmapImage3.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage3.StreamSource = stream3;
				bitmapImage3.EndInit();
				ProfileGifImgV3.Source = bitmapImage3;
				ProfileGifImgV3.Opacity = 1.0;
				rdbProfileGifImgV3.Tag = "1";
				stream3.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageV\\4.bmp"))
			{
				FileStream stream4 = new FileStream(BasePath + "\\LCD\\GifImageV\\4.bmp", FileMode.Open);
				BitmapImage bitmapImage4 = new BitmapImage();
				bitmapImage4.BeginInit();
				bitmapImage4.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage4.StreamSource = stream4;
				bitmapImage4.EndInit();
				ProfileGifImgV4.Source = bitmapImage4;
				ProfileGifImgV4.Opacity = 1.0;
				rdbProfileGifImgV4.Tag = "1";
				stream4.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageV\\5.bmp"))
			{
				FileStream stream5 = new FileStream(BasePath + "\\LCD\\GifImageV\\5.bmp", FileMode.Open);
				BitmapImage bitmapImage5 = new BitmapImage();
				bitmapImage5.BeginInit();
				bitmapImage5.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage5.StreamSource = stream5;
				bitmapImage5.EndInit();
				ProfileGifImgV5.Source = bitmapImage5;
				ProfileGifImgV5.Opacity = 1.0;
				rdbProfileGifImgV5.Tag = "1";
				stream5.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageV\\6.bmp"))
			{
				FileStream stream6 = new FileStream(BasePath + "\\LCD\\GifImageV\\6.bmp", FileMode.Open);
				BitmapImage bitmapImage6 = new BitmapImage();
				bitmapImage6.BeginInit();
				bitmapImage6.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage6.StreamSource = stream6;
				bitmapImage6.EndInit();
				ProfileGifImgV6.Source = bitmapImage6;
				ProfileGifImgV6.Opacity = 1.0;
				rdbProfileGifImgV6.Tag = "1";
				stream6.Close();
			}
			// Horizontal GIF slots 1 to 6, loaded with the same steps from GifImageH.
			if (File.Exists(BasePath + "\\LCD\\GifImageH\\1.bmp"))
			{
				FileStream stream7 = new FileStream(BasePath + "\\LCD\\GifImageH\\1.bmp", FileMode.Open);
				BitmapImage bitmapImage7 = new BitmapImage();
				bitmapImage7.BeginInit();
				bitmapImage7.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage7.StreamSource = stream7;
				bitmapImage7.EndInit();
				ProfileGifImgH1.Source = bitmapImage7;
				ProfileGifImgH1.Opacity = 1.0;
				rdbProfileGifImgH1.Tag = "1";
				stream7.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageH\\2.bmp"))
			{
				FileStream stream8 = new FileStream(BasePath + "\\LCD\\GifImageH\\2.bmp", FileMode.Open);
				BitmapImage bitmapImage8 = new BitmapImage();
				bitmapImage8.BeginInit();
				bitmapImage8.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage8.StreamSource = stream8;
				bitmapImage8.EndInit();
				ProfileGifImgH2.Source = bitmapImage8;
				ProfileGifImgH2.Opacity = 1.0;
				rdbProfileGifImgH2.Tag = "1";
				stream8.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageH\\3.bmp"))
			{
				FileStream stream9 = new FileStream(BasePath + "\\LCD\\GifImageH\\3.bmp", FileMode.Open);
				BitmapImage bitmapImage9 = new BitmapImage();
				bitmapImage9.BeginInit();
				bitmapImage9.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage9.StreamSource = stream9;
				bitmapImage9.EndInit();
				ProfileGifImgH3.Source = bitmapImage9;
				ProfileGifImgH3.Opacity = 1.0;
				rdbProfileGifImgH3.Tag = "1";
				stream9.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageH\\4.bmp"))
			{
				FileStream stream10 = new FileStream(BasePath + "\\LCD\\GifImageH\\4.bmp", FileMode.Open);
				BitmapImage bitmapImage10 = new BitmapImage();
				bitmapImage10.BeginInit();
				bitmapImage10.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage10.StreamSource = stream10;
				bitmapImage10.EndInit();
				ProfileGifImgH4.Source = bitmapImage10;
				ProfileGifImgH4.Opacity = 1.0;
				rdbProfileGifImgH4.Tag = "1";
				stream10.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageH\\5.bmp"))
			{
				FileStream stream11 = new FileStream(BasePath + "\\LCD\\GifImageH\\5.bmp", FileMode.Open);
				BitmapImage bitmapImage11 = new BitmapImage();
				bitmapImage11.BeginInit();
				bitmapImage11.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage11.StreamSource = stream11;
				bitmapImage11.EndInit();
				ProfileGifImgH5.Source = bitmapImage11;
				ProfileGifImgH5.Opacity = 1.0;
				rdbProfileGifImgH5.Tag = "1";
				stream11.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\GifImageH\\6.bmp"))
			{
				FileStream stream12 = new FileStream(BasePath + "\\LCD\\GifImageH\\6.bmp", FileMode.Open);
				BitmapImage bitmapImage12 = new BitmapImage();
				bitmapImage12.BeginInit();
				bitmapImage12.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage12.StreamSource = stream12;
				bitmapImage12.EndInit();
				ProfileGifImgH6.Source = bitmapImage12;
				ProfileGifImgH6.Opacity = 1.0;
				rdbProfileGifImgH6.Tag = "1";
				stream12.Close();
			}
			// Vertical banner slots 1 to 6, loaded from BannerV.
			if (File.Exists(BasePath + "\\LCD\\BannerV\\1.bmp"))
			{
				FileStream stream13 = new FileStream(BasePath + "\\LCD\\BannerV\\1.bmp", FileMode.Open);
				BitmapImage bitmapImage13 = new BitmapImage();
				bitmapImage13.BeginInit();
				bitmapImage13.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage13.StreamSource = stream13;
				bitmapImage13.EndInit();
				ProfileBannerImgV1.Source = bitmapImage13;
				ProfileBannerImgV1.Opacity = 1.0;
				rdbProfileBannerImgV1.Tag = "1";
				stream13.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerV\\2.bmp"))
			{
				FileStream stream14 = new FileStream(BasePath + "\\LCD\\BannerV\\2.bmp", FileMode.Open);
				BitmapImage bitmapImage14 = new BitmapImage();
				bitmapImage14.BeginInit();
				bitmapImage14.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage14.StreamSource = stream14;
				bitmapImage14.EndInit();
				ProfileBannerImgV2.Source = bitmapImage14;
				ProfileBannerImgV2.Opacity = 1.0;
				rdbProfileBannerImgV2.Tag = "1";
				stream14.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerV\\3.bmp"))
			{
				FileStream stream15 = new FileStream(BasePath + "\\LCD\\BannerV\\3.bmp", FileMode.Open);
				BitmapImage bitmapImage15 = new BitmapImage();
				bitmapImage15.BeginInit();
				bitmapImage15.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage15.StreamSource = stream15;
				bitmapImage15.EndInit();
				ProfileBannerImgV3.Source = bitmapImage15;
				ProfileBannerImgV3.Opacity = 1.0;
				rdbProfileBannerImgV3.Tag = "1";
				stream15.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerV\\4.bmp"))
			{
				FileStream stream16 = new FileStream(BasePath + "\\LCD\\BannerV\\4.bmp", FileMode.Open);
				BitmapImage bitmapImage16 = new BitmapImage();
				bitmapImage16.BeginInit();
				bitmapImage16.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage16.StreamSource = stream16;
				bitmapImage16.EndInit();
				ProfileBannerImgV4.Source = bitmapImage16;
				ProfileBannerImgV4.Opacity = 1.0;
				rdbProfileBannerImgV4.Tag = "1";
				stream16.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerV\\5.bmp"))
			{
				FileStream stream17 = new FileStream(BasePath + "\\LCD\\BannerV\\5.bmp", FileMode.Open);
				BitmapImage bitmapImage17 = new BitmapImage();
				bitmapImage17.BeginInit();
				bitmapImage17.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage17.StreamSource = stream17;
				bitmapImage17.EndInit();
				ProfileBannerImgV5.Source = bitmapImage17;
				ProfileBannerImgV5.Opacity = 1.0;
				rdbProfileBannerImgV5.Tag = "1";
				stream17.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerV\\6.bmp"))
			{
				FileStream stream18 = new FileStream(BasePath + "\\LCD\\BannerV\\6.bmp", FileMode.Open);
				BitmapImage bitmapImage18 = new BitmapImage();
				bitmapImage18.BeginInit();
				bitmapImage18.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage18.StreamSource = stream18;
				bitmapImage18.EndInit();
				ProfileBannerImgV6.Source = bitmapImage18;
				ProfileBannerImgV6.Opacity = 1.0;
				rdbProfileBannerImgV6.Tag = "1";
				stream18.Close();
			}
			// Horizontal banner slots 1 to 6, loaded from BannerH.
			if (File.Exists(BasePath + "\\LCD\\BannerH\\1.bmp"))
			{
				FileStream stream19 = new FileStream(BasePath + "\\LCD\\BannerH\\1.bmp", FileMode.Open);
				BitmapImage bitmapImage19 = new BitmapImage();
				bitmapImage19.BeginInit();
				bitmapImage19.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage19.StreamSource = stream19;
				bitmapImage19.EndInit();
				ProfileBannerImgH1.Source = bitmapImage19;
				ProfileBannerImgH1.Opacity = 1.0;
				rdbProfileBannerImgH1.Tag = "1";
				stream19.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerH\\2.bmp"))
			{
				FileStream stream20 = new FileStream(BasePath + "\\LCD\\BannerH\\2.bmp", FileMode.Open);
				BitmapImage bitmapImage20 = new BitmapImage();
				bitmapImage20.BeginInit();
				bitmapImage20.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage20.StreamSource = stream20;
				bitmapImage20.EndInit();
				ProfileBannerImgH2.Source = bitmapImage20;
				ProfileBannerImgH2.Opacity = 1.0;
				rdbProfileBannerImgH2.Tag = "1";
				stream20.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerH\\3.bmp"))
			{
				FileStream stream21 = new FileStream(BasePath + "\\LCD\\BannerH\\3.bmp", FileMode.Open);
				BitmapImage bitmapImage21 = new BitmapImage();
				bitmapImage21.BeginInit();
				bitmapImage21.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage21.StreamSource = stream21;
				bitmapImage21.EndInit();
				ProfileBannerImgH3.Source = bitmapImage21;
				ProfileBannerImgH3.Opacity = 1.0;
				rdbProfileBannerImgH3.Tag = "1";
				stream21.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerH\\4.bmp"))
			{
				FileStream stream22 = new FileStream(BasePath + "\\LCD\\BannerH\\4.bmp", FileMode.Open);
				BitmapImage bitmapImage22 = new BitmapImage();
				bitmapImage22.BeginInit();
				bitmapImage22.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage22.StreamSource = stream22;
				bitmapImage22.EndInit();
				ProfileBannerImgH4.Source = bitmapImage22;
				ProfileBannerImgH4.Opacity = 1.0;
				rdbProfileBannerImgH4.Tag = "1";
				stream22.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerH\\5.bmp"))
			{
				FileStream stream23 = new FileStream(BasePath + "\\LCD\\BannerH\\5.bmp", FileMode.Open);
				BitmapImage bitmapImage23 = new BitmapImage();
				bitmapImage23.BeginInit();
				bitmapImage23.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage23.StreamSource = stream23;
				bitmapImage23.EndInit();
				ProfileBannerImgH5.Source = bitmapImage23;
				ProfileBannerImgH5.Opacity = 1.0;
				rdbProfileBannerImgH5.Tag = "1";
				stream23.Close();
			}
			if (File.Exists(BasePath + "\\LCD\\BannerH\\6.bmp"))
			{
				FileStream stream24 = new FileStream(BasePath + "\\LCD\\BannerH\\6.bmp", FileMode.Open);
				BitmapImage bitmapImage24 = new BitmapImage();
				bitmapImage24.BeginInit();
				bitmapImage24.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage24.StreamSource = stream24;
				bitmapImage24.EndInit();
				ProfileBannerImgH6.Source = bitmapImage24;
				ProfileBannerImgH6.Opacity = 1.0;
				rdbProfileBannerImgH6.Tag = "1";
				stream24.Close();
			}
			// Each stored index below replaces its field only when it parses as an integer;
			// otherwise the field keeps its earlier value.
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					CurrentGifIndex = Convert.ToInt32(keyValue);
				}
				catch
				{
				}
			}
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					CurrentBannerIndex = Convert.ToInt32(keyValue);
				}
				catch
				{
				}
			}
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Banner Text");
			if (!string.IsNullOrEmpty(keyValue))
			{
				tbxBannerText.Text = keyValue;
				// The counter shows the text length against 61; for example, "Hello" shows "5 /
				// 61".
				tbkBannerCount.Text = tbxBannerText.Text.Length + " / 61";
			}
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					CurrentClockType = Convert.ToInt32(keyValue);
				}
				catch
				{
				}
			}
			// GIF index layout: 0 to 5 select the six built-in items and 6 to 11 select profile
			// slots 1 to 6. For example, 8 selects profile slot 3 in both orientations. Values
			// above 11 check nothing.
			if (CurrentGifIndex > -1)
			{
				switch (CurrentGifIndex)
				{
				case 0:
					rdbDefaultGifImgV1.IsChecked = true;
					rdbDefaultGifImgH1.IsChecked = true;
					break;
				case 1:
					rdbDefaultGifImgV2.IsChecked = true;
					rdbDefaultGifImgH2.IsChecked = true;
					break;
				case 2:
					rdbDefaultGifImgV3.IsChecked = true;
					rdbDefaultGifImgH3.IsChecked = true;
					break;
				case 3:
					rdbDefaultGifImgV4.IsChecked = true;
					rdbDefaultGifImgH4.IsChecked = true;
					break;
				case 4:
					rdbDefaultGifImgV5.IsChecked = true;
					rdbDefaultGifImgH5.IsChecked = true;
					break;
				case 5:
					rdbDefaultGifImgV6.IsChecked = true;
					rdbDefaultGifImgH6.IsChecked = true;
					break;
				case 6:
					rdbProfileGifImgV1.IsChecked = true;
					rdbProfileGifImgH1.IsChecked = true;
					break;
				case 7:
					rdbProfileGifImgV2.IsChecked = true;
					rdbProfileGifImgH2.IsChecked = true;
					break;
				case 8:
					rdbProfileGifImgV3.IsChecked = true;
					rdbProfileGifImgH3.IsChecked = true;
					break;
				case 9:
					rdbProfileGifImgV4.IsChecked = true;
					rdbProfileGifImgH4.IsChecked = true;
					break;
				case 10:
					rdbProfileGifImgV5.IsChecked = true;
					rdbProfileGifImgH5.IsChecked = true;
					break;
				case 11:
					rdbProfileGifImgV6.IsChecked = true;
					rdbProfileGifImgH6.IsChecked = true;
					break;
				}
			}
			// Banner index layout: 0 to 3 select the built-in items and 4 to 9 select profile
			// slots 1 to 6. For example, 6 selects profile slot 3, and values above 9 check
			// nothing.
			if (CurrentBannerIndex > -1)
			{
				switch (CurrentBannerIndex)
				{
				case 0:
					rdbDefaultBannerImgV1.IsChecked = true;
					rdbDefaultBannerImgH1.IsChecked = true;
					break;
				case 1:
					rdbDefaultBannerImgV2.IsChecked = true;
					rdbDefaultBannerImgH2.IsChecked = true;
					break;
				case 2:
					rdbDefaultBannerImgV3.IsChecked = true;
					rdbDefaultBannerImgH3.IsChecked = true;
					break;
				case 3:
					rdbDefaultBannerImgV4.IsChecked = true;
					rdbDefaultBannerImgH4.IsChecked = true;
					break;
				case 4:
					rdbProfileBannerImgV1.IsChecked = true;
					rdbProfileBannerImgH1.IsChecked = true;
					break;
				case 5:
					rdbProfileBannerImgV2.IsChecked = true;
					rdbProfileBannerImgH2.IsChecked = true;
					break;
				case 6:
					rdbProfileBannerImgV3.IsChecked = true;
					rdbProfileBannerImgH3.IsChecked = true;
					break;
				case 7:
					rdbProfileBannerImgV4.IsChecked = true;
					rdbProfileBannerImgH4.IsChecked = true;
					break;
				case 8:
					rdbProfileBannerImgV5.IsChecked = true;
					rdbProfileBannerImgH5.IsChecked = true;
					break;
				case 9:
					rdbProfileBannerImgV6.IsChecked = true;
					rdbProfileBannerImgH6.IsChecked = true;
					break;
				}
			}
			// Only clock types 1 to 3 select a pair. The value 0 passes the guard but matches no
			// case.
			if (CurrentClockType > -1)
			{
				switch (CurrentClockType)
				{
				case 1:
					rdbDefaultClockV1.IsChecked = true;
					rdbDefaultClockH1.IsChecked = true;
					break;
				case 2:
					rdbDefaultClockV2.IsChecked = true;
					rdbDefaultClockH2.IsChecked = true;
					break;
				case 3:
					rdbDefaultClockV3.IsChecked = true;
					rdbDefaultClockH3.IsChecked = true;
					break;
				}
			}
			// Directions 1 and 3 show the horizontal grids, preview and GIF canvas and hide the
			// vertical ones. Every other value, including 0 and 2, shows the vertical set.
			switch (Panel_DirectionSetting.CurrentDirection)
			{
			case 1:
				gridGifImgH.Visibility = System.Windows.Visibility.Visible;
				gridBannerH.Visibility = System.Windows.Visibility.Visible;
				gridClockH.Visibility = System.Windows.Visibility.Visible;
				gridGifImgV.Visibility = System.Windows.Visibility.Hidden;
				gridBannerV.Visibility = System.Windows.Visibility.Hidden;
				gridClockV.Visibility = System.Windows.Visibility.Hidden;
				LCD_previewV.Visibility = System.Windows.Visibility.Hidden;
				LCD_previewH.Visibility = System.Windows.Visibility.Visible;
				Canvas_CGIFParseV.Visibility = System.Windows.Visibility.Hidden;
				Canvas_CGIFParseH.Visibility = System.Windows.Visibility.Visible;
				break;
			case 3:
				gridGifImgH.Visibility = System.Windows.Visibility.Visible;
				gridBannerH.Visibility = System.Windows.Visibility.Visible;
				gridClockH.Visibility = System.Windows.Visibility.Visible;
				gridGifImgV.Visibility = System.Windows.Visibility.Hidden;
				gridBannerV.Visibility = System.Windows.Visibility.Hidden;
				gridClockV.Visibility = System.Windows.Visibility.Hidden;
				LCD_previewV.Visibility = System.Windows.Visibility.Hidden;
				LCD_previewH.Visibility = System.Windows.Visibility.Visible;
				Canvas_CGIFParseV.Visibility = System.Windows.Visibility.Hidden;
				Canvas_CGIFParseH.Visibility = System.Windows.Visibility.Visible;
				break;
			default:
				gridGifImgV.Visibility = System.Windows.Visibility.Visible;
				gridBannerV.Visibility = System.Windows.Visibility.Visible;
				gridClockV.Visibility = System.Windows.Visibility.Visible;
				gridGifImgH.Visibility = System.Windows.Visibility.Hidden;
				gridBannerH.Visibility = System.Windows.Visibility.Hidden;
				gridClockH.Visibility = System.Windows.Visibility.Hidden;
				LCD_previewV.Visibility = System.Windows.Visibility.Visible;
				LCD_previewH.Visibility = System.Windows.Visibility.Hidden;
				Canvas_CGIFParseV.Visibility = System.Windows.Visibility.Visible;
				Canvas_CGIFParseH.Visibility = System.Windows.Visibility.Hidden;
				break;
			}
			// HW_Monitor is the page unless the stored CurrentLCDPage is "GifImg", "Banner" or
			// "Clock". For any other value, the page grids are not changed here.
			CurrentLCDPage = LCDPage.HW_Monitor;
			keyValue = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
			if (!string.IsNullOrEmpty(keyValue))
			{
				try
				{
					switch (keyValue)
					{
					case "GifImg":
						rdbGifImage.IsChecked = true;
						CurrentLCDPage = LCDPage.GifImg;
						gridHardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
						gridGifImg.Visibility = System.Windows.Visibility.Visible;
						gridBanner.Visibility = System.Windows.Visibility.Hidden;
						gridClock.Visibility = System.Windows.Visibility.Hidden;
						// Both previews are cleared first, so an index that matches no case leaves
						// an empty preview rather than an image from before.
						LCD_previewV.Source = null;
						LCD_previewH.Source = null;
						if (CurrentGifIndex <= -1)
						{
							break;
						}
						switch (CurrentGifIndex)
						{
						case 0:
							rdbDefaultGifImgV1.IsChecked = true;
							rdbDefaultGifImgH1.IsChecked = true;
							// Built-in GIFs 0 to 2 play as an animation in each orientation. The
							// old player is stopped and its canvas emptied before a new player is
							// created, given the packed GIF and started. Indexes 3 to 11 set a
							// still image on the preview instead.
							_CGIFParseV.Stop();
							Canvas_CGIFParseV.Children.Clear();
							_CGIFParseV = new CGIFParse();
							if (MainData.ModelIndex == 50)
							{
								// For model 50, slot 0 plays the _04 animations, matching the
								// thumbnails swapped earlier.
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
							break;
						case 1:
							rdbDefaultGifImgV2.IsChecked = true;
							rdbDefaultGifImgH2.IsChecked = true;
							_CGIFParseV.Stop();
							Canvas_CGIFParseV.Children.Clear();
							_CGIFParseV = new CGIFParse();
							_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_02.gif", Canvas_CGIFParseV, false, true, 10);
							_CGIFParseV.Start();
							_CGIFParseH.Stop();
							Canvas_CGIFParseH.Children.Clear();
							_CGIFParseH = new CGIFParse();
							_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_02.gif", Canvas_CGIFParseH, false, true, 10);
							_CGIFParseH.Start();
							break;
						case 2:
							rdbDefaultGifImgV3.IsChecked = true;
							rdbDefaultGifImgH3.IsChecked = true;
							_CGIFParseV.Stop();
							Canvas_CGIFParseV.Children.Clear();
							_CGIFParseV = new CGIFParse();
							_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_03.gif", Canvas_CGIFParseV, false, true, 10);
							_CGIFParseV.Start();
							_CGIFParseH.Stop();
							Canvas_CGIFParseH.Children.Clear();
							_CGIFParseH = new CGIFParse();
							_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_03.gif", Canvas_CGIFParseH, false, true, 10);
							_CGIFParseH.Start();
							break;
						case 3:
							rdbDefaultGifImgV4.IsChecked = true;
							// For indexes 3 to 11, the preview copies the thumbnail's Source. A
							// profile slot whose bitmap file was missing therefore passes along
							// whatever that thumbnail already held.
							LCD_previewV.Source = DefaultGifImgV4.Source;
							rdbDefaultGifImgH4.IsChecked = true;
							LCD_previewH.Source = DefaultGifImgH4.Source;
							break;
						case 4:
							rdbDefaultGifImgV5.IsChecked = true;
							LCD_previewV.Source = DefaultGifImgV5.Source;
							rdbDefaultGifImgH5.IsChecked = true;
							LCD_previewH.Source = DefaultGifImgH5.Source;
							break;
						case 5:
							rdbDefaultGifImgV6.IsChecked = true;
							LCD_previewV.Source = DefaultGifImgV6.Source;
							rdbDefaultGifImgH6.IsChecked = true;
							LCD_previewH.Source = DefaultGifImgH6.Source;
							break;
						case 6:
							rdbProfileGifImgV1.IsChecked = true;
							LCD_previewV.Source = ProfileGifImgV1.Source;
							rdbProfileGifImgH1.IsChecked = true;
							LCD_previewH.Source = ProfileGifImgH1.Source;
							break;
						case 7:
							rdbProfileGifImgV2.IsChecked = true;
							LCD_previewV.Source = ProfileGifImgV2.Source;
							rdbProfileGifImgH2.IsChecked = true;
							LCD_previewH.Source = ProfileGifImgH2.Source;
							break;
						case 8:
							rdbProfileGifImgV3.IsChecked = true;
							LCD_previewV.Source = ProfileGifImgV3.Source;
							rdbProfileGifImgH3.IsChecked = true;
							LCD_previewH.Source = ProfileGifImgH3.Source;
							break;
						case 9:
							rdbProfileGifImgV4.IsChecked = true;
							LCD_previewV.Source = ProfileGifImgV4.Source;
							rdbProfileGifImgH4.IsChecked = true;
							LCD_previewH.Source = ProfileGifImgH4.Source;
							break;
						case 10:
							rdbProfileGifImgV5.IsChecked = true;
							LCD_previewV.Source = ProfileGifImgV5.Source;
							rdbProfileGifImgH5.IsChecked = true;
							LCD_previewH.Source = ProfileGifImgH5.Source;
							break;
						case 11:
							rdbProfileGifImgV6.IsChecked = true;
							LCD_previewV.Source = ProfileGifImgV6.Source;
							rdbProfileGifImgH6.IsChecked = true;
							LCD_previewH.Source = ProfileGifImgH6.Source;
							break;
						}
						break;
					case "Banner":
						rdbBanner.IsChecked = true;
						CurrentLCDPage = LCDPage.Banner;
						gridHardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
						gridGifImg.Visibility = System.Windows.Visibility.Hidden;
						gridBanner.Visibility = System.Windows.Visibility.Visible;
						gridClock.Visibility = System.Windows.Visibility.Hidden;
						LCD_previewV.Source = null;
						LCD_previewH.Source = null;
						if (CurrentBannerIndex <= -1)
						{
							break;
						}
						// Banner previews follow the same index layout and copy each selected
						// thumbnail's Source into both orientation previews.
						switch (CurrentBannerIndex)
						{
						case 0:
							rdbDefaultBannerImgV1.IsChecked = true;
							LCD_previewV.Source = DefaultBannerImgV1.Source;
							rdbDefaultBannerImgH1.IsChecked = true;
							LCD_previewH.Source = DefaultBannerImgH1.Source;
							break;
						case 1:
							rdbDefaultBannerImgV2.IsChecked = true;
							LCD_previewV.Source = DefaultBannerImgV2.Source;
							rdbDefaultBannerImgH2.IsChecked = true;
							LCD_previewH.Source = DefaultBannerImgH2.Source;
							break;
						case 2:
							rdbDefaultBannerImgV3.IsChecked = true;
							LCD_previewV.Source = DefaultBannerImgV3.Source;
							rdbDefaultBannerImgH3.IsChecked = true;
							LCD_previewH.Source = DefaultBannerImgH3.Source;
							break;
						case 3:
							rdbDefaultBannerImgV4.IsChecked = true;
							LCD_previewV.Source = DefaultBannerImgV4.Source;
							rdbDefaultBannerImgH4.IsChecked = true;
							LCD_previewH.Source = DefaultBannerImgH4.Source;
							break;
						case 4:
							rdbProfileBannerImgV1.IsChecked = true;
							LCD_previewV.Source = ProfileBannerImgV1.Source;
							rdbProfileBannerImgH1.IsChecked = true;
							LCD_previewH.Source = ProfileBannerImgH1.Source;
							break;
						case 5:
							rdbProfileBannerImgV2.IsChecked = true;
							LCD_previewV.Source = ProfileBannerImgV2.Source;
							rdbProfileBannerImgH2.IsChecked = true;
							LCD_previewH.Source = ProfileBannerImgH2.Source;
							break;
						case 6:
							rdbProfileBannerImgV3.IsChecked = true;
							LCD_previewV.Source = ProfileBannerImgV3.Source;
							rdbProfileBannerImgH3.IsChecked = true;
							LCD_previewH.Source = ProfileBannerImgH3.Source;
							break;
						case 7:
							rdbProfileBannerImgV4.IsChecked = true;
							LCD_previewV.Source = ProfileBannerImgV4.Source;
							rdbProfileBannerImgH4.IsChecked = true;
							LCD_previewH.Source = ProfileBannerImgH4.Source;
							break;
						case 8:
							rdbProfileBannerImgV5.IsChecked = true;
							LCD_previewV.Source = ProfileBannerImgV5.Source;
							rdbProfileBannerImgH5.IsChecked = true;
							LCD_previewH.Source = ProfileBannerImgH5.Source;
							break;
						case 9:
							rdbProfileBannerImgV6.IsChecked = true;
							LCD_previewV.Source = ProfileBannerImgV6.Source;
							rdbProfileBannerImgH6.IsChecked = true;
							LCD_previewH.Source = ProfileBannerImgH6.Source;
							break;
						}
						break;
					case "Clock":
						rdbClock.IsChecked = true;
						CurrentLCDPage = LCDPage.Clock;
						gridHardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
						gridGifImg.Visibility = System.Windows.Visibility.Hidden;
						gridBanner.Visibility = System.Windows.Visibility.Hidden;
						gridClock.Visibility = System.Windows.Visibility.Visible;
						LCD_previewV.Source = null;
						LCD_previewH.Source = null;
						// Clock previews copy the DefaultClock images for types 1 to 3. Any other
						// type leaves both previews cleared.
						if (CurrentClockType <= -1)
						{
							break;
						}
						switch (CurrentClockType)
						{
						case 1:
							rdbDefaultClockV1.IsChecked = true;
							LCD_previewV.Source = DefaultClockV1.Source;
							rdbDefaultClockH1.IsChecked = true;
							LCD_previewH.Source = DefaultClockH1.Source;
							break;
						case 2:
							rdbDefaultClockV2.IsChecked = true;
							LCD_previewV.Source = DefaultClockV2.Source;
							rdbDefaultClockH2.IsChecked = true;
							LCD_previewH.Source = DefaultClockH2.Source;
							break;
						case 3:
							rdbDefaultClockV3.IsChecked = true;
							LCD_previewV.Source = DefaultClockV3.Source;
							rdbDefaultClockH3.IsChecked = true;
							LCD_previewH.Source = DefaultClockH3.Source;
							break;
						}
						break;
					}
				}
				catch
				{
				}
			}
			// The delete overlay is sized 250 by 70, anchored top-left, hidden, and added to
			// CanvasMain.
			Profile_Delete.Width = 250.0;
			Profile_Delete.Height = 70.0;
			Profile_Delete.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			Profile_Delete.VerticalAlignment = System.Windows.VerticalAlignment.Top;
			Profile_Delete.Visibility = System.Windows.Visibility.Hidden;
			CanvasMain.Children.Add(Profile_Delete);
			// Rotates LCD_Loading from 0 to 3600 degrees over 20 seconds, which is ten full turns
			// at 180 degrees per second, repeating forever.
			DoubleAnimation element = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
			RotateTransform rotateTransform = new RotateTransform();
			// The RotateTransform is assigned before targeting, because the property path
			// RenderTransform.Angle resolves only when RenderTransform holds a RotateTransform.
			LCD_Loading.RenderTransform = rotateTransform;
			Storyboard.SetTarget(element, LCD_Loading);
			Storyboard.SetTargetProperty(element, new PropertyPath("RenderTransform.Angle"));
			element.RepeatBehavior = RepeatBehavior.Forever;
			story.Children.Add(element);
			// Set as the final step, after every control above has its startup state.
			bInitial = true;
		}
	}
}
