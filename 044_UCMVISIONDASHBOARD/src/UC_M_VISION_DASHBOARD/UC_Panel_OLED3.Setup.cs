using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Makes the panel ready once (MainWIndow calls it while bInitial is false): places the
        /// pop-up menus, fills the image and banner lists of both screen directions, restores the
        /// settings the panel saved under the LCD key, then sets bInitial and selects the saved page,
        /// whose handler draws its preview.
        /// </summary>
        public void initial()
        {
            UC_Popup_Menu[] popups = { Popup_Menu_HardwareMonitorLuckyInfo, Popup_Menu_ImageAdd, Popup_Menu_BannerTextInfo, Popup_Menu_BannerTextType, Popup_Menu_BannerTextColor, Popup_Menu_BannerTextLines, Popup_Menu_BannerTextSpeed };
            for (int i = 0; i < popups.Length; i++)
            {
                FrameworkElement[] parts = { popups[i].gridHardwareMonitorLuckyInfo, popups[i].gridImageAdd, popups[i].gridBannerTextInfo, popups[i].gridBannerTextType, popups[i].gridBannerTextColor, popups[i].gridBannerTextLines, popups[i].gridBannerTextSpeed };
                popups[i].ShowPart(parts[i]);
                CanvasMain.Children.Add(popups[i]);
            }

            FillList(WrapPanelImgV, "Image", "V");
            FillList(WrapPanelImgH, "Image", "H");
            FillList(WrapPanelBannerV, "Banner", "V");
            FillList(WrapPanelBannerH, "Banner", "H");

            Panel_DirectionSetting.CurrentDirection = RegInt("Direction", Panel_DirectionSetting.CurrentDirection);
            ckbLCD.IsChecked = MainData.GetRegKey("LCD", "LCD_Switch") != "False";
            Button_Brightness.IsEnabled = Button_Direction.IsEnabled = ckbLCD.IsChecked == true;
            ckbLCD_Mute.IsChecked = MainData.GetRegKey("LCD", "LCD_MuteSwitch") == "True";
            ckbWeather.IsChecked = MainData.GetRegKey("LCD", "WeatherSwitch") == "True";
            CurrentBright = TempBright = RegInt("Brightness", CurrentBright);
            Slider_Brightness.SetFeedBackValue(CurrentBright);

            CurrentGifIndex = RegInt("CurrentGifIndex", CurrentGifIndex);
            CurrentBannerIndex = RegInt("CurrentBannerIndex", CurrentBannerIndex);
            CurrentClockType = RegInt("ClockType", CurrentClockType);
            clocktype = MainData.GetRegKey("LCD", "ClockStyleType");
            (clocktype == "DT" ? ckbClockStyle_DateTime : ckbClockStyle_Date).IsChecked = true;
            CurrentHWDesignIndex = RegInt("CurrentHWDesignIndex", CurrentHWDesignIndex);
            CurrentHWFontType = RegInt("CurrentHWFontType", CurrentHWFontType);
            CurrentHWFrameColorR = RegInt("CurrentHWFrameColorR", CurrentHWFrameColorR);
            CurrentHWFrameColorG = RegInt("CurrentHWFrameColorG", CurrentHWFrameColorG);
            CurrentHWFrameColorB = RegInt("CurrentHWFrameColorB", CurrentHWFrameColorB);
            CurrentHWFontColorR = RegInt("CurrentHWFontColorR", CurrentHWFontColorR);
            CurrentHWFontColorG = RegInt("CurrentHWFontColorG", CurrentHWFontColorG);
            CurrentHWFontColorB = RegInt("CurrentHWFontColorB", CurrentHWFontColorB);
            CurrentBannerFontSizeIndex = RegInt("CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex);
            CurrentBannerFontSize = RegInt("CurrentBannerFontSize", CurrentBannerFontSize);
            CurrentBannerFontType = RegInt("CurrentBannerFontType", CurrentBannerFontType);
            CurrentBannerFontLines = RegInt("CurrentBannerFontLines", CurrentBannerFontLines);
            CurrentBannerFontSpeed = RegInt("CurrentBannerFontSpeed", CurrentBannerFontSpeed);
            CurrentBannerFontColorR = RegInt("CurrentBannerFontColorR", CurrentBannerFontColorR);
            CurrentBannerFontColorG = RegInt("CurrentBannerFontColorG", CurrentBannerFontColorG);
            CurrentBannerFontColorB = RegInt("CurrentBannerFontColorB", CurrentBannerFontColorB);
            tbxBannerText.Text = MainData.GetRegKey("LCD", "Banner Text");

            // HM_list holds one "1"/"0" field per item, in CheckHMlist's order.
            check_list = MainData.GetRegKey("LCD", "HM_list");
            string[] fields = check_list.Split(';');
            CheckBox[] items = HMlist_Boxes();
            for (int i = 0; i < items.Length && i < fields.Length; i++)
                items[i].IsChecked = fields[i] == "1";
            temp_check_list = check_list;

            bInitial = true;

            RadioButton[] pages = { rdbHardwareMonitor, rdbGifImage, rdbBanner, rdbClock, rdbWeather };
            LCDPage page;
            RadioButton button = pages[Enum.TryParse(MainData.GetRegKey("LCD", "CurrentLCDPage"), out page) ? (int)page : 0];
            button.IsChecked = false;
            button.IsChecked = true;
        }

        /// <summary>
        /// What the code-built view (InitializeComponent) leaves to its theme: the overlays, editors
        /// and sensor lists start hidden until their handlers show them, and each sensor category's
        /// box shows its caption in a Label named _Label, which the handlers look up in its template
        /// to write the count.
        /// </summary>
        private void SetStartStates()
        {
            UIElement[] hidden = { gridSlider_Brightness, LCD_Video, gridHardwareMonitor_LuckyOn, rectHardwareMonitor_LuckyMask, Border_Caret, Canvas_Direction, Canvas_HWCustomize, Canvas_Loading, gridEditImage, gridEditVideo, gridEditPCM };
            foreach (UIElement element in hidden)
                element.Visibility = Visibility.Hidden;
            UIElement[] lists = { gridHW_Temperature, gridHW_FanSpeed, gridHW_Voltage, gridHW_Performance, gridHW_HMStatus };
            foreach (UIElement element in lists)
                element.Visibility = Visibility.Collapsed;

            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory box = new FrameworkElementFactory(typeof(CheckBox));
            box.SetValue(CheckBox.IsCheckedProperty, new TemplateBindingExtension(CheckBox.IsCheckedProperty));
            box.SetValue(IsHitTestVisibleProperty, false);
            FrameworkElementFactory label = new FrameworkElementFactory(typeof(Label), "_Label");
            label.SetValue(ContentProperty, new TemplateBindingExtension(ContentProperty));
            panel.AppendChild(box);
            panel.AppendChild(label);
            ControlTemplate category = new ControlTemplate(typeof(CheckBox)) { VisualTree = panel };
            string[] captions = { "Temperature", "Fan Speed", "Voltage", "Performance", "Hardware Status" };
            CheckBox[] categories = { ckbHWM_Temperature, ckbHWM_FanSpeed, ckbHWM_Voltage, ckbHWM_Performance, ckbHWM_HMStatus };
            for (int i = 0; i < categories.Length; i++)
            {
                categories[i].Template = category;
                categories[i].Content = captions[i];
            }
        }

        /// <summary>
        /// Tile 0 adds a file, tiles 1 to 6 are the built-in ones, the user's files in the list's
        /// folder (BasePath\LCD\ImageV and so on, each with its Video folder) follow.
        /// </summary>
        private void FillList(WrapPanel list, string type, string direction)
        {
            string folder = BasePath + @"\LCD\" + type + direction + @"\";
            Directory.CreateDirectory(folder + "Video");
            list.Children.Clear();
            for (int i = 0; i <= 6; i++)
                list.Children.Add(Tile(direction, i, type, i == 0, i > 0, "", ""));
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                string ext = Path.GetExtension(file).ToUpperInvariant();
                string format = ext == ".GIF" ? "GIF" : ext == ".MP4" || ext == ".AVI" ? "AVI" : "BMP";
                list.Children.Add(Tile(direction, list.Children.Count, type, false, false, format, file));
            }
        }

        private static UserControl_ImageVideo Tile(string direction, int index, string type, bool isAdd, bool isDefault, string format, string file)
        {
            if (direction == "H")
                return new UserControl_ImageVideoH(index, type, isAdd, isDefault, format, file);
            return new UserControl_ImageVideoV(index, type, isAdd, isDefault, format, file);
        }

        private int RegInt(string KeyName, int Default)
        {
            int value;
            return int.TryParse(MainData.GetRegKey("LCD", KeyName), out value) ? value : Default;
        }

        /// <summary>The item boxes in the order CheckHMlist writes them.</summary>
        private CheckBox[] HMlist_Boxes()
        {
            CheckBox[] board = bIsIntel
                ? new[] { ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS, ckbTemperature_PCH, ckbTemperature_PCIE1, ckbTemperature_PCIE2, ckbTemperature_M21, ckbTemperature_M23, ckbTemperature_TSEN1, ckbTemperature_TSEN2, ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2, ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6, ckbFanSpeed_System7, ckbFanSpeed_WFLOW }
                : new[] { ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS, ckbTemperature_CHIPSETA, ckbTemperature_CHIPSETB, ckbTemperature_TSEN1, ckbTemperature_TSEN2, ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2, ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6, ckbFanSpeed_WFLOW };
            CheckBox[] shared = { ckbVoltage_CPU, ckbVoltage_DDR, ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_VRAM, ckbPerformance_RAM, ckbPerformance_FPS, ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU };
            CheckBox[] all = new CheckBox[board.Length + shared.Length];
            board.CopyTo(all, 0);
            shared.CopyTo(all, board.Length);
            return all;
        }
    }
}
