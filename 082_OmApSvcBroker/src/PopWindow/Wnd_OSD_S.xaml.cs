/*
 * Hosts a reusable on-screen indicator centred near the bottom of the primary screen, with one
 * image per Type_OSD state. ShowOSD hides any image still showing, picks the image for the
 * requested state, makes it visible and restarts the ShowOSD_SB storyboard; the
 * animation-completed handler then collapses the image and the window. ChangeUI swaps the
 * light/dark resource dictionary on the UI thread, and SizeChange reruns whenever display settings
 * change.
 */
using Microsoft.Win32;
using OmApSvcBroker.CS;
using static OmApSvcBroker.CS.WMIEvent;
using OmApSvcBroker.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;

namespace OmApSvcBroker.PopWindow
{
    /// <summary>
    /// Wnd_OSD_S.xaml 的互動邏輯
    /// </summary>
    public partial class Wnd_OSD_S : Window
    {
        Storyboard sbShow = new Storyboard();
        /// <summary>
        /// The image currently or last shown; it is null until the first ShowOSD call.
        /// </summary>
        Image img_TargetName;
        IntPtr hwnd = IntPtr.Zero;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // The native handle is only available from OnSourceInitialized, so the
            // Cfunction.SetWindowExTransparent call is made here.
            Cfunction.SetWindowExTransparent(hwnd);
        }

        public Wnd_OSD_S()
        {
            InitializeComponent();
            sbShow = FindResource("ShowOSD_SB") as Storyboard;
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            SizeChange();
            Cfunction.ReleaseMemory();
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }

        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            // Collapses the image and the window together, so the next ShowOSD starts from a
            // hidden state.
            img_TargetName.Visibility = this.Visibility = Visibility.Collapsed;
            Cfunction.ReleaseMemory();
        }

        /// <summary>
        /// 顯示OSD
        /// </summary>
        /// <param name="OSD">哪個OSD</param>
        public void ShowOSD(Type_OSD OSD)
        {
            // Stops an animation still running for the previous state, so a rapid second call
            // replaces it instead of overlapping it.
            if (img_TargetName != null)
            {
                sbShow.Stop();
                img_TargetName.Visibility = this.Visibility = Visibility.Collapsed;
            }

            // A value not listed leaves img_TargetName as it was, so the previous image is shown
            // again.
            switch (OSD)
            {
                case Type_OSD.OSD_fnlock_off: img_TargetName = OSD_fnlock_off; break;
                case Type_OSD.OSD_fnlock_on: img_TargetName = OSD_fnlock_on; break;
                case Type_OSD.OSD_Microphone_off: img_TargetName = OSD_Microphone_off; break;
                case Type_OSD.OSD_Microphone_on: img_TargetName = OSD_Microphone_on; break;
                case Type_OSD.OSD_PD_on: img_TargetName = OSD_PD_on; break;
                case Type_OSD.OSD_Touchpad_off: img_TargetName = OSD_Touchpad_off; break;
                case Type_OSD.OSD_Touchpad_on: img_TargetName = OSD_Touchpad_on; break;
                case Type_OSD.OSD_Webcam_off: img_TargetName = OSD_Webcam_off; break;
                case Type_OSD.OSD_Webcam_on: img_TargetName = OSD_Webcam_on; break;
                case Type_OSD.OSD_Fnkey: img_TargetName = OSD_Fnkey; break;
                case Type_OSD.OSD_TableMode: img_TargetName = OSD_TableMode; break;
                case Type_OSD.OSD_NumLock_on: img_TargetName = OSD_NumLock_on; break;
                case Type_OSD.OSD_NumLock_off: img_TargetName = OSD_NumLock_off; break;
                case Type_OSD.OSD_CapsLock_on: img_TargetName = OSD_CapsLock_on; break;
                case Type_OSD.OSD_CapsLock_off: img_TargetName = OSD_CapsLock_off; break;
            }
            img_TargetName.Visibility = Visibility.Visible;
            sbShow.Begin();
        }

        /// <summary>
        /// 改變OSD顏色
        /// </summary>
        /// <param name="IsDark">是深色否</param>
        public void ChangeUI(bool IsDark)
        {
            // Invoke runs the swap on the application's UI thread and blocks the caller until it
            // finishes, so ChangeUI can be called from any thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (var i in this.Resources.MergedDictionaries)
                {
                    try
                    {
                        // Only the first dictionary naming the opposite theme is replaced, through
                        // the break below. An exception for one entry, such as a null Source, is
                        // swallowed and the loop moves on.
                        if (i.Source.AbsoluteUri.Contains(IsDark ? "Light.xaml" : "Dark.xaml"))
                        {
                            var Old = i.Source.AbsoluteUri;
                            try
                            {
                                i.Source = IsDark ? new Uri(i.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml")) : new Uri(i.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));
                            }
                            catch
                            {
                                i.Source = new Uri(Old, UriKind.Relative);
                            }
                            break;
                        }
                    }
                    catch { }
                }
            }));
        }

        /// <summary>
        /// 調整視窗
        /// </summary>
        private void SizeChange()
        {
            var Size = Screen.PrimaryScreen.Bounds;
            var ScreenWidth = SystemParameters.PrimaryScreenWidth;
            var ScreenHeight = SystemParameters.PrimaryScreenHeight;
            var WidthRate = Size.Width / ScreenWidth;
            var HeightRate = Size.Height / ScreenHeight;

            // Because Size.Width / WidthRate equals ScreenWidth, Width is 160 units per 1920 of
            // screen width and Height 156 per 1080: PrimaryScreenWidth 2560 gives 213.33, and a
            // height of 1440 gives 208.
            this.Width = 160 * (Size.Width / 1920.0) / WidthRate;
            this.Height = 156 * (Size.Height / 1080.0) / HeightRate;
            // The window is centred horizontally, and its top sits 1.77 window heights above the
            // bottom edge: 1440 − 208 × 1.77 = 1071.84.
            this.Left = (ScreenWidth - this.Width) / 2;
            this.Top = ScreenHeight - this.Height * 1.77;
        }
    }
}
