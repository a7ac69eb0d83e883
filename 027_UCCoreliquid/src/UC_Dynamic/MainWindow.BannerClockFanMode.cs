/*
 * Handles the LCD banner and clock pickers and the fan-mode buttons of a partial UserControl. The
 * banner and clock handlers read the choice from the last character of the button's name and pass
 * it to MainData. They update the vertical or horizontal preview, then re-check the matching
 * button of the other orientation under a guard flag so both orientations show the same choice.
 * Profile banner handlers either reuse an image already in a slot or, for an empty slot, ask for a
 * file, copy it under BasePath and load it as a bitmap. RdMode_Click sets FanModeIndex and
 * MainData.sFanMode on the UI thread and sends the log, registry and mode commands through
 * C_Client on a background task. It then returns to the dispatcher to restore curve data and views
 * and to rebuild hit boxes through CalculBallPoint, with CurFanIndex written on both threads along
 * the way.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Converters;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.System;
using System.Windows.Shell;
using CS_CommonAPI;
using CS_CommonAPI.CustomControl;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Interop;
using System.Resources;
using Image = System.Windows.Controls.Image;
using Button = System.Windows.Controls.Button;
using static CS_CommonAPI.C_LightControl;
using DX = CS_CommonAPI.C_DX;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        #region [ Function ]

        #region [ LCD ]

        /// <summary>
        /// Does nothing until bInitial is set. The button name must end in a digit from 1 to 4:
        /// rdbDefaultBannerImgV3 gives "3", so SetBannerDefault and CurrentBannerIndex both get 2.
        /// Default banners thus occupy indexes 0 to 3. Any other last character either makes
        /// Convert.ToInt32 throw or, for another digit, matches no case and leaves the preview
        /// unchanged.
        /// </summary>
        private void RdbDefaultBannerImgV_Checked(object sender, RoutedEventArgs e) {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name.Substring(rdb.Name.Length - 1);

            // 設定資料
            MainData.SetBannerDefault(Convert.ToInt32(strButtonName) - 1);
            CurrentBannerIndex = Convert.ToInt32(strButtonName) - 1;

            // 點擊事件
            switch (strButtonName) {
                case "1":
                    LCD_previewV.Source = DefaultBannerImgV1.Source;
                    // Setting the horizontal button to false and then true raises its Checked
                    // event even if it was already checked. That handler sees bBannerEvent set and
                    // skips re-checking this button, so the two handlers do not call each other
                    // without end. The flag is cleared once the horizontal side has finished.
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH1.IsChecked = false;
                        rdbDefaultBannerImgH1.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewV.Source = DefaultBannerImgV2.Source;
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH2.IsChecked = false;
                        rdbDefaultBannerImgH2.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewV.Source = DefaultBannerImgV3.Source;
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH3.IsChecked = false;
                        rdbDefaultBannerImgH3.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "4":
                    LCD_previewV.Source = DefaultBannerImgV4.Source;
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH4.IsChecked = false;
                        rdbDefaultBannerImgH4.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
            }

            // Persists the 0-based default index under the LCD key. The horizontal handler writes
            // the same value when it is triggered by the sync above.
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerIndex", CurrentBannerIndex);
        } // 點擊 RadioButton - Banner Default - V
        /// <summary>
        /// Tag "1" marks a slot that already holds an image, and any other tag marks an empty slot.
        /// Slots are files named by the digit under BasePath\LCD\BannerV, and profile slots 1 to 6
        /// follow the four default banners in the shared index.
        /// </summary>
        private void RdbProfileBannerImgV_Checked(object sender, RoutedEventArgs e) {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name.Substring(rdb.Name.Length - 1);
            string sBannerFile = BasePath + "\\LCD\\BannerV\\";
            // For a filled slot, an upload happens only when <digit>.bmp exists in the folder.
            // Without that file, only the preview changes.
            if (rdb.Tag.ToString() == "1") {
                // 已存在檔案
                if (File.Exists(sBannerFile + strButtonName + ".bmp")) {
                    sBannerFile += strButtonName + ".bmp";
                    MainData.UploadProfile("Banner", sBannerFile);
                }

                // 點擊事件
                switch (strButtonName) {
                    case "1":
                        LCD_previewV.Source = ProfileBannerImgV1.Source;
                        break;
                    case "2":
                        LCD_previewV.Source = ProfileBannerImgV2.Source;
                        break;
                    case "3":
                        LCD_previewV.Source = ProfileBannerImgV3.Source;
                        break;
                    case "4":
                        LCD_previewV.Source = ProfileBannerImgV4.Source;
                        break;
                    case "5":
                        LCD_previewV.Source = ProfileBannerImgV5.Source;
                        break;
                    case "6":
                        LCD_previewV.Source = ProfileBannerImgV6.Source;
                        break;
                }
                // Shifts profile slots past the defaults: slot 2 gives 2 + 4 - 1 = 5, so profile
                // banners take indexes 4 to 9.
                CurrentBannerIndex = Convert.ToInt32(strButtonName) + 4 - 1;

            } else {
                // An empty path is taken to mean no file was chosen and leads to the else branch
                // below.
                string filepath = GetOpenFile();
                if (filepath != "") {
                    // 複製;轉換檔案格式
                    string targetFile = sBannerFile + strButtonName + filepath.Substring(filepath.Length - 4);
                    // The target keeps the last four characters of the chosen path as its
                    // extension, so picking a.png for slot 2 gives BannerV\2.png. The copy
                    // overwrites whatever that slot held before.
                    File.Copy(filepath, targetFile, true);

                    // 更新點擊事件
                    rdb.Tag = "1";
                    // With Tag now "1", later clicks on this button take the filled-slot branch
                    // instead of opening the file dialog again.
                    MainData.UploadProfile("Banner", targetFile);

                    // 更新 Uri 圖片
                    FileStream stream = new FileStream(targetFile, FileMode.Open);
                    // The OnLoad cache option makes EndInit decode the whole image from the stream
                    // at once. The bitmap then no longer needs the stream and can be closed
                    // further down.
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();

                    // 點擊事件
                    switch (strButtonName) {
                        case "1":
                            ProfileBannerImgV1.Source = bitmap;
                            ProfileBannerImgV1.Opacity = 1;
                            break;
                        case "2":
                            ProfileBannerImgV2.Source = bitmap;
                            ProfileBannerImgV2.Opacity = 1;
                            break;
                        case "3":
                            ProfileBannerImgV3.Source = bitmap;
                            ProfileBannerImgV3.Opacity = 1;
                            break;
                        case "4":
                            ProfileBannerImgV4.Source = bitmap;
                            ProfileBannerImgV4.Opacity = 1;
                            break;
                        case "5":
                            ProfileBannerImgV5.Source = bitmap;
                            ProfileBannerImgV5.Opacity = 1;
                            break;
                        case "6":
                            ProfileBannerImgV6.Source = bitmap;
                            ProfileBannerImgV6.Opacity = 1;
                            break;
                    }

                    // 套用 banner
                    LCD_previewV.Source = bitmap;
                    // Closed only after the bitmap has been assigned to the slot image and the
                    // preview. Because of the OnLoad setting, the decoded pixels stay valid after
                    // the close.
                    stream.Close();
                    CurrentBannerIndex = Convert.ToInt32(strButtonName) + 4 - 1;
                } else {
                    // On cancel the button is unchecked and -1 is stored as the index. That -1 is
                    // still written to the registry at the end of the method.
                    rdb.IsChecked = false;
                    CurrentBannerIndex = -1;
                }

            }
            // 設定資料
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerIndex", CurrentBannerIndex);
        } // 點擊 RadioButton - Banner PRofile - V
        /// <summary>
        /// Mirrors the vertical default handler. The digit gives the 0-based index, the horizontal
        /// preview is updated, and the vertical button of the same number is forced through its
        /// Checked event under bBannerEvent.
        /// </summary>
        private void RdbDefaultBannerImgH_Checked(object sender, RoutedEventArgs e) {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name.Substring(rdb.Name.Length - 1);

            // 設定資料
            MainData.SetBannerDefault(Convert.ToInt32(strButtonName) - 1);
            CurrentBannerIndex = Convert.ToInt32(strButtonName) - 1;

            // 點擊事件
            switch (strButtonName) {
                case "1":
                    LCD_previewH.Source = DefaultBannerImgH1.Source;
                    // The vertical handler run by this toggle sees the flag set and does not
                    // toggle back. It still calls SetBannerDefault, updates LCD_previewV and
                    // writes the registry with the same index.
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV1.IsChecked = false;
                        rdbDefaultBannerImgV1.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewH.Source = DefaultBannerImgH2.Source;
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV2.IsChecked = false;
                        rdbDefaultBannerImgV2.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewH.Source = DefaultBannerImgH3.Source;
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV3.IsChecked = false;
                        rdbDefaultBannerImgV3.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "4":
                    LCD_previewH.Source = DefaultBannerImgH4.Source;
                    if (!bBannerEvent) {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV4.IsChecked = false;
                        rdbDefaultBannerImgV4.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
            }

            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerIndex", CurrentBannerIndex);
        } // 點擊 RadioButton - Banner Default - H
        /// <summary>
        /// Mirrors the vertical profile handler but uses the BannerH folder and LCD_previewH. Slot
        /// n again maps to index n + 3 when a filled or newly chosen slot is selected.
        /// </summary>
        private void RdbProfileBannerImgH_Checked(object sender, RoutedEventArgs e) {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name.Substring(rdb.Name.Length - 1);
            string sBannerFile = BasePath + "\\LCD\\BannerH\\";
            if (rdb.Tag.ToString() == "1") {
                // 已存在檔案
                if (File.Exists(sBannerFile + strButtonName + ".bmp")) {
                    sBannerFile += strButtonName + ".bmp";
                    MainData.UploadProfile("Banner", sBannerFile);
                }

                // 點擊事件
                switch (strButtonName) {
                    case "1":
                        LCD_previewH.Source = ProfileBannerImgH1.Source;
                        break;
                    case "2":
                        LCD_previewH.Source = ProfileBannerImgH2.Source;
                        break;
                    case "3":
                        LCD_previewH.Source = ProfileBannerImgH3.Source;
                        break;
                    case "4":
                        LCD_previewH.Source = ProfileBannerImgH4.Source;
                        break;
                    case "5":
                        LCD_previewH.Source = ProfileBannerImgH5.Source;
                        break;
                    case "6":
                        LCD_previewH.Source = ProfileBannerImgH6.Source;
                        break;
                }
                CurrentBannerIndex = Convert.ToInt32(strButtonName) + 4 - 1;
            } else {
                // Passes 1 where the vertical handler passes no argument. Which files this offers
                // is decided inside GetOpenFile.
                string filepath = GetOpenFile(1);
                if (filepath != "") {
                    // 複製;轉換檔案格式
                    string targetFile = sBannerFile + strButtonName + filepath.Substring(filepath.Length - 4);
                    File.Copy(filepath, targetFile, true);

                    // 更新點擊事件
                    rdb.Tag = "1";
                    MainData.UploadProfile("Banner", targetFile);

                    // 更新 Uri 圖片
                    FileStream stream = new FileStream(targetFile, FileMode.Open);
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();

                    // 點擊事件
                    switch (strButtonName) {
                        case "1":
                            ProfileBannerImgH1.Source = bitmap;
                            ProfileBannerImgH1.Opacity = 1;
                            break;
                        case "2":
                            ProfileBannerImgH2.Source = bitmap;
                            ProfileBannerImgH2.Opacity = 1;
                            break;
                        case "3":
                            ProfileBannerImgH3.Source = bitmap;
                            ProfileBannerImgH3.Opacity = 1;
                            break;
                        case "4":
                            ProfileBannerImgH4.Source = bitmap;
                            ProfileBannerImgH4.Opacity = 1;
                            break;
                        case "5":
                            ProfileBannerImgH5.Source = bitmap;
                            ProfileBannerImgH5.Opacity = 1;
                            break;
                        case "6":
                            ProfileBannerImgH6.Source = bitmap;
                            ProfileBannerImgH6.Opacity = 1;
                            break;
                    }

                    // 套用 banner
                    LCD_previewH.Source = bitmap;
                    stream.Close();
                    CurrentBannerIndex = Convert.ToInt32(strButtonName) + 4 - 1;
                } else {
                    rdb.IsChecked = false;
                    // Cancelling a pick unchecks the button and records -1 for the current banner.
                    CurrentBannerIndex = -1;
                }

            }
            // 設定資料
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerIndex", CurrentBannerIndex);
        } // 點擊 RadioButton - Banner PRofile - H

        /// <summary>
        /// Stores the clock digit twice. The registry gets ClockType as the string "1" to "3", and
        /// SetClockStyle gets the 0-based value, so "2" becomes style 1. No preview or sync happens
        /// for digits outside 1 to 3.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e) {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name.Substring(rdb.Name.Length - 1);

            // 設定資料
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "ClockType", strButtonName);
            CurrentClockType = Convert.ToInt32(strButtonName);
            MainData.SetClockStyle(CurrentClockType - 1);

            // 點擊事件
            switch (strButtonName) {
                case "1":
                    LCD_previewV.Source = DefaultClockV1.Source;
                    // Uses bClockEvent, which is separate from bBannerEvent, so banner syncing and
                    // clock syncing do not block each other. The horizontal handler called by this
                    // toggle writes ClockType and calls SetClockStyle again with the same value.
                    if (!bClockEvent) {
                        bClockEvent = true;
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewV.Source = DefaultClockV2.Source;
                    if (!bClockEvent) {
                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewV.Source = DefaultClockV3.Source;
                    if (!bClockEvent) {
                        bClockEvent = true;
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }

        } // 點擊 RadioButton - Clock Default - V
        /// <summary>
        /// Mirrors the vertical clock handler for the horizontal preview. CurrentClockType holds 1
        /// to 3 while the style index passed on is 0 to 2.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e) {
            if (!bInitial) return;
            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name.Substring(rdb.Name.Length - 1);

            // 設定資料
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "ClockType", strButtonName);
            CurrentClockType = Convert.ToInt32(strButtonName);
            MainData.SetClockStyle(CurrentClockType - 1);

            // 點擊事件
            switch (strButtonName) {
                case "1":
                    LCD_previewH.Source = DefaultClockH1.Source;
                    // The forced false-then-true toggle on the vertical button runs its handler
                    // once. That handler skips its own sync while the flag is set.
                    if (!bClockEvent) {
                        bClockEvent = true;
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewH.Source = DefaultClockH2.Source;
                    if (!bClockEvent) {
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewH.Source = DefaultClockH3.Source;
                    if (!bClockEvent) {
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }
        } // 點擊 RadioButton - Clock Default - H
        #endregion



        #region [ Fan ]

        // Fan Mode - RadioButton
        private void RdMode_Click(object sender, RoutedEventArgs e) {
            //暫時禁用按鈕功能
            Canvas_Loading.Visibility = Visibility.Visible;
            // The loading overlay and storyboard start at once and are only hidden and stopped at
            // the very end of the dispatcher callback. The overlay therefore stays up while all
            // device commands are sent.
            story.Begin();


            RadioButton rdb = sender as RadioButton;
            string strButtonName = rdb.Name;

            // The four preset buttons hide the reset buttons and set FanModeIndex 0 to 3 together
            // with the mode text. rdbGIMode maps to "SmartMode" at index 3. A sender with any
            // other name leaves both values unchanged, but the background task still re-sends the
            // current mode.
            switch (strButtonName) {
                case "rdbBalance":
                    // 隱藏 Reset Button
                    bt_Reset1.Visibility = Visibility.Hidden;
                    bt_Reset2.Visibility = Visibility.Hidden;
                    bt_Reset3.Visibility = Visibility.Hidden;

                    // 更新風扇模式索引
                    FanModeIndex = 0;
                    MainData.sFanMode = "Balance";
                    break;
                case "rdbSilent":
                    // 隱藏 Reset Button
                    bt_Reset1.Visibility = Visibility.Hidden;
                    bt_Reset2.Visibility = Visibility.Hidden;
                    bt_Reset3.Visibility = Visibility.Hidden;

                    // 更新風扇模式索引
                    FanModeIndex = 1;
                    MainData.sFanMode = "Silent";
                    break;
                case "rdbGameMode":
                    // 隱藏 Reset Button
                    bt_Reset1.Visibility = Visibility.Hidden;
                    bt_Reset2.Visibility = Visibility.Hidden;
                    bt_Reset3.Visibility = Visibility.Hidden;

                    // 更新風扇模式索引
                    FanModeIndex = 2;
                    MainData.sFanMode = "GameMode";
                    break;
                case "rdbGIMode":
                    // 隱藏 Reset Button
                    bt_Reset1.Visibility = Visibility.Hidden;
                    bt_Reset2.Visibility = Visibility.Hidden;
                    bt_Reset3.Visibility = Visibility.Hidden;
                    FanModeIndex = 3;
                    MainData.sFanMode = "SmartMode";
                    break;
                case "rdbCustomize":
                    // Reset Button 看是否曾編輯過風扇點
                    bt_Reset1.Visibility = ResetButton[0] ? Visibility.Visible : Visibility.Collapsed;
                    bt_Reset2.Visibility = ResetButton[1] ? Visibility.Visible : Visibility.Collapsed;
                    bt_Reset3.Visibility = ResetButton[2] ? Visibility.Visible : Visibility.Collapsed;
                    // 更新風扇模式索引
                    FanModeIndex = 4;
                    MainData.sFanMode = "Customize";

                    #region [ 設定 Smart Control - Fan Setting ]
                    // Loads saved points for fans 0 to 4 into mode slot 4. Each registry key
                    // Fan<j> supplies T1 to T4 and D1 to D4, and the byte cast keeps only the low
                    // 8 bits, so 300 would become 44. A fan without a saved key keeps whatever
                    // slot 4 already held.
                    for (int j = 0; j < 5; j++) {
                        // 若存在 Customize 註冊表項 -> 讀取
                        if (C_Registry.IsKeyExist($"Component\\Coreliquid\\Fan\\Fan{j}")) {
                            for (int k = 1; k <= 4; k++) {
                                _Struct_Coreliquid[FanModeIndex][j].Level_T[k - 1] = (byte)C_Registry.GetKeyIntValue($"Component\\Coreliquid\\Fan\\Fan{j}", $"T{k}");
                                _Struct_Coreliquid[FanModeIndex][j].Level_D[k - 1] = (byte)C_Registry.GetKeyIntValue($"Component\\Coreliquid\\Fan\\Fan{j}", $"D{k}");
                            }

                        }
                    }
                    #endregion

                    // Sync 
                    cb_AllSync.Visibility = Visibility.Visible;
                    // When AllSync is 1, all three link boxes are checked and locked. Otherwise
                    // only the first is checked and locked and the other two can be toggled.
                    MainData.iAllsync = C_Registry.GetKeyIntValue("Component\\Coreliquid\\Fan", "AllSync");
                    if (MainData.iAllsync == 1) {
                        cb_AllSync.IsChecked = true;
                        cb_LinkFan1.IsChecked = true;
                        cb_LinkFan2.IsChecked = true;
                        cb_LinkFan3.IsChecked = true;
                        cb_LinkFan1.IsEnabled = false;
                        cb_LinkFan2.IsEnabled = false;
                        cb_LinkFan3.IsEnabled = false;
                    } else {
                        cb_LinkFan1.IsChecked = true;
                        cb_LinkFan2.IsChecked = false;
                        cb_LinkFan3.IsChecked = false;
                        cb_LinkFan1.IsEnabled = false;
                        cb_LinkFan2.IsEnabled = true;
                        cb_LinkFan3.IsEnabled = true;
                    }
                    bd_LinkFan1.Visibility = Visibility.Hidden;
                    bd_LinkFan2.Visibility = Visibility.Hidden;
                    bd_LinkFan3.Visibility = Visibility.Hidden;

                    // BackGround - Smart
                    if (DataCenter.CurrentDegree_Temp == 1) {
                        Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator_f") as ImageSource;
                        Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_pump_f") as ImageSource;
                        Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator_f") as ImageSource;
                    } else {
                        Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator") as ImageSource;
                        Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_pump") as ImageSource;
                        Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator") as ImageSource;
                    }

                    // Customize
                    Canvas_FanSettingLine.Visibility = Visibility.Visible;
                    tb_CustomizeFan.Visibility = Visibility.Visible;
                    // The three curve views map to fans 0, 3 and 4, so fans 1 and 2 have data but
                    // no view here. SetSmartBall numbers points from 1, so array point j becomes
                    // ball j + 1.
                    for (int i = 0; i < 3; i++) {
                        switch (i) {
                            case 0: CurFanIndex = 0; break;
                            case 1: CurFanIndex = 3; break;
                            case 2: CurFanIndex = 4; break;
                        }
                        for (int j = 0; j < 4; j++) {
                            _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                        }
                        _View_SamrtFAN[i].Visibility = Visibility.Hidden;
                        _View_SamrtFAN_Smart[i].Visibility = Visibility.Hidden;
                        _View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;
                    }
                    break;
            }

            // Everything in this task runs off the UI thread. The control changes at the end are
            // marshalled back through Dispatcher.BeginInvoke.
            Task.Factory.StartNew(() => {
                #region [ (Add hiddenMenu) 紀錄進入模式資訊 - LOG ]
                byte[] LogBytes;
                // Logging depends on the SDK version: a Minor above 2021 always qualifies, and
                // 2021 needs Build 502 or later. So 2021.501 sends no log and 2021.502 does.
                if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502)) {
                    // 準備數據
                    LogBytes = Encoding.UTF8.GetBytes($"{DataCenter.FeatureName[0]}_{MainData.sFanMode}");

                    // 調整陣列大小
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + LogBytes.Length);
                    // The first 8 bytes of CMD_ActionData are kept as a header, because
                    // Array.Resize preserves existing elements. The UTF-8 text is placed from
                    // offset 8, so a 14-byte text gives a 22-byte command.
                    Array.Copy(LogBytes, 0, DataCenter.CMD_ActionData, 8, LogBytes.Length);

                    // The log command goes to id 9999, which also receives the registry write
                    // below, while the mode commands go to the component's id.
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    if (ByteBuffer.Length == 1) {
                        int iStatus = ByteBuffer[0];
                    }
                }
                #endregion

                // 註冊表記錄紀錄
                JSON_Bytes = Encoding.UTF8.GetBytes($"Component\\Coreliquid\\Fan,Mode,{MainData.sFanMode}");

                // Builds a registry request in the same way: an 8-byte header followed by the text
                // "key,value name,value". This stores the chosen mode under the Fan key.
                Array.Resize(ref MainData.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, MainData.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);

                ByteBuffer = C_Client.SendData(9999, MainData.CMD_REG_SetKeyValue);

                // Sends one preset command per mode text. Customize is sent through the per-fan
                // path below instead.
                switch (MainData.sFanMode) {
                    case "Balance":
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
                        break;
                    case "Silent":
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
                        break;
                    case "GameMode":
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
                        break;
                    case "SmartMode":
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartMode);
                        break;
                    case "Customize":
                        // 設到 Struct 準備進入模式
                        for (int j = 0; j < 5; j++) {
                            // ApplyFanControl takes no arguments, so the loop passes each fan 0 to
                            // 4 through CurFanIndex. That field is the only value that changes
                            // between calls.
                            CurFanIndex = j;
                            ApplyFanControl();
                        }


                        // 上次有離開 Customize 模式再進入 -> 再 set 一次 Customize index
                        JSON_Bytes = new byte[1];

                        // The new one-byte array is zero, so CMD_SetCustomize is resized to 3
                        // bytes: its first two bytes are kept and a 0 is written at offset 2.
                        Array.Resize(ref MainData.CMD_SetCustomize, 2 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, MainData.CMD_SetCustomize, 2, JSON_Bytes.Length);

                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                        break;
                }

                // ⬇️更新 UI 的程式碼⬇️

                this.Dispatcher.BeginInvoke(new Action(() => {
                    #region [ Update Temp ]
                    // 確認符合溫轉條件 -> 顯示溫度來源
                    CheckShowMonitor();
                    #endregion

                    #region [ Reset Customize Struct ]

                    // For any mode except Customize, slots 0 to 3 are restored from Array_FanMode,
                    // with column 0 going into Level_T and column 1 into Level_D. Slot 3 has 7
                    // points and the others have 4. Slot 4 is left untouched, so registry-loaded
                    // points stay for the next Customize.
                    if (MainData.sFanMode != "Customize") {
                        for (int j = 0; j < 4; j++) {
                            for (int k = 0; k < 5; k++) {
                                if (j == 3) {
                                    for (int i = 0; i < 7; i++) {
                                        _Struct_Coreliquid[j][k].Level_T[i] = Array_FanMode[j][k][i, 0];
                                        _Struct_Coreliquid[j][k].Level_D[i] = Array_FanMode[j][k][i, 1];
                                    }
                                    continue;
                                }
                                for (int i = 0; i < 4; i++) {
                                    _Struct_Coreliquid[j][k].Level_T[i] = Array_FanMode[j][k][i, 0];
                                    _Struct_Coreliquid[j][k].Level_D[i] = Array_FanMode[j][k][i, 1];
                                }
                            }
                        }

                        #region [ Reset Fan Setting UI ]
                        // Puts the link controls back to their non-Customize layout: all three
                        // boxes checked, the first locked, and only the first border shown.
                        cb_AllSync.Visibility = Visibility.Hidden;
                        cb_LinkFan1.IsEnabled = false;
                        cb_LinkFan2.IsEnabled = true;
                        cb_LinkFan3.IsEnabled = true;
                        cb_LinkFan1.IsChecked = true;
                        cb_LinkFan2.IsChecked = true;
                        cb_LinkFan3.IsChecked = true;
                        bd_LinkFan1.Visibility = Visibility.Visible;
                        bd_LinkFan2.Visibility = Visibility.Hidden;
                        bd_LinkFan3.Visibility = Visibility.Hidden;

                        // Resets the selection to the first fan. CurFanIndex is changed again by
                        // the view loop and the hit-box loop below.
                        ClickIndex = 0;
                        CurFanIndex = 0;
                        // BackgroundGG - Smart
                        if (DataCenter.CurrentDegree_Temp == 1) {
                            Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                            Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                            Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                        } else {
                            Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                            Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                            Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                        }

                        // Customize - FanSettingLine
                        Canvas_FanSettingLine.Visibility = Visibility.Hidden;
                        tb_CustomizeFan.Visibility = Visibility.Hidden;
                        // Uses the same 0, 3, 4 fan mapping as Customize. Mode 3 fills the 7-ball
                        // Smart view and shows it, while the other presets fill the 4-ball view,
                        // so exactly one view per column is visible.
                        for (int i = 0; i < 3; i++) {
                            switch (i) {
                                case 0: CurFanIndex = 0; break;
                                case 1: CurFanIndex = 3; break;
                                case 2: CurFanIndex = 4; break;
                            }

                            if (FanModeIndex == 3) {
                                for (int j = 0; j < 7; j++) {
                                    _View_SamrtFAN_Smart[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                                }
                                _View_SamrtFAN[i].Visibility = Visibility.Hidden;
                                _View_SamrtFAN_Smart[i].Visibility = Visibility.Visible;
                            } else {
                                for (int j = 0; j < 4; j++) {
                                    _View_SamrtFAN[i].SetSmartBall(j + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[j], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[j]);
                                }
                                _View_SamrtFAN[i].Visibility = Visibility.Visible;
                                _View_SamrtFAN_Smart[i].Visibility = Visibility.Hidden;
                            }
                            _View_SamrtFAN_Customize[i].Visibility = Visibility.Hidden;
                        }

                        #endregion
                    }
                    #endregion

                    // 建立座標陣列（Left, Top, Right, Bottom）
                    for (int j = 0; j < 5; j++) {
                        // When this loop ends, CurFanIndex is 4 whatever was set earlier in this
                        // callback.
                        CurFanIndex = j;
                        CalculBallPoint();
                    }

                    // Init Control display
                    ThreadUpdateUI(true);

                    //更新完成後啟用按鈕功能
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    // Removing the overlay and stopping the storyboard last means the buttons stay
                    // blocked until the views, hit boxes and ThreadUpdateUI have all run.
                    story.Stop();
                }));
            });


        }

        // Fan Mode - 計算風扇點邊界座標
        private void CalculBallPoint() {
            // Builds a 32-unit square hit box around each curve point for all five fans: 7 points
            // when FanModeIndex is 3 and 4 otherwise. Each box holds left, top, right and bottom.
            // The centre x is Level_T × 6, and the centre y is (100 − Level_D) × 3.15, so a higher
            // Level_D sits higher on screen.
            for (int j = 0; j < 5; j++) {
                if (FanModeIndex == 3) {
                    for (int i = 0; i < 7; i++) {
                        CurBorderPoint[j][i] = new double[4];
                        // For example, Level_T 50 gives a centre of 300, so left is 284 and right
                        // 316. Level_T 0 gives a left edge of -16.
                        CurBorderPoint[j][i][0] = _Struct_Coreliquid[FanModeIndex][j].Level_T[i] * 6 - 16;
                        // For example, Level_D 60 gives a centre of 40 × 3.15 = 126, so top is 110
                        // and bottom 142. Level_D 100 gives a top of -16, and values above 100
                        // move the box further up.
                        CurBorderPoint[j][i][1] = (100 - _Struct_Coreliquid[FanModeIndex][j].Level_D[i]) * 3.15 - 16;
                        CurBorderPoint[j][i][2] = CurBorderPoint[j][i][0] + 32;
                        CurBorderPoint[j][i][3] = CurBorderPoint[j][i][1] + 32;
                    }
                } else {
                    for (int i = 0; i < 4; i++) {
                        CurBorderPoint[j][i] = new double[4];
                        // The same box formula is used for the 4-point modes. Each point gets a
                        // new four-element array, which replaces any box kept from an earlier
                        // mode.
                        CurBorderPoint[j][i][0] = _Struct_Coreliquid[FanModeIndex][j].Level_T[i] * 6 - 16;
                        CurBorderPoint[j][i][1] = (100 - _Struct_Coreliquid[FanModeIndex][j].Level_D[i]) * 3.15 - 16;
                        CurBorderPoint[j][i][2] = CurBorderPoint[j][i][0] + 32;
                        CurBorderPoint[j][i][3] = CurBorderPoint[j][i][1] + 32;
                    }
                }
            }
        }


        #endregion

        #endregion
    }
}
