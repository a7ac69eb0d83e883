/*
 * Picks a board picture for the given device from a comma-separated definition list, downloads it
 * into a local cache on a background task if it is missing, and shows it as the panel background,
 * or a packaged image if it can't be loaded. Five radio buttons, one per lighting area, report
 * hover and selection by storing an index in MainData and then invoking a parameterless callback
 * that the owner assigns. The public Set...Style methods read those same MainData index fields.
 * SetStyleEffect colors one or all four area paths, then either applies a named Style or starts
 * named Storyboard resources. Started storyboards are kept in a four-slot array so a later call
 * can stop them.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using System.Windows.Media;
using Windows.ApplicationModel.VoiceCommands;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Threading.Tasks;
using Windows.System;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary> 
    /// UC_Panel_7B18_1_Z390 的互動邏輯 
    /// </summary> 
    public partial class UC_Panel_7B18_1_Z390 : UserControl
    {
        /// <summary>
        /// True after SetStyleEffect has started a storyboard effect or a music style; the next
        /// lighting or Style call sees it, stops every stored storyboard and resets all four paths
        /// to opaque red with the "Animation_NoAnimation" style before applying its own effect.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// Style looked up by name on the most recent Style-branch call of SetStyleEffect; it stays
        /// null when no resource has that name, and then only the path colors change.
        /// </summary>
        private System.Windows.Style StyleResource;
        System.Func<object> mouse_enter_Callback;
        System.Func<object> mouse_leave_Callback;
        System.Func<object> checked_Callback;
        /// <summary>
        /// One slot per area index 0 to 3; a slot holds the storyboard last started for that area,
        /// or for slot 0 the single storyboard of a non-lighting effect, so later calls can stop
        /// it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[4];
        /// <summary>
        /// Highlight rectangles, parallel by index to listRadio: position i in one list belongs to
        /// the radio button whose Tag is i.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds the calling thread is blocked between stopping an effect and applying the
        /// next one.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed directly by In_StyleIndex in SetStyleEffect. Names that start with "Animations"
        /// are driven by storyboards; every other name is looked up as a Style.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off", "Animations_ColorRing", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_RainbowWave", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_ColorRing" };
        /// <summary>
        /// Filled in on the constructor's background task and read later on the dispatcher and by
        /// SetStyleEffect, which does nothing until SavePath + SaveName names an existing file.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        /// <summary>
        /// The first definition line whose first field equals Device and whose second field is
        /// empty or contained in PlatformInfo.MKT supplies the image name in its third field. With
        /// no match, the packaged image is shown at once, no download runs, and the cache fields
        /// stay empty. The radio-button wiring at the end runs synchronously, whichever branch is
        /// taken.
        /// </summary>
        public UC_Panel_7B18_1_Z390(string Device)
        {
            InitializeComponent();
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] arrListStr = DataCenter.List_Device_Image_Define[i].Split(',');
                if (arrListStr[0].Equals(Device))
                {
                    //取得圖片列為空值
                    //取得與中心地區吻合
                    //取得機種各區域都相同前提下，跳出
                    if (arrListStr[1] == "" || DataCenter.PlatformInfo.MKT.Contains(arrListStr[1]))
                    {
                        // The search stops at the first match, so when several lines fit, the
                        // earlier one in the list wins.
                        imageName = arrListStr[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Read on the UI thread before the task starts. Only a constructor that found the
                // loading overlay hidden shows it and later hides it, so an overlay started by
                // someone else is left alone.
                bool loadingisRun = MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible);
                // The download and the file checks run off the UI thread; every change to controls
                // is sent back through Application.Current.Dispatcher.
                Task.Factory.StartNew(new Action(() =>
                {
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), DispatcherPriority.Normal);
                    }
                    //判斷使用者為那個機房

                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // An OS or display LCID of 2052, or a home region of "CN", selects the
                        // first host; every other setting uses the second.
                        DownloadUrl = " https://images-cn.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://images.vendor.example/autobios/product_pic/MB/" + imageName;

                    }
                    // The cache folder sits under the ProgramData path, and the image keeps its
                    // definition-list name there, so each image name is downloaded only once.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";//使用者系統資料夾下檔案
                    //指定存檔名稱
                    SaveName = imageName;
                    // A file already in the cache skips the network; the download result is only
                    // logged, because the dispatcher step below checks the file again either way.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }
                    // Queued after the download has finished, so the file check below sees the
                    // final state of the cache.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                // OnLoad reads the whole image into memory during EndInit and
                                // releases the file, which lets the catch below delete it.
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                b.EndInit();
                                bg.Source = b;
                                HiddenAnimation();
                            }
                            catch
                            {
                                // A cached file that fails to decode is removed, so the fallback
                                // check just below finds no file and loads the packaged image, and
                                // a later construction downloads it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Reached both when no cached file was ever obtained and when the cached
                        // one was just deleted.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage BitmapImage_MB = new BitmapImage();
                                BitmapImage_MB.BeginInit();
                                BitmapImage_MB.CacheOption = BitmapCacheOption.OnLoad;
                                BitmapImage_MB.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                BitmapImage_MB.EndInit();
                                bg.Source = BitmapImage_MB;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Hides the overlay only when this constructor was the one that showed it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }


                    }), DispatcherPriority.Normal);
                }));
            }
            else
            {
                // No definition line matched the device, so the packaged image is used directly on
                // the UI thread.
                try
                {
                    BitmapImage BitmapImage_MB = new BitmapImage();
                    BitmapImage_MB.BeginInit();
                    BitmapImage_MB.CacheOption = BitmapCacheOption.OnLoad;
                    BitmapImage_MB.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    BitmapImage_MB.EndInit();
                    bg.Source = BitmapImage_MB;
                    HiddenAnimation();
                }
                catch { }
            }

            // Rect1 to Rect5 are added in the same order as the radio buttons, so a radio's Tag
            // index also picks its highlight rectangle.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRadio.Add(PCH);
            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW);
            // Tag holds the list position as a string (PCH "0" to JRAINBOW "4"); the mouse
            // handlers convert it back to an int.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B18_1_Z390_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B18_1_Z390_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B18_1_Z390_Checked;
            }
        }

        /// <summary>
        /// Hides the animation layers, the four area paths and the radio group; it is called each
        /// time a background image is set.
        /// </summary>
        private void HiddenAnimation()
        {
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Path_all1.Visibility = Visibility.Hidden;
            Path_all2.Visibility = Visibility.Hidden;
            Path_all3.Visibility = Visibility.Hidden;
            Path_all4.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Counterpart of HiddenAnimation that makes the same seven elements visible again.
        /// </summary>
        private void ShowAnimation()
        {
            Animation1.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            Path_all1.Visibility = Visibility.Visible;
            Path_all2.Visibility = Visibility.Visible;
            Path_all3.Visibility = Visibility.Visible;
            Path_all4.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Maps the checked radio button's name to a MainWindow.Area value, stores it in
        /// MainData.iCheckedCallBackIndex and invokes CheckedCallback. SetCheckedStyle later uses
        /// that stored value as an index into listRadio.
        /// </summary>
        void UC_Panel_7B18_1_Z390_Checked(object sender, RoutedEventArgs e)
        {
            // A name outside the five cases falls through the switch, and no callback is invoked.
            string name = (sender as RadioButton).Name;
            switch (name)
            {
                case "PCH":
                    MainData.iCheckedCallBackIndex = (int)MainWindow.Area.iPCH;
                    CheckedCallback();
                    break;
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = (int)MainWindow.Area.iMysticLight;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = (int)MainWindow.Area.iJRGB1;
                    CheckedCallback();
                    break;
                case "JRGB2":
                    MainData.iCheckedCallBackIndex = (int)MainWindow.Area.iJRGB2;
                    CheckedCallback();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = (int)MainWindow.Area.iJRainbow;
                    CheckedCallback();
                    break;
            }
        }

        /// <summary>
        /// The callback takes no arguments, so the hovered radio's index reaches SetMouseLeaveStyle
        /// through MainData.iLeaveCallBackIndex. MouseLeaveCallback must be assigned before the
        /// user hovers, since invoking a null delegate throws.
        /// </summary>
        void UC_Panel_7B18_1_Z390_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();

        }

        /// <summary>
        /// Stores the hovered radio's Tag index in MainData.iEnterCallBackIndex for
        /// SetMouseEnterStyle, then invokes MouseEnterCallback, which must already be assigned.
        /// </summary>
        void UC_Panel_7B18_1_Z390_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Hover highlight: the rectangle at the stored enter index gets opacity 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// On leave, a checked area keeps a faint 0.1 highlight and an unchecked one goes back to
        /// 0; for example, index 2 with JRGB1 checked ends at 0.1.
        /// </summary>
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
        /// <summary>
        /// Checks the radio at the stored checked index, then clears every highlight, including the
        /// one for the newly checked area.
        /// </summary>
        public void SetCheckedStyle()
        {
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;


            foreach (Rectangle r in listRest)
            {
                r.Opacity = 0;
            }
        }

        /// <summary>
        /// Plain holders for the owner's callbacks; the three event handlers above invoke them
        /// right after storing their index.
        /// </summary>
        public System.Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set
            {
                mouse_enter_Callback = value;
            }
        }

        public System.Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set
            {
                mouse_leave_Callback = value;
            }
        }

        public System.Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set
            {
                checked_Callback = value;
            }
        }

        /// <summary>
        /// Resets all highlights to opacity 0 and unchecks all five radio buttons.
        /// </summary>
        public void ClearAllRect()
        {
            for (int idx = 0; idx < listRest.Count; idx++)
            {
                listRest[idx].Opacity = 0;
            }

            for (int idx = 0; idx < listRadio.Count; idx++)
            {
                listRadio[idx].IsChecked = false;
            }
        }

        /// <summary>
        /// Applies effect In_StyleIndex with color In_ColorValue (red, green and blue in bytes 0 to
        /// 2) either to every area or to the area In_Area (0 to 3, or -1 for none). Names starting
        /// with "Animations" are handled with storyboards; the rest swap Path Styles. In_AllArea is
        /// forced true for the music styles.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {

            // Does nothing until a downloaded background image exists in the cache. It also
            // returns when the packaged fallback image is in use, because that image is not stored
            // at SavePath + SaveName.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Only the four areas that have a path and a storyboard slot (0 to 3) are accepted.
            if (In_Area > 3)
            {
                return;
            }
            // Pure black means "off": {0,0,0} gives alpha 0, a fully transparent brush, while
            // {255,0,0} keeps alpha 255 and paints opaque red.
            byte alpha_value = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha_value = 0;
            }

            // The two animation layers are hidden on every call; only the non-lighting storyboard
            // path below shows them again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            // IndexOf == 0 means the name starts with "Animations". For example,
            // "Animations_Meteor" (index 2) takes this branch, while "Animation_Breathing" (index
            // 4) goes to the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {

                // The sleep runs before any storyboard is stopped or started in this branch.
                Thread.Sleep(SleepTime);
                // Names in this list bring their own colors, so only the remaining storyboard
                // effects get a fill here.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    )
                {
                    // Just these four effects have shapes to tint. Other names that pass the
                    // filter, such as "Animations_Stack" compared with
                    // "Animations_RainbowFlashing", differ here: the first gets a fill and the
                    // second gets none.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor3.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack3.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy_all.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy1_all.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            C_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Marquee2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Marquee2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // Lighting-type effects use one storyboard per area, named with the effect name
                // plus "_0" to "_3".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Undoes an earlier storyboard effect first, so the per-area storyboards start
                    // from red paths carrying the "Animation_NoAnimation" style.
                    if (Animations)
                    {

                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Path_all1.Tag = "Stop";
                        Path_all2.Tag = "Stop";
                        Path_all3.Tag = "Stop";
                        Path_all4.Tag = "Stop";
                        Path_all1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_all2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_all3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_all4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_all1.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_all2.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_all3.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_all4.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_all1.Tag = "Start";
                        Path_all2.Tag = "Start";
                        Path_all3.Tag = "Start";
                        Path_all4.Tag = "Start";
                        Animations = false;
                    }

                    // For all areas, slot i receives the resource "<name>_i" for i = 0..3. A
                    // missing resource leaves its slot null, which later stop loops skip.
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
                    else if (In_Area > -1)//單一分區就不會有彩虹效果，為了以防萬一，如果要做紙則是前端傳入修改彩虹顏色
                    {
                        // Area index to path: PCH is Path_all3, MysticLight is Path_all1, JRGB1 is
                        // Path_all4 and JRGB2 is Path_all2; the Style branch below uses the same
                        // mapping.
                        switch (In_Area)
                        {
                            case (int)MainWindow.Area.iPCH:
                                Path_all3.Tag = "Stop";
                                break;
                            case (int)MainWindow.Area.iMysticLight:
                                Path_all1.Tag = "Stop";
                                break;
                            case (int)MainWindow.Area.iJRGB1:
                                Path_all4.Tag = "Stop";
                                break;
                            case (int)MainWindow.Area.iJRGB2:
                                Path_all2.Tag = "Stop";
                                break;
                        }
                        // Only the selected area's slot is replaced. For example, In_Area 2 with
                        // "Animations_Lighting" looks up "Animations_Lighting_2", and the other
                        // three slots keep their storyboards.
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    // A per-area rainbow set fills all four slots with "Animations_Rainbow_0" to
                    // "_3".
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }

                    }
                    else
                    {
                        // The storyboards still in the slots are stopped before slot 0 is replaced.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            // Slots 1 to 3 keep their stopped storyboards, so a later stop loop
                            // stops them again, which has no effect.
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        // Marks a storyboard effect as active so that the next lighting or Style
                        // call resets the paths before applying its own effect.
                        Animations = true;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        // Non-lighting effects use a single storyboard named exactly like the
                        // effect, held in slot 0 and shown on the two animation layers made
                        // visible just above.
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                }

            }
            else
            {



                // Styles are looked up by the effect name itself; a null result still lets the
                // colors below be applied.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                // Clears a previous storyboard effect so that the Style is applied to paths
                // already reset to red with no animation.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Path_all1.Tag = "Stop";
                    Path_all2.Tag = "Stop";
                    Path_all3.Tag = "Stop";
                    Path_all4.Tag = "Stop";
                    Path_all1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_all2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_all3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_all4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_all1.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_all2.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_all3.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_all4.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_all1.Tag = "Start";
                    Path_all2.Tag = "Start";
                    Path_all3.Tag = "Start";
                    Path_all4.Tag = "Start";
                    Animations = false;
                }
                // Music styles always cover every area and set Animations, so whatever is applied
                // next first resets the paths.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // For all areas, the fill and style of the four paths are replaced together after
                // every stored storyboard has stopped.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    // Each path's Tag is set to "Stop" before its fill and style change and to
                    // "Start" after them; when the style is missing, the Tag stays "Stop".
                    Path_all1.Tag = "Stop";
                    Path_all2.Tag = "Stop";
                    Path_all3.Tag = "Stop";
                    Path_all4.Tag = "Stop";
                    // The sleep separates the stop from the new fill and style.
                    Thread.Sleep(SleepTime);
                    Path_all1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_all2.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_all3.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_all4.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // With no matching Style, the paths keep their old style and only the new
                    // color shows.
                    if (StyleResource != null)
                    {
                        Path_all1.Style = StyleResource;
                        Path_all2.Style = StyleResource;
                        Path_all3.Style = StyleResource;
                        Path_all4.Style = StyleResource;
                        Path_all1.Tag = "Start";
                        Path_all2.Tag = "Start";
                        Path_all3.Tag = "Start";
                        Path_all4.Tag = "Start";
                    }
                }
                else
                {
                    // A single area only stops its own slot's storyboard; the other areas keep
                    // running their effects.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        // Each case colors one path and, when a Style was found, applies it
                        // between "Stop" and "Start" Tags with the same short sleep. An In_Area of
                        // -1 changes nothing here.
                        switch (In_Area)
                        {
                            case (int)MainWindow.Area.iPCH:
                                Path_all3.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_all3.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_all3.Style = StyleResource;
                                    Path_all3.Tag = "Start";
                                }
                                break;

                            case (int)MainWindow.Area.iMysticLight:
                                Path_all1.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_all1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_all1.Style = StyleResource;
                                    Path_all1.Tag = "Start";
                                }
                                break;
                            case (int)MainWindow.Area.iJRGB1:
                                Path_all4.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_all4.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_all4.Style = StyleResource;
                                    Path_all4.Tag = "Start";
                                }
                                break;
                            case (int)MainWindow.Area.iJRGB2:
                                Path_all2.Fill = new SolidColorBrush(Color.FromArgb(alpha_value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_all2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_all2.Style = StyleResource;
                                    Path_all2.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
