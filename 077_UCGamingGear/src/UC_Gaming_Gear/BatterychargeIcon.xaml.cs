/*
 * Animates a battery-charging icon by stepping UI_Button_Battery_Icon through a ping-pong sequence
 * of image resources while the control is loaded. Loading starts a thread-pool timer that fires
 * every 40 ms. Each tick passes synchronously to the UI thread, where ResetImageSource clears the
 * image, queues the frame chosen by _index and advances _index through 0 to 48. Unloading stops
 * and disposes the timer. _index is read and written only on the UI thread, so ticks arriving from
 * the pool never touch it concurrently, and it keeps its value across unload and reload.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// BatterychargeIcon.xaml 的互動邏輯
    /// </summary>
    public partial class BatterychargeIcon : UserControl
    {
        #region -----< Variables >-----
        List<BitmapImage> ImageList = new List<BitmapImage>();//宣告影像集合

        /// <summary>
        /// Thread-pool timer that drives the animation. It is null while the control is unloaded,
        /// and each Loaded stores a newly created one here.
        /// </summary>
        Timer _timer;
        /// <summary>
        /// Animation position, kept between 0 and 48 and advanced by one per tick inside
        /// ResetImageSource. One full cycle is 49 ticks, which at 40 ms per tick is about 1.96
        /// seconds.
        /// </summary>
        int _index = 0;
        #endregion

        #region ----- < UserControl Event > -----
        public BatterychargeIcon()
        {
            try
            {
                // A TaskCanceledException from InitializeComponent ends the constructor early and
                // leaves the control without its loaded content. Any other exception reaches
                // whoever creates the control.
                InitializeComponent();
            }
            catch (System.Threading.Tasks.TaskCanceledException) { return; }
        }

        /// <summary>
        /// Starts the animation each time the control enters the visual tree. Any exception while
        /// creating the timer is swallowed, which leaves the icon static.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A due time of 0 runs the first tick at once, and later ticks follow every 40 ms.
                // Callbacks arrive on pool threads rather than the UI thread, which is why
                // BatteryChargeIcon goes through the dispatcher before touching the image.
                _timer = new Timer(new TimerCallback(BatteryChargeIcon), null, 0000, 40);
            }
            catch (System.Threading.Tasks.TaskCanceledException) { return; }
            catch { }
        }
        /// <summary>
        /// Stops the animation when the control leaves the visual tree. The null check makes a
        /// second Unloaded without a Loaded in between do nothing.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_timer != null)
                {
                    // Change(-1, -1) sets both the due time and the period to infinite, so no
                    // further ticks are scheduled before Dispose. A tick that is already running
                    // may still finish its dispatcher call.
                    _timer.Change(-1, -1);
                    _timer.Dispose();
                    // Clearing the field keeps a later Unloaded from disposing the same timer
                    // twice. _index is not reset here, so after the next load the animation
                    // resumes from the frame where it stopped.
                    _timer = null;
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException) { return; }
            catch { }
        }
        #endregion

        #region ----- < Function > -----
        private void AddImagetoList()
        {
            ImageList.Clear();
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge01.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge02.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge03.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge04.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge05.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge06.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge07.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge08.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge09.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge10.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge11.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge12.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge13.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge14.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge15.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge16.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge17.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge18.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge19.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge20.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge21.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge22.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge23.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge24.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge25.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge24.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge23.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge22.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge21.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge20.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge19.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge18.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge17.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge16.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge15.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge14.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge13.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge12.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge11.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge10.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge09.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge08.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge07.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge06.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge05.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge04.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge03.png", UriKind.Absolute)));
            ImageList.Add(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/Charge/ic_charge02.png", UriKind.Absolute)));
        }
        /// <summary>
        /// Timer callback, run on a pool thread every 40 ms. The state argument is always null
        /// because Loaded passes null, and it is not read.
        /// </summary>
        private void BatteryChargeIcon(object obj)
        {
            try
            {
                // Invoke blocks the pool thread until ResetImageSource has finished on the UI
                // thread, so every read and write of _index happens on that one thread. Invoke can
                // throw TaskCanceledException when the dispatcher shuts down during the call, and
                // the handler below ends the tick quietly in that case. Any other exception is
                // also dropped, so one failed tick does not stop the timer.
                this.Dispatcher.Invoke(() =>
                {
                    ResetImageSource();
                });
            }
            catch (System.Threading.Tasks.TaskCanceledException) { return; }
            catch (Exception) { }
        }

        #region ResetImageSource
        /// <summary>
        /// Chooses the frame for the current _index, queues it for display, then moves _index one
        /// step forward, wrapping from 48 back to 0.
        /// </summary>
        private void ResetImageSource()
        {
            try
            {
                // This already runs on the UI thread, so BeginInvoke only queues the work. The
                // null assignment and the frame assignment below run after this method returns, in
                // the order they were queued, because both use the default priority.
                UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = null; }));
                // Maps 49 positions onto 25 frames as a ping-pong. Position 0 shows frame 01,
                // positions 1 to 24 climb to frame 25, and positions 25 to 48 fall back to frame
                // 02. The wrap to 0 then restarts at frame 01, and frame 25 is shown on two ticks
                // in a row (positions 24 and 25). For example, _index 30 shares a case with 19 and
                // shows PNG_GG_BatteryCharge_20.
                switch (_index)
                {
                    case 0:
                        // TryFindResource searches this control's resources and then those above
                        // it, and returns null when the key is absent. The cast lets a null
                        // through, which leaves the image blank for that tick.
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_01"); }));
                        break;
                    case 1:
                    case 48:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_02"); }));
                        break;
                    case 2:
                    case 47:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_03"); }));
                        break;
                    case 3:
                    case 46:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_04"); }));
                        break;
                    case 4:
                    case 45:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_05"); }));
                        break;
                    case 5:
                    case 44:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_06"); }));
                        break;
                    case 6:
                    case 43:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_07"); }));
                        break;
                    case 7:
                    case 42:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_08"); }));
                        break;
                    case 8:
                    case 41:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_09"); }));
                        break;
                    case 9:
                    case 40:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_10"); }));
                        break;
                    case 10:
                    case 39:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_11"); }));
                        break;
                    case 11:
                    case 38:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_12"); }));
                        break;
                    case 12:
                    case 37:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_13"); }));
                        break;
                    case 13:
                    case 36:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_14"); }));
                        break;
                    case 14:
                    case 35:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_15"); }));
                        break;
                    case 15:
                    case 34:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_16"); }));
                        break;
                    case 16:
                    case 33:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_17"); }));
                        break;
                    case 17:
                    case 32:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_18"); }));
                        break;
                    case 18:
                    case 31:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_19"); }));
                        break;
                    case 19:
                    case 30:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_20"); }));
                        break;
                    case 20:
                    case 29:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_21"); }));
                        break;
                    case 21:
                    case 28:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_22"); }));
                        break;
                    case 22:
                    case 27:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_23"); }));
                        break;
                    case 23:
                    case 26:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_24"); }));
                        break;
                    case 24:
                    case 25:
                        UI_Button_Battery_Icon.Dispatcher.BeginInvoke((Action)(() => { UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("PNG_GG_BatteryCharge_25"); }));
                        break;
                }
                // The queued lambdas look up fixed resource keys and never read _index, so
                // advancing it here, before they run, does not change which frame appears.
                _index += 1;
                // Returning to 0 at 49 keeps _index inside the cases of the switch. A value
                // outside 0 to 48 would match no case, and only the null image would be queued.
                if (_index >= 49)
                { _index = 0; }
            }
            catch (Exception e1)
            {
                // If an exception occurs before the increment, _index stays the same, so the next
                // tick tries the same frame again. The log entry records the inner exception, the
                // source and the message of the failure.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : ResetImageSource\n\tInnerException : " + e1.InnerException + "\n\tSource : " + e1.Source + "\n\tMessage : " + e1.Message + "\n");
            }
        }
        #endregion

        #endregion
    }
}
