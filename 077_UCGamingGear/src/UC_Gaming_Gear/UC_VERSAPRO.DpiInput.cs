/*
 * Drives part of a device settings control. A DPI text box is clamped to a range and synced to
 * Slider_DPI_All_NEW, whose value counts hundreds of DPI. Up and down buttons step that slider.
 * Hover hints are chosen by button Tag and mouse type. A toggle switches between the front and
 * back device views and moves the selected button-setting radio button. Wheel scrolling passes
 * from a nested ScrollViewer to an outer one once the inner one reaches its end. Handlers that
 * catch exceptions send them to the main window's error log.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSAPRO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSAPRO : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Copies the typed DPI into the slider when the text box loses focus. Non-numeric text
        /// makes Convert.ToInt32 throw; the catch logs it and leaves both the text and the slider
        /// unchanged.
        /// </summary>
        private void DPI_All_SliderValue_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Caret_DPI.Visibility = System.Windows.Visibility.Collapsed;

                // An empty box is refilled from the slider, so a slider value of 32 becomes
                // "3200".
                if (String.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // Each check parses the text again, so a value clamped to "26000" then passes
                    // the lower bound check.
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }
                // Integer division drops the last two digits. For example, "1650" gives 16, so the
                // slider shows 1600 DPI while the box still reads 1650.
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint((((((("\n\n\t[ ERROR ]\n\tFunction : " + "DPI_All_SliderValue_LostFocus") + "\n\tInnerException : " + ex.InnerException) + "\n\tSource : " + ex.Source) + "\n\tMessage : " + ex.Message) + "\n")));
            }
        }

        /// <summary>
        /// Lowers the slider by one unit, which the text box treats as 100 DPI, but only while it
        /// is above DPI_min.
        /// </summary>
        private void DPI_ALL_Down_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value - 1;
            }
        }

        /// <summary>
        /// Raises the slider by one unit, or 100 DPI, but only while it is below DPI_Max.
        /// </summary>
        private void DPI_ALL_UP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_Max)
            {
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value + 1;
            }
        }

        /// <summary>
        /// Picks the hint to show from the hovered button's Tag string. A Power hint appears only
        /// for the two wireless mouse types, so other types show nothing.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button obj = sender as Button;
            if (obj.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = System.Windows.Visibility.Visible;
            }
            else if (obj.Tag.Equals("Power"))
            {
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse)
                {
                    Power_Hint_W.Visibility = System.Windows.Visibility.Visible;
                }
                else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                {
                    Power_Hint_WD.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (obj.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the hint for the Tag being left.
        /// </summary>
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button obj = sender as Button;
            if (obj.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (obj.Tag.Equals("Power"))
            {
                // Both power hints are collapsed without checking the mouse type, since at most
                // one of them was shown on enter.
                Power_Hint_W.Visibility = System.Windows.Visibility.Collapsed;
                Power_Hint_WD.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (obj.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Toggles between the front and back device images and keeps the radio button selection in
        /// step with the visible side.
        /// </summary>
        private void Device_Reverse_Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (this.Device_Front.Visibility == System.Windows.Visibility.Visible)
                {
                    this.Device_Front.Visibility = System.Windows.Visibility.Collapsed;
                    this.Device_Back.Visibility = System.Windows.Visibility.Visible;
                    // Stores the current selection in radioButton_Temp before switching to setting
                    // 8, the only button handled on the back view. The branch that returns to the
                    // front does not restore this value.
                    radioButton_Temp = this.radioButton;
                    this.radioButton = this.RadioButton_ButtonSetting8;
                    this.RadioButton_ButtonSetting8.IsChecked = new bool?(true);
                    this.RadioButton_ButtonSetting1.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting2.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting3.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting4.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting5.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting6.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting7.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting9.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting10.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting11.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting12.IsChecked = new bool?(false);
                    this.RadioButton_ButtonSetting13.IsChecked = new bool?(false);

                }
                else if (this.Device_Front.Visibility == System.Windows.Visibility.Collapsed)
                {
                    this.Device_Front.Visibility = System.Windows.Visibility.Visible;
                    this.Device_Back.Visibility = System.Windows.Visibility.Collapsed;
                    this.radioButton = this.RadioButton_ButtonSetting1;
                    this.RadioButton_ButtonSetting8.IsChecked = new bool?(false);

                    this.RadioButton_ButtonSetting1.IsChecked = new bool?(true);
                }

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint((((((("\n\n\t[ ERROR ]\n\tFunction : " + "Device_Reverse_Button_Click") + "\n\tInnerException : " + ex.InnerException) + "\n\tSource : " + ex.Source) + "\n\tMessage : " + ex.Message) + "\n")));
            }
        }


        /// <summary>
        /// Forwards wheel scrolling to the nearest outer ScrollViewer once the inner one can no
        /// longer move in the wheel's direction.
        /// </summary>
        void sss_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                System.Windows.Controls.ScrollViewer sv = sender as System.Windows.Controls.ScrollViewer;
                if (sv != null)
                {
                    double verticalOffset = sv.VerticalOffset;
                    double scrollableHeight = sv.ScrollableHeight;
                    // A negative Delta moves the content toward its bottom, so this name follows
                    // the code's own convention.
                    bool isScrollingUp = e.Delta < 0;
                    bool isScrollingDown = e.Delta > 0;

                    // While the inner viewer still has room, the handler returns without setting
                    // Handled, so the inner viewer scrolls normally.
                    if ((isScrollingUp && verticalOffset < scrollableHeight) || (isScrollingDown && verticalOffset > 0))
                    {
                        return;
                    }
                    else
                    {
                        System.Windows.Controls.ScrollViewer parentScrollViewer = FindParent<System.Windows.Controls.ScrollViewer>(sv);
                        if (parentScrollViewer != null)
                        {
                            // Delta is scaled to a third by integer division. For example, a Delta
                            // of -120 raises the outer offset by 40.
                            parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }

        /// <summary>
        /// Walks up the visual tree and returns the nearest ancestor of type T, or null once the
        /// root is passed.
        /// </summary>
        private static T FindParent<T>(System.Windows.DependencyObject child) where T : System.Windows.DependencyObject
        {
            try
            {
                // Starts from the parent rather than the child, so a ScrollViewer passed in never
                // finds itself.
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);
                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = System.Windows.Media.VisualTreeHelper.GetParent(parentObject);
                }
                return parentObject as T;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
        }
    }
}
