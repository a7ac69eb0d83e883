/*
 * Loads the keyboard control's image assets into the shared `_strike700Images` dictionary and
 * assigns them to named Image controls, picking light or dark variants from the platform id. It
 * also paints each key with a gradient icon brush chosen by the key's status in the current
 * profile JSON, and links four sliders to a four-byte array on the device object.
 * `PreloadAllImages` has to fill the dictionary before `InitAllKeysBackground` runs, because that
 * method finds its icons by key with `TryGetValue`. A missing icon gives a null result, which
 * leaves the key transparent. The close handler clears the main window's canvas and marks the
 * device type as Error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Interop;
// 根據錯誤訊息中的提示，確保引用了這兩個全域類別
using MColor = System.Windows.Media.Color;
using MColors = System.Windows.Media.Colors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using Newtonsoft.Json;
using static System.Net.Mime.MediaTypeNames;
using System.IO;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        #region 私有成員變數 

        // --- 圖片相關 ---
        private bool _isLightMode = false;

        // 動態實體圖標生成器
        private void InitAllKeysBackground()
        {
            // Reads the active profile from disk, matches every item in the key-mapping panel to a
            // profile key by hardware id, and builds one brush per key. The same brush is written
            // to the item at the same index in the mapping, magnetic and test panels. Any
            // exception ends the pass, and keys painted before the failure keep their new brushes.
            try
            {
                // The profile index is read once, so a profile switch during the loop does not
                // change which file is used.
                int currentIndex = _currentProfileIndex;
                string jsonPath = GetProfileJsonPath(currentIndex);
                // When the file is missing the method returns silently, and any backgrounds set by
                // an earlier call are left as they were.
                if (!System.IO.File.Exists(jsonPath)) return;

                string json = System.IO.File.ReadAllText(jsonPath);
                // Malformed JSON throws here and is logged by the catch below. A document that
                // deserializes to null, or has no `Keys` list, is handled by the next check.
                KeyboardProfile profile = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(json);
                if (profile == null || profile.Keys == null) return;

                // 強制刷新配置介面的容器，確保背景能填補到對應實體按鍵
                Group_Button_KeyMapping.UpdateLayout();
                // All three panels are laid out, not just the mapping panel, because the loop
                // reads generated containers from each of them. A container that has not been
                // generated is returned as null and skipped.
                Group_Button_Magnetic.UpdateLayout();
                Group_Button_Test.UpdateLayout();

                // 遍歷所有配置按鍵
                for (int i = 0; i < Group_Button_KeyMapping.Items.Count; i++)
                {
                    // Items that are not `KeyItemData` are skipped, but the index `i` still
                    // advances. The other two panels are therefore addressed by position, not by
                    // key.
                    KeyItemData kd = Group_Button_KeyMapping.Items[i] as KeyItemData;
                    if (kd == null) continue;

                    // `X2` writes the raw id as hex padded to at least two digits, so 5 becomes
                    // "0x05" and 30 becomes "0x1E". The match below ignores case, so "0x1e" in the
                    // JSON also matches.
                    string targetTag = string.Format("0x{0:X2}", kd.RawId);
                    // When the profile holds duplicate hardware ids, the first entry wins.
                    // `HardwareID` is dereferenced directly, so an exception from it reaches the
                    // outer catch and stops the remaining keys.
                    KeyUnit ku = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));
                    // A key with no profile entry is skipped entirely, so its three panel items
                    // keep whatever background they had before.
                    if (ku == null) continue;

                    // 1. 根據 KeyStatus 決定背景色與要載入的 Icon
                    System.Windows.Media.Color startColor = System.Windows.Media.Colors.Transparent;
                    System.Windows.Media.Color endColor = System.Windows.Media.Colors.Transparent;
                    // Both colours start as Transparent and the icon starts as null. Any status
                    // not matched by the switch keeps these values and ends up with a transparent
                    // brush.
                    System.Windows.Media.Imaging.BitmapImage targetIcon = null;

                    // The status strings are compared exactly, including case. For example,
                    // "macro" matches no case and the key is cleared to transparent.
                    switch (ku.KeyStatus)
                    {
                        case "ComboKey":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#202170");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#3D40D6");
                            _strike700Images.TryGetValue("ic_Combo_Key", out targetIcon);
                            break;
                        case "Macro":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#204795");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#2B72FF");
                            _strike700Images.TryGetValue("ic_Macro", out targetIcon);
                            break;
                        case "FunctionKey":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#1877B0");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#18BBF4");
                            // Only the first entry of `DataGroups` picks the function icon, and a
                            // missing or empty list passes an empty string. The name returned by
                            // `GetFunctionIconName` is used directly as a dictionary key. These
                            // keys are the `FunctionKeyMapping.IconNames_white` entries loaded by
                            // `PreloadAllImages`, so a name outside that list leaves the icon
                            // null.
                            string funcVal = (ku.DataGroups != null && ku.DataGroups.Count > 0) ? ku.DataGroups[0].ToString() : "";
                            string iconName = GetFunctionIconName(funcVal);
                            _strike700Images.TryGetValue(iconName, out targetIcon);
                            break;
                        case "Disable":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#54586A");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#A9AFC3");
                            _strike700Images.TryGetValue("ic_Disable", out targetIcon);
                            break;
                        case "SnapKey":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#37167E");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#8957F4");
                            _strike700Images.TryGetValue("ic_Snap_Key", out targetIcon);
                            break;
                        case "DKS":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#BA55A1");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#EF4688");
                            _strike700Images.TryGetValue("ic_DKS", out targetIcon);
                            break;
                        case "MT":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#E66E44");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F8AC14");
                            _strike700Images.TryGetValue("ic_MT", out targetIcon);
                            break;
                        case "TGL":
                            startColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#3B914F");
                            endColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#67AF78");
                            _strike700Images.TryGetValue("ic_TGL", out targetIcon);
                            break;
                    }

                    // The brush is transparent when the status was not recognised or its icon is
                    // not in the dictionary. Otherwise the key's own width and height size the
                    // gradient icon brush. An unloaded image therefore clears the key instead of
                    // showing the gradient alone.
                    System.Windows.Media.Brush resultBrush = (startColor == System.Windows.Media.Colors.Transparent || targetIcon == null)
                                             ? System.Windows.Media.Brushes.Transparent
                                             : CreateGradiantIconBrush(targetIcon, startColor, endColor, kd.Width, kd.Height);

                    // 2. 設定按鍵配置介面 (Group_Button_KeyMapping) -> 背景在裡面的 RadioButton
                    System.Windows.Controls.ContentPresenter cp = Group_Button_KeyMapping.ItemContainerGenerator.ContainerFromIndex(i) as System.Windows.Controls.ContentPresenter;
                    // The item container is a ContentPresenter. Its template's first visual child
                    // is expected to be the RadioButton that takes the background; any other child
                    // type is silently left alone.
                    if (cp != null)
                    {
                        // The template is applied before the visual tree is read, because a
                        // ContentPresenter that has not been templated yet reports zero children.
                        cp.ApplyTemplate();
                        if (System.Windows.Media.VisualTreeHelper.GetChildrenCount(cp) > 0)
                        {
                            System.Windows.Controls.RadioButton rb = System.Windows.Media.VisualTreeHelper.GetChild(cp, 0) as System.Windows.Controls.RadioButton;
                            if (rb != null) rb.Background = resultBrush;
                        }
                    }

                    // 3. 設定磁軸磁簧距離 (Group_Button_Magnetic) -> 背景在裡面的 CheckBox
                    if (i < Group_Button_Magnetic.Items.Count)
                    {
                        // This uses the same index as the mapping panel, so it relies on the
                        // magnetic panel listing its items in the same order. The count check only
                        // stops indexes past the end of a shorter panel.
                        System.Windows.Controls.ContentPresenter cp2 = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromIndex(i) as System.Windows.Controls.ContentPresenter;
                        if (cp2 != null)
                        {
                            cp2.ApplyTemplate();
                            if (System.Windows.Media.VisualTreeHelper.GetChildrenCount(cp2) > 0)
                            {
                                System.Windows.Controls.CheckBox chk = System.Windows.Media.VisualTreeHelper.GetChild(cp2, 0) as System.Windows.Controls.CheckBox;
                                if (chk != null) chk.Background = resultBrush;
                            }
                        }
                    }

                    // 4. 設定按鍵測試 (Group_Button_Test) -> 背景在裡面的 RadioButton
                    if (i < Group_Button_Test.Items.Count)
                    {
                        // The test panel's RadioButton gets the same brush, but only while the
                        // icon toggle below is on.
                        System.Windows.Controls.ContentPresenter cp3 = Group_Button_Test.ItemContainerGenerator.ContainerFromIndex(i) as System.Windows.Controls.ContentPresenter;
                        if (cp3 != null)
                        {
                            cp3.ApplyTemplate();
                            if (System.Windows.Media.VisualTreeHelper.GetChildrenCount(cp3) > 0)
                            {
                                System.Windows.Controls.RadioButton rb2 = System.Windows.Media.VisualTreeHelper.GetChild(cp3, 0) as System.Windows.Controls.RadioButton;
                                if (rb2 != null)
                                {
                                    // 測試面板的圖示開關開啟時才上色，否則使用 Transparent
                                    bool isChecked = Test_icon_Toggle.IsChecked == true;
                                    // The toggle is read when this method runs. Flipping it
                                    // afterwards changes nothing until `InitAllKeysBackground` is
                                    // called again.
                                    rb2.Background = isChecked ? resultBrush : System.Windows.Media.Brushes.Transparent;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure goes to the program log, not the error log, and the UI is left in
                // whatever partial state the loop reached.
                DataCenter._MainWindow.ProgramLogMessagePrint($"初始化按鍵ICON失敗: {ex.Message}");
            }
        }

        /// <summary>
        /// Subscribes each of the four sliders to write its value into one slot of the device's
        /// `bar` array, in order `bar[0]` to `bar[3]`. Each call adds another set of handlers to
        /// the sliders. The array is replaced only when it is null or not four bytes long, so an
        /// existing four-byte array keeps its current values. The handlers cast the event's second
        /// argument straight to byte.
        /// </summary>
        private void init_DKS_Slider()
        {

            // 確保 bar 陣列已初始化
            if (DataCenter._MainWindow.Device_Keyboard_Strike700.bar == null || DataCenter._MainWindow.Device_Keyboard_Strike700.bar.Length != 4)
            {
                // A wrong-length array is discarded, not resized, so its old bytes are lost. Every
                // handler below indexes 0 to 3, which is why the length must be exactly 4.
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar = new byte[4];
            }

            // 訂閱 Slider1 的數值變更事件
            Slider1.ValueChanged += (s, val) =>
            {
                // 在這裡一修改 bar[0] 的數值為 Slider1 即時的值
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[0] = (byte)val;
            };

            // 訂閱 Slider2 的數值變更事件
            Slider2.ValueChanged += (s, val) =>
            {
                // 在這裡二修改 bar[1] 的數值為 Slider2 即時的值
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[1] = (byte)val;
            };

            // 訂閱 Slider3 的數值變更事件
            Slider3.ValueChanged += (s, val) =>
            {
                // 在這裡三修改 bar[2] 的數值為 Slider3 即時的值
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[2] = (byte)val;
            };

            // 訂閱 Slider4 的數值變更事件
            Slider4.ValueChanged += (s, val) =>
            {
                // 在這裡四修改 bar[3] 的數值為 Slider4 即時的值
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[3] = (byte)val;
            };
        }

        // 圖片預載
        private void PreloadAllImages()
        {
            // --- 判斷主題: 依 id 2、4、5、7、9、10、12、13、15、22 使用亮底 ---
            if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 4 ||
                DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 7 ||
                DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 10 ||
                DataCenter.PlatformInfo.UI_Platform == 12 || DataCenter.PlatformInfo.UI_Platform == 13 ||
                DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 22)
            {
                // `_isLightMode` is set only here and read only further down this method, where it
                // picks between the normal and "_d" dark files. It must be decided before those
                // loads.
                _isLightMode = true;
            }
            // --- 判斷主題: 依 id 1、3、6、8、11、14、16、21 使用暗底 ---
            else if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 3 ||
                     DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 ||
                     DataCenter.PlatformInfo.UI_Platform == 11 || DataCenter.PlatformInfo.UI_Platform == 14 ||
                     DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21)
            {
                _isLightMode = false;
            }
            else
            {
                // Any platform id in neither list, including 0, falls back to the dark images.
                _isLightMode = false; // 未知 id 時，預設為暗色
            }

            // All loads share one try block, so an exception on one load skips every load after
            // it, including the theme images. The assignment block after the catch still runs and
            // only sets images whose keys were stored.
            try
            {
                // 基礎圖片預載 (Key編輯器)
                _strike700Images["img_ID"] = LoadImageFromAPI("Keyboard\\Strike700\\img_ID_68.png");
                // The indexer overwrites existing keys, so calling this method again replaces
                // every image. `InitAllKeysBackground` looks up the status icon keys set here,
                // such as "ic_Combo_Key" and "ic_DKS", by these exact names.
                _strike700Images["img_key"] = LoadImageFromAPI("Keyboard\\Strike700\\img_key.png");
                _strike700Images["ic_reset"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_reset.png");
                _strike700Images["img_FPS"] = LoadImageFromAPI("Keyboard\\Strike700\\img_FPS.png");
                _strike700Images["img_Rhythm"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Rhythm.png");
                _strike700Images["img_Custom"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Custom.png");
                _strike700Images["ic_keyboard_connecting"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_keyboard connecting.png");
                _strike700Images["ic_back"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_back.png");
                _strike700Images["ic_add_macro"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_add macro.png");
                _strike700Images["ic_import"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_import.png");
                _strike700Images["ic_default"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_default.png");
                _strike700Images["ic_Combo_Key"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Combo Key.png");
                _strike700Images["ic_Macro"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Macro.png");
                _strike700Images["ic_function"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_function.png");
                _strike700Images["ic_Disable"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Disable.png");
                _strike700Images["ic_Snap_Key"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Snap Key.png");
                _strike700Images["ic_DKS"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_DKS.png");
                _strike700Images["ic_MT"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_MT.png");
                _strike700Images["ic_TGL"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_TGL.png");
                _strike700Images["img_Press_pop"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Press_pop.png");
                _strike700Images["img_release_pop"] = LoadImageFromAPI("Keyboard\\Strike700\\img_release_pop.png");
                _strike700Images["img_arrow_btn"] = LoadImageFromAPI("Keyboard\\Strike700\\img_arrow_btn.png");
                _strike700Images["img_scale"] = LoadImageFromAPI("Keyboard\\Strike700\\img_scale.png");

                // 圖片預載 (Header 按鈕狀態)
                _strike700Images["ic_edit_nor"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_edit.png");
                // The normal state is stored under "ic_edit_nor" although its file is
                // "ic_edit.png". Code that reads the header icons uses the dictionary key, not the
                // file name.
                _strike700Images["ic_edit_press"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_edit_press.png");
                _strike700Images["ic_edit_hover"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_edit_hover.png");
                _strike700Images["ic_menu_nor"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_menu.png");
                _strike700Images["ic_menu_press"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_menu_press.png");
                _strike700Images["ic_menu_hover"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_menu_hover.png");
                _strike700Images["img_FPS_focus"] = LoadImageFromAPI("Keyboard\\Strike700\\img_FPS_focus.png");
                _strike700Images["img_Rhythm_focus"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Rhythm_focus.png");
                _strike700Images["img_pause"] = LoadImageFromAPI("Keyboard\\Strike700\\img_pause.png");
                _strike700Images["img_start"] = LoadImageFromAPI("Keyboard\\Strike700\\img_start.png");
                _strike700Images["img_apply"] = LoadImageFromAPI("Keyboard\\Strike700\\img_apply.png");

                // 圖片預載 (實體Key對應功能圖示)
                for (int i = 0; i < FunctionKeyMapping.IconNames_white.Length; i++)
                {
                    // Each name is used unchanged as both the dictionary key and the file name
                    // under the Strike700 folder, so it has to carry its own extension.
                    string iconName = FunctionKeyMapping.IconNames_white[i];
                    // A function icon name that matches a key loaded above keeps the earlier
                    // image, and the file is not loaded twice.
                    if (!_strike700Images.ContainsKey(iconName))
                    {
                        _strike700Images[iconName] = LoadImageFromAPI($"Keyboard\\Strike700\\{iconName}");
                    }
                }

                // 套用至 XAML 中的 Image img_apply
                var rbs = new[] { this.Button_Default, this.Button_ComboKey, this.Button_Macro, this.Button_Function, this.Button_Disable, this.Button_Snapkey, this.Button_DKS, this.Button_MT, this.Button_TGL };
                // All nine status buttons get the same shared "img_apply" image inside their
                // templates.
                foreach (var rb in rbs)
                {
                    // `Template.FindName` only finds parts after the template has been applied, so
                    // this call has to come first. Buttons whose template has no Image named
                    // "img_apply" are skipped.
                    rb.ApplyTemplate();
                    if (rb.Template.FindName("img_apply", rb) is System.Windows.Controls.Image stateImg)
                    {
                        // "img_apply" is loaded earlier in the same try block, so this check only
                        // fails when that load was skipped by an exception.
                        if (_strike700Images.ContainsKey("img_apply"))
                            stateImg.Source = _strike700Images["img_apply"];
                    }
                }

                // --- 依據亮暗不同模式圖片 ---
                if (_isLightMode)
                {
                    // Both theme branches write the same seven keys, so later code reads one key
                    // whatever the theme is. The magnetic switch keys carry an extra "700" that
                    // the file names lack.
                    _strike700Images["img_press_release"] = LoadImageFromAPI("Keyboard\\Strike700\\img_press_release.png");
                    _strike700Images["img_release_press"] = LoadImageFromAPI("Keyboard\\Strike700\\img_release_press.png");
                    _strike700Images["ic_Key Travel"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Key Travel.png");
                    _strike700Images["img_700_Magnetic Switch_01"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_01.png");
                    _strike700Images["img_700_Magnetic Switch_02"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_02.png");
                    _strike700Images["img_700_Magnetic Switch_03"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_03.png");
                    _strike700Images["ic_info"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_info_nor.png");
                }
                // This check is the exact opposite of the one above, so exactly one branch runs.
                // Dark files add a "_d" suffix, except the info icon, which switches from "_nor"
                // to "_d".
                if (!_isLightMode)
                {
                    _strike700Images["img_press_release"] = LoadImageFromAPI("Keyboard\\Strike700\\img_press_release_d.png");
                    _strike700Images["img_release_press"] = LoadImageFromAPI("Keyboard\\Strike700\\img_release_press_d.png");
                    _strike700Images["ic_Key Travel"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Key Travel_d.png");
                    _strike700Images["img_700_Magnetic Switch_01"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_01_d.png");
                    _strike700Images["img_700_Magnetic Switch_02"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_02_d.png");
                    _strike700Images["img_700_Magnetic Switch_03"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_03_d.png");
                    _strike700Images["ic_info"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_info_d.png");
                }
            }
            catch (Exception ex)
            {
                // A load failure goes to the error log and is not rethrown. The ContainsKey checks
                // below then apply whatever images were loaded before the failure.
                DataCenter._MainWindow.ErrorLogMessagePrint($"預載 700 圖片失敗: {ex.Message}");
                // 即便失敗也不要讓程式崩潰
            }

            {
                // 套用至 XAML 中的 Image 控制項
                if (_strike700Images.ContainsKey("img_ID"))
                {
                    // The chained assignment gives both controls the same image instance, and the
                    // other chained assignments below work the same way.
                    Image_img_ID.Source = Image_img_ID_1.Source = _strike700Images["img_ID"];
                }
                if (_strike700Images.ContainsKey("img_key"))
                {
                    image_img_key.Source = _strike700Images["img_key"];
                }
                if (_strike700Images.ContainsKey("ic_reset"))
                {
                    image_ic_reset.Source = image_ic_reset_1.Source = _strike700Images["ic_reset"];
                }
                if (_strike700Images.ContainsKey("img_FPS"))
                {
                    Image_img_FPS.Source = _strike700Images["img_FPS"];
                }
                if (_strike700Images.ContainsKey("img_Rhythm"))
                {
                    Image_img_Rhythm.Source = _strike700Images["img_Rhythm"];
                }
                if (_strike700Images.ContainsKey("img_Custom"))
                {
                    Image_img_Custom.Source = _strike700Images["img_Custom"];
                }
                if (_strike700Images.ContainsKey("ic_keyboard_connecting"))
                {
                    Image_ic_keyboard_connecting.Source = _strike700Images["ic_keyboard_connecting"];
                }
                if (_strike700Images.ContainsKey("ic_back"))
                {
                    Image_ic_back_1.Source = Image_ic_back_2.Source = _strike700Images["ic_back"];
                }
                if (_strike700Images.ContainsKey("ic_add_macro"))
                {
                    Image_ic_add_macro.Source = _strike700Images["ic_add_macro"];
                }
                if (_strike700Images.ContainsKey("ic_import"))
                {
                    Image_ic_import.Source = _strike700Images["ic_import"];
                }
                if (_strike700Images.ContainsKey("ic_default"))
                {
                    Image_ic_default.Source = _strike700Images["ic_default"];
                }
                if (_strike700Images.ContainsKey("ic_Combo_Key"))
                {
                    Image_ic_Combo_Key.Source = _strike700Images["ic_Combo_Key"];
                }
                if (_strike700Images.ContainsKey("ic_Macro"))
                {
                    Image_ic_Macro.Source = _strike700Images["ic_Macro"];
                }
                if (_strike700Images.ContainsKey("ic_function"))
                {
                    Image_ic_function.Source = _strike700Images["ic_function"];
                }
                if (_strike700Images.ContainsKey("ic_Disable"))
                {
                    Image_ic_Disable.Source = _strike700Images["ic_Disable"];
                }
                if (_strike700Images.ContainsKey("ic_Snap_Key"))
                {
                    Image_ic_Snap_Key.Source = _strike700Images["ic_Snap_Key"];
                }
                if (_strike700Images.ContainsKey("ic_DKS"))
                {
                    Image_ic_DKS.Source = _strike700Images["ic_DKS"];
                }
                if (_strike700Images.ContainsKey("ic_MT"))
                {
                    Image_ic_MT.Source = _strike700Images["ic_MT"];
                }
                if (_strike700Images.ContainsKey("ic_TGL"))
                {
                    Image_ic_TGL.Source = _strike700Images["ic_TGL"];
                }
                if (_strike700Images.ContainsKey("img_arrow_btn"))
                {
                    // All ten arrow buttons share one image, so replacing the "img_arrow_btn"
                    // entry later does not update them unless this block runs again.
                    Image_img_arrow_btn_1.Source = Image_img_arrow_btn_2.Source =
                                                   Image_img_arrow_btn_3.Source =
                                                   Image_img_arrow_btn_4.Source =
                                                   Image_img_arrow_btn_5.Source =
                                                   Image_img_arrow_btn_6.Source =
                                                   Image_img_arrow_btn_7.Source =
                                                   Image_img_arrow_btn_8.Source =
                                                   Image_img_arrow_btn_9.Source =
                                                   Image_img_arrow_btn_10.Source = _strike700Images["img_arrow_btn"];
                }
                if (_strike700Images.ContainsKey("img_Press_pop"))
                {
                    Image_img_Press_pop_1.Source = Image_img_Press_pop_2.Source = _strike700Images["img_Press_pop"];
                }
                if (_strike700Images.ContainsKey("img_release_pop"))
                {
                    Image_img_release_pop_1.Source = Image_img_release_pop_2.Source =
                                                     Image_img_release_pop_3.Source =
                                                     Image_img_release_pop_4.Source = _strike700Images["img_release_pop"];
                }
                if (_strike700Images.ContainsKey("img_scale"))
                {
                    Image_img_scale_1.Source = Image_img_scale_2.Source = _strike700Images["img_scale"];
                }
                if (_strike700Images.ContainsKey("ic_edit_nor"))
                {
                    // The profile and macro name edit icons both start in the normal state.
                    img_ProfileEditIcon.Source = img_MacroNameEditIcon.Source = _strike700Images["ic_edit_nor"];
                }
                if (_strike700Images.ContainsKey("ic_menu_nor"))
                {
                    img_MenuIcon.Source = _strike700Images["ic_menu_nor"];
                }
                // "img_FPS" is also assigned above to `Image_img_FPS`, so both controls show the
                // same image, and the same holds for "img_Rhythm".
                if (_strike700Images.ContainsKey("img_FPS"))
                {
                    img_FPS_Icon.Source = _strike700Images["img_FPS"];
                }
                if (_strike700Images.ContainsKey("img_Rhythm"))
                {
                    img_Rhythm_Icon.Source = _strike700Images["img_Rhythm"];
                }
                // The record control starts with the start image. The pause image is only loaded
                // into the dictionary here and never assigned in this method.
                if (_strike700Images.ContainsKey("img_start"))
                {
                    img_Record.Source = _strike700Images["img_start"];
                }
                // This and the following keys depend on the theme, so what they show follows
                // `_isLightMode` as it was set at the top of this method.
                if (_strike700Images.ContainsKey("img_press_release"))
                {
                    Image_img_press_release.Source = Image_img_press_release_1.Source = _strike700Images["img_press_release"];
                }
                if (_strike700Images.ContainsKey("img_release_press"))
                {
                    Image_img_release_press.Source = Image_img_release_press_1.Source = _strike700Images["img_release_press"];
                }
                if (_strike700Images.ContainsKey("ic_Key Travel"))
                {
                    Image_ic_Key_Travel.Source = _strike700Images["ic_Key Travel"];
                }
                if (_strike700Images.ContainsKey("img_700_Magnetic Switch_01"))
                {
                    Image_img_700_Magnetic_Switch_01.Source = Image_img_700_Magnetic_Switch_01_1.Source = _strike700Images["img_700_Magnetic Switch_01"];
                }
                if (_strike700Images.ContainsKey("img_700_Magnetic Switch_02"))
                {
                    Image_img_700_Magnetic_Switch_02.Source = Image_img_700_Magnetic_Switch_02_1.Source = _strike700Images["img_700_Magnetic Switch_02"];
                }
                if (_strike700Images.ContainsKey("img_700_Magnetic Switch_03"))
                {
                    Image_img_700_Magnetic_Switch_03.Source = Image_img_700_Magnetic_Switch_03_1.Source = _strike700Images["img_700_Magnetic Switch_03"];
                }
                // The six info icons all take one entry, which is either the light "_nor" file or
                // the dark "_d" file.
                if (_strike700Images.ContainsKey("ic_info"))
                {
                    img_InfoIcon_1.Source =
                    img_InfoIcon_2.Source =
                    img_InfoIcon_3.Source =
                    img_InfoIcon_4.Source =
                    img_InfoIcon_5.Source =
                    img_InfoIcon_6.Source = _strike700Images["ic_info"];
                }
            }
        }

        #endregion

        /// <summary>
        /// Closes the keyboard view by clearing every child of the main window's canvas, hiding the
        /// pop-up grid and setting the device type to Error. Nothing happens when no main window is
        /// registered.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter._MainWindow != null)
                {
                    // `Clear` removes every element on `Canvas_Main`, not only this control, so
                    // anything else hosted there is removed as well.
                    DataCenter._MainWindow.Canvas_Main.Children.Clear();
                    DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                    // The device type is set last, so it is changed only after the canvas and
                    // pop-up have been cleared without an exception.
                    DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                }
            }
            catch (Exception ex)
            {
                // The same null check is repeated here because the catch may run when the main
                // window is missing, and without it logging would throw again.
                if (DataCenter._MainWindow != null)
                {
                    // The entry is tagged with the handler name. `InnerException` may be null, in
                    // which case that line of the log is empty.
                    DataCenter._MainWindow.ProgramLogMessagePrint($"\n\n\t[ ERROR ]" +
                                                    $"\n\tFunction : STRIKE700_Button_Close_Click" +
                                                    $"\n\tInnerException : {ex.InnerException?.ToString()}" +
                                                    $"\n\tMessage : {ex.Message}" +
                                                    $"\n");
                }
            }
        }
    }
}
