/*
 * Handles input for a keyboard settings control: selecting magnetic keys, pop-up hover panels,
 * icon state swaps, the RT and separate-release switches, and the deadzone pop-up. Selection state
 * lives in _currentSelectedCount and _currentSelectedTags. CheckBox_Ketboard_Click rebuilds that
 * state from the checked boxes, and the RT and release handlers read it. A drag selection starts
 * in MagneticKey_PreviewMouseLeftButtonDown, grows in MagneticKey_MouseEnter while
 * _isDraggingMagnetic is set, and ends in Magnetic_PreviewMouseLeftButtonUp. The hover panels and
 * the switch handlers re-read the current profile's JSON from disk on each event, and the switch
 * handlers send commands to the device before writing the JSON back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


using System.Windows.Controls.Primitives;

using System.Security.Principal;
using Newtonsoft.Json;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700_UK.xaml 的互動邏輯
    /// </summary>

    public partial class UC_Keyboard_STRIKE700_UK : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rebuilds the selection by scanning every item rather than applying only the one change.
        /// Tags take the form "0x" plus two uppercase hex digits, so a Tag byte of 37 becomes
        /// "0x25", the same form the JSON HardwareID lookups use. The drag handlers also call this
        /// method, passing a new RoutedEventArgs.
        /// </summary>
        private void CheckBox_Ketboard_Click(object sender, RoutedEventArgs e)
        {
            // On the first click only, this shows Button_MagneticButtons and hides img_key, then
            // clears the flag so the swap does not repeat.
            if (_isFirstMagnetic)
            {
                Button_MagneticButtons.Visibility = Visibility.Visible;
                img_key.Visibility = Visibility.Collapsed;

                _isFirstMagnetic = false;
            }
            CheckBox clickedBox = sender as CheckBox;
            if (clickedBox == null || clickedBox.Tag == null) return;
            // Resetting the count and the list before the scan makes them match the current
            // checked state. The list follows item order, and CheckBox_RT_Switch_Click uses its
            // first entry when exactly one key is selected.
            _currentSelectedCount = 0;
            _currentSelectedTags.Clear();
            foreach (var item in Group_Button_Magnetic.Items)
            {
                // Items whose container has not been generated return null here and are neither
                // counted nor tagged.
                ContentPresenter cp = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (cp != null)
                {
                    // Expects the CheckBox to be the presenter's first visual child; containers
                    // with any other template are skipped.
                    CheckBox cb = VisualTreeHelper.GetChild(cp, 0) as CheckBox;
                    if (cb != null)
                    {
                        if (cb.IsChecked == true)
                        {
                            _currentSelectedCount++;
                            // The cast unboxes Tag, so Tag must hold a boxed byte, or an
                            // InvalidCastException is thrown.
                            byte rawId = (byte)cb.Tag;
                            string tagValue = string.Format("0x{0:X2}", rawId);
                            _currentSelectedTags.Add(tagValue);
                        }
                    }
                }
            }
            // Zero selected keys disable the settings controls. Otherwise the controls are
            // enabled, and the sliders load only when the clicked box has just become checked, so
            // unchecking one of several keys leaves the sliders unchanged.
            if (_currentSelectedCount == 0)
            {
                SetSettingsPanelEnabled(false);
            }
            else
            {
                SetSettingsPanelEnabled(true);
                if (clickedBox.IsChecked == true)
                {
                    byte rawId = (byte)clickedBox.Tag;
                    string tag = string.Format("0x{0:X2}", rawId);
                    UpdateSlidersFromKey(tag);
                }
            }
            txt_SelectedCount.Text = _currentSelectedCount.ToString();
        }


        // --- 【磁軸編輯視窗 - 拖曳連選邏輯】 ---

        private void MagneticKey_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The drag's target state is the inverse of the pressed box. Starting on an unchecked
            // box checks every box the drag enters, and starting on a checked box unchecks them.
            // Marking the preview handled stops the press from reaching the CheckBox's own click
            // handling, so the state set here is not toggled a second time.
            CheckBox cb = sender as CheckBox;
            if (cb == null) return;

            // 1. 啟動拖曳狀態
            _isDraggingMagnetic = true;

            // 2. 決定這次拖曳的「目標狀態」：
            _magneticDragTargetState = !(cb.IsChecked ?? false);

            // 3. 強制將第一個方塊設定為該狀態
            cb.IsChecked = _magneticDragTargetState;

            // 4. 觸發一次選取/取消邏輯更新 UI (顏色、文字)
            CheckBox_Ketboard_Click(sender, new RoutedEventArgs());

            // 5. 阻斷預設事件 (防止拖曳文字等不必要操作)
            e.Handled = true;
        }
        // --- 【圖片換圖事件 - 設定視覺化界面】 ---

        // 1. 設定
        private void ProfileEdit_MouseEnter(object sender, MouseEventArgs e)
        {
            // Each icon handler swaps the image only when its key exists in _strike700Images. A
            // missing key leaves the previous image.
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
            // After the button is released the pointer is still over the icon, so the hover image
            // returns rather than the normal one.
            if (_strike700Images.ContainsKey("ic_edit_hover"))
                img_ProfileEditIcon.Source = _strike700Images["ic_edit_hover"];
        }

        // 2. 三豎線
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

        // 3. 巨集編輯
        private void MacroNameEdit_MouseEnter(object sender, MouseEventArgs e)
        {
            // Uses the same edit images as the profile edit icon, applied to
            // img_MacroNameEditIcon.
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

        // 4. FPS選單
        // 滑鼠移入時，點亮圖示
        private void Btn_Menu_FPS_MouseEnter(object sender, MouseEventArgs e)
        {
            // The FPS icon stays lit while either the mouse is over it or it has keyboard focus.
            // Each leave or lost-focus handler checks the other condition before turning it off.
            UpdateFPSIcon(true);
        }

        // 透過鍵盤切換時，點亮圖示
        private void Btn_Menu_FPS_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateFPSIcon(true);
        }

        // 滑鼠移開時，判斷是否要恢復原狀
        private void Btn_Menu_FPS_MouseLeave(object sender, MouseEventArgs e)
        {
            // 如果鍵盤焦點還在選單上，就維持亮燈；否則熄滅
            UpdateFPSIcon(Btn_Menu_FPS.IsKeyboardFocused);
        }

        // 鍵盤離開選單時，檢查滑鼠是否還在上面
        private void Btn_Menu_FPS_LostFocus(object sender, RoutedEventArgs e)
        {
            // 如果滑鼠還停在圖上，就維持亮燈；否則熄滅
            UpdateFPSIcon(Btn_Menu_FPS.IsMouseOver);
        }

        // 實際執行圖片替換的方法
        private void UpdateFPSIcon(bool isHighlighted)
        {
            // 根據 isHighlighted 決定要用哪一張圖
            string imageKey = isHighlighted ? "img_FPS_focus" : "img_FPS";

            // Without this check, a missing image key would throw from the dictionary indexer.
            if (_strike700Images.ContainsKey(imageKey))
            {
                img_FPS_Icon.Source = _strike700Images[imageKey];
            }
        }

        // 5. Rhythm選單
        // 1. 滑鼠移入
        private void Btn_Menu_Rhythm_MouseEnter(object sender, MouseEventArgs e)
        {
            // Works like the FPS icon, using the Rhythm image keys and Btn_Menu_Rhythm.
            UpdateRhythmIcon(true);
        }

        // 2. 鍵盤聚焦 (Tab入)
        private void Btn_Menu_Rhythm_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateRhythmIcon(true);
        }

        // 3. 滑鼠移開
        private void Btn_Menu_Rhythm_MouseLeave(object sender, MouseEventArgs e)
        {
            // 若鍵盤還聚焦著，維持亮燈；否則熄滅
            UpdateRhythmIcon(Btn_Menu_Rhythm.IsKeyboardFocused);
        }

        // 4. 鍵盤離開 (Tab出)
        private void Btn_Menu_Rhythm_LostFocus(object sender, RoutedEventArgs e)
        {
            // 若滑鼠還懸停著，維持亮燈；否則熄滅
            UpdateRhythmIcon(Btn_Menu_Rhythm.IsMouseOver);
        }

        // 切換節奏圖示的輔助方法
        private void UpdateRhythmIcon(bool isHighlighted)
        {
            string imageKey = isHighlighted ? "img_Rhythm_focus" : "img_Rhythm";

            if (_strike700Images.ContainsKey(imageKey))
            {
                img_Rhythm_Icon.Source = _strike700Images[imageKey];
            }
        }

        // 6. 動態檢測案按鍵懸浮視窗
        private void TestKey_MouseEnter(object sender, MouseEventArgs e)
        {
            // 檢查傳入物件是否為我們預期響應的 RadioButton
            RadioButton senderBtn = sender as RadioButton;
            // Tag must hold a boxed byte, the hardware id of the key under test.
            if (senderBtn == null || senderBtn.Tag == null) return;

            byte rawId = (byte)senderBtn.Tag;

            // --- 1. 【準備資料】取得動態按鍵數值 ---
            float triggerVal = 2.0f;   // 觸發行程
            // These defaults are shown when the profile file or the key is missing. When the key
            // is found but a data group is short or absent, ParseVal returns 0 and the panel shows
            // 0.0 mm.
            float releaseVal = 1.9f;   // 釋放行程
            float pressUnvar = 0.1f;   // 按下不變行程
            float releaseUnvar = 0.1f; // 釋放不變行程
            bool isRT = false;         // RT 狀態判定

            try
            {
                // 讀取當前系統選定的設定檔
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                // The profile is read from disk on every hover, so the panel shows the last saved
                // JSON and not unsaved slider values.
                string jsonPath = GetProfileJsonPath(currentProfile);

                if (File.Exists(jsonPath))
                {
                    string jsonContent = File.ReadAllText(jsonPath);
                    var profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                    // 根據受測案按鍵的原生 HardwareID (如 "0x25") 進行檢索
                    var targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", rawId), StringComparison.OrdinalIgnoreCase));

                    // 安全解析 DataGroups 的 16 進位字串轉換為浮點數 (d / 1000f)
                    float ParseVal(int index)
                    {
                        // Each data group is a space-separated pair of hex bytes, low byte first:
                        // "2C 01" gives 0x2C = 44 and 0x01 = 1, so 1 × 256 + 44 = 300, shown as
                        // 0.3 mm. This local function is called only after the null check on
                        // targetKey.
                        if (targetKey.DataGroups != null && targetKey.DataGroups.Count > index)
                        {
                            string[] hexParts = targetKey.DataGroups[index].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (hexParts.Length >= 2)
                            {
                                // Convert.ToByte with base 16 throws FormatException on a part
                                // that is not hex; the catch below logs it.
                                byte low = Convert.ToByte(hexParts[0], 16);
                                byte high = Convert.ToByte(hexParts[1], 16);
                                int d = (high << 8 | low);
                                return d / 1000f; // 依據韌體 raw_data 進位 1/1000 mm 解析
                            }
                        }
                        return 0f;
                    }

                    if (targetKey != null)
                    {
                        // RTToggle is set before parsing, so when a parse throws, isRT already
                        // holds the key's value while all four travel values keep their defaults.
                        isRT = targetKey.RTToggle;

                        // Data groups 5 to 8 feed, in order, the trigger row, the non-RT second
                        // row, the RT second row and the RT third row.
                        float val_Act_Press = ParseVal(5);
                        float val_Dead_Release = ParseVal(6);
                        float val_Act_Release = ParseVal(7);
                        float val_Dead_Press = ParseVal(8);

                        // 將解析後的有效值明確分派給對應的變數
                        triggerVal = val_Act_Press;
                        releaseVal = val_Dead_Release;
                        pressUnvar = val_Act_Release;
                        releaseUnvar = val_Dead_Press;
                    }
                }
            }
            catch (Exception ex)
            {
                // A read or parse failure is only logged, and the panel is still shown with
                // whatever values were set.
                DataCenter._MainWindow.ErrorLogMessagePrint("Test頁面讀取行程失敗: " + ex.Message);
            }

            // --- 2. 【UI 渲染】套用改色圖示、狀態切換 ---

            // 更新「觸發行程」（附加單位 " mm"）
            HoverTest_PressTriggerValue.Text = string.Format("{0:F1} mm", triggerVal);

            // RT mode shows the RT label, the connecting line and a third row with the two RT
            // values. Otherwise the second row shows the release value and the RT parts are
            // collapsed.
            if (isRT)
            {
                HoverTest_Row2_RTText.Visibility = Visibility.Visible;

                // 套用受測案按鍵的「壓下改色圖示」資源
                if (_strike700Images.ContainsKey("img_Press_pop"))
                    Image_img_release_pop_3.Source = _strike700Images["img_Press_pop"];

                // 在按壓時套用「RT壓下」專屬欄位，並且顯示其連接線
                HoverTest_Row2_Value.Text = string.Format("{0:F1} mm", pressUnvar);
                HoverTest_Line2.Visibility = Visibility.Visible;
                HoverTest_Row3.Visibility = Visibility.Visible;
                HoverTest_Row3_Value.Text = string.Format("{0:F1} mm", releaseUnvar);
            }
            else
            {
                HoverTest_Row2_RTText.Visibility = Visibility.Collapsed;

                // 套用受測案按鍵的「一般釋放改色圖示」資源
                if (_strike700Images.ContainsKey("img_release_pop"))
                    Image_img_release_pop_4.Source = _strike700Images["img_release_pop"];

                // 在普通模式下，隱藏RT專屬欄位與連接紅線
                HoverTest_Row2_Value.Text = string.Format("{0:F1} mm", releaseVal);
                HoverTest_Line2.Visibility = Visibility.Collapsed;
                HoverTest_Row3.Visibility = Visibility.Collapsed;
            }

            // --- 3. 【視窗布局】即時測量與置中定位懸浮視窗座標 ---
            HoverTestPanel.Visibility = Visibility.Visible;
            // The panel was collapsed, so its ActualWidth and ActualHeight were 0. Forcing layout
            // now measures it before those sizes are used for placement.
            HoverTestPanel.UpdateLayout();

            // 計算相對座標讓視窗自動懸浮於按鍵上方居中
            Point relativePos = senderBtn.TransformToAncestor(this).Transform(new Point(0, 0));
            // Centres the panel over the key with a 5 px gap: a key at X = 100 with width 40 and a
            // panel 120 wide gives left = 100 + 20 − 60 = 60. Only the left edge is clamped to 0.
            double targetLeft = relativePos.X + (senderBtn.ActualWidth / 2) - (HoverTestPanel.ActualWidth / 2);
            double targetTop = relativePos.Y - HoverTestPanel.ActualHeight - 5;

            // 邊緣防護，防止懸浮視窗溢出畫面左方
            if (targetLeft < 0) targetLeft = 0;

            HoverTestPanel.Margin = new Thickness(targetLeft, targetTop, 0, 0);
        }

        private void TestKey_MouseLeave(object sender, MouseEventArgs e)
        {
            // 滑鼠離開時隱藏懸浮視窗測量面板
            HoverTestPanel.Visibility = Visibility.Collapsed;
        }

        // 7. RadioButton_Function的信息顯示
        private void RadioButton_Function_MouseEnter(object sender, MouseEventArgs e)
        {
            // The button's Uid is the resource key for the hint; if no string resource exists, the
            // Uid itself is shown. The position is measured against the panel's visual parent
            // because the Margin is applied inside that container. The gap is 10 px and there is
            // no clamping.
            if (sender is RadioButton btn)
            {
                // 取出翻譯字串並動態賦值
                string translatedHint = Application.Current.TryFindResource(btn.Uid) as string;
                Hover_Function_InfoText.Text = !string.IsNullOrEmpty(translatedHint) ? translatedHint : btn.Uid;

                Hover_Function_InfoPanel.Visibility = Visibility.Visible;
                Hover_Function_InfoPanel.UpdateLayout();

                UIElement parentContainer = VisualTreeHelper.GetParent(Hover_Function_InfoPanel) as UIElement;
                if (parentContainer != null)
                {
                    // 將滑鼠所在按鍵的座標轉換至外層遮罩容器
                    Point relativePos = btn.TransformToAncestor(parentContainer).Transform(new Point(0, 0));

                    double targetLeft = relativePos.X + (btn.ActualWidth / 2) - (Hover_Function_InfoPanel.ActualWidth / 2);
                    double targetTop = relativePos.Y - Hover_Function_InfoPanel.ActualHeight - 10;

                    Hover_Function_InfoPanel.Margin = new Thickness(targetLeft, targetTop, 0, 0);
                }
            }
        }

        private void RadioButton_Function_MouseLeave(object sender, MouseEventArgs e)
        {
            Hover_Function_InfoPanel.Visibility = Visibility.Collapsed;
        }

        // 8. 搖桿區SnapKeys的信息顯示

        private void SnapKeys_ItemsControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Disabled buttons raise no mouse events of their own, so hover is detected here from
            // the ItemsControl. The handler hit-tests the pointer and walks up to the enclosing
            // RadioButton. The panel shows only over a disabled button.
            ItemsControl itemsControl = sender as ItemsControl;
            if (itemsControl == null) return;

            Point mousePos = e.GetPosition(itemsControl);
            HitTestResult hitResult = VisualTreeHelper.HitTest(itemsControl, mousePos);

            if (hitResult != null && hitResult.VisualHit != null)
            {
                RadioButton hoveredBtn = FindVisualParent<RadioButton>(hitResult.VisualHit);

                if (hoveredBtn != null && !hoveredBtn.IsEnabled) // 攔截式觸發：禁用狀態
                {
                    Hover_SnapKey_InfoPanel.Visibility = Visibility.Visible;
                    Hover_SnapKey_InfoPanel.UpdateLayout();

                    // 取得懸浮面板的父容器
                    UIElement parentContainer = VisualTreeHelper.GetParent(Hover_SnapKey_InfoPanel) as UIElement;
                    if (parentContainer != null)
                    {
                        Point relativePos = hoveredBtn.TransformToAncestor(parentContainer).Transform(new Point(0, 0));
                        double targetLeft = relativePos.X + (hoveredBtn.ActualWidth / 2) - (Hover_SnapKey_InfoPanel.ActualWidth / 2);
                        double targetTop = relativePos.Y - Hover_SnapKey_InfoPanel.ActualHeight - 10;

                        Hover_SnapKey_InfoPanel.Margin = new Thickness(targetLeft, targetTop, 0, 0);
                    }
                    // Returning keeps the panel visible. Every other path falls through and hides
                    // it.
                    return;
                }
            }

            // 滑鼠不在禁用的按鍵上方時，隱藏懸浮面板
            Hover_SnapKey_InfoPanel.Visibility = Visibility.Collapsed;
        }

        private void SnapKeys_ItemsControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Hover_SnapKey_InfoPanel.Visibility = Visibility.Collapsed;
        }

        // 輔助方法：視覺化樹往上尋訪特定類型的容器物件
        private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            // The search starts at the parent, so the child itself is never returned, even if it
            // is a T. It returns null once the root is passed.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null) return parent;
            else return FindVisualParent<T>(parentObject);
        }


        // 9. 磁軸介面動態檢測案按鍵
        private void MagneticKey_MouseEnter(object sender, MouseEventArgs e)
        {
            // 1. 拖曳連選邏輯
            if (_isDraggingMagnetic && e.LeftButton == MouseButtonState.Pressed)
            {
                // While dragging with the left button still down, only boxes that differ from the
                // drag target are changed, and each change rescans the selection through
                // CheckBox_Ketboard_Click.
                if (sender is CheckBox cb)
                {
                    if (cb.IsChecked != _magneticDragTargetState)
                    {
                        cb.IsChecked = _magneticDragTargetState;
                        CheckBox_Ketboard_Click(sender, new RoutedEventArgs());
                    }
                }
            }

            // 2. 動態檢查按鍵數值懸停邏輯
            CheckBox hoverCb = sender as CheckBox;
            // The hover panel below is updated on every entry, whether or not a drag is under way.
            if (hoverCb == null || hoverCb.Tag == null) return;
            byte rawId = (byte)hoverCb.Tag;

            // 鍵值獨立變數宣告
            float triggerVal = 2.0f, releaseVal = 1.9f, pressUnvar = 0.1f, releaseUnvar = 0.1f;
            bool isRT = false;

            try
            {
                // Reads the values the same way as TestKey_MouseEnter, here for
                // HoverMagneticPanel.
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(currentProfile);

                if (File.Exists(jsonPath))
                {
                    string jsonContent = File.ReadAllText(jsonPath);
                    var profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                    var targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", rawId), StringComparison.OrdinalIgnoreCase));

                    float ParseVal(int index)
                    {
                        if (targetKey.DataGroups != null && targetKey.DataGroups.Count > index)
                        {
                            string[] hexParts = targetKey.DataGroups[index].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (hexParts.Length >= 2)
                            {
                                byte low = Convert.ToByte(hexParts[0], 16);
                                byte high = Convert.ToByte(hexParts[1], 16);
                                int d = (high << 8 | low);
                                return d / 1000f;
                            }
                        }
                        return 0f;
                    }

                    if (targetKey != null)
                    {
                        isRT = targetKey.RTToggle;
                        float val_Act_Press = ParseVal(5);
                        float val_Dead_Release = ParseVal(6);
                        float val_Act_Release = ParseVal(7);
                        float val_Dead_Press = ParseVal(8);

                        triggerVal = val_Act_Press;
                        releaseVal = val_Dead_Release;
                        pressUnvar = val_Act_Release;
                        releaseUnvar = val_Dead_Press;
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("讀取行程失敗: " + ex.Message); }

            // UI 動態渲染
            HoverMag_PressTriggerValue.Text = string.Format("{0:F1} mm", triggerVal);

            if (isRT)
            {
                HoverMag_Row2_RTText.Visibility = Visibility.Visible;
                // Both branches set Image_img_release_pop_1, so this icon always reflects the
                // key's RT state.
                if (_strike700Images.ContainsKey("img_Press_pop"))
                    Image_img_release_pop_1.Source = _strike700Images["img_Press_pop"]; // 受測案壓下圖示

                HoverMag_Row2_Value.Text = string.Format("{0:F1} mm", pressUnvar);
                HoverMag_Line2.Visibility = Visibility.Visible;
                HoverMag_Row3.Visibility = Visibility.Visible;
                HoverMag_Row3_Value.Text = string.Format("{0:F1} mm", releaseUnvar);
            }
            else
            {
                HoverMag_Row2_RTText.Visibility = Visibility.Collapsed;
                if (_strike700Images.ContainsKey("img_release_pop"))
                    Image_img_release_pop_1.Source = _strike700Images["img_release_pop"]; // 受測案釋放圖示

                HoverMag_Row2_Value.Text = string.Format("{0:F1} mm", releaseVal);
                HoverMag_Line2.Visibility = Visibility.Collapsed;
                HoverMag_Row3.Visibility = Visibility.Collapsed;
            }

            // 視窗布局計算
            HoverMagneticPanel.Visibility = Visibility.Visible;
            HoverMagneticPanel.UpdateLayout();
            // Uses the same centring as the test panel, but the left edge is not clamped, so a key
            // near the left edge gives a negative left margin.
            Point relativePos = hoverCb.TransformToAncestor(this).Transform(new Point(0, 0));
            double targetLeft = relativePos.X + (hoverCb.ActualWidth / 2) - (HoverMagneticPanel.ActualWidth / 2);
            double targetTop = relativePos.Y - HoverMagneticPanel.ActualHeight - 5;

            HoverMagneticPanel.Margin = new Thickness(targetLeft, targetTop, 0, 0);
        }

        private void MagneticKey_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverMagneticPanel.Visibility = Visibility.Collapsed;
        }

        private void Magnetic_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Once the flag is cleared, later MouseEnter events update only the hover panel and
            // change no selection.
            _isDraggingMagnetic = false;
        }

        private void Button_Calibration_MouseEnter(object sender, MouseEventArgs e)
        {
            // 「若是無線則顯示 Dongle_Hint (若不是無線則什麼都不做)」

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

        // --- 【磁軸編輯】輔助方法 ---

        private void SetSettingsPanelEnabled(bool isEnabled)
        {
            // Disabling turns off every settings control. Enabling turns on the standard press,
            // deadzone, RT switch and reset controls, and leaves the release and RT grids to
            // UpdateRT_UI_State, which sets them from the two switch states.
            if (Grid_StandardPress != null)
                Grid_StandardPress.IsEnabled = isEnabled;

            Button_Deadzone.IsEnabled = isEnabled;
            CheckBox_RT_Switch.IsEnabled = isEnabled;
        
            if (!isEnabled)
            {
                if (Grid_StandardRelease != null)
                    Grid_StandardRelease.IsEnabled = false;

                CheckBox_ReleaseSwitch.IsEnabled = false;

                if (Grid_RTPress != null)
                    Grid_RTPress.IsEnabled = false;
                if (Grid_RTRelease != null)
                    Grid_RTRelease.IsEnabled = false;
                Magnetic_Reset_Key.IsEnabled = false;
            }
            else
            {
                bool isRT = CheckBox_RT_Switch.IsChecked ?? false;
                bool isSeparateRelease = CheckBox_ReleaseSwitch.IsChecked ?? false;
                Magnetic_Reset_Key.IsEnabled = true;
                UpdateRT_UI_State(isRT, isSeparateRelease);
            }
        }


        private void CheckBox_RT_Switch_Click(object sender, RoutedEventArgs e)
        {
            // The UI updates first. Device and JSON updates happen only when at least one key is
            // selected.
            bool isRT = CheckBox_RT_Switch.IsChecked ?? false;
            bool isSeparateRelease = CheckBox_ReleaseSwitch.IsChecked ?? false;

            UpdateRT_UI_State(isRT, isSeparateRelease);

            if (_currentSelectedCount == 1)
            {
                string currentTag = _currentSelectedTags[0];
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(currentProfile);
                if (File.Exists(jsonPath))
                {
                    try
                    {
                        string jsonContent = File.ReadAllText(jsonPath);
                        var profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        // Exact string equality here, unlike the case-insensitive hover lookup, so
                        // HardwareID must be stored as "0x" plus uppercase hex.
                        var targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID == currentTag);

                        if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 4)
                        {
                            // Data group 4 is a single hex byte: bit 7 holds the RT flag and the
                            // low 7 bits are kept. For example "93" gives 0x93 & 0x7F = 0x13,
                            // which becomes 0x93 again when RT is on and stays 0x13 when it is
                            // off.
                            string hex4 = targetKey.DataGroups[4].Trim();
                            int existingRaw = string.IsNullOrEmpty(hex4) ? 0 : Convert.ToByte(hex4, 16);
                            byte rawPos = (byte)(existingRaw & 0x7F);

                            byte rawId = Convert.ToByte(currentTag, 16);
                            DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_Mode(rawId, 1, isRT, rawPos);
                            // Blocks the UI thread for 20 ms after the device command, before the
                            // local JSON update.
                            Thread.Sleep(20);
                            byte finalByte4 = isRT ? (byte)(rawPos | 0x80) : rawPos;

                            var changes = new Dictionary<int, byte[]>();
                            changes.Add(4, new byte[] { finalByte4 });

                            UpdateLocalJson(currentProfile, rawId, changes);
                        }
                    }
                    catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("單鍵設定錯誤: " + ex.Message); }
                }
            }
            else if (_currentSelectedCount > 1)
            {
                try
                {
                    // Builds the batch list from the JSON with the new RT state and sends it as
                    // three zero-padded 56-byte pages, so at most 168 bytes go out. A 120-byte
                    // list sends bytes 0–55, then 56–111, then 112–119 followed by 48 zeros.
                    byte[] batchList = GetStackedList_1Byte_FromJSON(isRT, _currentSelectedTags);

                    for (int page = 0; page < 3; page++)
                    {
                        byte[] chunk = new byte[56];
                        int startIndex = page * 56;
                        if (startIndex < batchList.Length)
                        {
                            int copyLen = Math.Min(56, batchList.Length - startIndex);
                            Array.Copy(batchList, startIndex, chunk, 0, copyLen);
                        }
                        // Only the last page, page 2, carries sub-command 0x01.
                        byte subCmd = (byte)((page == 2) ? 0x01 : 0x00);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_Mode((byte)page, subCmd, chunk);
                        Thread.Sleep(20);
                    }

                    int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string jsonPath = GetProfileJsonPath(currentProfile);
                    if (File.Exists(jsonPath))
                    {
                        string jsonContent = File.ReadAllText(jsonPath);
                        var profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        bool hasChanges = false;

                        // The JSON update runs after all pages are sent. Each selected key gets
                        // the same bit-7 rewrite of group 4 in "X2" form without the 0x prefix,
                        // plus RTToggle. The file is written once, and only if some key changed.
                        foreach (var tag in _currentSelectedTags)
                        {
                            var targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID == tag);
                            if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 4)
                            {
                                string hex4 = targetKey.DataGroups[4].Trim();
                                int existingRaw = string.IsNullOrEmpty(hex4) ? 0 : Convert.ToByte(hex4, 16);
                                byte rawPos = (byte)(existingRaw & 0x7F);
                                byte finalByte4 = isRT ? (byte)(rawPos | 0x80) : rawPos;
                                targetKey.DataGroups[4] = finalByte4.ToString("X2");
                                targetKey.RTToggle = isRT; // 同步更新
                                hasChanges = true;
                            }
                        }

                        if (hasChanges)
                        {
                            string updatedJson = JsonConvert.SerializeObject(profile, Formatting.Indented);
                            File.WriteAllText(jsonPath, updatedJson);
                        }
                    }
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("多鍵設定錯誤: " + ex.Message); }
            }
        }

        // 切換「獨立釋放」時：更新介面狀態並同步行程
        private void CheckBox_ReleaseSwitch_Click(object sender, RoutedEventArgs e)
        {
            bool isRT = CheckBox_RT_Switch.IsChecked ?? false;
            bool isSeparateRelease = CheckBox_ReleaseSwitch.IsChecked ?? false;

            UpdateRT_UI_State(isRT, isSeparateRelease);

            // The UI state always follows the switches. With no keys selected, nothing is sent or
            // saved.
            if (_currentSelectedCount == 0) return;

            // 當「獨立釋放行程」被取消勾選（false）時，強制將 RT 釋放行程的值對齊至 RT 壓下行程
            if (!isSeparateRelease)
            {
                // 1. 同步 UI 上 RT 釋放滑桿的值到 RT 壓下滑桿
                RTReleaseTrigger_Slider.Value = RTPressTrigger_Slider.Value;

                // 2. 轉換傳輸所需的 Raw 數值 (16 位元小端序)
                int rawPos = (int)Math.Round((double)RTPressTrigger_Slider.Value);
                // The slider's raw value is split low byte first, the same form ParseVal reads:
                // 300 becomes 0x2C, 0x01 and later displays as 0.3 mm.
                byte b0 = (byte)(rawPos & 0xFF);      // Low Byte
                byte b1 = (byte)((rawPos >> 8) & 0xFF); // High Byte

                // Data groups 7 and 8 both get the press value, so the RT press and RT release
                // travel match.
                var changes = new Dictionary<int, byte[]> { { 7, new byte[] { b0, b1 } }, { 8, new byte[] { b0, b1 } } };
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;

                // A single key gets separate press and release commands 10 ms apart, then one JSON
                // update.
                if (_currentSelectedCount == 1)
                {
                    byte rawId = Convert.ToByte(_currentSelectedTags[0], 16);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(rawId, 0, b0, b1);
                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(rawId, 1, b0, b1);
                    UpdateLocalJson(currentProfile, rawId, changes);
                }
                else
                {
                    // Several keys get two batch sequences, press from group 7 and release from
                    // group 8, 20 ms apart, followed by a JSON update for each key.
                    byte[] pressList = GetStackedList_2Byte_FromJSON(7, rawPos, _currentSelectedTags);
                    ExecuteBatchSend_Sequence(pressList, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 0);
                    Thread.Sleep(20);

                    byte[] releaseList = GetStackedList_2Byte_FromJSON(8, rawPos, _currentSelectedTags);
                    ExecuteBatchSend_Sequence(releaseList, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 1);

                    foreach(string tag in _currentSelectedTags)
                    {
                        // Convert with base 16 accepts the 0x prefix, so "0x25" parses to 37.
                        int id = Convert.ToInt32(tag, 16);
                        UpdateLocalJson(currentProfile, id, changes);
                    }
                }
            }
        }

        // --- 【磁軸編輯】死區設定懸浮窗切換 ---
        // 當死區按鈕被點擊時，顯示懸浮窗 DeadzoneSlider
        private void Button_Deadzone_Click(object sender, RoutedEventArgs e)
        {
            // The current slider values are saved when the pop-up opens so that Cancel can restore
            // them.
            _backupTopDZ = Top_Deadzone_Slider.Value;
            _backupBottomDZ = Button_Deadzone_Slider.Value;
            if (DeadzoneSlider != null)
            {
                DeadzoneSlider.Visibility = Visibility.Visible;
            }
        }
        // 當取消按鈕被點擊時，還原數值並隱藏懸浮窗
        private void Button_Deadzone_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // 1. 將滑桿數值強制還原至按鈕點擊時記錄的備份數值
            Top_Deadzone_Slider.Value = _backupTopDZ;
            Button_Deadzone_Slider.Value = _backupBottomDZ;

            // 2. 重新觸發一次 DragCompleted 事件
            //    這樣「數字輸入框」的文字才會跟著滑桿一起變回原本的數值
            Slider_DragCompleted(Top_Deadzone_Slider, null);
            Slider_DragCompleted(Button_Deadzone_Slider, null);

            // 3. 隱藏懸浮視窗
            DeadzoneSlider.Visibility = Visibility.Collapsed;
        }

    }
}
