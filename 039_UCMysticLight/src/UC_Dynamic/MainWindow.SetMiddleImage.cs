/*
 * Rebuilds the middle device illustration of the control for the selected LED part. Each call
 * first resets dozens of controls to a default layout, clears both device canvases and stops any
 * registry-polling loop left running by the mouse cases. It then picks a colour palette from the
 * current part and maps the incoming device key through DataCenter.List_FileUI_Define. A large
 * switch on the mapped key creates one illustration control, keeps it in its own field and adds it
 * to Canvas_DevicePanel; some cases also show extra buttons, set bRainbowSelect or start
 * background polling tasks. If nothing was added, a generic picture for the device type is used;
 * the first child is then resized and MiddleZoneState is told whether the sync-only path applied.
 */
namespace UC_Dynamic {
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// 設定Device圖片
        /// </summary>
        public void SetMiddleImage(string type, string main_device, int StartIndex) {
            // Every call starts from the same layout: the LED style label, its border and the
            // style combo box are shown at fixed margins, the device canvas is shown and the
            // customize controls are hidden. The two per-key keyboard cases below move and hide
            // these same elements, so only this reset puts them back when the user switches from
            // such a device to another one.
            this.tbxLEDStyle.Visibility = System.Windows.Visibility.Visible;
            // The default margins are 87,344 here and 87,404 for the combo box. The per-key cases
            // replace them with values such as 147,300, and nothing else in this method restores
            // them.
            this.Border_tbxLEDStyle.Margin = new System.Windows.Thickness(87d, 344d, 0, 0);
            this.ComboBox_Style.Visibility = System.Windows.Visibility.Visible;
            this.ComboBox_Style.Margin = new System.Windows.Thickness(87d, 404d, 0, 0);
            this.rectMainStyleLine.Visibility = System.Windows.Visibility.Visible;
            this.Border_tbxLEDStyle.Visibility = System.Windows.Visibility.Visible;
            this.Canvas_DevicePanel.Visibility = System.Windows.Visibility.Visible;
            this.Button_Customize.Visibility = System.Windows.Visibility.Collapsed;
            this.Customize_Tip.Visibility = System.Windows.Visibility.Collapsed;
            // Apply always starts enabled and visible; no case later in this method disables it.
            this.Button_Apply.IsEnabled = true;
            this.Button_Apply.Visibility = System.Windows.Visibility.Visible;
            // All per-key panels, grids and the per-key cancel button start collapsed. Only the
            // per-key keyboard cases and two mouse cases below show grid_PerKeySetting or
            // PerKey_Button_Cancel again, so every other device ends the call with them hidden.
            this.Border_tbDevice_PerKey.Visibility = System.Windows.Visibility.Collapsed;
            this.Canvas_PerKey_Customized_Title.Visibility = System.Windows.Visibility.Collapsed;
            this.rect_PerKeySplit.Visibility = System.Windows.Visibility.Collapsed;
            this.PerKey_Button_Cancel.Visibility = System.Windows.Visibility.Collapsed;
            this.grid_PerKeySetting_Basic.Visibility = System.Windows.Visibility.Collapsed;
            this.grid_PerKey_Customize_Introduction.Visibility = System.Windows.Visibility.Collapsed;
            this.Grid_PerKeyTool.Visibility = System.Windows.Visibility.Collapsed;
            this.grid_PerKeySetting_Advanced.Visibility = System.Windows.Visibility.Collapsed;
            this.grid_PerKeySetting.Visibility = System.Windows.Visibility.Collapsed;
            // Clearing both canvases detaches the previous illustration. This matters for the four
            // panels reused across calls (Panel_PerKey, Panel_4Zone, Panel_GK41 and
            // Panel_GK41_Side). A WPF element can have only one visual parent, so adding them
            // again later works only because this clear removed them first. It also means
            // Children.Count after the big switch counts only what this call added.
            this.Canvas_DevicePanel.Children.Clear();
            // The canvas is enabled again here because several desktop cases below disable it.
            // Without this reset the disabled state would carry over to the next device shown.
            this.Canvas_DevicePanel.IsEnabled = true;
            this.Canvas_DevicePanel_PerKey.Children.Clear();
            // This call uses the StartIndex argument, but the palette block below reads the
            // CurrentPartStartIndex field. The method does not check that the two refer to the
            // same part.
            SetAmbientLinkShow(MainData.CheckAmbientLinkSupportDevice(StartIndex));
            // The optional controls hidden from here on (OLED buttons, VGA buttons, SmartRGB, flip
            // check box, direction combo, the keyboard combo, the NXG radio group, the info border
            // and the glow-sync border and mask) are each turned on only by the cases that need
            // them. Any new optional control has to be hidden here too, or it stays visible after
            // a device change.
            ComboBox_Device_B926.Visibility = System.Windows.Visibility.Collapsed;
            CheckBox_Flip.Visibility = System.Windows.Visibility.Collapsed;
            Button_OLED.Visibility = System.Windows.Visibility.Collapsed;
            Button_OLED2.Visibility = System.Windows.Visibility.Collapsed;
            Button_OLED3.Visibility = System.Windows.Visibility.Collapsed;
            Button_VGA_OLED.Visibility = System.Windows.Visibility.Collapsed;
            Button_VGA_Persistence.Visibility = System.Windows.Visibility.Collapsed;
            Button_SmartRGB.Visibility = System.Windows.Visibility.Collapsed;
            Border_tbOLED.Visibility = System.Windows.Visibility.Collapsed;
            Border_tbOLED2.Visibility = System.Windows.Visibility.Collapsed;
            Border_tbOLED3.Visibility = System.Windows.Visibility.Collapsed;
            Border_tbVGA_OLED.Visibility = System.Windows.Visibility.Collapsed;
            Border_tbVGA_Persistence.Visibility = System.Windows.Visibility.Collapsed;
            Border_tbSmartRGB.Visibility = System.Windows.Visibility.Collapsed;
            canCycleNumber.Visibility = System.Windows.Visibility.Collapsed;
            Slider_FadeOut.Visibility = System.Windows.Visibility.Collapsed;
            canComboDirection.Visibility = System.Windows.Visibility.Collapsed;
            canGK30Combo.Visibility = System.Windows.Visibility.Collapsed;
            border_NXG.Visibility = System.Windows.Visibility.Collapsed;
            rdb_NXG_On.Visibility = System.Windows.Visibility.Collapsed;
            border_NXG_On.Visibility = System.Windows.Visibility.Collapsed;
            rdb_NXG_Off.Visibility = System.Windows.Visibility.Collapsed;
            border_NXG_Off.Visibility = System.Windows.Visibility.Collapsed;
            border_Info.Visibility = System.Windows.Visibility.Collapsed;
            Border_Monitor_GlowSync.Visibility = System.Windows.Visibility.Collapsed;
            MonitorGlowSyncMask.Visibility = System.Windows.Visibility.Collapsed;
            JargbV2_canCycleNumber.Visibility = System.Windows.Visibility.Collapsed;

            // Records whether any of the three registry polling loops started by the mouse cases
            // below was still running before the flags are cleared.
            bool bMonitorRunning = (bGM50HW_Monitor == true) ||
                                   (bGM11HW_Monitor == true) ||
                                   (bGM30HW_Monitor == true);

            // Each polling task loops only while its flag is true, so clearing all three ends any
            // loop from an earlier call. The matching mouse case below sets its own flag true
            // again before it starts a new task.
            bGM50HW_Monitor = false;
            bGM11HW_Monitor = false;
            bGM30HW_Monitor = false;

            // The polling loops sleep 100 ms on each pass. Waiting the same 100 ms here gives an
            // old loop time to see its cleared flag and stop before a new loop for the same
            // registry value can start. When no loop was running, the wait is skipped and the UI
            // thread is not held.
            if (bMonitorRunning) {
                System.Threading.Thread.Sleep(100);
            }

            // Translates the incoming device key into the key that picks the illustration. Each
            // List_FileUI_Define entry is a comma-separated pair, and the part after the comma is
            // compared with the device. For example, an entry "A,B" turns device "B" into "A". The
            // first match wins. With no match the device key is used unchanged. Every entry must
            // contain a comma, or pair[1] throws.
            string main_device_to_ui = main_device;
            foreach (var list_index in DataCenter.List_FileUI_Define) {
                var pair = list_index.Split(',');
                if (pair[1] == main_device_to_ui) {
                    main_device_to_ui = pair[0];
                    break;
                }
            }

            // The palette block indexes MainData.List_PartItem with CurrentPartStartIndex, so it
            // runs only when that field is 0 or more. At -1 both palettes keep the visibility they
            // had after the previous call. The branches are tested in order and only the first
            // true one runs.
            if (CurrentPartStartIndex > -1) {
                // SiO6795 只複寫ColorPalette
                if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.SIO6795 &&
                    MainData.List_PartItem[CurrentPartStartIndex].DeviceName[0] == EnumDeviceName.MB_Gaming_LED) {
                    // Only the first entries of Chipest and DeviceName are tested. When both
                    // match, the standard palette is hidden and ColorPalette2 is shown with its
                    // rainbow block off and colour type 0.
                    ColorPalette.Visibility = System.Windows.Visibility.Collapsed;
                    ColorPalette2.Visibility = System.Windows.Visibility.Visible;
                    ColorPalette2.ShowRainbowBlock(false);
                    ColorPalette2.SetColorType(0);
                }
                else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D50" ||
                         MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D11" ||
                         MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B30") {
                    // These three keys get the same ColorPalette2 setup as the branch above:
                    // rainbow block off and colour type 0. The device switch below has a case for
                    // one of these keys that turns the rainbow block back on after this point.
                    ColorPalette.Visibility = System.Windows.Visibility.Collapsed;
                    ColorPalette2.Visibility = System.Windows.Visibility.Visible;
                    ColorPalette2.ShowRainbowBlock(false);
                    ColorPalette2.SetColorType(0);
                }
                else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D2E") {
                    // Colour type 1 is set, but unlike the branches above ShowRainbowBlock is not
                    // called. The rainbow block therefore keeps whatever state an earlier call
                    // left it in.
                    ColorPalette.Visibility = System.Windows.Visibility.Collapsed;
                    ColorPalette2.Visibility = System.Windows.Visibility.Visible;
                    ColorPalette2.SetColorType(1);
                }
                else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B41" &&
                         MainData.List_PartItem[CurrentPartStartIndex].ShowName == Multimedia.GK41_ShowName_Side) {
                    // Type 2 applies only when the part's ShowName equals
                    // Multimedia.GK41_ShowName_Side. The same key with any other ShowName falls
                    // through to the last branch and gets the standard palette.
                    ColorPalette.Visibility = System.Windows.Visibility.Collapsed;
                    ColorPalette2.Visibility = System.Windows.Visibility.Visible;
                    ColorPalette2.SetColorType(2);
                }
                else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_1462&PID_1565" ||
                         MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_1462&PID_1601") {
                    // Both palettes are hidden for these two keys. They are also the two per-key
                    // cases in the device switch that build their own setting grid.
                    ColorPalette.Visibility = System.Windows.Visibility.Collapsed;
                    ColorPalette2.Visibility = System.Windows.Visibility.Collapsed;
                }
                else {
                    // Any part not matched above shows the standard ColorPalette and hides
                    // ColorPalette2.
                    ColorPalette2.Visibility = System.Windows.Visibility.Collapsed;
                    ColorPalette.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // 單獨設置初始的Checkbox
            bRainbowSelect = false;
            // This flag and bRainbowSelect start false on every call. Device cases below set
            // bRainbowSelect to true where needed, but nothing in this method sets
            // bDirectionSelect back to true, so it is false when the call ends.
            bDirectionSelect = false;
            // bonlyLED becomes true only when type is not one of the listed style buttons and
            // AllSync is checked. It later decides whether the default case draws a sync picture,
            // and it is passed to MiddleZoneState.
            bool bonlyLED = false;
            // The listed type strings do nothing in this switch. Any other value, including an
            // unknown one, goes to default.
            switch (type) {
                case "Style_Button_MB":
                case "Style_Button_SPB":
                case "Style_Button_VGA":
                case "Style_Button_SLI":
                case "Style_Button_SSD":
                case "Style_Button_DRAM":
                case "Style_Button_KeyBoard":
                case "Style_Button_Mouse":
                case "Style_Button_Earphone":
                case "Style_Button_Fan":
                case "Style_Button_Mousemat":
                case "Style_Button_EarphoneStand":
                case "Style_Button_Monitor":
                case "Style_Button_HUB":
                case "Style_Button_USBDevice":
                case "Style_Button_NB":
                case "Style_Button_Router":
                    break;

                default:
                    // IsChecked is a nullable bool, so comparing it with true treats an
                    // indeterminate (null) state the same as unchecked.
                    if (AllSync.IsChecked == true) {
                        bonlyLED = true;
                        // This runs after the palette block, so for unlisted types with AllSync
                        // checked it overrides that block's choice and always shows the standard
                        // palette.
                        ColorPalette2.Visibility = System.Windows.Visibility.Collapsed;
                        ColorPalette.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;

            }
            // 開始設置
            if (type == "Style_Button_SLI") {
                // An SLI panel is added only when CurrentPartStartIndex is valid and the first
                // Chipest entry is NV2 or NV. In any other case the canvas stays empty, and
                // because the fallback switch after this block has no SLI case, the canvas stays
                // empty to the end.
                if (CurrentPartStartIndex > -1) {

                    if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NV2) {
                        // The 1208 by 1005 size set here is replaced at the end of the method,
                        // where the first child of the freshly cleared canvas is resized to 1360
                        // by 800.
                        Panel_SLI = new UC_Dynamic.Animation_VGA.UC_Panel_SLI();
                        Panel_SLI.Width = 1208;
                        Panel_SLI.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_SLI);
                    }
                    else if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NV) {
                        Panel_SLI1 = new UC_Dynamic.Animation_VGA.UC_Panel_SLI1();
                        Panel_SLI1.Width = 1208;
                        Panel_SLI1.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_SLI1);
                    }
                }
            }
            else {
                // In most cases a new illustration control is created, kept in its own field and
                // added as the only child of Canvas_DevicePanel. Keys are matched exactly and
                // case-sensitively. A key with no case goes to default, which draws something only
                // on the sync-only path; otherwise the per-type fallback after this switch
                // supplies a picture.
                switch (main_device_to_ui) {
                    // X299
                    case "X299 GAMING M7 ACK":
                        // A typical case: one panel, no callbacks, no size change and
                        // bRainbowSelect left false.
                        Panel_7A90_1 = new UC_Dynamic.Animation_MB.UC_Panel_7A90_1();
                        Canvas_DevicePanel.Children.Add(Panel_7A90_1);
                        break;
                    case "X299 XPOWER GAMING AC":
                        Panel_7A91_1 = new UC_Dynamic.Animation_MB.UC_Panel_7A91_1();
                        // Shifts the panel 100 units right inside the canvas. Most cases leave
                        // Canvas.Left unset, so their panels sit at the canvas origin.
                        System.Windows.Controls.Canvas.SetLeft(Panel_7A91_1, 100);
                        Canvas_DevicePanel.Children.Add(Panel_7A91_1);
                        break;
                    case "X299 SLI PLUS":
                        Panel_7A93_1 = new UC_Dynamic.Animation_MB.UC_Panel_7A93_1();
                        Canvas_DevicePanel.Children.Add(Panel_7A93_1);
                        break;
                    case "X299-S01":
                    case "X299 RAIDER":
                        // Both keys above share this case and therefore get the same panel type
                        // and field.
                        Panel_7A94_1 = new UC_Dynamic.Animation_MB.UC_Panel_7A94_1();
                        Canvas_DevicePanel.Children.Add(Panel_7A94_1);
                        break;
                    case "MS-7A94_2":
                        Panel_7A94_2 = new UC_Dynamic.Animation_MB.UC_Panel_7A94_2();
                        Canvas_DevicePanel.Children.Add(Panel_7A94_2);
                        break;
                    case "X299 GAMING PRO CARBON":
                    case "X299 GAMING PRO CARBON AC":
                        Panel_7A95_1 = new UC_Dynamic.Animation_MB.UC_Panel_7A95_1();
                        Canvas_DevicePanel.Children.Add(Panel_7A95_1);
                        break;
                    case "X299M-A PRO":
                        Panel_7B40_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B40_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B40_1);
                        break;
                    case "X299 TOMAHAWK":
                    case "X299 TOMAHAWK AC":
                        Panel_7B05_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B05_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B05_1);
                        break;
                    case "X299 TOMAHAWK ARCTIC":
                    case "X299 TOMAHAWK ARCTIC AC":
                        Panel_7B05_2 = new UC_Dynamic.Animation_MB.UC_Panel_7B05_2();
                        Canvas_DevicePanel.Children.Add(Panel_7B05_2);
                        break;
                    case "X299M GAMING PRO CARBON AC":
                        Panel_7B06_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B06_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B06_1);
                        break;
                    case "MS-7C06_1":
                        Panel_7C06_1_X299 = new UC_Dynamic.Animation_MB.UC_Panel_7C06_1_X299();
                        // Subscribing ImageMouseEnter, ImageMouseLeave and ImageChecked lets this
                        // panel report hover and check events from its parts back to the window.
                        // Only cases that add all three subscriptions get this behaviour; most
                        // panels in this switch are created without them. Each call creates a new
                        // panel, so the subscriptions are attached to this instance only.
                        Panel_7C06_1_X299.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C06_1_X299.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C06_1_X299.CheckedCallback += ImageChecked;
                        // This size lasts only until the end of the method, where the first canvas
                        // child is resized to 1360 by 800.
                        Panel_7C06_1_X299.Width = 1208;
                        Panel_7C06_1_X299.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C06_1_X299);
                        break;
                    case "MS-7C05_1":
                        Panel_7C05_1_X299M = new UC_Dynamic.Animation_MB.UC_Panel_7C05_1_X299M();
                        Panel_7C05_1_X299M.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C05_1_X299M.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C05_1_X299M.CheckedCallback += ImageChecked;
                        Panel_7C05_1_X299M.Width = 1208;
                        Panel_7C05_1_X299M.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C05_1_X299M);
                        break;
                    case "MS-7B94_1":
                        // bRainbowSelect is set before the panel is chosen, so both MKT variants
                        // below leave it true.
                        bRainbowSelect = true;
                        // Two illustrations exist for this board key. PlatformInfo.MKT is compared
                        // as a whole, case-sensitive string, and any other value, including an
                        // empty one, gets the plain variant.
                        if (DataCenter.PlatformInfo.MKT == "X299 PRO 10G") {
                            Panel_7B94_1_X299_10G = new UC_Dynamic.Animation_MB.UC_Panel_7B94_1_X299_10G();
                            Canvas_DevicePanel.Children.Add(Panel_7B94_1_X299_10G);
                        }
                        else {
                            Panel_7B94_1_X299 = new UC_Dynamic.Animation_MB.UC_Panel_7B94_1_X299();
                            Canvas_DevicePanel.Children.Add(Panel_7B94_1_X299);
                        }
                        break;
                    case "MS-7B96_1":
                        bRainbowSelect = true;
                        Panel_7B96_1_X299 = new UC_Dynamic.Animation_MB.UC_Panel_7B96_1_X299();
                        Canvas_DevicePanel.Children.Add(Panel_7B96_1_X299);
                        break;

                    // 100 / 200 系列
                    case "Z170A MPOWER GAMING TITANIUM":
                        // From here the older desktop board keys each add one panel with no
                        // callbacks and no size change, and bRainbowSelect stays false from the
                        // reset.
                        Panel_7A16_1_Z170 = new UC_Dynamic.Animation_MB.UC_Panel_7A16_1_Z170();
                        Canvas_DevicePanel.Children.Add(Panel_7A16_1_Z170);
                        break;
                    case "B150M MORTAR ARCTIC":
                        Panel_7A45_1_B150M = new UC_Dynamic.Animation_MB.UC_Panel_7A45_1_B150M();
                        Canvas_DevicePanel.Children.Add(Panel_7A45_1_B150M);
                        break;
                    case "H110M GRENADE":
                        Panel_7A82_1_H110M = new UC_Dynamic.Animation_MB.UC_Panel_7A82_1_H110M();
                        Canvas_DevicePanel.Children.Add(Panel_7A82_1_H110M);
                        break;
                    case "Z170A TOMAHAWK":
                        Panel_7970_1_Z170A = new UC_Dynamic.Animation_MB.UC_Panel_7970_1_Z170A();
                        Canvas_DevicePanel.Children.Add(Panel_7970_1_Z170A);
                        break;
                    case "Z170A TOMAHAWK AC":
                        Panel_7970_2_Z170A = new UC_Dynamic.Animation_MB.UC_Panel_7970_2_Z170A();
                        Canvas_DevicePanel.Children.Add(Panel_7970_2_Z170A);
                        break;
                    case "B150M NIGHT ELF":
                        Panel_7979_1_B150M = new UC_Dynamic.Animation_MB.UC_Panel_7979_1_B150M();
                        Canvas_DevicePanel.Children.Add(Panel_7979_1_B150M);
                        break;
                    case "B150M BAZ00KA D3":
                        Panel_7982_1_B150M = new UC_Dynamic.Animation_MB.UC_Panel_7982_1_B150M();
                        Canvas_DevicePanel.Children.Add(Panel_7982_1_B150M);
                        break;
                    case "B150M GAMING PRO":
                        Panel_7994_1_B150M = new UC_Dynamic.Animation_MB.UC_Panel_7994_1_B150M();
                        Canvas_DevicePanel.Children.Add(Panel_7994_1_B150M);
                        break;
                    case "H110M GAMING":
                        Panel_7994_1_H110M = new UC_Dynamic.Animation_MB.UC_Panel_7994_1_H110M();
                        Canvas_DevicePanel.Children.Add(Panel_7994_1_H110M);
                        break;
                    case "Z170A GAMING PRO":
                        Panel_7984_1_Z170A = new UC_Dynamic.Animation_MB.UC_Panel_7984_1_Z170A();
                        Canvas_DevicePanel.Children.Add(Panel_7984_1_Z170A);
                        break;
                    case "Z270 SLI PLUS":
                        Panel_7A59_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A59_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A59_1_Z270);
                        break;
                    case "Z270 KRAIT GAMING":
                        Panel_7A59_2_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A59_2_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A59_2_Z270);
                        break;
                    case "B250I GAMING PRO AC":
                        Panel_7A67_1_B250I = new UC_Dynamic.Animation_MB.UC_Panel_7A67_1_B250I();
                        Canvas_DevicePanel.Children.Add(Panel_7A67_1_B250I);
                        break;
                    case "H270I GAMING PRO AC":
                        Panel_7A67_1_H270I = new UC_Dynamic.Animation_MB.UC_Panel_7A67_1_H270I();
                        Canvas_DevicePanel.Children.Add(Panel_7A67_1_H270I);
                        break;
                    case "B250M PRO-VDH":
                        Panel_7A70_1_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A70_1_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A70_1_B250M);
                        break;
                    case "B250M BAZOOKA":
                        Panel_7A70_2_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A70_2_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A70_2_B250M);
                        break;
                    case "H270M BAZOOKA":
                        Panel_7A70_2_H270M = new UC_Dynamic.Animation_MB.UC_Panel_7A70_2_H270M();
                        Canvas_DevicePanel.Children.Add(Panel_7A70_2_H270M);
                        break;
                    case "B250 PC MATE":
                        Panel_7A72_1_B250 = new UC_Dynamic.Animation_MB.UC_Panel_7A72_1_B250();
                        Canvas_DevicePanel.Children.Add(Panel_7A72_1_B250);
                        break;
                    case "Z270 PC MATE":
                        Panel_7A72_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A72_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A72_1_Z270);
                        break;
                    case "B250M PRO-VH":
                        Panel_7A74_1_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A74_1_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A74_1_B250M);
                        break;
                    case "Z270 CAMO SQUAD":
                        Panel_7A68_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A68_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A68_1_Z270);
                        break;
                    case "Z270 TOMAHAWK":
                        Panel_7A68_2_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A68_2_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A68_2_Z270);
                        break;
                    case "H270 TOMAHAWK ARCTIC":
                        Panel_7A68_1_H270 = new UC_Dynamic.Animation_MB.UC_Panel_7A68_1_H270();
                        Canvas_DevicePanel.Children.Add(Panel_7A68_1_H270);
                        break;
                    case "B250 KRAIT GAMING":
                        Panel_7A68_1_B250 = new UC_Dynamic.Animation_MB.UC_Panel_7A68_1_B250();
                        Canvas_DevicePanel.Children.Add(Panel_7A68_1_B250);
                        break;
                    case "Z270 GAMING M7":
                        Panel_7A57_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A57_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A57_1_Z270);
                        break;
                    case "Z270 MPOWER GAMING TITANIUM":
                        Panel_7A57_2_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A57_2_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A57_2_Z270);
                        break;
                    case "Z270 XPOWER GAMING TITANIUM":
                        Panel_7A58_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A58_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A58_1_Z270);
                        break;
                    case "Z270 GAMING M3":
                        Panel_7A62_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A62_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A62_1_Z270);
                        break;
                    case "H270 GAMING M3":
                        Panel_7A62_1_H270 = new UC_Dynamic.Animation_MB.UC_Panel_7A62_1_H270();
                        Canvas_DevicePanel.Children.Add(Panel_7A62_1_H270);
                        break;
                    case "B250 GAMING M3":
                        Panel_7A62_1_B250 = new UC_Dynamic.Animation_MB.UC_Panel_7A62_1_B250();
                        Canvas_DevicePanel.Children.Add(Panel_7A62_1_B250);
                        break;
                    case "Z270 GAMING M5":
                        Panel_7A78_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A78_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A78_1_Z270);
                        break;
                    case "Z270 GAMING M6 AC":
                        Panel_7A78_2_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A78_2_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A78_2_Z270);
                        break;
                    case "Z270 GAMING PRO CARBON":
                        Panel_7A63_1_Z270 = new UC_Dynamic.Animation_MB.UC_Panel_7A63_1_Z270();
                        Canvas_DevicePanel.Children.Add(Panel_7A63_1_Z270);
                        break;
                    case "H270 GAMING PRO CARBON":
                        Panel_7A64_1_H270 = new UC_Dynamic.Animation_MB.UC_Panel_7A64_1_H270();
                        Canvas_DevicePanel.Children.Add(Panel_7A64_1_H270);
                        break;
                    case "B250 GAMING PRO CARBON":
                        Panel_7A64_1_B250 = new UC_Dynamic.Animation_MB.UC_Panel_7A64_1_B250();
                        Canvas_DevicePanel.Children.Add(Panel_7A64_1_B250);
                        break;
                    case "B250M GAMING PRO":
                        Panel_7A65_1_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A65_1_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A65_1_B250M);
                        break;
                    case "B250M MORTAR":
                        Panel_7A69_1_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A69_1_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A69_1_B250M);
                        break;
                    case "Z270M MORTAR":
                        Panel_7A69_1_Z270M = new UC_Dynamic.Animation_MB.UC_Panel_7A69_1_Z270M();
                        Canvas_DevicePanel.Children.Add(Panel_7A69_1_Z270M);
                        break;
                    case "H270M MORTAR ARCTIC":
                        Panel_7A69_1_H270M = new UC_Dynamic.Animation_MB.UC_Panel_7A69_1_H270M();
                        Canvas_DevicePanel.Children.Add(Panel_7A69_1_H270M);
                        break;
                    case "B250M MORTAR ARCTIC":
                        Panel_7A69_2_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A69_2_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A69_2_B250M);
                        break;
                    case "B250M BAZOOKA PLUS":
                        Panel_7A79_1_B250M = new UC_Dynamic.Animation_MB.UC_Panel_7A79_1_B250M();
                        Canvas_DevicePanel.Children.Add(Panel_7A79_1_B250M);
                        break;

                    // Z370
                    case "Z370 PC PRO":
                        // The keys in this group follow the same pattern: one panel per key,
                        // default size and position, and no rainbow flag.
                        Panel_7B49_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B49_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B49_1);
                        break;
                    case "Z370 GAMING PLUS":
                        Panel_7B61_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B61_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B61_1);
                        break;
                    case "Z370M MORTAR":
                        Panel_7B54_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B54_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B54_1);
                        break;
                    case "Z370M GAMING PRO AC":
                        Panel_7B44_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B44_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B44_1);
                        break;
                    case "Z370-S01":
                        Panel_7B48_1S = new UC_Dynamic.Animation_MB.UC_Panel_7B48_1S();
                        Canvas_DevicePanel.Children.Add(Panel_7B48_1S);
                        break;
                    case "Z370-A PRO":
                        Panel_7B48_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B48_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B48_1);
                        break;
                    case "Z370-OC PRO":
                        Panel_7B48_1OC = new UC_Dynamic.Animation_MB.UC_Panel_7B48_1OC();
                        Canvas_DevicePanel.Children.Add(Panel_7B48_1OC);
                        break;
                    case "Z370 OC GAMING":
                        Panel_7B73_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B73_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B73_1);
                        break;
                    case "Z270 GODLIKE GAMING PRO CARBON":
                    case "Z370 GODLIKE GAMING":
                        // Two keys share this case and this panel type.
                        Panel_7A98_1 = new UC_Dynamic.Animation_MB.UC_Panel_7A98_1();
                        Canvas_DevicePanel.Children.Add(Panel_7A98_1);
                        break;
                    case "Z370 GAMING M5":
                        Panel_7B58_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B58_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B58_1);
                        break;
                    case "Z370 KRAIT GAMING":
                        Panel_7B46_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B46_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B46_1);
                        break;
                    case "Z370 SLI PLUS":
                        Panel_7B46_2 = new UC_Dynamic.Animation_MB.UC_Panel_7B46_2();
                        Canvas_DevicePanel.Children.Add(Panel_7B46_2);
                        break;
                    case "Z370 TOMAHAWK":
                        Panel_7B47_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B47_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B47_1);
                        break;
                    case "Z370 GAMING CARBON":
                        Panel_7B45_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B45_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B45_1);
                        break;
                    case "Z370 GAMING PRO CARBON":
                    case "Z370 GAMING PRO CARBON AC":
                        Panel_7B45_2 = new UC_Dynamic.Animation_MB.UC_Panel_7B45_2();
                        // This panel subscribes the three image callbacks but keeps its default
                        // size, unlike the other callback cases that also set 1208 by 1005.
                        Panel_7B45_2.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B45_2.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B45_2.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7B45_2);
                        break;
                    case "Z370I GAMING PRO CARBON AC":
                        Panel_7B43_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B43_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B43_1);
                        break;

                    // X399
                    case "X399 GAMING PRO CARBON AC":
                        // These keys again use one plain panel each and leave bRainbowSelect
                        // false.
                        Panel_7B09_1 = new UC_Dynamic.Animation_MB.UC_Panel_7B09_1();
                        Canvas_DevicePanel.Children.Add(Panel_7B09_1);
                        break;
                    case "X399 SLI PLUS":
                        Panel_7B09_2 = new UC_Dynamic.Animation_MB.UC_Panel_7B09_2();
                        Canvas_DevicePanel.Children.Add(Panel_7B09_2);
                        break;
                    case "MS-7B92_1":
                        Panel_7B92_1_X399 = new UC_Dynamic.Animation_MB.UC_Panel_7B92_1_X399();
                        Panel_7B92_1_X399.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B92_1_X399.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B92_1_X399.CheckedCallback += ImageChecked;
                        // This case combines the three callbacks with the same 100-unit left shift
                        // used earlier, so its panel is both interactive and offset.
                        System.Windows.Controls.Canvas.SetLeft(Panel_7B92_1_X399, 100);
                        Canvas_DevicePanel.Children.Add(Panel_7B92_1_X399);
                        break;

                    // 桌機
                    case "B360 Gaming Infinite A":
                    case "B365 Gaming Infinite A 9":
                    case "H310 Gaming Infinite":
                        // All three keys share one panel type. The 1392 by 1156 size set below is
                        // overridden by the final 1360 by 800 resize.
                        Panel_B915_1 = new UC_Dynamic.Animation_MB.UC_Panel_B915_1();
                        Panel_B915_1.Width = 1392;
                        Panel_B915_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B915_1);
                        break;
                    case "MAG H410 Infinite":
                        // Unlike the other cases in this group, this key turns bRainbowSelect on.
                        bRainbowSelect = true;
                        Panel_B915_H410 = new UC_Dynamic.Animation_MB.UC_Panel_B915_H410();
                        Canvas_DevicePanel.Children.Add(Panel_B915_H410);
                        break;
                    case "Z370 Gaming Infinite X":
                    case "Z390 Gaming Infinite X Plus 9":
                        Panel_B916_1 = new UC_Dynamic.Animation_MB.UC_Panel_B916_1();
                        Panel_B916_1.Width = 1392;
                        Panel_B916_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B916_1);
                        break;
                    case "MEG Z490 Infinite X":
                    case "MEG Z590 Infinite X":
                        bRainbowSelect = true;
                        Panel_B916_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_B916_Z490();
                        Panel_B916_Z490.Width = 1278;
                        Panel_B916_Z490.Height = 1064;
                        Canvas_DevicePanel.Children.Add(Panel_B916_Z490);
                        break;
                    case "Z370 Gaming Aegis Ti3":
                    case "Z270 Gaming Aegis Ti3":
                        Panel_B917_1 = new UC_Dynamic.Animation_MB.UC_Panel_B917_1();
                        Panel_B917_1.Width = 1392;
                        Panel_B917_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B917_1);
                        break;
                    case "B360 Gaming Aegis 3 8":
                        Panel_B918_1 = new UC_Dynamic.Animation_MB.UC_Panel_B918_1();
                        Panel_B918_1.Width = 1392;
                        Panel_B918_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B918_1);
                        break;
                    case "H310 Gaming Nightblade MI3 8":
                        Panel_B919_1 = new UC_Dynamic.Animation_MB.UC_Panel_B919_1();
                        Panel_B919_1.Width = 1392;
                        Panel_B919_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B919_1);
                        break;
                    case "H310 Gaming Trident3":
                    case "MPG H410 Trident 3":
                    case "MPG H510 Trident 3":
                    case "MPG H610 Trident 3":
                    case "MPG H610 Trident 3 13":
                        // Unlike the cases that pass main_device_to_ui, this constructor gets the
                        // original main_device, which is the key as it arrived before the
                        // List_FileUI_Define translation. The five keys sharing this case
                        // therefore reach the panel unmapped.
                        Panel_B920_1 = new UC_Dynamic.Animation_MB.UC_Panel_B920_1(main_device);
                        Panel_B920_1.Width = 1392;
                        Panel_B920_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B920_1);
                        break;
                    case "Trident X":
                    case "Trident X Plus":
                    case "Trident A Plus":
                    case "Trident X 10":
                        // The device canvas is disabled for these keys, so the panel gets no mouse
                        // input. The reset near the top enables it again on the next call.
                        Canvas_DevicePanel.IsEnabled = false;
                        Panel_B926_1 = new UC_Dynamic.Animation_MB.UC_Panel_B926_1();
                        Panel_B926_1.Width = 1392;
                        Panel_B926_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B926_1);
                        break;
                    case "Trident A 10":
                        // Same disabled canvas as the case above, with a different panel type.
                        Canvas_DevicePanel.IsEnabled = false;
                        Panel_B926_B460 = new UC_Dynamic.Animation_MB.UC_Panel_B926_B460();
                        Panel_B926_B460.Width = 1392;
                        Panel_B926_B460.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B926_B460);
                        break;
                    case "Trident A":
                        // Also disabled, again with its own panel type and field.
                        Canvas_DevicePanel.IsEnabled = false;
                        Panel_B926_1_B360 = new UC_Dynamic.Animation_MB.UC_Panel_B926_1_B360();
                        Panel_B926_1_B360.Width = 1392;
                        Panel_B926_1_B360.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B926_1_B360);
                        break;
                    case "H310 Gaming Infinite S":
                    case "MAG H410 Infinite S":
                        Panel_B928_1 = new UC_Dynamic.Animation_MB.UC_Panel_B928_1();
                        Panel_B928_1.Width = 1392;
                        Panel_B928_1.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_B928_1);
                        break;
                    case "Z390 Prestige P100":
                    case "B360 Prestige P100A":
                    case "Z490 Creator P100X":
                    case "Creator B460 P100A":
                    case "Creator Z590 P100X":
                    case "Creator B560 P100A":
                        // Six keys share this panel. The next case uses a second panel type for
                        // three further keys.
                        Panel_B929_1 = new UC_Dynamic.Animation_MB.UC_Panel_B929_1();
                        Canvas_DevicePanel.Children.Add(Panel_B929_1);
                        break;
                    case "Creator Z690 P100X":
                    case "Creator B660 P100A":
                    case "Creator B760 P100A":
                        Panel_B929_2 = new UC_Dynamic.Animation_MB.UC_Panel_B929_2();
                        Canvas_DevicePanel.Children.Add(Panel_B929_2);
                        break;
                    case "MEG Z490 Aegis Ti5":
                    case "MEG Z590 Aegis Ti5":
                    case "MEG Z690 Aegis Ti5":
                    case "MEG Z790 Aegis Ti5":
                        bRainbowSelect = true;
                        // All four keys share one panel type and turn bRainbowSelect on.
                        Panel_B931_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_B931_Z490();
                        Canvas_DevicePanel.Children.Add(Panel_B931_Z490);
                        break;
                    case "MEG Z790 Trident X2":
                        bRainbowSelect = true;
                        // The field is named Panel_B922_1, but it holds a UC_Panel_B922_Z790
                        // instance, so that field's declared type must accept this class.
                        Panel_B922_1 = new UC_Dynamic.Animation_MB.UC_Panel_B922_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_B922_1);
                        break;
                    case "Creator B560 P50":
                    case "Creator H610 P50":
                    case "Creator H610 P50 13":
                        // Three keys share this panel; bRainbowSelect stays false.
                        Panel_B937_1 = new UC_Dynamic.Animation_MB.UC_Panel_B937_1();
                        Canvas_DevicePanel.Children.Add(Panel_B937_1);
                        break;
                    case "MAG B300 Trident S":
                        Panel_B936_1 = new UC_Dynamic.Animation_MB.UC_Panel_B936_1();
                        Canvas_DevicePanel.Children.Add(Panel_B936_1);
                        break;

                    // 300 系列
                    case "MS-7B22_2":
                        // Cases named by board code start here. Some of them pick a variant by
                        // PlatformInfo.MKT below.
                        Panel_7B22_2_H370 = new UC_Dynamic.Animation_MB.UC_Panel_7B22_2_H370();
                        Canvas_DevicePanel.Children.Add(Panel_7B22_2_H370);
                        break;
                    case "MS-7B22_3":
                        Panel_7B22_3_B360 = new UC_Dynamic.Animation_MB.UC_Panel_7B22_3_B360();
                        Canvas_DevicePanel.Children.Add(Panel_7B22_3_B360);
                        break;
                    case "MS-7B53_1":
                        // Nested switch on MKT: two MKT values share the first variant, one gets
                        // the second, and any other value, including an empty string, gets the
                        // default panel. Each break here leaves only this inner switch; the outer
                        // case ends at its own break below.
                        switch (DataCenter.PlatformInfo.MKT) {
                            case "B360M PRO-VH":
                            case "B360M FIRE":
                                Panel_7B53_1_B360M_VH = new UC_Dynamic.Animation_MB.UC_Panel_7B53_1_B360M_VH();
                                Canvas_DevicePanel.Children.Add(Panel_7B53_1_B360M_VH);
                                break;
                            case "B360M WIND":
                                Panel_7B53_1_B360M_WIND = new UC_Dynamic.Animation_MB.UC_Panel_7B53_1_B360M_WIND();
                                Canvas_DevicePanel.Children.Add(Panel_7B53_1_B360M_WIND);
                                break;
                            default:
                                Panel_7B53_1_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B53_1_B360M();
                                Canvas_DevicePanel.Children.Add(Panel_7B53_1_B360M);
                                break;
                        }
                        break;
                    case "MS-7B75_1":
                        Panel_7B75_1_H310M = new UC_Dynamic.Animation_MB.UC_Panel_7B75_1_H310M();
                        Canvas_DevicePanel.Children.Add(Panel_7B75_1_H310M);
                        break;
                    case "MS-7B28_1":
                        Panel_7B28_1_H310 = new UC_Dynamic.Animation_MB.UC_Panel_7B28_1_H310();
                        Canvas_DevicePanel.Children.Add(Panel_7B28_1_H310);
                        break;
                    case "MS-7B28_3":
                        Panel_7B28_3_H310 = new UC_Dynamic.Animation_MB.UC_Panel_7B28_3_H310();
                        Canvas_DevicePanel.Children.Add(Panel_7B28_3_H310);
                        break;
                    case "MS-7B23_1":
                        Panel_7B23_1_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B23_1_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B23_1_B360M);
                        break;
                    case "MS-7B23_2":
                        Panel_7B23_2_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B23_2_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B23_2_B360M);
                        break;
                    case "MS-7B23_3":
                        Panel_7B23_3_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B23_3_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B23_3_B360M);
                        break;
                    case "MS-7B24_1":
                        Panel_7B24_1_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B24_1_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B24_1_B360M);
                        break;
                    case "MS-7B24_2":
                        Panel_7B24_2_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B24_2_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B24_2_B360M);
                        break;
                    case "MS-7B33_1":
                        // Same pattern with three variants: the first two match a single MKT each,
                        // the third matches either of two values, and everything else falls to the
                        // default panel.
                        switch (DataCenter.PlatformInfo.MKT) {
                            case "H310M PRO-VD":
                                Panel_7B33_1_H310M_VD = new UC_Dynamic.Animation_MB.UC_Panel_7B33_1_H310M_VD();
                                Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M_VD);
                                break;
                            case "H310M PRO-D":
                                Panel_7B33_1_H310M_D = new UC_Dynamic.Animation_MB.UC_Panel_7B33_1_H310M_D();
                                Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M_D);
                                break;
                            case "H310M NANO":
                            case "H310M WIND":
                                Panel_7B33_1_H310M_NANO = new UC_Dynamic.Animation_MB.UC_Panel_7B33_1_H310M_NANO();
                                Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M_NANO);
                                break;
                            default:
                                Panel_7B33_1_H310M = new UC_Dynamic.Animation_MB.UC_Panel_7B33_1_H310M();
                                Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M);
                                break;
                        }
                        break;
                    case "MS-7B19_1":
                        Panel_7B19_1_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B19_1_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B19_1_B360M);
                        break;
                    case "MS-7B30_1":
                        Panel_7B30_1_B360M = new UC_Dynamic.Animation_MB.UC_Panel_7B30_1_B360M();
                        Canvas_DevicePanel.Children.Add(Panel_7B30_1_B360M);
                        break;
                    case "MS-7B27_1":
                        Panel_7B27_1_H310M = new UC_Dynamic.Animation_MB.UC_Panel_7B27_1_H310M();
                        Canvas_DevicePanel.Children.Add(Panel_7B27_1_H310M);
                        break;
                    case "MS-7B31_1":
                        Panel_7B31_1_B360I = new UC_Dynamic.Animation_MB.UC_Panel_7B31_1_B360I();
                        Canvas_DevicePanel.Children.Add(Panel_7B31_1_B360I);
                        break;
                    case "MS-7B51_1":
                        Panel_7B51_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B51_1_Z390();
                        Canvas_DevicePanel.Children.Add(Panel_7B51_1_Z390);
                        break;
                    case "MS-7B98_1":
                        Panel_7B98_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B98_1_Z390();
                        Canvas_DevicePanel.Children.Add(Panel_7B98_1_Z390);
                        break;
                    case "MS-7C22_1":
                        Panel_7C22_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7C22_1_Z390();
                        Canvas_DevicePanel.Children.Add(Panel_7C22_1_Z390);
                        break;
                    case "MS-7C24_1":
                        Panel_7C24_1_Z390M = new UC_Dynamic.Animation_MB.UC_Panel_7C24_1_Z390M();
                        Canvas_DevicePanel.Children.Add(Panel_7C24_1_Z390M);
                        break;
                    case "MS-7C00_1":
                        Panel_7C00_1_Z390M = new UC_Dynamic.Animation_MB.UC_Panel_7C00_1_Z390M();
                        Canvas_DevicePanel.Children.Add(Panel_7C00_1_Z390M);
                        break;
                    case "MS-7C04_1":
                        Panel_7C04_1_Z390I = new UC_Dynamic.Animation_MB.UC_Panel_7C04_1_Z390I();
                        Canvas_DevicePanel.Children.Add(Panel_7C04_1_Z390I);
                        break;
                    case "MS-7C13_1":
                        // Exact whole-string MKT comparison; any other value gets the non-VH
                        // panel.
                        if (DataCenter.PlatformInfo.MKT == "H310M PRO VH PLUS") {
                            Panel_7C13_1_H310M_VH = new UC_Dynamic.Animation_MB.UC_Panel_7C13_1_H310M_VH();
                            Canvas_DevicePanel.Children.Add(Panel_7C13_1_H310M_VH);
                        }
                        else {
                            Panel_7C13_1_H310M = new UC_Dynamic.Animation_MB.UC_Panel_7C13_1_H310M();
                            Canvas_DevicePanel.Children.Add(Panel_7C13_1_H310M);
                        }
                        break;
                    case "MS-7C10_1":
                        // Exact MKT comparison again; any other value gets the D panel.
                        if (DataCenter.PlatformInfo.MKT == "H310M PRO-V PLUS") {
                            Panel_7C10_1_H310M_V = new UC_Dynamic.Animation_MB.UC_Panel_7C10_1_H310M_V();
                            Canvas_DevicePanel.Children.Add(Panel_7C10_1_H310M_V);
                        }
                        else {
                            Panel_7C10_1_H310M_D = new UC_Dynamic.Animation_MB.UC_Panel_7C10_1_H310M_D();
                            Canvas_DevicePanel.Children.Add(Panel_7C10_1_H310M_D);
                        }
                        break;
                    case "MS-7C01_1":
                        Panel_7C01_1_H310M = new UC_Dynamic.Animation_MB.UC_Panel_7C01_1_H310M();
                        Canvas_DevicePanel.Children.Add(Panel_7C01_1_H310M);
                        break;
                    case "MS-7C39_1":
                        Panel_7C39_1_B365M = new UC_Dynamic.Animation_MB.UC_Panel_7C39_1_B365M();
                        Canvas_DevicePanel.Children.Add(Panel_7C39_1_B365M);
                        break;
                    case "MS-7C67_1":
                        Panel_7C67_1_B365M = new UC_Dynamic.Animation_MB.UC_Panel_7C67_1_B365M();
                        Canvas_DevicePanel.Children.Add(Panel_7C67_1_B365M);
                        break;
                    case "MS-7B16_1":
                        Panel_7B16_1_B360 = new UC_Dynamic.Animation_MB.UC_Panel_7B16_1_B360();
                        // From here several cases subscribe the three image callbacks and set 1208
                        // by 1005. That size is later replaced by 1360 by 800.
                        Panel_7B16_1_B360.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B16_1_B360.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B16_1_B360.CheckedCallback += ImageChecked;
                        Panel_7B16_1_B360.Width = 1208;
                        Panel_7B16_1_B360.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B16_1_B360);
                        break;
                    case "MS-7B10_1":
                        bRainbowSelect = true;
                        // This key also shows the first OLED button and its border, which the
                        // reset near the top had hidden.
                        Button_OLED.Visibility = System.Windows.Visibility.Visible;
                        Border_tbOLED.Visibility = System.Windows.Visibility.Visible;
                        Panel_7B10_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B10_1_Z390();
                        Panel_7B10_1_Z390.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B10_1_Z390.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B10_1_Z390.CheckedCallback += ImageChecked;
                        Panel_7B10_1_Z390.Width = 1208;
                        Panel_7B10_1_Z390.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B10_1_Z390);
                        break;
                    case "MS-7B12_1":
                        Panel_7B12_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B12_1_Z390();
                        Panel_7B12_1_Z390.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B12_1_Z390.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B12_1_Z390.CheckedCallback += ImageChecked;
                        Panel_7B12_1_Z390.Width = 1208;
                        Panel_7B12_1_Z390.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B12_1_Z390);
                        break;
                    case "MS-7B17_1":
                        Panel_7B17_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B17_1_Z390();
                        Panel_7B17_1_Z390.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B17_1_Z390.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B17_1_Z390.CheckedCallback += ImageChecked;
                        Panel_7B17_1_Z390.Width = 1208;
                        Panel_7B17_1_Z390.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B17_1_Z390);
                        break;
                    case "MS-7B17_2":
                        Panel_7B17_2_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B17_2_Z390();
                        Panel_7B17_2_Z390.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B17_2_Z390.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B17_2_Z390.CheckedCallback += ImageChecked;
                        Panel_7B17_2_Z390.Width = 1208;
                        Panel_7B17_2_Z390.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B17_2_Z390);
                        break;
                    case "MS-7B18_1":
                        Panel_7B18_1_Z390 = new UC_Dynamic.Animation_MB.UC_Panel_7B18_1_Z390();
                        Panel_7B18_1_Z390.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B18_1_Z390.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B18_1_Z390.CheckedCallback += ImageChecked;
                        Panel_7B18_1_Z390.Width = 1208;
                        Panel_7B18_1_Z390.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B18_1_Z390);
                        break;
                    case "MS-7B50_1":
                        Panel_7B50_1_Z390M = new UC_Dynamic.Animation_MB.UC_Panel_7B50_1_Z390M();
                        Panel_7B50_1_Z390M.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B50_1_Z390M.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B50_1_Z390M.CheckedCallback += ImageChecked;
                        Panel_7B50_1_Z390M.Width = 1208;
                        Panel_7B50_1_Z390M.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B50_1_Z390M);
                        break;

                    // 400 系列
                    case "MS-7C70_1":
                        // This key shows the second OLED button and its border, sets the rainbow
                        // flag and subscribes the callbacks, but keeps the panel's default size.
                        Button_OLED2.Visibility = System.Windows.Visibility.Visible;
                        Border_tbOLED2.Visibility = System.Windows.Visibility.Visible;
                        bRainbowSelect = true;
                        Panel_7C70_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C70_1_Z490();
                        Panel_7C70_1_Z490.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C70_1_Z490.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C70_1_Z490.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C70_1_Z490);
                        break;
                    case "MS-7C71_1":
                        bRainbowSelect = true;
                        // From this group on, most keys set bRainbowSelect to true. Some subscribe
                        // the image callbacks and others do not, even within the same series.
                        Panel_7C71_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C71_1_Z490();
                        Panel_7C71_1_Z490.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C71_1_Z490.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C71_1_Z490.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C71_1_Z490);
                        break;
                    case "MS-7C71_2":
                        bRainbowSelect = true;
                        Panel_7C71_2_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C71_2_Z490();
                        Canvas_DevicePanel.Children.Add(Panel_7C71_2_Z490);
                        break;
                    case "MS-7C73_1":
                        bRainbowSelect = true;
                        Panel_7C73_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C73_1_Z490();
                        Panel_7C73_1_Z490.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C73_1_Z490.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C73_1_Z490.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C73_1_Z490);
                        break;
                    case "MS-7C75_1":
                        bRainbowSelect = true;
                        Panel_7C75_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C75_1_Z490();
                        Canvas_DevicePanel.Children.Add(Panel_7C75_1_Z490);
                        break;
                    case "MS-7C75_2":
                        bRainbowSelect = true;
                        Panel_7C75_2_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C75_2_Z490();
                        Panel_7C75_2_Z490.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C75_2_Z490.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C75_2_Z490.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C75_2_Z490);
                        break;
                    case "MS-7C76_1":
                        bRainbowSelect = true;
                        Panel_7C76_1_Z490M = new UC_Dynamic.Animation_MB.UC_Panel_7C76_1_Z490M();
                        Panel_7C76_1_Z490M.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C76_1_Z490M.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C76_1_Z490M.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C76_1_Z490M);
                        break;
                    case "MS-7C77_1":
                        bRainbowSelect = true;
                        Panel_7C77_1_Z490I = new UC_Dynamic.Animation_MB.UC_Panel_7C77_1_Z490I();
                        Canvas_DevicePanel.Children.Add(Panel_7C77_1_Z490I);
                        break;
                    case "MS-7C79_1":
                        bRainbowSelect = true;
                        Panel_7C79_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C79_1_Z490();
                        Panel_7C79_1_Z490.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C79_1_Z490.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C79_1_Z490.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C79_1_Z490);
                        break;
                    case "MS-7C80_1":
                        bRainbowSelect = true;
                        Panel_7C80_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C80_1_Z490();
                        Panel_7C80_1_Z490.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C80_1_Z490.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C80_1_Z490.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C80_1_Z490);
                        break;
                    case "MS-7C98_1":
                        bRainbowSelect = true;
                        Panel_7C98_1_Z490 = new UC_Dynamic.Animation_MB.UC_Panel_7C98_1_Z490();
                        Canvas_DevicePanel.Children.Add(Panel_7C98_1_Z490);
                        break;
                    case "MS-7C99_1":
                        bRainbowSelect = true;
                        Panel_7C99_1_Z490M = new UC_Dynamic.Animation_MB.UC_Panel_7C99_1_Z490M();
                        Canvas_DevicePanel.Children.Add(Panel_7C99_1_Z490M);
                        break;
                    case "MS-7C81_1":
                        bRainbowSelect = true;
                        Panel_7C81_1_B460 = new UC_Dynamic.Animation_MB.UC_Panel_7C81_1_B460();
                        Panel_7C81_1_B460.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C81_1_B460.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C81_1_B460.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C81_1_B460);
                        break;
                    case "MS-7C81_2":
                        bRainbowSelect = true;
                        Panel_7C81_2_B460 = new UC_Dynamic.Animation_MB.UC_Panel_7C81_2_B460();
                        Canvas_DevicePanel.Children.Add(Panel_7C81_2_B460);
                        break;
                    case "MS-7C82_1":
                        bRainbowSelect = true;
                        Panel_7C82_1_B460M = new UC_Dynamic.Animation_MB.UC_Panel_7C82_1_B460M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7C82_1_B460M);
                        break;
                    case "MS-7C83_1":
                        bRainbowSelect = true;
                        Panel_7C83_1_B460M = new UC_Dynamic.Animation_MB.UC_Panel_7C83_1_B460M();
                        Canvas_DevicePanel.Children.Add(Panel_7C83_1_B460M);
                        break;
                    case "MS-7C83_2":
                        bRainbowSelect = true;
                        Panel_7C83_2_B460M = new UC_Dynamic.Animation_MB.UC_Panel_7C83_2_B460M();
                        Canvas_DevicePanel.Children.Add(Panel_7C83_2_B460M);
                        break;
                    case "MS-7C85_1":
                        bRainbowSelect = true;
                        Panel_7C85_1_B460 = new UC_Dynamic.Animation_MB.UC_Panel_7C85_1_B460();
                        Canvas_DevicePanel.Children.Add(Panel_7C85_1_B460);
                        break;
                    case "MS-7C86_1":
                        bRainbowSelect = true;
                        Panel_7C86_1_B460I = new UC_Dynamic.Animation_MB.UC_Panel_7C86_1_B460I();
                        Canvas_DevicePanel.Children.Add(Panel_7C86_1_B460I);
                        break;
                    case "MS-7C86_2":
                        bRainbowSelect = true;
                        Panel_7C86_2_H410I = new UC_Dynamic.Animation_MB.UC_Panel_7C86_2_H410I();
                        Canvas_DevicePanel.Children.Add(Panel_7C86_2_H410I);
                        break;
                    case "MS-7C88_1":
                        bRainbowSelect = true;
                        Panel_7C88_1_B460M = new UC_Dynamic.Animation_MB.UC_Panel_7C88_1_B460M();
                        Canvas_DevicePanel.Children.Add(Panel_7C88_1_B460M);
                        break;
                    case "MS-7C89_1":
                        bRainbowSelect = true;
                        Panel_7C89_1_H410M = new UC_Dynamic.Animation_MB.UC_Panel_7C89_1_H410M();
                        Canvas_DevicePanel.Children.Add(Panel_7C89_1_H410M);
                        break;

                    // 500 系列
                    case "MS-7D03_1":
                    case "MS-7D03_2":
                        // Both keys share this case and the second OLED button. They also share
                        // one panel type and field.
                        Button_OLED2.Visibility = System.Windows.Visibility.Visible;
                        Border_tbOLED2.Visibility = System.Windows.Visibility.Visible;
                        bRainbowSelect = true;
                        Panel_7D03_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D03_1_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D03_1_Z590);
                        break;
                    case "MS-7D04_1":
                        bRainbowSelect = true;
                        Panel_7D04_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D04_1_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D04_1_Z590);
                        break;
                    case "MS-7D04_2":
                        bRainbowSelect = true;
                        Panel_7D04_2_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D04_2_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D04_2_Z590);
                        break;
                    case "MS-7D05_1":
                        bRainbowSelect = true;
                        Panel_7D05_1_Z590I = new UC_Dynamic.Animation_MB.UC_Panel_7D05_1_Z590I();
                        Canvas_DevicePanel.Children.Add(Panel_7D05_1_Z590I);
                        break;
                    case "MS-7D06_1":
                        bRainbowSelect = true;
                        // MKT must equal this string exactly for the variant panel; any other
                        // value gets the standard one.
                        if (DataCenter.PlatformInfo.MKT == "MPG Z590 CARBON EK X") {
                            Panel_7D06_1_Z590_EK = new UC_Dynamic.Animation_MB.UC_Panel_7D06_1_Z590_EK();
                            Canvas_DevicePanel.Children.Add(Panel_7D06_1_Z590_EK);
                        }
                        else {
                            Panel_7D06_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D06_1_Z590();
                            Canvas_DevicePanel.Children.Add(Panel_7D06_1_Z590);
                        }
                        break;
                    case "MS-7D06_2":
                        bRainbowSelect = true;
                        Panel_7D06_2_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D06_2_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D06_2_Z590);
                        break;
                    case "MS-7D07_1":
                        bRainbowSelect = true;
                        Panel_7D07_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D07_1_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D07_1_Z590);
                        break;
                    case "MS-7D07_2":
                        bRainbowSelect = true;
                        Panel_7D07_2_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D07_2_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D07_2_Z590);
                        break;
                    case "MS-7D07_3":
                        bRainbowSelect = true;
                        Panel_7D07_3_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D07_3_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D07_3_Z590);
                        break;
                    case "MS-7D08_1":
                    case "MS-7D08_2":
                        bRainbowSelect = true;

                        // Both keys of this case reach the same constructor, which receives the
                        // mapped key and so gets whichever of the two applied.
                        Panel_7D08_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D08_1_Z590(main_device_to_ui);
                        Canvas_DevicePanel.Children.Add(Panel_7D08_1_Z590);

                        break;
                    case "MS-7D09_1":
                        bRainbowSelect = true;

                        // This constructor takes PlatformInfo.MKT, so any choice of artwork by MKT
                        // is made inside the panel, not here.
                        Panel_7D09_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D09_1_Z590(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D09_1_Z590);

                        break;
                    case "MS-7D09_2":
                        bRainbowSelect = true;

                        Panel_7D09_2_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D09_2_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D09_2_Z590);

                        break;
                    case "MS-7D10_1":
                        bRainbowSelect = true;
                        Panel_7D10_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D10_1_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D10_1_Z590);
                        break;
                    case "MS-7D11_1":
                        bRainbowSelect = true;

                        Panel_7D11_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D11_1_Z590(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D11_1_Z590);

                        break;
                    case "MS-7D12_1":
                        bRainbowSelect = true;

                        Panel_7D12_1_Z590M = new UC_Dynamic.Animation_MB.UC_Panel_7D12_1_Z590M();
                        Canvas_DevicePanel.Children.Add(Panel_7D12_1_Z590M);

                        break;
                    case "MS-7D38_1":
                        bRainbowSelect = true;

                        Panel_7D38_1_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D38_1_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D38_1_Z590);
                        break;
                    case "MS-7D38_2":
                        bRainbowSelect = true;

                        Panel_7D38_2_Z590 = new UC_Dynamic.Animation_MB.UC_Panel_7D38_2_Z590();
                        Canvas_DevicePanel.Children.Add(Panel_7D38_2_Z590);
                        break;
                    case "MS-7D15_1":
                    case "MS-7D15_2":
                        bRainbowSelect = true;

                        // The mapped key is passed, as in the earlier two-key case, so the
                        // constructor gets whichever of the two keys matched.
                        Panel_7D15_1_B560 = new UC_Dynamic.Animation_MB.UC_Panel_7D15_1_B560(main_device_to_ui);
                        Canvas_DevicePanel.Children.Add(Panel_7D15_1_B560);
                        break;
                    case "MS-7D17_1":
                        bRainbowSelect = true;

                        Panel_7D17_1_B560M = new UC_Dynamic.Animation_MB.UC_Panel_7D17_1_B560M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D17_1_B560M);
                        break;

                    case "MS-7D18_1":
                        bRainbowSelect = true;

                        // IndexOf returning more than -1 means MKT contains "Z590" anywhere. For
                        // example, an MKT containing it gets the Z590M panel, and one without it
                        // gets the B560M panel; both constructors also receive MKT itself.
                        if (DataCenter.PlatformInfo.MKT.IndexOf("Z590") > -1) {
                            Panel_7D18_1_Z590M = new UC_Dynamic.Animation_MB.UC_Panel_7D18_1_Z590M(DataCenter.PlatformInfo.MKT);
                            Canvas_DevicePanel.Children.Add(Panel_7D18_1_Z590M);
                        }
                        else {
                            Panel_7D18_1_B560M = new UC_Dynamic.Animation_MB.UC_Panel_7D18_1_B560M(DataCenter.PlatformInfo.MKT);
                            Canvas_DevicePanel.Children.Add(Panel_7D18_1_B560M);
                        }
                        break;
                    case "MS-7D18_2":
                        bRainbowSelect = true;

                        Panel_7D18_2_B560M = new UC_Dynamic.Animation_MB.UC_Panel_7D18_2_B560M();
                        Canvas_DevicePanel.Children.Add(Panel_7D18_2_B560M);
                        break;
                    case "MS-7D18_3":
                        bRainbowSelect = true;

                        Panel_7D18_3_B560M = new UC_Dynamic.Animation_MB.UC_Panel_7D18_3_B560M();
                        Canvas_DevicePanel.Children.Add(Panel_7D18_3_B560M);
                        break;
                    case "MS-7D19_1":
                        bRainbowSelect = true;
                        Panel_7D19_1_B560I = new UC_Dynamic.Animation_MB.UC_Panel_7D19_1_B560I(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D19_1_B560I);
                        break;
                    case "MS-7D20_1":
                        bRainbowSelect = true;

                        Panel_7D20_1_B560M = new UC_Dynamic.Animation_MB.UC_Panel_7D20_1_B560M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D20_1_B560M);

                        break;
                    case "MS-7D21_1":
                        bRainbowSelect = true;

                        Panel_7D21_1_B560M = new UC_Dynamic.Animation_MB.UC_Panel_7D21_1_B560M();
                        Canvas_DevicePanel.Children.Add(Panel_7D21_1_B560M);

                        break;
                    case "MS-7D22_1":
                        // This key only sets the rainbow flag and adds no panel. The canvas stays
                        // empty, so the per-type fallback after the switch runs; for
                        // Style_Button_MB that adds the generic Panel_MB.
                        bRainbowSelect = true;
                        break;

                    // 600 系列
                    case "MS-7D26_1":
                        // The monitor task for this key is started at most once per instance of
                        // this window. b4483_MonitorShow is set before the start and never cleared
                        // in this method, so later calls for this key skip it. The loop has no
                        // exit condition and keeps running after the user switches to another
                        // device.
                        if (!b4483_MonitorShow) {
                            b4483_MonitorShow = true;
                            // StartNew runs the loop on a thread-pool thread. Every UI change
                            // inside it goes through Dispatcher.BeginInvoke, because WPF elements
                            // may only be changed on their own dispatcher thread.
                            System.Threading.Tasks.Task.Factory.StartNew(() => {
                                while (true) {
                                    // The loop acts only while CurrentPartStartIndex is 0 and
                                    // all-sync is off, and reads both fields from the worker
                                    // thread once a second. At any other index it only waits, so
                                    // the OLED3 button keeps whatever visibility it had.
                                    if (CurrentPartStartIndex == 0 &&
                                        !bAllSyncSwitchChecked) {
                                        // DataCenter.b7D62_4483 decides the OLED3 button state.
                                        // When it is true, the button and border hidden by the
                                        // reset near the top become visible again within about a
                                        // second.
                                        if (DataCenter.b7D62_4483) {
                                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                                Button_OLED3.Visibility = System.Windows.Visibility.Visible;
                                                Border_tbOLED3.Visibility = System.Windows.Visibility.Visible;
                                            }));
                                        }
                                        else {
                                            // When the flag is false, the button and border are
                                            // hidden and any open OLED3 panel is closed through
                                            // its own back-button handler, called with null sender
                                            // and arguments.
                                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                                Button_OLED3.Visibility = System.Windows.Visibility.Collapsed;
                                                Border_tbOLED3.Visibility = System.Windows.Visibility.Collapsed;
                                                if (MainData.Panel_OLED3 != null) {
                                                    MainData.Panel_OLED3.Button_Back_Click(null, null);
                                                }
                                            }));
                                        }
                                    }
                                    // One pass per second. BeginInvoke does not wait, so the UI
                                    // updates may run a little after this sleep starts.
                                    System.Threading.Thread.Sleep(1000);
                                }
                            });
                        }
                        // The rainbow flag and the panel are set on every call for this key,
                        // whether or not the monitor task was started on this call.
                        bRainbowSelect = true;
                        Panel_7D26_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D26_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D26_1_Z690);
                        break;
                    case "MS-7D27_1":
                        bRainbowSelect = true;
                        Panel_7D27_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D27_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D27_1_Z690);
                        break;
                    case "MS-7D28_1":
                        bRainbowSelect = true;
                        Panel_7D28_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D28_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D28_1_Z690);
                        break;
                    case "MS-7D28_2":
                        bRainbowSelect = true;
                        Panel_7D28_2_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D28_2_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D28_2_Z690);
                        break;
                    case "MS-7D29_1":
                        bRainbowSelect = true;
                        Panel_7D29_1_Z690I = new UC_Dynamic.Animation_MB.UC_Panel_7D29_1_Z690I();
                        Canvas_DevicePanel.Children.Add(Panel_7D29_1_Z690I);
                        break;
                    case "MS-7D30_1":
                        bRainbowSelect = true;
                        // Contains test: any MKT containing "EK", in that case, gets the EK panel;
                        // all others get the plain one.
                        if (DataCenter.PlatformInfo.MKT.IndexOf("EK") > -1) {
                            Panel_7D30_1_Z690_EK = new UC_Dynamic.Animation_MB.UC_Panel_7D30_1_Z690_EK();
                            Canvas_DevicePanel.Children.Add(Panel_7D30_1_Z690_EK);
                        }
                        else {
                            Panel_7D30_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D30_1_Z690();
                            Canvas_DevicePanel.Children.Add(Panel_7D30_1_Z690);
                        }
                        break;
                    case "MS-7D30_2":
                        bRainbowSelect = true;
                        Panel_7D30_2_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D30_2_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D30_2_Z690);
                        break;
                    case "MS-7D31_1":
                        bRainbowSelect = true;
                        Panel_7D31_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D31_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D31_1_Z690);
                        break;
                    case "MS-7D31_2":
                        bRainbowSelect = true;
                        Panel_7D31_2_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D31_2_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D31_2_Z690);
                        break;
                    case "MS-7D31_3":
                        bRainbowSelect = true;
                        Panel_7D31_3_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D31_3_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D31_3_Z690);
                        break;
                    case "MS-7D31_4":
                        bRainbowSelect = true;
                        Panel_7D31_4_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D31_4_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D31_4_Z690);
                        break;
                    case "MS-7D32_1":
                        bRainbowSelect = true;
                        Panel_7D32_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D32_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D32_1_Z690);
                        break;
                    case "MS-7D32_2":
                        bRainbowSelect = true;
                        Panel_7D32_2_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D32_2_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D32_2_Z690);
                        break;
                    case "MS-7D32_3":
                        bRainbowSelect = true;
                        Panel_7D32_3_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D32_3_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D32_3_Z690);
                        break;
                    case "MS-7D25_1":
                        bRainbowSelect = true;
                        Panel_7D25_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D25_1_Z690(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D25_1_Z690);
                        break;
                    case "MS-7D25_2":
                        bRainbowSelect = true;
                        Panel_7D25_2_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D25_2_Z690(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D25_2_Z690);
                        break;
                    case "MS-7D33_1":
                        bRainbowSelect = true;
                        Panel_7D33_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D33_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D33_1_Z690);
                        break;
                    case "MS-7D36_1":
                        bRainbowSelect = true;
                        Panel_7D36_1_Z690 = new UC_Dynamic.Animation_MB.UC_Panel_7D36_1_Z690();
                        Canvas_DevicePanel.Children.Add(Panel_7D36_1_Z690);
                        break;
                    case "MS-7D36_2":
                        // This key adds no panel, so the fallback by type fills the canvas.
                        bRainbowSelect = true;
                        break;
                    case "MS-7D42_1":
                        bRainbowSelect = true;
                        Panel_7D42_1_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D42_1_B660M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D42_1_B660M);
                        break;
                    case "MS-7D42_2":
                        bRainbowSelect = true;
                        Panel_7D42_2_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D42_2_B660M();
                        Canvas_DevicePanel.Children.Add(Panel_7D42_2_B660M);
                        break;
                    case "MS-7D37_1":
                        // No panel for this key; only the rainbow flag is set.
                        bRainbowSelect = true;
                        break;
                    case "MS-7D41_1":
                        bRainbowSelect = true;
                        Panel_7D41_1_B660 = new UC_Dynamic.Animation_MB.UC_Panel_7D41_1_B660();
                        Canvas_DevicePanel.Children.Add(Panel_7D41_1_B660);
                        break;
                    case "MS-7D41_2":
                        bRainbowSelect = true;
                        // Again flag only; the fallback after the switch supplies the picture.
                        break;
                    case "MS-7D41_3":
                        bRainbowSelect = true;
                        Panel_7D41_3_B660 = new UC_Dynamic.Animation_MB.UC_Panel_7D41_3_B660();
                        Canvas_DevicePanel.Children.Add(Panel_7D41_3_B660);
                        break;
                    case "MS-7D43_1":
                        bRainbowSelect = true;
                        Panel_7D43_1_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D43_1_B660M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D43_1_B660M);
                        break;
                    case "MS-7D43_2":
                        bRainbowSelect = true;
                        Panel_7D43_2_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D43_2_B660M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D43_2_B660M);
                        break;
                    case "MS-7D43_3":
                        bRainbowSelect = true;
                        Panel_7D43_3_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D43_3_B660M();
                        Canvas_DevicePanel.Children.Add(Panel_7D43_3_B660M);
                        break;
                    case "MS-7D43_4":
                        bRainbowSelect = true;
                        Panel_7D43_4_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D43_4_B660M();
                        Canvas_DevicePanel.Children.Add(Panel_7D43_4_B660M);
                        break;
                    case "MS-7D45_1":
                        bRainbowSelect = true;
                        Panel_7D45_1_B660M = new UC_Dynamic.Animation_MB.UC_Panel_7D45_1_B660M();
                        Canvas_DevicePanel.Children.Add(Panel_7D45_1_B660M);
                        break;
                    case "MS-7D46_1":
                        bRainbowSelect = true;
                        Panel_7D46_1_H610M = new UC_Dynamic.Animation_MB.UC_Panel_7D46_1_H610M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D46_1_H610M);
                        break;
                    case "MS-7D48_1":
                        bRainbowSelect = false;
                        Panel_7D48_1_H610M = new UC_Dynamic.Animation_MB.UC_Panel_7D48_1_H610M();
                        Canvas_DevicePanel.Children.Add(Panel_7D48_1_H610M);
                        break;
                    case "MS-7D59_1":
                        bRainbowSelect = true;
                        Panel_7D59_1_B660 = new UC_Dynamic.Animation_MB.UC_Panel_7D59_1_B660();
                        Canvas_DevicePanel.Children.Add(Panel_7D59_1_B660);
                        break;
                    case "MS-7D59_2":
                        bRainbowSelect = true;
                        Panel_7D59_2_B660 = new UC_Dynamic.Animation_MB.UC_Panel_7D59_2_B660();
                        Canvas_DevicePanel.Children.Add(Panel_7D59_2_B660);
                        break;
                    case "MS-7D60_1":
                    case "MS-7D60_2":
                        bRainbowSelect = true;
                        // Both keys set the flag without adding a panel.
                        break;
                    case "MS-7D84_1":
                        bRainbowSelect = true;
                        Panel_7D84_1_H610M = new UC_Dynamic.Animation_MB.UC_Panel_7D84_1_H610M();
                        Canvas_DevicePanel.Children.Add(Panel_7D84_1_H610M);
                        break;

                    // 700 系列
                    case "MS-7D36_2_Z790":
                        bRainbowSelect = true;
                        // The key carries a series suffix, so this entry stays separate from the
                        // earlier case with the same base code.
                        Panel_7D36_2_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D36_2_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D36_2_Z790);
                        break;
                    case "MS-7D40_1":
                        bRainbowSelect = true;
                        Panel_7D40_1_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D40_1_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7D40_1_B760);
                        break;
                    case "MS-7D48_3":
                        bRainbowSelect = true;
                        Panel_7D48_3_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D48_3_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7D48_3_B760);
                        break;
                    case "MS-7D85_1":
                        bRainbowSelect = true;
                        Panel_7D85_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D85_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D85_1_Z790);
                        break;
                    case "MS-7D86_1":
                        bRainbowSelect = true;
                        Panel_7D86_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D86_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D86_1_Z790);
                        break;
                    case "MS-7D88_1":
                        bRainbowSelect = true;
                        Panel_7D88_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D88_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D88_1_Z790);
                        break;
                    case "MS-7D89_1":
                        bRainbowSelect = true;
                        Panel_7D89_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D89_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D89_1_Z790);
                        break;
                    case "MS-7D90_1":
                        bRainbowSelect = true;
                        // As with other MKT-taking constructors, the panel gets MKT and makes any
                        // further choice itself.
                        Panel_7D90_1_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D90_1_B760(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D90_1_B760);
                        break;
                    case "MS-7D91_1":
                        bRainbowSelect = true;
                        Panel_7D91_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D91_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D91_1_Z790);
                        break;
                    case "MS-7D91_2":
                        bRainbowSelect = true;
                        Panel_7D91_2_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D91_2_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D91_2_Z790);
                        break;
                    case "MS-7D91_3":
                        bRainbowSelect = true;
                        Panel_7D91_3_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D91_3_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D91_3_Z790);
                        break;
                    case "MS-7D91_4":
                        bRainbowSelect = true;
                        Panel_7D91_4_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7D91_4_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7D91_4_Z790);
                        break;
                    case "MS-7D96_1":
                        bRainbowSelect = true;
                        Panel_7D96_1_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D96_1_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7D96_1_B760);
                        break;
                    case "MS-7D96_2":
                        bRainbowSelect = true;
                        Panel_7D96_2_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D96_2_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7D96_2_B760);
                        break;
                    case "MS-7D97_1":
                        bRainbowSelect = true;
                        Panel_7D97_1_B660 = new UC_Dynamic.Animation_MB.UC_Panel_7D97_1_B660();
                        Canvas_DevicePanel.Children.Add(Panel_7D97_1_B660);
                        break;
                    case "MS-7D98_1":
                        bRainbowSelect = true;
                        Panel_7D98_1_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D98_1_B760(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D98_1_B760);
                        break;
                    case "MS-7D98_2":
                        bRainbowSelect = true;
                        Panel_7D98_2_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7D98_2_B760(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D98_2_B760);
                        break;
                    case "MS-7D99_1":
                        bRainbowSelect = true;
                        Panel_7D99_1_B760M = new UC_Dynamic.Animation_MB.UC_Panel_7D99_1_B760M();
                        Canvas_DevicePanel.Children.Add(Panel_7D99_1_B760M);
                        break;
                    case "MS-7D99_2":
                        bRainbowSelect = true;
                        Panel_7D99_2_B760M = new UC_Dynamic.Animation_MB.UC_Panel_7D99_2_B760M();
                        Canvas_DevicePanel.Children.Add(Panel_7D99_2_B760M);
                        break;
                    case "MS-7E01_1":
                        bRainbowSelect = true;
                        Panel_7E01_1_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7E01_1_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7E01_1_B760);
                        break;
                    case "MS-7E01_2":
                        bRainbowSelect = true;
                        Panel_7E01_2_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7E01_2_B760(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7E01_2_B760);
                        break;
                    case "MS-7E01_3":
                        bRainbowSelect = true;
                        Panel_7E01_3_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7E01_3_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7E01_3_B760);
                        break;
                    case "MS-7E01_4":
                        bRainbowSelect = true;
                        Panel_7E01_4_B760M = new UC_Dynamic.Animation_MB.UC_Panel_7E01_4_B760M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7E01_4_B760M);
                        break;
                    case "MS-7E02_1":
                        bRainbowSelect = false;
                        Panel_7E02_1_B760 = new UC_Dynamic.Animation_MB.UC_Panel_7E02_1_B760();
                        Canvas_DevicePanel.Children.Add(Panel_7E02_1_B760);
                        break;
                    case "MS-7E03_1":
                        bRainbowSelect = true;
                        Panel_7E03_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7E03_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7E03_1_Z790);
                        break;
                    case "MS-7E05_1":
                        bRainbowSelect = false;
                        Panel_7E05_1_H510M = new UC_Dynamic.Animation_MB.UC_Panel_7E05_1_H510M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7E05_1_H510M);
                        break;
                    case "MS-7E05_2":
                        bRainbowSelect = false;
                        Panel_7E05_2_H510M = new UC_Dynamic.Animation_MB.UC_Panel_7E05_2_H510M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7E05_2_H510M);
                        break;
                    case "MS-7E06_1":
                        bRainbowSelect = true;
                        Panel_7E06_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7E06_1_Z790(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7E06_1_Z790);
                        break;
                    case "MS-7E06_2":
                        bRainbowSelect = true;
                        Panel_7E06_2_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7E06_2_Z790(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7E06_2_Z790);
                        break;
                    case "MS-7E07_1":
                        bRainbowSelect = true;
                        Panel_7E07_1_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7E07_1_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7E07_1_Z790);
                        break;
                    case "MS-7E07_2":
                        bRainbowSelect = true;
                        Panel_7E07_2_Z790 = new UC_Dynamic.Animation_MB.UC_Panel_7E07_2_Z790();
                        Canvas_DevicePanel.Children.Add(Panel_7E07_2_Z790);
                        break;

                    // AMD 400 系列
                    case "MS-7B79_1":
                        // The older cases in this group add plain panels and leave bRainbowSelect
                        // false, except the last one.
                        Panel_7B79_1_X470 = new UC_Dynamic.Animation_MB.UC_Panel_7B79_1_X470();
                        Canvas_DevicePanel.Children.Add(Panel_7B79_1_X470);
                        break;
                    case "MS-7B79_2":
                        Panel_7B79_2_X470 = new UC_Dynamic.Animation_MB.UC_Panel_7B79_2_X470();
                        Canvas_DevicePanel.Children.Add(Panel_7B79_2_X470);
                        break;
                    case "MS-7B79_3":
                        Panel_7B79_3_X470_Max = new UC_Dynamic.Animation_MB.UC_Panel_7B79_3_X470_Max();
                        Canvas_DevicePanel.Children.Add(Panel_7B79_3_X470_Max);
                        break;
                    case "MS-7B79_4":
                        Panel_7B79_4_X470_Max = new UC_Dynamic.Animation_MB.UC_Panel_7B79_4_X470_Max();
                        Canvas_DevicePanel.Children.Add(Panel_7B79_4_X470_Max);
                        break;
                    case "MS-7B77_1":
                        Panel_7B77_1_X470 = new UC_Dynamic.Animation_MB.UC_Panel_7B77_1_X470();
                        // These two cases subscribe the image callbacks but keep default size.
                        Panel_7B77_1_X470.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B77_1_X470.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B77_1_X470.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7B77_1_X470);
                        break;
                    case "MS-7B78_1":
                        Panel_7B78_1_X470 = new UC_Dynamic.Animation_MB.UC_Panel_7B78_1_X470();
                        Panel_7B78_1_X470.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B78_1_X470.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B78_1_X470.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7B78_1_X470);
                        break;
                    case "MS-7B85_1":
                        Panel_7B85_1_B450 = new UC_Dynamic.Animation_MB.UC_Panel_7B85_1_B450();
                        Panel_7B85_1_B450.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B85_1_B450.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B85_1_B450.CheckedCallback += ImageChecked;
                        Panel_7B85_1_B450.Width = 1208;
                        Panel_7B85_1_B450.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7B85_1_B450);
                        break;
                    case "MS-7B86_1":
                        Panel_7B86_1_B450 = new UC_Dynamic.Animation_MB.UC_Panel_7B86_1_B450();
                        Canvas_DevicePanel.Children.Add(Panel_7B86_1_B450);
                        break;
                    case "MS-7B86_2":
                        Panel_7B86_1_B450_APRO = new UC_Dynamic.Animation_MB.UC_Panel_7B86_1_B450_APRO();
                        Canvas_DevicePanel.Children.Add(Panel_7B86_1_B450_APRO);
                        break;
                    case "MS-7B86_3":
                        Panel_7B86_3_B450_Max = new UC_Dynamic.Animation_MB.UC_Panel_7B86_3_B450_Max();
                        Canvas_DevicePanel.Children.Add(Panel_7B86_3_B450_Max);
                        break;
                    case "MS-7B86_4":
                        Panel_7B86_4_B450_Max = new UC_Dynamic.Animation_MB.UC_Panel_7B86_4_B450_Max();
                        Canvas_DevicePanel.Children.Add(Panel_7B86_4_B450_Max);
                        break;
                    case "MS-7B87_1":
                        Panel_7B87_1_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B87_1_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7B87_1_B450M);
                        break;
                    case "MS-7A40_2":
                        Panel_7A40_2_B450I = new UC_Dynamic.Animation_MB.UC_Panel_7A40_2_B450I();
                        Canvas_DevicePanel.Children.Add(Panel_7A40_2_B450I);
                        break;
                    case "MS-7C02_1":
                        // Exact MKT match picks the MAX panel; the separate case below always uses
                        // that same panel type and field.
                        if (DataCenter.PlatformInfo.MKT == "B450 TOMAHAWK MAX") {
                            Panel_7C02_1_B450_Max = new UC_Dynamic.Animation_MB.UC_Panel_7C02_1_B450_Max();
                            Canvas_DevicePanel.Children.Add(Panel_7C02_1_B450_Max);
                        }
                        else {
                            Panel_7C02_1_B450 = new UC_Dynamic.Animation_MB.UC_Panel_7C02_1_B450();
                            Canvas_DevicePanel.Children.Add(Panel_7C02_1_B450);
                        }
                        break;
                    case "MS-7C02_3":
                        // This key reuses the MAX panel type and the same field as the matching
                        // branch of the case above.
                        Panel_7C02_1_B450_Max = new UC_Dynamic.Animation_MB.UC_Panel_7C02_1_B450_Max();
                        Canvas_DevicePanel.Children.Add(Panel_7C02_1_B450_Max);
                        break;
                    case "MS-7B89_1":
                        if (DataCenter.PlatformInfo.MKT == "B450M MORTAR MAX") {
                            Panel_7B89_1_B450M_Max = new UC_Dynamic.Animation_MB.UC_Panel_7B89_1_B450M_Max();
                            Canvas_DevicePanel.Children.Add(Panel_7B89_1_B450M_Max);
                        }
                        else {
                            // Any MKT other than the exact MAX string gets this panel.
                            Panel_7B89_1_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B89_1_B450M();
                            Canvas_DevicePanel.Children.Add(Panel_7B89_1_B450M);
                        }
                        break;
                    case "MS-7B89_2":
                        Panel_7B89_2_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B89_2_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7B89_2_B450M);
                        break;
                    case "MS-7B90_1":
                        Panel_7B90_1_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B90_1_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7B90_1_B450M);
                        break;
                    case "MS-7B90_2":
                        Panel_7B90_2_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B90_2_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7B90_2_B450M);
                        break;
                    case "MS-7A38_3":
                        Panel_7A38_3_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7A38_3_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7A38_3_B450M);
                        break;
                    case "MS-7A38_4":
                        Panel_7A38_4_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7A38_4_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7A38_4_B450M);
                        break;
                    case "MS-7A38_5":
                        Panel_7A38_5_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7A38_5_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7A38_5_B450M);
                        break;
                    case "MS-7A38_6":
                        Panel_7A38_6_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7A38_6_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7A38_6_B450M);
                        break;
                    case "MS-7A38_7":
                        Panel_7A38_7_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7A38_7_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7A38_7_B450M);
                        break;
                    case "MS-7A38_8":
                        Panel_7A38_8_B450M_Max = new UC_Dynamic.Animation_MB.UC_Panel_7A38_8_B450M_Max();
                        Canvas_DevicePanel.Children.Add(Panel_7A38_8_B450M_Max);
                        break;
                    case "MS-7A39_1":
                        Panel_7A39_1_A320M = new UC_Dynamic.Animation_MB.UC_Panel_7A39_1_A320M();
                        Canvas_DevicePanel.Children.Add(Panel_7A39_1_A320M);
                        break;
                    case "MS-7B84_1":
                        // Exact MKT match selects the A320M panel; any other MKT gets the B450M
                        // panel.
                        if (DataCenter.PlatformInfo.MKT == "A320M PRO-M2") {
                            Panel_7B84_1_A320M = new UC_Dynamic.Animation_MB.UC_Panel_7B84_1_A320M();
                            Canvas_DevicePanel.Children.Add(Panel_7B84_1_A320M);
                        }
                        else {
                            Panel_7B84_1_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B84_1_B450M();
                            Canvas_DevicePanel.Children.Add(Panel_7B84_1_B450M);
                        }
                        break;
                    case "MS-7B84_2":
                        // A three-way version of the choice above: one MKT value reuses the A320M
                        // panel and field of the previous case, another gets a MAX panel, and
                        // everything else gets the B450M panel.
                        switch (DataCenter.PlatformInfo.MKT) {
                            case "A320M PRO-M2 V2":
                                Panel_7B84_1_A320M = new UC_Dynamic.Animation_MB.UC_Panel_7B84_1_A320M();
                                Canvas_DevicePanel.Children.Add(Panel_7B84_1_A320M);
                                break;
                            case "B450M PRO-M2 MAX":
                                Panel_7B84_2_B450M_Max = new UC_Dynamic.Animation_MB.UC_Panel_7B84_2_B450M_Max();
                                Canvas_DevicePanel.Children.Add(Panel_7B84_2_B450M_Max);
                                break;
                            default:
                                Panel_7B84_1_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7B84_1_B450M();
                                Canvas_DevicePanel.Children.Add(Panel_7B84_1_B450M);
                                break;
                        }
                        break;
                    case "MS-7C87_1":
                        // The only key in this group that turns bRainbowSelect on.
                        bRainbowSelect = true;
                        Panel_7C87_1_B450M = new UC_Dynamic.Animation_MB.UC_Panel_7C87_1_B450M();
                        Canvas_DevicePanel.Children.Add(Panel_7C87_1_B450M);
                        break;

                    // X570
                    case "MS-7C37_1":
                        // Most keys in this group set the rainbow flag, subscribe the callbacks
                        // and set 1208 by 1005; the final resize changes that size to 1360 by 800.
                        bRainbowSelect = true;
                        Panel_7C37_1_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C37_1_X570();
                        Panel_7C37_1_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C37_1_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C37_1_X570.CheckedCallback += ImageChecked;
                        Panel_7C37_1_X570.Width = 1208;
                        Panel_7C37_1_X570.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C37_1_X570);
                        break;
                    case "MS-7C37_2":
                        bRainbowSelect = true;
                        Panel_7C37_2_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C37_2_X570();
                        Panel_7C37_2_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C37_2_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C37_2_X570.CheckedCallback += ImageChecked;
                        Panel_7C37_2_X570.Width = 1208;
                        Panel_7C37_2_X570.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C37_2_X570);
                        break;
                    case "MS-7C37_3":
                        bRainbowSelect = true;
                        Panel_7C37_3_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C37_3_X570();
                        Panel_7C37_3_X570.Width = 1208;
                        Panel_7C37_3_X570.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C37_3_X570);
                        break;
                    case "MS-7C34_1":
                        // This key also shows the first OLED button and its border.
                        Button_OLED.Visibility = System.Windows.Visibility.Visible;
                        Border_tbOLED.Visibility = System.Windows.Visibility.Visible;
                        bRainbowSelect = true;
                        Panel_7C34_1_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C34_1_X570();
                        Panel_7C34_1_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C34_1_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C34_1_X570.CheckedCallback += ImageChecked;
                        Panel_7C34_1_X570.Width = 1208;
                        Panel_7C34_1_X570.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C34_1_X570);
                        break;
                    case "MS-7C35_1":
                        bRainbowSelect = true;
                        Panel_7C35_1_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C35_1_X570();
                        Panel_7C35_1_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C35_1_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C35_1_X570.CheckedCallback += ImageChecked;
                        Panel_7C35_1_X570.Width = 1208;
                        Panel_7C35_1_X570.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C35_1_X570);
                        break;
                    case "MS-7C35_2":
                        bRainbowSelect = true;
                        Panel_7C35_2_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C35_2_X570();
                        Canvas_DevicePanel.Children.Add(Panel_7C35_2_X570);
                        break;
                    case "MS-7C36_1":
                        bRainbowSelect = true;
                        Panel_7C36_1_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C36_1_X570();
                        Panel_7C36_1_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C36_1_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C36_1_X570.CheckedCallback += ImageChecked;
                        Panel_7C36_1_X570.Width = 1208;
                        Panel_7C36_1_X570.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_7C36_1_X570);
                        break;
                    case "MS-7B93_1":
                        bRainbowSelect = true;
                        Panel_7B93_1_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7B93_1_X570();
                        Panel_7B93_1_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7B93_1_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7B93_1_X570.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7B93_1_X570);
                        break;
                    case "MS-7C84_1":
                        bRainbowSelect = true;
                        Panel_7C84_1_X570 = new UC_Dynamic.Animation_MB.UC_Panel_7C84_1_X570();
                        Panel_7C84_1_X570.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C84_1_X570.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C84_1_X570.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C84_1_X570);
                        break;
                    case "MS-7D50_1":
                        bRainbowSelect = true;
                        Panel_7D50_1_X570S = new UC_Dynamic.Animation_MB.UC_Panel_7D50_1_X570S();
                        Canvas_DevicePanel.Children.Add(Panel_7D50_1_X570S);
                        break;
                    case "MS-7D51_1":
                        bRainbowSelect = true;
                        Panel_7D51_1_X570S = new UC_Dynamic.Animation_MB.UC_Panel_7D51_1_X570S();
                        Canvas_DevicePanel.Children.Add(Panel_7D51_1_X570S);
                        break;
                    case "MS-7D52_1":
                        bRainbowSelect = true;
                        Panel_7D52_1_X570S = new UC_Dynamic.Animation_MB.UC_Panel_7D52_1_X570S(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D52_1_X570S);
                        break;
                    case "MS-7D53_1":
                        bRainbowSelect = true;
                        Panel_7D53_1_X570S = new UC_Dynamic.Animation_MB.UC_Panel_7D53_1_X570S();
                        Canvas_DevicePanel.Children.Add(Panel_7D53_1_X570S);
                        break;
                    case "MS-7D54_1":
                        bRainbowSelect = true;
                        Panel_7D54_1_X570S = new UC_Dynamic.Animation_MB.UC_Panel_7D54_1_X570S();
                        Canvas_DevicePanel.Children.Add(Panel_7D54_1_X570S);
                        break;
                    case "MS-7D54_2":
                        bRainbowSelect = true;
                        Panel_7D54_2_X570S = new UC_Dynamic.Animation_MB.UC_Panel_7D54_2_X570S();
                        Canvas_DevicePanel.Children.Add(Panel_7D54_2_X570S);
                        break;
                    case "MS-7D55_1":
                    case "MS-7D55_2":
                        // Both keys only set the flag, so the fallback by type fills the canvas.
                        bRainbowSelect = true;
                        break;
                    case "MS-7C59_1":
                        bRainbowSelect = true;
                        Panel_7C59_1_X590 = new UC_Dynamic.Animation_MB.UC_Panel_7C59_1_X590();
                        Panel_7C59_1_X590.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C59_1_X590.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C59_1_X590.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C59_1_X590);
                        break;
                    case "MS-7C60_1":
                        bRainbowSelect = true;
                        // Exact MKT comparison picks the 10G variant.
                        if (DataCenter.PlatformInfo.MKT == "TRX40 PRO 10G") {
                            Panel_7C60_1_X590_10G = new UC_Dynamic.Animation_MB.UC_Panel_7C60_1_X590_10G();
                            Canvas_DevicePanel.Children.Add(Panel_7C60_1_X590_10G);
                        }
                        else {
                            Panel_7C60_1_X590 = new UC_Dynamic.Animation_MB.UC_Panel_7C60_1_X590();
                            Canvas_DevicePanel.Children.Add(Panel_7C60_1_X590);
                        }
                        break;

                    // B550 / A520
                    case "MS-7C90_1":
                        bRainbowSelect = true;
                        // Keys in this group set the rainbow flag; some also subscribe the image
                        // callbacks.
                        Panel_7C90_1_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C90_1_B550();
                        Panel_7C90_1_B550.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C90_1_B550.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C90_1_B550.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C90_1_B550);
                        break;
                    case "MS-7C91_1":
                        bRainbowSelect = true;
                        Panel_7C91_1_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C91_1_B550();
                        Panel_7C91_1_B550.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C91_1_B550.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C91_1_B550.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C91_1_B550);
                        break;
                    case "MS-7C91_2":
                        bRainbowSelect = true;
                        Panel_7C91_2_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C91_2_B550();
                        Panel_7C91_2_B550.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C91_2_B550.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C91_2_B550.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C91_2_B550);
                        break;
                    case "MS-7C91_3":
                        bRainbowSelect = true;
                        Panel_7C91_3_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C91_3_B550();
                        Canvas_DevicePanel.Children.Add(Panel_7C91_3_B550);
                        break;
                    case "MS-7C92_1":
                        bRainbowSelect = true;
                        Panel_7C92_1_B550I = new UC_Dynamic.Animation_MB.UC_Panel_7C92_1_B550I();
                        Canvas_DevicePanel.Children.Add(Panel_7C92_1_B550I);
                        break;
                    case "MS-7C94_1":
                        bRainbowSelect = true;
                        // The panel receives MKT, as in the other constructors that take it.
                        Panel_7C94_1_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C94_1_B550(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7C94_1_B550);
                        break;
                    case "MS-7C95_1":
                        bRainbowSelect = true;
                        Panel_7C95_1_B550M = new UC_Dynamic.Animation_MB.UC_Panel_7C95_1_B550M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7C95_1_B550M);
                        break;
                    case "MS-7C95_2":
                        bRainbowSelect = true;
                        Panel_7C95_2_B550M = new UC_Dynamic.Animation_MB.UC_Panel_7C95_2_B550M();
                        Canvas_DevicePanel.Children.Add(Panel_7C95_2_B550M);
                        break;
                    case "MS-7C56_1":
                        bRainbowSelect = true;
                        Panel_7C56_1_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C56_1_B550();
                        Panel_7C56_1_B550.MouseEnterCallback += ImageMouseEnter;
                        Panel_7C56_1_B550.MouseLeaveCallback += ImageMouseLeave;
                        Panel_7C56_1_B550.CheckedCallback += ImageChecked;
                        Canvas_DevicePanel.Children.Add(Panel_7C56_1_B550);
                        break;
                    case "MS-7C56_2":
                        bRainbowSelect = true;
                        Panel_7C56_2_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7C56_2_B550();
                        Canvas_DevicePanel.Children.Add(Panel_7C56_2_B550);
                        break;
                    case "MS-7D14_1":
                        bRainbowSelect = true;
                        Panel_7D14_1_B550M = new UC_Dynamic.Animation_MB.UC_Panel_7D14_1_B550M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D14_1_B550M);
                        break;
                    case "MS-7D14_2":
                        bRainbowSelect = true;
                        Panel_7D14_2_B550M = new UC_Dynamic.Animation_MB.UC_Panel_7D14_2_B550M(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D14_2_B550M);
                        break;
                    case "MS-7D13_1":
                        bRainbowSelect = true;
                        Panel_7D13_1_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7D13_1_B550();
                        Canvas_DevicePanel.Children.Add(Panel_7D13_1_B550);
                        break;
                    case "MS-7D13_2":
                    // This key and the one above share the second panel type.
                    case "MS-7D13_3":
                        bRainbowSelect = true;
                        Panel_7D13_2_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7D13_2_B550();
                        Canvas_DevicePanel.Children.Add(Panel_7D13_2_B550);
                        break;
                    case "MS-7D49_1":
                        bRainbowSelect = true;
                        Panel_7D49_1_A520M = new UC_Dynamic.Animation_MB.UC_Panel_7D49_1_A520M();
                        Canvas_DevicePanel.Children.Add(Panel_7D49_1_A520M);
                        break;
                    case "MS-7D49_2":
                        bRainbowSelect = true;
                        Panel_7D49_2_A520M = new UC_Dynamic.Animation_MB.UC_Panel_7D49_2_A520M();
                        Canvas_DevicePanel.Children.Add(Panel_7D49_2_A520M);
                        break;
                    // Unlike the neighbouring key below, this one leaves bRainbowSelect false.
                    case "MS-7B86_5":
                        Panel_7B86_5_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7B86_5_B550();
                        Canvas_DevicePanel.Children.Add(Panel_7B86_5_B550);
                        break;
                    case "MS-7B86_6":
                        bRainbowSelect = true;
                        Panel_7B86_6_B550 = new UC_Dynamic.Animation_MB.UC_Panel_7B86_6_B550();
                        Canvas_DevicePanel.Children.Add(Panel_7B86_6_B550);
                        break;

                    // X670 / B650
                    case "MS-7D67_1":
                        // Each key in this group adds one panel and sets the rainbow flag.
                        bRainbowSelect = true;
                        Panel_7D67_1_X670 = new UC_Dynamic.Animation_MB.UC_Panel_7D67_1_X670();
                        Canvas_DevicePanel.Children.Add(Panel_7D67_1_X670);
                        break;
                    case "MS-7D68_1":
                        bRainbowSelect = true;
                        Panel_7D68_1_X670 = new UC_Dynamic.Animation_MB.UC_Panel_7D68_1_X670();
                        Canvas_DevicePanel.Children.Add(Panel_7D68_1_X670);
                        break;
                    case "MS-7D69_1":
                        bRainbowSelect = true;
                        Panel_7D69_1_X670E = new UC_Dynamic.Animation_MB.UC_Panel_7D69_1_X670E();
                        Canvas_DevicePanel.Children.Add(Panel_7D69_1_X670E);
                        break;
                    case "MS-7D70_1":
                        bRainbowSelect = true;
                        Panel_7D70_1_X670 = new UC_Dynamic.Animation_MB.UC_Panel_7D70_1_X670();
                        Canvas_DevicePanel.Children.Add(Panel_7D70_1_X670);
                        break;
                    case "MS-7D73_1":
                        bRainbowSelect = true;
                        Panel_7D73_1_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7D73_1_B650();
                        Canvas_DevicePanel.Children.Add(Panel_7D73_1_B650);
                        break;
                    case "MS-7D74_1":
                        bRainbowSelect = true;
                        Panel_7D74_1_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7D74_1_B650();
                        Canvas_DevicePanel.Children.Add(Panel_7D74_1_B650);
                        break;
                    case "MS-7D75_1":
                        bRainbowSelect = true;
                        Panel_7D75_1_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7D75_1_B650();
                        Canvas_DevicePanel.Children.Add(Panel_7D75_1_B650);
                        break;
                    case "MS-7D76_2":
                        bRainbowSelect = true;
                        Panel_7D76_2_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7D76_2_B650();
                        Canvas_DevicePanel.Children.Add(Panel_7D76_2_B650);
                        break;
                    case "MS-7D77_1":
                        bRainbowSelect = true;
                        Panel_7D77_1_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7D77_1_B650(DataCenter.PlatformInfo.MKT);
                        Canvas_DevicePanel.Children.Add(Panel_7D77_1_B650);
                        break;
                    case "MS-7D78_1":
                        bRainbowSelect = true;
                        Panel_7D78_1_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7D78_1_B650();
                        Canvas_DevicePanel.Children.Add(Panel_7D78_1_B650);
                        break;
                    case "MS-7E10_1":
                        bRainbowSelect = true;
                        Panel_7E10_1_B650 = new UC_Dynamic.Animation_MB.UC_Panel_7E10_1_B650();
                        Canvas_DevicePanel.Children.Add(Panel_7E10_1_B650);
                        break;

                    // 筆電
                    case "VID_1462&PID_1562":
                        // Lower-casing before IndexOf makes this a case-insensitive contains test,
                        // so "Stealth" in any capitalisation selects the first panel and every
                        // other MKT gets the second.
                        if (DataCenter.PlatformInfo.MKT.ToLower().IndexOf("stealth") > -1) {
                            Panel_NB_1562 = new UC_Dynamic.Animation_MB.UC_Panel_NB_1562();
                            Canvas_DevicePanel.Children.Add(Panel_NB_1562);
                        }
                        else {
                            Panel_NB_17Lx = new UC_Dynamic.Animation_MB.UC_Panel_NB_17Lx();
                            Canvas_DevicePanel.Children.Add(Panel_NB_17Lx);
                        }
                        break;

                    // VGA
                    case "10DE1B0636011462":
                    case "10DE1B0636021462":
                    case "10DE1B0636031462":
                    case "10DE1B8033621462":
                    case "10DE1B8033631462":
                    case "10DE1B8033651462":
                    case "10DE1B8133061462":
                    case "10DE1B8133021462":
                    case "10DE1B8133041462":
                    case "10DE1C0332801462":
                    case "10DE1C0332811462":
                    case "10DE1C0332821462":
                    case "10DE1C0232841462":
                    case "10DE1C0232851462":
                    case "10DE1C0232861462":
                    case "10DE1B82C3011462":
                    case "10DE1B82C3021462":
                    case "10DE1B82C3031462":
                    case "10DE1B82330F1462":
                    case "10DE1B82C3001462":
                    case "10DE1B82C3051462":
                    case "10DE1B82C3061462":
                    case "10DE1C0632891462":
                    case "10DE1C06328A1462":
                    case "10DE1B83328D1462":
                    case "10DE1B83328E1462":
                        // Graphics-card keys start here. Both a back view and a front view are
                        // created, but only one of them is added to the canvas; the other is only
                        // kept in its field. The flip check box is then shown. In every paired
                        // case in this switch, IsChecked starts true when the back view is added
                        // and false when the front view is added.
                        bRainbowSelect = true;
                        Panel_1080Ti_Gaming_Back = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Gaming_Back();
                        Panel_1080Ti_Gaming_Front = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Gaming_Front();
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "100267DF34171462MSV34113F0":
                    case "100267DF34171462MSV34113F1":
                    case "100267DF34171462MSV34113F2":
                    case "100267DF34161462MSV34113F3":
                    case "100267DF34161462MSV34113F4":
                    case "100267DF34161462MSV34113F5":
                    case "100267DF34191462MSV34130F0":
                    case "100267DF34191462MSV34130F1":
                    case "100267DF34191462MSV34130F2":
                    case "10DE1C8233501462":
                    case "10DE1C8233511462":
                    case "10DE1C8233521462":
                    case "10DE1C8133531462":
                    case "10DE1C8133541462":
                    case "10DE1C8133551462":
                    case "10DE1B0636051462":
                    case "100267DF341C1462":
                    case "100267DF341D1462":
                        // Same panels and flip setup as the group above, but bRainbowSelect stays
                        // false.
                        Panel_1080Ti_Gaming_Back = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Gaming_Back();
                        Panel_1080Ti_Gaming_Front = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Gaming_Front();
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1C038C941462":
                    case "10DE1C028C951462":
                    case "10DE1C068C9A1462":
                    case "10DE1C028C9B1462":
                    case "10DE1C038C9B1462":
                    case "10DE1C068C9B1462":
                        // Another back/front pair. The back view is added and the flip box starts
                        // checked, and these keys leave the rainbow flag false.
                        Panel_Duke_Back = new UC_Dynamic.Animation_VGA.UC_Panel_Duke_Back();
                        Panel_Duke_Front = new UC_Dynamic.Animation_VGA.UC_Panel_Duke_Front();
                        Canvas_DevicePanel.Children.Add(Panel_Duke_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1B8033691462":
                    case "10DE1B06360A1462":
                    case "10DE1B8133091462":
                    case "10DE1B82C3041462":
                        bRainbowSelect = true;
                        // Same pair as the case above, but these keys set the rainbow flag.
                        Panel_Duke_Back = new UC_Dynamic.Animation_VGA.UC_Panel_Duke_Back();
                        Panel_Duke_Front = new UC_Dynamic.Animation_VGA.UC_Panel_Duke_Front();
                        Canvas_DevicePanel.Children.Add(Panel_Duke_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1B8033611462":
                    case "10DE1B80336A1462":
                    case "10DE1B8133031462":
                    case "10DE1B8133051462":
                    case "10DE1B81330C1462":
                    case "10DE1B81330D1462":
                    case "10DE1B0636041462":
                        bRainbowSelect = true;
                        // This group's back view is a different control type, while the front view
                        // field is shared with the earlier groups.
                        Panel_1080Ti_Gaming_Back2 = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Gaming_Back2();
                        Panel_1080Ti_Gaming_Front = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Gaming_Front();
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back2);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1B0636601462":
                    case "10DE1B0636611462":
                    case "10DE1B0636621462":
                    case "10DE1B0636641462":
                        bRainbowSelect = true;
                        Panel_1080Ti_Lightning_Back = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Lightning_Back();
                        Panel_1080Ti_Lightning_Front = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_Lightning_Front();
                        // Moves the back view 20 units up inside the canvas.
                        System.Windows.Controls.Canvas.SetTop(Panel_1080Ti_Lightning_Back, -20);
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Lightning_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1B06360B1462":
                    case "10DE1B06360C1462":
                    case "10DE1B06360D1462":
                        bRainbowSelect = true;
                        // Another back/front pair; the back view is added and the flip box starts
                        // checked.
                        Panel_1080Ti_TRIO_Back = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_TRIO_Back();
                        Panel_1080Ti_TRIO_Front = new UC_Dynamic.Animation_VGA.UC_Panel_1080Ti_TRIO_Front();
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_TRIO_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1E07371E1462":
                    case "10DE1E0737151462":
                    case "10DE1E0737161462":
                    case "10DE1E8737261462":
                    case "10DE1E8737271462":
                    case "10DE1E82372E1462":
                    case "10DE1E81C7241462":
                    case "10DE1E81C7251462":
                    case "10DE1E84C7261462":
                    case "10DE1E84C7271462":
                    case "10DE1E8437B61462":
                    case "10DE1E8137B91462":
                    case "10DE1E8137BA1462":
                        bRainbowSelect = true;
                        Panel_2080Ti_TRIO_Back = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_TRIO_Back();
                        Panel_2080Ti_TRIO_Front = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_TRIO_Front();
                        // Both views get 1392 by 1156, but only the added front view is later
                        // resized to 1360 by 800; the back view keeps this size in its field.
                        Panel_2080Ti_TRIO_Back.Width = 1392;
                        Panel_2080Ti_TRIO_Back.Height = 1156;
                        Panel_2080Ti_TRIO_Front.Width = 1392;
                        Panel_2080Ti_TRIO_Front.Height = 1156;
                        // Here the front view is the one added, so the flip box starts unchecked.
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_TRIO_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "10DE1E0737701462":
                    case "10DE1E0737711462":
                    case "10DE1E0737721462":
                        // Shows the graphics OLED and persistence buttons with their borders, all
                        // of which the reset near the top hid.
                        Button_VGA_OLED.Visibility = System.Windows.Visibility.Visible;
                        Button_VGA_Persistence.Visibility = System.Windows.Visibility.Visible;
                        Border_tbVGA_OLED.Visibility = System.Windows.Visibility.Visible;
                        Border_tbVGA_Persistence.Visibility = System.Windows.Visibility.Visible;
                        bRainbowSelect = true;
                        Panel_2080Ti_LIGNTNING = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_LIGNTNING();
                        Panel_2080Ti_LIGNTNING.Width = 1208;
                        Panel_2080Ti_LIGNTNING.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_LIGNTNING);
                        break;
                    case "10DE1E0437101462":
                    case "10DE1E0737101462":
                    case "10DE1E07371B1462":
                    case "10DE1E8737211462":
                    case "10DE1E8237211462":
                    case "10DE1E84C7281462":
                    case "10DE1F0737301462":
                        bRainbowSelect = true;
                        // A single panel with no flip pair and no flip box.
                        Panel_2080Ti_DUKE = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_DUKE();
                        Panel_2080Ti_DUKE.Width = 1392;
                        Panel_2080Ti_DUKE.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_DUKE);
                        break;
                    case "10DE1E0737171462":
                    case "10DE1E0737191462":
                        bRainbowSelect = true;
                        Panel_2080Ti_SEA = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_SEA();
                        Panel_2080Ti_SEA.Width = 1392;
                        Panel_2080Ti_SEA.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_SEA);
                        break;
                    case "10DE1E8737281462":
                    case "10DE1E07C72E1462":
                    case "10DE1E87372A1462":
                    case "10DE1E81C72E1462":
                    case "10DE1E81C72F1462":
                        bRainbowSelect = true;
                        Panel_2080_SEA = new UC_Dynamic.Animation_VGA.UC_Panel_2080_SEA();
                        Panel_2080_SEA.Width = 1392;
                        Panel_2080_SEA.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_2080_SEA);
                        break;
                    case "10DE1F0737321462":
                    case "10DE1F0737331462":
                    case "10DE1F0237331462":
                    case "10DE1F02C7501462":
                    case "10DE1F0837381462":
                    case "10DE1F0837391462":
                    case "10DE1E84373E1462":
                    case "10DE1E84373F1462":
                    case "10DE1E89373E1462":
                    case "10DE1E89373F1462":
                    case "10DE1F08373E1462":
                    case "10DE1F08373F1462":
                        bRainbowSelect = true;
                        // The back view is added and the flip box starts checked; both views get
                        // 1392 by 1156 first.
                        Panel_2080Ti_GAMING_Back = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_GAMING_Back();
                        Panel_2080Ti_GAMING_Front = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_GAMING_Front();
                        Panel_2080Ti_GAMING_Back.Width = 1392;
                        Panel_2080Ti_GAMING_Back.Height = 1156;
                        Panel_2080Ti_GAMING_Front.Width = 1392;
                        Panel_2080Ti_GAMING_Front.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_GAMING_Back);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = true;
                        break;
                    case "10DE1F0737341462":
                    case "10DE1F02C7511462":
                    case "10DE1F0237341462":
                    case "10DE1F06C7541462":
                    case "10DE1E84C7301462":
                        bRainbowSelect = true;
                        // Only a back view exists for these keys, so the flip box stays hidden.
                        Panel_2080Ti_ARMOR_Back = new UC_Dynamic.Animation_VGA.UC_Panel_2080Ti_ARMOR_Back();
                        Panel_2080Ti_ARMOR_Back.Width = 1392;
                        Panel_2080Ti_ARMOR_Back.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_ARMOR_Back);
                        break;
                    case "10DE1F0837521462":
                    case "10DE1F0837531462":
                    case "10DE1F0837541462":
                    case "10DE1E8937521462":
                    case "10DE1E8937541462":
                    case "10DE2182375A1462":
                    case "10DE2182375B1462":
                    case "10DE2182375C1462":
                    case "10DE218437901462":
                    case "10DE218437911462":
                    case "10DE1F06C7521462":
                    case "10DE1F06C7531462":
                    case "10DE21C4C7581462":
                    case "10DE21C4C7591462":
                        bRainbowSelect = true;
                        Panel_2060_GAMING = new UC_Dynamic.Animation_VGA.UC_Panel_2060_GAMING();
                        Panel_2060_GAMING.Width = 1392;
                        Panel_2060_GAMING.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_2060_GAMING);
                        break;
                    case "10DE1F8238701462":
                    case "10DE1F8238711462":
                    case "10DE1F8238001462":
                    case "10DE1F8238011462":
                    case "10DE218738501462":
                    case "10DE218738511462":
                    case "10DE218838501462":
                    case "10DE218838511462":
                        // These keys leave bRainbowSelect false and add a single panel.
                        Panel_TU117 = new UC_Dynamic.Animation_VGA.UC_Panel_TU117();
                        Panel_TU117.Width = 1392;
                        Panel_TU117.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_TU117);
                        break;
                    case "10DE1E0712A410DE":
                    case "10DE1E8712A610DE":
                        // A single panel with default size and no rainbow flag.
                        Panel_NV_Public = new UC_Dynamic.Animation_VGA.UC_Panel_NV_Public();
                        Canvas_DevicePanel.Children.Add(Panel_NV_Public);
                        break;
                    case "1002731F38161462":
                    case "1002731F38171462":
                    case "1002731F38181462":
                    case "1002731F38191462":
                    case "1002734038201462":
                    case "1002734038211462":
                    case "1002731FC8101462":
                    case "1002731FC8111462":
                        bRainbowSelect = true;
                        // Only one view is created, so there is no flip box.
                        Panel_5700_GAMING_Back = new UC_Dynamic.Animation_VGA.UC_Panel_5700_GAMING_Back();
                        Canvas_DevicePanel.Children.Add(Panel_5700_GAMING_Back);
                        break;
                    case "10DE220638821462":
                    case "10DE220638831462":
                        bRainbowSelect = true;
                        Panel_3080_TRIO_Back = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_Back();
                        Panel_3080_TRIO_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_Front();
                        // The front view is added first, so the flip box starts unchecked.
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "10DE220438861462":
                    case "10DE220438821462":
                    case "10DE220438831462":
                    case "10DE220638971462":
                    case "10DE220638941462":
                    case "10DE220638951462":
                    case "10DE221638971462":
                    case "10DE221638941462":
                    case "10DE221638951462":
                        bRainbowSelect = true;
                        Panel_3080_TRIO_Suprim_Back = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_Suprim_Back();
                        Panel_3080_TRIO_Suprim_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_Suprim_Front();
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "10DE220350901462":
                        bRainbowSelect = true;
                        Panel_3090_TRIO_Suprim16Pin_Back = new UC_Dynamic.Animation_VGA.UC_Panel_3090_TRIO_Suprim16Pin_Back();
                        Panel_3090_TRIO_Suprim16Pin_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3090_TRIO_Suprim16Pin_Front();
                        Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_Suprim16Pin_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "10DE248439011462":
                    case "10DE248439021462":
                    case "10DE2484390C1462":
                    case "10DE249439011462":
                    case "10DE249439021462":
                    case "10DE248250511462":
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":
                        bRainbowSelect = true;
                        // The back view here is a second type, Suprim_Back2, but it is paired with
                        // the same front field as the case above. The front view is the one added.
                        Panel_3080_TRIO_Suprim_Back2 = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_Suprim_Back2();
                        Panel_3080_TRIO_Suprim_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_Suprim_Front();
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "10DE220438841462":
                    case "10DE220438851462":
                    case "10DE220638841462":
                    case "10DE220638851462":
                    case "10DE220638921462":
                    case "10DE220638931462":
                    case "10DE2216389B1462":
                    case "10DE221638921462":
                    case "10DE221638931462":
                    case "10DE248250521462":
                    case "10DE248439031462":
                    case "10DE248439041462":
                    case "10DE249439031462":
                    case "10DE249439041462":
                    case "10DE248639031462":
                    case "10DE248639041462":
                    case "10DE249639031462":
                    case "10DE249639041462":
                    case "10DE220538841462":
                    case "10DE220538851462":
                    case "10DE250339031462":
                    case "10DE250339041462":
                    case "10DE250439031462":
                    case "10DE250439041462":
                    case "10DE2206389B1462":
                    case "10DE2208389B1462":
                        bRainbowSelect = true;
                        // Front view only, so there is no flip box.
                        Panel_3080_TRIO_ND_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_ND_Front();
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_ND_Front);
                        break;
                    case "10DE220350911462":
                        bRainbowSelect = true;
                        Panel_3090_TRIO_ND16Pin_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3090_TRIO_ND16Pin_Front();
                        Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_ND16Pin_Front);
                        break;
                    case "10DE248639731462":
                    case "10DE248639741462":
                    case "10DE249639731462":
                    case "10DE249639741462":
                    case "10DE250339761462":
                    case "10DE250339771462":
                    case "10DE250439761462":
                    case "10DE250439771462":
                    case "10DE250339781462":
                    case "10DE250339791462":
                    case "10DE258350011462":
                        bRainbowSelect = true;
                        // The same control type serves a later key as well; the string passed to
                        // the constructor is the only difference between the two uses.
                        Panel_3080_TRIO_NB_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_NB_Front("NV");
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_NB_Front);
                        break;
                    case "10DE2507C9791462":
                        bRainbowSelect = true;
                        Panel_3080_TRIO_NB_N3_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_NB_N3_Front();
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_NB_N3_Front);
                        break;
                    case "10DE2206146710DE":
                        // The constructor argument is the only thing that differs between this key
                        // and the next one; both store the panel in Panel_NV3000.
                        Panel_NV3000 = new UC_Dynamic.Animation_VGA.UC_Panel_NV3000(3080);
                        Panel_NV3000.Width = 1392;
                        Panel_NV3000.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_NV3000);
                        break;
                    case "10DE2204147D10DE":
                        Panel_NV3000 = new UC_Dynamic.Animation_VGA.UC_Panel_NV3000(3090);
                        Panel_NV3000.Width = 1392;
                        Panel_NV3000.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_NV3000);
                        break;
                    case "10DE268451041462":
                        bRainbowSelect = true;
                        Panel_4000_AD103_SUPRIM_LC_MS01 = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_SUPRIM_LC_MS01();
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_SUPRIM_LC_MS01);
                        break;
                    case "10DE268451021462":
                        bRainbowSelect = true;
                        Panel_4000_AD103_SUPRIM_MS11 = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_SUPRIM_MS11();
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_SUPRIM_MS11);
                        break;
                    case "10DE268451031462":
                        bRainbowSelect = true;
                        Panel_4000_AD103_GAMING_TRIO_MS21 = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_GAMING_TRIO_MS21();
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_GAMING_TRIO_MS21);
                        break;
                    case "10DE270451151462":
                        bRainbowSelect = true;
                        Panel_4000_AD103_GAMING_TRIO_W_MS21 = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_GAMING_TRIO_W_MS21();
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_GAMING_TRIO_W_MS21);
                        break;
                    case "10DE268451061462":
                        bRainbowSelect = true;
                        Panel_4000_AD103_TRIO_MS31 = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_TRIO_MS31();
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS31);
                        break;
                    case "10DE268451051462":
                        bRainbowSelect = true;
                        Panel_4000_AD103_TRIO_MS41_Back = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_TRIO_MS41_Back();
                        Panel_4000_AD103_TRIO_MS41_Front = new UC_Dynamic.Animation_VGA.UC_Panel_4000_AD103_TRIO_MS41_Front();
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS41_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "10027000fake1462":
                        bRainbowSelect = true;
                        Panel_AMD_7000_RADEON_MS21 = new UC_Dynamic.Animation_VGA.UC_Panel_AMD_7000_RADEON_MS21();
                        Canvas_DevicePanel.Children.Add(Panel_AMD_7000_RADEON_MS21);
                        break;
                    case "1002744C52001462":
                        bRainbowSelect = true;
                        Panel_7000_RADEON_X3_MS21 = new UC_Dynamic.Animation_VGA.UC_Panel_7000_RADEON_X3_MS21();
                        Canvas_DevicePanel.Children.Add(Panel_7000_RADEON_X3_MS21);
                        break;
                    case "100273BF39511462":
                    case "100273BF39521462":
                    case "100273AF39551462":
                    case "100273BF39531462":
                    case "100273BF39611462":
                    case "100273BF39621462":
                        bRainbowSelect = true;
                        Panel_6800_TRIO_ND_Front = new UC_Dynamic.Animation_VGA.UC_Panel_6800_TRIO_ND_Front();
                        Canvas_DevicePanel.Children.Add(Panel_6800_TRIO_ND_Front);
                        break;
                    case "100273DF39811462":
                        bRainbowSelect = true;
                        // Same panel type and field as the earlier "NV" case, this time with the
                        // "AMD" argument.
                        Panel_3080_TRIO_NB_Front = new UC_Dynamic.Animation_VGA.UC_Panel_3080_TRIO_NB_Front("AMD");
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_NB_Front);
                        break;
                    case "100273FF50201462":
                        Panel_P120_GAMING_Front = new UC_Dynamic.Animation_VGA.UC_Panel_P120_GAMING_Front();
                        Canvas_DevicePanel.Children.Add(Panel_P120_GAMING_Front);
                        break;

                    // 鍵盤
                    case "VID_2516&PID_003B":
                    case "VID_28DA&PID_1101":
                    case "VID_1B1C&PID_1B20":
                    case "VID_1B1C&PID_1B2D":
                    case "VID_1B1C&PID_1BKB":
                    case "VID_1532&PID_0221":
                        // Keyboard keys start here. These six keys share a generic keyboard panel
                        // at 1620 by 1348, which the final resize overrides.
                        Panel_KeyBoard = new UC_Dynamic.Animation_3rd.UC_Panel_KeyBoard();
                        Panel_KeyBoard.Width = 1620;
                        Panel_KeyBoard.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_KeyBoard);
                        break;
                    case "VID_1462&PID_1565":
                        // The per-key keyboard case swaps the standard style controls for the
                        // per-key setting grid and cancel button, and moves the style border and
                        // combo to new margins.
                        rectMainStyleLine.Visibility = System.Windows.Visibility.Collapsed;
                        rect_PerKeySplit.Visibility = System.Windows.Visibility.Visible;
                        tbxLEDStyle.Visibility = System.Windows.Visibility.Collapsed;
                        Border_tbxLEDStyle.Margin = new System.Windows.Thickness(147d, 300d, 0, 0);
                        ComboBox_Style.Visibility = System.Windows.Visibility.Collapsed;
                        // This combo box is collapsed just above, but its new margin still applies
                        // the next time it is shown before the reset near the top runs again.
                        ComboBox_Style.Margin = new System.Windows.Thickness(147d, 363d, 0, 0);
                        grid_PerKeySetting.Visibility = System.Windows.Visibility.Visible;
                        PerKey_Button_Cancel.Visibility = System.Windows.Visibility.Visible;
                        // The per-key panel is created once and then reused. It goes into
                        // Canvas_DevicePanel_PerKey, not Canvas_DevicePanel, so the main canvas
                        // stays empty. The fallback after the switch then still runs for the given
                        // type; for Style_Button_KeyBoard it adds the generic keyboard picture.
                        if (Panel_PerKey == null) {
                            Panel_PerKey = new UC_Dynamic.Animation_3rd.UC_Panel_PerKey();
                        }
                        // GetLanguage has to run before Class_PerKey.Language is read. US and any
                        // language not listed load the US key list; only JP loads the JP list.
                        Multimedia.Device_PerKey.GetLanguage();
                        switch (Class_PerKey.Language) {
                            case Class_PerKey.EnumLanguage.US:
                                Multimedia.List_PerKey_US();
                                break;
                            case Class_PerKey.EnumLanguage.JP:
                                Multimedia.List_PerKey_JP();
                                break;
                            default:
                                Multimedia.List_PerKey_US();
                                break;
                        }
                        // The panel is added to its canvas before PerKey_UI_Loaded is called, so
                        // that method runs on a panel that is already in the visual tree.
                        Canvas_DevicePanel_PerKey.Children.Add(Panel_PerKey);
                        Panel_PerKey.PerKey_UI_Loaded();
                        break;
                    case "VID_1462&PID_1601":
                        rectMainStyleLine.Visibility = System.Windows.Visibility.Collapsed;
                        rect_PerKeySplit.Visibility = System.Windows.Visibility.Visible;
                        tbxLEDStyle.Visibility = System.Windows.Visibility.Collapsed;
                        Border_tbxLEDStyle.Margin = new System.Windows.Thickness(147d, 300d, 0, 0);
                        ComboBox_Style.Visibility = System.Windows.Visibility.Collapsed;
                        grid_PerKeySetting.Visibility = System.Windows.Visibility.Visible;
                        // Unlike the per-key case above, this one also hides the two basic radio
                        // buttons and leaves ComboBox_Style's margin unchanged.
                        RadioButton_PerKey_Basic_up.Visibility = System.Windows.Visibility.Collapsed;
                        RadioButton_PerKey_Basic_down.Visibility = System.Windows.Visibility.Collapsed;
                        PerKey_Button_Cancel.Visibility = System.Windows.Visibility.Visible;
                        // Reused across calls like Panel_PerKey, and also placed in the per-key
                        // canvas, so the per-type fallback runs for this key too.
                        if (Panel_4Zone == null) {
                            Panel_4Zone = new UC_Dynamic.Animation_3rd.UC_Panel_4Zone();
                        }
                        // Language is read before the zone list is built; unlike the per-key case,
                        // there is no choice by language here.
                        Multimedia.Device_4Zone.GetLanguage();
                        Multimedia.List_4Zone();
                        Canvas_DevicePanel_PerKey.Children.Add(Panel_4Zone);
                        Panel_4Zone.UI_Loaded();
                        break;
                    case "VID_0D22&PID_0B80":
                        Panel_GK80 = new UC_Dynamic.Animation_3rd.UC_Panel_GK80();
                        Panel_GK80.Width = 1620;
                        Panel_GK80.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GK80);
                        break;
                    case "VID_0D22&PID_0B70":
                        Panel_GK70 = new UC_Dynamic.Animation_3rd.UC_Panel_GK70();
                        Panel_GK70.Width = 1620;
                        Panel_GK70.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GK70);
                        break;
                    case "VID_0DB0&PID_0B40":
                        Panel_GK40 = new UC_Dynamic.Animation_3rd.UC_Panel_GK40();
                        Panel_GK40.Width = 1620;
                        Panel_GK40.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GK40);
                        break;
                    case "VID_0DB0&PID_0B50":
                        Panel_GK50 = new UC_Dynamic.Animation_3rd.UC_Panel_GK50();
                        Panel_GK50.Width = 1620;
                        Panel_GK50.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GK50);
                        break;
                    case "VID_0DB0&PID_0B60":
                        Panel_GK60 = new UC_Dynamic.Animation_3rd.UC_Panel_GK60();
                        Panel_GK60.Width = 1620;
                        Panel_GK60.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GK60);
                        break;
                    case "VID_0DB0&PID_0B30":
                        // The only case that shows canGK30Combo; the reset collapses it again on
                        // the next call.
                        canGK30Combo.Visibility = System.Windows.Visibility.Visible;
                        Panel_GK30 = new UC_Dynamic.Animation_3rd.UC_Panel_GK30();
                        Panel_GK30.Width = 1620;
                        Panel_GK30.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GK30);
                        break;
                    case "VID_0DB0&PID_0B5A":
                        bRainbowSelect = true;
                        // These keyboards show the direction combo that the reset near the top had
                        // collapsed.
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GK50LP = new UC_Dynamic.Animation_3rd.UC_Panel_GK50LP();
                        // Init runs before Class_GK50LP.Language is read. US and KR share the US
                        // list, EU and JP have their own lists, and any other language value loads
                        // no list at all.
                        Multimedia.Device_GK50LP.Init();
                        if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR) {
                            Multimedia.List_GK50LP_US();
                        }
                        else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU) {
                            Multimedia.List_GK50LP_EU();
                        }
                        else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP) {
                            Multimedia.List_GK50LP_JP();
                        }
                        Canvas_DevicePanel.Children.Add(Panel_GK50LP);
                        break;
                    case "VID_0DB0&PID_0B41":
                        bRainbowSelect = true;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        // Init must come before Class_GK41.Skin and Class_GK41.Language are read.
                        // Both panels are built from Skin only when their field is null, so a
                        // later change of Skin does not rebuild an existing panel.
                        Multimedia.Device_GK41.Init();
                        if (Panel_GK41 == null) {
                            Panel_GK41 = new UC_Dynamic.Animation_3rd.UC_Panel_GK41(Class_GK41.Skin.ToString());
                        }
                        if (Panel_GK41_Side == null) {
                            Panel_GK41_Side = new UC_Dynamic.Animation_3rd.UC_Panel_GK41_Side(Class_GK41.Skin.ToString());
                        }
                        // Unlike the other keyboards here, any language not listed falls back to
                        // the US list.
                        switch (Class_GK41.Language) {
                            case Class_GK41.EnumLanguage.US:
                            case Class_GK41.EnumLanguage.KR:
                                Multimedia.List_GK41_US();
                                break;
                            case Class_GK41.EnumLanguage.EU:
                                Multimedia.List_GK41_EU();
                                break;
                            case Class_GK41.EnumLanguage.JP:
                                Multimedia.List_GK41_JP();
                                break;
                            default:
                                Multimedia.List_GK41_US();
                                break;
                        }
                        // Selection index 1 in ComboBox_Device shows the side panel; any other
                        // index, including -1 when nothing is selected, shows the main keyboard
                        // panel.
                        if (ComboBox_Device.SelectedIndex == 1) {
                            Canvas_DevicePanel.Children.Add(Panel_GK41_Side);
                        }
                        else {
                            Canvas_DevicePanel.Children.Add(Panel_GK41);
                        }
                        break;
                    case "VID_0DB0&PID_0B5B":
                        bRainbowSelect = true;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GK50ELITE = new UC_Dynamic.Animation_3rd.UC_Panel_GK50ELITE();
                        Multimedia.Device_GK50ELITE.Init();
                        // Same language rule as the earlier keyboard: US and KR share a list, and
                        // an unlisted language loads nothing.
                        if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US || Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR) {
                            Multimedia.List_GK50ELITE_US();
                        }
                        else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU) {
                            Multimedia.List_GK50ELITE_EU();
                        }
                        else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP) {
                            Multimedia.List_GK50ELITE_JP();
                        }
                        Canvas_DevicePanel.Children.Add(Panel_GK50ELITE);
                        break;
                    case "VID_0DB0&PID_0B5C":
                        bRainbowSelect = true;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GK50LP_TKL = new UC_Dynamic.Animation_3rd.UC_Panel_GK50LP_TKL();
                        Multimedia.Device_GK50LP_TKL.Init();
                        // Same language rule again, applied to this model's class.
                        if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR) {
                            Multimedia.List_GK50LP_TKL_US();
                        }
                        else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU) {
                            Multimedia.List_GK50LP_TKL_EU();
                        }
                        else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP) {
                            Multimedia.List_GK50LP_TKL_JP();
                        }
                        Canvas_DevicePanel.Children.Add(Panel_GK50LP_TKL);
                        break;
                    case "VID_0DB0&PID_0B7A":
                        bRainbowSelect = true;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GK71 = new UC_Dynamic.Animation_3rd.UC_Panel_GK71();
                        Multimedia.Device_GK71.Init();
                        // Same rule once more; each keyboard class exposes its own Language field.
                        if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR) {
                            Multimedia.List_GK71_US();
                        }
                        else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU) {
                            Multimedia.List_GK71_EU();
                        }
                        else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP) {
                            Multimedia.List_GK71_JP();
                        }
                        Canvas_DevicePanel.Children.Add(Panel_GK71);
                        break;

                    // 滑鼠
                    case "VID_0DB0&PID_0D20":
                        // Mouse keys start here; several share the generic mouse panel.
                        Panel_GM20 = new UC_Dynamic.Animation_3rd.UC_Panel_GM20();
                        Panel_GM20.Width = 1392;
                        Panel_GM20.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_GM20);
                        break;
                    case "VID_28DA&PID_3101":
                    case "VID_1B1C&PID_1B1E":
                    case "VID_1B1C&PID_1B3E":
                    case "VID_1B1C&PID_1B34":
                    case "VID_1B1C&PID_1BMS":
                    case "VID_1532&PID_0060":
                        Panel_Mouse = new UC_Dynamic.Animation_3rd.UC_Panel_Mouse();
                        Panel_Mouse.Width = 1392;
                        Panel_Mouse.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_Mouse);
                        break;
                    case "VID_0D22&PID_0D60":
                    case "VID_0D22&PID_0D7A":
                    case "VID_0D22&PID_0D70":
                    case "VID_0D22&PID_0D7B":
                    case "VID_0D22&PID_0D7C":
                        // Five keys share this panel at 1620 by 1348.
                        Panel_GM = new UC_Dynamic.Animation_3rd.UC_Panel_GM();
                        Panel_GM.Width = 1620;
                        Panel_GM.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_GM);
                        break;
                    case "VID_0DB0&PID_0D08":
                        Panel_GM08 = new UC_Dynamic.Animation_3rd.UC_Panel_GM08();
                        Canvas_DevicePanel.Children.Add(Panel_GM08);
                        break;
                    case "VID_0DB0&PID_CD07":
                        Panel_DM07 = new UC_Dynamic.Animation_3rd.UC_Panel_DM07();
                        Canvas_DevicePanel.Children.Add(Panel_DM07);
                        break;
                    case "VID_0DB0&PID_0D11":
                        // Turns the rainbow block back on after the palette block switched it off
                        // for this key.
                        ColorPalette2.ShowRainbowBlock(true);
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GM11 = new UC_Dynamic.Animation_3rd.UC_Panel_GM11();
                        Canvas_DevicePanel.Children.Add(Panel_GM11);
                        // The flag is set before the task starts, so the loop's first check
                        // passes. Clearing the flag at the top of a later call ends the loop.
                        bGM11HW_Monitor = true;
                        System.Threading.Tasks.Task.Factory.StartNew(() => {
                            // The registry value is emptied first, so a value left over from an
                            // earlier session is not applied as new feedback.
                            MainData.SetRegKey("LED", "GM11_Monitor", "", Microsoft.Win32.RegistryValueKind.String);
                            string strValue = "";
                            // Each pass reads the value, acts only when it is non-empty, then
                            // empties it again. Each value written is therefore handled once,
                            // unless a new one arrives between the read and the reset.
                            while (bGM11HW_Monitor) {
                                strValue = MainData.GetRegKey("LED", "GM11_Monitor");
                                if (strValue != "") {
                                    // Copying into a local gives the dispatched lambda this pass's
                                    // value, since strValue is reassigned on later passes.
                                    string item = strValue;
                                    try {
                                        // For example, a stored "2" selects index 2 in
                                        // cmbDirection. The conversion runs inside the lambda on
                                        // the UI thread, after BeginInvoke has already returned.
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                            cmbDirection.SelectedIndex = System.Convert.ToInt32(item);
                                        }));
                                    }
                                    catch {
                                    }
                                    // Emptying the value marks it handled, so the same feedback is
                                    // not applied again on the next pass.
                                    MainData.SetRegKey("LED", "GM11_Monitor", "", Microsoft.Win32.RegistryValueKind.String);
                                }
                                // A 100 ms poll; the wait near the top of the method matches this
                                // interval.
                                System.Threading.Thread.Sleep(100);
                            }
                        });
                        break;
                    case "VID_0DB0&PID_0D30":
                        bRainbowSelect = true;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GM30 = new UC_Dynamic.Animation_3rd.UC_Panel_GM30();
                        Canvas_DevicePanel.Children.Add(Panel_GM30);
                        // Same polling scheme as the previous mouse, but with its own flag and
                        // registry value name.
                        bGM30HW_Monitor = true;
                        System.Threading.Tasks.Task.Factory.StartNew(() => {
                            MainData.SetRegKey("LED", "GM30_Monitor", "", Microsoft.Win32.RegistryValueKind.String);
                            string strValue = "";
                            while (bGM30HW_Monitor) {
                                strValue = MainData.GetRegKey("LED", "GM30_Monitor");
                                if (strValue != "") {
                                    // The value holds two comma-separated parts: fade-out first,
                                    // direction second. For example, "3,1" sets the slider
                                    // feedback to 4 and the direction index to 1.
                                    string[] items = strValue.Split(',');
                                    try {
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                            // One is added to the stored first part before it goes
                                            // to the slider, so a stored 0 shows as 1.
                                            Slider_FadeOut.SetFeedBackValue(System.Convert.ToInt32(items[0]) + 1);
                                        }));
                                    }
                                    catch {
                                    }
                                    try {
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                            // The second part selects the direction entry
                                            // directly, with no offset.
                                            cmbDirection.SelectedIndex = System.Convert.ToInt32(items[1]);
                                        }));
                                    }
                                    catch {
                                    }
                                    MainData.SetRegKey("LED", "GM30_Monitor", "", Microsoft.Win32.RegistryValueKind.String);
                                }
                                System.Threading.Thread.Sleep(100);
                            }
                        });
                        break;
                    case "VID_0DB0&PID_0D2E":
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GM20ELITE = new UC_Dynamic.Animation_3rd.UC_Panel_GM20ELITE();
                        Canvas_DevicePanel.Children.Add(Panel_GM20ELITE);
                        break;
                    case "VID_0DB0&PID_0D50":
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GM50 = new UC_Dynamic.Animation_3rd.UC_Panel_GM50();
                        Panel_GM50.Width = 1392;
                        Panel_GM50.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_GM50);
                        // Same two-part scheme under its own flag and registry name. This key also
                        // matches one branch of the palette block, which switched the rainbow
                        // block off.
                        bGM50HW_Monitor = true;
                        System.Threading.Tasks.Task.Factory.StartNew(() => {
                            MainData.SetRegKey("LED", "GM50_Monitor", "", Microsoft.Win32.RegistryValueKind.String);
                            string strValue = "";
                            while (bGM50HW_Monitor) {
                                strValue = MainData.GetRegKey("LED", "GM50_Monitor");
                                if (strValue != "") {
                                    string[] items = strValue.Split(',');
                                    try {
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                            Slider_FadeOut.SetFeedBackValue(System.Convert.ToInt32(items[0]) + 1);
                                        }));
                                    }
                                    catch {
                                    }
                                    try {
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                                            cmbDirection.SelectedIndex = System.Convert.ToInt32(items[1]);
                                        }));
                                    }
                                    catch {
                                    }
                                    MainData.SetRegKey("LED", "GM50_Monitor", "", Microsoft.Win32.RegistryValueKind.String);
                                }
                                System.Threading.Thread.Sleep(100);
                            }
                        });
                        break;
                    case "VID_0DB0&PID_0D31":
                        Panel_GM31 = new UC_Dynamic.Animation_3rd.UC_Panel_GM31();
                        Canvas_DevicePanel.Children.Add(Panel_GM31);
                        break;
                    case "VID_0DB0&PID_0D3B":
                        Panel_GM31W = new UC_Dynamic.Animation_3rd.UC_Panel_GM31W();
                        Canvas_DevicePanel.Children.Add(Panel_GM31W);
                        break;
                    case "VID_0DB0&PID_0D41":
                        Panel_GM41 = new UC_Dynamic.Animation_3rd.UC_Panel_GM41();
                        Canvas_DevicePanel.Children.Add(Panel_GM41);
                        break;
                    case "VID_0DB0&PID_0D4B":
                        Panel_GM41W = new UC_Dynamic.Animation_3rd.UC_Panel_GM41W();
                        Canvas_DevicePanel.Children.Add(Panel_GM41W);
                        break;
                    case "VID_0DB0&PID_0D51": {
                        bRainbowSelect = true;
                        // This mouse shows the per-key cancel button, which the reset near the top
                        // had hidden.
                        PerKey_Button_Cancel.Visibility = System.Windows.Visibility.Visible;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GM51 = new UC_Dynamic.Animation_3rd.UC_Panel_GM51();
                        Canvas_DevicePanel.Children.Add(Panel_GM51);
                        // The profile file is read through Class_INI. A missing section or key
                        // yields the default "-1".
                        Class_INI iniProfile = new Class_INI("ProfileInfo.cfg");
                        // The UI locks only when the current profile index differs from the stored
                        // per-key index, a stored index exists (not "-1"), and the current index
                        // is not 0. For example, current 2 and stored "1" lock; current 0, or
                        // stored "-1", does not.
                        if (CurrentProfileIndex.ToString() != iniProfile.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") &&
                            iniProfile.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1" &&
                            CurrentProfileIndex != 0) {
                            // PerKey_UI_Lock is called only after the panel has been added to the
                            // canvas.
                            PerKey_UI_Lock();
                        }
                        break;
                    }
                    case "VID_0DB0&PID_0D5B":
                        bRainbowSelect = true;
                        PerKey_Button_Cancel.Visibility = System.Windows.Visibility.Visible;
                        canComboDirection.Visibility = System.Windows.Visibility.Visible;
                        Panel_GM51W = new UC_Dynamic.Animation_3rd.UC_Panel_GM51W();
                        Canvas_DevicePanel.Children.Add(Panel_GM51W);
                        break;

                    // DRAM
                    case "ZADAK511 SHIELD RGB DDR4":
                    case "HyperX DIMM":
                    case "CORSAIR VENGEANCE RGB":
                    case "CORSAIR VENGEANCE RGB PRO":
                    case "CORSAIR DOMINATOR PLATIUM RGB":
                    case "GALAX GAMER III Aurora RGB":
                    case "Ballistix Tracer":
                    case "DRAM":
                    case "Holtek DRAM":
                    case "SKYWALKER PRISM RGB U-DIMM":
                    case "GAMER II Plus Sync":
                        // DRAM keys start here; these eleven share one generic memory panel.
                        Panel_DRAM = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM();
                        Panel_DRAM.Width = 1392;
                        Panel_DRAM.Height = 1156;
                        // This test uses the original main_device, so it holds only when the
                        // caller passed "DRAM" itself, not a key that was mapped to it.
                        if (main_device == "DRAM") {
                            // The info border shows only when the registry value is exactly
                            // "False"; any other value, including an empty one, hides it. The
                            // other DRAM keys leave it collapsed from the reset.
                            if (MainData.GetRegKey("LED", "bInDRAMList") == "False") {
                                border_Info.Visibility = System.Windows.Visibility.Visible;
                            }
                            else {
                                border_Info.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        Canvas_DevicePanel.Children.Add(Panel_DRAM);
                        break;
                    case "DRAM PELRAVEL":
                        // Same generic panel as the group above, but this key sets the rainbow
                        // flag and skips the registry check.
                        bRainbowSelect = true;
                        Panel_DRAM = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM();
                        Panel_DRAM.Width = 1392;
                        Panel_DRAM.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM);
                        break;
                    case "HyperX Predator DDR4 RGB":
                        Panel_DRAM_Predator = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Predator();
                        Panel_DRAM_Predator.Width = 1392;
                        Panel_DRAM_Predator.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Predator);
                        break;
                    case "HyperX Fury DDR4 RGB":
                        Panel_DRAM_Fury = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Fury();
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury);
                        break;
                    case "Kingston Fury Beast DDR4 RGB":
                        Panel_DRAM_Fury_BEAST = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Fury_BEAST();
                        Panel_DRAM_Fury_BEAST.Width = 1392;
                        Panel_DRAM_Fury_BEAST.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST);
                        break;
                    case "Kingston Fury Renegade DDR4 RGB":
                        Panel_DRAM_Fury_RENEGADE = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Fury_RENEGADE();
                        Panel_DRAM_Fury_RENEGADE.Width = 1392;
                        Panel_DRAM_Fury_RENEGADE.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_RENEGADE);
                        break;
                    case "Kingston Fury Beast SE DDR4 RGB":
                        Panel_DRAM_Fury_BEAST_SE = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Fury_BEAST_SE();
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST_SE);
                        // The flag is set after the panel is added; the order makes no difference,
                        // since the flag is not read inside this method.
                        bRainbowSelect = true;
                        break;
                    case "Kingston Fury Beast DDR5 RGB":
                        Panel_DRAM_Fury_BEAST_DDR5 = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Fury_BEAST_DDR5();
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST_DDR5);
                        bRainbowSelect = true;
                        break;
                    case "Kingston Fury Renegade DDR5 RGB":
                        Panel_DRAM_Fury_RENEGADE_DDR5 = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_Fury_RENEGADE_DDR5();
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_RENEGADE_DDR5);
                        bRainbowSelect = true;
                        break;
                    case "GAMER Aurora Vision":
                        Panel_DRAM_GAMER_Aurora = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_GAMER_Aurora();
                        Panel_DRAM_GAMER_Aurora.Width = 1392;
                        Panel_DRAM_GAMER_Aurora.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_GAMER_Aurora);
                        break;
                    case "PATRIOT VIPER RGB":
                        Panel_DRAM_PATRIOT = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_PATRIOT();
                        Panel_DRAM_PATRIOT.Width = 1392;
                        Panel_DRAM_PATRIOT.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_PATRIOT);
                        break;
                    case "MAVERIK DRAM":
                        Panel_DRAM_MAVERIK = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM_MAVERIK();
                        Canvas_DevicePanel.Children.Add(Panel_DRAM_MAVERIK);
                        break;

                    // 耳機 / 風扇 / 散熱
                    case "VID_0D22&PID_2871":
                        // Headset, fan and cooler keys each add one panel at 1208 by 1005, which
                        // the final resize overrides.
                        Panel_GH = new UC_Dynamic.Animation_3rd.UC_Panel_GH();
                        Panel_GH.Width = 1208;
                        Panel_GH.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_GH);
                        break;
                    case "VID_0DB0&PID_0750":
                        Panel_GH50 = new UC_Dynamic.Animation_3rd.UC_Panel_GH50();
                        Panel_GH50.Width = 1208;
                        Panel_GH50.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_GH50);
                        break;
                    case "VID_2516&PID_0053":
                    case "VID_2516&PID_0051":
                        // Two keys share the fan panel.
                        Panel_Fan = new UC_Dynamic.Animation_3rd.UC_Panel_Fan();
                        Panel_Fan.Width = 1208;
                        Panel_Fan.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_Fan);
                        break;
                    case "VID_1FC9&PID_000B":
                        Panel_FrozrXL = new UC_Dynamic.Animation_3rd.UC_Panel_FrozrXL();
                        Panel_FrozrXL.Width = 1208;
                        Panel_FrozrXL.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_FrozrXL);
                        break;
                    case "VID_0DB0&PID_0537":
                        Panel_TORX_Fan = new UC_Dynamic.Animation_3rd.UC_Panel_TORX_Fan();
                        Panel_TORX_Fan.Width = 1208;
                        Panel_TORX_Fan.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_TORX_Fan);
                        break;
                    case "VID_0DB0&PID_48D1":
                        Panel_CPUCooler = new UC_Dynamic.Animation_3rd.UC_Panel_CPUCooler();
                        Panel_CPUCooler.Width = 1208;
                        Panel_CPUCooler.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_CPUCooler);
                        break;

                    // SSD
                    case "ZADAK511 SHIELD RGB Dual Interface SSD":
                        // SSD keys follow; the first has its own panel.
                        Panel_SSD = new UC_Dynamic.Animation_3rd.UC_Panel_SSD();
                        Panel_SSD.Width = 1208;
                        Panel_SSD.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_SSD);
                        break;
                    case "KLEVV CRAS C700 RGB M.2 NVMe SSD":
                    case "PATRIOT VIPER VPR100":
                    case "Phison M.2 SSD GEN3 RGB":
                    case "PLEXTOR M9P PLUS PCI NVMe SSD":
                    case "Azeroth PCI NVMe SSD":
                        // Five keys share this panel, and so does the Style_Button_SSD fallback
                        // below.
                        Panel_ENESSD = new UC_Dynamic.Animation_3rd.UC_Panel_ENESSD();
                        Canvas_DevicePanel.Children.Add(Panel_ENESSD);
                        break;

                    // 週邊
                    case "VID_1B1C&PID_1BMM":
                    case "VID_1B1C&PID_1B3B":
                    case "VID_1038&PID_1507":
                    case "VID_1532&PID_0C00":
                    case "VID_0CF2&PID_7750":
                        // Peripheral keys follow. Five keys share the mousemat panel, which is
                        // also the Style_Button_Mousemat fallback.
                        Panel_Mousemat = new UC_Dynamic.Animation_3rd.UC_Panel_Mousemat();
                        Panel_Mousemat.Width = 1208;
                        Panel_Mousemat.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_Mousemat);
                        break;
                    case "VID_1532&PID_0510":
                    case "VID_1B1C&PID_1BHS":
                    case "VID_1B1C&PID_0A17":
                        Panel_Earphone = new UC_Dynamic.Animation_3rd.UC_Panel_Earphone();
                        Panel_Earphone.Width = 1208;
                        Panel_Earphone.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_Earphone);
                        break;
                    case "VID_1B1C&PID_1BST":
                    case "VID_1B1C&PID_0A34":
                        Panel_EarphoneStand = new UC_Dynamic.Animation_3rd.UC_Panel_EarphoneStand();
                        Panel_EarphoneStand.Width = 1208;
                        Panel_EarphoneStand.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_EarphoneStand);
                        break;

                    // 螢幕
                    case "VID_1038&PID_1126":
                        // Monitor keys start here. Each creates a back/front pair, adds the front
                        // view and starts the flip box unchecked, as in the graphics cases.
                        Panel_MPG27CQ_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG27CQ_Back();
                        Panel_MPG27CQ_Front = new UC_Dynamic.Animation_3rd.UC_Panel_MPG27CQ_Front();
                        Panel_MPG27CQ_Back.Width = 1392;
                        Panel_MPG27CQ_Back.Height = 1156;
                        Panel_MPG27CQ_Front.Width = 1392;
                        Panel_MPG27CQ_Front.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_MPG27CQ_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "VID_1038&PID_1128":
                        // These monitor keys also show the SmartRGB button and border that the
                        // reset near the top hid.
                        Button_SmartRGB.Visibility = System.Windows.Visibility.Visible;
                        Border_tbSmartRGB.Visibility = System.Windows.Visibility.Visible;
                        Panel_MPG34_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG34_Back();
                        Panel_MPG34_Front = new UC_Dynamic.Animation_3rd.UC_Panel_MPG34_Front();
                        Panel_MPG34_Back.Width = 1392;
                        Panel_MPG34_Back.Height = 1156;
                        Panel_MPG34_Front.Width = 1392;
                        Panel_MPG34_Front.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_MPG34_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "VID_1038&PID_1136":
                        Button_SmartRGB.Visibility = System.Windows.Visibility.Visible;
                        Border_tbSmartRGB.Visibility = System.Windows.Visibility.Visible;
                        Panel_MEG38_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MEG38_Back();
                        Panel_MEG38_Front = new UC_Dynamic.Animation_3rd.UC_Panel_MEG38_Front();
                        Canvas_DevicePanel.Children.Add(Panel_MEG38_Front);
                        CheckBox_Flip.Visibility = System.Windows.Visibility.Visible;
                        CheckBox_Flip.IsChecked = false;
                        break;
                    case "VID_1462&PID_3FA4": {
                        string strModelIndex = "";
                        // iFirstIndex is the position of the first part with this key, and the
                        // distance from it to StartIndex numbers the monitor. For example,
                        // StartIndex 5 with the first such part at 3 reads MAG_ModelIndex2.
                        int iFirstIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                        // When no part has this key, the registry is not read, strModelIndex stays
                        // empty and the model falls back to 53 below.
                        if (iFirstIndex > -1) {
                            strModelIndex = MainData.GetRegKey("LED", "MAG_ModelIndex" + (StartIndex - iFirstIndex).ToString());
                        }
                        // 53 is used when the value is missing, empty or not a number. There is no
                        // case for 53, so it goes to the default branch and gets the MAG27CQ
                        // panel.
                        int iModelIndex = 53;
                        try {
                            if (strModelIndex != "") {
                                iModelIndex = System.Convert.ToInt32(strModelIndex);
                            }
                        }
                        catch {
                        }
                        // The model number picks the back-view panel. Several numbers share a
                        // panel, and any number without a case gets the default panel.
                        switch (iModelIndex) {
                            case 0:
                                // Model 0 has two panels: a high-version value of exactly "14"
                                // selects the NXG253 panel, and anything else selects NXG25. This
                                // branch is reached only with a valid iFirstIndex, because without
                                // one the model is 53.
                                if (MainData.GetRegKey("LED", "MAG_HighVersion" + (StartIndex - iFirstIndex).ToString()) == "14") {
                                    Panel_NXG253_Back = new UC_Dynamic.Animation_3rd.UC_Panel_NXG253_Back();
                                    Canvas_DevicePanel.Children.Add(Panel_NXG253_Back);
                                }
                                else {
                                    Panel_NXG25_Back = new UC_Dynamic.Animation_3rd.UC_Panel_NXG25_Back();
                                    Panel_NXG25_Back.Width = 1392;
                                    Panel_NXG25_Back.Height = 1156;
                                    Canvas_DevicePanel.Children.Add(Panel_NXG25_Back);
                                }
                                break;
                            // These five model numbers share the MAG32 panel.
                            case 58:
                            case 59:
                            case 61:
                            case 72:
                            case 74:
                                Panel_MAG32_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG32_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG32_Back);
                                break;
                            case 70:
                            case 71:
                            case 90:
                            case 100:
                            case 101:
                            case 124:
                            case 128:
                            case 129:
                                Panel_MAG272R_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG272R_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG272R_Back);
                                break;
                            case 68:
                            case 69:
                            case 80:
                                Panel_MAG272CR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG272CR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG272CR_Back);
                                break;
                            case 87:
                            case 88:
                                Panel_Creator32_Back = new UC_Dynamic.Animation_3rd.UC_Panel_Creator32_Back();
                                Canvas_DevicePanel.Children.Add(Panel_Creator32_Back);
                                break;
                            case 60:
                            case 85:
                                Panel_MAG271R_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG271R_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG271R_Back);
                                break;
                            case 82:
                                Panel_MAG301CR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG301CR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG301CR_Back);
                                break;
                            case 66:
                                Panel_MAG251RX_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG251RX_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG251RX_Back);
                                break;
                            case 77:
                            case 86:
                                Panel_MAG270CR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG270CR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG270CR_Back);
                                break;
                            case 96:
                                Panel_MAG271VCR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG271VCR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG271VCR_Back);
                                break;
                            case 98:
                                Panel_MPG343CQR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG343CQR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MPG343CQR_Back);
                                break;
                            case 118:
                            case 119:
                                Panel_MPG321QRF_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG321QRF_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MPG321QRF_Back);
                                break;
                            case 131:
                                Panel_MPG321QRF_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG321QRF_Back();
                                // Model 131 reuses the MPG321QRF panel with IsMPG321UR_XBOX set;
                                // for models 118 and 119 that property is left at its default.
                                Panel_MPG321QRF_Back.IsMPG321UR_XBOX = true;
                                Canvas_DevicePanel.Children.Add(Panel_MPG321QRF_Back);
                                break;
                            case 111:
                            case 112:
                            case 125:
                            case 126:
                                Panel_MAG275R_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG275R_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG275R_Back);
                                break;
                            case 102:
                                Panel_AG321CR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_AG321CR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_AG321CR_Back);
                                break;
                            case 91:
                            case 92:
                            case 130:
                                Panel_MPG273CQR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG273CQR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MPG273CQR_Back);
                                break;
                            case 93:
                                Panel_MPG323CQR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG323CQR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MPG323CQR_Back);
                                break;
                            case 110:
                                Panel_MAG301RF_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG301RF_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG301RF_Back);
                                break;
                            case 113:
                                Panel_MPG341QR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MPG341QR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MPG341QR_Back);
                                break;
                            case 123:
                            case 142:
                                Panel_MAG321QR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG321QR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG321QR_Back);
                                break;
                            case 97:
                                Panel_MAG273CQR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG273CQR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG273CQR_Back);
                                break;
                            case 139:
                                Panel_MAG401QR_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG401QR_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MAG401QR_Back);
                                break;
                            case 144:
                                Panel_MEG342C_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MEG342C_Back();
                                Canvas_DevicePanel.Children.Add(Panel_MEG342C_Back);
                                // Model 144 also shows the glow-sync border that the reset near
                                // the top hid, then calls UpdateMonitorGlowSyncStatus, so the
                                // status runs with the panel already in the canvas.
                                MainData.main_window.Border_Monitor_GlowSync.Visibility = System.Windows.Visibility.Visible;
                                UpdateMonitorGlowSyncStatus();
                                break;
                            default:
                                // The default monitor panel, also used when no model number could
                                // be read.
                                Panel_MAG27CQ_Back = new UC_Dynamic.Animation_3rd.UC_Panel_MAG27CQ_Back();
                                Panel_MAG27CQ_Back.Width = 1392;
                                Panel_MAG27CQ_Back.Height = 1156;
                                Canvas_DevicePanel.Children.Add(Panel_MAG27CQ_Back);
                                break;
                        }
                        break;
                    }
                    case "VID_1462&PID_905D":
                        bRainbowSelect = true;
                        // These remaining peripheral keys each add one panel; some set the rainbow
                        // flag.
                        Panel_905D = new UC_Dynamic.Animation_3rd.UC_Panel_905D();
                        Canvas_DevicePanel.Children.Add(Panel_905D);
                        break;
                    case "VID_1058&PID_2664":
                    case "VID_1058&PID_266F":
                    case "VID_152D&PID_0583":
                    case "VID_18A5&PID_0449":
                        // Four keys share the USB device panel, which is also the
                        // Style_Button_USBDevice fallback.
                        Panel_USBDevice = new UC_Dynamic.Animation_3rd.UC_Panel_USBDevice();
                        Canvas_DevicePanel.Children.Add(Panel_USBDevice);
                        break;
                    case "VID_0DB0&PID_B130":
                    case "VID_0DB0&PID_B13X":
                        bRainbowSelect = true;
                        // Both keys share this panel and set the rainbow flag.
                        Panel_Coreliquid = new UC_Dynamic.Animation_3rd.UC_Panel_Coreliquid();
                        Canvas_DevicePanel.Children.Add(Panel_Coreliquid);
                        break;
                    case "VID_0DB0&PID_EAC8":
                        bRainbowSelect = true;
                        Panel_7G15 = new UC_Dynamic.Animation_3rd.UC_Panel_7G15();
                        Canvas_DevicePanel.Children.Add(Panel_7G15);
                        break;
                    case "GRAXE66":
                        // Leaves the flag false, the same value the reset near the top already
                        // set.
                        bRainbowSelect = false;
                        Panel_GRAXE66 = new UC_Dynamic.Animation_3rd.UC_Panel_GRAXE66();
                        Canvas_DevicePanel.Children.Add(Panel_GRAXE66);
                        break;
                    default:
                        // An unmatched key draws something here only on the sync-only path.
                        // bonlyLED implies a type outside the listed style buttons, and every
                        // fallback case after the switch is one of those, so when MainStyle has no
                        // case below the canvas stays empty to the end.
                        if (bonlyLED == true) {
                            // MainStyle is copied once, so the switch uses a single value.
                            int tmpStyle = MainStyle;
                            // Style values 0 to 15 each map to their own sync panel and field; any
                            // other value adds nothing.
                            switch (tmpStyle) {
                                case 0:
                                    Panel_Sync0 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync0();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync0);
                                    break;
                                case 1:
                                    Panel_Sync1 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync1();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync1);
                                    break;
                                case 2:
                                    Panel_Sync2 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync2();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync2);
                                    break;
                                case 3:
                                    Panel_Sync3 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync3();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync3);
                                    break;
                                case 4:
                                    Panel_Sync4 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync4();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync4);
                                    break;
                                case 5:
                                    Panel_Sync5 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync5();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync5);
                                    break;
                                case 6:
                                    Panel_Sync6 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync6();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync6);
                                    break;
                                case 7:
                                    Panel_Sync7 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync7();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync7);
                                    break;
                                case 8:
                                    Panel_Sync8 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync8();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync8);
                                    break;
                                case 9:
                                    Panel_Sync9 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync9();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync9);
                                    break;
                                case 10:
                                    Panel_Sync10 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync10();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync10);
                                    break;
                                case 11:
                                    Panel_Sync11 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync11();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync11);
                                    break;
                                case 12:
                                    Panel_Sync12 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync12();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync12);
                                    break;
                                case 13:
                                    Panel_Sync13 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync13();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync13);
                                    break;
                                case 14:
                                    Panel_Sync14 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync14();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync14);
                                    break;
                                case 15:
                                    Panel_Sync15 = new UC_Dynamic.Animation_Sync.UC_Panel_Sync15();
                                    Canvas_DevicePanel.Children.Add(Panel_Sync15);
                                    break;
                            }
                            // 開啟的圖層裡面需填色的設備-OFF
                            foreach (int index in list_Off) {
                                // Devices in list_Off are painted 0,0,0. The three loops run in
                                // order (off, then NoAnimation, then rainbow), so an index present
                                // in more than one list ends with the later loop's call applied
                                // last.
                                SetDevicePathLED(index, 0, 0, 0);
                            }
                            // 開啟的圖層裡面需填色的設備-NoAnimation
                            foreach (int index in list_NoAnimation) {
                                // Devices in list_NoAnimation get the shared NoAnimation_R, _G and
                                // _B colour.
                                SetDevicePathLED(index, NoAnimation_R, NoAnimation_G, NoAnimation_B);
                            }
                            // 開啟的圖層的彩虹色的設備
                            foreach (int index in list_Rainbow) {
                                // Devices in list_Rainbow get rainbow fill, after any solid colour
                                // set by the loops above.
                                SetDevicePathRainbow(index, true);
                            }
                        }
                        break;
                }
            }



            // Reached both for keys with no matching case and for cases that add no panel, such as
            // the flag-only board keys and the per-key keyboards. Types not listed here, SLI among
            // them, leave the canvas empty.
            if (Canvas_DevicePanel.Children.Count == 0) {// 沒有填色
                switch (type) {
                    case "Style_Button_MB":
                        // The generic board picture used when a board key has no panel of its own.
                        Panel_MB = new UC_Dynamic.Animation_MB.UC_Panel_MB(); // 主機板NoAnimation
                        Canvas_DevicePanel.Children.Add(Panel_MB);
                        break;
                    // This type adds nothing, so the canvas stays empty and the resize below is
                    // skipped.
                    case "Style_Button_NB":
                        // 筆電NoAnimation(目前沒有這類的畫面)
                        break;
                    case "Style_Button_SSD":
                        // Same panel type as the SSD key group, so it replaces whatever that field
                        // held.
                        Panel_ENESSD = new UC_Dynamic.Animation_3rd.UC_Panel_ENESSD(); // SSDNoAnimation
                        Canvas_DevicePanel.Children.Add(Panel_ENESSD);
                        break;
                    case "Style_Button_DRAM":
                        // The generic memory panel, sized like the DRAM key cases and later
                        // overridden by the 1360 by 800 resize.
                        Panel_DRAM = new UC_Dynamic.Animation_3rd.UC_Panel_DRAM(); // DRAM Unknown
                        Panel_DRAM.Width = 1392;
                        Panel_DRAM.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_DRAM);
                        break;
                    case "Style_Button_KeyBoard":
                        Panel_KeyBoard = new UC_Dynamic.Animation_3rd.UC_Panel_KeyBoard(); // NoAnimation
                        Panel_KeyBoard.Width = 1620;
                        Panel_KeyBoard.Height = 1348;
                        Canvas_DevicePanel.Children.Add(Panel_KeyBoard);
                        break;
                    case "Style_Button_Mouse":
                        Panel_Mouse = new UC_Dynamic.Animation_3rd.UC_Panel_Mouse(); // NoAnimation
                        Panel_Mouse.Width = 1392;
                        Panel_Mouse.Height = 1156;
                        Canvas_DevicePanel.Children.Add(Panel_Mouse);
                        break;
                    case "Style_Button_Earphone":
                        Panel_Earphone = new UC_Dynamic.Animation_3rd.UC_Panel_Earphone(); // NoAnimation
                        Panel_Earphone.Width = 1208;
                        Panel_Earphone.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_Earphone);
                        break;
                    case "Style_Button_Fan":
                        Panel_Fan = new UC_Dynamic.Animation_3rd.UC_Panel_Fan();// NoAnimation
                        Panel_Fan.Width = 1208;
                        Panel_Fan.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_Fan);
                        break;
                    case "Style_Button_Mousemat":
                        Panel_Mousemat = new UC_Dynamic.Animation_3rd.UC_Panel_Mousemat(); // NoAnimation
                        Panel_Mousemat.Width = 1208;
                        Panel_Mousemat.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_Mousemat);
                        break;
                    case "Style_Button_EarphoneStand":
                        Panel_EarphoneStand = new UC_Dynamic.Animation_3rd.UC_Panel_EarphoneStand(); //NoAnimation
                        Panel_EarphoneStand.Width = 1208;
                        Panel_EarphoneStand.Height = 1005;
                        Canvas_DevicePanel.Children.Add(Panel_EarphoneStand);
                        break;
                    case "Style_Button_USBDevice":
                        Panel_USBDevice = new UC_Dynamic.Animation_3rd.UC_Panel_USBDevice();
                        Canvas_DevicePanel.Children.Add(Panel_USBDevice);
                        break;
                }
            }

            // 子視窗-客製化按鈕的顯示狀態
            if (Canvas_DevicePanel.Children.Count > 0) {
                (Canvas_DevicePanel.Children[0] as System.Windows.Controls.UserControl).Width = 1360;
                (Canvas_DevicePanel.Children[0] as System.Windows.Controls.UserControl).Height = 800;
            }
            // Before this point, the first canvas child, if any, has been resized to 1360 by 800,
            // overriding every per-case size; an empty canvas gets no resize. MiddleZoneState is
            // called last and receives whether the sync-only path applied.
            MiddleZoneState(bonlyLED);
        }
    }
}
