/*
 * Builds the main lighting view and restores its saved state. The constructor loads profile 1 and
 * sets up the sliders. It fills the per-port and Gen1 style combo boxes from the first part item
 * whose ShowName holds "JARGB_V2_" or "EZ Conn", and builds the parallel all-sync style-name and
 * per-style index lists. It then restores colors, temperature thresholds and switch states from
 * values read through MainData.GetRegKey. The chip of the first entry in MainData.List_PartItem
 * decides which device object is created and which style sets are offered. This instance, the
 * ambient window and the settings and voice panels are published through MainData, and eleven
 * handlers are registered through StartWatcher.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using UC_Mystic_Light.UC_TabPages;

namespace UC_Mystic_Light
{
	public partial class MainWindow : UserControl
	{
		public int StackButtonArraySize = 20;
		public List<string> StackButtonNameArray = new List<string>();
		public List<string> StringStyleArray = new List<string>();
		public int DeviceButtonArraySize = 10;
		public List<PartItem> tempList = new List<PartItem>();
		public List<string> listAllSyncStyles = new List<string>();
		public List<string> listJargbV2AdvancedStyles = new List<string>();
		public List<string> listJargbV2BasicStyleString = new List<string>();
		public List<UserControl_CPUTempRdb> listCPUTempRdb = new List<UserControl_CPUTempRdb>();
		public List<Path> listCPUTempNewButton = new List<Path>();
		public List<Path> listMultiColors = new List<Path>();
		public List<Path> listFavoriteColors = new List<Path>();
		public List<Path> listFavoriteColors_Customize = new List<Path>();
		public List<Rectangle> listCPUTempMultiColors = new List<Rectangle>();
		public Storyboard story = new Storyboard();
		public int CurrentPartIndex = -1;
		public int CurrentPartStartIndex = -1;
		public int CurrentStyleIndex = -1;
		public int CurrentFavoriteColorsIndex = -1;
		/// <summary>
		/// Starting light speed and brightness used until other code changes them.
		/// </summary>
		public int CurrentSpeed = 1;
		public int CurrentBright = 4;
		/// <summary>
		/// Overwritten at construction from the stored CurrentAllSyncStyleIndex when that value
		/// parses; otherwise 1 stays.
		/// </summary>
		public int CurrentAllSyncStyleIndex = 1;
		/// <summary>
		/// Red component of the all-sync color, 255 unless the stored CurrentAllSyncR parses as a
		/// byte.
		/// </summary>
		private byte CurrentAllSyncR = byte.MaxValue;
		/// <summary>
		/// Delay value of 1050 used by other members of this class.
		/// </summary>
		private int AllDelayTime = 1050;
		/// <summary>
		/// The three motherboard temperature thresholds, in ascending order. The constructor sets
		/// both these and the matching _Catch copies from the same stored values, so both start
		/// equal.
		/// </summary>
		public int iMB_CPUTemp0 = 50;
		public int iMB_CPUTemp1 = 70;
		public int iMB_CPUTemp2 = 90;
		/// <summary>
		/// Second copy of the motherboard thresholds; it is set from the same stored values as
		/// iMB_CPUTemp0..2 and so starts equal to them.
		/// </summary>
		private int iMB_CPUTemp0_Catch = 50;
		private int iMB_CPUTemp1_Catch = 70;
		private int iMB_CPUTemp2_Catch = 90;
		/// <summary>
		/// All-sync thresholds have no _Catch copy; only these three are restored from the
		/// Allsync_CPUTemp values.
		/// </summary>
		private int iAll_CPUTemp0 = 50;
		private int iAll_CPUTemp1 = 70;
		private int iAll_CPUTemp2 = 90;
		/// <summary>
		/// DRAM thresholds, paired with their _Catch copies in the same way as the motherboard set.
		/// </summary>
		public int iDRAM_CPUTemp0 = 50;
		public int iDRAM_CPUTemp1 = 70;
		public int iDRAM_CPUTemp2 = 90;
		private int iDRAM_CPUTemp0_Catch = 50;
		private int iDRAM_CPUTemp1_Catch = 70;
		private int iDRAM_CPUTemp2_Catch = 90;
		public string CurrentPartTag = "";
		public string List_SwitchIndex = "";
		private int Current_MonitorBrightness = -1;
		/// <summary>
		/// On a 64-bit OS the segment \Wow6432Node is inserted right after SOFTWARE, so the path
		/// points into the 32-bit registry view; on a 32-bit OS the format argument is empty and
		/// the path starts SOFTWARE\.
		/// </summary>
		private string DQA_Mode_Path = string.Format("SOFTWARE{0}\\MSI\\MSI Center\\Setting", Environment.Is64BitOperatingSystem ? "\\Wow6432Node" : "");
		public bool bMonitorStatus = true;
		/// <summary>
		/// These per-key selection indices and values all start at -1 until other code assigns
		/// them.
		/// </summary>
		public int PerKey_ColorSetting_RadioButton_CurrentIndex_Steady = -1;
		public int PerKey_ColorSetting_RadioButton_CurrentIndex_Breath = -1;
		public int PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle = -1;
		public int PerKey_ColorSetting_RadioButton_CurrentIndex_Wave = -1;
		public int PerKey_Basic_LightSpeed_CurrentIndex_Breath = -1;
		public int PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle = -1;
		public int PerKey_Basic_LightSpeed_CurrentIndex_Wave = -1;
		public int PerKey_Basic_LightSpeed_CurrentIndex_Reactive = -1;
		public int PerKey_Basic_LightSpeed_CurrentIndex_Disco = -1;
		public int PerKey_Basic_WaveDirection_CurrentIndex = -1;
		public int Advanced_WaveDirection_CurrentIndex = -1;
		public int Advanced_RadarDirection_CurrentIndex = -1;
		public int PerKey_Advanced_WaveMode_CurrentIndex = -1;
		public int PerKey_Advanced_WaveDirection_CurrentIndex = -1;
		public int PerKey_LightSpeed_CurrentValue_Breath = -1;
		public int PerKey_LightSpeed_CurrentValue_ColorCycle = -1;
		public int PerKey_LightSpeed_CurrentValue_Wave = -1;
		public int PerKey_LightSpeed_CurrentValue_Reactive = -1;
		public int PerKey_LightSpeed_CurrentValue_Disco = -1;
		public int PerKey_Profile_Chosen = -1;
		public double PerKey_CurrentWaveLenth = 1.0;
		public int ColorBall_Count = -1;
		/// <summary>
		/// Key center coordinates start at 50.0 on both axes.
		/// </summary>
		public double PerKey_KeyCenter_X_Value = 50.0;
		public double PerKey_KeyCenter_Y_Value = 50.0;
		/// <summary>
		/// These radio buttons, images and check boxes are created here with new, so they exist as
		/// objects even before any code places them in a visual tree.
		/// </summary>
		public RadioButton RadioButton_ColorSetting_Checkbox1 = new RadioButton();
		public RadioButton RadioButton_ColorSetting_Checkbox2 = new RadioButton();
		public Image image_ColorSetting_RainbowBall = new Image();
		public Image image_ColorSetting_RandomBall = new Image();
		public CheckBox CheckBox_ColorSetting_Color1 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color2 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color3 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color4 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color5 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color6 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color7 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color8 = new CheckBox();
		public CheckBox CheckBox_ColorSetting_Color9 = new CheckBox();
		private string sLastLogMessage = string.Empty;
		private string sLastLogMessageSignalRGB = string.Empty;
		private int Apply_CycleNumber = 100;
		/// <summary>
		/// One index list per lighting style. list_All gathers eleven or twelve of them in the same
		/// order as listAllSyncStyles; list_Steady, list_Breath, list_ColorCycle, list_CustomSteady
		/// and list_Wave are not added to it here.
		/// </summary>
		private List<int> list_NoAnimation = new List<int>();
		private List<int> list_Off = new List<int>();
		private List<int> list_Rainbow = new List<int>();
		private List<int> list_Breathing = new List<int>();
		private List<int> list_Flashing = new List<int>();
		private List<int> list_Marquee = new List<int>();
		private List<int> list_ColorShift = new List<int>();
		private List<int> list_Lapped = new List<int>();
		private List<int> list_Sequence = new List<int>();
		private List<int> list_Music = new List<int>();
		private List<int> list_Movie = new List<int>();
		private List<int> list_CPUTemp = new List<int>();
		private List<int> list_CustomSteady = new List<int>();
		private List<int> list_Wave = new List<int>();
		private List<int> list_Steady = new List<int>();
		private List<int> list_Breath = new List<int>();
		private List<int> list_ColorCycle = new List<int>();
		private List<List<int>> list_All = new List<List<int>>();
		/// <summary>
		/// Red components of per-style colors; most default to 255, and the custom steady color
		/// defaults to 200, 16, 46.
		/// </summary>
		public byte NoAnimation_R = byte.MaxValue;
		public byte Breathing_R = byte.MaxValue;
		public byte Flashing_R = byte.MaxValue;
		private byte Marquee_R = byte.MaxValue;
		private byte Music_R = byte.MaxValue;
		private byte CustomSteady_R = 200;
		private byte CustomSteady_G = 16;
		private byte CustomSteady_B = 46;
		private byte Steady_R = byte.MaxValue;
		private byte Breath_R = byte.MaxValue;
		/// <summary>
		/// All of these flags start true.
		/// </summary>
		private bool IsPartEvent = true;
		private bool IsStyleEvent = true;
		private bool IsSyncGm50 = true;
		private bool IsSyncGm11 = true;
		private bool IsSyncGm30 = true;
		private bool IsSyncGm31 = true;
		private bool IsSyncGm31W = true;
		private bool IsSyncGm41 = true;
		private bool IsSyncGm51 = true;
		private bool IsSyncGm51W = true;
		private bool IsSyncVERSA300Elite = true;
		private bool IsSyncVERSA_WIRELESS_MLG_EDITION = true;
		private bool IsSyncGk50LP = true;
		private bool IsSyncGk41 = true;
		private bool IsSyncGk41Lite = true;
		private bool IsSyncGk50E = true;
		private bool IsSyncGk50LP_TKL = true;
		private bool IsSyncGk50E_TKL = true;
		private bool IsSyncGk71 = true;
		private bool IsSyncSTRIKE600 = true;
		private bool IsSyncGk_Strike = true;
		private string PopSettingLastName = "Default String";
		/// <summary>
		/// Built with the same Wow6432Node rule as DQA_Mode_Path; the constructor clears its
		/// LED_Sync value before starting the watchers.
		/// </summary>
		public string MultiDeviceKey = string.Format("SOFTWARE{0}\\MSI\\LED_Sync", Environment.Is64BitOperatingSystem ? "\\Wow6432Node" : "");

		public MainWindow()
		{
			InitializeComponent();
			// The start and end log lines bracket the whole constructor, so a missing "End" line
			// in the log points to a failure partway through setup.
			MainData.LogMessage.WriteErrLog("MainWindow Start");
			// Published before any other setup step, so everything called later in this
			// constructor can reach this instance through MainData.main_window.
			MainData.main_window = this;
			if (profileFunction == null)
			{
				profileFunction = new ProfileFunction();
			}
			// Init runs before LoadProfile(1), which loads the profile with argument 1.
			profileFunction.Init();
			profileFunction.LoadProfile(1);
			// Each main slider gets its label from a string resource and a range of 1 to 5.
			// SetFeedBackValue(3) is called only after Minimum and Maximum are set, so 3 falls
			// inside the range.
			Slider_Speed.Set_FeedBack_CurValue(0);
			Slider_Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
			Slider_Speed._slider.Minimum = 1.0;
			Slider_Speed._slider.Maximum = 5.0;
			Slider_Speed.SetFeedBackValue(3);
			Slider_Brightness.Set_FeedBack_CurValue(1);
			Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
			Slider_Brightness._slider.Minimum = 1.0;
			Slider_Brightness._slider.Maximum = 5.0;
			Slider_Brightness.SetFeedBackValue(3);
			Slider_FadeOut.Set_FeedBack_CurValue(2);
			Slider_FadeOut.LabelTitle.Text = TryFindResource("StringLabelFADEOUT") as string;
			Slider_FadeOut._slider.Minimum = 1.0;
			Slider_FadeOut._slider.Maximum = 5.0;
			Slider_FadeOut.SetFeedBackValue(3);
			// The advanced and basic sliders hide their title label and share one fixed layout:
			// zero margin, width 430, height 60. The LightSpeed, WaveLenth and Advanced/Basic
			// brightness sliders get no range here.
			Slider_LightSpeed_Advanced.LabelTitle.Visibility = Visibility.Collapsed;
			Slider_LightSpeed_Advanced._slider.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
			Slider_LightSpeed_Advanced._slider.Width = 430.0;
			Slider_LightSpeed_Advanced._slider.Height = 60.0;
			Slider_WaveLenth_Advanced.LabelTitle.Visibility = Visibility.Collapsed;
			Slider_WaveLenth_Advanced._slider.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
			Slider_WaveLenth_Advanced._slider.Width = 430.0;
			Slider_WaveLenth_Advanced._slider.Height = 60.0;
			Slider_Brightness_Advanced.LabelTitle.Visibility = Visibility.Collapsed;
			Slider_Brightness_Advanced._slider.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
			Slider_Brightness_Advanced._slider.Width = 430.0;
			Slider_Brightness_Advanced._slider.Height = 60.0;
			Slider_Brightness_Basic.LabelTitle.Visibility = Visibility.Collapsed;
			Slider_Brightness_Basic._slider.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
			Slider_Brightness_Basic._slider.Width = 430.0;
			Slider_Brightness_Basic._slider.Height = 60.0;
			Slider_MB800_Brightness_Basic.LabelTitle.Visibility = Visibility.Collapsed;
			Slider_MB800_Brightness_Basic._slider.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
			Slider_MB800_Brightness_Basic._slider.Width = 430.0;
			Slider_MB800_Brightness_Basic._slider.Height = 60.0;
			// This slider gets a range of 1 to 5 but no SetFeedBackValue call here.
			Slider_MB800_Brightness_Basic.Set_FeedBack_CurValue(15);
			Slider_MB800_Brightness_Basic._slider.Minimum = 1.0;
			Slider_MB800_Brightness_Basic._slider.Maximum = 5.0;
			// The JARGB_V2 speed slider runs from 1 to 3, narrower than the other sliders, so its
			// SetFeedBackValue(3) sits at the top of its range.
			JargbV2_Slider_Speed.Set_FeedBack_CurValue(11);
			JargbV2_Slider_Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
			JargbV2_Slider_Speed._slider.Minimum = 1.0;
			JargbV2_Slider_Speed._slider.Maximum = 3.0;
			JargbV2_Slider_Speed.SetFeedBackValue(3);
			JargbV2_Slider_Brightness.Set_FeedBack_CurValue(12);
			JargbV2_Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
			JargbV2_Slider_Brightness._slider.Minimum = 1.0;
			JargbV2_Slider_Brightness._slider.Maximum = 5.0;
			JargbV2_Slider_Brightness.SetFeedBackValue(3);
			// This slider and JargbV2_Slider_Brightness both pass 12 to Set_FeedBack_CurValue.
			Slider_JARGB_V2_OneDevice_Brightness_Advanced.Set_FeedBack_CurValue(12);
			Slider_JARGB_V2_OneDevice_Brightness_Advanced.LabelTitle.Visibility = Visibility.Collapsed;
			Slider_JARGB_V2_OneDevice_Brightness_Advanced._slider.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
			Slider_JARGB_V2_OneDevice_Brightness_Advanced._slider.Width = 430.0;
			Slider_JARGB_V2_OneDevice_Brightness_Advanced._slider.Height = 60.0;
			Slider_JARGB_V2_OneDevice_Brightness_Advanced._slider.Minimum = 1.0;
			Slider_JARGB_V2_OneDevice_Brightness_Advanced._slider.Maximum = 5.0;
			Slider_JARGB_V2_OneDevice_Brightness_Advanced.SetFeedBackValue(3);
			// Color changes on this palette are routed to JARGB_V2_OneDevice_ColorChangeCallBack.
			JARGB_V2_OneDevice_ColorPalette.SetColorCallback += JARGB_V2_OneDevice_ColorChangeCallBack;
			JargbV2_Basic_RadioButton.IsChecked = true;
			// The nine style boxes are emptied before the loop refills them, so they hold only the
			// styles of the one part item chosen below.
			Jargb_V2_ComboBox_Style1.Items.Clear();
			Jargb_V2_ComboBox_Style2.Items.Clear();
			Jargb_V2_ComboBox_Style3.Items.Clear();
			Jargb_V2_ComboBox_Style4.Items.Clear();
			Jargb_V2_ComboBox_Style5.Items.Clear();
			Jargb_V2_ComboBox_Style6.Items.Clear();
			Jargb_V2_ComboBox_Style7.Items.Clear();
			Jargb_V2_ComboBox_Style8.Items.Clear();
			Jargb_V2_Gen1_ComboBox_Style.Items.Clear();
			string text = string.Empty;
			string text2 = string.Empty;
			// Only the first part item whose ShowName contains "JARGB_V2_" or "EZ Conn" fills the
			// boxes; the break at the end of the body stops the search after it. If no item
			// matches, all nine boxes stay empty.
			for (int i = 0; i < MainData.List_PartItem.Count; i++)
			{
				if (!MainData.List_PartItem[i].ShowName.Contains("JARGB_V2_") && !MainData.List_PartItem[i].ShowName.Contains("EZ Conn"))
				{
					continue;
				}
				for (int j = 0; j < MainData.List_PartItem[i].Style.Count; j++)
				{
					// text2 is the enum name and text is its display string from the "StringStyle"
					// + name resource. The name, not the display text, is stored in
					// listJargbV2BasicStyleString.
					EnumStyle enumStyle = MainData.List_PartItem[i].Style[j];
					text2 = enumStyle.ToString();
					text = (string)MainData.main_entry.TryFindResource("StringStyle" + text2);
					// The chip check reads the first part item, not item i. On that chip, CPUTemp,
					// MusicConcert, MusicMusic and Weather are kept out of the per-port boxes; on
					// any other chip, Flame and MusicRecreation are kept out as well. Excluded
					// styles still go to the Gen1 box, so the Gen1 box mirrors the part's Style
					// list one to one.
					if (MainData.List_PartItem != null && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
					{
						if (!(text2 == "CPUTemp") && !(text2 == "MusicConcert") && !(text2 == "MusicMusic") && !(text2 == "Weather"))
						{
							listJargbV2BasicStyleString.Add(text2);
							Jargb_V2_ComboBox_Style1.Items.Add(text);
							Jargb_V2_ComboBox_Style2.Items.Add(text);
							Jargb_V2_ComboBox_Style3.Items.Add(text);
							Jargb_V2_ComboBox_Style4.Items.Add(text);
							Jargb_V2_ComboBox_Style5.Items.Add(text);
							Jargb_V2_ComboBox_Style6.Items.Add(text);
							Jargb_V2_ComboBox_Style7.Items.Add(text);
							Jargb_V2_ComboBox_Style8.Items.Add(text);
							Jargb_V2_Gen1_ComboBox_Style.Items.Add(text);
						}
						else
						{
							Jargb_V2_Gen1_ComboBox_Style.Items.Add(text);
						}
					}
					else if (!(enumStyle.ToString() == "Flame") && !(enumStyle.ToString() == "CPUTemp") && !(enumStyle.ToString() == "MusicConcert") && !(enumStyle.ToString() == "MusicMusic") && !(enumStyle.ToString() == "MusicRecreation") && !(enumStyle.ToString() == "Weather"))
					{
						listJargbV2BasicStyleString.Add(text2);
						Jargb_V2_ComboBox_Style1.Items.Add(text);
						Jargb_V2_ComboBox_Style2.Items.Add(text);
						Jargb_V2_ComboBox_Style3.Items.Add(text);
						Jargb_V2_ComboBox_Style4.Items.Add(text);
						Jargb_V2_ComboBox_Style5.Items.Add(text);
						Jargb_V2_ComboBox_Style6.Items.Add(text);
						Jargb_V2_ComboBox_Style7.Items.Add(text);
						Jargb_V2_ComboBox_Style8.Items.Add(text);
						Jargb_V2_Gen1_ComboBox_Style.Items.Add(text);
					}
					else
					{
						Jargb_V2_Gen1_ComboBox_Style.Items.Add(text);
					}
				}
				// StyleSelectIndex applies directly to Gen1. The per-port boxes may hold fewer
				// items, so the saved style is looked up in listJargbV2BasicStyleString; a style
				// they do not hold selects nothing.
				int portStyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
				// Continuing the example: a saved index of 1 maps to "Rainbow" and then to
				// per-port index 1. A saved index of 2 maps to "CPUTemp", which IndexOf does not
				// find, giving -1. A saved index outside 0..Count-1 is passed on unchanged.
				if (portStyleIndex >= 0 && portStyleIndex < MainData.List_PartItem[i].Style.Count)
				{
					portStyleIndex = listJargbV2BasicStyleString.IndexOf(MainData.List_PartItem[i].Style[portStyleIndex].ToString());
				}
				Jargb_V2_ComboBox_Style1.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style2.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style3.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style4.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style5.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style6.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style7.SelectedIndex = portStyleIndex;
				Jargb_V2_ComboBox_Style8.SelectedIndex = portStyleIndex;
				// The Gen1 box takes the raw saved index because its items follow the Style list
				// order exactly.
				Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = MainData.List_PartItem[i].StyleSelectIndex;
				break;
			}
			// The advanced style set depends on the first part's chip: five names on NUC126_MB800,
			// otherwise eight in a different order. A style's position in
			// listJargbV2AdvancedStyles is its index in that list.
			if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
			{
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Off.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.NoAnimation.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Breathing.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Flashing.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.ColorShift.ToString());
			}
			else
			{
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Off.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.ColorShift.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Lapped.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Sequence.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Marquee.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Breathing.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.Flashing.ToString());
				listJargbV2AdvancedStyles.Add(AllSyncStyle.NoAnimation.ToString());
			}
			SettingZone.bt_Setting.Click += Button_Option_Click;
			SettingZone2.bt_Setting.Click += Button_Option_Click; // the second layout's row; its XAML Click hooks named no handler on this control
			// listAllSyncStyles and list_All are filled in the same order, so list_All[k] is the
			// index list for the style named at listAllSyncStyles[k]. For example, position 5
			// pairs MusicMovie with list_Movie.
			listAllSyncStyles.Add(AllSyncStyle.Off.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Rainbow.ToString());
			listAllSyncStyles.Add(AllSyncStyle.ColorShift.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Lapped.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Sequence.ToString());
			listAllSyncStyles.Add(AllSyncStyle.MusicMovie.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Music.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Marquee.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Breathing.ToString());
			listAllSyncStyles.Add(AllSyncStyle.Flashing.ToString());
			listAllSyncStyles.Add(AllSyncStyle.NoAnimation.ToString());
			// CPUTemp is appended as the twelfth name only when the first part item offers the
			// CPUTemp style. The identical test at the list_All step keeps the two lists the same
			// length.
			if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Style.FindIndex((EnumStyle x) => x == EnumStyle.CPUTemp) > -1)
			{
				listAllSyncStyles.Add(AllSyncStyle.CPUTemp.ToString());
			}
			list_All.Add(list_Off);
			list_All.Add(list_Rainbow);
			list_All.Add(list_ColorShift);
			list_All.Add(list_Lapped);
			list_All.Add(list_Sequence);
			list_All.Add(list_Movie);
			list_All.Add(list_Music);
			list_All.Add(list_Marquee);
			list_All.Add(list_Breathing);
			list_All.Add(list_Flashing);
			list_All.Add(list_NoAnimation);
			if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Style.FindIndex((EnumStyle x) => x == EnumStyle.CPUTemp) > -1)
			{
				list_All.Add(list_CPUTemp);
			}
			// The XAML shapes are gathered into lists so their position can serve as an index: 12
			// multi-colors, 8 favorites, 8 customized favorites and 4 temperature rectangles.
			listMultiColors.Add(MultiColor0);
			listMultiColors.Add(MultiColor1);
			listMultiColors.Add(MultiColor2);
			listMultiColors.Add(MultiColor3);
			listMultiColors.Add(MultiColor4);
			listMultiColors.Add(MultiColor5);
			listMultiColors.Add(MultiColor6);
			listMultiColors.Add(MultiColor7);
			listMultiColors.Add(MultiColor8);
			listMultiColors.Add(MultiColor9);
			listMultiColors.Add(MultiColor10);
			listMultiColors.Add(MultiColor11);
			listFavoriteColors.Add(FavoriteColor0);
			listFavoriteColors.Add(FavoriteColor1);
			listFavoriteColors.Add(FavoriteColor2);
			listFavoriteColors.Add(FavoriteColor3);
			listFavoriteColors.Add(FavoriteColor4);
			listFavoriteColors.Add(FavoriteColor5);
			listFavoriteColors.Add(FavoriteColor6);
			listFavoriteColors.Add(FavoriteColor7);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor0);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor1);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor2);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor3);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor4);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor5);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor6);
			listFavoriteColors_Customize.Add(Customize_FavoriteColor7);
			listCPUTempMultiColors.Add(CPUTempMultiColor0);
			listCPUTempMultiColors.Add(CPUTempMultiColor1);
			listCPUTempMultiColors.Add(CPUTempMultiColor2);
			listCPUTempMultiColors.Add(CPUTempMultiColor3);
			// Six radio controls are built, three per canvas, at left margins 114, 240 and 366
			// (steps of 126) and top 70. The first of each three is constructed with true, the
			// rest with false, and all share Rdb_MouseLeftButtonUp. listCPUTempRdb ends with
			// entries 0–2 for canCPUTemp_MultiColors and 3–5 for JargbV2_canCPUTemp_MultiColors,
			// and the names rdb0–rdb2 repeat across the two canvases.
			UserControl_CPUTempRdb userControl_CPUTempRdb = new UserControl_CPUTempRdb(true);
			userControl_CPUTempRdb.Name = "rdb0";
			userControl_CPUTempRdb.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
			userControl_CPUTempRdb.Margin = new System.Windows.Thickness(114.0, 70.0, 0.0, 0.0);
			canCPUTemp_MultiColors.Children.Add(userControl_CPUTempRdb);
			listCPUTempRdb.Add(userControl_CPUTempRdb);
			UserControl_CPUTempRdb userControl_CPUTempRdb2 = new UserControl_CPUTempRdb(false);
			userControl_CPUTempRdb2.Name = "rdb1";
			userControl_CPUTempRdb2.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
			userControl_CPUTempRdb2.Margin = new System.Windows.Thickness(240.0, 70.0, 0.0, 0.0);
			canCPUTemp_MultiColors.Children.Add(userControl_CPUTempRdb2);
			listCPUTempRdb.Add(userControl_CPUTempRdb2);
			UserControl_CPUTempRdb userControl_CPUTempRdb3 = new UserControl_CPUTempRdb(false);
			userControl_CPUTempRdb3.Name = "rdb2";
			userControl_CPUTempRdb3.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
			userControl_CPUTempRdb3.Margin = new System.Windows.Thickness(366.0, 70.0, 0.0, 0.0);
			canCPUTemp_MultiColors.Children.Add(userControl_CPUTempRdb3);
			listCPUTempRdb.Add(userControl_CPUTempRdb3);
			UserControl_CPUTempRdb userControl_CPUTempRdb4 = new UserControl_CPUTempRdb(true);
			userControl_CPUTempRdb4.Name = "rdb0";
			userControl_CPUTempRdb4.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
			userControl_CPUTempRdb4.Margin = new System.Windows.Thickness(114.0, 70.0, 0.0, 0.0);
			JargbV2_canCPUTemp_MultiColors.Children.Add(userControl_CPUTempRdb4);
			listCPUTempRdb.Add(userControl_CPUTempRdb4);
			UserControl_CPUTempRdb userControl_CPUTempRdb5 = new UserControl_CPUTempRdb(false);
			userControl_CPUTempRdb5.Name = "rdb1";
			userControl_CPUTempRdb5.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
			userControl_CPUTempRdb5.Margin = new System.Windows.Thickness(240.0, 70.0, 0.0, 0.0);
			JargbV2_canCPUTemp_MultiColors.Children.Add(userControl_CPUTempRdb5);
			listCPUTempRdb.Add(userControl_CPUTempRdb5);
			UserControl_CPUTempRdb userControl_CPUTempRdb6 = new UserControl_CPUTempRdb(false);
			userControl_CPUTempRdb6.Name = "rdb2";
			userControl_CPUTempRdb6.MouseLeftButtonUp += Rdb_MouseLeftButtonUp;
			userControl_CPUTempRdb6.Margin = new System.Windows.Thickness(366.0, 70.0, 0.0, 0.0);
			JargbV2_canCPUTemp_MultiColors.Children.Add(userControl_CPUTempRdb6);
			listCPUTempRdb.Add(userControl_CPUTempRdb6);
			listCPUTempNewButton.Add(NewButton_rdb0);
			listCPUTempNewButton.Add(NewButton_rdb1);
			listCPUTempNewButton.Add(NewButton_rdb2);
			// MultiDevice is reset to "0" each time this control is constructed.
			MainData.SetRegKey("LED", "MultiDevice", "0", Microsoft.Win32.RegistryValueKind.String);
			if (MainData.GetRegKey("LED", "VoicemodEnable") == "True")
			{
				MainData.UC_Panel_VoiceMod_initial = false;
				MainData.UC_Panel_VoiceMod_initial = true;
			}
			// Outside DQA mode a stored VoiceMLSwitch of "True" is reset to "False". The
			// icon_Voice state read further down therefore starts unchecked in that case.
			if (!bDQA_Mode && MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
			{
				MainData.SetRegKey("LED", "VoiceMLSwitch", "False", Microsoft.Win32.RegistryValueKind.String);
			}
			// Each entry of these jagged arrays is one RGB triple: 12 multi-colors, 4 B926 colors,
			// and three temperature colors for the working, _Catch and all-sync sets.
			Array_MultiColorValue = new byte[12][];
			Array_B926MultiColorValue = new byte[4][];
			Array_CPUTempMultiColorValue = new byte[3][];
			Array_CPUTempMultiColorValue_Catch = new byte[3][];
			Array_AllSyncCPUTempMultiColorValue = new byte[3][];
			// With no stored MultiColors0, all 12 colors default to (255, 0, 0) and no shape fills
			// are set here. Otherwise the value must hold at least 36 comma-separated numbers from
			// 0 to 255; this block has no try.
			if (MainData.GetRegKey("LED", "MultiColors0") == "")
			{
				for (int k = 0; k < 12; k++)
				{
					Array_MultiColorValue[k] = new byte[3] { byte.MaxValue, 0, 0 };
				}
			}
			else
			{
				// Triple l uses elements 3l, 3l+1 and 3l+2; for example, l = 2 reads array[6],
				// array[7] and array[8]. The first two triples are also copied to the two JargbV2
				// color shapes.
				string[] array = MainData.GetRegKey("LED", "MultiColors0").Split(',');
				for (int l = 0; l < 12; l++)
				{
					Array_MultiColorValue[l] = new byte[3]
					{
						Convert.ToByte(array[l * 3]),
						Convert.ToByte(array[l * 3 + 1]),
						Convert.ToByte(array[l * 3 + 2])
					};
					listMultiColors[l].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(array[l * 3]), Convert.ToByte(array[l * 3 + 1]), Convert.ToByte(array[l * 3 + 2])));
					if (l == 0)
					{
						JargbV2_MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(array[l * 3]), Convert.ToByte(array[l * 3 + 1]), Convert.ToByte(array[l * 3 + 2])));
					}
					else if (l == 1)
					{
						JargbV2_MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(array[l * 3]), Convert.ToByte(array[l * 3 + 1]), Convert.ToByte(array[l * 3 + 2])));
					}
				}
			}
			// Default temperature colors by level: index 0 is (0, 255, 0), index 1 is (0, 0, 255)
			// and index 2 is (255, 0, 0). The working, _Catch and all-sync sets all start equal.
			Array_CPUTempMultiColorValue[0] = new byte[3] { 0, byte.MaxValue, 0 };
			Array_CPUTempMultiColorValue[1] = new byte[3] { 0, 0, byte.MaxValue };
			Array_CPUTempMultiColorValue[2] = new byte[3] { byte.MaxValue, 0, 0 };
			Array_CPUTempMultiColorValue_Catch[0] = new byte[3] { 0, byte.MaxValue, 0 };
			Array_CPUTempMultiColorValue_Catch[1] = new byte[3] { 0, 0, byte.MaxValue };
			Array_CPUTempMultiColorValue_Catch[2] = new byte[3] { byte.MaxValue, 0, 0 };
			Array_AllSyncCPUTempMultiColorValue[0] = new byte[3] { 0, byte.MaxValue, 0 };
			Array_AllSyncCPUTempMultiColorValue[1] = new byte[3] { 0, 0, byte.MaxValue };
			Array_AllSyncCPUTempMultiColorValue[2] = new byte[3] { byte.MaxValue, 0, 0 };
			try
			{
				// The stored page name picks the source. If it contains "Style_Button_DRAM" the
				// DRAM colors are read, otherwise the motherboard colors. Nine numbers fill three
				// triples, written to both the working and _Catch arrays.
				string regKey = MainData.GetRegKey("LED", "CurrentPartPage");
				regKey = ((regKey.IndexOf("Style_Button_DRAM") <= -1) ? MainData.GetRegKey("LED", "MultiColorsMB_CPUTemp") : MainData.GetRegKey("LED", "MultiColorsDRAM_CPUTemp"));
				// Triples are assigned one after another, so a parse failure part way leaves
				// earlier triples replaced and later ones at their defaults. For example, a bad
				// sixth number keeps the new index 0 but leaves index 1 and index 2 as set above.
				// The empty catch swallows every such exception.
				if (regKey != "")
				{
					string[] array2 = regKey.Split(',');
					Array_CPUTempMultiColorValue[0] = new byte[3]
					{
						Convert.ToByte(array2[0]),
						Convert.ToByte(array2[1]),
						Convert.ToByte(array2[2])
					};
					Array_CPUTempMultiColorValue[1] = new byte[3]
					{
						Convert.ToByte(array2[3]),
						Convert.ToByte(array2[4]),
						Convert.ToByte(array2[5])
					};
					Array_CPUTempMultiColorValue[2] = new byte[3]
					{
						Convert.ToByte(array2[6]),
						Convert.ToByte(array2[7]),
						Convert.ToByte(array2[8])
					};
					Array_CPUTempMultiColorValue_Catch[0] = new byte[3]
					{
						Convert.ToByte(array2[0]),
						Convert.ToByte(array2[1]),
						Convert.ToByte(array2[2])
					};
					Array_CPUTempMultiColorValue_Catch[1] = new byte[3]
					{
						Convert.ToByte(array2[3]),
						Convert.ToByte(array2[4]),
						Convert.ToByte(array2[5])
					};
					Array_CPUTempMultiColorValue_Catch[2] = new byte[3]
					{
						Convert.ToByte(array2[6]),
						Convert.ToByte(array2[7]),
						Convert.ToByte(array2[8])
					};
				}
			}
			catch
			{
			}
			try
			{
				// The same nine-number format restores the all-sync temperature colors, with the
				// same partial-update behavior on a bad number.
				string regKey2 = MainData.GetRegKey("LED", "MultiColorsAllsync_CPUTemp");
				if (regKey2 != "")
				{
					string[] array3 = regKey2.Split(',');
					Array_AllSyncCPUTempMultiColorValue[0] = new byte[3]
					{
						Convert.ToByte(array3[0]),
						Convert.ToByte(array3[1]),
						Convert.ToByte(array3[2])
					};
					Array_AllSyncCPUTempMultiColorValue[1] = new byte[3]
					{
						Convert.ToByte(array3[3]),
						Convert.ToByte(array3[4]),
						Convert.ToByte(array3[5])
					};
					Array_AllSyncCPUTempMultiColorValue[2] = new byte[3]
					{
						Convert.ToByte(array3[6]),
						Convert.ToByte(array3[7]),
						Convert.ToByte(array3[8])
					};
				}
			}
			catch
			{
			}
			string text3 = string.Empty;
			string text4 = string.Empty;
			string text5 = string.Empty;
			text3 = MainData.GetRegKey("LED", "MB_CPUTemp0");
			text4 = MainData.GetRegKey("LED", "MB_CPUTemp1");
			text5 = MainData.GetRegKey("LED", "MB_CPUTemp2");
			// Each chained assignment stores one parsed value in both the _Catch field and the
			// working field. A null or empty value falls back to 50, 70 or 90. These conversions
			// are outside any try, so a non-numeric stored value throws.
			int num = (iMB_CPUTemp0_Catch = ((!string.IsNullOrEmpty(text3)) ? Convert.ToInt32(text3) : 50));
			iMB_CPUTemp0 = num;
			int num2 = (iMB_CPUTemp1_Catch = ((!string.IsNullOrEmpty(text4)) ? Convert.ToInt32(text4) : 70));
			iMB_CPUTemp1 = num2;
			int num3 = (iMB_CPUTemp2_Catch = ((!string.IsNullOrEmpty(text5)) ? Convert.ToInt32(text5) : 90));
			iMB_CPUTemp2 = num3;
			text3 = MainData.GetRegKey("LED", "Allsync_CPUTemp0");
			text4 = MainData.GetRegKey("LED", "Allsync_CPUTemp1");
			text5 = MainData.GetRegKey("LED", "Allsync_CPUTemp2");
			// All-sync thresholds have no _Catch copy, so only the working fields are set.
			iAll_CPUTemp0 = ((!string.IsNullOrEmpty(text3)) ? Convert.ToInt32(text3) : 50);
			iAll_CPUTemp1 = ((!string.IsNullOrEmpty(text4)) ? Convert.ToInt32(text4) : 70);
			iAll_CPUTemp2 = ((!string.IsNullOrEmpty(text5)) ? Convert.ToInt32(text5) : 90);
			text3 = MainData.GetRegKey("LED", "DRAM_CPUTemp0");
			text4 = MainData.GetRegKey("LED", "DRAM_CPUTemp1");
			text5 = MainData.GetRegKey("LED", "DRAM_CPUTemp2");
			int num4 = (iDRAM_CPUTemp0_Catch = ((!string.IsNullOrEmpty(text3)) ? Convert.ToInt32(text3) : 50));
			iDRAM_CPUTemp0 = num4;
			int num5 = (iDRAM_CPUTemp1_Catch = ((!string.IsNullOrEmpty(text4)) ? Convert.ToInt32(text4) : 70));
			iDRAM_CPUTemp1 = num5;
			int num6 = (iDRAM_CPUTemp2_Catch = ((!string.IsNullOrEmpty(text5)) ? Convert.ToInt32(text5) : 90));
			iDRAM_CPUTemp2 = num6;
			// An empty value is written back as "OFF" and the check box keeps its initial state.
			// Any other value checks the box only when it equals "ON" exactly, with matching case.
			string regKey3 = MainData.GetRegKey("LED", "RazerSwitch");
			if (regKey3 == "")
			{
				MainData.SetRegKey("LED", "RazerSwitch", "OFF", Microsoft.Win32.RegistryValueKind.String);
			}
			else
			{
				CheckBox_EnableSwitch.IsChecked = regKey3 == "ON";
				bRazerSwitchChecked = regKey3 == "ON";
				if (CheckBox_EnableSwitch.IsChecked.GetValueOrDefault())
				{
					SignalRGBSyncCheck.IsEnabled = false;
					GameSyncCheck.IsEnabled = false;
					CheckBox_EnableSwitch.IsEnabled = true;
				}
			}
			// When this value is "ON" it disables the other two switches and leaves its own
			// enabled. It runs after the previous block, so if both values are "ON" the final
			// state is: SignalRGBSyncCheck enabled, GameSyncCheck disabled, CheckBox_EnableSwitch
			// disabled.
			string regKey4 = MainData.GetRegKey("LED", "SignalRGB_Switch");
			if (regKey4 == "")
			{
				MainData.SetRegKey("LED", "SignalRGB_Switch", "OFF", Microsoft.Win32.RegistryValueKind.String);
			}
			else
			{
				SignalRGBSyncCheck.IsChecked = regKey4 == "ON";
				bSignalRGBSwitchChecked = regKey4 == "ON";
				if (SignalRGBSyncCheck.IsChecked.GetValueOrDefault())
				{
					SignalRGBSyncCheck.IsEnabled = true;
					GameSyncCheck.IsEnabled = false;
					CheckBox_EnableSwitch.IsEnabled = false;
				}
			}
			// The handlers are attached only after IsChecked has been set from the stored value.
			// Restoring the state therefore does not raise Checked or Unchecked into them.
			CheckBox_EnableSwitch.Checked += CheckBox_EnableSwitch_Checked;
			CheckBox_EnableSwitch.Unchecked += CheckBox_EnableSwitch_Unchecked;
			// The select-all control is positioned at canvas point (845, 476) and starts
			// collapsed.
			CheckBox_SelectAll = new UserControl_DeviceSelectAll(MainData.main_entry.TryFindResource("StringLabelSYNCALL") as string, false);
			CheckBox_SelectAll.SelectAll.Checked += CheckBox_SelectAll_Checked;
			CheckBox_SelectAll.SelectAll.Unchecked += CheckBox_SelectAll_Unchecked;
			System.Windows.Controls.Canvas.SetLeft(CheckBox_SelectAll, 845.0);
			System.Windows.Controls.Canvas.SetTop(CheckBox_SelectAll, 476.0);
			CheckBox_SelectAll.Visibility = Visibility.Collapsed;
			CanvasMain.Children.Add(CheckBox_SelectAll);
			// Only these three chips of the first part item get a PELRAVEL_7B10Led device and the
			// global on/off switch.
			if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_7B10 || MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_Z490 || MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_7D26))
			{
				Device_7B10 = new PELRAVEL_7B10Led();
				// The product id is the four characters right after "MS-" in MainDevice, parsed as
				// hexadecimal; for example "MS-7B10" gives 0x7B10 = 31504.
				ushort pid = Convert.ToUInt16(MainData.List_PartItem[0].MainDevice.Substring(MainData.List_PartItem[0].MainDevice.IndexOf("MS-") + 3, 4), 16);
				Device_7B10.Init(pid);
				// Any stored GlobalSwitchState other than exactly "False", including an empty one,
				// leaves the switch on. AmbientLight follows the switch, and the handlers are
				// attached after the state is set.
				cb_MysticLight_OnOff.IsChecked = MainData.GetRegKey("LED", "GlobalSwitchState") != "False";
				cb_MysticLight_OnOff.Checked += CheckBox_GlobalSwitch_Checked;
				cb_MysticLight_OnOff.Unchecked += CheckBox_GlobalSwitch_Unchecked;
				AmbientLight.IsEnabled = cb_MysticLight_OnOff.IsChecked.Value;
				if (Device_7B10.IsSupportJARGB_V2())
				{
					MainData.bSupportJargbV2 = true;
				}
			}
			else if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800 && (MainData.List_PartItem[0].ItemType.Contains("M01") || MainData.List_PartItem[0].ItemType.Contains("M02")))
			{
				cb_MysticLight_OnOff.IsChecked = MainData.GetRegKey("LED", "GlobalSwitchState") != "False";
				cb_MysticLight_OnOff.Checked += CheckBox_GlobalSwitch_Checked;
				cb_MysticLight_OnOff.Unchecked += CheckBox_GlobalSwitch_Unchecked;
				AmbientLight.IsEnabled = cb_MysticLight_OnOff.IsChecked.Value;
				if (PELRAVEL_MB_800.IsSupportJARGB_V2())
				{
					MainData.bSupportJargbV2 = true;
				}
			}
			else
			{
				// For every other chip the switch is forced on and hidden together with the title,
				// so the masks below depend only on the voice icon.
				cb_MysticLight_OnOff.IsChecked = true;
				tbx_Title.Visibility = Visibility.Hidden;
				cb_MysticLight_OnOff.Visibility = Visibility.Hidden;
			}
			// If any part item, not just the first, has an ITE10 chip, the stored integer is cast
			// to byte. In C#'s default unchecked context that keeps only the low 8 bits, so 300
			// becomes 44.
			if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem.FindIndex((PartItem x) => x.Chipest[0] == EnumChipest.ITE10) > -1)
			{
				MainData.gNV5000_FW = (byte)Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, "App.VGA_FW");
			}
			// Outside DQA mode the icon is collapsed and bt_Setting moves to grid column 3.
			SettingZone.icon_Voice.IsChecked = MainData.GetRegKey("LED", "VoiceMLSwitch") == "True";
			SettingZone.icon_Voice.Checked += Icon_Voice_Checked;
			SettingZone.icon_Voice.Unchecked += Icon_Voice_Unchecked;
			if (bDQA_Mode)
			{
				SettingZone.icon_Voice.Visibility = Visibility.Visible;
			}
			else
			{
				SettingZone.icon_Voice.Visibility = Visibility.Collapsed;
				System.Windows.Controls.Grid.SetColumn(SettingZone.bt_Setting, 3);
			}
			// Both masks show when the global switch is off or the voice icon is on. They are
			// hidden only when the switch is on and the icon is off.
			GlobalSwitchMask.Visibility = ((!cb_MysticLight_OnOff.IsChecked.Value || SettingZone.icon_Voice.IsChecked.Value) ? Visibility.Visible : Visibility.Hidden);
			VoicemodMask.Visibility = ((!cb_MysticLight_OnOff.IsChecked.Value || SettingZone.icon_Voice.IsChecked.Value) ? Visibility.Visible : Visibility.Hidden);
			// The four B926 colors start at (255, 0, 0) and are overwritten in place when the
			// stored value is non-empty. That value needs at least 12 numbers from 0 to 255, and
			// this block has no try.
			string regKey5 = MainData.GetRegKey("LED", "B926MultiColors");
			string[] array4 = new string[1] { "" };
			for (int m = 0; m < 4; m++)
			{
				Array_B926MultiColorValue[m] = new byte[3] { byte.MaxValue, 0, 0 };
			}
			if (regKey5 != "")
			{
				array4 = regKey5.Split(',');
				for (int n = 0; n < 4; n++)
				{
					Array_B926MultiColorValue[n][0] = Convert.ToByte(array4[n * 3]);
					Array_B926MultiColorValue[n][1] = Convert.ToByte(array4[n * 3 + 1]);
					Array_B926MultiColorValue[n][2] = Convert.ToByte(array4[n * 3 + 2]);
				}
			}
			string regKey6 = MainData.GetRegKey("LED", "CycleNumber");
			if (regKey6 != "")
			{
				// A single leading "*" is dropped, so "*100" shows as "100". A "*" elsewhere in
				// the text is kept. An empty value leaves both text boxes unchanged.
				if (regKey6.IndexOf("*") == 0)
				{
					regKey6 = regKey6.Substring(1);
				}
				tbxCycleNumber.Text = regKey6;
				JargbV2_tbxCycleNumber.Text = regKey6;
			}
			// Both values are cleared before any watcher is started.
			MainData.SetRegKey("LED", "ResumeFromSuspend", "", Microsoft.Win32.RegistryValueKind.String);
			MainData.SetExternalKeyValue(MultiDeviceKey, "LED_Sync", "", Microsoft.Win32.RegistryValueKind.String);
			// Nine handlers are registered here, in this order; two more follow after the all-sync
			// values are restored.
			StartWatcher(RegEvent_MultiDeviceWatcher_EventArrived);
			StartWatcher(RegEvent_LED_PreSync_Watcher_EventArrived);
			StartWatcher(RegEvent_GM31WDisplayOnEventWatcher_EventArrived);
			StartWatcher(RegEvent_GM51WDisplayOnEventWatcher_EventArrived);
			StartWatcher(RegEvent_VERSA300EliteDisplayOnEventWatcher_EventArrived);
			StartWatcher(RegEvent_VERSAPRODisplayOnEventWatcher_EventArrived);
			StartWatcher(RegEvent_StackButton_Refresh_EventArrived);
			StartWatcher(RegEvent_DynamicLight_Status_EventArrived);
			StartWatcher(RegEvent_Receice_API_Event_EventArrived);
			string regKey7 = MainData.GetRegKey("LED", "CurrentAllSyncStyleIndex");
			string regKey8 = MainData.GetRegKey("LED", "CurrentAllSyncR");
			string regKey9 = MainData.GetRegKey("LED", "CurrentAllSyncG");
			string regKey10 = MainData.GetRegKey("LED", "CurrentAllSyncB");
			try
			{
				// Values are converted in order, so a bad one stops the rest. For example, a valid
				// index and red with an empty green keep the field values for green and blue. The
				// empty catch swallows the exception, and the style index falls back to its
				// initial 1.
				CurrentAllSyncStyleIndex = Convert.ToInt32(regKey7);
				CurrentAllSyncR = Convert.ToByte(regKey8);
				CurrentAllSyncG = Convert.ToByte(regKey9);
				CurrentAllSyncB = Convert.ToByte(regKey10);
			}
			catch
			{
			}
			// ML_UI_PerKey_Refresh is set to "False" before the watcher whose handler is
			// RegEvent_PerKey_UI_Refresh_EventArrived starts.
			MainData.SetRegKey("LED", "ML_UI_PerKey_Refresh", "False", Microsoft.Win32.RegistryValueKind.String);
			StartWatcher(RegEvent_PerKey_UI_Refresh_EventArrived);
			StartWatcher(RegEvent_SSimulationData_EventArrived);
			// The game-mode panel is added only when the new AmbiWindow provides one. The connect
			// panel is created when absent and has initial() called before it is placed.
			MainData.ambi_window = new AmbiWindow();
			if (MainData.ambi_window.Panel_GameMode != null)
			{
				CanvasMainGameSync.Children.Add(MainData.ambi_window.Panel_GameMode);
			}
			if (MainData.ambi_window.Panel_AmbiConnect == null)
			{
				MainData.ambi_window.Panel_AmbiConnect = new UC_Panel_AmbiConnect();
			}
			MainData.ambi_window.Panel_AmbiConnect.initial();
			CanvasMainAmbientLink.Children.Add(MainData.ambi_window.Panel_AmbiConnect);
			// Two separate panel instances are needed because a WPF element can have only one
			// parent. Adding the same panel to both Main_ABL_Devices and Ambi_ABL_Devices would
			// throw.
			if (MainData.ambi_window.Panel_AmbiMode == null)
			{
				MainData.ambi_window.Panel_AmbiMode = new UC_Panel_AmbiMode();
			}
			if (MainData.ambi_window.Panel_AmbiMode2 == null)
			{
				MainData.ambi_window.Panel_AmbiMode2 = new UC_Panel_AmbiMode();
			}
			Main_ABL_Devices.Children.Add(MainData.ambi_window.Panel_AmbiMode);
			Ambi_ABL_Devices.Children.Add(MainData.ambi_window.Panel_AmbiMode2);
			MainData.Panel_Settings = new UC_Panel_Settings();
			// initial() is called before the settings panel is added to its canvas.
			MainData.Panel_Settings.initial();
			CanvasMainMysticLightSettings.Children.Add(MainData.Panel_Settings);
			MainData.Panel_VoiceMod = new UC_Panel_VoiceMod();
			// Inserting at position 0 puts the voice panel first in the canvas's children. With
			// equal ZIndex, WPF draws it beneath the siblings declared in XAML.
			CanvasMainVoiceMod.Children.Insert(0, MainData.Panel_VoiceMod);
			// StackButton_Refresh is reset to "0" as the last step before the closing log line.
			MainData.SetRegKey("LED", "StackButton_Refresh", "0", Microsoft.Win32.RegistryValueKind.String);
			MainData.LogMessage.WriteErrLog("MainWindow End");
		}
	}
}
