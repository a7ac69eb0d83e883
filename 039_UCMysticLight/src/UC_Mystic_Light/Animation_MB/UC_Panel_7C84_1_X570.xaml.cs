/*
 * Shows a board picture with five clickable zones and previews lighting effects on three zone
 * shapes. The constructor picks an image name for the device from the DataCenter definition list,
 * then on a worker task downloads the image into a local cache if it is absent and, back on the
 * dispatcher, shows it with its zones, or falls back to a built-in picture without them. Radio
 * buttons report hover and check through MainData index fields and the three callbacks, and the
 * public Set*Style methods read those same fields to light the matching rectangle. SetStyleEffect
 * acts only once a downloaded image exists; it swaps Storyboards or Styles on ML, JRGB1 and JRGB2,
 * and uses the Animations flag to know when a board-wide storyboard must be reset first.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
	/// <summary>
	/// UC_Panel_7C84_1_X570.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Panel_7C84_1_X570 : UserControl
	{


		public UC_Panel_7C84_1_X570(string Device)
		{
			// Must run before any named element such as LayoutRoot, bg or Rect1 is touched, since
			// those fields are set by it.
			InitializeComponent();

			// Kept hidden until HiddenAnimation or ShowAnimation sets it visible, so no half-built
			// panel flashes while the image loads.
			LayoutRoot.Visibility = Visibility.Hidden;

			string imageName= string.Empty;

			// Each entry is split on commas as device, market filter and image file. The first
			// entry whose device equals Device and whose filter is empty or contained in MKT wins.
			// For example, "X,,a.png" matches X on every market.
			for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
			{
				string[] spiltDevice = DataCenter.List_Device_Image_Define[i].Split(',');

				if (spiltDevice[0].Equals(Device))
				{
					if (spiltDevice[1] == "" || DataCenter.PlatformInfo.MKT.Contains(spiltDevice[1]))
					{
						imageName = spiltDevice[2];
						break;
					}
				}
			}

			if (imageName != string.Empty)
			{
				// Runs on a worker task so the download, retries and sleeps below do not block the
				// UI thread; every UI access inside goes through the dispatcher.
				Task.Factory.StartNew(() =>
				{
					// Records whether the loading canvas was already showing. Only when it was not
					// does this code show it here and hide it again at the end, so another
					// loader's spinner is left alone.
					bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible) ? true : false));

					if (!loadingisRun)
					{
						Application.Current.Dispatcher.BeginInvoke(new Action(delegate
						{
							MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
							MainData.main_window.story.Begin();
						}));
					}

					// When either LCID equals 0x0804 or the home region is "CN", the first host is
					// used; otherwise the second is.
					if (DataCenter.PlatformInfo.OS_LCID == 0x0804 ||
						DataCenter.PlatformInfo.DisplayLCID == 0x0804 ||
						GlobalizationPreferences.HomeGeographicRegion == "CN")
					{
						DownloadUrl = " https://liveupdate.cn.example/autobios/pelravel_product_pic/MB/" + imageName;
					}
					else
					{
						DownloadUrl = " https://liveupdate.example/autobios/pelravel_product_pic/MB/" + imageName;
					}

					SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";

					SaveName = imageName;

					// A cached file skips the download entirely, so a file already on disk is
					// reused on every later construction.
					if (!File.Exists(SavePath + SaveName))
					{
						// Up to three download attempts with 100 ms between failures. After a
						// success, the file's existence is polled up to three times at 100 ms
						// before giving up; a missing file then falls to the built-in picture
						// below.
						for (int i = 0; i < 3; i++)
						{

							if (C_Web.Download(DownloadUrl, SavePath, SaveName))
							{
								MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

								for (int check = 0; check < 3; check++)
								{
									if (!File.Exists(SavePath + SaveName))
									{
										Thread.Sleep(100);
										MainData.LogMessage.WriteErrLog("wait image create: " + (check + 1).ToString());
									}
									else
									{
										break;
									}
								}

								break;
							}
							else
							{
								MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
								Thread.Sleep(100);
							}
						}

					}

					// Back on the dispatcher, because bg and the zone panels belong to the UI
					// thread.
					Application.Current.Dispatcher.BeginInvoke(new Action(delegate
					{

						if (File.Exists(SavePath + SaveName))
						{
							try
							{
								BitmapImage image = new BitmapImage();
								image.BeginInit();
								// OnLoad reads the whole file at EndInit and keeps no handle open,
								// which lets the File.Delete in the catch remove a file that
								// failed to decode.
								image.CacheOption = BitmapCacheOption.OnLoad;
								image.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
								image.EndInit();
								bg.Source = image;
								ShowAnimation();
							}
							catch (Exception ex)
							{
								MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
								// Deleting a bad file makes the next check fall through to the
								// built-in image, makes SetStyleEffect return early, and lets a
								// later construction download the file again.
								try { File.Delete(SavePath + SaveName); } catch { }
							}
						}
						if (!File.Exists(SavePath + SaveName))
						{
							// No file from the download, or a bad one removed above: the built-in
							// picture is shown without zone shapes or radio buttons.
							try
							{
								BitmapImage image = new BitmapImage();
								image.BeginInit();
								image.CacheOption = BitmapCacheOption.OnLoad;
								image.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
								image.EndInit();
								bg.Source = image;
								HiddenAnimation();
							}
							catch { }
						}

						// Uses the flag captured on the worker thread, so the spinner is stopped
						// only if this task started it.
						if (!loadingisRun)
						{
							MainData.main_window.story.Stop();
							MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Hidden;
						}

					}));

				});
			}
			else
			{
				// No definition matched the device, so the built-in picture is shown at once on
				// the UI thread and the zones stay hidden; SavePath and SaveName stay empty, so
				// SetStyleEffect will return early.
				try
				{
					BitmapImage image = new BitmapImage();
					image.BeginInit();
					image.CacheOption = BitmapCacheOption.OnLoad;
					image.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
					image.EndInit();
					bg.Source = image;
					HiddenAnimation();
				}
				catch { }
			}


			// The two lists are index-aligned: rectangle i is the highlight for radio button i,
			// and the Tag i set below is what the mouse handlers turn back into that index.
			listRest.Add(Rect1);
			listRest.Add(Rect2);
			listRest.Add(Rect3);
			listRest.Add(Rect4);
			listRest.Add(Rect5);
			listRadio.Add(MysticLight);
			listRadio.Add(JEXTRGB1);
			listRadio.Add(JEXTRGB2);
			listRadio.Add(JRAINBOW1);
			listRadio.Add(JRAINBOW2);

			for (int i = 0; i < listRadio.Count; i++)
			{
				listRadio[i].Tag = i.ToString();
				listRadio[i].MouseEnter += UC_Panel_7C84_1_X570_MouseEnter;
				listRadio[i].MouseLeave += UC_Panel_7C84_1_X570_MouseLeave;
				listRadio[i].Checked += UC_Panel_7C84_1_X570_Checked;
			}


		}

		/// <summary>
		/// Maps each button name to the same 0 to 4 index as its list position, stores it in
		/// MainData and then calls CheckedCallback, which must be assigned before any button is
		/// checked.
		/// </summary>
		private void UC_Panel_7C84_1_X570_Checked(object sender, RoutedEventArgs e)
		{
			switch ((sender as RadioButton).Name)
			{
				case "MysticLight":
					MainData.iCheckedCallBackIndex = 0;
					CheckedCallback();
					break;
				case "JEXTRGB1":
					MainData.iCheckedCallBackIndex = 1;
					CheckedCallback();
					break;
				case "JEXTRGB2":
					MainData.iCheckedCallBackIndex = 2;
					CheckedCallback();
					break;
				case "JRAINBOW1":
					MainData.iCheckedCallBackIndex = 3;
					CheckedCallback();
					break;
				case "JRAINBOW2":
					MainData.iCheckedCallBackIndex = 4;
					CheckedCallback();
					break;
			}

		}

		private void UC_Panel_7C84_1_X570_MouseLeave(object sender, MouseEventArgs e)
		{
			// The index is stored before the callback runs, because SetMouseLeaveStyle reads this
			// same MainData field.
			MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
			MouseLeaveCallback();
		}

		private void UC_Panel_7C84_1_X570_MouseEnter(object sender, MouseEventArgs e)
		{
			MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
			MouseEnterCallback();
		}

		/// <summary>
		/// Raises the hovered zone's highlight to 0.2. It relies on MainData.iEnterCallBackIndex
		/// being a valid 0 to 4 index.
		/// </summary>
		public void SetMouseEnterStyle()
		{
			listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
		}

		public void SetMouseLeaveStyle()
		{
			// A checked zone keeps a faint 0.1 highlight after the pointer leaves, while an
			// unchecked one goes fully clear.
			if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
			{
				listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
			}
			else
			{
				listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
			}

		}

		/// <summary>
		/// Checks the button at the stored index and clears every highlight. Checking one radio
		/// button in a group unchecks the others.
		/// </summary>
		public void SetCheckedStyle()
		{
			listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
			foreach (Rectangle item in listRest)
			{
				item.Opacity = 0;
			}
		}

		/// <summary>
		/// 滑鼠進入事件回呼
		/// </summary>
		public Func<object> MouseEnterCallback { get; set; }

		/// <summary>
		/// 滑鼠離開事件回呼
		/// </summary>
		public Func<object> MouseLeaveCallback { get; set; }

		/// <summary>
		/// 選中變更時回呼
		/// </summary>
		public Func<object> CheckedCallback { get; set; }


		/// <summary>
		/// Resets the panel to nothing highlighted and nothing checked.
		/// </summary>
		public void ClearAllRect()
		{
			foreach (Rectangle item in listRest)
			{
				item.Opacity = 0;
			}

			foreach (RadioButton item in listRadio)
			{
				item.IsChecked = false;
			}
		}



		#region 新的使用方式

		/// <summary>
		/// True while a board-wide storyboard or a music style last ran. The next call then stops
		/// all storyboards and puts the three zones back on red with no animation before applying
		/// the new effect.
		/// </summary>
		private bool Animations = false;
		private System.Windows.Style StyleResource = null;
		/// <summary>
		/// One slot per zone, as used by SetStyleEffect: 0 for ML, 1 for JRGB1 and 2 for JRGB2.
		/// Slot 0 also holds a board-wide storyboard.
		/// </summary>
		private Storyboard[] Array_Storyboard = new Storyboard[3];
		private List<Rectangle> listRest = new List<Rectangle>();
		private List<RadioButton> listRadio = new List<RadioButton>();

		/// <summary>
		/// Milliseconds slept on the calling thread between stopping and restarting effects in
		/// SetStyleEffect.
		/// </summary>
		int SleepTime = 10;

		/// <summary>
		/// Indexed by In_StyleIndex, so an index outside 0 to 29 throws. A name starting with
		/// "Animations" takes the storyboard path in SetStyleEffect; any other name is looked up as
		/// a Style. Several indexes share one resource name.
		/// </summary>
		string[] ItemStylesName = {
			"Animation_Off",            // 參考 Style 沒了 (因為關閉是以 Animations 方式那直接暴力)
			"Animations_ColorRing",    // Animations           0/0
			"Animations_Meteor",       // Animations           1/1
			"Animations_Stack",        // Animations           2/2
			"Animation_Breathing",     // Style                0/0/0
			"Animation_Flashing",      // Style                0/1/2
			"Animation_Doubleflashing",// Style                1/2
			"Animation_NoAnimation",   // Style                
			"Animations_Lighting",     // Animations           0/1/2
			"Animation_CPUTemp",        // Style
			"Animation_Random",
			"Animation_MusicPOP",      // Style/Animations
			"Animation_MusicPOP",      // Style/Animations
			"Animation_Music",         // Style/Animations
			"Animation_MusicPOP",      // Style/Animations
			"Animation_Music",         // Style/Animations
			"Animations_Planetary",    // Animations           2/2
			"Animations_DoubleMeteor", // Animations           2/2
			"Animations_Energy",       // Animations           2/2
			"Animations_JCORSAIR_Blink",
			"Animations_JCORSAIR_Clock",
			"Animations_JCORSAIR_ColorPulse",
			"Animations_JCORSAIR_ColorShift",
			"Animations_JCORSAIR_ColorWave",
			"Animations_JCORSAIR_Marquee",
			"Animations_JCORSAIR_RainbowWave",
			"Animations_JCORSAIR_Visor",        // Animations           乾脆都用 / 後面有新增 JRAINBOW 先用這個方式
			"Animations_RainbowFlashing",        // Animations           乾脆都用 / 後面有新增 JRAINBOW 先用這個方式
			"Animations_RainbowDoubleflashing",        // Animations           乾脆都用 / 後面有新增 JRAINBOW 先用這個方式
			"Animations_ColorRing"     // Default
		};




		/// <summary>
		/// Shows the picture alone, without the style, animation and radio layers, for the built-in
		/// image.
		/// </summary>
		private void HiddenAnimation()
		{
			BasicStyle.Visibility = Visibility.Hidden;
			Animation.Visibility = Visibility.Hidden;
			Radio.Visibility = Visibility.Hidden;
			LayoutRoot.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Shows the picture with all zone layers, used once the downloaded image has loaded.
		/// </summary>
		private void ShowAnimation()
		{
			BasicStyle.Visibility = Visibility.Visible;
			Animation.Visibility = Visibility.Visible;
			Radio.Visibility = Visibility.Visible;
			LayoutRoot.Visibility = Visibility.Visible;
		}

		string DownloadUrl = string.Empty;
		string SavePath = string.Empty;
		string SaveName = string.Empty;

		/// <summary>
		/// 設定風格及小區域的色碼
		/// </summary>
		/// <param name="In_AllArea">全部區域</param>
		/// <param name="In_Area">ML/J</param>
		public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
		{

			// Returns at once while no downloaded image is cached, including before the worker
			// sets SavePath and SaveName, because File.Exists on an empty path is false.
			if (!File.Exists(SavePath + SaveName))
			{
				return;
			}

			// Only areas 0 to 2 exist, matching the three storyboard slots and the ML, JRGB1 and
			// JRGB2 shapes.
			if (In_Area > 2)
			{
				return;
			}

			// Pure black turns into a fully transparent fill. For example, {0,0,0} gives ARGB
			// (0,0,0,0) and {255,0,0} gives (255,255,0,0). In_ColorValue needs at least three
			// bytes.
			byte TransparentValue = byte.MaxValue;

			if (In_ColorValue[0] == 0 &&
				In_ColorValue[1] == 0 &&
				In_ColorValue[2] == 0)
			{
				TransparentValue = 0;
			}

			// The board-wide animation layer is hidden first; only the board-wide branch below
			// shows it again.
			Animation.Visibility = System.Windows.Visibility.Hidden;

			// A prefix test: "Animations_Meteor" at index 2 gives 0 and takes this branch, while
			// "Animation_Breathing" at index 4 gives -1 and takes the Style branch.
			if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)  // 特效改用特例來處理
			{
				Thread.Sleep(SleepTime);
				if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") &&
					!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
					)
				{
					// These storyboards animate fixed copies of the zone shapes, so the chosen
					// colour is painted onto those copies before the storyboard starts.
					switch (ItemStylesName[In_StyleIndex])  // Meteor, Stack 風格需要改色才行
					{
						case "Animations_Meteor":
							ML2.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB1_Copy1.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB2_Copy1.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_Stack":
							ML3.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB1_Copy2.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB2_Copy2.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_Energy":
							ML7.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB1_Copy6.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB2_Copy6.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_JCORSAIR_Marquee":
							ML14.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB1_Copy13.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							JRGB2_Copy13.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
					}
				}

				if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
					ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") // 彩虹特效可以改變基色 後續其他新加入的特效不可直接用Default方式 
					)
				{
					// Undoes a board-wide effect by stopping every slot and setting red fills and
					// the no-animation style. The Tags switch to "Stop" before the change and to
					// "Start" after it.
					if (Animations)
					{
						for (int i = 0; i < Array_Storyboard.Length; i++)
						{
							if (Array_Storyboard[i] != null)
							{
								Array_Storyboard[i].Stop();
							}
						}

						JRGB1.Tag = "Stop";
						ML.Tag = "Stop";
						JRGB2.Tag = "Stop";
						JRGB1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
						ML.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
						JRGB2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

						//改成快速設定為Normal
						JRGB1.Style = TryFindResource("Animation_NoAnimation") as System.Windows.Style;
						ML.Style = TryFindResource("Animation_NoAnimation") as System.Windows.Style;
						JRGB2.Style = TryFindResource("Animation_NoAnimation") as System.Windows.Style;

						JRGB1.Tag = "Start";
						ML.Tag = "Start";
						JRGB2.Tag = "Start";
						Animations = false;
					}


					// For all areas, each slot loads the storyboard named after the style plus
					// "_0", "_1" or "_2" and starts any that exist.
					if (In_AllArea)
					{
						for (int i = 0; i < Array_Storyboard.Length; i++)
						{
							Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;
							if (Array_Storyboard[i] != null)
							{
								Array_Storyboard[i].Begin();
							}
						}
					}
					else if (In_Area > -1)
					{

						switch (In_Area)
						{
							case 0:
								ML.Tag = "Stop";
								break;
							case 1:
								JRGB1.Tag = "Stop";
								break;
							case 2:
								JRGB2.Tag = "Stop";
								break;
						}

						// A negative In_Area skips this path, as it would fail here.
						Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as System.Windows.Media.Animation.Storyboard;
						if (Array_Storyboard[In_Area] != null)
						{
							Array_Storyboard[In_Area].Begin();
						}
					}

				}
				else // 以上都不符合使用Rainbow作為基底
				{
					if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
					{
						for (int i = 0; i < Array_Storyboard.Length; i++)
						{
							Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;
							if (Array_Storyboard[i] != null)
							{
								Array_Storyboard[i].Begin();
							}
						}
					}
					else // 又分做 Style 與 Animations 一個顯示 Style * 3 一個整體特效顯示
					{
						// Board-wide path: all per-zone storyboards stop, the animation layer is
						// shown, and a storyboard named exactly like the style goes into slot 0.
						// The flag makes the next call reset the zones.
						Animations = true;
						for (int i = 0; i < Array_Storyboard.Length; i++)
						{
							if (Array_Storyboard[i] != null)
							{
								Array_Storyboard[i].Stop();
							}
						}
						Thread.Sleep(SleepTime);

						Animation.Visibility = System.Windows.Visibility.Visible;

						Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
						if (Array_Storyboard[0] != null)
						{
							Array_Storyboard[0].Begin();
						}
					}

				}
			}
			else  // 無特效、參考等等放這邊
			{

				// Stays null when no Style has the name, and then the fills below change but the
				// zones keep their current style.
				StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

				if (Animations)
				{
					for (int i = 0; i < Array_Storyboard.Length; i++)
					{
						if (Array_Storyboard[i] != null)
						{
							Array_Storyboard[i].Stop();
						}
					}

					JRGB1.Tag = "Stop";
					ML.Tag = "Stop";
					JRGB2.Tag = "Stop";
					JRGB1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
					ML.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
					JRGB2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

					//改成快速設定為Normal
					JRGB1.Style = TryFindResource("Animation_NoAnimation") as System.Windows.Style;
					ML.Style = TryFindResource("Animation_NoAnimation") as System.Windows.Style;
					JRGB2.Style = TryFindResource("Animation_NoAnimation") as System.Windows.Style;

					JRGB1.Tag = "Start";
					ML.Tag = "Start";
					JRGB2.Tag = "Start";
					Animations = false;
				}

				// Music styles are applied to all three zones and marked as animated, so the next
				// call resets them the way a board-wide effect is reset.
				if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
					ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))  // 這兩個風格只是用 style 參考 但要想辦法讓他可以正常循環特效
				{
					Animations = true;
					In_AllArea = true;
				}


				// Stops every storyboard, paints the same colour on all three zones and applies
				// the style, with a short sleep between stopping and repainting.
				if (In_AllArea)
				{
					for (int i = 0; i < Array_Storyboard.Length; i++)
					{
						if (Array_Storyboard[i] != null)
						{
							Array_Storyboard[i].Stop();
						}
					}

					JRGB1.Tag = "Stop";
					ML.Tag = "Stop";
					JRGB2.Tag = "Stop";
					Thread.Sleep(SleepTime);
					JRGB1.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					ML.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					JRGB2.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						JRGB1.Style = StyleResource;
						ML.Style = StyleResource;
						JRGB2.Style = StyleResource;
						JRGB1.Tag = "Start";
						ML.Tag = "Start";
						JRGB2.Tag = "Start";
					}
				}
				else if (In_Area > -1)
				{
					// Only the chosen zone's storyboard stops; the others keep running. That zone
					// then gets the new colour and, when a style was found, the new style.
					if (Array_Storyboard[In_Area] != null)
					{
						Array_Storyboard[In_Area].Stop();
					}
					switch (In_Area)
					{
						case 0:
							ML.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							if (StyleResource != null)
							{
								ML.Tag = "Stop";
								Thread.Sleep(SleepTime);
								ML.Style = StyleResource;
								ML.Tag = "Start";
							}
							break;
						case 1:
							JRGB1.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							if (StyleResource != null)
							{
								JRGB1.Tag = "Stop";
								Thread.Sleep(SleepTime);
								JRGB1.Style = StyleResource;
								JRGB1.Tag = "Start";
							}
							break;
						case 2:
							JRGB2.Fill = new SolidColorBrush(Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							if (StyleResource != null)
							{
								JRGB2.Tag = "Stop";
								Thread.Sleep(SleepTime);
								JRGB2.Style = StyleResource;
								JRGB2.Tag = "Start";
							}
							break;
					}

				}

			}

		}

		#endregion
	}
}
