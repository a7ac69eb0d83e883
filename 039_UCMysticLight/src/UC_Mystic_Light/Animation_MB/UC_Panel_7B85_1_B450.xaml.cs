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
	public class UC_Panel_7B85_1_B450 : UserControl, IComponentConnector
	{
		internal Grid LayoutRoot;

		internal Image bg;

		internal Grid Animation1;

		internal Canvas Main_Canvas;

		internal Path Path1;

		internal Path Path2;

		internal Path Path3;

		internal Path Path4;

		internal Path Path5;

		internal Path Path6;

		internal Path Path_jrgb2;

		internal Path Path_jrgb1;

		internal Path Path_marquee_colorwave_visor_doublemeteor_planetary;

		internal Path Path_msirainbow;

		internal Path Path_clock_rainbowwave_energy_colorring;

		internal Path Path_pulse_blink;

		internal Canvas Marquee;

		internal Path path_Marquee_1;

		internal Path path_Marquee_2;

		internal Path path_Marquee_3;

		internal Canvas path_Marquee_4567_1;

		internal Path path_Marquee_4;

		internal Path path_Marquee_5;

		internal Path path_Marquee_7;

		internal Canvas path_Marquee_4567_2;

		internal Path path_Marquee_9;

		internal Path path_Marquee_11;

		internal Path path_Marquee_12;

		internal Canvas path_Marquee_4567_3;

		internal Path path_Marquee_14;

		internal Path path_Marquee_15;

		internal Path path_Marquee_8;

		internal Canvas Planetary;

		internal Path path1;

		internal Path path2;

		internal Path path3;

		internal Path path4;

		internal Path path5;

		internal Path path6;

		internal Path path7;

		internal Path path8;

		internal Path path9;

		internal Path path10;

		internal Path path11;

		internal Path path12;

		internal Canvas DoubleMeteor;

		internal Path path_1;

		internal Path Path_2;

		internal Path Path_2_1;

		internal Path path_3;

		internal Path Path_2_1_Copy;

		internal Canvas Stack;

		internal Path _1;

		internal Canvas set1;

		internal Path path_Marquee_30;

		internal Path path_Marquee_31;

		internal Canvas set2;

		internal Path path_Marquee_32;

		internal Path path_Marquee_33;

		internal Path path_Marquee_34;

		internal Path path_Marquee_35;

		internal Path _3;

		internal Canvas Energy;

		internal Canvas Energy1;

		internal Path path_Marquee_6;

		internal Path path_Marquee_10;

		internal Path path_Marquee_13;

		internal Path path_Marquee_16;

		internal Path path_Marquee_17;

		internal Path path_Marquee_18;

		internal Path path_Marquee_20;

		internal Path path_Marquee_24;

		internal Canvas Energy2;

		internal Path path_Marquee_19;

		internal Path path_Marquee_21;

		internal Path path_Marquee_22;

		internal Path path_Marquee_23;

		internal Path path_Marquee_25;

		internal Path path_Marquee_26;

		internal Path path_Marquee_27;

		internal Path path_Marquee_28;

		internal Canvas Radio;

		internal Rectangle Rect1;

		internal Rectangle Rect2;

		internal Rectangle Rect3;

		internal Rectangle Rect4;

		internal Rectangle Rect5;

		internal Rectangle Rect6;

		internal Rectangle Rect7;

		internal RadioButton TOPRIGHT;

		internal RadioButton PCHRIGHT;

		internal RadioButton PCHLEFT;

		internal RadioButton JRGB1;

		internal RadioButton JRGB2;

		internal RadioButton JRAINBOW;

		internal RadioButton JCORSAIR_STRIP;

		private bool _contentLoaded;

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

					bool loadingisRun = MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible);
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
                            }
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
					if (MainData.iCheckedCallBackIndex > 6)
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
					else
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

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/UC_Mystic Light;component/animation_mb/uc_panel_7b85_1_b450.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 1:
					LayoutRoot = (Grid)target;
					break;
				case 2:
					bg = (Image)target;
					break;
				case 3:
					Animation1 = (Grid)target;
					break;
				case 4:
					Main_Canvas = (Canvas)target;
					break;
				case 5:
					Path1 = (Path)target;
					break;
				case 6:
					Path2 = (Path)target;
					break;
				case 7:
					Path3 = (Path)target;
					break;
				case 8:
					Path4 = (Path)target;
					break;
				case 9:
					Path5 = (Path)target;
					break;
				case 10:
					Path6 = (Path)target;
					break;
				case 11:
					Path_jrgb2 = (Path)target;
					break;
				case 12:
					Path_jrgb1 = (Path)target;
					break;
				case 13:
					Path_marquee_colorwave_visor_doublemeteor_planetary = (Path)target;
					break;
				case 14:
					Path_msirainbow = (Path)target;
					break;
				case 15:
					Path_clock_rainbowwave_energy_colorring = (Path)target;
					break;
				case 16:
					Path_pulse_blink = (Path)target;
					break;
				case 17:
					Marquee = (Canvas)target;
					break;
				case 18:
					path_Marquee_1 = (Path)target;
					break;
				case 19:
					path_Marquee_2 = (Path)target;
					break;
				case 20:
					path_Marquee_3 = (Path)target;
					break;
				case 21:
					path_Marquee_4567_1 = (Canvas)target;
					break;
				case 22:
					path_Marquee_4 = (Path)target;
					break;
				case 23:
					path_Marquee_5 = (Path)target;
					break;
				case 24:
					path_Marquee_7 = (Path)target;
					break;
				case 25:
					path_Marquee_4567_2 = (Canvas)target;
					break;
				case 26:
					path_Marquee_9 = (Path)target;
					break;
				case 27:
					path_Marquee_11 = (Path)target;
					break;
				case 28:
					path_Marquee_12 = (Path)target;
					break;
				case 29:
					path_Marquee_4567_3 = (Canvas)target;
					break;
				case 30:
					path_Marquee_14 = (Path)target;
					break;
				case 31:
					path_Marquee_15 = (Path)target;
					break;
				case 32:
					path_Marquee_8 = (Path)target;
					break;
				case 33:
					Planetary = (Canvas)target;
					break;
				case 34:
					path1 = (Path)target;
					break;
				case 35:
					path2 = (Path)target;
					break;
				case 36:
					path3 = (Path)target;
					break;
				case 37:
					path4 = (Path)target;
					break;
				case 38:
					path5 = (Path)target;
					break;
				case 39:
					path6 = (Path)target;
					break;
				case 40:
					path7 = (Path)target;
					break;
				case 41:
					path8 = (Path)target;
					break;
				case 42:
					path9 = (Path)target;
					break;
				case 43:
					path10 = (Path)target;
					break;
				case 44:
					path11 = (Path)target;
					break;
				case 45:
					path12 = (Path)target;
					break;
				case 46:
					DoubleMeteor = (Canvas)target;
					break;
				case 47:
					path_1 = (Path)target;
					break;
				case 48:
					Path_2 = (Path)target;
					break;
				case 49:
					Path_2_1 = (Path)target;
					break;
				case 50:
					path_3 = (Path)target;
					break;
				case 51:
					Path_2_1_Copy = (Path)target;
					break;
				case 52:
					Stack = (Canvas)target;
					break;
				case 53:
					_1 = (Path)target;
					break;
				case 54:
					set1 = (Canvas)target;
					break;
				case 55:
					path_Marquee_30 = (Path)target;
					break;
				case 56:
					path_Marquee_31 = (Path)target;
					break;
				case 57:
					set2 = (Canvas)target;
					break;
				case 58:
					path_Marquee_32 = (Path)target;
					break;
				case 59:
					path_Marquee_33 = (Path)target;
					break;
				case 60:
					path_Marquee_34 = (Path)target;
					break;
				case 61:
					path_Marquee_35 = (Path)target;
					break;
				case 62:
					_3 = (Path)target;
					break;
				case 63:
					Energy = (Canvas)target;
					break;
				case 64:
					Energy1 = (Canvas)target;
					break;
				case 65:
					path_Marquee_6 = (Path)target;
					break;
				case 66:
					path_Marquee_10 = (Path)target;
					break;
				case 67:
					path_Marquee_13 = (Path)target;
					break;
				case 68:
					path_Marquee_16 = (Path)target;
					break;
				case 69:
					path_Marquee_17 = (Path)target;
					break;
				case 70:
					path_Marquee_18 = (Path)target;
					break;
				case 71:
					path_Marquee_20 = (Path)target;
					break;
				case 72:
					path_Marquee_24 = (Path)target;
					break;
				case 73:
					Energy2 = (Canvas)target;
					break;
				case 74:
					path_Marquee_19 = (Path)target;
					break;
				case 75:
					path_Marquee_21 = (Path)target;
					break;
				case 76:
					path_Marquee_22 = (Path)target;
					break;
				case 77:
					path_Marquee_23 = (Path)target;
					break;
				case 78:
					path_Marquee_25 = (Path)target;
					break;
				case 79:
					path_Marquee_26 = (Path)target;
					break;
				case 80:
					path_Marquee_27 = (Path)target;
					break;
				case 81:
					path_Marquee_28 = (Path)target;
					break;
				case 82:
					Radio = (Canvas)target;
					break;
				case 83:
					Rect1 = (Rectangle)target;
					break;
				case 84:
					Rect2 = (Rectangle)target;
					break;
				case 85:
					Rect3 = (Rectangle)target;
					break;
				case 86:
					Rect4 = (Rectangle)target;
					break;
				case 87:
					Rect5 = (Rectangle)target;
					break;
				case 88:
					Rect6 = (Rectangle)target;
					break;
				case 89:
					Rect7 = (Rectangle)target;
					break;
				case 90:
					TOPRIGHT = (RadioButton)target;
					break;
				case 91:
					PCHRIGHT = (RadioButton)target;
					break;
				case 92:
					PCHLEFT = (RadioButton)target;
					break;
				case 93:
					JRGB1 = (RadioButton)target;
					break;
				case 94:
					JRGB2 = (RadioButton)target;
					break;
				case 95:
					JRAINBOW = (RadioButton)target;
					break;
				case 96:
					JCORSAIR_STRIP = (RadioButton)target;
					break;
				default:
					_contentLoaded = true;
					break;
			}
		}
	}
}
