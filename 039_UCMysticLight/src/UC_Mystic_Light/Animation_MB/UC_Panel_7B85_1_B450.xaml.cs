using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using Path = System.Windows.Shapes.Path;

namespace UC_Mystic_Light.Animation_MB
{
	public partial class UC_Panel_7B85_1_B450 : UserControl {

		private bool Animations;

		private Style StyleResource;

		private Func<object> mouse_enter_Callback;

		private Func<object> mouse_leave_Callback;

		private Func<object> checked_Callback;

        private void HiddenAnimation()
        {
            Animation1.Visibility = Visibility.Hidden;
		    LayoutRoot.Visibility = Visibility.Visible;
        }

        private void ShowAnimation()
        {
            Animation1.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

		private Storyboard[] Array_Storyboard = new Storyboard[5];

		private List<Rectangle> listRest = new List<Rectangle>();

		private List<RadioButton> listRadio = new List<RadioButton>();

		private int SleepTime = 10;

		private string[] ItemStylesName = new string[28]
		{
			"Animation_Off",
			"Animations_ColorRing",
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
			"Animations_Planetary",
			"Animations_DoubleMeteor",
			"Animations_Energy",
			"Animations_JCORSAIR_Blink",
			"Animations_JCORSAIR_Clock",
			"Animations_JCORSAIR_ColorPulse",
			"Animations_JCORSAIR_ColorShift",
			"Animations_JCORSAIR_ColorWave",
			"Animations_JCORSAIR_Marquee",
			"Animations_JCORSAIR_RainbowWave",
			"Animations_JCORSAIR_Visor",
			"Animations_ColorRing"
		};

        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        
        public UC_Panel_7B85_1_B450(string Device)
		{
			InitializeComponent();
            LayoutRoot.Visibility = Visibility.Hidden;
			string imageName = string.Empty;

			//找圖片存檔名
			for(int i=0; i < DataCenter.List_Device_Image_Define.Count;i++)
			{
				string[] checkpid = DataCenter.List_Device_Image_Define[i].Split(',');
				if (checkpid[0].Equals(Device) && (checkpid[1].Equals("")|| DataCenter.PlatformInfo.MKT.Contains(checkpid[1])))
				{
                    imageName = checkpid[2];
					break;
				}
			}

			if (imageName != string.Empty)
			{
				new System.Threading.Tasks.Task(() => {

					bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
					if (!loadingisRun)
					{
						Application.Current.Dispatcher.BeginInvoke(new Action(() => {
							MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
							MainData.main_window.story.Begin();
						}));
					}
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://updates-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else {
                        DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName;
                    }
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    if (!File.Exists(SavePath + SaveName))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    System.Threading.Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                System.Threading.Thread.Sleep(100);
                            }
                        }

                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bmp = new BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = BitmapCacheOption.OnLoad;
                                bmp.UriSource = new System.Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bmp.EndInit();
                                bg.Source = bmp;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bmp = new BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = BitmapCacheOption.OnLoad;
                                bmp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmp.EndInit();
                                bg.Source = bmp;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }

						if (!loadingisRun)
						{
                            MainData.main_window.story.Stop();
							MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
						}
					}));
				}).Start();
			}
			else
			{
                try
                {
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bmp.EndInit();
                    bg.Source = bmp;
                    HiddenAnimation();
                }
                catch
                {

                }
            }

			listRest.Add(Rect1);
			listRest.Add(Rect2);
			listRest.Add(Rect3);
			listRest.Add(Rect4);
			listRest.Add(Rect5);
			listRest.Add(Rect6);
			listRest.Add(Rect7);
			listRadio.Add(TOPRIGHT);
			listRadio.Add(PCHRIGHT);
			listRadio.Add(PCHLEFT);
			listRadio.Add(JRGB1);
			listRadio.Add(JRGB2);
			listRadio.Add(JRAINBOW);
			listRadio.Add(JCORSAIR_STRIP);
			for (int i = 0; i < listRadio.Count; i++)
			{
				listRadio[i].Tag = i.ToString();
				listRadio[i].MouseEnter += UC_Panel_7B85_1_B450_MouseEnter;
				listRadio[i].MouseLeave += UC_Panel_7B85_1_B450_MouseLeave;
				listRadio[i].Checked += UC_Panel_7B85_1_B450_Checked;
			}
		}

		private void UC_Panel_7B85_1_B450_Checked(object sender, RoutedEventArgs e)
		{
			switch ((sender as RadioButton).Name)
			{
				case "TOPRIGHT":
					MainData.iCheckedCallBackIndex = 0;
					CheckedCallback();
					break;
				case "PCHRIGHT":
					MainData.iCheckedCallBackIndex = 1;
					CheckedCallback();
					break;
				case "PCHLEFT":
					MainData.iCheckedCallBackIndex = 2;
					CheckedCallback();
					break;
				case "JRGB1":
					MainData.iCheckedCallBackIndex = 3;
					CheckedCallback();
					break;
				case "JRGB2":
					MainData.iCheckedCallBackIndex = 4;
					CheckedCallback();
					break;
				case "JRAINBOW":
					MainData.iCheckedCallBackIndex = 5;
					CheckedCallback();
					break;
				case "JCORSAIR_STRIP":
					if (MainData.iCheckedCallBackIndex > 6 && MainData.iCheckedCallBackIndex <= 9)
					{
						break;
					}
					MainData.iCheckedCallBackIndex = 6;
					CheckedCallback();
					break;
				default:
					MainData.iCheckedCallBackIndex = 6;
					break;
			}
		}

		private void UC_Panel_7B85_1_B450_MouseLeave(object sender, MouseEventArgs e)
		{
			MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
			MouseLeaveCallback();
		}

		private void UC_Panel_7B85_1_B450_MouseEnter(object sender, MouseEventArgs e)
		{
			MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
			MouseEnterCallback();
		}

		public void SetMouseEnterStyle()
		{
			if (MainData.iEnterCallBackIndex <= 9)
			{
				if (MainData.iEnterCallBackIndex >= 6)
				{
					listRest[6].Opacity = 0.2;
				}
				else
				{
					listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
				}
			}
		}

		public void SetMouseLeaveStyle()
		{
			if (MainData.iLeaveCallBackIndex <= 9)
			{
				if (MainData.iLeaveCallBackIndex >= 6)
				{
					if ((bool)listRadio[6].IsChecked)
					{
						listRest[6].Opacity = 0.1;
					}
					else
					{
						listRest[6].Opacity = 0.0;
					}
				}
				else if ((bool)listRadio[MainData.iLeaveCallBackIndex].IsChecked)
				{
					listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
				}
				else
				{
					listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
				}
			}
		}

		public void SetCheckedStyle()
		{
			if (MainData.iCheckedCallBackIndex > 9)
			{
				ClearAllRect();
				return;
			}
			if (MainData.iCheckedCallBackIndex >= 6)
			{
				listRadio[6].IsChecked = true;
			}
			else
			{
				listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
			}
			foreach (Rectangle item in listRest)
			{
				item.Opacity = 0.0;
			}
		}

		public Func<object> MouseEnterCallback
		{
			get
			{
				return mouse_enter_Callback;
			}
			set
			{
				mouse_enter_Callback = value;
			}
		}

		public Func<object> MouseLeaveCallback
		{
			get
			{
				return mouse_leave_Callback;
			}
			set
			{
				mouse_leave_Callback = value;
			}
		}

		public Func<object> CheckedCallback
		{
			get
			{
				return checked_Callback;
			}
			set
			{
				checked_Callback = value;
			}
		}

		public void ClearAllRect()
		{
			foreach (Rectangle item in listRest)
			{
				item.Opacity = 0.0;
			}
			foreach (RadioButton item2 in listRadio)
			{
				item2.IsChecked = false;
			}
		}

		public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
		{
			if (!File.Exists(SavePath + SaveName))
				return;

			if (In_Area == 8 && In_StyleIndex == 14)
			{
				In_StyleIndex = 27;
			}
			if (In_Area > 4 && In_StyleIndex != 27)
			{
				return;
			}
			Main_Canvas.Visibility = Visibility.Visible;
			Marquee.Visibility = Visibility.Hidden;
			Planetary.Visibility = Visibility.Hidden;
			DoubleMeteor.Visibility = Visibility.Hidden;
			Energy.Visibility = Visibility.Hidden;
			Stack.Visibility = Visibility.Hidden;
			byte b = byte.MaxValue;
			if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
			{
				b = 0;
			}
			if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
			{
				System.Threading.Thread.Sleep(SleepTime);
				if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Stack") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_Energy") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Marquee") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
				{
					Path1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path5.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path6.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Path_marquee_colorwave_visor_doublemeteor_planetary.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				}
				if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
				{
					if (Animations)
					{
						for (int i = 0; i < Array_Storyboard.Length; i++)
						{
							if (Array_Storyboard[i] != null)
							{
								Array_Storyboard[i].Stop();
							}
						}
						Path1.Tag = "Stop";
						Path2.Tag = "Stop";
						Path3.Tag = "Stop";
						Path4.Tag = "Stop";
						Path5.Tag = "Stop";
						Path6.Tag = "Stop";
						Path_jrgb1.Tag = "Stop";
						Path_jrgb2.Tag = "Stop";
						Path1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path5.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path6.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path1.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path2.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path3.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path4.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path5.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path6.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path_jrgb1.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path_jrgb2.Style = (TryFindResource("Animation_NoAnimation") as Style);
						Path1.Tag = "Start";
						Path2.Tag = "Start";
						Path3.Tag = "Start";
						Path4.Tag = "Start";
						Path5.Tag = "Start";
						Path6.Tag = "Start";
						Path_jrgb1.Tag = "Start";
						Path_jrgb2.Tag = "Start";
						Animations = false;
					}
					if (In_AllArea)
					{
						for (int j = 0; j < Array_Storyboard.Length; j++)
						{
							Array_Storyboard[j] = (TryFindResource(ItemStylesName[In_StyleIndex] + "_" + j) as Storyboard);
							if (Array_Storyboard[j] != null)
							{
								Array_Storyboard[j].Begin();
							}
						}
					}
					else if (In_Area > -1)
					{
						switch (In_Area)
						{
							case 0:
								Path3.Tag = "Stop";
								Path4.Tag = "Stop";
								Path5.Tag = "Stop";
								Path6.Tag = "Stop";
								break;
							case 1:
								Path2.Tag = "Stop";
								break;
							case 2:
								Path1.Tag = "Stop";
								break;
							case 3:
								Path_jrgb1.Tag = "Stop";
								break;
							case 4:
								Path_jrgb2.Tag = "Stop";
								break;
						}
						Array_Storyboard[In_Area] = (TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard);
						if (Array_Storyboard[In_Area] != null)
						{
							Array_Storyboard[In_Area].Begin();
						}
					}
				}
				else
				{
					if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
					{
						for (int k = 0; k < Array_Storyboard.Length; k++)
						{
							Array_Storyboard[k] = (TryFindResource("Animations_Rainbow_" + k) as Storyboard);
							if (Array_Storyboard[k] != null)
							{
								Array_Storyboard[k].Begin();
							}
						}
						return;
					}
					for (int l = 0; l < Array_Storyboard.Length; l++)
					{
						if (Array_Storyboard[l] != null)
						{
							Array_Storyboard[l].Stop();
						}
					}
					Animations = true;
					switch (ItemStylesName[In_StyleIndex])
					{
						case "Animations_Stack":
							Main_Canvas.Visibility = Visibility.Hidden;
							Stack.Visibility = Visibility.Visible;
							_1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path_Marquee_30.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_31.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_32.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_33.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_34.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_35.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							_3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_Planetary":
							Main_Canvas.Visibility = Visibility.Hidden;
							Planetary.Visibility = Visibility.Visible;
							break;
						case "Animations_DoubleMeteor":
							Main_Canvas.Visibility = Visibility.Hidden;
							DoubleMeteor.Visibility = Visibility.Visible;
							break;
						case "Animations_Energy":
							Main_Canvas.Visibility = Visibility.Hidden;
							Energy.Visibility = Visibility.Visible;
							path_Marquee_6.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path_Marquee_10.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_13.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_16.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_17.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_18.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_20.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_24.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case "Animations_JCORSAIR_Marquee":
							Main_Canvas.Visibility = Visibility.Hidden;
							Marquee.Visibility = Visibility.Visible;
							path_Marquee_1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path_Marquee_2.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_3.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_4.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_5.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_7.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_8.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_9.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_11.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_12.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_14.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							path_Marquee_15.Fill = new RadialGradientBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), Color.FromArgb(0, 0, 0, 0));
							break;
					}
					Array_Storyboard[0] = (TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard);
					if (Array_Storyboard[0] != null)
					{
						Array_Storyboard[0].Begin();
					}
				}
				return;
			}
			StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);
			if (Animations)
			{
				for (int m = 0; m < Array_Storyboard.Length; m++)
				{
					if (Array_Storyboard[m] != null)
					{
						Array_Storyboard[m].Stop();
					}
				}
				Path1.Tag = "Stop";
				Path2.Tag = "Stop";
				Path3.Tag = "Stop";
				Path4.Tag = "Stop";
				Path5.Tag = "Stop";
				Path6.Tag = "Stop";
				Path_jrgb1.Tag = "Stop";
				Path_jrgb2.Tag = "Stop";
				Path1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path5.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path6.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path1.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path2.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path3.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path4.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path5.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path6.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path_jrgb1.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path_jrgb2.Style = (TryFindResource("Animation_NoAnimation") as Style);
				Path1.Tag = "Start";
				Path2.Tag = "Start";
				Path3.Tag = "Start";
				Path4.Tag = "Start";
				Path5.Tag = "Start";
				Path6.Tag = "Start";
				Path_jrgb1.Tag = "Start";
				Path_jrgb2.Tag = "Start";
				Animations = false;
			}
			if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
			{
				Animations = true;
				In_AllArea = true;
			}
			if (In_AllArea)
			{
				for (int n = 0; n < Array_Storyboard.Length; n++)
				{
					if (Array_Storyboard[n] != null)
					{
						Array_Storyboard[n].Stop();
					}
				}
				Path1.Tag = "Stop";
				Path2.Tag = "Stop";
				Path3.Tag = "Stop";
				Path4.Tag = "Stop";
				Path5.Tag = "Stop";
				Path6.Tag = "Stop";
				Path_jrgb1.Tag = "Stop";
				Path_jrgb2.Tag = "Stop";
				System.Threading.Thread.Sleep(SleepTime);
				Path1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path5.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path6.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					Path1.Style = StyleResource;
					Path2.Style = StyleResource;
					Path3.Style = StyleResource;
					Path4.Style = StyleResource;
					Path5.Style = StyleResource;
					Path6.Style = StyleResource;
					Path_jrgb1.Style = StyleResource;
					Path_jrgb2.Style = StyleResource;
					Path1.Tag = "Start";
					Path2.Tag = "Start";
					Path3.Tag = "Start";
					Path4.Tag = "Start";
					Path5.Tag = "Start";
					Path6.Tag = "Start";
					Path_jrgb1.Tag = "Start";
					Path_jrgb2.Tag = "Start";
				}
			}
			else
			{
		    	if (In_Area <= -1)
					return;
				if (Array_Storyboard[In_Area] != null)
				{
					Array_Storyboard[In_Area].Stop();
				}
				switch (In_Area)
				{
					case 0:
						Path3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path5.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path6.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						if (StyleResource != null)
						{
							Path3.Tag = "Stop";
							Path4.Tag = "Stop";
							Path5.Tag = "Stop";
							Path6.Tag = "Stop";
							System.Threading.Thread.Sleep(SleepTime);
							Path3.Style = StyleResource;
							Path4.Style = StyleResource;
							Path5.Style = StyleResource;
							Path6.Style = StyleResource;
							Path3.Tag = "Start";
							Path4.Tag = "Start";
							Path5.Tag = "Start";
							Path6.Tag = "Start";
						}
						break;
					case 1:
						Path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						if (StyleResource != null)
						{
							Path2.Tag = "Stop";
							System.Threading.Thread.Sleep(SleepTime);
							Path2.Style = StyleResource;
							Path2.Tag = "Start";
						}
						break;
					case 2:
						Path1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						if (StyleResource != null)
						{
							Path1.Tag = "Stop";
							System.Threading.Thread.Sleep(SleepTime);
							Path1.Style = StyleResource;
							Path1.Tag = "Start";
						}
						break;
					case 3:
						Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						if (StyleResource != null)
						{
							Path_jrgb1.Tag = "Stop";
							System.Threading.Thread.Sleep(SleepTime);
							Path_jrgb1.Style = StyleResource;
							Path_jrgb1.Tag = "Start";
						}
						break;
					case 4:
						Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						if (StyleResource != null)
						{
							Path_jrgb2.Tag = "Stop";
							System.Threading.Thread.Sleep(SleepTime);
							Path_jrgb2.Style = StyleResource;
							Path_jrgb2.Tag = "Start";
						}
						break;
				}
			}
		}

	}
}
