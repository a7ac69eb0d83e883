/*
 * A user control that shows a board picture with selectable zones and draws colour effects over
 * it. The constructor looks up an image name for the device, loads a cached or downloaded copy on
 * a background task and then updates the view on the dispatcher; without an image it shows a
 * packaged picture and hides every effect shape. Seven radio buttons report hover and check
 * through MainData indices plus host callbacks, and the Set*Style methods read those indices back
 * to update the highlight rectangles. SetStyleEffect recolours the zones and starts storyboards or
 * swaps styles, using Array_Storyboard and the Animations flag so that each new style stops the
 * effects of the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B92_1_X399.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B92_1_X399 : UserControl
    {
        /// <summary>
        /// Set when a whole-board storyboard or a music style is active; the next SetStyleEffect
        /// call sees it, stops every storyboard and resets the zone paths to opaque red with the
        /// Animation_NoAnimation style before applying the new style.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// The Style looked up for the current non-storyboard style index; it is null when no Style
        /// resource has that key, and then fills are changed but styles are left alone.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Backing fields for the three public callback properties; the event handlers invoke them
        /// directly after storing the matching MainData index, so the host assigns them before the
        /// user interacts with the radios.
        /// </summary>
        private Func<Object> mouse_enter_Callback;
        private Func<Object> mouse_leave_Callback;
        private Func<Object> checked_Callback;

        /// <summary>
		/// 隱藏所有動態燈
		/// </summary>
		private void HiddenAnimation()
        {
            // Hides every effect shape and the Radio element; the constructor calls it only when
            // the packaged fallback picture is shown instead of a board image.
            Path_bottomright.Visibility = Visibility.Hidden;
            Path_bottomright_rainbow.Visibility = Visibility.Hidden;
            Path_colorwave_visor_doublemeteor_planetary2.Visibility = Visibility.Hidden;
            Path_clock_rainbowwave_energy_colorring_doublemeteor2.Visibility = Visibility.Hidden;
            Path_pulse_blink_planetary2.Visibility = Visibility.Hidden;
            Path_marquee4.Visibility = Visibility.Hidden;
            Path_iocover1.Visibility = Visibility.Hidden;
            Path_iocover2.Visibility = Visibility.Hidden;
            Path_iocover3.Visibility = Visibility.Hidden;
            Path_pch.Visibility = Visibility.Hidden;
            Path_jrgb1.Visibility = Visibility.Hidden;
            Path_jrgb2.Visibility = Visibility.Hidden;
            Path_iocover1_rainbow.Visibility = Visibility.Hidden;
            Path_iocover2_rainbow.Visibility = Visibility.Hidden;
            Path_iocover3_rainbow.Visibility = Visibility.Hidden;
            Path_pch_rainbow.Visibility = Visibility.Hidden;
            Path_jrgb1_rainbow.Visibility = Visibility.Hidden;
            Path_jrgb2_rainbow.Visibility = Visibility.Hidden;
            Path_colorwave_visor_doublemeteor_planetary.Visibility = Visibility.Hidden;
            Path_clock_rainbowwave_energy_colorring_doublemeteor.Visibility = Visibility.Hidden;
            Path_pulse_blink_planetary.Visibility = Visibility.Hidden;
            Path_marquee1.Visibility=Visibility.Hidden;
            Path_marquee2.Visibility=Visibility.Hidden;
            Path_marquee3.Visibility=Visibility.Hidden;
            Path_marquee5.Visibility=Visibility.Hidden;
            Radio.Visibility=Visibility.Hidden;
        }
        /// <summary>
        /// 顯示所有動態燈
        /// </summary>
        private void ShowAnimation()
        {
            // Mirror of HiddenAnimation; called once the board image has been decoded, so the
            // effect shapes only appear over a real board picture.
            Path_bottomright.Visibility = Visibility.Visible;
            Path_bottomright_rainbow.Visibility = Visibility.Visible;
            Path_colorwave_visor_doublemeteor_planetary2.Visibility = Visibility.Visible;
            Path_clock_rainbowwave_energy_colorring_doublemeteor2.Visibility = Visibility.Visible;
            Path_pulse_blink_planetary2.Visibility = Visibility.Visible;
            Path_marquee4.Visibility = Visibility.Visible;
            Path_iocover1.Visibility = Visibility.Visible;
            Path_iocover2.Visibility = Visibility.Visible;
            Path_iocover3.Visibility = Visibility.Visible;
            Path_pch.Visibility = Visibility.Visible;
            Path_jrgb1.Visibility = Visibility.Visible;
            Path_jrgb2.Visibility = Visibility.Visible;
            Path_iocover1_rainbow.Visibility = Visibility.Visible;
            Path_iocover2_rainbow.Visibility = Visibility.Visible;
            Path_iocover3_rainbow.Visibility = Visibility.Visible;
            Path_pch_rainbow.Visibility = Visibility.Visible;
            Path_jrgb1_rainbow.Visibility = Visibility.Visible;
            Path_jrgb2_rainbow.Visibility = Visibility.Visible;
            Path_colorwave_visor_doublemeteor_planetary.Visibility = Visibility.Visible;
            Path_clock_rainbowwave_energy_colorring_doublemeteor.Visibility = Visibility.Visible;
            Path_pulse_blink_planetary.Visibility = Visibility.Visible;
            Path_marquee1.Visibility=Visibility.Visible;
            Path_marquee2.Visibility=Visibility.Visible;
            Path_marquee3.Visibility=Visibility.Visible;
            Path_marquee5.Visibility=Visibility.Visible;
            Radio.Visibility=Visibility.Visible;
        }



        /// <summary>
        /// 存放所有Storyboard資源
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[5];
        /// <summary>
        /// Delay in milliseconds used by Thread.Sleep between tagging paths "Stop" and applying new
        /// fills or styles; it blocks whichever thread calls SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by the style index passed to SetStyleEffect, so valid indices run from 0 to 27.
        /// Each entry is a resource key: names starting with "Animations" are looked up as
        /// Storyboards, the others as Styles. Some keys repeat, so several indices give the same
        /// effect, e.g. 11, 12 and 14 all resolve to Animation_MusicPOP and 1 and 27 both to
        /// Animations_ColorRing.
        /// </summary>
        private string[] ItemStylesName = new string[]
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
        /// <summary>
        /// Device is matched against the first column of the image definition table to choose the
        /// board picture; the zone lists and radio handlers are wired after the image load is
        /// started.
        /// </summary>
        public UC_Panel_7B92_1_X399(string Device)
        {
            InitializeComponent();
            string imageName = string.Empty;                
            // Each row is comma-separated as device, market filter, image file name. The first row
            // whose device matches and whose filter is empty or contained in the platform MKT
            // string wins, e.g. a row "X,,a.png" matches device "X" on any market. The loop stops
            // at that first match.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                var row = DataCenter.List_Device_Image_Define[i].Split(',');
                if (row[0].Equals(Device))
                {
                    if (row[1] == "" || DataCenter.PlatformInfo.MKT.Contains(row[1]))
                    {
                        imageName = row[2];
                        break;
                    }
                }
            }

            // With no matching row the else branch shows the packaged picture synchronously;
            // otherwise the picture is fetched on a background task so the download does not run
            // on the constructing thread.
            if (imageName != string.Empty)
            {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Dispatcher.Invoke waits for the answer, so the task knows whether the loading
                // overlay was already visible; only when it was not does this task show it and,
                // later, hide it again, leaving an overlay started by someone else running.
                bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                if (!loadingisRun)
                {
                    Application.Current.Dispatcher.BeginInvoke(((Action)(() =>
                    {
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                        MainData.main_window.story.Begin();
                    })));
                }

                // The download host is chosen by locale: either LCID equal to 2052 or a home
                // geographic region of "CN" selects the first host, anything else the second. Both
                // URLs end in the same product folder plus the image name.
                if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || global::Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                {
                    DownloadUrl = " https://liveupdate-cn.example/autobios/pelravel_product_pic/MB/" + imageName;
                }
                else
                {
                    DownloadUrl = " https://liveupdate.example/autobios/pelravel_product_pic/MB/" + imageName;
                }

                // Images are cached under ProgramData; the path and name are kept in fields
                // because SetStyleEffect later tests the same file to decide whether effects may
                // be drawn.
                SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                SaveName = imageName;

                // A cached file is reused as is; the download is attempted only when the file is
                // absent. Both outcomes are written through WriteErrLog, and a failed download
                // leaves no file, which the dispatcher step below treats as "use the fallback".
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

                // UI objects may only be touched on the dispatcher thread, so loading the picture
                // and changing visibility is queued there with BeginInvoke.
                Application.Current.Dispatcher.BeginInvoke(((Action)(() =>
                {
                    // OnLoad makes the bitmap read the whole file during EndInit, so the file is
                    // not held open afterwards. If decoding throws, the file is deleted, which
                    // makes the next File.Exists check false and falls through to the packaged
                    // picture.
                    if (File.Exists(SavePath + SaveName))
                    {
                        try
                        {
                            BitmapImage bi = new BitmapImage();
                            bi.BeginInit();
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                            bi.EndInit();
                            bg.Source = bi;
                            ShowAnimation();
                        }
                        catch { try { File.Delete(SavePath + SaveName); } catch { } }
                    }
                    // This second check covers both a download that never produced a file and a
                    // cached file just deleted as undecodable; in either case the packaged picture
                    // is shown and the effect shapes are hidden.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        try
                        {
                            BitmapImage bi = new BitmapImage();
                            bi.BeginInit();
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                            bi.EndInit();
                            bg.Source = bi;
                            HiddenAnimation();
                        }
                        catch { }
                    }

                    // Undo the overlay only if this task turned it on, matching the loadingisRun
                    // test above.
                    if (!loadingisRun)
                    {
                        MainData.main_window.story.Stop();
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                    }

                }
                )));
            }
            );
            }
            else
            {
                // Same fallback as the dispatcher path, done directly because no download is
                // needed when the device has no image entry.
                try
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi.EndInit();
                    bg.Source = bi;
                    HiddenAnimation();
                }
                catch { }
            }

            
            // listRest and listRadio are parallel: entry i of each belongs to zone i, 0 to 6. The
            // Set*Style methods rely on that pairing when they set a rectangle's opacity from its
            // radio's checked state.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);
            listRadio.Add(BOTTOMRIGHT);
            listRadio.Add(PCH);
            listRadio.Add(IOCover);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR_STRIP);

            // The Tag holds the zone index as text so the mouse handlers can recover it with
            // Convert.ToInt32 without a name lookup.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B92_1_X399_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B92_1_X399_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B92_1_X399_Checked;
            }
        }
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Maps the checked radio's name to a zone index in MainData.iCheckedCallBackIndex and then
        /// notifies the host, which reads that shared index; the index must be stored before the
        /// callback runs.
        /// </summary>
        private void UC_Panel_7B92_1_X399_Checked(object sender, RoutedEventArgs e)
        {
            switch (((RadioButton)sender).Name)
            {
				case "BOTTOMRIGHT":
					MainData.iCheckedCallBackIndex = 0;
					CheckedCallback();
					break;
				case "PCH":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
				case "IOCover":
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
					// Indices 7 to 9 also land on this one strip radio. Checking it keeps such an
					// index and skips the callback, so the strip does not reset it to 6.
					if (MainData.iCheckedCallBackIndex > 6 && MainData.iCheckedCallBackIndex <= 9)
						break;
					MainData.iCheckedCallBackIndex = 6;
					CheckedCallback();
					break;
				// An unknown name stores index 6 but does not call the host.
				default:
                    MainData.iCheckedCallBackIndex = 6;
                    break;
            }
        }

        /// <summary>
        /// Stores the hovered zone index from the Tag before calling the host, which can then call
        /// SetMouseLeaveStyle to act on that index.
        /// </summary>
        private void UC_Panel_7B92_1_X399_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32(((RadioButton)(sender)).Tag);
            MouseLeaveCallback();
        }
        /// <summary>
        /// Same pattern as the leave handler, feeding SetMouseEnterStyle through
        /// MainData.iEnterCallBackIndex.
        /// </summary>
        private void UC_Panel_7B92_1_X399_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32(((RadioButton)(sender)).Tag);
            MouseEnterCallback();
        }

        #region 設置滑鼠進入區域
        /// <summary>
        /// Reads the zone index from MainData rather than a parameter, so it acts on whatever radio
        /// was last entered.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            // Indices above 9 leave every rectangle unchanged.
            if (MainData.iEnterCallBackIndex > 9)
                return;
            // Indices 6 to 9 all share the seventh rectangle, e.g. index 8 dims listRest[6] to
            // 0.2.
            if (MainData.iEnterCallBackIndex >= 6)
            {
                listRest[6].Opacity = 0.2;
                return;
            }
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        #endregion

        #region 設置滑鼠離開區域
        /// <summary>
        /// 設置滑鼠離開區域
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            // Reads MainData.iLeaveCallBackIndex; indices above 9 are ignored and 6 to 9 fold onto
            // zone 6, as in SetMouseEnterStyle.
            if (MainData.iLeaveCallBackIndex > 9)
                return;
            if (MainData.iLeaveCallBackIndex >= 6)
            {
                // A checked zone keeps a faint 0.1 overlay after the pointer leaves, while an
                // unchecked one goes back to 0, so the selection stays visible.
                if (listRadio[6].IsChecked.Value)
                {
                    listRest[6].Opacity = 0.1;
                    return;
                }
                listRest[6].Opacity = 0;
                return;
            }
            // For zones 0 to 5 the radio and rectangle at the same index are used, e.g. index 2
            // reads IOCover's state and sets Rect3's opacity.
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                return;
            }
            listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
        }
        #endregion

        #region 設置選中區域
        /// <summary>
        /// 設置選中區域
        /// </summary>
        public void SetCheckedStyle()
        {
            // An index above 9 means no zone is selected, so every rectangle is cleared and every
            // radio unchecked.
            if (MainData.iCheckedCallBackIndex > 9)
            {
                ClearAllRect();
                return;
            }
            // If the radio was not already checked, WPF raises Checked here, so the Checked
            // handler runs and, for zones 0 to 5 and for index 6, calls CheckedCallback again; for
            // 7 to 9 the handler keeps the index and skips the callback.
            if (MainData.iCheckedCallBackIndex >= 6)
                listRadio[6].IsChecked = true;
            else
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            // Hover overlays are removed from every rectangle after a selection, including those
            // left at 0.1 by SetMouseLeaveStyle.
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }
        #endregion
        /// <summary>
        /// Holds the seven highlight rectangles, filled once in the constructor.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// Holds the seven zone radios in the same order; index 6 is the strip radio that also
        /// stands for indices 7 to 9.
        /// </summary>
        List<RadioButton> listRadio = new List<RadioButton>();


        /// <summary>
        /// Invoked by the MouseEnter handler after MainData.iEnterCallBackIndex is set.
        /// </summary>
        public Func<Object> MouseEnterCallback
        {
            get { return this.mouse_enter_Callback; }
            set { this.mouse_enter_Callback = value; }
        }
        /// <summary>
        /// Invoked by the MouseLeave handler after MainData.iLeaveCallBackIndex is set.
        /// </summary>
        public Func<Object> MouseLeaveCallback
        {
            get { return this.mouse_leave_Callback; }
            set { this.mouse_leave_Callback = value; }
        }

        /// <summary>
        /// Invoked by the Checked handler after MainData.iCheckedCallBackIndex is set, except for
        /// unknown names and strip checks with an index of 7 to 9.
        /// </summary>
        public Func<Object> CheckedCallback
        {
            get { return this.checked_Callback; }
            set { this.checked_Callback = value; }
        }
        /// <summary>
        /// 遍歷所有RadioButton，全部清除選中狀態
        /// </summary>
        public void ClearAllRect()
        {
            // Rectangles are cleared first and then every radio is unchecked, leaving no zone
            // shown as selected.
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area 0 to 4 selects one zone (2 covers all three iocover paths); In_AllArea applies
        /// to all zones; In_StyleIndex indexes ItemStylesName; In_ColorValue holds red, green and
        /// blue in its first three bytes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea,int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // No effects are drawn unless the board image exists at the saved path, so while only
            // the packaged fallback picture is shown nothing changes.
            if (!File.Exists(SavePath + SaveName))
                return;
            // Area 8 with style 14 (Animation_MusicPOP) is remapped to 27 (Animations_ColorRing),
            // which then runs as a single whole-board storyboard.
            if (In_Area == 8 && In_StyleIndex == 14)
            {
                In_StyleIndex = 27;
            }
            // Areas above 4 are accepted only with style 27, e.g. area 8 with style 14 passes
            // after the remap but area 6 with style 5 returns here. Style 27 always takes the
            // whole-board storyboard branch, which does not index Array_Storyboard by area.
            if (In_Area > 4 && In_StyleIndex != 27)
                return;
            // Pure black is drawn fully transparent: RGB 0,0,0 gives alpha 0, any other colour is
            // opaque, e.g. 0,0,1 keeps alpha 255.
            byte alpha = 255;
            if (In_ColorValue[0] == (byte)0 && In_ColorValue[1] == (byte)0 && In_ColorValue[2] == (byte)0)
            {
                alpha = (byte)0;
            }
            // The marquee paths carry colour only for the marquee style (index 24); every other
            // style clears them to transparent, so a marquee does not linger after a style change.
            if (this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Marquee"))
            {
                Path_marquee1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            else
            {
                Path_marquee1.Fill = Brushes.Transparent;
                Path_marquee2.Fill = Brushes.Transparent;
                Path_marquee3.Fill = Brushes.Transparent;
                Path_marquee4.Fill = Brushes.Transparent;
                Path_marquee5.Fill = Brushes.Transparent;
            }
            // Names starting with "Animations" are driven by Storyboards; the else branch handles
            // "Animation_" names, which are applied as Styles.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Only storyboard styles outside this list get a flat zone colour first, e.g.
                // Animations_Meteor (index 2) recolours all seven zone paths while
                // Animations_ColorRing (index 1) leaves their fills as they are.
                if (
						!this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && 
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
						!this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
					)
                {
                    this.Path_pch.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                // Per-area storyboards: resources are keyed by the style name plus "_" and the
                // area number, e.g. Animations_Lighting_0 to Animations_Lighting_4.
                if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    //--代表目前有動態燈在跑,需先停止

                    if (this.Animations)
                    {
                        // Leaving a whole-board effect: every stored storyboard is stopped, and
                        // the zone paths are restyled to Animation_NoAnimation with an opaque red
                        // fill between "Stop" and "Start" tags before the flag is cleared.
                        for (int j = 0; j < this.Array_Storyboard.Length; j++)
                        {
                            if (this.Array_Storyboard[j] != null)
                            {
                                this.Array_Storyboard[j].Stop();
                            }
                        }
                        this.Path_pch.Tag = "Stop";
                        this.Path_iocover1.Tag = "Stop";
                        this.Path_iocover2.Tag = "Stop";
                        this.Path_iocover3.Tag = "Stop";
                        this.Path_bottomright.Tag = "Stop";
                        this.Path_jrgb1.Tag = "Stop";
                        this.Path_jrgb2.Tag = "Stop";

                        this.Path_pch.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        this.Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        this.Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        this.Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        this.Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));

                        this.Path_pch.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_iocover1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_iocover2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_iocover3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_bottomright.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_jrgb1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_jrgb2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path_pch.Tag = "Start";
                        this.Path_iocover1.Tag = "Start";
                        this.Path_iocover2.Tag = "Start";
                        this.Path_iocover3.Tag = "Start";
                        this.Path_bottomright.Tag = "Start";
                        this.Path_jrgb1.Tag = "Start";
                        this.Path_jrgb2.Tag = "Start";
                        this.Animations = false;
                    }



                    // For all areas each of the five slots is reloaded and started; a missing key
                    // leaves that slot null and it is skipped.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < this.Array_Storyboard.Length; i++)
                        {
                            this.Array_Storyboard[i] = TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen area's paths are tagged "Stop" before its own storyboard
                        // replaces the one in its slot; other areas keep running.
                        switch (In_Area)
                        {
                            case 0:
                                this.Path_bottomright.Tag = "Stop";
                                break;

                            case 1:
                                this.Path_pch.Tag = "Stop";
                                break;

                            case 2:
                                this.Path_iocover1.Tag = "Stop";
                                this.Path_iocover2.Tag = "Stop";
                                this.Path_iocover3.Tag = "Stop";
                                break;

                            case 3:
                                this.Path_jrgb1.Tag = "Stop";
                                break;

                            case 4:
                                this.Path_jrgb2.Tag = "Stop";
                                break;
                        }

                        // In_Area is 0 to 4 here, because larger areas only pass with style 27,
                        // which never reaches this branch; it indexes both the slot and the
                        // resource suffix.
                        this.Array_Storyboard[In_Area] = TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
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
                            this.Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                        return;
                    }
                    // Marks a whole-board effect so that the next change of style stops every
                    // storyboard first. The storyboards still running are stopped before slot 0
                    // is replaced.
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }
                    this.Animations = true;
                    // Slot 0 is reused for the whole-board storyboard, which has no area suffix in
                    // its key, e.g. plain "Animations_ColorRing".
                    this.Array_Storyboard[0] = TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Looked up before the reset below so the new Style is ready; it stays null when
                // no Style has this key.
                this.StyleResource = (TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style);
                // Same reset as in the storyboard branch: a whole-board effect left running is
                // stopped and the zone paths return to Animation_NoAnimation with an opaque red
                // fill.
                if (this.Animations)
                {
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }
                    this.Path_pch.Tag = "Stop";
                    this.Path_iocover1.Tag = "Stop";
                    this.Path_iocover2.Tag = "Stop";
                    this.Path_iocover3.Tag = "Stop";
                    this.Path_bottomright.Tag = "Stop";
                    this.Path_jrgb1.Tag = "Stop";
                    this.Path_jrgb2.Tag = "Stop";

                    this.Path_pch.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    this.Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    this.Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    this.Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    this.Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                    this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));

                    this.Path_pch.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_iocover1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_iocover2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_iocover3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_bottomright.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_jrgb1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_jrgb2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path_pch.Tag = "Start";
                    this.Path_iocover1.Tag = "Start";
                    this.Path_iocover2.Tag = "Start";
                    this.Path_iocover3.Tag = "Start";
                    this.Path_bottomright.Tag = "Start";
                    this.Path_jrgb1.Tag = "Start";
                    this.Path_jrgb2.Tag = "Start";
                    this.Animations = false;
                }

                // Music styles (indices 11 to 15) always apply to every area and set the flag, so
                // the next style change first performs the reset above.
                if (this.ItemStylesName[In_StyleIndex].Equals("Animation_Music") || this.ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    this.Animations = true;
                    In_AllArea = true;
                }
                // Whole-board restyle: all storyboards are stopped, the seven zone paths take the
                // new colour, then the Style is applied between "Stop" and "Start" tags.
                if (In_AllArea)
                {
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }
                    this.Path_pch.Tag = "Stop";
                    this.Path_iocover1.Tag = "Stop";
                    this.Path_iocover2.Tag = "Stop";
                    this.Path_iocover3.Tag = "Stop";
                    this.Path_bottomright.Tag = "Stop";
                    this.Path_jrgb1.Tag = "Stop";
                    this.Path_jrgb2.Tag = "Stop";
                    // The pause separates the "Stop" tagging from the new fill and style, using
                    // the same SleepTime delay as the other branches.
                    Thread.Sleep(SleepTime);
                    this.Path_pch.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

					// With no Style resource the colour change alone is kept and the tags stay at
					// "Stop".
					if ((this.StyleResource != null))
					{
						this.Path_pch.Style = this.StyleResource;
						this.Path_iocover1.Style = this.StyleResource;
						this.Path_iocover2.Style = this.StyleResource;
						this.Path_iocover3.Style = this.StyleResource;
						this.Path_bottomright.Style = this.StyleResource;
						this.Path_jrgb1.Style = this.StyleResource;
						this.Path_jrgb2.Style = this.StyleResource;
						this.Path_pch.Tag = "Start";
						this.Path_iocover1.Tag = "Start";
						this.Path_iocover2.Tag = "Start";
						this.Path_iocover3.Tag = "Start";
						this.Path_bottomright.Tag = "Start";
						this.Path_jrgb1.Tag = "Start";
						this.Path_jrgb2.Tag = "Start";
					}
				}
                else if (In_Area > -1)
                {
                    // Only the chosen area's storyboard slot is stopped; other areas keep their
                    // effects.
                    if (this.Array_Storyboard[In_Area] != null)
                    {
                        this.Array_Storyboard[In_Area].Stop();
                    }
                    // Each case recolours only its own paths and, when a Style was found,
                    // reapplies it with the Stop, pause, Start sequence, e.g. area 2 treats
                    // iocover1 to iocover3 as one zone. Areas outside 0 to 4 match no case and
                    // change nothing.
                    switch (In_Area)
                    {
                        case 0:
                            this.Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (this.StyleResource != null)
                            {
                                this.Path_bottomright.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.Path_bottomright.Style = this.StyleResource;
                                this.Path_bottomright.Tag = "Start";
                            }
                            break;

                        case 1:
                            this.Path_pch.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (this.StyleResource != null)
                            {
                                this.Path_pch.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.Path_pch.Style = this.StyleResource;
                                this.Path_pch.Tag = "Start";
                            }
                            break;

                        case 2:
                            this.Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (this.StyleResource != null)
                            {
                                this.Path_iocover1.Tag = "Stop";
                                this.Path_iocover2.Tag = "Stop";
                                this.Path_iocover3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.Path_iocover1.Style = this.StyleResource;
                                this.Path_iocover2.Style = this.StyleResource;
                                this.Path_iocover3.Style = this.StyleResource;
                                this.Path_iocover1.Tag = "Start";
                                this.Path_iocover2.Tag = "Start";
                                this.Path_iocover3.Tag = "Start";
                            }
                            break;

                        case 3:
                            this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (this.StyleResource != null)
                            {
                                this.Path_jrgb1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.Path_jrgb1.Style = this.StyleResource;
                                this.Path_jrgb1.Tag = "Start";
                            }
                            break;

                        case 4:
							this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							if (this.StyleResource != null)
							{
								this.Path_jrgb2.Tag = "Stop";
								Thread.Sleep(SleepTime);
								this.Path_jrgb2.Style = this.StyleResource;
								this.Path_jrgb2.Tag = "Start";
							}
							break;
                    }
                }
            }
        }
    }
}
