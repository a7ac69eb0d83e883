/*
 * Handles the DPI text box, the step buttons, the hover hints and the mouse wheel for this
 * control's partial class. The slider stores DPI in hundreds: leaving the text box clamps the
 * typed value to 100–26000 and divides it by 100 onto the slider. The step buttons move the slider
 * one step, which is 100 DPI, within DPI_min and DPI_Max. Hint panels are chosen by each button's
 * Tag string. Wheel events that a nested ScrollViewer cannot use are passed to the nearest
 * ScrollViewer above it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W_New : System.Windows.Controls.UserControl
    {
        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_DPI.Visibility = Visibility.Hidden;


                // An empty box is refilled from the slider, so 16 gives "1600".
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // Non-numeric text makes Convert.ToInt32 throw, so the catch logs it and the
                    // slider keeps its old value.
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }

                // Integer division drops the last two digits: "1650" becomes 16, and "30000" is
                // first clamped to "26000" and becomes 260.
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : DPI_All_SliderValue_LostFocus" +
                                                                        "\n\tInnerException : " + ex.InnerException +
                                                                        "\n\tSource : " + ex.Source +
                                                                        "\n\tMessage : " + ex.Message +
                                                                        "\n");
            }
        }

        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            // Each click changes the slider by one unit, which is 100 DPI. The bound is checked
            // before the step is taken.
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value -= 1;
            }
        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_Max)
            {
                Slider_DPI_All_NEW.Value += 1;
            }
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button clickItem = sender as Button;
            if (clickItem.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Visible;
            }
            else if (clickItem.Tag.Equals("Power"))
            {
                // The Power hint has two variants, picked by the connection type the main window
                // reports. Any other type shows neither.
                if (DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Mouse)
                {
                    Power_Hint_W.Visibility = Visibility.Visible;
                }
                else if (DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Dongle)
                {
                    Power_Hint_WD.Visibility = Visibility.Visible;
                }
            }
            else if (clickItem.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button clickItem = sender as Button;
            if (clickItem.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Hidden;
            }
            else if (clickItem.Tag.Equals("Power"))
            {
                // Both Power variants are hidden, so the one shown on enter is cleared whatever
                // the mouse type is now.
                Power_Hint_W.Visibility = Visibility.Hidden;
                Power_Hint_WD.Visibility = Visibility.Hidden;
            }
            else if (clickItem.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = Visibility.Hidden;
            }
        }

        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                // The search starts at the parent, so the child itself is never returned even when
                // it is a T.
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);

                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = System.Windows.Media.VisualTreeHelper.GetParent(parentObject);
                }

                // Reaching the root without a match gives null.
                return parentObject as T;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(nameof(FindParent), ex);
                return default;
            }
        }

        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer scrollViewer = sender as ScrollViewer;
                if (scrollViewer != null)
                {
                    double verticalOffset = scrollViewer.VerticalOffset;
                    double scrollableHeight = scrollViewer.ScrollableHeight;

                    // A zero delta counts as neither direction, so it falls through and scrolls
                    // the parent by zero.
                    bool scrollingDown = e.Delta < 0;
                    bool scrollingUp = e.Delta > 0;

                    // When the inner viewer still has room in the wheel's direction, the method
                    // returns without setting Handled, and the inner viewer scrolls normally.
                    if ((scrollingDown && verticalOffset < scrollableHeight) || (scrollingUp && verticalOffset > 0))
                    {
                        // Scrolling within the range of the ScrollViewer
                        return;
                    }

                    // Find the parent ScrollViewer
                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);

                    // For example, one notch down with Delta -120 adds 40 to the parent's offset,
                    // because -120 / 3 is -40 and it is subtracted.
                    if (parentScrollViewer != null)
                    {
                        // Manually scroll the parent ScrollViewer
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - (e.Delta / 3));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged with the method name and the exception.
                DataCenter._MainWindow.ErrorLogMessagePrint(nameof(sss_PreviewMouseWheel), ex);
            }
        }
    }
}
