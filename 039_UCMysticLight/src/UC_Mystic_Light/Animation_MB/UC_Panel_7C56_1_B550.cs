#pragma warning disable 1591

namespace UC_Mystic_Light.Animation_MB {
    using System;
    
    
    /// <summary>
    /// Interaction logic for UC_Panel_7C56_1_B550.xaml
    /// </summary>
    public class UC_Panel_7C56_1_B550 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        private bool Animations;
        
        private System.Windows.Style StyleResource;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Image bg;
        
        internal System.Windows.Shapes.Path path_for_Andy;
        
        internal System.Windows.Controls.Grid Animation1;
        
        internal System.Windows.Controls.Canvas Rainbow;
        
        internal System.Windows.Shapes.Path Rainbow1;
        
        internal System.Windows.Shapes.Path Rainbow2;
        
        internal System.Windows.Controls.Canvas Meteor;
        
        internal System.Windows.Shapes.Path Meteor1;
        
        internal System.Windows.Shapes.Path Meteor2;
        
        internal System.Windows.Controls.Canvas Stack;
        
        internal System.Windows.Shapes.Path Stack1;
        
        internal System.Windows.Shapes.Path Stack2;
        
        internal System.Windows.Controls.Canvas ColorRing;
        
        internal System.Windows.Shapes.Path ColorRing1;
        
        internal System.Windows.Shapes.Path ColorRing2;
        
        internal System.Windows.Controls.Canvas Planetary;
        
        internal System.Windows.Shapes.Path Planetary1;
        
        internal System.Windows.Shapes.Path Planetary2;
        
        internal System.Windows.Controls.Canvas DoubleMeteor;
        
        internal System.Windows.Shapes.Path DoubleMeteor1;
        
        internal System.Windows.Shapes.Path DoubleMeteor2;
        
        internal System.Windows.Shapes.Path DoubleMeteor1_tracing;
        
        internal System.Windows.Shapes.Path DoubleMeteor2_tracing;
        
        internal System.Windows.Controls.Canvas Energy;
        
        internal System.Windows.Shapes.Path Energy_Andy;
        
        internal System.Windows.Shapes.Path Energy1;
        
        internal System.Windows.Shapes.Path Energy2;
        
        internal System.Windows.Shapes.Path Blink;
        
        internal System.Windows.Controls.Canvas Clock;
        
        internal System.Windows.Shapes.Path Clock1;
        
        internal System.Windows.Shapes.Path Clock2;
        
        internal System.Windows.Shapes.Path Color_Pulse;
        
        internal System.Windows.Shapes.Path Color_Shift;
        
        internal System.Windows.Controls.Canvas ColorWave;
        
        internal System.Windows.Shapes.Path Color_Wave1;
        
        internal System.Windows.Shapes.Path Color_Wave2;
        
        internal System.Windows.Controls.Canvas Marquee;
        
        internal System.Windows.Shapes.Path Marquee1;
        
        internal System.Windows.Shapes.Path Marquee2;
        
        internal System.Windows.Controls.Canvas Visor;
        
        internal System.Windows.Shapes.Path Visor1;
        
        internal System.Windows.Shapes.Path Visor2;
        
        internal System.Windows.Controls.Canvas RainbowFlashing;
        
        internal System.Windows.Shapes.Path RainbowFlashing1;
        
        internal System.Windows.Shapes.Path RainbowFlashing2;
        
        internal System.Windows.Controls.Canvas RainbowDoubleFlashing;
        
        internal System.Windows.Shapes.Path RainbowDoubleFlashing1;
        
        internal System.Windows.Shapes.Path RainbowDoubleFlashing2;
        
        internal System.Windows.Controls.Image bg_Cover;
        
        internal System.Windows.Shapes.Path J_path_for_Andy;
        
        internal System.Windows.Controls.Grid Animation2;
        
        internal System.Windows.Shapes.Path J_Rainbow;
        
        internal System.Windows.Shapes.Path J_Meteor;
        
        internal System.Windows.Shapes.Path J_Stack;
        
        internal System.Windows.Shapes.Path J_ColorRing;
        
        internal System.Windows.Shapes.Path J_Planetary;
        
        internal System.Windows.Shapes.Path J_DoubleMeteor;
        
        internal System.Windows.Shapes.Path J_DoubleMeteor_tracing;
        
        internal System.Windows.Shapes.Path J_Energy_Andy;
        
        internal System.Windows.Shapes.Path J_Energy;
        
        internal System.Windows.Shapes.Path J_Blink;
        
        internal System.Windows.Shapes.Path J_Clock;
        
        internal System.Windows.Shapes.Path J_Color_Pulse;
        
