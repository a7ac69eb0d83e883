#pragma warning disable 1591

namespace UC_Mystic_Light.Animation_MB {
    using System;

    /// <summary>
    /// Interaction logic for UC_Panel_7C56_1_B550.xaml
    /// </summary>
    public partial class UC_Panel_7C56_1_B550 : System.Windows.Controls.UserControl {
        
        private bool Animations;
        
        private System.Windows.Style StyleResource;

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
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible));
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
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!System.IO.File.Exists(SavePath + SaveName))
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
                    else if (In_Area > -1)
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

    }
}

#pragma warning restore 1591
