/*
 * Runs the STRIKE700 control's key-selection, hover and travel-setting interactions. Pressing and
 * dragging across the magnetic key CheckBoxes rebuilds a shared selection (_currentSelectedCount
 * and _currentSelectedTags). The settings handlers read that selection to send RT and release
 * travel commands to the device and write the same values into the current profile's JSON file.
 * Hover handlers read that JSON on each hover to fill a popup, then place the popup above the
 * hovered key. Other handlers swap icons from _strike700Images on hover, press and focus, and
 * snapshot or restore the deadzone sliders.
 */
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        #region checkbox

        /// <summary>
        /// Rebuilds the selection from scratch on every click by scanning all key containers, so
        /// the count and tag list always match the checked keys rather than being adjusted by one.
        /// Each tag is the key's byte hardware ID written as "0x" plus two uppercase hex digits.
        /// Later handlers use these strings both to find keys in the profile JSON and to parse back
        /// into IDs with Convert.ToByte(tag, 16).
        /// </summary>
        private void CheckBox_Ketboard_Click(object sender, RoutedEventArgs e)
        {
            // Runs once, on the first key click, to swap the static key image for the magnetic
            // button layer; clearing the flag makes later clicks skip this.
            if (_isFirstMagnetic)
            {
                Button_MagneticButtons.Visibility = Visibility.Visible;
                img_key.Visibility = Visibility.Collapsed;
                _isFirstMagnetic = false;
            }

            var cb = sender as CheckBox;
            // The image swap above has already happened even when this guard returns early.
            if (cb == null || cb.Tag == null) return;

            // 重置計數
            _currentSelectedCount = 0;
            // Must be cleared because the loop below re-adds every checked key; without it, tags
            // would repeat on every click.
            _currentSelectedTags.Clear();

            // 遍歷所有按鍵
            foreach (var item in Group_Button_Magnetic.Items)
            {
                // ContainerFromItem returns null for items whose container has not been generated
                // yet, so such keys are skipped and not counted.
                var presenter = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (presenter == null) continue;

                // Expects the CheckBox to be the presenter's first visual child; containers with
                // any other shape are skipped.
                var keyCheckBox = VisualTreeHelper.GetChild(presenter, 0) as CheckBox;
                if (keyCheckBox == null) continue;

                if (keyCheckBox.IsChecked == true)
                {
                    _currentSelectedCount++;

                    // The Tag must hold a boxed byte; an unboxing cast from any other boxed type,
                    // such as int, throws InvalidCastException.
                    byte hardwareID = (byte)keyCheckBox.Tag;
                    // For example, ID 0x05 becomes "0x05" and 0xA3 becomes "0xA3".
                    string hexTag = $"0x{hardwareID:X2}";
                    _currentSelectedTags.Add(hexTag);
                }
            }

            // 介面控制與資料讀取
            if (_currentSelectedCount == 0)
            {
                // With nothing selected, the whole settings area is locked, including the RT and
                // release sub-panels.
                SetSettingsPanelEnabled(false);
            }
            else
            {
                SetSettingsPanelEnabled(true);

                // Sliders reload only when the clicked key has just become checked. Unchecking a
                // key leaves the sliders showing whatever was loaded last.
                if (cb.IsChecked == true)
                {
                    byte hardwareID = (byte)cb.Tag;
                    string hexTag = $"0x{hardwareID:X2}";

                    UpdateSlidersFromKey(hexTag);
                }
            }

            // 更新數字顯示
            txt_SelectedCount.Text = _currentSelectedCount.ToString();
        }

        /// <summary>
        /// Starts a drag-selection. The target state is the opposite of the pressed key's current
        /// state, and MagneticKey_MouseEnter applies that same state to every key entered while the
        /// button stays down. For example, pressing an unchecked key makes the target true, so
        /// dragging checks each key passed over. Pressing a checked key unchecks the keys instead.
        /// </summary>
        private void MagneticKey_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb == null) return;

            _isDraggingMagnetic = true;

            _magneticDragTargetState = !(cb.IsChecked ?? false);

            cb.IsChecked = _magneticDragTargetState;

            // The click is consumed below, so the selection rebuild has to be triggered by hand.
            CheckBox_Ketboard_Click(sender, new RoutedEventArgs());

            // Marking the preview event handled stops the CheckBox's own mouse-down handling, so
            // it does not toggle a second time and undo the state set above.
            e.Handled = true;
        }

        #endregion

        #region 設定編輯
        /// <summary>
        /// Each edit-icon handler swaps the image only if its key exists in _strike700Images; a
        /// missing key leaves the current image in place.
        /// </summary>
        private void ProfileEdit_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_hover"))
                img_ProfileEditIcon.Source = _strike700Images["ic_edit_hover"];
        }

        private void ProfileEdit_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_nor"))
                img_ProfileEditIcon.Source = _strike700Images["ic_edit_nor"];
        }

        private void ProfileEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_press"))
                img_ProfileEditIcon.Source = _strike700Images["ic_edit_press"];
        }

        private void ProfileEdit_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse-up goes back to the hover image, not the normal one, because the pointer is
            // still over the icon.
            if (_strike700Images.ContainsKey("ic_edit_hover"))
                img_ProfileEditIcon.Source = _strike700Images["ic_edit_hover"];
        }
        #endregion

        #region 選單

        // =========================================================
        // 漢堡按鈕 (Menu Button - Open/Close)
        // =========================================================
        private void Btn_OpenMenu_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_menu_hover"))
                img_MenuIcon.Source = _strike700Images["ic_menu_hover"];
        }

        private void Btn_OpenMenu_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_menu_nor"))
                img_MenuIcon.Source = _strike700Images["ic_menu_nor"];
        }

        private void Btn_OpenMenu_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_menu_press"))
                img_MenuIcon.Source = _strike700Images["ic_menu_press"];
        }

        private void Btn_OpenMenu_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_menu_hover"))
                img_MenuIcon.Source = _strike700Images["ic_menu_hover"];
        }
        #endregion

        #region 巨集名稱
        /// <summary>
        /// Uses the same edit-icon image keys as the profile edit handlers, but targets the macro
        /// name icon.
        /// </summary>
        private void MacroNameEdit_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_hover"))
                img_MacroNameEditIcon.Source = _strike700Images["ic_edit_hover"];
        }

        private void MacroNameEdit_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_nor"))
                img_MacroNameEditIcon.Source = _strike700Images["ic_edit_nor"];
        }

        private void MacroNameEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_press"))
                img_MacroNameEditIcon.Source = _strike700Images["ic_edit_press"];
        }

        private void MacroNameEdit_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_strike700Images.ContainsKey("ic_edit_hover"))
                img_MacroNameEditIcon.Source = _strike700Images["ic_edit_hover"];
        }
        #endregion

        #region 預設分頁選單

        // =========================================================
        // 1. FPS 遊戲模式按鈕 (FPS Mode)
        // =========================================================

        private void Btn_Menu_FPS_MouseEnter(object sender, MouseEventArgs e)
        {
            // The FPS icon is highlighted when either the mouse is over the button or the button
            // has keyboard focus.
            UpdateFPSIcon(isHighlighted: true);
        }

        private void Btn_Menu_FPS_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateFPSIcon(isHighlighted: true);
        }

        // 失去滑鼠游標 (切換分頁時立即執行)
        private void Btn_Menu_FPS_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving with the mouse keeps the highlight while keyboard focus remains, so the icon
            // returns to normal only when neither condition holds.
            UpdateFPSIcon(isHighlighted: Btn_Menu_FPS.IsKeyboardFocused);
        }

        // 失去鍵盤焦點
        private void Btn_Menu_FPS_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus keeps the highlight while the pointer is still over the button.
            UpdateFPSIcon(isHighlighted: Btn_Menu_FPS.IsMouseOver);
        }

        private void UpdateFPSIcon(bool isHighlighted)
        {
            // A missing image key leaves the icon unchanged.
            string key = isHighlighted ? "img_FPS_focus" : "img_FPS";
            if (_strike700Images.ContainsKey(key))
                img_FPS_Icon.Source = _strike700Images[key];
        }


        // =========================================================
        // 2. 音律遊戲模式按鈕 (Rhythm Mode)
        // =========================================================

        private void Btn_Menu_Rhythm_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdateRhythmIcon(true);
        }

        private void Btn_Menu_Rhythm_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateRhythmIcon(true);
        }

        private void Btn_Menu_Rhythm_MouseLeave(object sender, MouseEventArgs e)
        {
            // Same two-condition rule as the FPS button: the highlight drops only when neither
            // focus nor hover remains.
            UpdateRhythmIcon(Btn_Menu_Rhythm.IsKeyboardFocused);
        }

        private void Btn_Menu_Rhythm_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateRhythmIcon(Btn_Menu_Rhythm.IsMouseOver);
        }

        private void UpdateRhythmIcon(bool isHighlighted)
        {
            string key = isHighlighted ? "img_Rhythm_focus" : "img_Rhythm";
            if (_strike700Images.ContainsKey(key))
                img_Rhythm_Icon.Source = _strike700Images[key];
        }
        #endregion

        #region hover 標準按鍵設定參照
        /// <summary>
        /// Shows the test-page popup for a standard key with its travel values. The profile JSON is
        /// read from disk on every hover, so the popup reflects the latest saved file.
        /// </summary>
        private void TestKey_MouseEnter(object sender, MouseEventArgs e)
        {
            var btn = sender as RadioButton;
            if (btn == null || btn.Tag == null) return;

            // Tag must be a boxed byte, as on the magnetic keys.
            byte rawId = (byte)btn.Tag;

            // 1. 初始化預設值
            float vPressTrigger = 2.0f;
            float vReleaseTrigger = 1.9f;
            float vRtPressDistance = 0.1f;
            float vRtReleaseDistance = 0.1f;
            bool isRtEnabled = false;

            try
            {
                // 2. 讀取 Profile 檔案
                int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileIdx);

                if (System.IO.File.Exists(jsonPath))
                {
                    string jsonStr = System.IO.File.ReadAllText(jsonPath);
                    var profileObj = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(jsonStr);

                    // The ID match ignores case, so "0x1a" and "0x1A" both find key 0x1A.
                    var targetKey = profileObj.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{rawId:X2}", StringComparison.OrdinalIgnoreCase));

                    // 解析數值
                    float ParseVal(int index)
                    {
                        if (targetKey.DataGroups != null && targetKey.DataGroups.Count > index)
                        {
                            string[] parts = targetKey.DataGroups[index].ToString().Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length >= 2)
                            {
                                byte low = Convert.ToByte(parts[0], 16);
                                byte high = Convert.ToByte(parts[1], 16);
                                return ((high << 8) | low) / 1000f;
                            }
                        }
                        return 0f;
                    }

                    if (targetKey != null)
                    {
                        isRtEnabled = targetKey.RTToggle;
                        // Groups 5 to 8 are read as press trigger, release trigger, RT press
                        // distance and RT release distance.
                        vPressTrigger = ParseVal(5);
                        vReleaseTrigger = ParseVal(6);
                        vRtPressDistance = ParseVal(7);
                        vRtReleaseDistance = ParseVal(8);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the popup still opens. Values assigned before the
                // exception are kept, and the rest stay at their defaults.
                DataCenter._MainWindow.ErrorLogMessagePrint("Test頁面讀取行程失敗: " + ex.Message);
            }

            // 3. 更新 UI 數值
            HoverTest_PressTriggerValue.Text = $"{vPressTrigger:F1} mm";
            // With RT on, row 2 shows the RT press distance and row 3 the RT release distance.
            // With RT off, row 2 shows the release trigger and row 3 and its divider are hidden.
            if (isRtEnabled)
            {
                HoverTest_Row2_RTText.Visibility = Visibility.Visible;
                if (_strike700Images.ContainsKey("img_Press_pop"))
                {
                    Image_img_release_pop_3.Source = _strike700Images["img_Press_pop"];
                }
                HoverTest_Row2_Value.Text = $"{vRtPressDistance:F1} mm";
                HoverTest_Line2.Visibility = Visibility.Visible;
                HoverTest_Row3.Visibility = Visibility.Visible;
                HoverTest_Row3_Value.Text = $"{vRtReleaseDistance:F1} mm";
            }
            else
            {
                HoverTest_Row2_RTText.Visibility = Visibility.Collapsed;
                if (_strike700Images.ContainsKey("img_release_pop"))
                {
                    Image_img_release_pop_4.Source = _strike700Images["img_release_pop"];
                }
                HoverTest_Row2_Value.Text = $"{vReleaseTrigger:F1} mm";
                HoverTest_Line2.Visibility = Visibility.Collapsed;
                HoverTest_Row3.Visibility = Visibility.Collapsed;
            }
            // 4. 顯示並定位面板
            HoverTestPanel.Visibility = Visibility.Visible;
            // Forces a layout pass so that ActualWidth and ActualHeight are measured for the
            // just-shown panel; without it they can still be 0 on first display.
            HoverTestPanel.UpdateLayout();

            // Centers the panel above the key with a 5 px gap, in this control's coordinates. For
            // example, a key at X=100 and width 40 with a 120-wide panel gives left = 100 + 20 -
            // 60 = 60.
            var relativePos = btn.TransformToAncestor(this).Transform(new Point(0, 0));

            double newLeft = relativePos.X + (btn.ActualWidth / 2) - (HoverTestPanel.ActualWidth / 2);
            double newTop = relativePos.Y - HoverTestPanel.ActualHeight - 5;

            // Only the left edge is clamped; the panel can still extend past the top or right.
            if (newLeft < 0) newLeft = 0;
            HoverTestPanel.Margin = new Thickness(newLeft, newTop, 0, 0);
        }


        private void TestKey_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverTestPanel.Visibility = Visibility.Collapsed;
        }
        #endregion


        #region hover 按鍵 說明氣泡
        /// <summary>
        /// The RadioButton's Uid serves as a resource key for its help text. If the lookup finds no
        /// string or an empty one, the key itself is shown.
        /// </summary>
        private void RadioButton_Function_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is RadioButton radioButton)
            {
                string resourceKey = radioButton.Uid;
                string messageText = Application.Current.TryFindResource(resourceKey) as string;
                Hover_Function_InfoText.Text = !string.IsNullOrEmpty(messageText) ? messageText : resourceKey;
                Hover_Function_InfoPanel.Visibility = Visibility.Visible;
                // Layout is forced so the panel's size is known before it is centered.
                Hover_Function_InfoPanel.UpdateLayout();

                // 1. 取得容器 (假設這裡是 UserControl 或 MainGrid)
                var container = VisualTreeHelper.GetParent(Hover_Function_InfoPanel) as UIElement;
                if (container != null)
                {
                    // 2. 取得座標 (相對於容器 0,0)
                    Point relativePos = radioButton.TransformToAncestor(container).Transform(new Point(0, 0));

                    // 3. 計算 Margin
                    // 這裡的 Margin 是「相對於 relativePos (按鈕左上角)」的偏移量
                    // Left = 0 代表剛好疊在 relativePos.X 的位置 (就是按鈕左邊緣)

                    double newLeft = relativePos.X + (radioButton.ActualWidth / 2) - (Hover_Function_InfoPanel.ActualWidth / 2);
                    double newTop = relativePos.Y - Hover_Function_InfoPanel.ActualHeight - 10;

                    // 5. 設定 Margin
                    Hover_Function_InfoPanel.Margin = new Thickness(newLeft, newTop, 0, 0);
                }
            }
        }

        private void RadioButton_Function_MouseLeave(object sender, MouseEventArgs e)
        {
            // 隱藏面板
            Hover_Function_InfoPanel.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region hover快捷鍵 說明氣泡
        /// <summary>
        /// Uses hit testing from the ItemsControl because disabled controls raise no mouse events
        /// of their own. The bubble shows only while the pointer is over a disabled RadioButton and
        /// is hidden on every other path.
        /// </summary>
        private void SnapKeys_ItemsControl_MouseMove(object sender, MouseEventArgs e)
        {
            var itemsControl = sender as ItemsControl;
            if (itemsControl == null) return;

            Point mousePos = e.GetPosition(itemsControl);
            var hitResult = VisualTreeHelper.HitTest(itemsControl, mousePos);

            if (hitResult?.VisualHit is DependencyObject hitElement)
            {
                // The hit visual is usually a template part, so the search walks up to the
                // RadioButton that owns it.
                var targetBtn = FindVisualParent<RadioButton>(hitResult.VisualHit);
                if (targetBtn != null && targetBtn.IsEnabled == false)
                {
                    Hover_SnapKey_InfoPanel.Visibility = Visibility.Visible;
                    Hover_SnapKey_InfoPanel.UpdateLayout();

                    var container = VisualTreeHelper.GetParent(Hover_SnapKey_InfoPanel) as UIElement;
                    if (container != null)
                    {
                        Point relativePos = targetBtn.TransformToAncestor(container).Transform(new Point(0, 0));

                        double newLeft = relativePos.X + (targetBtn.ActualWidth / 2) - (Hover_SnapKey_InfoPanel.ActualWidth / 2);
                        double newTop = relativePos.Y - Hover_SnapKey_InfoPanel.ActualHeight - 10;

                        Hover_SnapKey_InfoPanel.Margin = new Thickness(newLeft, newTop, 0, 0);
                    }
                    // Returning here is the only way the bubble stays visible; every other path
                    // reaches the collapse below.
                    return;
                }
            }
            Hover_SnapKey_InfoPanel.Visibility = Visibility.Collapsed;
        }

        private void SnapKeys_ItemsControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Hover_SnapKey_InfoPanel.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Walks up the visual tree recursively and returns the nearest ancestor of type T,
        /// starting from the parent so the child itself is never returned. It returns null when the
        /// root is reached without a match.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            if (parent == null) return null;

            if (parent is T found) return found;

            return FindVisualParent<T>(parent);
        }

        #endregion

        #region hover 磁燄按鍵設定參照

        /// <summary>
        /// Does two jobs in order: it continues a drag-selection, then shows the magnetic key's
        /// travel popup.
        /// </summary>
        private void MagneticKey_MouseEnter(object sender, MouseEventArgs e)
        {
            // The LeftButton check also stops the drag if the button was released outside the keys
            // and the up handler never ran.
            if (_isDraggingMagnetic && e.LeftButton == MouseButtonState.Pressed)
            {
                // Applies the state only to keys that differ, which avoids a full selection
                // rebuild for keys already in the target state.
                if (sender is CheckBox cb && cb.IsChecked != _magneticDragTargetState)
                {
                    cb.IsChecked = _magneticDragTargetState;
                    CheckBox_Ketboard_Click(sender, new RoutedEventArgs());
                }
            }

            // From here on this is the same profile read and parse as TestKey_MouseEnter, but it
            // fills the magnetic popup.
            var btn = sender as CheckBox;
            if (btn == null || btn.Tag == null) return;

            byte rawId = (byte)btn.Tag;

            // 預設值
            float vPressTrigger = 2.0f;
            float vReleaseTrigger = 1.9f;
            float vRtPressDistance = 0.1f;
            float vRtReleaseDistance = 0.1f;
            bool isRtEnabled = false;

            try
            {
                int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileIdx);

                if (File.Exists(jsonPath))
                {
                    string jsonStr = File.ReadAllText(jsonPath);
                    var profileObj = JsonConvert.DeserializeObject<KeyboardProfile>(jsonStr);
                    var targetKey = profileObj.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{rawId:X2}", StringComparison.OrdinalIgnoreCase));

                    float ParseVal(int index)
                    {
                        if (targetKey.DataGroups != null && targetKey.DataGroups.Count > index)
                        {
                            string[] parts = targetKey.DataGroups[index].ToString().Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length >= 2)
                            {
                                byte low = Convert.ToByte(parts[0], 16);
                                byte high = Convert.ToByte(parts[1], 16);
                                return ((high << 8) | low) / 1000f;
                            }
                        }
                        return 0f;
                    }

                    // 解析判斷參數
                    if (targetKey != null)
                    {
                        // Same group layout as the test page: 5 press trigger, 6 release trigger,
                        // 7 and 8 RT press and release.
                        isRtEnabled = targetKey.RTToggle;
                        vPressTrigger = ParseVal(5);
                        vReleaseTrigger = ParseVal(6);
                        vRtPressDistance = ParseVal(7);
                        vRtReleaseDistance = ParseVal(8);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("讀取行程失敗: " + ex.Message);
            }

            // Both branches below set the same image element, Image_img_release_pop_1.
            HoverMag_PressTriggerValue.Text = $"{vPressTrigger:F1} mm";
            if (isRtEnabled)
            {
                HoverMag_Row2_RTText.Visibility = Visibility.Visible;
                if (_strike700Images.ContainsKey("img_Press_pop"))
                {
                    Image_img_release_pop_1.Source = _strike700Images["img_Press_pop"];
                }
                HoverMag_Row2_Value.Text = $"{vRtPressDistance:F1} mm";
                HoverMag_Line2.Visibility = Visibility.Visible;
                HoverMag_Row3.Visibility = Visibility.Visible;
                HoverMag_Row3_Value.Text = $"{vRtReleaseDistance:F1} mm";
            }
            else
            {
                HoverMag_Row2_RTText.Visibility = Visibility.Collapsed;
                if (_strike700Images.ContainsKey("img_release_pop"))
                {
                    Image_img_release_pop_1.Source = _strike700Images["img_release_pop"];
                }
                HoverMag_Row2_Value.Text = $"{vReleaseTrigger:F1} mm";
                HoverMag_Line2.Visibility = Visibility.Collapsed;
                HoverMag_Row3.Visibility = Visibility.Collapsed;
            }

            HoverMagneticPanel.Visibility = Visibility.Visible;
            // Layout is forced so the panel's measured size can be used for centering.
            HoverMagneticPanel.UpdateLayout();

            var relativePos = btn.TransformToAncestor(this).Transform(new Point(0, 0));
            double newLeft = relativePos.X + (btn.ActualWidth / 2) - (HoverMagneticPanel.ActualWidth / 2);
            double newTop = relativePos.Y - HoverMagneticPanel.ActualHeight - 5;
            // Unlike the test page popup, no edge clamping is applied here.
            HoverMagneticPanel.Margin = new Thickness(newLeft, newTop, 0, 0);
        }


        private void MagneticKey_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverMagneticPanel.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// A preview event, so the drag flag clears even if a child control handles the button
        /// release.
        /// </summary>
        private void Magnetic_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isDraggingMagnetic = false;
        }
        #endregion

        #region 鍵盤按鈕 右側
        private void Button_Calibration_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hint is shown and hidden only while the device reports _is_dongle.
            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle)
            {
                Dongle_Hint.Visibility = Visibility.Visible;
            }
        }
        private void Button_Calibration_MouseLeave(object sender, MouseEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle)
            {
                Dongle_Hint.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region 普通/RT/Deadzone

        // 設定設定面板活化狀態
        private void SetSettingsPanelEnabled(bool isEnabled)
        {
            if (Grid_StandardPress != null) Grid_StandardPress.IsEnabled = isEnabled;
            Button_Deadzone.IsEnabled = isEnabled;
            CheckBox_RT_Switch.IsEnabled = isEnabled;

            if (!isEnabled)
            {
                if (Grid_StandardRelease != null) Grid_StandardRelease.IsEnabled = false;
                CheckBox_ReleaseSwitch.IsEnabled = false;
                if (Grid_RTPress != null) Grid_RTPress.IsEnabled = false;
                if (Grid_RTRelease != null) Grid_RTRelease.IsEnabled = false;
                Magnetic_Reset_Key.IsEnabled = false;
            }
            else
            {
                bool isRtOn = CheckBox_RT_Switch.IsChecked == true;
                bool isReleaseOn = CheckBox_ReleaseSwitch.IsChecked == true;

                Magnetic_Reset_Key.IsEnabled = true;

                // 呼叫 UI 狀態更新
                UpdateRT_UI_State(isRtOn, isReleaseOn);
            }
        }
        
        // 控制 RT 模式 (CheckBox_RT_Switch 勾選事件與 RT 相關參數設定)
        private void CheckBox_RT_Switch_Click(object sender, RoutedEventArgs e)
        {
            bool isEnable = CheckBox_RT_Switch.IsChecked ?? false;
            bool isReleaseOn = CheckBox_ReleaseSwitch.IsChecked ?? false;

            // 呼叫 UI 更新
            UpdateRT_UI_State(isEnable, isReleaseOn);

            // 單鍵設定
            if (_currentSelectedCount == 1)
            {
                // With exactly one key selected, index 0 holds its tag.
                string currentTag = _currentSelectedTags[0];
                int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileIdx);

                if (File.Exists(jsonPath))
                {
                    try
                    {
                        string jsonStr = File.ReadAllText(jsonPath);
                        var profile = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(jsonStr);
                        // This comparison is exact and case-sensitive, so the JSON must store IDs
                        // in the same "0x" plus uppercase form that the selection code builds.
                        var targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID == currentTag);

                        // 安全讀取 DataGroups[4]
                        if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 4)
                        {
                            // Group 4 holds one hex byte, with bit 7 as the RT flag and the low 7
                            // bits as the trigger value. For example, "85" gives 0x85, safe value
                            // 0x05, new byte 0x85 when enabling and 0x05 when disabling. An empty
                            // string counts as 0.
                            string hexStr = targetKey.DataGroups[4].Trim();
                            byte currentTrigger = !string.IsNullOrEmpty(hexStr) ? Convert.ToByte(hexStr, 16) : (byte)0;

                            // 位元操作：保留數值，修改第 7 bit (RT On)
                            byte safeTriggerValue = (byte)(currentTrigger & 0x7F); // 濾除舊有 RT 狀態
                            byte targetHardwareID = Convert.ToByte(currentTag, 16);

                            // The device receives the value with bit 7 cleared, plus the on/off
                            // flag as a separate argument. The 20 ms sleep blocks the calling
                            // thread.
                            DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_Mode(targetHardwareID, 1, isEnable, safeTriggerValue);
                            Thread.Sleep(20);

                            // 寫入 byte[]
                            byte newByte = isEnable ? (byte)(safeTriggerValue | 0x80) : safeTriggerValue;

                            // Only group 4 is passed to UpdateLocalJson, as a single byte.
                            var updates = new Dictionary<int, byte[]>();
                            updates.Add(4, new byte[] { newByte });
                            UpdateLocalJson(profileIdx, targetHardwareID, updates);
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint($"單鍵設定錯誤: {ex.Message}");
                    }
                }
            }
            // 多鍵設定
            else if (_currentSelectedCount > 1)
            {
                try
                {
                    // 組合 168 Bytes (DataGroup 4)
                    byte[] data168 = GetStackedList_1Byte_FromJSON(isEnable, _currentSelectedTags);
                    for (int i = 0; i < 3; i++)
                    {
                        byte[] batchData = new byte[56];
                        int sourceIndex = i * 56;
                        // When the buffer is exhausted, the packet stays all zeros but is still
                        // sent, so the device always receives all three.
                        if (sourceIndex < data168.Length)
                        {
                            int length = Math.Min(56, data168.Length - sourceIndex);
                            Array.Copy(data168, sourceIndex, batchData, 0, length);
                        }

                        byte isLastPackage = (i == 2) ? (byte)1 : (byte)0;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_Mode((byte)i, isLastPackage, batchData);
                        Thread.Sleep(20);
                    }

                    // After sending, the profile is updated in memory for every selected key using
                    // the same bit-7 rule, then saved once.
                    int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string jsonPath = GetProfileJsonPath(profileIdx);
                    if (File.Exists(jsonPath))
                    {
                        string jsonStr = File.ReadAllText(jsonPath);
                        var profile = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(jsonStr);
                        bool hasChanged = false;

                        foreach (string tag in _currentSelectedTags)
                        {
                            var targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID == tag);
                            if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 4)
                            {
                                string hexStr = targetKey.DataGroups[4].Trim();
                                byte currentTrigger = !string.IsNullOrEmpty(hexStr) ? Convert.ToByte(hexStr, 16) : (byte)0;
                                byte safeTriggerValue = (byte)(currentTrigger & 0x7F);
                                byte newByte = isEnable ? (byte)(safeTriggerValue | 0x80) : safeTriggerValue;

                                // Stored as two uppercase hex digits, with RTToggle set alongside
                                // so the hover popups read the new state.
                                targetKey.DataGroups[4] = newByte.ToString("X2");
                                targetKey.RTToggle = isEnable;
                                hasChanged = true;
                            }
                        }

                        // The file is rewritten only when at least one selected key was found with
                        // a group 4 entry.
                        if (hasChanged)
                        {
                            string newJsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(profile, Newtonsoft.Json.Formatting.Indented);
                            File.WriteAllText(jsonPath, newJsonStr);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Packets already sent before a failure are not undone, so the device and the
                    // JSON can disagree.
                    DataCenter._MainWindow.ErrorLogMessagePrint($"多鍵設定錯誤: {ex.Message}");
                }
            }
        }

        // 控制 退鍵行程(Release) 模式 (CheckBox_ReleaseSwitch 勾選事件與 Release 相關參數設定)
        private void CheckBox_ReleaseSwitch_Click(object sender, RoutedEventArgs e)
        {
            bool isRtOn = CheckBox_RT_Switch.IsChecked ?? false;
            bool isReleaseOn = CheckBox_ReleaseSwitch.IsChecked ?? false;

            // 呼叫 UI 更新
            UpdateRT_UI_State(isRtOn, isReleaseOn);

            if (_currentSelectedCount == 0) return;

            if (!isReleaseOn)
            {
                // 退鍵行程與動作觸發行程相同
                RTReleaseTrigger_Slider.Value = RTPressTrigger_Slider.Value;

                // The rounded slider value is split into little-endian bytes, the layout ParseVal
                // reads back and divides by 1000. For example, 1500 is 0x05DC, giving low byte
                // 0xDC and high byte 0x05, which displays as 1.5 mm.
                int valInt = (int)Math.Round(RTPressTrigger_Slider.Value);
                byte loByte = (byte)(valInt & 0xFF);
                byte hiByte = (byte)((valInt >> 8) & 0xFF);
                byte[] myTriggerBytes = new byte[] { loByte, hiByte };

                var localUpdates = new Dictionary<int, byte[]>();
                localUpdates.Add(7, myTriggerBytes); // RT Press Trigger (Index 7)
                // Groups 7 and 8 receive the same two bytes.
                localUpdates.Add(8, myTriggerBytes); // RT Release Trigger (Index 8)

                int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;

                // 單鍵設定
                if (_currentSelectedCount == 1)
                {
                    byte targetHardwareID = Convert.ToByte(_currentSelectedTags[0], 16);
                    // Press is sent before release with a 10 ms pause between them, then the JSON
                    // is updated for this one key.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(targetHardwareID, 0, loByte, hiByte);
                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(targetHardwareID, 1, loByte, hiByte);
                    UpdateLocalJson(profileIdx, targetHardwareID, localUpdates);
                }
                // 多鍵設定
                else
                {
                    // Index 7: RT Press Trigger
                    byte[] pressData = GetStackedList_2Byte_FromJSON(7, valInt, _currentSelectedTags);
                    ExecuteBatchSend_Sequence(pressData, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 0);
                    Thread.Sleep(20);

                    // Index 8: RT Release Trigger
                    byte[] releaseData = GetStackedList_2Byte_FromJSON(8, valInt, _currentSelectedTags);
                    ExecuteBatchSend_Sequence(releaseData, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 1);

                    // 更新 Json
                    foreach (string tag in _currentSelectedTags)
                    {
                        int targetKey = Convert.ToInt32(tag, 16);
                        UpdateLocalJson(profileIdx, targetKey, localUpdates);
                    }
                }
            }
        }
        #endregion

        #region 死區設定

        /// <summary>
        /// Snapshots both deadzone sliders before the panel opens, so Cancel can restore them. Each
        /// open overwrites the previous snapshot.
        /// </summary>
        private void Button_Deadzone_Click(object sender, RoutedEventArgs e)
        {
            _backupTopDZ = Top_Deadzone_Slider.Value;
            _backupBottomDZ = Button_Deadzone_Slider.Value;

            if (DeadzoneSlider != null)
                DeadzoneSlider.Visibility = Visibility.Visible;
        }

        private void Button_Deadzone_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Top_Deadzone_Slider.Value = _backupTopDZ;
            Button_Deadzone_Slider.Value = _backupBottomDZ;
            // Each restored slider goes through the same handler as a finished drag, so the
            // restored values are applied too. Passing null means that handler must not use its
            // event argument.
            Slider_DragCompleted(Top_Deadzone_Slider, null);
            Slider_DragCompleted(Button_Deadzone_Slider, null);
            // Unlike the open handler, this hides the panel without a null check.
            DeadzoneSlider.Visibility = Visibility.Collapsed;
        }

        #endregion

    }
}
