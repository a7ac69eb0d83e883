/*
 * Shows a motherboard picture for a device, lays five radio buttons with highlight rectangles over
 * it, and draws lighting effects on three shape areas. The constructor picks an image name from
 * the device table. On a worker thread it downloads the picture if it is not cached, then back on
 * the UI thread it loads that picture or falls back to a packaged one, showing or hiding the
 * overlay layers to match. Hover and check events store the button's index in shared MainData
 * fields and invoke caller-supplied callbacks, and the public Set...Style methods read those same
 * fields back. SetStyleEffect maps a style index to a named Style or Storyboard resource and
 * applies it with a color to one area or all three, keeping an Animations flag so the next plain
 * style first tears down running storyboards.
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
using System.Windows.Shapes;
using System.Threading;
using Windows.System.UserProfile;
using CS_CommonAPI;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B50_1_Z390M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B50_1_Z390M : UserControl
    {
        /// <summary>
        /// True while a whole-effect storyboard or a music style is active. While it is true, the
        /// next call that applies per-area effects first stops every storyboard and resets
        /// Path1–Path3 to a red fill and the Animation_NoAnimation style, then clears the flag.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// Style looked up for the current non-storyboard style. It stays null when the name has no
        /// matching resource, and then only the fills change.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Supplied by the owner through the properties below. The event handlers invoke these
        /// without a null check, so they must be assigned before the user can hover or check a
        /// button.
        /// </summary>
        private System.Func<object> mouse_enter_Callback;
        private System.Func<object> mouse_leave_Callback;

        private System.Func<object> checked_Callback;

        /// <summary>
        /// Hides the three overlay layers. It is used whenever the packaged fallback picture is
        /// shown, so effects are drawn only on a downloaded board image.
        /// </summary>
        private void HiddenAnimation()
        {
            this.All.Visibility = System.Windows.Visibility.Hidden;
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            this.Radio.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Reveals the overlay layers once the downloaded picture has loaded into bg.
        /// </summary>
        private void ShowAnimation()
        {
            this.All.Visibility = System.Windows.Visibility.Visible;
            this.Animation.Visibility = System.Windows.Visibility.Visible;
            this.Radio.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// One storyboard slot per area index 0–2. Per-area effects fill the slot matching In_Area,
        /// whole effects use slot 0, and every stop loop walks all three slots.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Highlight rectangles, kept parallel to listRadio: entry i of each list belongs to the
        /// button whose Tag is i.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Pause used between stopping an effect and applying the next one. Thread.Sleep blocks the
        /// calling thread for this long.
        /// </summary>
        int SleepTime = 10; //Milliseconds

        /// <summary>
        /// Indexed by the style index passed to SetStyleEffect, and each name is also a resource
        /// key. Names starting with "Animations" take the storyboard path and the Animation_ names
        /// take the Style path. Some entries repeat: 12 and 14 both hold Animation_MusicPOP, 13 and
        /// 15 Animation_Music, and 29 the same name as 1, so those indexes behave alike.
        /// </summary>
        string[] ItemStylesName = {
                     "Animation_Off"            //0
                    ,"Animations_ColorRing"     //1
                    ,"Animations_Meteor"        //2
                    ,"Animations_Stack"         //3
                    ,"Animation_Breathing"      //4
                    ,"Animation_Flashing"       //5
                    ,"Animation_Doubleflashing" //6
                    ,"Animation_NoAnimation" //7
                    ,"Animations_Lighting"      //8
                    ,"Animation_CPUTemp"      //9
                    ,"Animation_Random"      //10
                    ,"Animation_MusicPOP"      //11
                    ,"Animation_MusicPOP"      //12
                    ,"Animation_Music"      //13
                    ,"Animation_MusicPOP"      //14
                    ,"Animation_Music"      //15
                    ,"Animations_Planetary"      //16
                    ,"Animations_DoubleMeteor"      //17
                    ,"Animations_Energy"      //18
                    ,"Animations_JCORSAIR_Blink"      //19
                    ,"Animations_JCORSAIR_Clock"      //20
                    ,"Animations_JCORSAIR_ColorPulse"      //21
                    ,"Animations_JCORSAIR_ColorShift"      //22
                    ,"Animations_JCORSAIR_ColorWave"      //23
                    ,"Animations_JCORSAIR_Marquee"      //24
                    ,"Animations_JCORSAIR_RainbowWave"      //25
                    ,"Animations_JCORSAIR_Visor"      //26
                    ,"Animations_RainbowFlashing"      //27
                    ,"Animations_RainbowDoubleflashing"      //28
                    ,"Animations_ColorRing"      //29
        };

        /// <summary>
        /// Set by the constructor's background task. SetStyleEffect checks SavePath + SaveName to
        /// decide whether the board picture is present.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Each entry of List_Device_Image_Define is split on commas into device, filter and image
        /// file name. The first entry whose device equals Device, and whose filter is empty or
        /// contained in PlatformInfo.MKT, supplies the image. For example, "A,,a.png" matches
        /// Device "A" on any platform. An entry that matches must have three fields.
        /// </summary>
        public UC_Panel_7B50_1_Z390M(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;

            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] sIamge = DataCenter.List_Device_Image_Define[i].Split(',');
                if (sIamge[0].Equals(Device))
                {
                    if (sIamge[1] == "" || DataCenter.PlatformInfo.MKT.Contains(sIamge[1]))
                    {
                        imageName = sIamge[2];
                        break;
                    }
                }
            }

            // With no match, the packaged picture is loaded synchronously below and the layers are
            // hidden. Otherwise the work moves to a thread-pool task, so a download does not block
            // the constructor.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Reads the loading overlay's state synchronously on the UI thread. Only if
                    // the overlay was not already visible does this task show it and later hide
                    // it, so an overlay started elsewhere is left running.
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (loadingisRun == false)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // Chooses between two download hosts: the first when the OS or display LCID is
                    // 2052 or the home region is "CN". The image file name is appended to the host
                    // path.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = @" https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    // Pictures are cached under ProgramData, and an existing file is reused
                    // without downloading again. A failed download is only logged, and the missing
                    // file then leads to the fallback below.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // Loading runs on the UI thread because bg is a UI element. OnLoad caching
                    // reads the whole file during EndInit, so the file is no longer held open
                    // afterwards and can be deleted.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var bmi = new BitmapImage();
                                bmi.BeginInit();
                                bmi.CacheOption = BitmapCacheOption.OnLoad;
                                bmi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bmi.EndInit();
                                bg.Source = bmi;
                                ShowAnimation();
                            }
                            catch
                            {
                                // A cached file that cannot be decoded is removed, which makes the
                                // next check true and shows the packaged picture. A later
                                // construction will then download it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var bmi = new BitmapImage();
                                bmi.BeginInit();
                                bmi.CacheOption = BitmapCacheOption.OnLoad;
                                bmi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmi.EndInit();
                                bg.Source = bmi;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Undo the loading overlay only if this task turned it on.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else 
            {
                // No image entry for this device: show the packaged picture and hide the overlay
                // layers. Any load error is ignored.
                try
                {
                    var bmi = new BitmapImage();
                    bmi.BeginInit();
                    bmi.CacheOption = BitmapCacheOption.OnLoad;
                    bmi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bmi.EndInit();
                    bg.Source = bmi;
                    HiddenAnimation();
                }
                catch { }
            }

            // This setup runs right after the task is started, not after the picture loads, so the
            // buttons can respond before the image appears.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);

            // Tag holds the index as text and is read back by the hover handlers. Button order
            // here must match listRest.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B50_1_Z390M_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B50_1_Z390M_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B50_1_Z390M_Checked;
            }
        }

        /// <summary>
        /// Maps the button name to the same index its Tag holds and stores it in
        /// MainData.iCheckedCallBackIndex before invoking CheckedCallback. A name not listed does
        /// nothing.
        /// </summary>
        private void UC_Panel_7B50_1_Z390M_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB2":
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

        /// <summary>
        /// Stores the index of the button the mouse left in the shared MainData field, then invokes
        /// the callback. SetMouseLeaveStyle reads that field, so it relies on this handler having
        /// run first.
        /// </summary>
        private void UC_Panel_7B50_1_Z390M_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Same pattern for entering. SetMouseEnterStyle reads MainData.iEnterCallBackIndex as
        /// stored here.
        /// </summary>
        private void UC_Panel_7B50_1_Z390M_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Raises the hovered button's rectangle to 0.2 opacity, using the index last stored by the
        /// enter handler. An index outside 0–4 throws.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// On leave, the rectangle keeps a faint 0.1 if its button is checked, otherwise it becomes
        /// fully transparent.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked == true)
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            else
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
        }

        /// <summary>
        /// Checks the button at the stored index. If it was not checked yet, WPF raises Checked,
        /// which runs the handler above and invokes CheckedCallback again. Afterwards every
        /// rectangle, including the checked one, is set to 0 opacity.
        /// </summary>
        public void SetCheckedStyle()
        {
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// Plain accessors over the callback fields; assigning replaces any earlier callback.
        /// </summary>
        public System.Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }

        public System.Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }

        public System.Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }


        /// <summary>
        /// Resets the panel to no highlight and no selection. Unchecking raises Unchecked rather
        /// than Checked, and only Checked is subscribed, so CheckedCallback is not invoked.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
            {
                item.Opacity = 0.0;
            }
            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_StyleIndex indexes ItemStylesName (0–29), and In_ColorValue needs at least three
        /// bytes, read as red, green and blue. In_AllArea applies the effect to all three areas.
        /// Otherwise In_Area 0, 1 or 2 selects Path2, Path1 or Path3, and a negative area skips the
        /// per-area steps.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Nothing is applied unless the board picture file exists at the saved path, for
            // example when the fallback picture is shown after a failed download.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Only areas 0–2 exist, so larger values are ignored. This check also keeps
            // Array_Storyboard[In_Area] in range for the per-area steps; negative values are
            // excluded later by the > -1 tests.
            if (In_Area > 2)
            {
                return;
            }

            // Pure black becomes a fully transparent brush: {0,0,0} gives alpha 0, while {0,0,1}
            // keeps alpha 255.
            byte AlphaVaule = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                AlphaVaule = 0;
            }

            // The whole-effect layer is hidden on every call and made visible again only by the
            // whole-effect branch below.
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            // IndexOf returns 0 only for names starting with "Animations", so the Animation_ names
            // (Off, Breathing, Music and the rest) go to the Style path in the else.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                #region Color Animation
                // The color goes to the shapes of the chosen effect before its storyboard starts.
                // The other Animations styles keep whatever colors their shapes already have.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Meteor":
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path8.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path9.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        Path10.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path11.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path12.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Energy":
                        Energy.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_JCORSAIR_Marquee":
                        Path31.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path32.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path33.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                }
                #endregion

                #region Set Animation
                // Of the names in ItemStylesName only "Animations_Lighting" (8) takes this branch;
                // "Animations_Rainbow" and "Animations_Default" are not in the table.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Same teardown as in the Style path: stop every storyboard, force a red fill
                    // and the no-animation style on the three area paths, and set Tag to Stop
                    // before the swap and Start after it.
                    if (Animations) //只有在Animations為true時才需要使用下面的做法把全部的動畫清掉
                    {
                        // Remove any Animations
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

                        // Clean Animation Color From MasterControl
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); //Force set default red color for Rainbow animation
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); //Force set default red color for Rainbow animation
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); //Force set default red color for Rainbow animation

                        // Exchange Style
                        Path1.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path2.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path3.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";

                        Animations = false;
                    }

                    // Storyboards are keyed by style name plus an area suffix, e.g.
                    // "Animations_Lighting_2" for slot 2. A missing key leaves the slot null, so
                    // later stop loops skip it.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = (Storyboard)this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString());
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Area 0 is drawn by Path2 and area 1 by Path1. The Tag set to Stop here
                        // is not set back to Start in this branch.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Tag = "Stop";
                                break;
                            case 1:
                                Path1.Tag = "Stop";
                                break;
                            case 2:
                                Path3.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = (Storyboard)this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString());
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = (Storyboard)this.TryFindResource("Animations_Rainbow_" + i.ToString());
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Begin();
                    }
                }
                else
                {
                    // The flag makes the next Style-path call tear this effect down, and the layer
                    // hidden above is made visible again for it.
                    Animations = true;

                    this.Animation.Visibility = System.Windows.Visibility.Visible;

                    // Whole-effect storyboards are keyed by the bare style name and always stored
                    // in slot 0; the storyboards still in the slots are stopped first.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Array_Storyboard[0] = (Storyboard)this.TryFindResource(ItemStylesName[In_StyleIndex]);
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
                #endregion
            }
            else
            {
                // A missing key yields null, and then only the fills below change.
                StyleResource = (Style)this.TryFindResource(ItemStylesName[In_StyleIndex]);

                if (Animations) //只有在Animations為true時才需要使用下面的做法把全部的動畫清掉
                {
                    // Remove any Animations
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

                    // Clean Animation Color From MasterControl
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); //Force set default red color for Rainbow animation
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); //Force set default red color for Rainbow animation
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); //Force set default red color for Rainbow animation

                    // Exchange Style
                    Path1.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                    Path2.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                    Path3.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";

                    Animations = false;
                }

                // Music styles (indexes 11–15) always cover all areas and set the flag. This makes
                // the next non-music call run the teardown first, even though no storyboard was
                // started.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All areas: stop every storyboard, pause, recolor the three paths, then apply the
                // style with Tag going Stop then Start. For example, index 4 with {0,255,0} gives
                // all three paths an opaque green fill and the Animation_Breathing style.
                if (In_AllArea)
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
                    Thread.Sleep(SleepTime);

                    Path1.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Single area: only that area's storyboard slot is stopped. The fill is always
                    // set, but the style and the Tag toggle are applied only when the style
                    // resource exists.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    switch (In_Area)
                    {
                        case 0:
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                        case 1:
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(AlphaVaule, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
    }
}
