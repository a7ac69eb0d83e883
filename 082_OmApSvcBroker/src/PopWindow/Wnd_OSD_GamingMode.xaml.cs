/*
 * Shows a one-shot notice near the bottom-right of the primary screen. The constructor sizes it,
 * applies the light or dark theme and starts Start_Storyboard once the window loads. When the
 * animation completes, the window stops it, drops it, calls Cfunction.ReleaseMemory and closes
 * itself.
 */
using Microsoft.Win32;
using OmApSvcBroker.CS;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;

namespace OmApSvcBroker.PopWindow
{
    /// <summary>
    /// Wnd_OSD_Gamingmode.xaml 的互動邏輯
    /// </summary>
    public partial class Wnd_OSD_GamingMode : Window
    {
        Storyboard sbShow = new Storyboard();
        IntPtr hwnd = IntPtr.Zero;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The native handle exists only from this point, so SetWindowExTransparent is applied
            // here and not in the constructor.
            hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            Cfunction.SetWindowExTransparent(hwnd);
        }

        public Wnd_OSD_GamingMode(bool IsDark)
        {
            InitializeComponent();
            sbShow = FindResource("Start_Storyboard") as Storyboard;
            sbShow.Completed += SbShow_Completed;
            SizeChange();
            ChangeUI(IsDark);
            this.Loaded += Wnd_GamingMode_Loaded;

        }

        private void Wnd_GamingMode_Loaded(object sender, RoutedEventArgs e)
        {
            sbShow.Begin();
        }

        private void SbShow_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            sbShow = null;
            Cfunction.ReleaseMemory();
            this.Close();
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

            // Size.Width / WidthRate equals ScreenWidth, so Width is 450 units per 3840 of screen
            // width: Bounds 3840 with PrimaryScreenWidth 2560 gives rate 1.5 and Width 300.
            this.Width = 450 * (Size.Width / 3840.0) / WidthRate;
            this.Height = 450 * (Size.Height / 2160.0) / HeightRate;
            // The margins are 3% of screen width on the right and 10% of screen height at the
            // bottom: for 2560×1440 and a 300×300 window, Left is 2183.2 and Top is 996.
            this.Left = ScreenWidth - this.Width - ScreenWidth * 0.03;
            this.Top = ScreenHeight - this.Height - ScreenHeight * 0.1;


        }

        public void ChangeUI(bool IsDark)
        {
            foreach (var i in this.Resources.MergedDictionaries)
            {
                try
                {
                    // Matches the first dictionary whose URI names the opposite theme and swaps
                    // the file name. If none matches, the requested theme is already in place and
                    // nothing changes.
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
        }
    }
}
