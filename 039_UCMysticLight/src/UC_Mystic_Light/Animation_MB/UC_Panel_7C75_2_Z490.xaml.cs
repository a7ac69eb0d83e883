namespace UC_Mystic_Light.Animation_MB
{
    using CS_CommonAPI;
    using DataCenter = UC_Mystic_Light.DataCenter;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Windows.System.UserProfile;

    public partial class UC_Panel_7C75_2_Z490 : UserControl {
        private bool Animations = false;
        private Storyboard[] Array_Storyboard = new Storyboard[2];
        private Style StyleResource;
        private List<Rectangle> listRest = new List<Rectangle>();
        private System.Func<object> mouse_enter_Callback;
        private System.Func<object> mouse_leave_Callback;
        private System.Func<object> checked_Callback;
        private List<RadioButton> listRadio = new List<RadioButton>();
        private int SleepTime = 10;
        private string[] ItemStylesName = new string[] { 
            "Animation_Off", "Animations_Rainbow", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", 
            "Animations_ColorRing", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_Rainbow"
         };
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7C75_2_Z490(string Device)
        {
            this.InitializeComponent();
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] str = DataCenter.List_Device_Image_Define[i].Split(new Char[] { ',' });
                if (str[0].Equals(Device))
                {
                    if (str[1] == "" || DataCenter.PlatformInfo.MKT.Contains(str[1]))
                    {
                        imageName = str[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // 被調用時非同步跑圖片流程
                Task.Factory.StartNew(() =>
                {
                    // 若啟動時跑當funciton則關掉LoadingUI,由啟動function控制啟動關閉loading UI
                    bool loadingisRun = (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // 地區是CN使用，US使用
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    this.SaveName = imageName;
                    if (!System.IO.File.Exists(this.SavePath + this.SaveName))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                for (int c = 0; c < 3; c++)
                                {
                                    if (System.IO.File.Exists(this.SavePath + this.SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (c + 1).ToString());
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                            }
                            System.Threading.Thread.Sleep(100);
                            
                        }
                    }
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 若檔案存在(呼叫subfunciton 開始進入更新外觀檔案 開始顯示圖片
                        if (System.IO.File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                BitmapImage _image = new BitmapImage();
                                _image.BeginInit();
                                _image.CacheOption = BitmapCacheOption.OnLoad;
                                _image.UriSource = new System.Uri(System.IO.Path.Combine(this.SavePath, this.SaveName));
                                _image.EndInit();
                                bg.Source = _image;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { System.IO.File.Delete(this.SavePath + this.SaveName); } catch { }
                            }
                        }
                        if (!System.IO.File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                BitmapImage _image = new BitmapImage();
                                _image.BeginInit();
                                _image.CacheOption = BitmapCacheOption.OnLoad;
                                _image.UriSource = new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                _image.EndInit();
                                bg.Source = _image;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                try
                {
                    BitmapImage _image = new BitmapImage();
                    _image.BeginInit();
                    _image.CacheOption = BitmapCacheOption.OnLoad;
                    _image.UriSource = new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    _image.EndInit();
                    bg.Source = _image;
                    HiddenAnimation();
                }
                catch { }
            }

            this.listRest.Add(this.Rect1);
            this.listRest.Add(this.Rect2);
            this.listRest.Add(this.Rect3);
            this.listRest.Add(this.Rect4);

            this.listRadio.Add(this.PCH);
            this.listRadio.Add(this.JRGB1);
            this.listRadio.Add(this.JRAINBOW1);
            this.listRadio.Add(this.JRAINBOW2);
            for (int i = 0; i < listRadio.Count; i++)
            {
                this.listRadio[i].Tag = i.ToString();
                this.listRadio[i].MouseEnter += UC_Panel_7C75_2_Z490_MouseEnter;
                this.listRadio[i].MouseLeave += UC_Panel_7C75_2_Z490_MouseLeave;
                this.listRadio[i].Checked += UC_Panel_7C75_2_Z490_Checked;
            }

        }

        private void UC_Panel_7C75_2_Z490_Checked(object sender, RoutedEventArgs e)
        {
            string name = (sender as RadioButton).Name;
            switch (name)
            {
                case "PCH":
                    {
                        MainData.iCheckedCallBackIndex = 0;
                        this.CheckedCallback();
                        break;
                    }
                case "JRGB1":
                    {
                        MainData.iCheckedCallBackIndex = 1;
                        this.CheckedCallback();
                        break;
                    }
                case "JRAINBOW1":
                    {
                        MainData.iCheckedCallBackIndex = 2;
                        this.CheckedCallback();
                        break;
                    }
                case "JRAINBOW2":
                    {
                        MainData.iCheckedCallBackIndex = 3;
                        this.CheckedCallback();
                        break;
                    }

            }
        }

        private void UC_Panel_7C75_2_Z490_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseLeaveCallback();
        }

        private void UC_Panel_7C75_2_Z490_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseEnterCallback();
        }

        public void SetMouseEnterStyle()
        {
            this.listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        public void SetMouseLeaveStyle()
        {
            if (this.listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            }
            else
            {
                this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }
        public void SetCheckedStyle()
        {
            this.listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Rectangle r in this.listRest)
            {
                r.Opacity = 0;
            }
        }
        public System.Func<object> MouseEnterCallback
        {
            get
            {
                return mouse_enter_Callback;
            }
            set
            {
                this.mouse_enter_Callback = value;
            }
        }
        public System.Func<object> MouseLeaveCallback
        {
            get
            {
                return mouse_leave_Callback;
            }
            set
            {
                this.mouse_leave_Callback = value;
            }
        }
        public System.Func<object> CheckedCallback
        {
            get
            {
                return checked_Callback;
            }
            set
            {
                this.checked_Callback = value;
            }
        }
        public void ClearAllRect()
        {
            foreach (Rectangle r in this.listRest)
            {
                r.Opacity = 0;
            }

            foreach (RadioButton r in this.listRadio)
            {
                r.IsChecked = false;
            }
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if(!System.IO.File.Exists(this.SavePath + this.SaveName))
            {
                return;
            }

            if (In_Area > 1)
            {
                return;
            }

            byte value_255 = 255;
            byte value_204 = 204;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                value_255 = 0;
                value_204 = 0;
            }

            this.Animation.Visibility = Visibility.Hidden;

            // 是否為系統的效果
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                if (!this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {

                    switch (this.ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":

                            _75_PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(value_204,
                                                                                                  In_ColorValue[0],
                                                                                                  In_ColorValue[1],
                                                                                                  In_ColorValue[2]));
                            _75_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                                      In_ColorValue[0],
                                                                                      In_ColorValue[1],
                                                                                      In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            _75_PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(value_204,
                                                                                          In_ColorValue[0],
                                                                                          In_ColorValue[1],
                                                                                          In_ColorValue[2]));
                            _75_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                                      In_ColorValue[0],
                                                                                      In_ColorValue[1],
                                                                                      In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            _75_PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(value_204,
                                                                                      In_ColorValue[0],
                                                                                      In_ColorValue[1],
                                                                                      In_ColorValue[2]));
                            _75_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                                      In_ColorValue[0],
                                                                                      In_ColorValue[1],
                                                                                      In_ColorValue[2]));
                            break;
                    }

                }

                if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    if (this.Animations)
                    {
                        for (int i = 0; i < this.Array_Storyboard.Length; i++)
                        {
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Stop();
                            }
                        }

                        this._75_PCH_BasicStyle.Tag = "Stop";
                        this._75_JRGB_1_BasicStyle.Tag = "Stop";
                        this._75_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        this._75_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        this._75_PCH_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this._75_JRGB_1_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this._75_PCH_BasicStyle.Tag = "Start";
                        this._75_JRGB_1_BasicStyle.Tag = "Start";
                        this.Animations = false;
                    }

                    if (In_AllArea)
                    {
                        for (int i = 0; i < this.Array_Storyboard.Length; i++)
                        {
                            this.Array_Storyboard[i] = this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        switch (In_Area)
                        {
                            case 0:
                                this._75_PCH_BasicStyle.Tag = "Stop";
                                break;
                            case 1:
                                this._75_JRGB_1_BasicStyle.Tag = "Stop";
                                break;
                        }

                        this.Array_Storyboard[In_Area] = this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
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
                            this.Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                        return;
                    }

                    this.Animations = true;

                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }

                    System.Threading.Thread.Sleep(SleepTime);
                    this.Animation.Visibility = Visibility.Visible;
                    this.Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                this.StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
                if (this.Animations)
                {
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                            this.Array_Storyboard[i].Stop();
                    }
                    this._75_PCH_BasicStyle.Tag = "Stop";
                    this._75_JRGB_1_BasicStyle.Tag = "Stop";

                    this._75_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    this._75_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    this._75_PCH_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this._75_JRGB_1_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this._75_PCH_BasicStyle.Tag = "Start";
                    this._75_JRGB_1_BasicStyle.Tag = "Start";

                    this.Animations = false;
                }

                if (this.ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    this.ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    this.Animations = true;
                    In_AllArea = true;
                }

                if (In_AllArea)
                {
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                            this.Array_Storyboard[i].Stop();
                    }

                    this._75_PCH_BasicStyle.Tag = "Stop";
                    this._75_JRGB_1_BasicStyle.Tag = "Stop";

                    System.Threading.Thread.Sleep(SleepTime);

                    this._75_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                    In_ColorValue[0],
                                                                    In_ColorValue[1],
                                                                    In_ColorValue[2]
                                                                    ));
                    this._75_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                    In_ColorValue[0],
                                                                    In_ColorValue[1],
                                                                    In_ColorValue[2]
                                                                    ));
                    if (this.StyleResource != null)
                    {
                        this._75_PCH_BasicStyle.Style = this.StyleResource;
                        this._75_JRGB_1_BasicStyle.Style = this.StyleResource;
                        this._75_PCH_BasicStyle.Tag = "Start";
                        this._75_JRGB_1_BasicStyle.Tag = "Start";
                    }
                }
                else
                {
                    if (In_Area > -1)
                    {
                        if (this.Array_Storyboard[In_Area] != null)
                            this.Array_Storyboard[In_Area].Stop();

                        switch (In_Area)
                        {
                            case 0:
                                this._75_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                    In_ColorValue[0],
                                                                    In_ColorValue[1],
                                                                    In_ColorValue[2]
                                                                    ));
                                if (this.StyleResource != null)
                                {
                                    this._75_PCH_BasicStyle.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    this._75_PCH_BasicStyle.Style = this.StyleResource;
                                    this._75_PCH_BasicStyle.Tag = "Start";
                                }

                                break;
                            case 1:
                                this._75_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(value_255,
                                                                                In_ColorValue[0],
                                                                                In_ColorValue[1],
                                                                                In_ColorValue[2]
                                                                                ));
                                if (this.StyleResource != null)
                                {
                                    this._75_JRGB_1_BasicStyle.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    this._75_JRGB_1_BasicStyle.Style = this.StyleResource;
                                    this._75_JRGB_1_BasicStyle.Tag = "Start";
                                }
                                break;

                        }

                    }
                }

            }

        }

        private void HiddenAnimation()
        {
            this._75_PCH_BasicStyle.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this._75_JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        private void ShowAnimation()
        {
            this._75_PCH_BasicStyle.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this._75_JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        internal Path _75_JRGB_1_1;
        internal Path _75_JRGB_1_BasicStyle;
        internal System.Windows.Controls.Canvas Radio;
        internal Rectangle Rect1;
        internal Rectangle Rect3;
        internal Rectangle Rect4;
        internal System.Windows.Controls.RadioButton JRGB1;
        internal System.Windows.Controls.RadioButton JRAINBOW2;
        internal System.Windows.Controls.RadioButton JRAINBOW1;
    }
}
