/*
 * Lets the user pick a lighting style for each zone of one device across three profiles, loading
 * stored settings from the device and a per-profile INI file, showing them on the main window's
 * advanced panel, and sending style changes back to the device. UI_Loaded queues the setup steps
 * in a fixed order. First the device is put into its customize profile style.
 * Array_ColorBall_Advanced_Init then builds the shared Class_GM51W.List_Profile_Zone.
 * ComboBox_Zone_Init fills the style boxes, and Advanced_Style_UI_Default sets up the panel for
 * the selected zone. Three stores are shared: List_Profile_Zone (profile, then zone), the zone
 * shapes in Class_GM51W.List_Zone_Path, and Multimedia.Device_GM51W.LED_Custom_Group, where each
 * profile uses the three slots starting at profile*3. Zone radio buttons and style combo boxes
 * update these stores, rebuild the panel, and for a style change send all three zone styles to the
 * device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM51W_Customize.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM51W_Customize : UserControl
    {
		/// <summary>
		/// Serves two lookups: it finds this device's entry in MainData.List_PartItem by its
		/// MainDevice value, and it names the INI section that every IniReadValue call in this file
		/// reads from. Changing it affects both lookups.
		/// </summary>
		public static string MainDeviceName = "VID_0DB0&PID_0D5B";

        /// <summary>
        /// Advanced_Style_UI_Default overwrites this with a code for the selected zone's style: 0
        /// Off, 4 NoAnimation, 1 Breath, 5 ColorCycle, 6 Wave, 2 Reactive, 3 Dance. Other style
        /// values leave it unchanged.
        /// </summary>
        public byte GM51W_Effect = 5;//預設抓第5,不然會出現閃爍
		public double Slider_Period = 1;
		public double Slider_WaveLenth = 1;
		public List<Class_GM51W.ColorBlock> list_Color = new List<Class_GM51W.ColorBlock>();
		public List<Class_GM51W.ColorBlock> list_Color_Zone1 = new List<Class_GM51W.ColorBlock>();
		public List<Class_GM51W.ColorBlock> list_Color_Zone2 = new List<Class_GM51W.ColorBlock>();
		public List<Class_GM51W.ColorBlock> list_Color_Zone3 = new List<Class_GM51W.ColorBlock>();

		/// <summary>
		/// The numeric values are compared with the Tag of the color-setting radio buttons in the
		/// Wave and Dance branches. Tag 0 is the rainbow choice and Tag 1 is the custom choice. A
		/// first color ball with ToggleButton true selects Rainbow.
		/// </summary>
		public enum Enum_RadioButton_ColorSetting : byte
        {
			Rainbow = 0,
			Customized,
        }

		/// <summary>
		/// Loads the device preview picture from a fixed folder under the 32-bit Program Files
		/// directory. The empty catch means a missing file or a bad path leaves GM51W_Image without
		/// a source instead of failing construction.
		/// </summary>
		public UC_Panel_GM51W_Customize()
		{
			InitializeComponent();

			try
			{
				// The folder text begins with a backslash and is concatenated onto the Program
				// Files path. Path.Combine then appends only the file name.
				string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Lumora\Lumora Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "GM51W_Customize.png");
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				{
					// OnLoad makes WPF decode the whole image at EndInit and release the file, so
					// the picture does not keep the file open after loading.
					bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
					bitmapImage.UriSource = new Uri(path);

				}
				bitmapImage.EndInit();
				GM51W_Image.Source = bitmapImage;
			}
			catch { }
		}
		/// <summary>
		/// BeginInvoke only queues the work on the dispatcher and returns at once, so nothing below
		/// has run when this method returns. The queued order matters. The device must be set to
		/// its customize style before its data is read. List_Profile_Zone must exist before
		/// ComboBox_Zone_Init writes style indexes into it. Advanced_Style_UI_Default runs last
		/// because it reads those indexes.
		/// </summary>
		public void UI_Loaded()
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				Multimedia.Device_GM51W.SetProfileStyle_Customize();
                Multimedia.List_GM51W();
                Array_ColorBall_Advanced_Init();
				ComboBox_Zone_Init(MainData.main_window.CurrentPartIndex);
				// Apply and Cancel are enabled once the panel is set up, so the user can commit or
				// discard zone changes.
				MainData.main_window.Button_Apply.IsEnabled = true;
				MainData.main_window.PerKey_Button_Cancel.IsEnabled = true;
				Advanced_Style_UI_Default();
			}));
		}
		/// <summary>
		/// Rebuilds List_Profile_Zone from scratch: one list per profile, each holding one ZoneItem
		/// per zone shape. For each zone it reads the device's custom data into LED_Custom_Group.
		/// It then builds one StyleItem per style value. Colors come from the device for the
		/// Steady, Breath, Reactive and Radar data, and from the INI file for ColorCycle, Wave and
		/// Dance. Most on/off flags come from the INI file. When the device is not found in
		/// List_PartItem, nothing is cleared or rebuilt.
		/// </summary>
		public void Array_ColorBall_Advanced_Init()
		{
			#region 載入ini檔
			// The file name follows the current profile number, so profile 2 reads
			// "Profile_2.cfg". All three device profiles below are filled from this one file.
			Class_INI ini = new Class_INI("Profile_" + MainData.main_window.CurrentProfileIndex.ToString() + ".cfg");//Advanced才會多用到Ini抓東西,其他部分都沒用過
			// FindIndex returns -1 when no part item has this MainDevice, which skips the whole
			// rebuild below.
			int index = MainData.List_PartItem.FindIndex(delegate (PartItem x) { return x.MainDevice == MainDeviceName; });
			#endregion
			if ((index > -1) && (index < MainData.List_PartItem.Count))
			{
				// Emptied so the loop below appends exactly three profile lists at positions 0 to
				// 2. Everything else in this file then indexes them with CurrentProfileIndex - 1,
				// so profile 1 maps to position 0.
				Class_GM51W.List_Profile_Zone.Clear(); // Flag
				// All device reads in the loop run between EnableRemoteControl and
				// DisableRemoteControl, in that order. SetIntoCustomize(false) is also called
				// before any data is read.
				Multimedia.Device_GM51W.EnableRemoteControl();
				Multimedia.Device_GM51W.SetIntoCustomize(false);
				// Three profiles, each given three consecutive LED_Custom_Group slots starting at
				// i_profile * 3.
				for (int i_profile = 0; i_profile < 3; i_profile++)
				{
					List<Class_GM51W.ZoneItem> profileList = new List<Class_GM51W.ZoneItem>();//i_profile index

					for (int i = 0; i < Class_GM51W.List_Zone_Path.Count; ++i)
					{
                        // Fetches the custom data for one profile/zone slot. For example,
                        // i_profile 1 and zone i 2 give slot 1*3+2 = 5. Every device value read
                        // below for this zone comes from the same LED_Custom_Group slot.
                        Multimedia.Device_GM51W.GetLED_Customize_Data((byte)(i_profile * 3 + i));

						Class_GM51W.ZoneItem zoneItem = new Class_GM51W.ZoneItem();
						zoneItem.Index = i;
						// Zone i 0 is shown as "Zone1". The same one-based number prefixes every
						// INI key for this zone below.
						zoneItem.ShowName = "Zone" + (i + 1).ToString();
						// The stored value is compared as text with the zero-based zone index. A
						// missing key yields "0", so Zone1 is selected by default. If the value
						// matches no zone, none is selected.
						zoneItem.IsSelected = (ini.IniReadValue(MainDeviceName, "Cust_Selected_Zone_Index", "0") == i.ToString() ? true : false);//區域上限:3
						// A missing key gives style index 1. A stored value that is not a whole
						// number makes Convert.ToInt32 throw, and nothing in this method catches
						// it.
						zoneItem.StyleSelectedIndex = Convert.ToInt32(ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_StyleSelectedIndex", "1"));//抓不到預設選1
						#region MultiMedia使用的List_StyleItem
						if (index > -1)
						{
							List<Class_GM51W.StyleItem> list_StyleItem = new List<Class_GM51W.StyleItem>();

							// Position j_style in list_StyleItem holds the item whose style value
							// is j_style + 1, so positions line up with the style numbering. A
							// j_style + 1 that matches no case still adds an item, keeping the
							// defaults below and no colors.
							for (int j_style = 0; j_style < (MainData.List_PartItem[index].Style.Count - 2); j_style++)//-2是因為customize有limited off,advanced就不用
							{
								Class_GM51W.StyleItem styleItem = new Class_GM51W.StyleItem();
								// These defaults are brightness 3, speed 6 and wavelength 1.5.
								// Each case replaces the values it reads from the device; values a
								// case does not read keep these defaults.
								styleItem.Brightness = 3;
								styleItem.LightSpeed = 6;
								styleItem.WaveLenth = 1.5;
								switch (j_style + 1)
								{
									case (int)EnumStyle.Off:
										styleItem.Style = EnumStyle.Off;
										break;
									case (int)EnumStyle.NoAnimation:
										styleItem.Style = EnumStyle.NoAnimation;
										#region NoAnimation
										// The single default ball serves only as fallback text for
										// the INI read, "255,0,126,True". Its R, G and B are not
										// used, because the color comes from the device's steady
										// data.
										List<Class_GM51W.ColorBall_RGB> colorBall = new List<Class_GM51W.ColorBall_RGB>();
										colorBall.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 126, ToggleButton = true });
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall.Count; i_color++)
										{
											// The key names zone, style and ball. For zone index 1
											// and ball 0 it is "Zone2_Steady_Cust_Color1". Only
											// the fourth comma field, the on/off flag, is used, so
											// a stored value with fewer than four fields makes
											// strList[3] throw.
											string[] strList = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Steady_Cust_Color" + (i_color + 1).ToString(), colorBall[i_color].R.ToString() + "," + colorBall[i_color].G.ToString() + "," + colorBall[i_color].B.ToString() + "," + (colorBall[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');

											Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
											{
												R = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].SteadyData.R,
												G = Multimedia.Device_GM51W.LED_Custom_Group[i_profile*3 +i].SteadyData.G,
												B = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].SteadyData.B,
												ToggleButton = (strList[3] == "True" ? true : false)
											};
											colorBall_RGB.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB;
										// The device brightness byte is converted to the UI scale
										// by the device helper, with selector 1 for this style.
										// The other styles pass their own selectors to the same
										// helpers.
										styleItem.Brightness = Multimedia.Device_GM51W.SwitchBrightnesstoInt(1, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].SteadyData.Brightness);
                                        #endregion
                                        break;
									case (int)EnumStyle.Breath:
										styleItem.Style = EnumStyle.Breath;
										#region Breath
										//customize & advanced 存入顏色也會不一樣，所以Brightness Speed Color需不同做法
										List<Class_GM51W.ColorBall_RGB> colorBall2 = new List<Class_GM51W.ColorBall_RGB>();
										// All three zones get four default balls that differ only
										// in the first color. Since the R, G and B applied below
										// come from the device's breath data, these defaults only
										// provide the fallback on/off flags: two on, two off. A
										// zone number outside 1 to 3 would get no balls at all.
										switch (i + 1)//i + 1 is zone index
										{
											case 1:
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true});
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });//不代表顏色
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });//不代表顏色
												break;
											case 2:
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true });
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });//不代表顏色
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });//不代表顏色
												break;
											case 3:
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 185, B = 15, ToggleButton = true });
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });//不代表顏色
												colorBall2.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });//不代表顏色
												break;
										}
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB2 = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall2.Count; i_color++)
										{
												string[] strList2 = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Breath_Cust_Color" + (i_color + 1).ToString(), colorBall2[i_color].R.ToString() + "," + colorBall2[i_color].G.ToString() + "," + colorBall2[i_color].B.ToString() + "," + ( colorBall2[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');
												// Every breath ball gets the same device color. Only
												// the on/off flag differs from ball to ball, taken
												// from that ball's INI entry.
												Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
												{
													R = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].BreathData.R,
													G = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].BreathData.G,
													B = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].BreathData.B,
													ToggleButton = (strList2[3] == "True" ? true : false)
												};
												colorBall_RGB2.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB2;
										styleItem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(2, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].BreathData.Speed);
										styleItem.Brightness = Multimedia.Device_GM51W.SwitchBrightnesstoInt(2, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].BreathData.Brightness);
										#endregion
										break;
									case (int)EnumStyle.ColorCycle:
										styleItem.Style = EnumStyle.ColorCycle;
										#region ColorCycle
										// Seven default balls. For this style, the stored colors
										// come entirely from the INI file, so these defaults are
										// what a new profile shows.
										List<Class_GM51W.ColorBall_RGB> colorBall3 = new List<Class_GM51W.ColorBall_RGB>();
										{
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true});
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true});
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true});
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
											colorBall3.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
										}
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB3 = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall3.Count; i_color++)
										{
												string[] strList3 = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_ColorCycle_Cust_Color" + (i_color + 1).ToString(), colorBall3[i_color].R.ToString() + "," + colorBall3[i_color].G.ToString() + "," + colorBall3[i_color].B.ToString() + "," + (colorBall3[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');
												// Each field is parsed with Convert.ToByte, so a
												// stored "256" throws OverflowException and a
												// non-number throws FormatException. Neither
												// exception is caught in this method.
												Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
												{
													R = Convert.ToByte(strList3[0]),
													G = Convert.ToByte(strList3[1]),
													B = Convert.ToByte(strList3[2]),
													ToggleButton = (strList3[3] == "True" ? true : false)
												};
												colorBall_RGB3.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB3;
										// Only speed and brightness come from the device for this
										// style; the colors and flags above are all from the INI
										// file.
										styleItem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(3, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ColorCycleData.Speed);
										styleItem.Brightness = Multimedia.Device_GM51W.SwitchBrightnesstoInt(3, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ColorCycleData.Brightness);
										#endregion
										break;
									case (int)EnumStyle.Wave:
										styleItem.Style = EnumStyle.Wave;
										#region Wave
										// Wave is built like ColorCycle: seven INI-backed balls,
										// with the last one off by default.
										List<Class_GM51W.ColorBall_RGB> colorBall4 = new List<Class_GM51W.ColorBall_RGB>();
										{
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true});
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true});
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true});
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
											colorBall4.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
										}
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB4 = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall4.Count; i_color++)
										{
											string[] strList4 = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Wave_Cust_Color" + (i_color + 1).ToString(), colorBall4[i_color].R.ToString() + "," + colorBall4[i_color].G.ToString() + "," + colorBall4[i_color].B.ToString() + "," + (colorBall4[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');
											Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
											{
												R = Convert.ToByte(strList4[0]),
												G = Convert.ToByte(strList4[1]),
												B = Convert.ToByte(strList4[2]),
												ToggleButton = (strList4[3] == "True" ? true : false)
											};
											colorBall_RGB4.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB4;
										// Only the speed is read from the device here, so the
										// brightness of this style item keeps the default of 3 set
										// above.
										styleItem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(4, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].WaveData.Speed);
										#endregion
										break;
									case (int)EnumStyle.Reactive:
										styleItem.Style = EnumStyle.Reactive;
										#region Reactive
										List<Class_GM51W.ColorBall_RGB> colorBall5 = new List<Class_GM51W.ColorBall_RGB>();
										{
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true});
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true});
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true});
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
											colorBall5.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
										}
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB5 = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall5.Count; i_color++)
										{
											string[] strList5 = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Reactive_Cust_Color" + (i_color + 1).ToString(), colorBall5[i_color].R.ToString() + "," + colorBall5[i_color].G.ToString() + "," + colorBall5[i_color].B.ToString() + "," + (colorBall5[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');
											// All balls take the device's reactive color. The INI
											// flag is used as stored when ReactiveData.Dir is 0x80
											// and inverted otherwise. For example, Dir 0x80 with
											// "True" gives true, while Dir 0 with "True" gives
											// false and with "False" gives true. Any other text
											// gives false either way.
											Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
											{
												R = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ReactiveData.R,
												G = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ReactiveData.G,
												B = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ReactiveData.B,

												ToggleButton =
												(Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ReactiveData.Dir == 0x80 ?//預設0x80
												(strList5[3] == "True")
												: (strList5[3] == "False" ? true : false))
											};
											colorBall_RGB5.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB5;
										styleItem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(5, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].ReactiveData.Speed);
										styleItem.Brightness = Multimedia.Device_GM51W.SwitchBrightnesstoInt(4, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].WaveData.Brightness);
										#endregion
										break;
									case (int)EnumStyle.Dance:
										styleItem.Style = EnumStyle.Dance;
										#region Dance
										// Dance also takes its colors and flags entirely from the
										// INI file, with seven default balls.
										List<Class_GM51W.ColorBall_RGB> colorBall6 = new List<Class_GM51W.ColorBall_RGB>();
										{
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true});
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true});
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true});
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
											colorBall6.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
										}
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB6 = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall6.Count; i_color++)
										{
											string[] strList6 = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Dance_Cust_Color" + (i_color + 1).ToString(), colorBall6[i_color].R.ToString() + "," + colorBall6[i_color].G.ToString() + "," + colorBall6[i_color].B.ToString() + "," + (colorBall6[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');
											Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
											{
												R = Convert.ToByte(strList6[0]),
												G = Convert.ToByte(strList6[1]),
												B = Convert.ToByte(strList6[2]),
												ToggleButton = (strList6[3] == "True" ? true : false)
											};
											colorBall_RGB6.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB6;
										styleItem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(6, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].DanceData.Speed);
										styleItem.Brightness = Multimedia.Device_GM51W.SwitchBrightnesstoInt(6, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].DanceData.Brightness);
										#endregion
										break;
									case (int)EnumStyle.Radar:
										styleItem.Style = EnumStyle.Radar;
										#region Radar
										List<Class_GM51W.ColorBall_RGB> colorBall7 = new List<Class_GM51W.ColorBall_RGB>();
										{
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 0, ToggleButton = true});
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 255, B = 0, ToggleButton = true });
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 0, ToggleButton = true});
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true});
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
											colorBall7.Add(new Class_GM51W.ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = false });
										}
										List<Class_GM51W.ColorBall_RGB> colorBall_RGB7 = new List<Class_GM51W.ColorBall_RGB>();
										for (int i_color = 0; i_color < colorBall7.Count; i_color++)
										{
											string[] strList7 = ini.IniReadValue(MainDeviceName, "Zone" + (i + 1).ToString() + "_Radar_Cust_Color" + (i_color + 1).ToString(), colorBall7[i_color].R.ToString() + "," + colorBall7[i_color].G.ToString() + "," + colorBall7[i_color].B.ToString() + "," + (colorBall7[i_color].ToggleButton ? "True" : "False").ToString()).Split(',');
											// Radar follows the reactive pattern. The color comes
											// from RadarData, and the INI flag is kept when
											// RadarData.RGB is 0x01 and inverted otherwise.
											Class_GM51W.ColorBall_RGB customize_RGB = new Class_GM51W.ColorBall_RGB
											{
												R = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.R,
												G = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.G,
												B = Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.B,

												ToggleButton =
												(Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.RGB == 0x01 ?
												(strList7[3] == "True")
												: (strList7[3] == "False"? true : false))
											};
											colorBall_RGB7.Add(customize_RGB);
										}
										styleItem.ColorBall_RGB = colorBall_RGB7;
										styleItem.Brightness = Multimedia.Device_GM51W.SwitchBrightnesstoInt(7, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.Brightness);
										styleItem.LightSpeed = Multimedia.Device_GM51W.SwitchSpeedtoInt(7, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.Speed);
										// The fade-out value is converted and stored in the
										// WaveLenth field of this style item, which is the only
										// place this file sets WaveLenth from the device.
										styleItem.WaveLenth = Multimedia.Device_GM51W.SwitchFadeOuttoInt(7, Multimedia.Device_GM51W.LED_Custom_Group[i_profile * 3 + i].RadarData.fadeout);
										#endregion
										break;
								}
								list_StyleItem.Add(styleItem);
							}
							zoneItem.List_StyleItem = list_StyleItem;
						}
						#endregion

						profileList.Add(zoneItem);

						#region UI Setiing List_Zone_Path
						// Tints the zone shape with the first ball of the zone's selected style at
						// alpha 102 of 255. StyleSelectedIndex is used directly as a list
						// position, so a stored index at or beyond the number of style items
						// throws here.
						Class_GM51W.List_Zone_Path[i].Fill =
							new SolidColorBrush(Color.FromArgb(102,
							zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].R,
							zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].G,
							zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[0].B));
						// A white stroke with thickness 0 draws no visible outline.
						// SyncSettingtoUI writes the same stroke.
						Class_GM51W.List_Zone_Path[i].Stroke =
							new SolidColorBrush(Color.FromRgb(255, 255, 255));
						Class_GM51W.List_Zone_Path[i].StrokeThickness = 0;
						#endregion
					}
					// Appended in profile order, so List_Profile_Zone[p] holds the zones of
					// profile p + 1.
					Class_GM51W.List_Profile_Zone.Add(profileList);
				}
				Multimedia.Device_GM51W.DisableRemoteControl();
			}
		}
		/// <summary>
		/// Puts the main window into the advanced layout for the first selected zone of the current
		/// profile. First it clears the color area and resets ColorBall_Count. Then it hides the
		/// normal style controls and shows the advanced ones. Next it switches on the widgets the
		/// zone's style uses and loads their values from that zone's style items. It ends with
		/// SyncSettingtoUI. When no zone is selected, only the generic layout and the shape recolor
		/// happen.
		/// </summary>
		public void Advanced_Style_UI_Default()
		{
			// ColorBall_Count serves as the running index into ColorBall_RGB while color
			// checkboxes are filled below, so it must start at 0 before any are added.
			MainData.main_window.ColorBall_Count = 0;
			MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
			MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
			#region UIControl
			MainData.main_window.tbLED.Visibility = Visibility.Hidden;
			MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
			MainData.main_window.rectMainStyleLine.Visibility = Visibility.Hidden;
			MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Hidden;
			MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
			MainData.main_window.ColorPalette.Visibility = Visibility.Hidden;
			MainData.main_window.tbFavoriteColor.Visibility = Visibility.Hidden;
			MainData.main_window.canFavoriteColors.Visibility = Visibility.Hidden;
			MainData.main_window.Button_Customize.Visibility = Visibility.Hidden;
			MainData.main_window.Customize_Tip.Visibility = Visibility.Hidden;
			MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Hidden;
			MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Visible;
			MainData.main_window.Button_Apply.Visibility = Visibility.Visible;
			MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Visible;
			MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
			MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
			// A negative top margin of 123 pulls the advanced grid upward while the normal style
			// controls are hidden.
			MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
			MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
			GM51W_Image.Visibility = Visibility.Visible;
			MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;//Color Setting的tip,advance彩球
			MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;//Color
			MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;//Trigger Color
			MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;//Background color
			MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;//random color
			// All optional setting grids are hidden first, so the switch below makes visible only
			// the ones the selected style needs.
			MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
			MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
			MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
			MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
			MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
			MainData.main_window.Grid_Direction_Advanced_Wave_UserControl.Visibility = Visibility.Hidden;
			Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
			wrapPanel_Zone_SelectArea.Visibility = Visibility.Visible;//Zone選取區
			wrapPanel_Zone_ComboBox.Visibility = Visibility.Visible;//advanced style's choice

			// CurrentProfileIndex is one-based. Profile 1 reads List_Profile_Zone[0], and a
			// profile index of 0 or above 3 throws here.
			for (int i_UI = 0; i_UI < Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i_UI++)
			{
				Class_GM51W.ZoneItem zoneItem = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i_UI];
				// Only the first zone with IsSelected set configures the panel; the break after
				// the switch ends the loop.
				if (zoneItem.IsSelected == true)
				{
					switch (zoneItem.StyleSelectedIndex)
					{
						case (int)EnumStyle.Off:
							GM51W_Effect = 0;
							MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							// The panel holds the single color checkbox added above, so ball 0
							// colors it. An enabled ball gets alpha 0xFF and the active style, and
							// a disabled ball gets alpha 0x26 and the disable style.
							// TryFindResource returns null if a style key is missing.
							foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								byte R = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
								byte G = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
								byte B = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
								bool ToggleButton = zoneItem.List_StyleItem[0].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
								item.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton ? 0xFF : 0x26), R, G, B));
								item.Style = this.TryFindResource(ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
								MainData.main_window.ColorBall_Count++;
							}
							MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
							MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
							// The brightness slider is set to the range 1 to 5 and then given the
							// stored brightness, cast to int. The same reset, range and value
							// pattern repeats in each case below with that style's own range.
							MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[0].Brightness);
							break;
						case (int)EnumStyle.NoAnimation:
							// NoAnimation shows both brightness and speed. Its speed slider runs 1
							// to 15, labelled 1s to 15s.
							GM51W_Effect = 4;
							MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								byte R = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
								byte G = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
								byte B = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
								bool ToggleButton = zoneItem.List_StyleItem[1].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
								item.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton ? 0xFF : 0x26), R, G, B));
								item.Style = this.TryFindResource(ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
								MainData.main_window.ColorBall_Count++;
							}
							MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
							MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
							MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[1].Brightness);
							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[1].LightSpeed);
							break;
						case (int)EnumStyle.Breath:
							// Breath shows the random-color area instead of color balls, so no
							// checkbox is added and ColorBall_Count stays 0.
							GM51W_Effect = 1;
							MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
							MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
							MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
							MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
							MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[2].Brightness);
							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[2].LightSpeed);
							break;
						case (int)EnumStyle.ColorCycle:
							// ColorCycle uses a speed range of 1 to 6, labelled 2s to 12s, and
							// shows the wave direction choices.
							GM51W_Effect = 5;
							MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
							MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
							MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Visible;
							MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
							MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
							MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[3].Brightness);
							MainData.main_window.TextBlock_LightSpeed_Min.Text = "2s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "12s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 6;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[3].LightSpeed);
							// The direction choice is hidden for the second zone (i_UI 1) only;
							// its stored direction is still checked below.
							if (i_UI == 1)
							{
								MainData.main_window.Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
							}
							foreach (RadioButton item in MainData.main_window.WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
							{
								// The radio whose numeric Tag equals the slot's WaveData.Dir is
								// checked. If no Tag matches, no radio is checked by this loop.
								if (Convert.ToInt32(item.Tag) == Convert.ToInt32(Multimedia.Device_GM51W.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i_UI].WaveData.Dir))
								{
									item.IsChecked = true;
								}
							}
							break;
						case (int)EnumStyle.Wave:
							{
								GM51W_Effect = 6;
								MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
								MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
								// Two radio buttons, the rainbow image and one color checkbox are
								// added in that order. The radio Tags are compared with
								// Enum_RadioButton_ColorSetting below.
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
								// ColorBall_Count is still 0 here, so the flag of the first ball
								// decides the mode. True selects Rainbow (Tag 0) and false selects
								// Customized (Tag 1).
								bool b = zoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
								int i_ToggleButton = 0;
								if (b) { i_ToggleButton = (int)Enum_RadioButton_ColorSetting.Rainbow; }
								else { i_ToggleButton = (int)Enum_RadioButton_ColorSetting.Customized; }
								foreach (RadioButton rbItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
								{
									if (Convert.ToInt32(rbItem.Tag) == (int)i_ToggleButton)
									{
										rbItem.IsChecked = true;
										// Only the radio that matches runs this loop, so the
										// single checkbox is styled once. In Rainbow mode the ball
										// is dimmed to alpha 0x33 with the disable style;
										// otherwise it is shown at full alpha and clickable.
										foreach (CheckBox cbItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
										{
											byte R = zoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
											byte G = zoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
											byte B = zoneItem.List_StyleItem[4].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
											if (Convert.ToInt32(rbItem.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
											{
												cbItem.Background = new SolidColorBrush(Color.FromArgb((byte)0x33, R, G, B));
												cbItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
											}
											else
											{
												cbItem.Background = new SolidColorBrush(Color.FromArgb((byte)0xFF, R, G, B));
												cbItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
											}

											MainData.main_window.ColorBall_Count++;
										}
									}
								}
								MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
								MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
								MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
								MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
								MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
								MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[4].Brightness);
								MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
								MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
								MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
								MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
								// Wave uses a speed range of 1 to 8, labelled 1s to 8s.
								MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
								MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[4].LightSpeed);
								break;
							}
						case (int)EnumStyle.Reactive:
							// Reactive shows the random-color area and uses a speed range of 1 to
							// 5, labelled 1s to 5s.
							GM51W_Effect = 2;
							MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
							MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
							MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
							MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
							MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[5].Brightness);
							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[5].LightSpeed);
                            break;
						case (int)EnumStyle.Dance:
							{
								// Dance builds the same rainbow-or-custom color area as Wave. It
								// also shows wavelength and radar direction controls.
								GM51W_Effect = 3;
								MainData.main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
								MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
								MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
								MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Visible;
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
								MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
								bool b = zoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].ToggleButton;
								int i_ToggleButton = 0;
								if (b) { i_ToggleButton = (int)Enum_RadioButton_ColorSetting.Rainbow; }
								else { i_ToggleButton = (int)Enum_RadioButton_ColorSetting.Customized; }
								foreach (RadioButton rbItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
								{
									if (Convert.ToInt32(rbItem.Tag) == (int)i_ToggleButton)
									{
										rbItem.IsChecked = true;
										foreach (CheckBox cbItem in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
										{
											byte R = zoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].R;
											byte G = zoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].G;
											byte B = zoneItem.List_StyleItem[6].ColorBall_RGB[MainData.main_window.ColorBall_Count].B;
											if (Convert.ToInt32(rbItem.Tag) == (int)Enum_RadioButton_ColorSetting.Rainbow)
											{
												cbItem.Background = new SolidColorBrush(Color.FromArgb((byte)0x33, R, G, B));
												cbItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
											}
											else
											{
												cbItem.Background = new SolidColorBrush(Color.FromArgb((byte)0xFF, R, G, B));
												cbItem.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
											}

											MainData.main_window.ColorBall_Count++;
										}
									}
								}
								MainData.main_window.TextBlock_Brightness_Min.Text = "Min";
								MainData.main_window.TextBlock_Brightness_Max.Text = "Max";
								MainData.main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
								MainData.main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
								MainData.main_window.Slider_Brightness_Advanced._slider.Maximum = 5;
								MainData.main_window.Slider_Brightness_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[6].Brightness);
								MainData.main_window.TextBlock_LightSpeed_Min.Text = "Slow";
								MainData.main_window.TextBlock_LightSpeed_Max.Text = "Fast";
								MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
								MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
								MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
								// Speed and wavelength both use a range of 1 to 3. The stored
								// doubles are cast to int, so the default wavelength of 1.5 shows
								// as 1.
								MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 3;
								MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
								MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 3;
								MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[6].WaveLenth);
								MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)zoneItem.List_StyleItem[6].LightSpeed);
								// This writes into the shared LED_Custom_Group, so the direction
								// change also holds for later reads and device sends of that slot,
								// not just for this display.
								if (Multimedia.Device_GM51W.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i_UI].RadarData.Dir == 3)//if dir = random 把dir改為right
								{
									Multimedia.Device_GM51W.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i_UI].RadarData.Dir = 0;
								}
								// As with ColorCycle, the second zone hides the direction choice
								// while its stored direction still gets checked.
								if (i_UI == 1)
								{
									MainData.main_window.Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
								}
								foreach (RadioButton item in MainData.main_window.WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
								{
									if (Convert.ToInt32(item.Tag) == Convert.ToInt32(Multimedia.Device_GM51W.LED_Custom_Group[(MainData.main_window.CurrentProfileIndex - 1) * 3 + i_UI].RadarData.Dir))
									{
										item.IsChecked = true;
									}
								}
								break;
							}
						// A style index that matches no case leaves only the generic advanced
						// layout set above.
						default:
							break;
					}
					break;
				}
			}
			#endregion
			// Runs whether or not a zone was selected, so every zone shape is recolored from the
			// current profile's data.
			SyncSettingtoUI();
		}
		public void Advanced_Style_UI_GoBack()
		{
			UI_GoBack_Setting();
		}
		/// <summary>
		/// Restores the normal style controls and hides the advanced panel. It mostly reverses the
		/// layout changes in Advanced_Style_UI_Default but leaves GM51W_Image and the per-style
		/// setting grids as they are.
		/// </summary>
		public void UI_GoBack_Setting()
		{
			MainData.main_window.tbLED.Visibility = Visibility.Visible;
			MainData.main_window.Border_tbDevice.Visibility = Visibility.Visible;
			MainData.main_window.rectMainStyleLine.Visibility = Visibility.Visible;
			MainData.main_window.Border_tbxLEDStyle.Visibility = Visibility.Visible;
			MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;
			MainData.main_window.ColorPalette.Visibility = Visibility.Visible;
			MainData.main_window.tbFavoriteColor.Visibility = Visibility.Visible;
			MainData.main_window.canFavoriteColors.Visibility = Visibility.Visible;
			MainData.main_window.Button_Customize.Visibility = Visibility.Visible;
			MainData.main_window.Customize_Tip.Visibility = Visibility.Visible;
			MainData.main_window.Canvas_DevicePanel.Visibility = Visibility.Visible;
			MainData.main_window.rect_PerKeySplit.Visibility = Visibility.Hidden;
			MainData.main_window.Button_Apply.Visibility = Visibility.Hidden;
			MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
			MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
			MainData.main_window.PerKey_Button_Cancel.Visibility = Visibility.Hidden;
			MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Hidden;
			MainData.main_window.grid_PerKeySetting.Visibility = Visibility.Hidden;
			MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
			Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Hidden;
			wrapPanel_Zone_SelectArea.Visibility = Visibility.Hidden;//Zone選取區
			wrapPanel_Zone_ComboBox.Visibility = Visibility.Hidden;//advanced style's choice
		}
		/// <summary>
		/// index is a position in MainData.List_PartItem, and UI_Loaded passes the main window's
		/// current part. The method reads the three zone styles from the device, fills every zone
		/// combo box with localized style names, and then copies the device styles both into the
		/// combo selections and into the current profile's zones. This overwrites the style indexes
		/// read from the INI file, so List_Profile_Zone must already be built.
		/// </summary>
		public void ComboBox_Zone_Init(int index)
		{
			RadioButton_Zone1.IsChecked = true;
			// GetCustomize refreshes LED_Zone_Left_Style, LED_Zone_Middle_Style and
			// LED_Zone_Right_Style, which are read at the end of this method.
			Multimedia.Device_GM51W.GetCustomize();
			foreach (System.Windows.Controls.ComboBox cb in wrapPanel_Zone_ComboBox.Children.OfType<System.Windows.Controls.ComboBox>())
			{
				cb.Items.Clear();
				string style = "";
				string show = "";
				// The last style is left out, and "Off" is skipped by name, so each combo position
				// is one of the remaining styles. A name with no "StringStyle" resource adds a
				// null item.
				for (int j_item = 0; j_item < (MainData.List_PartItem[index].Style.Count - 1); j_item++)//扣掉limitedoff
				{
					style = MainData.List_PartItem[index].Style[j_item].ToString();
					if (style != "Off")
					{
						show = (string)MainData.main_entry.TryFindResource("StringStyle" + style);
						cb.Items.Add(show);
					}
				}
			}
			// The device's left, middle and right styles map to Zone1, Zone2 and Zone3, which are
			// profile list positions 0, 1 and 2.
			ComboBox_Style_Zone1.SelectedIndex = (byte)Multimedia.Device_GM51W.LED_Zone_Left_Style;
			Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex = Multimedia.Device_GM51W.LED_Zone_Left_Style;
			ComboBox_Style_Zone2.SelectedIndex = (byte)Multimedia.Device_GM51W.LED_Zone_Middle_Style;
			Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex = Multimedia.Device_GM51W.LED_Zone_Middle_Style;
			ComboBox_Style_Zone3.SelectedIndex = (byte)Multimedia.Device_GM51W.LED_Zone_Right_Style;
			Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex = Multimedia.Device_GM51W.LED_Zone_Right_Style;
		}
		/// <summary>
		/// Focusing a zone's combo box checks the zone radio button with the same Uid, so choosing
		/// a style also selects that zone.
		/// </summary>
		private void ComboBox_Style_ZoneArea_GotFocus(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.ComboBox sen = sender as System.Windows.Controls.ComboBox;
			foreach (RadioButton item in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
			{
				if (item.Uid == sen.Uid)
				{
					item.IsChecked = true;//在此component_Style_Set時會自帶false
					return;
				}
			}
		}
		/// <summary>
		/// Syncs each zone's IsSelected with its radio button. Uid "3" maps to zone position 2. For
		/// the checked zone it copies the slot's stored radar or wave direction to the main window
		/// and rebuilds the panel. A CurrentProfileIndex below 1 is treated as profile 1. Any
		/// exception, such as a non-numeric Uid or an empty profile list, is logged rather than
		/// rethrown.
		/// </summary>
		private void RadioButton_ZoneArea_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				int i_profile = MainData.main_window.CurrentProfileIndex - 1;
				if (i_profile < 0) { i_profile = 0; }
				foreach (RadioButton item in wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
				{
					int rb_index = Convert.ToInt32(item.Uid) - 1;
					if (item.IsChecked == true)
					{
						Class_GM51W.List_Profile_Zone[i_profile][rb_index].IsSelected = true;
						int i_enum = Class_GM51W.List_Profile_Zone[i_profile][rb_index].StyleSelectedIndex;
						if (i_enum == (int)EnumStyle.Dance)
						{
							// The slot follows the profile*3 + zone rule. For example, profile
							// index 0 and zone 2 read slot 2.
							MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[(i_profile) * 3 + (rb_index)].RadarData.Dir;
						}
						else if (i_enum == (int)EnumStyle.ColorCycle)
						{
							MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[(i_profile) * 3 + (rb_index)].WaveData.Dir;
						}
						Advanced_Style_UI_Default();
					}
					else
					{
						Class_GM51W.List_Profile_Zone[i_profile][rb_index].IsSelected = false;
					}
				}
			}
			catch (Exception ex)
			{
				MainData.LogMessage.WriteErrLog(" GM51W Customize RadioButton_ZoneArea_Checked:" + ex);
			}
		}
		/// <summary>
		/// Applies a style picked in a zone combo box. It stores the combo position as the zone's
		/// StyleSelectedIndex, updates the stored direction for Dance or ColorCycle, rebuilds the
		/// panel, and sends all three zone styles to the device. Any exception is discarded without
		/// logging.
		/// </summary>
		private void ComboBox_Style_ZoneArea_Changed(object sender, SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ComboBox cb = sender as System.Windows.Controls.ComboBox;
			// Selection changes made by code, such as the SelectedIndex writes in
			// ComboBox_Zone_Init, pass this check only if the box is open or focused. Otherwise
			// they leave the profile data and the device untouched.
			if (cb.IsDropDownOpen || cb.IsFocused)
			{
				// SelectedIndex is -1 when nothing is selected, for example after Items.Clear, and
				// that case is ignored.
				if (cb.SelectedIndex > -1)
				{
					try
					{
						int p_index = MainData.main_window.CurrentProfileIndex - 1;
						int rb_index = Convert.ToInt32(cb.Uid) - 1;
						MainData.main_window.PerKey_UI_Lock();
						Class_GM51W.List_Profile_Zone[p_index][rb_index].StyleSelectedIndex = cb.SelectedIndex;
						if (cb.SelectedIndex == (int)EnumStyle.Dance)
						{
							MainData.main_window.Advanced_RadarDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[(p_index) * 3 + (rb_index)].RadarData.Dir;
						}
						else if (cb.SelectedIndex == (int)EnumStyle.ColorCycle)
						{
							MainData.main_window.Advanced_WaveDirection_CurrentIndex = Multimedia.Device_GM51W.LED_Custom_Group[(p_index) * 3 + (rb_index)].WaveData.Dir;
						}
						Advanced_Style_UI_Default();
						// SetEffect writes to the device, so it is placed between
						// EnableRemoteControl and DisableRemoteControl.
						Multimedia.Device_GM51W.EnableRemoteControl();
						SetEffect();
						Multimedia.Device_GM51W.DisableRemoteControl();
					}
					catch (Exception)
					{
					}
				}
			}
		}
		/// <summary>
		/// Converts the three zone style indexes of the current profile to device style codes and
		/// sends them in one SetCustomize call. It then recolors the zone shapes.
		/// </summary>
		public void SetEffect()
		{
			int Style1 = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][0].StyleSelectedIndex;
			int Style2 = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][1].StyleSelectedIndex;
			int Style3 = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][2].StyleSelectedIndex;
			Style1 = Multimedia.Device_GM51W.CustomizeItemToStyle(Style1);
			Style2 = Multimedia.Device_GM51W.CustomizeItemToStyle(Style2);
			Style3 = Multimedia.Device_GM51W.CustomizeItemToStyle(Style3);
			// The arguments go in the order zone 2, zone 1, zone 3, followed by the profile's
			// first slot. For example, profile 2 sends slot (2-1)*3 = 3.
			Multimedia.Device_GM51W.SetCustomize((byte)Style2, (byte)Style1, (byte)Style3, (byte)((MainData.main_window.CurrentProfileIndex - 1) * 3));
			SyncSettingtoUI();
		}
		private void ComboBox_Style_ZoneArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}
		/// <summary>
		/// Recolors each zone shape of the current profile at alpha 0x66. Wave and Dance in rainbow
		/// mode get a fixed color; every other case uses the first ball of the selected style.
		/// Errors such as an out-of-range style index are logged and stop the remaining zones from
		/// being recolored.
		/// </summary>
		public void SyncSettingtoUI()
		{
			try
			{
				for (int i = 0; i < Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1].Count; i++)
				{
					Class_GM51W.ZoneItem item = Class_GM51W.List_Profile_Zone[MainData.main_window.CurrentProfileIndex - 1][i];
					#region 建立ending
					if ((item.StyleSelectedIndex == (int)EnumStyle.Wave) || (item.StyleSelectedIndex == (int)EnumStyle.Dance))
					{
						// In rainbow mode the ball's stored color is ignored and the shape is
						// tinted pure red, 0xFF0000, at alpha 0x66.
						if (item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton)//if wave/dance && ToggleBtn == 1
						{
							Class_GM51W.List_Zone_Path[i].Fill =
						new SolidColorBrush(Color.FromArgb(
							0x66,
							0xFF,
							0x00,
							0x00));
						}
						else//if wave/dance && ToggleBtn == 0
						{
							Class_GM51W.List_Zone_Path[i].Fill =
							new SolidColorBrush(Color.FromArgb(
								0x66,
								item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].R,
								item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].G,
								item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].B));
						}
					}
					else//if wave/dance && ToggleBtn == X
					{
						Class_GM51W.List_Zone_Path[i].Fill =
							new SolidColorBrush(Color.FromArgb(
							0x66,
							item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].R,
							item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].G,
							item.List_StyleItem[item.StyleSelectedIndex].ColorBall_RGB[0].B));
					}
					Class_GM51W.List_Zone_Path[i].Stroke =
							new SolidColorBrush(Color.FromRgb(255, 255, 255));
					Class_GM51W.List_Zone_Path[i].StrokeThickness = 0;
					#endregion
				}
			}
			catch (Exception ex)
			{
				MainData.LogMessage.WriteErrLog(" GM51W Customize SyncSettingtoUI:" + ex);
			}
			
		}
	}
}
