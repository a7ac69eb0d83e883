/*
 * Builds part of a WPF keyboard-settings view: it paints each key's background from the current
 * profile's JSON file, ties four DKS sliders to a shared byte array on the main window's keyboard
 * object, loads every image into the `_strike700Images` dictionary and hands them to named Image
 * controls, and clears the main canvas on close. `PreloadAllImages` fills the dictionary by key
 * name, and `InitAllKeysBackground` later looks icons up by those same names. If an icon is
 * absent, that key gets a transparent background. Key backgrounds are matched across three item
 * lists, KeyMapping, Magnetic and Test, by position index alone.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.IO;
using Newtonsoft.Json;


namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        // ==========================================
        //                Private(UK)
        // ==========================================
        #region Private(UK)

        /// <summary>
        /// 依設定檔設定各個按鍵的 ICON 漸層背景。
        /// </summary>
        private void InitAllKeysBackground()
        {
            // Any exception here, from reading the file, parsing the JSON or converting a color,
            // is caught and logged, which ends the pass. Keys painted earlier in the loop keep
            // their new background and later keys keep their old one.
            try
            {
                // The profile is read for whichever index is current at call time, so this must be
                // re-run after the selected profile changes for the keys to follow it.
                int idx = _currentProfileIndex;
                string path = GetProfileJsonPath(idx);

                // A missing profile file returns quietly, with no log line and no change to any
                // key background.
                if (!File.Exists(path)) return;

                string json = File.ReadAllText(path);
                // A null result or a profile without a Keys list also returns with nothing
                // changed, the same as a missing file.
                var profile = JsonConvert.DeserializeObject<KeyboardProfile>(json);
                if (profile == null || profile.Keys == null) return;

                // 強制刷新 UI 結構
                Group_Button_KeyMapping.UpdateLayout();
                // The Magnetic and Test lists are refreshed too, because the loop below reaches
                // their item containers by the same index i as KeyMapping. Without a layout pass,
                // containers not yet generated come back null from ContainerFromIndex and those
                // keys would be skipped.
                Group_Button_Magnetic.UpdateLayout();
                Group_Button_Test.UpdateLayout();

                // 掃描 KeyMapping 清單
                for (int i = 0; i < Group_Button_KeyMapping.Items.Count; i++)
                {
                    // Entries that are not KeyItemData_UK are skipped, but i still advances, so
                    // position i keeps pointing at the same slot in all three lists.
                    if (!(Group_Button_KeyMapping.Items[i] is KeyItemData_UK itemData)) continue;

                    // The hardware tag is RawId written as at least two uppercase hex digits after
                    // "0x". For example, RawId 10 gives "0x0A" and RawId 255 gives "0xFF".
                    string targetTag = $"0x{itemData.RawId:X2}";
                    // The match ignores case, so a JSON HardwareID of "0x0a" also matches "0x0A".
                    // If the profile lists the same HardwareID twice, only the first entry is
                    // used.
                    var jsonKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    // A key with no entry in the profile is left untouched rather than reset, so
                    // it keeps any background set by an earlier call.
                    if (jsonKey != null)
                    {
                        // Transparent works as the "no status matched" marker. The brush choice
                        // below turns it into a transparent background, so each case must set a
                        // real color to get an icon brush.
                        Color typeBight = Colors.Transparent;
                        Color typeDark = Colors.Transparent;
                        BitmapImage iconSource = null;

                        // The match on KeyStatus is an exact, case-sensitive string comparison.
                        // Any other value, including an empty or null status, leaves both colors
                        // transparent and the icon null, so the key is cleared to transparent.
                        switch (jsonKey.KeyStatus)
                        {
                            case "ComboKey":
                                typeBight = (Color)ColorConverter.ConvertFromString("#202170");
                                typeDark = (Color)ColorConverter.ConvertFromString("#3D40D6");
                                // The icon names looked up in this switch must match the keys
                                // stored by PreloadAllImages. If a lookup misses, iconSource stays
                                // null and the key ends up transparent even though its colors were
                                // set.
                                _strike700Images.TryGetValue("ic_Combo_Key", out iconSource);
                                break;
                            case "Macro":
                                typeBight = (Color)ColorConverter.ConvertFromString("#204795");
                                typeDark = (Color)ColorConverter.ConvertFromString("#2B72FF");
                                _strike700Images.TryGetValue("ic_Macro", out iconSource);
                                break;
                            case "FunctionKey":
                                typeBight = (Color)ColorConverter.ConvertFromString("#1877B0");
                                typeDark = (Color)ColorConverter.ConvertFromString("#18BBF4");
                                // A function key picks its icon from the string form of its first
                                // DataGroups entry. A null or empty DataGroups passes an empty
                                // string to GetFunctionIconName.
                                string funcTag = (jsonKey.DataGroups != null && jsonKey.DataGroups.Count > 0) ? jsonKey.DataGroups[0].ToString() : "";
                                string iconName = GetFunctionIconName(funcTag);
                                _strike700Images.TryGetValue(iconName, out iconSource);
                                break;
                            case "Disable":
                                typeBight = (Color)ColorConverter.ConvertFromString("#54586A");
                                typeDark = (Color)ColorConverter.ConvertFromString("#A9AFC3");
                                _strike700Images.TryGetValue("ic_Disable", out iconSource);
                                break;
                            case "SnapKey":
                                typeBight = (Color)ColorConverter.ConvertFromString("#37167E");
                                typeDark = (Color)ColorConverter.ConvertFromString("#8957F4");
                                _strike700Images.TryGetValue("ic_Snap_Key", out iconSource);
                                break;
                            case "DKS":
                                typeBight = (Color)ColorConverter.ConvertFromString("#BA55A1");
                                typeDark = (Color)ColorConverter.ConvertFromString("#EF4688");
                                _strike700Images.TryGetValue("ic_DKS", out iconSource);
                                break;
                            case "MT":
                                typeBight = (Color)ColorConverter.ConvertFromString("#E66E44");
                                typeDark = (Color)ColorConverter.ConvertFromString("#F8AC14");
                                _strike700Images.TryGetValue("ic_MT", out iconSource);
                                break;
                            case "TGL":
                                typeBight = (Color)ColorConverter.ConvertFromString("#3B914F");
                                typeDark = (Color)ColorConverter.ConvertFromString("#67AF78");
                                _strike700Images.TryGetValue("ic_TGL", out iconSource);
                                break;
                        }

                        // The gradient brush is built only when both a status color and an icon
                        // exist. It is sized from the item's Width and Height, and the last flag
                        // is true only for a key whose KeyName is exactly "Enter". One brush
                        // instance is shared by the matching key in all three lists.
                        Brush finalBrush = typeBight == Colors.Transparent || iconSource == null
                            ? Brushes.Transparent
                            : CreateGradiantIconBrush(iconSource, typeBight, typeDark, itemData.Width, itemData.Height, itemData.KeyName == "Enter");

                        // 1. 主按鍵背景 (KeyMapping)
                        if (Group_Button_KeyMapping.ItemContainerGenerator.ContainerFromIndex(i) is ContentPresenter cp)
                        {
                            // The template is applied so the presenter's visual child exists
                            // before it is inspected. Only a RadioButton as the first child gets
                            // the brush; any other layout is silently skipped.
                            cp.ApplyTemplate();
                            if (VisualTreeHelper.GetChildrenCount(cp) > 0 && VisualTreeHelper.GetChild(cp, 0) is RadioButton rb)
                            {
                                rb.Background = finalBrush;
                            }
                        }

                        // 2. 磁軸按鍵背景 (Magnetic) - 確保磁軸模式下的 ICON 顯示
                        if (i < Group_Button_Magnetic.Items.Count)
                        {
                            // The Magnetic list is paired with KeyMapping purely by position, so
                            // item i there is treated as the same key. The count check above skips
                            // positions past the end of a shorter list.
                            if (Group_Button_Magnetic.ItemContainerGenerator.ContainerFromIndex(i) is ContentPresenter cp_m)
                            {
                                cp_m.ApplyTemplate();
                                // 這裡尋找 CheckBox
                                if (VisualTreeHelper.GetChildrenCount(cp_m) > 0 && VisualTreeHelper.GetChild(cp_m, 0) is CheckBox cb)
                                {
                                    // Magnetic items are CheckBoxes rather than RadioButtons, so
                                    // the child type checked here differs from the other two
                                    // lists.
                                    cb.Background = finalBrush;
                                }
                            }
                        }

                        // 3. 壓力測試按鍵背景(Test)
                        if (i < Group_Button_Test.Items.Count)
                        {
                            if (Group_Button_Test.ItemContainerGenerator.ContainerFromIndex(i) is ContentPresenter cp_t)
                            {
                                cp_t.ApplyTemplate();
                                if (VisualTreeHelper.GetChildrenCount(cp_t) > 0 && VisualTreeHelper.GetChild(cp_t, 0) is RadioButton rb_t)
                                {
                                    // The Test list shows the icon only while Test_icon_Toggle is
                                    // checked, and a null IsChecked counts as off. The state is
                                    // read once per call, so flipping the toggle later changes
                                    // nothing until this method runs again.
                                    bool showIcon = Test_icon_Toggle.IsChecked ?? false;
                                    rb_t.Background = showIcon ? finalBrush : Brushes.Transparent;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ProgramLogMessagePrint("初始化按鍵ICON失敗: " + ex.Message); }
        }

        /// <summary>
        /// 設定DKS滑桿初始值
        /// </summary>
        private void init_DKS_Slider()
        {
            // 確保陣列存在 (防止空指針)
            if (DataCenter._MainWindow.Device_Keyboard_Strike700.bar == null ||
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar.Length != 4)
            {
                // The array is rebuilt whenever it is null or not exactly four long, so the
                // handlers below can always write indices 0 to 3. Rebuilding drops any earlier
                // values and leaves all four bytes at zero.
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar = new byte[4];
            }

            // Each handler looks up bar again on every change instead of keeping a reference, so
            // it writes into whatever array the device object holds at that moment. Calling this
            // method again adds a further handler to each slider.
            Slider1.ValueChanged += (s, val) => {
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[0] = (byte)val;
            };
            Slider2.ValueChanged += (s, val) => {
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[1] = (byte)val;
            };
            Slider3.ValueChanged += (s, val) => {
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[2] = (byte)val;
            };
            Slider4.ValueChanged += (s, val) => {
                DataCenter._MainWindow.Device_Keyboard_Strike700.bar[3] = (byte)val;
            };
        }

        /// <summary>
        /// 讀取圖片
        /// </summary>
        private void PreloadAllImages()
        {
            // The platform tag in the first list sets light mode. The tags in the second list and
            // any tag not listed at all both set it false, so only the first list decides the
            // result.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.ECHO ||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.ECHO_BT||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.ECHO_Mini||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.NeonX||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.SuperLight6K||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.prime75||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.prime75_BT||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.Hyper_boost||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.proton||
                DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.Zephy_75
                )
            {
                _isLightMode = true;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.STRIKE ||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.STRIKE_BT||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.strike75_rgb||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.SuperLight65||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.Hyper_Pro||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.prime75_mono||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.AimoV1||
                     DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_Platform_TAG.strixV2
                     )
            {
                _isLightMode = false;
            }
            else
            {
                _isLightMode = false;
            }
            // Loading runs in order inside one try block. If any load throws, the entries after it
            // are never stored, but the assignment section after the catch still runs, and its
            // ContainsKey guards leave controls without a loaded image unchanged.
            try
            {
                // 1. 讀取背景圖 (Strike700 專用)
                _strike700Images["img_ID"] = LoadImageFromAPI("Keyboard\\Strike700\\img_ID_69.png");
                _strike700Images["img_key"] = LoadImageFromAPI("Keyboard\\Strike700\\img_key.png");
                _strike700Images["ic_reset"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_reset.png");
                _strike700Images["img_FPS"] = LoadImageFromAPI("Keyboard\\Strike700\\img_FPS.png");
                _strike700Images["img_Rhythm"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Rhythm.png");
                _strike700Images["img_Custom"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Custom.png");
                // Some file names contain spaces while their dictionary keys use underscores.
                // Lookups elsewhere use the key, not the file name, so only the key must stay
                // stable.
                _strike700Images["ic_keyboard_connecting"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_keyboard connecting.png");
                _strike700Images["ic_back"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_back.png");
                _strike700Images["ic_add_macro"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_add macro.png");
                _strike700Images["ic_import"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_import.png");
                _strike700Images["ic_default"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_default.png");
                // These seven status icons are the names the InitAllKeysBackground switch looks
                // up. Renaming a key here without changing that switch would leave those keys
                // transparent.
                _strike700Images["ic_Combo_Key"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Combo Key.png");
                _strike700Images["ic_Macro"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Macro.png");
                _strike700Images["ic_function"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_function.png");
                _strike700Images["ic_Disable"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Disable.png");
                _strike700Images["ic_Snap_Key"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Snap Key.png");
                _strike700Images["ic_DKS"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_DKS.png"); // 對應 XAML Group_DKS
                _strike700Images["ic_MT"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_MT.png");   // 對應 XAML Group_MT
                _strike700Images["ic_TGL"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_TGL.png"); // 對應 XAML Group_TGL
                _strike700Images["img_Press_pop"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Press_pop.png"); // 對應壓力測試UI
                _strike700Images["img_release_pop"] = LoadImageFromAPI("Keyboard\\Strike700\\img_release_pop.png"); // 對應壓力測試UI
                _strike700Images["img_arrow_btn"] = LoadImageFromAPI("Keyboard\\Strike700\\img_arrow_btn.png"); // 時間按鈕
                _strike700Images["img_scale"] = LoadImageFromAPI("Keyboard\\Strike700\\img_scale.png"); //自訂義FPS
                // The "_nor" keys load files with no suffix, while the press and hover variants
                // load suffixed files.
                _strike700Images["ic_edit_nor"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_edit.png");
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
                // 批次預載多重功能圖示
                foreach (string iconName in FunctionKeyMapping.IconNames_white)
                {
                    // Each function icon name is used unchanged both as the dictionary key and as
                    // the file name under the Strike700 folder. A name already present is skipped,
                    // so the fixed entries above are never loaded twice.
                    if (!_strike700Images.ContainsKey(iconName))
                    {
                        _strike700Images[iconName] = LoadImageFromAPI($"Keyboard\\Strike700\\{iconName}");
                    }
                }

                // 強制應用模板，確保 Image 控制項存在於 VisualTree 中
                var mainRBs = new RadioButton[] {
                    Button_Default, Button_ComboKey, Button_Macro,
                    Button_Function, Button_Disable, Button_Snapkey,
                    Button_DKS, Button_MT, Button_TGL
                };

                // Each of the nine type buttons has its template applied first so that FindName
                // can locate the "img_apply" part inside it. A button whose template has no such
                // Image is skipped.
                foreach (var rb in mainRBs)
                {
                    rb.ApplyTemplate(); 
                    if (rb.Template.FindName("img_apply", rb) is Image img_apply)
                    {
                        if (_strike700Images.ContainsKey("img_apply"))
                        {
                            img_apply.Source = _strike700Images["img_apply"];
                        }
                    }
                }

                // 依亮暗模式切換圖片
                if (_isLightMode) 
                {
                    // The light set loads files with no suffix, and the dark set below stores the
                    // same keys from files ending in "_d". The info icon is the one exception: it
                    // uses ic_info_nor in light mode and ic_info_d in dark mode.
                    _strike700Images["img_press_release"] = LoadImageFromAPI("Keyboard\\Strike700\\img_press_release.png"); // 壓力測試圖片
                    _strike700Images["img_release_press"] = LoadImageFromAPI("Keyboard\\Strike700\\img_release_press.png"); // 壓力測試圖片
                    _strike700Images["ic_Key Travel"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Key Travel.png"); // 壓力測試圖片
                    _strike700Images["img_700_Magnetic Switch_01"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_01.png");
                    _strike700Images["img_700_Magnetic Switch_02"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_02.png");
                    _strike700Images["img_700_Magnetic Switch_03"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_03.png");
                    _strike700Images["ic_info"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_info_nor.png");
                }
                // _isLightMode does not change between these two checks, so exactly one of the two
                // sets is loaded.
                if (!_isLightMode) 
                {
                    _strike700Images["img_press_release"] = LoadImageFromAPI("Keyboard\\Strike700\\img_press_release_d.png"); // 壓力測試圖片
                    _strike700Images["img_release_press"] = LoadImageFromAPI("Keyboard\\Strike700\\img_release_press_d.png"); // 壓力測試圖片
                    _strike700Images["ic_Key Travel"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_Key Travel_d.png"); // 壓力測試圖片
                    _strike700Images["img_700_Magnetic Switch_01"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_01_d.png");
                    _strike700Images["img_700_Magnetic Switch_02"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_02_d.png");
                    _strike700Images["img_700_Magnetic Switch_03"] = LoadImageFromAPI("Keyboard\\Strike700\\img_Magnetic Switch_03_d.png");
                    _strike700Images["ic_info"] = LoadImageFromAPI("Keyboard\\Strike700\\ic_info_d.png");
                }

            }
            catch (Exception ex)
            {
                // A load failure is written to the error log here, while the other two methods in
                // this file write to the program log.
                DataCenter._MainWindow.ErrorLogMessagePrint("預載 700 圖片失敗: " + ex.Message);
            }

            // 2. 指派到實體的 Image 控制項 (UI_Setting_Background)
            if (_strike700Images.ContainsKey("img_ID"))
                Image_img_ID.Source = Image_img_ID_1.Source = _strike700Images["img_ID"];

            // Each guarded assignment sets its control only if that key made it into the
            // dictionary. A chained assignment gives several controls the same BitmapImage
            // instance.
            if (_strike700Images.ContainsKey("img_key"))
                image_img_key.Source = _strike700Images["img_key"];

            if (_strike700Images.ContainsKey("ic_reset"))
                image_ic_reset.Source = image_ic_reset_1.Source = _strike700Images["ic_reset"];

            // img_FPS is assigned here and again below to img_FPS_Icon, so both controls show the
            // same image.
            if (_strike700Images.ContainsKey("img_FPS"))
                Image_img_FPS.Source = _strike700Images["img_FPS"];

            if (_strike700Images.ContainsKey("img_Rhythm"))
                Image_img_Rhythm.Source = _strike700Images["img_Rhythm"];

            if (_strike700Images.ContainsKey("img_Custom"))
                Image_img_Custom.Source = _strike700Images["img_Custom"];

            if (_strike700Images.ContainsKey("ic_keyboard_connecting"))
                Image_ic_keyboard_connecting.Source = _strike700Images["ic_keyboard_connecting"];

            // Both back buttons share the one ic_back image.
            if (_strike700Images.ContainsKey("ic_back"))
                Image_ic_back_1.Source = Image_ic_back_2.Source = _strike700Images["ic_back"];

            if (_strike700Images.ContainsKey("ic_add_macro"))
                Image_ic_add_macro.Source = _strike700Images["ic_add_macro"];
            if (_strike700Images.ContainsKey("ic_import"))
                Image_ic_import.Source = _strike700Images["ic_import"];
            if (_strike700Images.ContainsKey("ic_default"))
                Image_ic_default.Source = _strike700Images["ic_default"];

            // 底部分頁 Icon
            if (_strike700Images.ContainsKey("ic_Combo_Key"))
                Image_ic_Combo_Key.Source = _strike700Images["ic_Combo_Key"];
            if (_strike700Images.ContainsKey("ic_Macro"))
                Image_ic_Macro.Source = _strike700Images["ic_Macro"];
            if (_strike700Images.ContainsKey("ic_function"))
                Image_ic_function.Source = _strike700Images["ic_function"];
            if (_strike700Images.ContainsKey("ic_Disable"))
                Image_ic_Disable.Source = _strike700Images["ic_Disable"];
            if (_strike700Images.ContainsKey("ic_Snap_Key"))
                Image_ic_Snap_Key.Source = _strike700Images["ic_Snap_Key"];
            if (_strike700Images.ContainsKey("ic_DKS"))
                Image_ic_DKS.Source = _strike700Images["ic_DKS"];
            if (_strike700Images.ContainsKey("ic_MT"))
                Image_ic_MT.Source = _strike700Images["ic_MT"];
            if (_strike700Images.ContainsKey("ic_TGL"))
                Image_ic_TGL.Source = _strike700Images["ic_TGL"];

            // 壓力測試按鈕
            if (_strike700Images.ContainsKey("img_arrow_btn"))
            {
                // All ten arrow buttons of the pressure test receive the same image in one chained
                // assignment.
                Image_img_arrow_btn_1.Source = Image_img_arrow_btn_2.Source = Image_img_arrow_btn_3.Source = Image_img_arrow_btn_4.Source =
                Image_img_arrow_btn_5.Source = Image_img_arrow_btn_6.Source = Image_img_arrow_btn_7.Source = Image_img_arrow_btn_8.Source =
                    Image_img_arrow_btn_9.Source = Image_img_arrow_btn_10.Source = _strike700Images["img_arrow_btn"];
            }
            // The press pop-up image goes to two controls and the release pop-up image to four.
            if (_strike700Images.ContainsKey("img_Press_pop"))
                Image_img_Press_pop_1.Source = Image_img_Press_pop_2.Source = _strike700Images["img_Press_pop"];
            if (_strike700Images.ContainsKey("img_release_pop"))
                Image_img_release_pop_1.Source = Image_img_release_pop_2.Source = Image_img_release_pop_3.Source = Image_img_release_pop_4.Source = _strike700Images["img_release_pop"];

            // 自訂義FPS
            if (_strike700Images.ContainsKey("img_scale"))
            {
                // Both custom-FPS scale controls share the img_scale image.
                Image_img_scale_1.Source = Image_img_scale_2.Source = _strike700Images["img_scale"];
            }

            // 圖標切換
            if (_strike700Images.ContainsKey("ic_edit_nor"))
            {
                // Only the normal-state edit and menu icons are assigned here; the press and hover
                // entries stay in the dictionary for other code to swap in.
                img_ProfileEditIcon.Source = img_MacroNameEditIcon.Source = _strike700Images["ic_edit_nor"];
            }
            if (_strike700Images.ContainsKey("ic_menu_nor"))
            {
                img_MenuIcon.Source = _strike700Images["ic_menu_nor"];
            }
            if (_strike700Images.ContainsKey("img_FPS"))
            {
                img_FPS_Icon.Source = _strike700Images["img_FPS"];
            }
            if (_strike700Images.ContainsKey("img_Rhythm"))
            {
                img_Rhythm_Icon.Source = _strike700Images["img_Rhythm"];
            }
            if (_strike700Images.ContainsKey("img_start"))
            {
                // The record control starts with the img_start image; img_pause is loaded but not
                // assigned here.
                img_Record.Source = _strike700Images["img_start"];
            }

            // 壓力測試圖片
            if (_strike700Images.ContainsKey("img_press_release"))
            {
                // These keys were filled by whichever theme branch ran above, so these controls
                // show the light or the dark file for the same key name.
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

            // 磁軸設置
            if (_strike700Images.ContainsKey("img_700_Magnetic Switch_01"))
            {
                // Each magnetic switch image is shared by a pair of controls, the plain name and
                // the "_1" name.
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
            if (_strike700Images.ContainsKey("ic_info"))
            {
                // The six info icons all share the single theme-dependent ic_info image.
                img_InfoIcon_1.Source = img_InfoIcon_2.Source = img_InfoIcon_3.Source = img_InfoIcon_4.Source = img_InfoIcon_5.Source = img_InfoIcon_6.Source = _strike700Images["ic_info"];
            }
        }

        /// <summary>
        /// 切回選擇控制項按鈕點擊
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing clears every child of the main window's canvas, which removes this view if
            // it is hosted there. It also collapses the pop-up grid and sets DeviceType to
            // MainWindow.EnumDeviceType.Error.
            try
            {
                // With no main window the handler does nothing, so no exception is raised for that
                // case.
                if (DataCenter._MainWindow != null)
                {
                    // 清理介面與切換狀態 (回歸首頁)
                    DataCenter._MainWindow.Canvas_Main.Children.Clear();
                    DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                    // DeviceType is set only after the canvas and pop-up are cleared. If either
                    // step throws, DeviceType is left unchanged and the catch below logs the
                    // failure.
                    DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                }
            }
            catch (Exception ex)
            {
                // The null-conditional call skips logging when there is no main window. A missing
                // InnerException prints as an empty value rather than throwing.
                DataCenter._MainWindow?.ProgramLogMessagePrint(
                    $"\n\n\t[ ERROR ]\n" +
                    $"\tFunction : STRIKE700_Button_Close_Click\n" +
                    $"\tInnerException : {ex.InnerException?.ToString()}" + "\n" +
                    $"\tMessage : {ex.Message}" + "\n"
                );
            }
        }
        #endregion
    }
}