        internal System.Windows.Shapes.Path J_Color_Shift;
        
        internal System.Windows.Shapes.Path J_Color_Wave;
        
        internal System.Windows.Shapes.Path J_Marquee;
        
        internal System.Windows.Shapes.Path J_Visor;
        
        internal System.Windows.Shapes.Path J_RainbowFlashing;
        
        internal System.Windows.Shapes.Path J_RainbowDoubleFlashing;
        
        internal System.Windows.Controls.Canvas Radio;
        
        internal System.Windows.Shapes.Rectangle Rect1;
        
        internal System.Windows.Shapes.Rectangle Rect2;
        
        internal System.Windows.Shapes.Rectangle Rect3;
        
        internal System.Windows.Shapes.Rectangle Rect4;
        
        internal System.Windows.Controls.RadioButton PCH;
        
        internal System.Windows.Controls.RadioButton JRGB1;
        
        internal System.Windows.Controls.RadioButton JRAINBOW1;
        
        internal System.Windows.Controls.RadioButton JRAINBOW2;
        
        private bool _contentLoaded;
        
        void HiddenAnimation()
        {
            this.path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
            this.Animation1.Visibility = System.Windows.Visibility.Hidden;
            this.bg_Cover.Visibility = System.Windows.Visibility.Hidden;
            this.J_path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
            this.Animation2.Visibility = System.Windows.Visibility.Hidden;
            this.Radio.Visibility = System.Windows.Visibility.Hidden;

            this.LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }
        void ShowAnimation()
        {
            this.path_for_Andy.Visibility = System.Windows.Visibility.Visible;
            this.Animation1.Visibility = System.Windows.Visibility.Visible;
            this.bg_Cover.Visibility = System.Windows.Visibility.Visible;
            this.J_path_for_Andy.Visibility = System.Windows.Visibility.Visible;
            this.Animation2.Visibility = System.Windows.Visibility.Visible;
            this.Radio.Visibility = System.Windows.Visibility.Visible;

            this.LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[2];
        System.Collections.Generic.List<System.Windows.Shapes.Rectangle> listRest = new System.Collections.Generic.List<System.Windows.Shapes.Rectangle>();
        System.Collections.Generic.List<System.Windows.Controls.RadioButton> listRadio = new System.Collections.Generic.List<System.Windows.Controls.RadioButton>();
        int SleepTime = 10;
        string[] ItemStylesName = new string[] {
            "Animation_Off",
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
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        public UC_Panel_7C56_1_B550(string Device)
        {

            InitializeComponent();
            LayoutRoot.Visibility = System.Windows.Visibility.Hidden;
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] parts = DataCenter.List_Device_Image_Define[i].Split(',');
                if (parts[0].Equals(Device))
                {
                    if (parts[1] == "" || DataCenter.PlatformInfo.MKT.Contains(parts[1]))
                    {
                        imageName = parts[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    //顯示loading動畫
                    bool loadingisRun = MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible);
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // 下载中间图片
                    if (DataCenter.PlatformInfo.OS_LCID == 2052u ||
                        DataCenter.PlatformInfo.DisplayLCID == 2052u ||
                        Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"
                        )
                    {
                        DownloadUrl = " https://update.cn-region.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://update.global-region.example/autobios/product_pic/MB/" + imageName;
                    }
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\" + "Style_Button_MB\\";
                    SaveName = imageName;

                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (System.IO.File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                    }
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

                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                bitmap.UriSource = (new Uri(System.IO.Path.Combine(SavePath, SaveName)));
                                bitmap.EndInit();
                                this.bg.Source = bitmap;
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
                                System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                bitmap.UriSource = (new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png"));
                                bitmap.EndInit();
                                this.bg.Source = bitmap;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
                        if(!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                try
                {
                    System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    bitmap.UriSource = (new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png"));
                    bitmap.EndInit();
                    this.bg.Source = bitmap;
                    HiddenAnimation();
                }
                catch
                {
                }

            }
            listRest.Add(this.Rect1);
            listRest.Add(this.Rect2);
            listRest.Add(this.Rect3);
            listRest.Add(this.Rect4);

            listRadio.Add(this.PCH);
            listRadio.Add(this.JRGB1);
            listRadio.Add(this.JRAINBOW1);
            listRadio.Add(this.JRAINBOW2);

            for(int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C56_1_B550_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C56_1_B550_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C56_1_B550_Checked;
            }
        }

        private void UC_Panel_7C56_1_B550_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            string name = (sender as System.Windows.Controls.RadioButton).Name;
            switch (name)
            {
                case "PCH":
                    MainData.iCheckedCallBackIndex = 0;
                    this.CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    this.CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 2;
                    this.CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 3;
                    this.CheckedCallback();
                    break;
            }
        }

        private void UC_Panel_7C56_1_B550_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as System.Windows.Controls.RadioButton).Tag);
            this.MouseLeaveCallback();
        }

        private void UC_Panel_7C56_1_B550_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as System.Windows.Controls.RadioButton).Tag);
            this.MouseEnterCallback();
        }

        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        public void SetMouseLeaveStyle()
        {
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            }
            else
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }

        public void SetCheckedStyle()
        {
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach(System.Windows.Shapes.Rectangle re in listRest)
            {
                re.Opacity = 0;
            }
        }

        Func<object> mouse_enter_Callback;
        public Func<object> MouseEnterCallback
        {
            set { mouse_enter_Callback = value; }
            get { return mouse_enter_Callback; }
        }

        Func<object> mouse_leave_Callback;
        public Func<object> MouseLeaveCallback
        {
            set { mouse_leave_Callback = value; }
            get { return mouse_leave_Callback; }
        }

        Func<object> checked_Callback;
        public Func<object> CheckedCallback
        {
            set { checked_Callback = value; }
            get { return checked_Callback; }
        }

        public void ClearAllRect()
        {
            foreach (System.Windows.Shapes.Rectangle re in listRest)
            {
                re.Opacity = 0;
            }
            foreach (System.Windows.Controls.RadioButton Ra in listRadio)
            {
                Ra.IsChecked = false;
            }
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!System.IO.File.Exists(SavePath + SaveName))
            {
                return;
            }

            if (In_Area > 1)
                return;

            //顏色=000 時改為 Alpha = 0
            byte alpha = Convert.ToByte(0xFF);
            if(In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = Convert.ToByte(0);
            }


            this.Animation1.Visibility = System.Windows.Visibility.Hidden;
            this.Animation2.Visibility = System.Windows.Visibility.Hidden;
            // Part I
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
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
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            J_Meteor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            J_Stack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            J_Energy_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            J_Marquee.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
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

                        path_for_Andy.Tag = "Stop";
                        J_path_for_Andy.Tag = "Stop";
                        path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        J_path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));

                        path_for_Andy.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        J_path_for_Andy.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;

                        path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();
                        J_path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();

                        Animations = false;
                    }

                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;

                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        switch (In_Area)
                        {
                            case 0: path_for_Andy.Tag = "Stop"; break;
                            case 1: J_path_for_Andy.Tag = "Stop"; break;
                        }
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as System.Windows.Media.Animation.Storyboard;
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
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;

                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        Animations = true;

                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }

                        System.Threading.Thread.Sleep(SleepTime);
                        //v3.0.29.1 增加與 Rainbow_1 一致，Animation 不要隱藏
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        Animation2.Visibility = System.Windows.Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                }

            }
            // Part II
            else
            {
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    path_for_Andy.Tag = "Stop";
                    J_path_for_Andy.Tag = "Stop";
                    path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    J_path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));

                    path_for_Andy.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    J_path_for_Andy.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;

                    path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();
                    J_path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();

                    Animations = false;
                }
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    path_for_Andy.Tag = "Stop";
                    J_path_for_Andy.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);

                    //顏色=000 時改為 Alpha = 0
                    path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    J_path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        path_for_Andy.Style = StyleResource;
                        J_path_for_Andy.Style = StyleResource;

                        path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();
                        J_path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();
                    }
                }
                else
                {
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:

                                //顏色=000 時改為 Alpha = 0
                                path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                if (StyleResource != null)
                                {
                                    path_for_Andy.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Andy.Style = StyleResource;

                                    path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();
                                }
                                break;
                            case 1:

                                //顏色=000 時改為 Alpha = 0
                                J_path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                if (StyleResource != null)
                                {
                                    J_path_for_Andy.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    J_path_for_Andy.Style = StyleResource;

                                    J_path_for_Andy.Tag = MainData.Rainbow_Logo_Flag.Start.ToString();
                                }
                                break;
                        }
                    }
                }


            }

        }








        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/UC_Mystic Light;component/animation_mb/uc_panel_7c56_1_b550.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Animation_MB\UC_Panel_7C56_1_B550.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.bg = ((System.Windows.Controls.Image)(target));
            return;
            case 3:
            this.path_for_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 4:
            this.Animation1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.Rainbow = ((System.Windows.Controls.Canvas)(target));
            return;
            case 6:
            this.Rainbow1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.Rainbow2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 8:
            this.Meteor = ((System.Windows.Controls.Canvas)(target));
            return;
            case 9:
            this.Meteor1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 10:
            this.Meteor2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.Stack = ((System.Windows.Controls.Canvas)(target));
            return;
            case 12:
            this.Stack1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.Stack2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 14:
            this.ColorRing = ((System.Windows.Controls.Canvas)(target));
            return;
            case 15:
            this.ColorRing1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.ColorRing2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.Planetary = ((System.Windows.Controls.Canvas)(target));
            return;
            case 18:
            this.Planetary1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.Planetary2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 20:
            this.DoubleMeteor = ((System.Windows.Controls.Canvas)(target));
            return;
            case 21:
            this.DoubleMeteor1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 22:
            this.DoubleMeteor2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this.DoubleMeteor1_tracing = ((System.Windows.Shapes.Path)(target));
            return;
            case 24:
            this.DoubleMeteor2_tracing = ((System.Windows.Shapes.Path)(target));
            return;
            case 25:
            this.Energy = ((System.Windows.Controls.Canvas)(target));
            return;
            case 26:
            this.Energy_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 27:
            this.Energy1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 28:
            this.Energy2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 29:
            this.Blink = ((System.Windows.Shapes.Path)(target));
            return;
            case 30:
            this.Clock = ((System.Windows.Controls.Canvas)(target));
            return;
            case 31:
            this.Clock1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 32:
            this.Clock2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 33:
            this.Color_Pulse = ((System.Windows.Shapes.Path)(target));
            return;
            case 34:
            this.Color_Shift = ((System.Windows.Shapes.Path)(target));
            return;
            case 35:
            this.ColorWave = ((System.Windows.Controls.Canvas)(target));
            return;
            case 36:
            this.Color_Wave1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 37:
            this.Color_Wave2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 38:
            this.Marquee = ((System.Windows.Controls.Canvas)(target));
            return;
            case 39:
            this.Marquee1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 40:
            this.Marquee2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 41:
            this.Visor = ((System.Windows.Controls.Canvas)(target));
            return;
            case 42:
            this.Visor1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 43:
            this.Visor2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 44:
            this.RainbowFlashing = ((System.Windows.Controls.Canvas)(target));
            return;
            case 45:
            this.RainbowFlashing1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 46:
            this.RainbowFlashing2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 47:
            this.RainbowDoubleFlashing = ((System.Windows.Controls.Canvas)(target));
            return;
            case 48:
            this.RainbowDoubleFlashing1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 49:
            this.RainbowDoubleFlashing2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 50:
            this.bg_Cover = ((System.Windows.Controls.Image)(target));
            return;
            case 51:
            this.J_path_for_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 52:
            this.Animation2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 53:
            this.J_Rainbow = ((System.Windows.Shapes.Path)(target));
            return;
            case 54:
            this.J_Meteor = ((System.Windows.Shapes.Path)(target));
            return;
            case 55:
            this.J_Stack = ((System.Windows.Shapes.Path)(target));
            return;
            case 56:
            this.J_ColorRing = ((System.Windows.Shapes.Path)(target));
            return;
            case 57:
            this.J_Planetary = ((System.Windows.Shapes.Path)(target));
            return;
            case 58:
            this.J_DoubleMeteor = ((System.Windows.Shapes.Path)(target));
            return;
            case 59:
            this.J_DoubleMeteor_tracing = ((System.Windows.Shapes.Path)(target));
            return;
            case 60:
            this.J_Energy_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 61:
            this.J_Energy = ((System.Windows.Shapes.Path)(target));
            return;
            case 62:
            this.J_Blink = ((System.Windows.Shapes.Path)(target));
            return;
            case 63:
            this.J_Clock = ((System.Windows.Shapes.Path)(target));
            return;
            case 64:
            this.J_Color_Pulse = ((System.Windows.Shapes.Path)(target));
            return;
            case 65:
            this.J_Color_Shift = ((System.Windows.Shapes.Path)(target));
            return;
            case 66:
            this.J_Color_Wave = ((System.Windows.Shapes.Path)(target));
            return;
            case 67:
            this.J_Marquee = ((System.Windows.Shapes.Path)(target));
            return;
            case 68:
            this.J_Visor = ((System.Windows.Shapes.Path)(target));
            return;
            case 69:
            this.J_RainbowFlashing = ((System.Windows.Shapes.Path)(target));
            return;
            case 70:
            this.J_RainbowDoubleFlashing = ((System.Windows.Shapes.Path)(target));
            return;
            case 71:
            this.Radio = ((System.Windows.Controls.Canvas)(target));
            return;
            case 72:
            this.Rect1 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 73:
            this.Rect2 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 74:
            this.Rect3 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 75:
            this.Rect4 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 76:
            this.PCH = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 77:
            this.JRGB1 = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 78:
            this.JRAINBOW1 = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 79:
            this.JRAINBOW2 = ((System.Windows.Controls.RadioButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
