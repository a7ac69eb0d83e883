/*
 * Shows a device picture for a motherboard panel and previews lighting effects on it. The
 * constructor finds the picture name for the device, then a background task downloads the picture
 * into a local cache if needed and hands it to the UI thread, which shows it or falls back to a
 * built-in image. SetStyleEffect later maps a style index to a named storyboard or style in the
 * control's resources. It recolours the shapes and starts or stops storyboards for up to three
 * areas. The cached file path set by the background task acts as the gate: until that file exists,
 * effect calls do nothing.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB;

public partial class UC_Panel_7D03_1_Z590 : UserControl
{
	/// <summary>
	/// Set once a storyboard-driven effect, Weather or a music style has been applied. The next
	/// Lighting or non-storyboard style call then first resets the three layer paths to plain red
	/// with no animation and clears the flag.
	/// </summary>
	private bool Animations;

	private Style StyleResource;

	/// <summary>
	/// One slot per area 0..2. Slots hold whichever storyboard was last started for that area, so
	/// later calls can stop it; slots can stay null when a resource lookup fails.
	/// </summary>
	private Storyboard[] Array_Storyboard;

	private List<Rectangle> listRest;

	private List<RadioButton> listRadio;

	private int SleepTime;

	/// <summary>
	/// Indexed directly by SetStyleEffect's style index, so its order must match the caller's
	/// numbering. Entries starting with "Animations" are treated as storyboard effects;
	/// "Animation_" entries are looked up as styles.
	/// </summary>
	private string[] ItemStylesName;

	private string DownloadUrl;

	/// <summary>
	/// Written by the constructor's background task and read by SetStyleEffect. Until the task sets
	/// them, the cached-file check there fails and effects are skipped.
	/// </summary>
	private string SavePath;

	private string SaveName;

	/// <summary>
	/// Used when only the fallback image is available: hides the effect layers but makes the root
	/// visible, since the constructor hid it.
	/// </summary>
	private void HiddenAnimation()
	{
		bg_Bottom.Visibility = Visibility.Hidden;
		Animation.Visibility = Visibility.Hidden;
		path_for_Andy.Visibility = Visibility.Hidden;
		bg_Cover.Visibility = Visibility.Hidden;
		LayoutRoot.Visibility = Visibility.Visible;
	}

	/// <summary>
	/// Used once the downloaded picture is loaded. It also makes the root visible, ending the
	/// hidden state set in the constructor.
	/// </summary>
	private void ShowAnimation()
	{
		bg_Bottom.Visibility = Visibility.Visible;
		Animation.Visibility = Visibility.Visible;
		path_for_Andy.Visibility = Visibility.Visible;
		bg_Cover.Visibility = Visibility.Visible;
		LayoutRoot.Visibility = Visibility.Visible;
	}

	/// <summary>
	/// Device is matched against the first field of each image-definition entry. Loading may finish
	/// asynchronously after the constructor returns.
	/// </summary>
	public UC_Panel_7D03_1_Z590(string Device)
	{
		Array_Storyboard = new Storyboard[3];
		listRest = new List<Rectangle>();
		listRadio = new List<RadioButton>();
		SleepTime = 10;
		ItemStylesName = new string[33]
		{
			"Animation_Off", "Animations_Rainbow", "Animations_Flame", "Animations_Lava", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation",
			"Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_ColorRing", "Animations_Planetary",
			"Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing",
			"Animations_RainbowDoubleflashing", "Animations_Weather", "Animations_Rainbow"
		};
		DownloadUrl = string.Empty;
		SavePath = string.Empty;
		SaveName = string.Empty;
		// The root stays hidden until ShowAnimation or HiddenAnimation runs, so the control
		// appears only after an image has been chosen.
		InitializeComponent();
		LayoutRoot.Visibility = Visibility.Hidden;
		string imageName = string.Empty;
		// Each entry is comma-separated as device, market filter, image name; the first match
		// wins. Example: "D1,,p.png" matches device D1 on any platform. "D1,X,p.png" matches only
		// when the platform MKT string contains X.
		for (int j = 0; j < DataCenter.List_Device_Image_Define.Count; j++)
		{
			string[] parts = DataCenter.List_Device_Image_Define[j].Split(new char[1] { ',' });
			if (parts[0].Equals(Device) && (parts[1] == "" || DataCenter.PlatformInfo.MKT.Contains(parts[1])))
			{
				imageName = parts[2];
				break;
			}
		}
		if (imageName != string.Empty)
		{
			// Download and file polling run off the UI thread; every change to visual elements is
			// marshalled back through the Dispatcher.
			Task.Factory.StartNew(delegate
			{
				// Synchronous Invoke so the task knows whether another caller already showed the
				// loading overlay; only the task that showed it hides it again later.
				bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
				if (!loadingisRun)
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(delegate
					{
						MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
						MainData.main_window.story.Begin();
					}));
				}
				// Picks the regional download host when either LCID equals 2052 or the home
				// geographic region is "CN"; otherwise the default host is used.
				if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
				{
					DownloadUrl = " https://updates.cn.example/autobios/product_pic/MB/" + imageName;
				}
				else
				{
					DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName;
				}
				SavePath = DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
				SaveName = imageName;
				// An existing cached file is reused, so each picture is downloaded at most once
				// unless a failed load deletes it.
				if (!File.Exists(SavePath + SaveName))
				{
					// Up to three attempts, 100 ms apart after each failure. After a success the
					// loop ends, then polls for the file up to three times at 100 ms steps, giving
					// about 300 ms for it to appear.
					for (int k = 0; k < 3; k++)
					{
						if (C_Web.Download(DownloadUrl, SavePath, SaveName))
						{
							MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
							int waitCount = 0;
							while (waitCount < 3)
							{
								if (File.Exists(SavePath + SaveName))
								{
									break;
								}
								Thread.Sleep(100);
								waitCount++;
								MainData.LogMessage.WriteErrLog("wait image create: " + waitCount);
							}
							break;
						}
						MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
						Thread.Sleep(100);
					}
				}
				// BeginInvoke queues the image update on the UI thread. The background task ends
				// without waiting for it.
				Application.Current.Dispatcher.BeginInvoke(new Action(delegate
				{
					if (File.Exists(SavePath + SaveName))
					{
						try
						{
							BitmapImage bitmapImage = new BitmapImage();
							bitmapImage.BeginInit();
							// OnLoad reads the whole bitmap during EndInit, so the file is not
							// kept open by the image afterwards.
							bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
							bitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
							bitmapImage.EndInit();
							bg.Source = bitmapImage;
							ShowAnimation();
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
							// A file that fails to decode is removed so the next construction
							// downloads it again. The deletion also sends this same callback into
							// the fallback branch below.
							try { File.Delete(SavePath + SaveName); } catch { }
						}
					}
					// Checked again rather than using else, so both a never-downloaded picture and
					// one just deleted after a load error end up on the built-in image.
					if (!File.Exists(SavePath + SaveName))
					{
						try
						{
							BitmapImage bitmapImage2 = new BitmapImage();
							bitmapImage2.BeginInit();
							bitmapImage2.CacheOption = BitmapCacheOption.OnLoad;
							bitmapImage2.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
							bitmapImage2.EndInit();
							bg.Source = bitmapImage2;
							HiddenAnimation();
						}
						catch
						{
						}
					}
					// Uses the value read before the download. If the overlay was already visible
					// when the task started, it is left for its other owner to close.
					if (!loadingisRun)
					{
						MainData.main_window.story.Stop();
						MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
					}
				}));
			});
			// Returning here skips the synchronous fallback below; the async path chooses the
			// image itself.
			return;
		}
		// No image is defined for this device, so the built-in picture is shown at once with the
		// effect layers hidden.
		try
		{
			BitmapImage bitmapImage3 = new BitmapImage();
			bitmapImage3.BeginInit();
			bitmapImage3.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
			bitmapImage3.EndInit();
			bg.Source = bitmapImage3;
			HiddenAnimation();
		}
		catch
		{
		}
	}

	/// <summary>
	/// In_Area 0..2 selects one layer path; In_AllArea applies to all three. In_StyleIndex indexes
	/// ItemStylesName, and In_ColorValue holds red, green and blue in its first three bytes. Blocks
	/// the calling thread for short SleepTime pauses.
	/// </summary>
	public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
	{
		// Does nothing until the device picture has been cached, so effects are never drawn over
		// the fallback image.
		if (!File.Exists(SavePath + SaveName))
		{
			return;
		}
		// Area 7 with style 14 is remapped to index 32 ("Animations_Rainbow"), which is the only
		// style allowed through the area guard below for areas above 2.
		if (In_Area == 7 && In_StyleIndex == 14)
		{
			In_StyleIndex = 32;
		}
		if (In_Area > 2 && In_StyleIndex != 32)
		{
			return;
		}
		// Alpha is 255 normally and 0 when the colour is pure black, so black makes the recoloured
		// shapes invisible. Layer L1 uses halfAlpha (127) in most branches.
		byte alpha = byte.MaxValue;
		byte halfAlpha = 127;
		if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
		{
			alpha = 0;
		}
		// The storyboard canvas is hidden by default; only the generic storyboard branch turns it
		// back on.
		Animation.Visibility = Visibility.Hidden;
		path_for_Andy.Visibility = Visibility.Visible;
		// IndexOf == 0 means the style name starts with "Animations", so "Animation_..." names
		// take the style branch further down.
		if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
		{
			Thread.Sleep(SleepTime);
			// Only the effects listed in the switch below carry custom colours. Flame and Lava
			// take their two colours from the main window's multi-colour table, entries 0 and 1.
			// Meteor, Stack, Energy and Marquee use In_ColorValue.
			if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
			{
				switch (ItemStylesName[In_StyleIndex])
				{
				case "Animations_Flame":
					Flame_L1_red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Flame_L1_orange.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Flame_L2_r1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Flame_L2_r2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Flame_L2_r3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Flame_L2_o1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Flame_L2_o2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Flame_L2_o3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Flame_L3_red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Flame_L3_orange.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					break;
				case "Animations_Lava":
					Lava_L1_black.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Lava_L1_red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Lava_L2_black.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Lava_L2_red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Lava_L2_red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Lava_L2_red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					Lava_L3_black.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					Lava_L3_red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					break;
				case "Animations_Meteor":
					Meteor_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Meteor_L2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Meteor_L2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Meteor_L2_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Meteor_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					break;
				case "Animations_Stack":
					Stack_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Stack_L2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Stack_L2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Stack_L2_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Stack_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					break;
				case "Animations_Energy":
					Energy_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					break;
				case "Animations_JCORSAIR_Marquee":
					Marquee_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Marquee_L2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Marquee_L2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Marquee_L2_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Marquee_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					break;
				}
			}
			// Lighting runs per-area storyboards named "<style>_0", "<style>_1" and "<style>_2"
			// instead of one shared storyboard.
			if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
			{
				// Clears any animated state left from an earlier effect: stops every stored
				// storyboard and gives the three layers a static red fill with the no-animation
				// style. The Tag goes to Stop before the style swap and to Start after it.
				if (Animations)
				{
					for (int i = 0; i < Array_Storyboard.Length; i++)
					{
						if (Array_Storyboard[i] != null)
						{
							Array_Storyboard[i].Stop();
						}
					}
					path_for_Andy_L1.Tag = "Stop";
					path_for_Andy_L2.Tag = "Stop";
					path_for_Andy_L3.Tag = "Stop";
					path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(halfAlpha, 255, 0, 0));
					path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
					path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
					path_for_Andy_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
					path_for_Andy_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
					path_for_Andy_L3.Style = TryFindResource("Animation_NoAnimation") as Style;
					path_for_Andy_L1.Tag = "Start";
					path_for_Andy_L2.Tag = "Start";
					path_for_Andy_L3.Tag = "Start";
					Animations = false;
				}
				// For all areas each slot is replaced by a fresh lookup. A missing resource leaves
				// the slot null, and that area simply shows nothing new.
				if (In_AllArea)
				{
					for (int j = 0; j < Array_Storyboard.Length; j++)
					{
						Array_Storyboard[j] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + j) as Storyboard;
						if (Array_Storyboard[j] != null)
						{
							Array_Storyboard[j].Begin();
						}
					}
				}
				else if (In_Area > -1)
				{
					// Only areas 0..2 set a Tag. A negative In_Area skips this branch; any
					// other goes on to index Array_Storyboard with it, which throws outside 0..2.
					switch (In_Area)
					{
					case 0:
						path_for_Andy_L1.Tag = "Stop";
						break;
					case 1:
						path_for_Andy_L2.Tag = "Stop";
						break;
					case 2:
						path_for_Andy_L3.Tag = "Stop";
						break;
					}
					Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
					if (Array_Storyboard[In_Area] != null)
					{
						Array_Storyboard[In_Area].Begin();
					}
				}
			}
			else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
			{
				for (int k = 0; k < Array_Storyboard.Length; k++)
				{
					Array_Storyboard[k] = TryFindResource("Animations_Rainbow_" + k) as Storyboard;
					if (Array_Storyboard[k] != null)
					{
						Array_Storyboard[k].Begin();
					}
				}
			}
			else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
			{
				// Weather shows a fixed orange on all three layers with no storyboard, and ignores
				// the input colour except for the black-means-transparent alpha.
				Animations = true;
				for (int l = 0; l < Array_Storyboard.Length; l++)
				{
					if (Array_Storyboard[l] != null)
					{
						Array_Storyboard[l].Stop();
					}
				}
				Thread.Sleep(SleepTime);
				// The style is fetched before the Tag reset. It is only applied, and Tag set back
				// to Start, when the lookup succeeds; otherwise the layers stay tagged Stop.
				StyleResource = TryFindResource("Animation_NoAnimation") as Style;
				path_for_Andy_L1.Tag = "Stop";
				path_for_Andy_L2.Tag = "Stop";
				path_for_Andy_L3.Tag = "Stop";
				Thread.Sleep(SleepTime);
				path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(halfAlpha, 255, 148, 18));
				path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 148, 18));
				path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 148, 18));
				if (StyleResource != null)
				{
					path_for_Andy_L1.Style = StyleResource;
					path_for_Andy_L2.Style = StyleResource;
					path_for_Andy_L3.Style = StyleResource;
					path_for_Andy_L1.Tag = "Start";
					path_for_Andy_L2.Tag = "Start";
					path_for_Andy_L3.Tag = "Start";
				}
			}
			else
			{
				// Generic storyboard effects use only slot 0 and a storyboard named exactly like
				// the style. All slots are stopped first so no per-area storyboard keeps running
				// underneath.
				Animations = true;
				for (int m = 0; m < Array_Storyboard.Length; m++)
				{
					if (Array_Storyboard[m] != null)
					{
						Array_Storyboard[m].Stop();
					}
				}
				Thread.Sleep(SleepTime);
				Animation.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
			}
		}
		else
		{
			// Non-"Animations" names are XAML styles applied to the layer paths. A failed lookup
			// gives null, and the branches below then change only fills and Tags.
			StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
			// Same reset as in the Lighting branch: leaving a storyboard effect returns all layers
			// to static red before the new style is applied.
			if (Animations)
			{
				for (int n = 0; n < Array_Storyboard.Length; n++)
				{
					if (Array_Storyboard[n] != null)
					{
						Array_Storyboard[n].Stop();
					}
				}
				path_for_Andy_L1.Tag = "Stop";
				path_for_Andy_L2.Tag = "Stop";
				path_for_Andy_L3.Tag = "Stop";
				path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(halfAlpha, 255, 0, 0));
				path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
				path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
				path_for_Andy_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
				path_for_Andy_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
				path_for_Andy_L3.Style = TryFindResource("Animation_NoAnimation") as Style;
				path_for_Andy_L1.Tag = "Start";
				path_for_Andy_L2.Tag = "Start";
				path_for_Andy_L3.Tag = "Start";
				Animations = false;
			}
			// Music styles always cover all three areas and set the flag, so the next style change
			// resets the layers first.
			if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
			{
				Animations = true;
				In_AllArea = true;
			}
			// Every storyboard is stopped and every layer is recoloured with the input colour. The
			// short sleep sits between tagging Stop and applying the new fill and style.
			if (In_AllArea)
			{
				for (int index = 0; index < Array_Storyboard.Length; index++)
				{
					if (Array_Storyboard[index] != null)
					{
						Array_Storyboard[index].Stop();
					}
				}
				path_for_Andy_L1.Tag = "Stop";
				path_for_Andy_L2.Tag = "Stop";
				path_for_Andy_L3.Tag = "Stop";
				Thread.Sleep(SleepTime);
				path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(halfAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					path_for_Andy_L1.Style = StyleResource;
					path_for_Andy_L2.Style = StyleResource;
					path_for_Andy_L3.Style = StyleResource;
					path_for_Andy_L1.Tag = "Start";
					path_for_Andy_L2.Tag = "Start";
					path_for_Andy_L3.Tag = "Start";
				}
			}
			else
			{
				// A negative area with no all-area request has no layer to update, so the call
				// ends after the reset above.
				if (In_Area <= -1)
				{
					return;
				}
				// Only this area's storyboard is stopped, so other areas keep running their
				// effects.
				if (Array_Storyboard[In_Area] != null)
				{
					Array_Storyboard[In_Area].Stop();
				}
				switch (In_Area)
				{
				case 0:
					// Area 0 maps to layer L1 with half alpha, as in the all-area branch; areas 1
					// and 2 map to L2 and L3 at full alpha.
					path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(halfAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						path_for_Andy_L1.Tag = "Stop";
						Thread.Sleep(SleepTime);
						path_for_Andy_L1.Style = StyleResource;
						path_for_Andy_L1.Tag = "Start";
					}
					break;
				case 1:
					path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						path_for_Andy_L2.Tag = "Stop";
						Thread.Sleep(SleepTime);
						path_for_Andy_L2.Style = StyleResource;
						path_for_Andy_L2.Tag = "Start";
					}
					break;
				case 2:
					path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						path_for_Andy_L3.Tag = "Stop";
						Thread.Sleep(SleepTime);
						path_for_Andy_L3.Style = StyleResource;
						path_for_Andy_L3.Tag = "Start";
					}
					break;
				}
			}
		}
	}
}
