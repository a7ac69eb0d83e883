/*
 * A WPF panel that shows a motherboard picture with four light-zone layers (L1 to L4) and plays or
 * applies lighting styles over them. The constructor picks a picture name for the device from
 * DataCenter's image list. It then downloads that picture on a background task unless it is
 * already on disk, and shows it on the UI thread, or falls back to a built-in picture and hides
 * the overlay layers. SetStyleEffect then drives the layers: names starting with "Animations" run
 * Storyboard resources, while other names apply a Style resource and RGB fill to the layer paths.
 * The Animations flag and Array_Storyboard carry state between calls, so each call first clears
 * what the previous style left running.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.Globalization;
using Windows.System.UserProfile;
using Colors = System.Windows.Media.Colors;

namespace UC_Mystic_Light.Animation_MB
{
	/// <summary>
	/// UC_Panel_7D07_1_Z590.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Panel_7D07_1_Z590 : UserControl
	{
		#region Global variable
		/// <summary>
		/// Set after a storyboard-driven or music style is applied. When it is true, the next
		/// Lighting or direct-style call stops all storyboards and resets the layer paths to red
		/// with the Animation_NoAnimation style before applying its own settings.
		/// </summary>
		private bool Animations = false;
		/// <summary>
		/// Last Style looked up by name; it stays null when the resource is missing, and then the
		/// layer paths keep their current Style.
		/// </summary>
		private Style StyleResource = null;
		/// <summary>
		/// Four slots: Lighting fills slot N with the storyboard "&lt;name&gt;_N" for area N, and
		/// the general animation path uses only slot 0. Every reset loop stops whichever slots are
		/// non-null.
		/// </summary>
		Storyboard[] Array_Storyboard = new Storyboard[4];
		private System.Collections.Generic.List<Rectangle> listRest = new System.Collections.Generic.List<Rectangle>();
		private System.Collections.Generic.List<RadioButton> listRadio = new System.Collections.Generic.List<RadioButton>();
		/// <summary>
		/// Milliseconds that SetStyleEffect blocks its calling thread between steps.
		/// </summary>
		private int SleepTime = 10;
		/// <summary>
		/// Indexed by the style index given to SetStyleEffect (30 entries, 0 to 29). Several
		/// indices share a name: 11, 12 and 14 are MusicPOP, 13 and 15 are Music, and 1 and 29 are
		/// both Animations_Rainbow.
		/// </summary>
		private string[] ItemStylesName = new string[]
			{ "Animation_Off",
		"Animations_Rainbow",
		"Animations_Meteor",
		"Animations_Stack",
		"Animation_Breathing",
		"Animation_Flashing",
		"Animation_Doubleflashing",
		"Animation_NoAnimation",
		"Animations_Lighting",
		"Animation_CPUTemp",
		"Animation_Random",
		"Animation_MusicPOP",
		"Animation_MusicPOP",
		"Animation_Music",
		"Animation_MusicPOP",
		"Animation_Music",
		"Animations_ColorRing",
		"Animations_Planetary",
		"Animations_DoubleMeteor",
		"Animations_Energy",
		"Animations_JCORSAIR_Blink",
		"Animations_JCORSAIR_Clock",
		"Animations_JCORSAIR_ColorPulse",
		"Animations_JCORSAIR_ColorShift",
		"Animations_JCORSAIR_ColorWave",
		"Animations_JCORSAIR_Marquee",
		"Animations_JCORSAIR_Visor",
		"Animations_RainbowFlashing",
		"Animations_RainbowDoubleflashing",
		"Animations_Rainbow"
		};
		#endregion
		/// <summary>
		/// Written by the constructor's background task and read by SetStyleEffect. Together,
		/// SavePath plus SaveName is the downloaded picture's full path, and both stay empty when
		/// the device has no matching picture.
		/// </summary>
		private string DownloadUrl = string.Empty;
		private string SavePath = string.Empty;
		private string SaveName = string.Empty;
		/// <summary>
		/// Device is compared with the first comma-separated field of each image definition. The
		/// constructor returns before any download finishes, so the picture and the layer
		/// visibility settle later on the UI thread.
		/// </summary>
		public UC_Panel_7D07_1_Z590(string Device)
		{
			InitializeComponent();
			
			// Kept hidden until HiddenAnimation or ShowAnimation runs, so the layers never show
			// over an unloaded background.
			this.LayoutRoot.Visibility = Visibility.Hidden;
            /******
						   * 在最底層新增讀取 Model no 底圖
						   */
            string imageName = string.Empty;
            // The first entry that matches both the device and the market wins. Each entry is read
            // as "device,market,imageName", so a matching entry needs at least three fields.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
				string[] item = DataCenter.List_Device_Image_Define[i].Split(',');

				if(item[0].Equals(Device))
                {
					// An empty market field matches any platform. Otherwise the market text must
					// appear inside PlatformInfo.MKT: for example, a field of "X" matches an MKT
					// of "AXB".
					if (item[1] == "" || DataCenter.PlatformInfo.MKT.Contains(item[1]))
					{//需要符合Mkt需求則切換圖片
						imageName = item[2];
						break;//迴圈跳出
					}
				}

            }
			//如果有指定底圖則執行
			if(imageName != string.Empty)
			{
				// Network and file waits run off the UI thread. Every touch of a WPF element is
				// marshalled back through the Dispatcher.
				Task.Factory.StartNew(() => {
					// Invoke waits for the UI thread, so loadingisRun reflects the loading canvas
					// before this task changes it. This task hides the canvas at the end only if
					// it was the one that showed it.
					bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
					if (!loadingisRun)//如果loading畫面還沒有執行就要設定為顯示
					{
						Application.Current.Dispatcher.BeginInvoke(new Action(() => {
							MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
							MainData.main_window.story.Begin();
						}));
					}
					//依照語系進入不同圖片下載站台
					if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
					{
						// A code of 2052 in either the OS or the display LCID, or a home region of
						// "CN", picks the first host. Every other case uses the second.
						DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/"+ imageName;
					}
					else
					{
						DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
					}
					//路徑是程式內建存放的位置
					SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Control Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
					// An existing file with this name is reused as is, with no size or content
					// check.
					SaveName = imageName;
					//如果不存在就下載，有存在就不執行，這邊不需要做複雜的比對，只要檔名相同即不執行
					if (!System.IO.File.Exists(SavePath + SaveName))
					{
						// Up to three download attempts, with 100 ms between failures. After three
						// failures the file is still missing, and the UI step below falls back to
						// the built-in picture.
						for(int i = 0; i < 3; i ++)
						{
							if(C_Web.Download(DownloadUrl, SavePath, SaveName) == true)
							{
								MainData.LogMessage.WriteErrLog("Download Image Success: "+ SavePath + SaveName);
								//這邊是為了確保圖片有被完全下載成功並且顯示，會偵測圖片是否產生，超過timeout值還是沒出現還是不應為，則跳出
								for(int j = 0; j < 3; j ++)
								{
									// After a reported success, waits up to 3 × 100 ms for the
									// file to appear. It carries on either way, and the UI step
									// checks again.
									if (System.IO.File.Exists(SavePath + SaveName))
									{
										break;//如果檔案已經存在才跳出
									}
									else//如果檔案沒有存在，持續等待
									{
										Thread.Sleep(100);
										MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
									}

								}
								break;//無論有沒有檔案都跳出
							}
							else//如果圖片下載失敗就會進到這邊的迴圈等待繼續下載第i次
							{
								MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
								Thread.Sleep(100);
							}
						}
						
					}
					//執行ui thread
					Application.Current.Dispatcher.BeginInvoke(new Action(() => {

						// Runs on the UI thread once the task finishes. A file that exists but
						// fails to decode is handled by the catch below.
						if (System.IO.File.Exists(SavePath + SaveName))
						{
							try
							{
								BitmapImage bitmap = new BitmapImage();
								//建立讀取的junp點
								bitmap.BeginInit();
								// OnLoad reads the whole file during EndInit. That lets the catch
								// below delete the file, and any decode error surfaces here.
								bitmap.CacheOption = BitmapCacheOption.OnLoad;
								bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
								//結束jump
								bitmap.EndInit();
								//設定圖片
								bg.Source = bitmap;
								ShowAnimation();
							}
							catch (Exception e)
							{
								MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + e.Message);
								// Deleting the broken file makes the next check take the fallback
								// branch, and it makes SetStyleEffect return early. A later run
								// will download the picture again.
								try { System.IO.File.Delete(SavePath + SaveName); } catch { }
							}
						}
						// Checked again rather than using else, so the fallback also covers the
						// case where the load above failed and deleted the file.
						if (!System.IO.File.Exists(SavePath + SaveName))//如果檔案不存在執行原本的canvas資料
						{
							try
							{
								// Create source
								BitmapImage Defaultbitmap = new BitmapImage();
								// BitmapImage.UriSource must be in a BeginInit/EndInit block
								Defaultbitmap.BeginInit();
								Defaultbitmap.CacheOption = BitmapCacheOption.OnLoad;
								Defaultbitmap.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
								Defaultbitmap.EndInit();

								bg.Source = Defaultbitmap;
								// With the generic picture, only the layer paths not hidden by
								// HiddenAnimation stay visible. SetStyleEffect also returns early
								// because the downloaded file is absent.
								HiddenAnimation();
							}
							catch
							{

							}
						}
						//執行結束的時候要隱藏
						if (!loadingisRun)
						{
							// Only undoes the loading display that this task started; a display
							// started by someone else is left running.
							MainData.main_window.story.Stop();
							MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
						}
					}));




				});
			}
			else//設定為預設值
            {
				// With no matching definition, the built-in picture is set at once, on the
				// constructor's thread. If this throws, LayoutRoot stays hidden.
				try
				{
					// Create source
					BitmapImage Defaultbitmap = new BitmapImage();
					// BitmapImage.UriSource must be in a BeginInit/EndInit block
					Defaultbitmap.BeginInit();
					Defaultbitmap.CacheOption = BitmapCacheOption.OnLoad;
					Defaultbitmap.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
					Defaultbitmap.EndInit();

					bg.Source = Defaultbitmap;
					HiddenAnimation();
				}
				catch
				{

				}
			}
		}
		#region  Set Animation
		/// <summary>
		/// set style
		/// </summary>
		/// <param name="In_AllArea"></param>
		/// <param name="In_Area"></param>
		/// <param name="In_StyleIndex"></param>
		/// <param name="In_ColorValue"></param>
		public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
		{

			// Nothing is drawn until the downloaded picture exists. With no matching definition,
			// both fields are empty, so the check is on an empty path and the method returns. It
			// also returns while the download is still running.
			if(!System.IO.File.Exists(SavePath + SaveName))
            {
				return;
            }
			// Only areas 0 to 3 are accepted, except with style index 0x1E. That index is past the
			// last entry of ItemStylesName, so it returns here as well.
			if ((In_Area > 0x03 && In_StyleIndex != 0x1E) || In_StyleIndex >= this.ItemStylesName.Length)
			{
				return;
			}
			// In_ColorValue must hold at least three bytes, read as R, G, B. Pure black (0,0,0)
			// becomes fully transparent (alpha 0), not a black fill.
			byte alpha = 0xff;
			// L1 always uses this half alpha (127 of 255), even for black. L2 to L4 use alpha.
			byte alpha_1 = 0x7F;
			if ((In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0))
			{
				alpha = 0x00; ;
			}
			// Each call starts from the same baseline: the animation overlays are collapsed and
			// all four layer paths are visible. The branches below then turn on what they need.
			Animation1.Visibility = Visibility.Collapsed;
			Animation2.Visibility = Visibility.Collapsed;
			Animation3.Visibility = Visibility.Collapsed;
			path_for_Andy_L1.Visibility = Visibility.Visible;
			path_for_Andy_L2.Visibility = Visibility.Visible;
			path_for_Andy_L3.Visibility = Visibility.Visible;
			path_for_Andy_L4.Visibility = Visibility.Visible;


			// Only names that begin with "Animations" use storyboards. For example, index 4
			// "Animation_Breathing" lacks the "s" and takes the direct-style branch below.
			if ((this.ItemStylesName[In_StyleIndex].IndexOf("Animations")) == 0) //style需要動畫
			{
				// Blocks the caller for SleepTime before touching storyboards.
				Thread.Sleep(SleepTime);
				// Styles in this list keep their storyboard colours. The rest get the requested
				// colour painted onto their own shapes before the storyboard starts.
				if (!this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
					!this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
					&& !this.ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
					!this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
					!this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&
					!this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") &&
					!this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
				{
					// Only Meteor, Stack, Energy and Marquee have shapes to recolour. Other names,
					// such as Animations_Meteor's neighbours RainbowFlashing or Visor, pass
					// through the default case unchanged.
					switch (ItemStylesName[In_StyleIndex])
					{
						case "Animations_Meteor":

							Meteor_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Meteor_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Meteor_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Meteor_L4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_Stack":

							Stack_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Stack_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Stack_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Stack_L4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;

						case "Animations_Energy":

							Energy_L1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Energy_L2_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Energy_JRGB_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_JCORSAIR_Marquee":

							Marquee_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Marquee_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Marquee_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Marquee_L4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						default:
							break;
					}
				}
				//style 為Lighting
				if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
				{
					// Clears what a previous storyboard style left behind before Lighting starts
					// its per-area storyboards.
					if (Animations)//之前style有動畫
					{

						for (int i = 0; i < this.Array_Storyboard.Length; i++)
						{

							if (this.Array_Storyboard[i] != null)
							{
								this.Array_Storyboard[i].Stop();
							}
						}
						path_for_Andy_L1.Tag = "Stop";
						path_for_Andy_L2.Tag = "Stop";
						path_for_Andy_L3.Tag = "Stop";
						path_for_Andy_L4.Tag = "Stop";

						// Red, with half alpha on L1, is the reset colour used whenever leaving an
						// animated style.
						path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha_1, 0xff, 0x00, 0x00));
						path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
						path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
						path_for_Andy_L4.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
						path_for_Andy_L1.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
						path_for_Andy_L2.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
						path_for_Andy_L3.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
						path_for_Andy_L4.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
						path_for_Andy_L1.Tag = "Start";
						path_for_Andy_L2.Tag = "Start";
						path_for_Andy_L3.Tag = "Start";
						path_for_Andy_L4.Tag = "Start";


						Animations = false; //不須動畫
					}
					// All four areas look up "Animations_Lighting_0" through "_3". A slot stays
					// null when its resource is missing, and it is skipped.
					if (In_AllArea) //區域為全部區域，所有storyboard開始執行
					{
						for (int i = 0; i < this.Array_Storyboard.Length; i++)
						{
							this.Array_Storyboard[i] = (this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard);
							if (this.Array_Storyboard[i] != null)
							{
								this.Array_Storyboard[i].Begin();
							}
						}



					}
					else if (In_Area > -1)//指定區域，只有指定的storyboard開始執行
					{
						// Only the chosen area's path is set to "Stop", and it is not set back to
						// "Start" in this branch.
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
							case 3:
								path_for_Andy_L4.Tag = "Stop";
								break;
							default:
								break;
						}

						// In_Area indexes Array_Storyboard directly, so it must be 0 to 3 here. A
						// negative area skips this branch.
						this.Array_Storyboard[In_Area] = (this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard);
						if (this.Array_Storyboard[In_Area] != null)
						{
							this.Array_Storyboard[In_Area].Begin();
						}
					}

				}
				else
				{
					if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
					{
						for (int i = 0; i < this.Array_Storyboard.Length; i++)
						{
							this.Array_Storyboard[i] = (this.TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard);
							if (this.Array_Storyboard[i] != null)
							{
								this.Array_Storyboard[i].Begin();
							}
						}

						return;
					}

					//天氣特效
					if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
					{

						Animations = true;

						for (int i = 0; i < this.Array_Storyboard.Length; i++)
						{

							if (this.Array_Storyboard[i] != null)
							{
								this.Array_Storyboard[i].Stop();
							}
						}
						Thread.Sleep(SleepTime);
						StyleResource = (this.TryFindResource("Animation_NoAnimation") as Style);
						path_for_Andy_L1.Tag = "Stop";
						path_for_Andy_L2.Tag = "Stop";
						path_for_Andy_L3.Tag = "Stop";
						path_for_Andy_L4.Tag = "Stop";
						Thread.Sleep(SleepTime);
						path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha_1, 0xff, 0x94, 0x12));
						path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 0xff, 0x94, 0x12));
						path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 0xff, 0x94, 0x12));
						path_for_Andy_L4.Fill = new SolidColorBrush(Color.FromArgb(alpha, 0xff, 0x94, 0x12));
						if (StyleResource != null)
						{
							path_for_Andy_L1.Style = StyleResource;
							path_for_Andy_L2.Style = StyleResource;
							path_for_Andy_L3.Style = StyleResource;
							path_for_Andy_L4.Style = StyleResource;
							path_for_Andy_L1.Tag = "Start";
							path_for_Andy_L2.Tag = "Start";
							path_for_Andy_L3.Tag = "Start";
							path_for_Andy_L4.Tag = "Start";
						}
						return;
					}
					//須動畫
					Animations = true;

					// General storyboard styles, such as index 2 Animations_Meteor: every running
					// storyboard is stopped, the three overlays are shown, and one storyboard
					// named exactly as the style is started in slot 0.
					for (int i = 0; i < this.Array_Storyboard.Length; i++)
					{

						if (this.Array_Storyboard[i] != null)
						{
							this.Array_Storyboard[i].Stop();
						}


					}
					Thread.Sleep(SleepTime);
					this.Animation1.Visibility = Visibility.Visible;
					this.Animation2.Visibility = Visibility.Visible;
					this.Animation3.Visibility = Visibility.Visible;
					this.Array_Storyboard[0] = (this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}

				}
			}
			else                 //直接控制屬性
			{
				// Non-"Animations" names, including Animation_Off, are applied as a Style resource
				// of the same name.
				StyleResource = (this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style);
				// Leaving a storyboard style: storyboards are stopped and the paths are reset to
				// red with Animation_NoAnimation. The colour and style below then replace this.
				if (Animations)	//之前style有需動畫
				{

					for (int i = 0; i < this.Array_Storyboard.Length; i++)	//停止動畫
					{
						if (this.Array_Storyboard[i] != null)
						{
							this.Array_Storyboard[i].Stop();
						}
					}

					path_for_Andy_L1.Tag = "Stop";
					path_for_Andy_L2.Tag = "Stop";
					path_for_Andy_L3.Tag = "Stop";
					path_for_Andy_L4.Tag = "Stop";
					path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha_1, 0xff, 0x00, 0x00));	//固有色為紅色需做修正，使用清除圖層
					path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
					path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
					path_for_Andy_L4.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
					path_for_Andy_L1.Style = (this.TryFindResource("Animation_NoAnimation") as Style);	//切換為noanimationstyle
					path_for_Andy_L2.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
					path_for_Andy_L3.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
					path_for_Andy_L4.Style = (this.TryFindResource("Animation_NoAnimation") as Style);
					path_for_Andy_L1.Tag = "Start";
					path_for_Andy_L2.Tag = "Start";
					path_for_Andy_L3.Tag = "Start";
					path_for_Andy_L4.Tag = "Start";
					Animations = false; //不需動畫
				}

				// Music styles (indices 11 to 15) are forced onto all areas. They also set
				// Animations, so the next call will run the reset above.
				if (this.ItemStylesName[In_StyleIndex].Equals("Animation_Music") || this.ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP")) //music區域一律全部區域
				{

					Animations = true;
					In_AllArea = true;
				}

				// Every storyboard is stopped, then all four paths get the colour and the style.
				// The Tag goes Stop, the fill and style change, and then Start, the same order
				// used in every branch.
				if (In_AllArea) //區域為render的所有區域，不須動畫
				{

					for (int i = 0; i < this.Array_Storyboard.Length; i++)	//結束所有動畫storyboard
					{

						if (this.Array_Storyboard[i] != null)
						{
							this.Array_Storyboard[i].Stop();
						}
					}
					path_for_Andy_L1.Tag = "Stop";
					path_for_Andy_L2.Tag = "Stop";
					path_for_Andy_L3.Tag = "Stop";
					path_for_Andy_L4.Tag = "Stop";
					Thread.Sleep(SleepTime);

					// For example, colour (255,0,0) gives L1 ARGB (127,255,0,0) and L2 to L4 ARGB
					// (255,255,0,0).
					path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha_1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					path_for_Andy_L3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					path_for_Andy_L4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						path_for_Andy_L1.Style = StyleResource;
						path_for_Andy_L2.Style = StyleResource;
						path_for_Andy_L3.Style = StyleResource;
						path_for_Andy_L4.Style = StyleResource;
						path_for_Andy_L1.Tag = "Start";
						path_for_Andy_L2.Tag = "Start";
						path_for_Andy_L3.Tag = "Start";
						path_for_Andy_L4.Tag = "Start";
					}

				}
				else if (In_Area > -1)
				{



					// In_Area indexes Array_Storyboard, so only 0 to 3 reach here, after the guard
					// at the top. Only that area's storyboard slot is stopped; other areas keep
					// running.
					if (this.Array_Storyboard[In_Area] != null)
					{
						this.Array_Storyboard[In_Area].Stop();       //使region畫面清除

					}
					// If the style resource is missing, the area still gets the new fill but keeps
					// its current Style and Tag.
					switch (In_Area)
					{
						case 0:
							path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha_1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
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
						case 3:
							path_for_Andy_L4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							if (StyleResource != null)
							{
								path_for_Andy_L4.Tag = "Stop";
								Thread.Sleep(SleepTime);
								path_for_Andy_L4.Style = StyleResource;
								path_for_Andy_L4.Tag = "Start";
							}
							break;
						default:
							break;
					}
				}
				return;
			}
		}
		#endregion
		/******
		 * 新增隱藏動畫和露出動畫等兩個function
		 */
		#region   執行相關
		private void HiddenAnimation()
		{
			// Hides the overlays and the L1, L2 and JRGB paths. The L3 and L4 paths are not
			// touched. LayoutRoot is then shown with the fallback picture.
			path_for_Andy_L1.Visibility = Visibility.Hidden;
			Animation1.Visibility = Visibility.Hidden;
			path_for_Andy_L2.Visibility = Visibility.Hidden;
			Animation2.Visibility = Visibility.Hidden;
			bg_Top.Visibility = Visibility.Hidden;
			path_for_Andy_JRGB.Visibility = Visibility.Hidden;
			Animation3.Visibility = Visibility.Hidden;

			this.LayoutRoot.Visibility = Visibility.Visible;
		}
		/// <summary>
		/// The reverse of HiddenAnimation, used once the downloaded picture is set as the
		/// background. It also reveals LayoutRoot.
		/// </summary>
		private void ShowAnimation()
		{
			path_for_Andy_L1.Visibility = Visibility.Visible;
			Animation1.Visibility = Visibility.Visible;
			path_for_Andy_L2.Visibility = Visibility.Visible;
			Animation2.Visibility = Visibility.Visible;
			bg_Top.Visibility = Visibility.Visible;
			path_for_Andy_JRGB.Visibility = Visibility.Visible;
			Animation3.Visibility = Visibility.Visible;

			this.LayoutRoot.Visibility = Visibility.Visible;
		}
		#endregion
	}
}
