/*
 * Drives the cooler panel's fan and LCD pages by sending HID commands through the CoreLiquidData
 * singleton and reacting to the events it raises when replies arrive. The constructor attaches the
 * handlers here to those events and downloads an LCD configuration profile chosen by the UI
 * language. Many requests follow one pattern: attach a handler, issue the command, and have the
 * handler detach itself when it runs, so each attachment handles one reply.
 * HIDPanel.SetOutputData_Flag is a shared gate. Mode clicks and brightness changes close it before
 * sending, and reply handlers or CheckFWVer open it again. Reading the LCD mode chains through
 * rotation reads before the mode's setting values are requested.
 */
using System;
using Microsoft.Win32;
using CALSAREN_SA_ControlPanel.UI_Component.UC_Popup;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GifEncoding;
using CS_CommonAPI;
using CALSAREN_SA_ControlPanel.Core;
using CALSAREN_SA_ControlPanel.Resource.Language.String_Table;
using static UC_Color.Helper.BitmapHelper;
using static CS_CommonAPI.BitmapHelper;
using static CS_CommonAPI.CommonFunction;
using static CS_CommonAPI.CommonPanel;
using System.Runtime.CompilerServices;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        UC_Panel_UploadDelete Panel_UploadDelete;
        /// <summary>
        /// Sent to the device as the clock index when an upload on the clock page succeeds; the
        /// byte cast there keeps only the low eight bits.
        /// </summary>
        private int CurrentGifIndex;
        private int CurrentBannerIndex;
        /// <summary>
        /// Selects the branch of GetPanelUploadRes that handles an upload result; a page other than
        /// GifImg, Banner or Clock makes that handler do nothing beyond detaching.
        /// </summary>
        private MainWindow.LCDPage CurrentLCDPage;



        private byte[] JSON_Bytes;

        private byte[] ByteBuffer;
        private Point CurPoint;
        private byte MoveT = 0;
        private byte MoveD = 0;
        private int CurFanIndex = 0;
        private int FanModeIndex = 0;
        private int ClickIndex = 0;
        private int CurTemp = 0;
        private bool GetBool = false;

        private ThreadStart ThreadStart_MonitorShow;
        public Thread Thread_MonitorShow;

        /// <summary>
        /// Set by the LCD page button or by demo mode; until then the brightness slider handler
        /// rolls changes back instead of sending them.
        /// </summary>
        private bool bInitial = false;
        private bool bK240 = false;

        /// <summary>
        /// Per-page upload flags; a failed upload in GetPanelUploadRes sets the page's flag back to
        /// true and re-enables that page's grid.
        /// </summary>
        private bool bGifEvent = true, bBannerEvent = true, bClockEvent = true;

        public MainWindow()
        {
            InitializeComponent();

            // These subscriptions stay attached for the control's lifetime unless a handler
            // removes itself, as CheckFWVer, GetLCDBrightness, GetLCDRotation, GetLCDMode and
            // GetPanelUploadRes do on their first call.
            CoreLiquidData.GetInstance().LS.CurrentLanguage.TextChanged += CurrentLanguage_TextChanged;
            if (!CoreLiquidData.GetInstance().IsCoreLiquid240)
                Coreliquid_Title.Text = "Core Lquid";

            Slider_Brightness.SliderValue_TextChange += Slider_Brightness_SliderValue_TextChange;
            CoreLiquidData.GetInstance().UIWorkMode_Event += GetUIWorkMode;
            CoreLiquidData.GetInstance().ReadFanSpeed_Event += GetFanSpeed;
            CoreLiquidData.GetInstance().PanelUploadRes += GetPanelUploadRes;
            CoreLiquidData.GetInstance().ReadLCDMode_Event += GetLCDMode;
            CoreLiquidData.GetInstance().SetBrightness_Event += GetLCDBrightness;
            CoreLiquidData.GetInstance().SetRotation_Event += GetLCDRotation;
            CoreLiquidData.GetInstance().ReadBannerText_Event += GetLCDBannerText;
            CoreLiquidData.GetInstance().ClickFinish_Event += GetClickFinish;
            CoreLiquidData.GetInstance().CheckFirmwareVer_Event += CheckFWVer;
            CoreLiquidData.GetInstance().RGBModeList_Event += SetDefaultGif;
            // Completion of GIF encoding starts the GIF upload chain, which GetPanelUploadRes
            // continues by attaching GifUploadStep2.
            GIF_Encoder.EncodingFinish += GifUploadStep1;

            // The profile is picked by exact language-code match, so any code other than the four
            // listed, for example "fr-FR", falls back to the English profile.
            if (CoreLiquidData.GetInstance().LS.GetCurLanguageCode == "zh-CN")
                CoreLiquidData.GetInstance().WC.DownloadConfigurationFile(LcdProfileType.Simplified_Chinese);
            else if (CoreLiquidData.GetInstance().LS.GetCurLanguageCode == "zh-TW")
                CoreLiquidData.GetInstance().WC.DownloadConfigurationFile(LcdProfileType.Traditional_Chinese);
            else if (CoreLiquidData.GetInstance().LS.GetCurLanguageCode == "ja-JP")
                CoreLiquidData.GetInstance().WC.DownloadConfigurationFile(LcdProfileType.Japanese);
            else if (CoreLiquidData.GetInstance().LS.GetCurLanguageCode == "ko-KR")
                CoreLiquidData.GetInstance().WC.DownloadConfigurationFile(LcdProfileType.Korean);
            else
                CoreLiquidData.GetInstance().WC.DownloadConfigurationFile(LcdProfileType.English);
            CommonPanel.CheckWidgetDownloadEvent += CheckDownloadFlag;

            // 關於panel load的順序
            // 確認fw version 正確後 再執行後續動作
            // setting fan -> 讀取模式 -> 讀取當下模式轉速
            // setting lcd -> 核對host與device的json檔時間戳 -> 讀取背光 -> 讀取方向 -> 讀取json bytes -> 檢查device端rom空間
        }

        #region <<< 切換語系 >>>
        /// <summary>
        /// Called when the current language text changes; it re-applies the localized OK and Cancel
        /// captions to the shared pop-up message box.
        /// </summary>
        private void CurrentLanguage_TextChanged(string obj)
        {
            #region <<< UC_Pop_MessageBox >>>
            PopMessage.SetButtonText(LanguageStringTable.GetStringValue("Word_OK"), LanguageStringTable.GetStringValue("Word_Cancel"));
            #endregion
        }
        #endregion

        private void CheckFWVer()
        {
            // Detaches itself at once, so only the first firmware-version event runs the setup
            // below.
            CoreLiquidData.GetInstance().CheckFirmwareVer_Event -= CheckFWVer;

            // Opens the shared output gate, which lets Rdb_Click and the brightness slider send
            // commands.
            HIDPanel.SetOutputData_Flag = true;

            // In demo mode the LCD mode buttons are enabled and both pages shown without any
            // device exchange, and bInitial is set so brightness changes are sent.
            if (Define.DEMO_MODE)
            {
                rdbHardwareMonitor.IsEnabled = true;
                rdbGifImage.IsEnabled = true;
                rdbBanner.IsEnabled = true;
                rdbClock.IsEnabled = true;

                gridFan.Visibility = Visibility.Visible;
                gridLCD.Visibility = Visibility.Visible;
                bInitial = true;
            }
        }
        #region << GIF >>
        private void CheckLCDJsonFile()
        {
            // Four two-byte rows passed to PackCmd; the row comments name each field.
            byte[,] ExcelHeader ={
                   { 0x20, 0x03}, // usb package id
                   { 0x30, 0x03}, // idle package id
                   { 0x50, 0xff}, // command id(1 byte)
                   { 0x00, 0x00}         // payload

            };

            // The 240 model replaces the bytes of the first two rows only; the command id and
            // payload rows are left as declared.
            if (CoreLiquidData.GetInstance().IsCoreLiquid240 == true)
            {
                ExcelHeader[0, 0] = 0x11;
                ExcelHeader[0, 1] = 0x03;
                ExcelHeader[1, 0] = 0x08;
                ExcelHeader[1, 1] = 0x03;
            }

            var ReadLCDBrightnessPacket = CoreLiquidData.GetInstance().PackCmd((byte)CoreLiquid_CommandBufferIndex.A59_LCD, (byte)CoreLiquid_CommandIndex.A59_LCD_ReadInfo, ExcelHeader, CoreLiquid_CommandLength.A59_LCD_ReadInfo, null);
            // The input buffer index is set and the handler attached before the write, so the
            // reply to this command is read from the A59_LCD buffer by CheckLCDJsonFile_Response.
            HIDPanel.InputBufferIndex = (byte)CoreLiquid_CommandBufferIndex.A59_LCD;
            HIDPanel.InputReportEvt += CheckLCDJsonFile_Response;
            CoreLiquidData.GetInstance().WriteHIDOutputReportEx(ReadLCDBrightnessPacket, HIDPanel.DefRetryTimes, 500);
        }

        private void CheckLCDJsonFile_Response()
        {
            // Runs on every input report while attached; reports that fail the check leave it
            // attached, so it keeps inspecting later reports until one matches.
            var InputData = HIDPanel.InputDataBuffer;
            // A reply is accepted only when bytes 0 and 1 are 0x21 and 0x03 and byte 7 is 0x01.
            if (InputData[0] == 0x21 && InputData[1] == 0x03 && InputData[7] == 0x01)
            {
                HIDPanel.InputReportEvt -= CheckLCDJsonFile_Response;
                byte[] TimeStamp = new byte[8];
                // The eight bytes from offset 10 of the reply are copied out as the device-side
                // timestamp.
                Array.Copy(HIDPanel.InputDataBuffer, 10, TimeStamp, 0, 8);
            }
        }
        #endregion
        /// <summary>
        /// 控制盒讀取風扇模式
        /// </summary>
        /// <param name="FanMode"></param>
        private void GetUIWorkMode(ReadFanMode_Obj FanMode)
        {
            // Detaches from ReadFanMode_Event, so each attachment made in Rdb_Click's fan branch
            // handles one reply.
            CoreLiquidData.GetInstance().ReadFanMode_Event -= GetUIWorkMode;
            // Maps the device's mode index to the matching radio button; index 3 and any unlisted
            // value fall to the default and select Balance, the same as index 1.
            switch (FanMode.ModeIndex)
            {
                case 0:
                    rdbSilent.IsChecked = true;
                    break;
                case 1:
                    rdbBalance.IsChecked = true;
                    break;
                case 2:
                    rdbGameMode.IsChecked = true;
                    break;
                case 4:
                    rdbCustomize.IsChecked = true;
                    break;
                case 5:
                    rdbGIMode.IsChecked = true;
                    break;
                default:
                    rdbBalance.IsChecked = true;
                    break;
            }

            // After showing the current mode it issues a read for mode index 4, which Rdb_Click
            // notes as the customize mode.
            ReadFanMode_Obj item = new ReadFanMode_Obj();
            item.ModeIndex = 4;
            CoreLiquidData.GetInstance().ReadFanMode(item);
        }

        #region << 模式切換 >>
        private void Rdb_Click(object sender, RoutedEventArgs e)
        {
            // Clicks while a command is pending are dropped, so each click sends at most one
            // request at a time.
            if (HIDPanel.SetOutputData_Flag == false)
                return;
            // Only the response handlers or CheckFWVer set the flag back to true. The LCD branch
            // below sends no command, so it reopens the gate itself.
            HIDPanel.SetOutputData_Flag = false;

            // The tag is compared as a string: "0" opens the fan page and "1" the LCD page.
            switch (((RadioButton)sender).Tag)
            {
                // FAN
                case "0":
                    {
                        CoreLiquidData.GetInstance().UIWorkMode = 0;
                        PopMessage.Visibility = Visibility.Hidden;
                        gridFan.Visibility = Visibility.Visible;
                        NotInitial();

                        // Entering the fan page clears sync, dims the three reset buttons and
                        // zeroes the click and temperature counters before reading the mode.
                        cb_AllSync.IsChecked = false;
                        bt_Reset1.Opacity = 0.3;
                        bt_Reset2.Opacity = 0.3;
                        bt_Reset3.Opacity = 0.3;
                        ClickIndex = 0;
                        CurTemp = 0;

                        ReadFanMode_Obj item = new ReadFanMode_Obj();
                        item.ModeIndex = 4;     // rdbCustomize
                        CoreLiquidData.GetInstance().ReadFanMode(item);
                        // GetUIWorkMode is attached after the read is issued and removes itself
                        // when it runs.
                        CoreLiquidData.GetInstance().ReadFanMode_Event += GetUIWorkMode;
                    }
                    break;
                // LCD
                case "1":
                    {
                        CoreLiquidData.GetInstance().UIWorkMode = 1;
                        NotInitial();
                        gridLCD.Visibility = Visibility.Visible;

                        // 安全鎖
                        bInitial = true;
                        // The LCD branch enables the four LCD mode buttons; together with bInitial
                        // this lets brightness changes reach the device.
                        rdbHardwareMonitor.IsEnabled = true;
                        rdbGifImage.IsEnabled = true;
                        rdbBanner.IsEnabled = true;
                        rdbClock.IsEnabled = true;
                        HIDPanel.SetOutputData_Flag = true;
                    }
                    break;
            }
        }
        #endregion

        private void GetFanSpeed()
        {
            // The singleton's fan-speed bytes are read in little-endian pairs, each pair forming
            // one speed value.
            int P0 = CoreLiquidData.GetInstance().DashBoard_FAN_Speed[0];
            int P1 = CoreLiquidData.GetInstance().DashBoard_FAN_Speed[1];
            int P2 = CoreLiquidData.GetInstance().DashBoard_FAN_Speed[2];
            int P3 = CoreLiquidData.GetInstance().DashBoard_FAN_Speed[3];
            // Low byte plus high byte shifted left by eight; for example bytes 0x10 and 0x05 give
            // 16 + 1280 = 1296. The "{0:00}" format pads to at least two digits, so 7 prints as
            // "07".
            P0 = P0 + (P1 << 8);
            P1 = P2 + (P3 << 8);

            // Only the 360 model reads a third pair from bytes 4 and 5 and shows three speeds on
            // one line; other models show two speeds on two lines.
            if (CoreLiquidData.GetInstance().IsCoreLiquid360 == false)
            {
                FanSpeed.Text = ("Radiator:" + String.Format("{0:00}", P0) + "\nPump:" + String.Format("{0:00}", P1));
            }
            else
            {
                int P4 = CoreLiquidData.GetInstance().DashBoard_FAN_Speed[4];
                int P5 = CoreLiquidData.GetInstance().DashBoard_FAN_Speed[5];
                P2 = P4 + (P5 << 8);
                FanSpeed.Text = ("Radiator:" + String.Format("{0:00}", P0) + ", Pump:" + String.Format("{0:00}", P1) + ", WaterBlockPump:" + String.Format("{0:00}", P2));
            }
        }

        #region <<< 圖片(G17使用) >>>
        private void GetPanelUploadRes(bool res)
        {
            // Detaches on its first call, so each upload needs PanelUploadRes attached again to
            // get its result.
            CoreLiquidData.GetInstance().PanelUploadRes -= GetPanelUploadRes;
            if (CurrentLCDPage == LCDPage.GifImg)
            {
                if (res == true)
                {
                    // MessageBox.Show is modal, so the end command below is sent only after the
                    // user dismisses the message.
                    MessageBox.Show(LanguageStringTable.GetStringValue("LCD_Message_Step2")
                        , LanguageStringTable.GetStringValue("Namelist_1204_0"), MessageBoxButton.OK, MessageBoxImage.None,MessageBoxResult.OK);
                    // On success the end-of-upload command is sent with GifUploadStep2 attached to
                    // its completion event, continuing the GIF upload chain.
                    CoreLiquidData.GetInstance().WC.UploadEndCmd_Event += GifUploadStep2;
                    CoreLiquidData.GetInstance().WC.UploadGifEndCmd();
                       
                }
                else
                {
                    MessageBox.Show(LanguageStringTable.GetStringValue("RGB_Image_Message_ErrorFormat")
                        , LanguageStringTable.GetStringValue("Namelist_1204_0"), MessageBoxButton.OK, MessageBoxImage.None,MessageBoxResult.OK);
                    // On failure the page is unlocked again by resetting its flag and re-enabling
                    // its grid.
                    bGifEvent = true; gridGifImg.IsEnabled = true;
                    // 套回原本名稱
                    switch (CoreLiquidData.GetInstance().LS.GetCurLanguageCode)
                    {
                        case "en":
                            Button_BannerUpload.Content = "Choose files";
                            break;
                        case "zh-TW":
                            Button_BannerUpload.Content = "選擇檔案";
                            break;
                        case "zh-CN":
                            Button_BannerUpload.Content = "选择档案";
                            break;
                        case "ja-JP":
                            Button_BannerUpload.Content = "ファイルを";
                            break;
                        case "ko-KR":
                            Button_BannerUpload.Content = "파일 선택";
                            break;
                    }
                }
            }
            else if (CurrentLCDPage == LCDPage.Banner)
            {
                if (res == true)
                {
                    MessageBox.Show(LanguageStringTable.GetStringValue("LCD_Message_Step2")
                        , LanguageStringTable.GetStringValue("Namelist_1204_0"), MessageBoxButton.OK, MessageBoxImage.None,MessageBoxResult.OK);
                    // The banner page follows the same two-step pattern as the GIF page, with
                    // BannerUploadStep2 attached for the end command.
                    CoreLiquidData.GetInstance().WC.UploadEndCmd_Event += BannerUploadStep2;
                    CoreLiquidData.GetInstance().WC.UploadBannerEndCmd();
                }
                else
                {
                    MessageBox.Show(LanguageStringTable.GetStringValue("RGB_Image_Message_ErrorFormat")
                        , LanguageStringTable.GetStringValue("Namelist_1204_0"), MessageBoxButton.OK, MessageBoxImage.None,MessageBoxResult.OK);
                    bBannerEvent = true; gridBanner.IsEnabled = true;
                    // 套回原本名稱
                    switch (CoreLiquidData.GetInstance().LS.GetCurLanguageCode)
                    {
                        case "en":
                            Button_BannerUpload.Content = "Choose files";
                            break;
                        case "zh-TW":
                            Button_BannerUpload.Content = "選擇檔案";
                            break;
                        case "zh-CN":
                            Button_BannerUpload.Content = "选择档案";
                            break;
                        case "ja-JP":
                            Button_BannerUpload.Content = "ファイルを";
                            break;
                        case "ko-KR":
                            Button_BannerUpload.Content = "파일 선택";
                            break;
                    }
                }
            }
            else if (CurrentLCDPage == LCDPage.Clock)
            {
                if (res == true)
                {
                    MessageBox.Show(LanguageStringTable.GetStringValue("LCD_Message_Step2")
                        , "", MessageBoxButton.OK, MessageBoxImage.None,MessageBoxResult.OK);
                    // On the clock page success needs no end command; the selected index is sent
                    // as the clock index directly.
                    CoreLiquidData.GetInstance().WC.SetClockIndex((byte)CurrentGifIndex);
                }
                else
                {
                    MessageBox.Show(LanguageStringTable.GetStringValue("RGB_Image_Message_ErrorFormat")
                        , "", MessageBoxButton.OK, MessageBoxImage.None,MessageBoxResult.OK);
                    bClockEvent = true; gridClock.IsEnabled = true;
                }
            }

        }
        #endregion

        #region <<< LCD >>>

        private void GetLCDBrightness(int val)
        {
            // Detaches itself, so Slider_Brightness_SliderValue_TextChange must attach it again
            // before each brightness write.
            CoreLiquidData.GetInstance().SetBrightness_Event -= GetLCDBrightness;
            var InputData = HIDPanel.InputDataBuffer;
            var resLen = InputData[6];
            var res = InputData[7];
            // Byte 6 of the reply is read as the result length and byte 7 as the result code; only
            // a one-byte success result updates the slider.
            if (resLen == 1)
            {
                if (res == (byte)HidFeedBackCode.COMMAND_SUCCESS)
                {
                    // The slider handler is detached around this assignment so the programmatic
                    // update does not go through it and send another brightness command.
                    Slider_Brightness.SliderValue_TextChange -= Slider_Brightness_SliderValue_TextChange;
                    Slider_Brightness.SliderValue = CoreLiquidData.GetInstance().CurrentBrightness;
                    Slider_Brightness.SliderValue_TextChange += Slider_Brightness_SliderValue_TextChange;
                }
            }
            // The gate reopens whether or not the device reported success, so a failed reply does
            // not leave the panel locked.
            HIDPanel.SetOutputData_Flag = true;

        }

        private void GetLCDRotation()
        {
            // Detaches itself on its first call, so each attachment to SetRotation_Event handles
            // one reply; it reads the same length and result bytes as GetLCDBrightness.
            CoreLiquidData.GetInstance().SetRotation_Event -= GetLCDRotation;
            var InputData = HIDPanel.InputDataBuffer;
            var resLen = InputData[6];
            var res = InputData[7];
            if (resLen == 1)
            {
                if (res == (byte)HidFeedBackCode.COMMAND_SUCCESS)
                {
                    Canvas_FanSpeed.Visibility = Visibility.Visible;
                    // Rotation 0x00 selects the portrait layout; any other value selects the
                    // landscape layout.
                    if (CoreLiquidData.GetInstance().CurrentRotation == 0x00)       // 垂直
                    {
                        // The direction canvas and the fan-speed text get opposite angles, and the
                        // background image, preview panel and brightness button margin switch with
                        // the orientation.
                        Canvas_Direction.RenderTransform = new RotateTransform(-90);
                        FanSpeed.RenderTransform = new RotateTransform(90);

                        bg.Source = new BitmapImage(new Uri(Application_Path + @"\CoreLiquid\Dynamic\LCD_portrait.jpg"));
                        bg.Margin = new Thickness(2.5, 0, -1.5, 0);
                        LCD_previewV.Visibility = Visibility.Visible;
                        LCD_previewH.Visibility = Visibility.Hidden;
                        Button_Brightness.Margin = new Thickness(-78, 120, 0, 0);
                    }
                    else
                    {
                        Canvas_Direction.RenderTransform = new RotateTransform(0);
                        FanSpeed.RenderTransform = new RotateTransform(0);


                        bg.Source = new BitmapImage(new Uri(Application_Path + @"\CoreLiquid\Dynamic\LCD_horizon.jpg"));
                        bg.Margin = new Thickness(-0.5, 2.5, -0.5, -0.5);
                        LCD_previewV.Visibility = Visibility.Hidden;
                        LCD_previewH.Visibility = Visibility.Visible;
                        Button_Brightness.Margin = new Thickness(0, 62, 0, 0);

                    }
                }
            }
            // As in GetLCDBrightness, the gate reopens regardless of the result.
            HIDPanel.SetOutputData_Flag = true;
        }

        private void GetLCDMode()
        {
            // Detaches on its first call, then shows the device's LCD mode and starts the
            // follow-up reads for that mode.
            CoreLiquidData.GetInstance().ReadLCDMode_Event -= GetLCDMode;
            switch (CoreLiquidData.GetInstance().CurrentLCDMode)
            {
                case 0:
                    rdbHardwareMonitor.IsChecked = true;
                    // 改成動態的
                    if (CoreLiquidData.GetInstance().CurrentRotation == 255)
                        CoreLiquidData.GetInstance().ReadLCDRotation_Event += CoreLiquid_ReadLCDRotation_Event;
                    else
                        CoreLiquidData.GetInstance().SetLCDSettingValue_Event += CoreLiquidData.GetInstance().SetHardwareMonitorMode;
                    CoreLiquidData.GetInstance().WC.ReqLCDSettingValue();

                    break;
                // Modes 1 to 3 first read rotation and continue in BannerSettingControl; mode
                // values outside 0 to 3 start no follow-up.
                case 1:
                    rdbGifImage.IsChecked = true;
                    CoreLiquidData.GetInstance().ReadLCDRotation_Event += BannerSettingControl;
                    CoreLiquidData.GetInstance().ReadLCDRotation();
                    break;
                case 2:
                    rdbBanner.IsChecked = true;
                    CoreLiquidData.GetInstance().ReadLCDRotation_Event += BannerSettingControl;
                    CoreLiquidData.GetInstance().ReadLCDRotation();
                    break;
                case 3:
                    rdbClock.IsChecked = true;
                    CoreLiquidData.GetInstance().ReadLCDRotation_Event += BannerSettingControl;
                    CoreLiquidData.GetInstance().ReadLCDRotation();
                    break;
            }
        }

        private void CoreLiquid_ReadLCDRotation_Event()
        {
            // Polling step: it detaches, re-attaches while rotation still reads 255, and issues
            // another read, so reads repeat until a value other than 255 arrives.
            CoreLiquidData.GetInstance().ReadLCDRotation_Event -= CoreLiquid_ReadLCDRotation_Event;
            if (CoreLiquidData.GetInstance().CurrentRotation == 255)
                CoreLiquidData.GetInstance().ReadLCDRotation_Event += CoreLiquid_ReadLCDRotation_Event;
            CoreLiquidData.GetInstance().ReadLCDRotation();
        }

        private void BannerSettingControl()
        {
            // Continues GetLCDMode for modes 1 to 3 once a rotation reply has arrived.
            CoreLiquidData.GetInstance().ReadLCDRotation_Event -= BannerSettingControl;
            // 改成動態的
            if (CoreLiquidData.GetInstance().CurrentRotation == 255)
                CoreLiquidData.GetInstance().ReadLCDRotation_Event += CoreLiquid_ReadLCDRotation_Event;
            else
            {
                // Attaches the setter for the current mode before ReqLCDSettingValue, so the reply
                // is applied as image, banner or clock settings.
                if (CoreLiquidData.GetInstance().CurrentLCDMode == 1)
                    CoreLiquidData.GetInstance().SetLCDSettingValue_Event += CoreLiquidData.GetInstance().SetRGBImageMode;
                else if (CoreLiquidData.GetInstance().CurrentLCDMode == 2)
                {

                    // Banner mode also reads the banner text before the setting values are
                    // requested.
                    CoreLiquidData.GetInstance().ReadBannerText_Event += GetLCDBannerText;
                    CoreLiquidData.GetInstance().ReadBannerText();
                    CoreLiquidData.GetInstance().SetLCDSettingValue_Event += CoreLiquidData.GetInstance().SetBannerMode;
                }
                else if (CoreLiquidData.GetInstance().CurrentLCDMode == 3)
                    CoreLiquidData.GetInstance().SetLCDSettingValue_Event += CoreLiquidData.GetInstance().SetClockMode;
                CoreLiquidData.GetInstance().WC.ReqLCDSettingValue();
            }

        }

        #region <<< LCD物件控制 >>>
        /// <summary>
        /// LCD監控顯示項目
        /// </summary>
        /// <param name="Index"></param>
        private void GetLCDSelectItem(int Index = 0)
        {
            // Keeps LCDSelectItem, a set of bit flags, in step with the checkbox at Index; a
            // checked box ORs its bit in and an unchecked box ANDs it out. An Index outside 0 to 7
            // changes nothing.
            switch (Index)
            {
                case 0:
                    if (ckbCPU_Frequency.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.CPU_FreqEnable;
                    else
                    {
                        // Clearing keeps the other bits: if CPU frequency and CPU temperature are
                        // both set, unchecking frequency leaves only temperature set.
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.CPU_FreqEnable;
                        SetCkbCpuFrequency();
                    }

                    break;
                case 1:
                    // CPU temperature and GPU usage only clear their bit; they have no follow-up
                    // checkbox handling.
                    if (ckbCPU_Temperature.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.CPU_TempEnable;
                    else
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.CPU_TempEnable;
                    break;
                case 2:
                    if (ckbGPU_Frequency.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.GPU_FreqEnable;
                    else
                    {
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.GPU_FreqEnable;
                        SetCkbGpuFrequency();
                    }

                    break;
                case 3:
                    if (ckbGPU_Usage.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.GPU_UsageEnable;
                    else
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.GPU_UsageEnable;
                    break;
                case 4:
                    if (ckbFanSpeed_Pump.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.FanSpeed_PumpEnalbe;
                    else
                    {
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.FanSpeed_PumpEnalbe;
                        SetCkbPumpSpeed();
                    }

                    break;
                case 5:
                    if (ckbFanSpeed_Radiator.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.FanSpeed_RadiatorEnalbe;
                    else
                    {
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.FanSpeed_RadiatorEnalbe;
                        SetCkbRadiatorSpeed();
                    }

                    break;
                case 6:
                    if (ckbFanSpeed_WaterBlock.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.FanSpeed_WaterBlockEnable;
                    else
                    {
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.FanSpeed_WaterBlockEnable;
                        SetCkbWaterBlockSpeed();
                    }

                    break;
                case 7:
                    if (ckbFanSpeed_GISmart.IsChecked == true)
                        CoreLiquidData.GetInstance().LCDSelectItem |= LCDMonitor.FanSpeed_GISmartEnable;
                    else
                    {
                        CoreLiquidData.GetInstance().LCDSelectItem = CoreLiquidData.GetInstance().LCDSelectItem & ~LCDMonitor.FanSpeed_GISmartEnable;
                        SetCkbGISmartSpeed();
                    }

                    break;
            }
        }

        /// <summary>
        /// 設定CPU Frequency項目的互斥關係
        /// </summary>
        private void SetCkbCpuFrequency()
        {
            // Unchecks the box, and dims it to 0.3 opacity only while the LCD is in mode 0, the
            // hardware-monitor mode in GetLCDMode.
            ckbCPU_Frequency.IsChecked = false;
            if (CoreLiquidData.GetInstance().CurrentLCDMode == 0)
                ckbCPU_Frequency.Opacity = 0.3;
        }


        /// <summary>
        /// 設定GPU Frequency項目的互斥關係
        /// </summary>
        private void SetCkbGpuFrequency()
        {
            ckbGPU_Frequency.IsChecked = false;
            if (CoreLiquidData.GetInstance().CurrentLCDMode == 0)
                ckbGPU_Frequency.Opacity = 0.3;
        }

        /// <summary>
        /// 設定WaterPump項目的互斥關係
        /// </summary>
        private void SetCkbPumpSpeed()
        {
            // Same as the frequency helpers, but in mode 0 it also shows the tip panel with the
            // removal message.
            ckbFanSpeed_Pump.IsChecked = false;
            if (CoreLiquidData.GetInstance().CurrentLCDMode == 0)
            {
                ckbFanSpeed_Pump.Opacity = 0.3;
                Label_FAN_Tip.Text = LanguageStringTable.GetStringValue("LCD_Shows_Monitor_Message_Remove");
                Grid_Tip.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// 設定Radiator項目的互斥關係
        /// </summary>
        private void SetCkbRadiatorSpeed()
        {
            // Follows the pump helper: unchecks the box, and in mode 0 dims it and shows the
            // removal tip.
            ckbFanSpeed_Radiator.IsChecked = false;
            if (CoreLiquidData.GetInstance().CurrentLCDMode == 0)
            {
                ckbFanSpeed_Radiator.Opacity = 0.3;
                Label_FAN_Tip.Text = LanguageStringTable.GetStringValue("LCD_Shows_Monitor_Message_Remove");
                Grid_Tip.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// 設定WaterBlock項目的互斥關係
        /// </summary>
        private void SetCkbWaterBlockSpeed()
        {
            // Follows the pump helper for the water-block box.
            ckbFanSpeed_WaterBlock.IsChecked = false;
            if (CoreLiquidData.GetInstance().CurrentLCDMode == 0)
            {
                ckbFanSpeed_WaterBlock.Opacity = 0.3;
                Label_FAN_Tip.Text = LanguageStringTable.GetStringValue("LCD_Shows_Monitor_Message_Remove");
                Grid_Tip.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// 設定GI_Smart項目的互斥關係
        /// </summary>
        private void SetCkbGISmartSpeed()
        {
            ckbFanSpeed_GISmart.IsChecked = false;
            if (CoreLiquidData.GetInstance().CurrentLCDMode == 0)
            {
                ckbFanSpeed_GISmart.Opacity = 0.3;
                // The GI smart helper shows the radiator message in the tip instead of the removal
                // message used by the other fan-speed helpers.
                Label_FAN_Tip.Text = LanguageStringTable.GetStringValue("LCD_Shows_Monitor_Message_Radiator");
                Grid_Tip.Visibility = Visibility.Visible;
            }

        }
        #endregion
        private void Slider_Brightness_SliderValue_TextChange(object sender, double e)
        {
            // While a command is pending, any change is rolled back to CurrentBrightness; for
            // example, with brightness 50 a drag to 70 snaps back to 50. A value equal to the
            // current one is left alone.
            if (HIDPanel.SetOutputData_Flag == false)
            {
                if (e > (double)CoreLiquidData.GetInstance().CurrentBrightness)
                    Slider_Brightness.SliderValue = (double)CoreLiquidData.GetInstance().CurrentBrightness;
                else if (e < (double)CoreLiquidData.GetInstance().CurrentBrightness)
                    Slider_Brightness.SliderValue = (double)CoreLiquidData.GetInstance().CurrentBrightness;
            }
            else
            {
                // Closes the gate before sending; GetLCDBrightness reopens it when the device
                // replies.
                HIDPanel.SetOutputData_Flag = false;
                if (bInitial)
                {
                    // The new value is stored before the write, so the stored brightness already
                    // holds it when GetLCDBrightness moves the slider.
                    CoreLiquidData.GetInstance().CurrentBrightness = (int)e;
                    CoreLiquidData.GetInstance().SetBrightness_Event += GetLCDBrightness;
                    CoreLiquidData.GetInstance().SetBrightness((int)e);
                }
                else
                {
                    // Before the LCD page is set up, the gate reopens at once and the slider is
                    // rolled back to the stored brightness without sending anything.
                    HIDPanel.SetOutputData_Flag = true;
                    if (e > (double)CoreLiquidData.GetInstance().CurrentBrightness)
                        Slider_Brightness.SliderValue = (double)CoreLiquidData.GetInstance().CurrentBrightness;
                    else if (e < (double)CoreLiquidData.GetInstance().CurrentBrightness)
                        Slider_Brightness.SliderValue = (double)CoreLiquidData.GetInstance().CurrentBrightness;
                }
            }
        }
        #endregion
    }
}
