/*
 * Handles events on a mouse settings page: a DPI step-up button, hover hints on the sensor and
 * power buttons, passing mouse-wheel scrolling from a nested ScrollViewer to an enclosing one, and
 * two combo boxes. The wheel handler uses FindParent to walk up the visual tree to the outer
 * ScrollViewer. The combo handlers write their selection into the temp fields of the device's
 * current profile, reached through DataCenter._MainWindow.
 */
using CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

/// <summary>
/// 设备页面 =>  滑鼠  =>  Versa_5008k
/// </summary>
namespace UC_Gaming_Gear {
    /// <summary>
    /// UC_VERSA5008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA5008K : UserControl
    {
        #region --- ( All ) DPI ---
        /// <summary>
        /// DPI 調整滾動軸內部的加 & 減按鈕
        /// </summary>
        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e) {
            // Raises the slider by one step and only while below DPI_Max, so repeated clicks stop
            // at the maximum.
            if (Slider_DPI_All_NEW.Value < DPI_Max) {
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value + 1;
            }
        }
        #endregion



        #region --- Sensor & Power ---
        /// <summary>
        /// 聚光燈 & 裝置電源 按鈕的滑鼠進入感應
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e) {
            Button uBT = sender as Button;

            // Tag is compared to the strings "Sensor" and "Power"; a button with any other Tag
            // shows no hint.
            if (uBT.Tag.Equals("Sensor")) {
                Sensor_Hint.Visibility = Visibility.Visible;        //聚光燈
            } else if (uBT.Tag.Equals("Power")) {
                Power_Hint_WD.Visibility = Visibility.Visible;      //裝置電源
            }
        }


        /// <summary>
        /// 聚光燈 & 裝置電源 按鈕的滑鼠離開感應
        /// </summary>
        private void Button_MouseLeave(object sender, MouseEventArgs e) {
            Button uBT = sender as Button;

            // Leaving the power button hides both power hints, Power_Hint_W and Power_Hint_WD,
            // while entering shows only Power_Hint_WD.
            if (uBT.Tag.Equals("Sensor")) {
                Sensor_Hint.Visibility = Visibility.Collapsed;      //聚光燈
            } else if (uBT.Tag.Equals("Power")) {
                Power_Hint_W.Visibility = Visibility.Collapsed;     //WL 裝置電源
                Power_Hint_WD.Visibility = Visibility.Collapsed;    //有線 裝置電源
            }
        }
        #endregion



        #region --- Mouse Wheel attached ScrollViewer Event ---
        /// <summary>
        /// DPI 設定值 UI 對向所屬的父物件類型
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject {
            try {
                // The search starts at the parent, so the child itself is never returned even if
                // it is a T.
                var parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);

                // Climbs until an ancestor of type T is found or the root is passed, in which case
                // null is returned.
                while (parentObject != null && !(parentObject is T)) {
                    parentObject = System.Windows.Media.VisualTreeHelper.GetParent(parentObject);
                }

                return parentObject as T;
            } catch (Exception ex) {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
            
        }


        /// <summary>
        /// 控制 ScrollViewer 向上滾動到頂部，或向下滾動到底部後，讓嵌套進來的 ScrollViewer 轉向並切換成滑鼠滾動軸 (FindParent) 控制模式
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            try {
                var currentScrollViewer = sender as ScrollViewer;
                if (currentScrollViewer != null) {
                    var verticalOffset = currentScrollViewer.VerticalOffset;        //獲取當前 ScrollViewer 的垂直滾動位置
                    var scrollableHeight = currentScrollViewer.ScrollableHeight;

                    //限制當前 ScrollViewer 不再滾動 (未超出最上下端時則不動作)
                    if ((e.Delta < 0 && verticalOffset < scrollableHeight) ||
                        (e.Delta > 0 && verticalOffset > 0)) {
                        return;
                    } else {
                        //超出最上下端時 就切換成外框的 ScrollViewer 控制滾動值
                        var parentScrollViewer = FindParent<ScrollViewer>(currentScrollViewer);
                        if (parentScrollViewer != null) {
                            // Integer division scales the wheel step: Delta 120 moves the outer
                            // offset up by 40, and Delta -120 moves it down by 40.
                            parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);      // 數值越大滾輪轉動 滾動速度越快
                        }
                    }
                }
            } catch (Exception ex) {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }

        #endregion



        #region --- ComboBox LEDOffTime & DeepSleepTime SelectionChanged ---
        private void ComboBox_LEDOffTime_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var data = sender as ComboBox;

            // Index 0 is stored as 1 and each later item one higher; with no selection (index -1)
            // the stored value is 0.
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].LEDOffTime_Temp = Convert.ToByte(data.SelectedIndex + 1);
        }


        private void ComboBox_DeepSleepTime_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var data = sender as ComboBox;

            // Uses the same index-plus-one mapping as the LED-off time, stored in the deep-sleep
            // field of the current profile.
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DeepSleepTime_Temp = Convert.ToByte(data.SelectedIndex + 1);
        }
        #endregion
    }
}
