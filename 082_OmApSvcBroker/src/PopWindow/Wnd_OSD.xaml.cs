/*
 * Shows one status image at a time (function lock, microphone, webcam, touchpad, Bluetooth, Num
 * Lock, Caps Lock and others) in a small popup that is sized from the primary screen and placed
 * near its bottom centre. ShowOSD hides any image still on screen, makes the chosen image and the
 * window visible, and restarts the ShowOSD_SB storyboard. The completion handler then hides both
 * again, and img_TargetName is the state the two share. SizeChange runs at construction and after
 * every display-settings change, while ChangeUI and IsCeontrolCenter swap the theme by rewriting
 * the Source of a merged resource dictionary.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using OmApSvcBroker.CS;
using static System.Windows.Forms.ListViewGroup;
using static OmApSvcBroker.CS.WMIEvent;
using static OmApSvcBroker.CS.Cfunction;

namespace OmApSvcBroker.PopWindow
{
    /// <summary>
    /// Wnd_OSD.xaml 的互動邏輯
    /// </summary>
    /// 

    public partial class Wnd_OSD : Window
    {
        Storyboard sbShow = new Storyboard();

        private IntPtr hwnd = IntPtr.Zero;
        /// <summary>
        /// The image now on screen; null until the first ShowOSD call, then kept so the next call
        /// can hide it first.
        /// </summary>
        private System.Windows.Controls.Image img_TargetName;
        /// <summary>
        /// Setting a new value rewrites the first merged dictionary whose Source can be read,
        /// replacing "Dark.xaml" in its URI with "ControlCenter.xaml"; setting the current value
        /// again does nothing.
        /// </summary>
        public bool IsCeontrolCenter
        {
            get { return isCeontrolCenter; }
            set
            {
                if (value != this.isCeontrolCenter)
                {
                    this.isCeontrolCenter = value;

                    foreach (var dictionary in this.Resources.MergedDictionaries)
                    {
                        try
                        {
                            var source = dictionary.Source.AbsoluteUri;
                            // If assigning the rewritten URI throws, the original is put back;
                            // either way the loop stops, so at most one dictionary changes.
                            try
                            {
                                dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Dark.xaml", "ControlCenter.xaml"));

                                break;
                            }
                            catch
                            {
                                dictionary.Source = new Uri(source, UriKind.Relative);
                            }
                            break;
                        }
                        catch
                        {
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The native handle exists only once the HWND source is created, so it is read here rather
        /// than in the constructor and passed to Cfunction.SetWindowExTransparent.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hwnd = new WindowInteropHelper(this).Handle;
            Cfunction.SetWindowExTransparent(hwnd);
        }

        public Wnd_OSD()
        {
            InitializeComponent();

            sbShow = (Storyboard)FindResource("ShowOSD_SB");
            // Resizes and recentres the popup whenever resolution or scaling changes.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            SizeChange();
            Cfunction.ReleaseMemory();
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }

        /// <summary>
        /// Ends a display: stops the storyboard, hides the current image and the window, then calls
        /// Cfunction.ReleaseMemory.
        /// </summary>
        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            img_TargetName.Visibility = this.Visibility = Visibility.Hidden;
            Cfunction.ReleaseMemory();
        }

        /// <summary>
        /// Show the OSD image
        /// </summary>
        /// 
        public void ShowOSD(OmApSvcBroker.CS.WMIEvent.Type_OSD OSD)
        {

            // Hiding the previous image first keeps only one image visible when a new event
            // arrives before the last animation ends.
            if (this.img_TargetName != null)
            {
                sbShow.Stop();
                img_TargetName.Visibility = this.Visibility = Visibility.Hidden;
            }


            // Maps each Type_OSD value to the XAML image of the same name; a value with no case
            // leaves img_TargetName unchanged, so the previous image is shown again.
            switch (OSD)
            {
                case Type_OSD.OSD_fnlock_off:
                    this.img_TargetName = OSD_fnlock_off;
                    break;
                case Type_OSD.OSD_fnlock_on:
                    this.img_TargetName = OSD_fnlock_on;
                    break;
                case Type_OSD.OSD_Microphone_off:
                    this.img_TargetName = OSD_Microphone_off;
                    break;   
                case Type_OSD.OSD_Microphone_on:
                    this.img_TargetName = OSD_Microphone_on;
                    break;
                case Type_OSD.OSD_PD_on:
                    this.img_TargetName = OSD_PD_on;
                    break;
                case Type_OSD.OSD_Touchpad_off:
                    this.img_TargetName = OSD_Touchpad_off;
                    break;
                case Type_OSD.OSD_Touchpad_on:
                    this.img_TargetName = OSD_Touchpad_on;
                    break;
                case Type_OSD.OSD_Webcam_off:
                    this.img_TargetName = OSD_Webcam_off;
                    break;
                case Type_OSD.OSD_Webcam_on:
                    this.img_TargetName = OSD_Webcam_on;
                    break;
                case Type_OSD.OSD_Webcam_lock:
                    this.img_TargetName = OSD_Webcam_lock;
                    break;
                case Type_OSD.OSD_Bluetooth_off:
                    this.img_TargetName = OSD_Bluetooth_off;
                    break;
                case Type_OSD.OSD_Bluetooth_on:
                    this.img_TargetName = OSD_Bluetooth_on;
                    break;
                case Type_OSD.OSD_Fnkey:
                    this.img_TargetName = OSD_Fnkey;
                    break;
                case Type_OSD.OSD_mic_vol_0:
                    this.img_TargetName = OSD_mic_vol_0;
                    break;
                case Type_OSD.OSD_mic_vol_30:
                    this.img_TargetName = OSD_mic_vol_30;
                    break;
                case Type_OSD.OSD_mic_vol_60:
                    this.img_TargetName = OSD_mic_vol_60;
                    break;
                case Type_OSD.OSD_mic_vol_100:
                    this.img_TargetName = OSD_mic_vol_100;
                    break;
                case Type_OSD.OSD_NumLock_on: 
                    this.img_TargetName = OSD_NumLock_on;
                    break;
                case Type_OSD.OSD_NumLock_off:
                    this.img_TargetName = OSD_NumLock_off;
                    break;
                case Type_OSD.OSD_CapsLock_on:
                    this.img_TargetName = OSD_CapsLock_on;
                    break;
                case Type_OSD.OSD_CapsLock_off:
                    this.img_TargetName = OSD_CapsLock_off;
                    break;
            }
                                    

            img_TargetName.Visibility = this.Visibility = Visibility.Visible;

            sbShow.Begin();

        }
        /// <summary>
        /// change ui theme
        /// </summary>
        /// <param name="IsDark"></param>
        ///
        bool isCeontrolCenter;
        /// <summary>
        /// True rewrites "Light.xaml" to "Dark.xaml" and false does the reverse, in the first
        /// merged dictionary whose URI contains the opposite name. Dictionaries with no readable
        /// Source are skipped by the outer catch. If no URI contains the opposite name, nothing
        /// changes.
        /// </summary>
        public void ChangeUI(bool IsDark)
        {
            foreach (var dictionary in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dictionary.Source.AbsoluteUri.Contains(IsDark ? "Light.xaml" : "Dark.xaml"))
                    {
                        var source = dictionary.Source.AbsoluteUri;
                        try
                        {
                            if(IsDark)
                            {
                                dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml"));

                            }
                            else
                            {
                                dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));

                            }

                            break;
                        }
                        catch
                        {                       
                            dictionary.Source = new Uri(source, UriKind.Relative);
                        }
                        break;
                    }
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// Screen.Bounds gives physical pixels and SystemParameters gives device-independent units,
        /// so their ratio is the DPI scale. The size is a 304 x 268 design at 3840 x 2160, scaled
        /// to the screen and then divided by that scale.
        /// </summary>
        private void SizeChange()
        {

            double ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double ScreenDotWidth = SystemParameters.PrimaryScreenWidth;
            double ScreenDotHeight = SystemParameters.PrimaryScreenHeight;

            double dpiWidthScale = ScreenWidth / ScreenDotWidth;
            double dpiHeightScale = ScreenHeight / ScreenDotHeight;

            // Example: 1920 x 1080 at 150 % gives ScreenDotWidth 1280 and a scale of 1.5, so Width
            // = 304 x 0.5 / 1.5 ≈ 101.3 units, or 152 physical pixels, the same share of the width
            // as 304 of 3840.
            this.Width = (304 * (ScreenWidth / 3840)) / dpiWidthScale;
            this.Height = (268 * (ScreenHeight / 2160)) / dpiHeightScale;

            this.Left = (ScreenDotWidth - this.Width)/2; //remove innaccuracy
            // Leaves 0.77 window heights between the window's bottom and the screen's bottom; at
            // 1080 rows and 150 %, Height ≈ 89.3, so Top = 720 − 158.1 ≈ 561.9.
            this.Top = (ScreenDotHeight - (this.Height * 1.77));

        }
    }
}
