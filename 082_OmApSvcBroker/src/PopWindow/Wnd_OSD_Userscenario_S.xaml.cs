/*
 * Shows the current user-scenario mode as the selected item in a list popup that is sized from the
 * primary screen and placed near its bottom centre. At construction, the registry value "Boost"
 * decides which of the two performance items exists. ShowOSD reads that value again on each call
 * to choose between the items, selects the entry for the given mode and restarts the ShowOSD_SB
 * storyboard; the completion handler hides the window again.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using OmApSvcBroker.CS;
using static OmApSvcBroker.CS.Cfunction;

namespace OmApSvcBroker.PopWindow
{
    public partial class Wnd_OSD_Userscenario_S : Window
    {
        private IntPtr hwnd = IntPtr.Zero;
        Storyboard sbShow = new Storyboard();

        /// <summary>
        /// False only when the registry reports "2" at construction; after that ShowOSD no longer
        /// reads the registry for this window.
        /// </summary>
        private bool isSupportBoost = true;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hwnd = new WindowInteropHelper(this).Handle;
            Cfunction.SetWindowExTransparent(hwnd);
        }
        public Wnd_OSD_Userscenario_S()
        {
            InitializeComponent();

            sbShow = (Storyboard)FindResource("ShowOSD_SB");
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            SizeChange();
            Cfunction.ReleaseMemory();


            // Registry.GetValue returns null when the key is missing and the given default when
            // the value is missing, so both cases become "0".
            string sValue = (Registry.GetValue(MainWindow.str__UserScenario_registry, "Boost", "0") ?? "0").ToString();

            // "2" removes the boost item for good, "1" starts with only the boost item, and any
            // other value, "0" included, starts with only the plain performance item.
            if(sValue.Equals("2")) //Based on N-SKU support UI, N-SKU doesn't support performance mode
            {
                isSupportBoost = false;
                ListBoxItem_performanceBoost.Visibility = Visibility.Collapsed;
            }
            else if (sValue.Equals("1"))
            {
                ListBoxItem_performance.Visibility = Visibility.Collapsed;
            }
            else
            {
                ListBoxItem_performanceBoost.Visibility = Visibility.Collapsed;
            }


        }

        /// <summary>
        /// Modes map to list indices: 0 → 0, 1 → 1 (or 2 when boost is supported and the registry
        /// says "1"), 2 → 3 and 3 → 4. Any other mode keeps the previous selection, but the popup
        /// is still shown.
        /// </summary>
        public void ShowOSD(int OSD_mode)
        {

            sbShow.Stop();

            this.Visibility = Visibility.Hidden;

            bool isBoost = false;

            if(isSupportBoost)
            {
                // Read again on every call, so a boost change made after construction swaps the
                // visible performance item before index 1 or 2 is chosen.
                isBoost = (Registry.GetValue(MainWindow.str__UserScenario_registry, "Boost", "0") ?? "0").ToString().Equals("1");//Defaut = 0


                if (isBoost)
                {
                    ListBoxItem_performance.Visibility = Visibility.Collapsed;
                    ListBoxItem_performanceBoost.Visibility = Visibility.Visible;
                }
                else
                {
                    ListBoxItem_performance.Visibility = Visibility.Visible;
                    ListBoxItem_performanceBoost.Visibility = Visibility.Collapsed;
                }
            }
         


            switch (OSD_mode)
            {
                case 0:
                    this.lv_tabs.SelectedIndex = 0;
                    break;
                case 1:
                    if(isSupportBoost)
                    {
                        if(isBoost)
                        {
                            this.lv_tabs.SelectedIndex = 2;
                        }
                        else
                        {
                            this.lv_tabs.SelectedIndex = 1;
                        }
                    }
                    else
                    {
                        this.lv_tabs.SelectedIndex = 1;
                    }


                    break;
                case 2:
                    this.lv_tabs.SelectedIndex = 3;
                    break;
                case 3:
                    this.lv_tabs.SelectedIndex = 4;
                    break;
            }

            this.Visibility = Visibility.Visible;

            sbShow.Begin();
        }

        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            this.Visibility = Visibility.Hidden;
            Cfunction.ReleaseMemory();

        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }

        /// <summary>
        /// Uses the same scaling as Wnd_OSD but from a 534 x 156 design at 1920 x 1080. At 3840 x
        /// 2160 with 200 % scaling the scale is 2, so Width = 534 x 2 / 2 = 534 units, or 1068
        /// physical pixels. The resulting position is logged.
        /// </summary>
        private void SizeChange()
        {

            double ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double ScreenDotWidth = SystemParameters.PrimaryScreenWidth;
            double ScreenDotHeight = SystemParameters.PrimaryScreenHeight;

            double dpiWidthScale = ScreenWidth / ScreenDotWidth;
            double dpiHeightScale = ScreenHeight / ScreenDotHeight;

            this.Width = (534 * (ScreenWidth / 1920)) / dpiWidthScale;
            this.Height = (156 * (ScreenHeight / 1080)) / dpiHeightScale;

            Left = (ScreenDotWidth - this.Width) / 2; //remove inaccuracy
            Top = (ScreenDotHeight - (this.Height * 1.77));
            Cfunction.Log("Left = " + Left.ToString() + "Top = " + Top.ToString());

        }
        /// <summary>
        /// change ui theme
        /// </summary>
        /// <param name="IsDark"></param>
        public void ChangeUI(bool IsDark)
        {
            // Dispatcher.Invoke runs the swap synchronously on the application's UI thread, so
            // callers on other threads can change the theme. Only the first dictionary whose URI
            // contains the opposite theme name is rewritten.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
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
                                if (IsDark)
                                {
                                    dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml"));
                                }
                                else
                                {
                                    dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));
                                }
                                break;
                            }
                            catch (Exception)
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
            });
        }
    }
}
