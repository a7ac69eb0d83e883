/*
 * Picks a background picture for the device passed to the constructor, then recolours and animates
 * shapes drawn over it. When the picture is not yet on disk it is fetched on a worker task, and
 * the packed default picture is used when the fetch or the load fails. Six radio buttons, each
 * paired with a highlight rectangle, report hover and selection through shared MainData index
 * fields and three callbacks set from outside. The public Set*Style methods read those same index
 * fields to draw the matching highlight. SetStyleEffect turns a style index into a name from
 * ItemStylesName and then either applies a named Style to three area shapes or starts storyboards
 * kept in Array_Storyboard. The Animations flag carries over between calls, so a later plain style
 * first undoes a storyboard-driven one.
 */
using CS_CommonAPI;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C70_1_Z490 : UserControl
    {
        /// <summary>
        /// Shows the board picture with no overlays: the three area shapes, their second D/L pair,
        /// the Animation1/Animation2 layers and the radio group are all hidden. LayoutRoot is made
        /// visible because the constructor keeps it hidden until a picture has been chosen.
        /// </summary>
        private void HiddenAnimation()
        {
            D_for_Velnefen2.Visibility = Visibility.Hidden;
            L_for_Velnefen2.Visibility = Visibility.Hidden;
            D_for_Velnefen.Visibility = Visibility.Hidden;
            L_for_Velnefen.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            JRGB_for_Velnefen.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once a downloaded picture has loaded. It makes every overlay and the radio group
        /// visible. SetStyleEffect hides Animation1 and Animation2 again at the start of each call,
        /// so their visibility here lasts only until the first style is applied.
        /// </summary>
        private void ShowAnimation()
        {
            D_for_Velnefen2.Visibility = Visibility.Visible;
            L_for_Velnefen2.Visibility = Visibility.Visible;
            D_for_Velnefen.Visibility = Visibility.Visible;
            L_for_Velnefen.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            JRGB_for_Velnefen.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

		#region 全域變數

		/// <summary>
		/// One storyboard slot per area: 0 for the D shape, 1 for L and 2 for JRGB, matching
		/// In_Area in SetStyleEffect. Whole-board storyboards are also stored in slot 0. Every
		/// reset loop stops each non-null slot, so a slot left null by a failed lookup is simply
		/// skipped.
		/// </summary>
		private Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// Highlight rectangles, added in the same order as listRadio so that index i pairs a radio
        /// button with its rectangle. SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle
        /// all rely on that pairing.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// Radio buttons whose list index, 0 to 5, the constructor also writes into their Tag. The
        /// mouse handlers parse that Tag back into an int.
        /// </summary>
        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread is blocked between stopping an area and reapplying its
        /// style or storyboard in SetStyleEffect. Each Thread.Sleep call blocks for this long.
        /// </summary>
        private int SleepTime = 10;

		/// <summary>
		/// Set to true after SetStyleEffect starts a generic storyboard, Weather or a music style.
		/// The next Lighting call, or the next plain style, sees it and first stops every
		/// storyboard, fills the three shapes red, applies Animation_NoAnimation, and then clears
		/// the flag.
		/// </summary>
		private bool Animations = false;
		/// <summary>
		/// Style looked up by name in SetStyleEffect and applied to the area shapes. When the
		/// lookup finds nothing, only the fills change. In the all-area path the Tags are then left
		/// at "Stop".
		/// </summary>
		private Style StyleResource = null;

        /// <summary>
        /// Delegates set through the public properties below and invoked directly by the radio
        /// button handlers. They must be assigned before the user can hover over or check a button;
        /// their return values are ignored.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// Style names indexed by In_StyleIndex in SetStyleEffect, 33 entries numbered 0 to 32.
        /// Names that begin with "Animations" take the storyboard path; the rest take the Style
        /// path. Several indexes share a name and so behave identically: 13, 14 and 16 are all
        /// "Animation_MusicPOP", 15 and 17 are "Animation_Music", and 1 and 32 are
        /// "Animations_Rainbow".
        /// </summary>
        private string[] ItemStylesName = new string[]
        {	"Animation_Off",

			"Animations_Rainbow",
			"Animations_Flame",
			"Animations_Lava",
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

			"Animations_Weather",

			"Animations_Rainbow"
		};

        /// <summary>
        /// Remote address, local folder and file name of the board picture, filled in by the
        /// constructor's worker task. SetStyleEffect checks SavePath + SaveName on disk before
        /// doing anything, so it stays inert until the picture has been stored.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        #endregion

        /// <summary>
        /// 建構式
        /// </summary>
        public UC_Panel_7C70_1_Z490(string Device)
        {
            InitializeComponent();

            // LayoutRoot stays hidden until ShowAnimation or HiddenAnimation runs. If even the
            // default picture throws while loading, the panel stays blank.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each definition entry is a comma-separated line: device name, an optional filter,
            // and the picture file name. The first entry whose device matches, and whose filter is
            // empty or contained in the platform MKT string, wins. Example: for Device "X" with
            // entries "X,abc,one.png" then "X,,two.png", the result is "one.png" when MKT contains
            // "abc" and "two.png" otherwise.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] parameter = DataCenter.List_Device_Image_Define[i].Split(',');
                if (parameter[0].Equals(Device))
                {
                    if (parameter[1]=="" || DataCenter.PlatformInfo.MKT.Contains(parameter[1]))
                    {
                        imageName = parameter[2];
                        break;
                    }
                }
            }


            // A matched name is fetched and loaded on a worker task. With no match, the else
            // branch below sets the default picture synchronously and no fetch is attempted.
            if (imageName != string.Empty)
            {
                // The task touches UI elements only through the Dispatcher. The fetch, the file
                // checks and the sleeps run off the UI thread, so the constructor returns before
                // the picture is set.
                Task.Factory.StartNew(() =>
                {
                    // Reads the loading overlay's visibility synchronously on the UI thread. If it
                    // was already visible, this task neither shows nor hides it. Otherwise it
                    // shows the overlay and starts its storyboard here, and undoes both in the
                    // final UI callback.
                    bool loadingisRun = (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible) ? true : false));

                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The download host is chosen from the OS LCID, the display LCID and the
                    // user's home region. If any of the three tests matches, the first address is
                    // used; otherwise the second. The picture file name is appended in both cases.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052
                        || DataCenter.PlatformInfo.DisplayLCID == 2052
                        || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // SavePath ends in a backslash, so SavePath + SaveName forms the full file
                    // path used by every existence check. The later Path.Combine yields the same
                    // path.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";

                    SaveName = imageName;

                    // A file already on disk is reused and never fetched again. A file that fails
                    // to decode is deleted in the load catch below, so the next construction
                    // fetches it afresh.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three fetch attempts, each failure followed by a 100 ms pause.
                        // After a reported success it polls up to three times, 100 ms apart, for
                        // the file to appear. It then stops retrying whether or not the file
                        // showed up, and the UI callback makes the final check.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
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

                    // Back on the UI thread, loads either the fetched picture or the default. The
                    // two File.Exists checks run one after the other. A picture that fails to
                    // decode is deleted in the first block and therefore reaches the default block
                    // in the second.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage logo = new BitmapImage();
                                logo.BeginInit();
                                // OnLoad reads the whole image during EndInit and does not keep
                                // the file open. That lets the catch delete the file and lets a
                                // later fetch overwrite it.
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                logo.EndInit();
                                bg.Source = logo;
                                // A fetched picture that loads turns on all overlays. From then on
                                // SetStyleEffect's existence check passes too.
                                ShowAnimation();
                            }
                            catch (Exception e)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + e.Message);
                                // Deleting the file that failed to decode makes the next
                                // File.Exists false, so the default picture is shown just below
                                // and the next construction fetches again. Errors from the delete
                                // itself are swallowed.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // Default picture from the application's embedded resources, shown
                                // with the overlays hidden through HiddenAnimation.
                                BitmapImage defaultImage = new BitmapImage();
                                defaultImage.BeginInit();
                                defaultImage.CacheOption = BitmapCacheOption.OnLoad;
                                defaultImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                defaultImage.EndInit();
                                bg.Source = defaultImage;
                                HiddenAnimation();
                            }
                            catch
                            { }
                        }
                        // Hides the loading overlay and stops its storyboard only when this task
                        // was the one that showed it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }
                    }));
                });
            }
            else
            {
                try
                {
                    // Same default picture as in the fetch path, set at once because no definition
                    // matched. SavePath and SaveName are never assigned on this path.
                    BitmapImage defaultImage = new BitmapImage();
                    defaultImage.BeginInit();
                    defaultImage.CacheOption = BitmapCacheOption.OnLoad;
                    defaultImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    defaultImage.EndInit();
                    bg.Source = defaultImage;
                    HiddenAnimation();
                }
                catch
                { }
            }

            // The order here must match listRadio below: Rect1 to Rect6 pair with IOCover, PCH,
            // JRGB1, JRAINBOW1, JRAINBOW2 and JCORSAIR.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(IOCover);
            listRadio.Add(PCH);
            listRadio.Add(JRGB1);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);

			// Tag holds the list index as text, "0" to "5", which the mouse handlers parse back.
			// All six buttons share one handler per event.
			for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C70_1_Z490_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C70_1_Z490_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C70_1_Z490_Checked;
            }
        }

        /// <summary>
        /// Turns the checked button's name into MainData.iCheckedCallBackIndex (IOCover 0, PCH 1,
        /// JRGB1 2, JRAINBOW1 3, JRAINBOW2 4, JCORSAIR 5) and then invokes CheckedCallback. These
        /// numbers match the Tags set in the constructor. The handler also runs when
        /// SetCheckedStyle sets IsChecked on a button that was not already checked.
        /// </summary>
        private void UC_Panel_7C70_1_Z490_Checked(object sender, RoutedEventArgs e)
        {
            // Only the six buttons in listRadio are subscribed, so the cast always yields a
            // RadioButton.
            var source = sender as RadioButton;

            switch (source.Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback.Invoke();
                    break;
                case "PCH":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback.Invoke();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback.Invoke();
                    break;
                case "JCORSAIR":
                    // JCORSAIR claims index 5 unless the current index is 6 to 8. That index,
                    // set elsewhere, is kept, and no callback is made.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        CheckedCallback.Invoke();
                    }
					break;
                // Any other name sets index 5 without invoking the callback.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;    
            }
        }

        /// <summary>
        /// Publishes the Tag index of the button the pointer left, 0 to 5, in
        /// MainData.iLeaveCallBackIndex, then invokes MouseLeaveCallback. The index is written
        /// before the call so the callback can read it.
        /// </summary>
        private void UC_Panel_7C70_1_Z490_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback.Invoke();
        }

        /// <summary>
        /// Mirror of the leave handler for pointer entry. It writes MainData.iEnterCallBackIndex
        /// before invoking MouseEnterCallback.
        /// </summary>
        private void UC_Panel_7C70_1_Z490_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback.Invoke();
        }

        /// <summary>
        /// Draws the hover highlight from the shared enter index. Indexes above 8 are ignored, 5 to
        /// 8 all light the sixth rectangle, and lower indexes light their own. Example: index 7
        /// sets listRest[5] to 0.2 opacity; index 2 sets listRest[2].
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8)
                return;

            if (MainData.iEnterCallBackIndex >= 5)
                listRest[5].Opacity = 0.2;
            else
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Restores a rectangle after hover: 0.1 opacity when its radio button is checked and 0
        /// otherwise. It uses the same range mapping as SetMouseEnterStyle, so indexes 5 to 8 all
        /// read and set slot 5, and indexes above 8 change nothing.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8)
                return;

            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (this.listRadio[5].IsChecked.Value)
                    this.listRest[5].Opacity = 0.1;
                else
                    this.listRest[5].Opacity = 0;
            }
            else
            {
                if (this.listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                    this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                else
                    this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }

        /// <summary>
        /// Applies the shared checked index. Above 8, every rectangle and radio button is cleared.
        /// Otherwise the matching button is checked, with 5 to 8 all selecting JCORSAIR, and every
        /// rectangle drops to 0 opacity, including any hover highlight.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                this.ClearAllRect();
                return;
            }

            // Checking a button that was not already checked raises UC_Panel_7C70_1_Z490_Checked.
            // For indexes 6 to 8 the JCORSAIR case there keeps the index and skips the callback.
            if (MainData.iCheckedCallBackIndex >= 5)
                this.listRadio[5].IsChecked = true;
            else
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;

            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// Invoked by the enter handler just after MainData.iEnterCallBackIndex is set; its return
        /// value is ignored.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get
            {
                return this.mouse_enter_Callback;
            }
            set
            {
                this.mouse_enter_Callback = value;
            }
        }

        /// <summary>
        /// Invoked by the leave handler just after MainData.iLeaveCallBackIndex is set; its return
        /// value is ignored.
        /// </summary>
        public Func<object> MouseLeaveCallback
        {
            get
            {
                return this.mouse_leave_Callback;
            }
            set
            {
                this.mouse_leave_Callback = value;
            }
        }

        /// <summary>
        /// Invoked by the checked handler after MainData.iCheckedCallBackIndex is set, except in
        /// the JCORSAIR and default cases it skips.
        /// </summary>
        public Func<object> CheckedCallback
        {
            get
            {
                return this.checked_Callback;
            }
            set
            {
                this.checked_Callback = value;
            }
        }

        /// <summary>
        /// Resets to no selection: every rectangle to 0 opacity and every radio button unchecked.
        /// Unchecking raises Unchecked rather than Checked, and no handler is subscribed to
        /// Unchecked, so no callback runs from here.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }

            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// Applies a lighting style to the board picture. In_StyleIndex selects from
        /// ItemStylesName, In_Area selects one shape (0 D, 1 L, 2 JRGB), In_AllArea targets all
        /// three, and In_ColorValue supplies RGB in its first three bytes. Names beginning with
        /// "Animations" are handled with storyboards and per-element fills. The others apply a
        /// named Style to the three shapes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            // Nothing happens until the fetched picture exists on disk, so styles sent while the
            // picture is still loading, or while the default is shown, are dropped.
            if (!File.Exists(SavePath + SaveName))
                return;

			// Area 7 with style 14 is rewritten to 29, "Animations_RainbowFlashing". That is the
			// only style index the next guard lets through for areas above 2.
			if (In_Area == 7 && In_StyleIndex == 14)
			{
				In_StyleIndex = 29;
			}


			// Areas above 2 pass only with style 29, which takes the generic storyboard branch and
			// never uses In_Area as an array index. Every later use of In_Area as an index
			// therefore sees 0 to 2 or a negative value.
			if (In_Area > 2 && In_StyleIndex != 29)
                return;

            // Alpha follows the input colour. Black (0,0,0) gives 0, which makes every fill set
            // below transparent, even the Flame and Lava fills that take their RGB from the main
            // window. Any other colour, such as (0,0,1), gives 255.
            byte color_a = 255;

            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                color_a = 0;
            else
                color_a = 255;

            // Every call first hides the whole-board layers and shows the three area shapes. Only
            // the generic storyboard branch turns the layers back on.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            D_for_Velnefen.Visibility = Visibility.Visible;
            L_for_Velnefen.Visibility = Visibility.Visible;
            JRGB_for_Velnefen.Visibility = Visibility.Visible;

            // Prefix test: IndexOf returns 0 only when the name starts with "Animations". So
            // "Animation_Music" yields -1 and takes the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Blocks the calling thread for SleepTime once before any storyboard work.
                Thread.Sleep(SleepTime);

                //not default colors
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
					&& !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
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
                    // Styles named in the condition above keep their own colours. Of the rest,
                    // Flame and Lava take colours from the main window's first two multi-colour
                    // entries, while Meteor, Stack, Energy and Marquee use In_ColorValue. Names
                    // with no case fall through with no recolouring and go on to the storyboard
                    // steps below.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Flame":
                            {//Monochormatic	|Multicolored
                                // Flame: in each area the first element takes multi-colour entry 0
                                // and the second takes entry 1. Alpha still comes from
                                // In_ColorValue.
                                this.D_Flame_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));//Animations_Flame , Animation_Flame
                                this.D_Flame_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Flame , Animation_Flame
                                this.L_Flame_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));//Animations_Flame , Animation_Flame
                                this.L_Flame_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Flame , Animation_Flame
                                this.JRGB_Flame_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));//Animations_Flame , Animation_Flame
                                this.JRGB_Flame_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Flame , Animation_Flame
                                break;
                            }
                        case "Animations_Lava":
                            {//Monochormatic	|Multicolored
                                // Lava: D_Lava, L_Lava and JRGB_Lava_1 take entry 0. All numbered
                                // D and L elements and JRGB_Lava_2 take entry 1.
                                this.D_Lava.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_3.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_4.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_5.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_6.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_7.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_8.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_9.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_10.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_11.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.D_Lava_12.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_3.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_4.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_5.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_6.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_7.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.L_Lava_8.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                this.JRGB_Lava_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));//Animations_Lava , Animation_Lava
                                this.JRGB_Lava_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));//Animations_Lava , Animation_Lava
                                break;
                            }
                        case "Animations_Meteor":
                            {//In_ColorValue
                                // Meteor paints the single input colour on 21 elements: 12 on D, 8
                                // on L and one on JRGB.
                                this.D_Meteor_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_3.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_4.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_5.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_6.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_7.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_8.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_9.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_10.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_11.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.D_Meteor_12.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_3.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_4.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_5.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_6.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_7.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.L_Meteor_8.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                this.JRGB_Meteor.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Meteor , Animation_Meteor
                                break;
                            }
                        case "Animations_Stack":
                            {//In_ColorValue
                                // Stack has the same layout as Meteor, 12 D, 8 L and one JRGB
                                // element, all in the input colour.
                                this.D_Stack_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_3.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_4.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_5.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_6.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_7.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_8.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_9.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_10.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_11.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.D_Stack_12.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_1.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_2.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_3.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_4.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_5.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_6.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_7.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.L_Stack_8.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                this.JRGB_Stack.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Stack , Animation_Stack
                                break;
                            }
                        case "Animations_Energy":
                            {//In_ColorValue
                                // Energy has one element per area, all in the input colour.
                                this.D_Energy_breath.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Energy , Animation_DragonCenter_Energy
                                this.L_Energy_breath.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Energy , Animation_DragonCenter_Energy
                                this.JRGB_Energy_breath.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_Energy , Animation_DragonCenter_Energy
                                break;
                            }
                        case "Animations_JCORSAIR_Marquee":
                            {//In_ColorValue
                                // Marquee has 12 D, 8 L and one JRGB element, all in the input
                                // colour.
                                this.D_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee4.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee5.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee6.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee7.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee8.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee9.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee10.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee11.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.D_Marquee12.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee4.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee5.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee6.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee7.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.L_Marquee8.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                this.JRGB_Marquee.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));//Animations_JCORSAIR_Marquee , Marquee
                                break;
                            }
                    }
                }

                // Lighting is applied per area. Any earlier storyboard state is undone first, then
                // storyboards named "Animations_Lighting_" plus the area number are started.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {//Neutral Color For Rainbow
                    // Resets the shapes in the same way as the Style branch: stop all storyboards,
                    // set the Tags to "Stop", fill red, apply Animation_NoAnimation, set the Tags
                    // to "Start" and clear the flag. This branch never sets Animations back to
                    // true.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();

                        D_for_Velnefen.Tag = "Stop";
                        L_for_Velnefen.Tag = "Stop";
                        JRGB_for_Velnefen.Tag = "Stop";

                        D_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        L_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        D_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;
                        L_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;

                        D_for_Velnefen.Tag = "Start";
                        L_for_Velnefen.Tag = "Start";
                        JRGB_for_Velnefen.Tag = "Start";

                        Animations = false;
                    }

                    if (In_AllArea)
                    {
                        // Loads "Animations_Lighting_0" to "Animations_Lighting_2" into the three
                        // slots and starts each one that is found. A missing resource leaves that
                        // slot null, and later loops skip it.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;

                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Example: In_Area 1 sets L's Tag to "Stop" and loads
                        // "Animations_Lighting_1" into slot 1, leaving the other two slots
                        // running. The guard above keeps In_Area at 0 to 2 here, since this style
                        // is not 29.
                        switch (In_Area)
                        {
                            case 0:
                                D_for_Velnefen.Tag = "Stop";
                                break;
                            case 1:
                                L_for_Velnefen.Tag = "Stop";
                                break;
                            case 2:
                                JRGB_for_Velnefen.Tag = "Stop";
                                break;
                            default:
                                break;
                        }

                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;

                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {//Neutral Color
                        // Starts one Rainbow storyboard per slot for all three areas, without
                        // stopping the old ones first.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard;

                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else
                    {
                        if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                        {//Neutral Color For Other

                            //Clear For Animation
                            Animations = true;

                            // Weather stops every storyboard and paints all three shapes a fixed
                            // RGB of 255,148,18 with the input alpha, under Animation_NoAnimation.
                            // Because it sets Animations, the next plain style resets the shapes
                            // to red first.
                            for (int i = 0; i < Array_Storyboard.Length; i++)
                                if (Array_Storyboard[i] != null)
                                    Array_Storyboard[i].Stop();

                            // Two SleepTime pauses surround the Tag change, so this branch blocks
                            // the caller for about 20 ms.
                            Thread.Sleep(SleepTime);
                            StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                            D_for_Velnefen.Tag = "Stop";
                            L_for_Velnefen.Tag = "Stop";
                            JRGB_for_Velnefen.Tag = "Stop";
                            Thread.Sleep(SleepTime);

                            D_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, 255, 148, 18));
                            L_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, 255, 148, 18));
                            JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, 255, 148, 18));

                            // If Animation_NoAnimation is not found, the new fills stay but the
                            // Tags remain at "Stop".
                            if (StyleResource != null)
                            {
                                D_for_Velnefen.Style = StyleResource;
                                L_for_Velnefen.Style = StyleResource;
                                JRGB_for_Velnefen.Style = StyleResource;

                                D_for_Velnefen.Tag = "Start";
                                L_for_Velnefen.Tag = "Start";
                                JRGB_for_Velnefen.Tag = "Start";
                            }
                        }
                        else
                        {
                            // Generic storyboard styles land here, for example Rainbow, Flame,
                            // Lava, Meteor, Stack, Energy, the JCORSAIR set and RainbowFlashing.
                            // Every slot is stopped, the whole-board layers are shown, and the
                            // storyboard named exactly as the style is started from slot 0.
                            Animations = true;

                            for (int i = 0; i < Array_Storyboard.Length; i++)
                                if (Array_Storyboard[i] != null)
                                    Array_Storyboard[i].Stop();

                            Thread.Sleep(SleepTime);

                            Animation1.Visibility = Visibility.Visible;
                            Animation2.Visibility = Visibility.Visible;

                            // Example: index 4 looks up "Animations_Meteor". If that resource is
                            // missing, slot 0 becomes null and nothing runs, while slots 1 and 2
                            // keep their stopped storyboards.
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                    }
                }
            }
            else
            {
                // dont support animation style
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Style branch: if a storyboard style was active, it is fully undone first
                // (storyboards stopped, red fill, Animation_NoAnimation, Tags cycled through
                // "Stop" and "Start") before the new Style is applied.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();

                    D_for_Velnefen.Tag = "Stop";
                    L_for_Velnefen.Tag = "Stop";
                    JRGB_for_Velnefen.Tag = "Stop";

                    D_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    L_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    D_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;
                    L_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;

                    D_for_Velnefen.Tag = "Start";
                    L_for_Velnefen.Tag = "Start";
                    JRGB_for_Velnefen.Tag = "Start";

                    Animations = false;
                }

                // Music styles always cover all three areas, whatever In_AllArea and In_Area say.
                // They also set Animations, so the next plain style resets the shapes first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))//可能會有圖案不影響其他區塊
                {

                    Animations = true;
                    In_AllArea = true;
                }

                // All-area path: stop every storyboard, set the Tags to "Stop", pause, fill the
                // input colour, then apply the Style and set the Tags to "Start" only if the Style
                // was found.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();

                    D_for_Velnefen.Tag = "Stop";
                    L_for_Velnefen.Tag = "Stop";
                    JRGB_for_Velnefen.Tag = "Stop";

                    Thread.Sleep(SleepTime);

                    D_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    L_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        D_for_Velnefen.Style = StyleResource;
                        L_for_Velnefen.Style = StyleResource;
                        JRGB_for_Velnefen.Style = StyleResource;

                        D_for_Velnefen.Tag = "Start";
                        L_for_Velnefen.Tag = "Start";
                        JRGB_for_Velnefen.Tag = "Start";
                    }
                }
                else
                {
                    // Single-area path: only that area's slot is stopped, then its fill is set. If
                    // the Style was found, its Tag goes to "Stop", the thread pauses, and then the
                    // Style is applied and the Tag set to "Start". A negative In_Area changes
                    // nothing beyond the reset above.
                    if (In_Area > -1)
                    {
                        // In_Area here is always 0 to 2, since style 29, the only style allowed
                        // above area 2, takes the storyboard branch instead.
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Stop();

                        // Example: In_Area 2 with a found Style recolours and restyles only
                        // JRGB_for_Velnefen, while D and L keep their current fill, style and
                        // storyboard.
                        switch (In_Area)
                        {
                            case 0:
                                D_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    D_for_Velnefen.Tag = "Stop";

                                    Thread.Sleep(SleepTime);

                                    D_for_Velnefen.Style = StyleResource;
                                    D_for_Velnefen.Tag = "Start";
                                }
                                break;
                            case 1:
                                L_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    L_for_Velnefen.Tag = "Stop";

                                    Thread.Sleep(SleepTime);

                                    L_for_Velnefen.Style = StyleResource;
                                    L_for_Velnefen.Tag = "Start";
                                }
                                break;
                            case 2:
                                JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(color_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    JRGB_for_Velnefen.Tag = "Stop";

                                    Thread.Sleep(SleepTime);

                                    JRGB_for_Velnefen.Style = StyleResource;
                                    JRGB_for_Velnefen.Tag = "Start";
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
