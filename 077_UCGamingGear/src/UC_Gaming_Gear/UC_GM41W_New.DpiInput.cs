/*
 * Manages the DPI text box and its step buttons, shows hint panels for tagged buttons, and passes
 * mouse wheel scrolling from an inner ScrollViewer to an outer one. The text box shows DPI as the
 * slider value times 100. When the box loses focus, its text is clamped and written back to the
 * slider. The up and down buttons move the slider by one. A custom caret element follows the text
 * box caret and is shown only while the box has focus.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SharpDX.XInput;
using Brush = System.Windows.Media.Brush;
using Control = System.Windows.Controls.Control;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Point = System.Windows.Point;
using DragDropEffects = System.Windows.DragDropEffects;
using DataFormats = System.Windows.DataFormats;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM41W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM41W_New : UserControl
    {
        private void MoveCustomCaret_DPI()
        {
            // GetRectFromCharacterIndex can return infinite coordinates when no layout is
            // available.
            Point p = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            // Each axis is checked on its own, so an infinite value never reaches the Canvas and
            // the caret keeps its last position on that axis.
            if (!double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_DPI, p.X);
            }
            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_DPI, p.Y);
            }
        }
        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Caret moves raise SelectionChanged too, so the custom caret follows both typing and
            // clicks.
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // If Convert.ToInt32 cannot parse the text, the exception is logged here and the
            // slider keeps its old value.
            try
            {
                Caret_DPI.Visibility = Visibility.Hidden;


                // Is input null ?
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    // An emptied box is refilled from the slider, so a slider value of 16 gives
                    // "1600".
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // where input more then MaxDPI
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > (DPI_Max * 100))
                    {
                        // The upper bound is DPI_Max times 100, matching the hundredfold scale of
                        // the text.
                        DPI_All_SliderValue.Text = (DPI_Max * 100).ToString();
                    }

                    // where input less then MinDPI
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        // The lower bound 100 matches a slider value of 1.
                        DPI_All_SliderValue.Text = "100";
                    }
                }

                // Integer division truncates toward zero, so "1650" sets the slider to 16 and the
                // last two digits are dropped.
                Slider_DPI_All_NEW.Value = (Convert.ToInt32(DPI_All_SliderValue.Text) / 100);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n" +
                                                            "\tFunction : DPI_All_SliderValue_LostFocus\n" +
                                                            "\tInnerException : " + ex.InnerException + "\n" +
                                                            "\tSource : " + ex.Source + "\n" +
                                                            "\tMessage : " + ex.Message + "\n");
            }
        }

        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            // Stepping down stops at DPI_min, and stepping up stops at DPI_190.
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value -= 1;
            }
        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_190)
            {
                Slider_DPI_All_NEW.Value += 1;
            }
        }
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The hint to show is chosen by the button's Tag, "Sensor" or "Power"; any other tag
            // leaves both hints unchanged. MouseLeave hides the same panel.
            Button btn = sender as Button;
            if (btn.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Visible;
            }
            else if (btn.Tag.Equals("Power"))
            {
                Power_Hint_WD.Visibility = Visibility.Visible;
            }
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Hidden;
            }
            else if (btn.Tag.Equals("Power"))
            {
                Power_Hint_WD.Visibility = Visibility.Hidden;
            }
        }
        static private T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                while (parentObject != null)
                {
                    if (parentObject is T)
                    {
                        return parentObject as T;
                    }
                    else
                    {
                        parentObject = VisualTreeHelper.GetParent(parentObject);
                    }
                }

                return parentObject as T;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
        }

        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = sender as ScrollViewer;
                if (scrollViewer != null)
                {
                    var verticalOffset = scrollViewer.VerticalOffset; // position from top of scroll viewer
                    var scrollableHeight = scrollViewer.ScrollableHeight; // scroll at bottom: ScrollableHeight = ExtentHeight - ViewportHeight 

                    // Enable parent scrollviewer scrolling by attaching to PreviewMouseWheel
                    // if scroll at top and scrolling up or scroll at bottom and scroll down                
                    var scrollingUp = e.Delta < 0;
                    var scrollingDown = e.Delta > 0;
                    // The inner viewer keeps the wheel while it can still move: a negative Delta
                    // while the offset is below ScrollableHeight, or a positive Delta while the
                    // offset is above 0. Otherwise scrolling passes to the parent.
                    if (scrollingUp && verticalOffset < scrollableHeight ||
                        scrollingDown && verticalOffset > 0)
                    {

                        return;
                    }                    

                    var parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                    if (parentScrollViewer != null)
                    {
                        // Only a third of Delta is applied, so a Delta of 120 moves the parent
                        // offset up by 40.
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }
    }
}
