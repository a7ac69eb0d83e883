/*
 * Event handlers for the vertical preview of this dashboard panel: radio buttons pick a clock GIF,
 * two check boxes swap the clock thumbnails between date and date-time images, and another check
 * box turns a weather GIF on or off. Each handler that changes the preview stops the shared
 * _CGIFParseV, clears Canvas_CGIFParseV and then puts a new CGIFParse on that same canvas, so
 * these handlers leave at most one running animation there. Every handler does nothing until
 * bInitial is true. The H clock handler re-checks the matching V radio button while bClockEvent is
 * set, so selecting a clock in the H list also selects the same number in the V list.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        #region V code
        /// <summary>
        /// Picks one of ten clock GIFs from the number at the end of the sender's name. For
        /// example, "rdbDefaultClockV7" becomes "7", so CurrentClockType is 7 and
        /// system_clock_7.gif is loaded.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events can fire while the XAML sets initial IsChecked values. This guard
            // makes those early events do nothing until bInitial is true.
            if (!bInitial)
            {
                return;
            }

            // The sender must be a RadioButton named "rdbDefaultClockV" plus a number. If the rest
            // of the name is not numeric, Convert.ToInt32 throws before the canvas is touched.
            RadioButton rb = sender as RadioButton;
            string rbName = rb.Name.Replace("rdbDefaultClockV", "");

            // The number is stored before the switch runs. A number outside 1–10 is still stored,
            // but the switch matches no case and the canvas is left cleared.
            CurrentClockType = Convert.ToInt32(rbName);

            Canvas_CGIFParseV.Visibility = System.Windows.Visibility.Visible;
            ViewBox_CGIFParseV.Visibility = System.Windows.Visibility.Visible;
            // The old parser is stopped and its frames removed before the field is replaced. Once
            // a case assigns a new CGIFParse, this handler can no longer reach the previous
            // instance.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;

            switch (rbName)
            {
                case "1":
                    _CGIFParseV = new CGIFParse();
                    // The folder is joined to Path_ProgramData by plain string concatenation, not
                    // by Path.Combine. Path_ProgramData must therefore already end with a
                    // directory separator for the path to be correct.
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_1.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "2":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_2.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "3":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_3.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "4":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_4.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "5":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_5.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "6":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_6.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "7":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_7.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "8":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_8.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "9":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_9.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case "10":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Clock", "system_clock_10.gif")), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
            }
        }

        /// <summary>
        /// Works like the V handler, but loads clock_s_NN.gif from an Images folder under Program
        /// Files (x86) and then mirrors the choice onto the V list. The H animation is also drawn
        /// on Canvas_CGIFParseV.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
            {
                return;
            }
            // The file number is always written with two digits, so button "3" loads
            // clock_s_03.gif.
            string GIFfilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\Images";

            RadioButton rb = sender as RadioButton;
            string rbName = rb.Name.Replace("rdbDefaultClockH", "");

            // Shares CurrentClockType with the V handler, so whichever list fired last decides the
            // stored value.
            CurrentClockType = Convert.ToInt32(rbName);

            Canvas_CGIFParseV.Visibility = System.Windows.Visibility.Visible;
            ViewBox_CGIFParseV.Visibility = System.Windows.Visibility.Visible;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;

            switch (rbName)
            {
                case "1":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    // bClockEvent is true only while this block runs. It marks that the V button
                    // is being set from here, not by a user click.
                    if (!bClockEvent)
                    {
                        //click cell V1
                        bClockEvent = true;
                        // The button is unchecked first and then checked. Setting IsChecked to
                        // true on a button that is already checked raises no Checked event, so
                        // without the reset the V list would not react.
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        // The flag is cleared only after both assignments have returned. Any
                        // handlers those assignments trigger run synchronously and still see it as
                        // true.
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_02.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V2
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_03.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V3
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "4":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_04.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V4
                        bClockEvent = true;
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "5":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_05.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V5
                        bClockEvent = true;
                        rdbDefaultClockV5.IsChecked = false;
                        rdbDefaultClockV5.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "6":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_06.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V6
                        bClockEvent = true;
                        rdbDefaultClockV6.IsChecked = false;
                        rdbDefaultClockV6.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "7":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_07.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V7
                        bClockEvent = true;
                        rdbDefaultClockV7.IsChecked = false;
                        rdbDefaultClockV7.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "8":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_08.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V8
                        bClockEvent = true;
                        rdbDefaultClockV8.IsChecked = false;
                        rdbDefaultClockV8.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "9":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_09.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V9
                        bClockEvent = true;
                        rdbDefaultClockV9.IsChecked = false;
                        rdbDefaultClockV9.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "10":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\clock_s_10.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        //click cell V10
                        bClockEvent = true;
                        rdbDefaultClockV10.IsChecked = false;
                        rdbDefaultClockV10.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the Checked event is handled here. The thumbnails change only when one of the two
        /// style check boxes becomes checked.
        /// </summary>
        private void CkbClockStyle_Date_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
            {
                return;
            }
            // An empty suffix selects the plain date artwork, for example
            // img_coreliquid_s_clock01_v.png.
            clocktype = "";
            ChangeClockStyle();
        }

        private void CkbClockStyle_DateTime_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
            {
                return;
            }
            // "DT" selects the date-time artwork, for example img_coreliquid_s_clock01_vDT.png.
            clocktype = "DT";
            ChangeClockStyle();
        }

        /// <summary>
        /// Rebuilds the five vertical clock thumbnails from assembly resources, adding the current
        /// clocktype suffix just before ".png". Only DefaultClockV1 to DefaultClockV5 are updated.
        /// clocktype must be set before this is called.
        /// </summary>
        private void ChangeClockStyle()
        {
            //歸零時先把所有時鐘恢復至原樣
            DefaultClockV1.Source = new BitmapImage(
                new Uri(@"pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Images/img_coreliquid_s_clock01_v" + clocktype + ".png")
                );

            // The same pattern repeats for each thumbnail; only the two-digit clock number
            // changes.
            DefaultClockV2.Source = new BitmapImage(
                new Uri(@"pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Images/img_coreliquid_s_clock02_v" + clocktype + ".png")
                );

            DefaultClockV3.Source = new BitmapImage(
                new Uri(@"pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Images/img_coreliquid_s_clock03_v" + clocktype + ".png")
                );

            DefaultClockV4.Source = new BitmapImage(
                new Uri(@"pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Images/img_coreliquid_s_clock04_v" + clocktype + ".png")
                );

            DefaultClockV5.Source = new BitmapImage(
                new Uri(@"pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Images/img_coreliquid_s_clock05_v" + clocktype + ".png")
                );
        }

        /// <summary>
        /// Starts the weather GIF on the shared canvas and sets bUpdateWeather to true. That field
        /// is shared state on the partial class.
        /// </summary>
        private void CkbMusic_Checked(object sender, RoutedEventArgs e)
        {
            // The path is built before the bInitial check, so it is computed even when the handler
            // then returns without doing anything.
            string GIFfilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\Images\\Weather";

            if (!bInitial)
            {
                return;
            }
            bUpdateWeather = true;

            // The same stop, clear and rebuild order as the clock handlers, so the weather GIF
            // replaces any clock animation on the canvas.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseV = new CGIFParse();
            _CGIFParseV.SetGIFAnimation((GIFfilePath + "\\coreliquid_s_liveweather_v_01.gif"), Canvas_CGIFParseV, false, true, 10);
            _CGIFParseV.Start();
        }

        /// <summary>
        /// Reverses CkbMusic_Checked: clears bUpdateWeather, stops and clears the canvas, and shows
        /// a static disabled image in LCD_previewV instead of starting a new animation.
        /// </summary>
        private void CkbMusic_Unchecked(object sender, RoutedEventArgs e)
        {
            string GIFfilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\Images\\Weather";


            if (!bInitial)
            {
                return;
            }
            bUpdateWeather = false;

            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            // Goes through UpdateImageSource rather than a pack URI, because this image is a file
            // on disk under Program Files (x86), not an assembly resource.
            UpdateImageSource(LCD_previewV, GIFfilePath + "\\coreliquid_s_liveweather_disable_v.png");
        }
        #endregion

        /// <summary>
        /// Loads an image file into the given Image control. The Source is assigned only after
        /// EndInit succeeds.
        /// </summary>
        private void UpdateImageSource(System.Windows.Controls.Image imageView, string path)
        {
            try
            {
                // BeginInit and EndInit wrap the property setup, so CacheOption and UriSource both
                // take effect before any decoding starts.
                BitmapImage imgSource = new BitmapImage();
                imgSource.BeginInit();
                imgSource.CacheOption = BitmapCacheOption.OnLoad; //finalize image file when loading to release the image file
                // RelativeOrAbsolute lets the absolute Windows paths built by the callers be used
                // as they are.
                imgSource.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                imgSource.EndInit();
                imageView.Source = imgSource;
            }
            catch (Exception ex)
            {
                // A missing or unreadable file is only logged. The exception is not rethrown, and
                // imageView keeps whatever Source it had before.
                C_Log.Print(ex.ToString());
            }
        }
    }
}
