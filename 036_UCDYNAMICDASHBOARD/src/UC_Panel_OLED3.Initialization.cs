using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Makes the panel ready once (MainWIndow calls it when bInitial is false): wires the
        /// elements' handlers, places the pop-up menus, fills the image and banner lists, restores
        /// the settings the panel saved under Component\DYNAMIC DASHBOARD\LCD, then sets bInitial
        /// and selects the saved page, whose handler draws its preview.
        /// </summary>
        public void initial()
        {
            ConnectLayoutEvents();

            // Each pop-up shows only the part its name tells; all start hidden over the panel.
            ShowPopupPart(Popup_Menu_HardwareMonitorLuckyInfo, Popup_Menu_HardwareMonitorLuckyInfo.gridHardwareMonitorLuckyInfo);
            ShowPopupPart(Popup_Menu_ImageAdd, Popup_Menu_ImageAdd.gridImageAdd);
            ShowPopupPart(Popup_Menu_BannerTextInfo, Popup_Menu_BannerTextInfo.gridBannerTextInfo);
            ShowPopupPart(Popup_Menu_BannerTextType, Popup_Menu_BannerTextType.gridBannerTextType);
            ShowPopupPart(Popup_Menu_BannerTextColor, Popup_Menu_BannerTextColor.gridBannerTextColor);
            ShowPopupPart(Popup_Menu_BannerTextLines, Popup_Menu_BannerTextLines.gridBannerTextLines);
            ShowPopupPart(Popup_Menu_BannerTextSpeed, Popup_Menu_BannerTextSpeed.gridBannerTextSpeed);

            // Tile 0 adds a file, tiles 1 to 6 are the built-in ones, the user's files follow.
            FillList(WrapPanelImgV, "Image", BasePath + "\\LCD\\ImageV\\");
            FillList(WrapPanelBannerV, "Banner", BasePath + "\\LCD\\BannerV\\");

            ckbLCD.IsChecked = MainData.GetRegKey("LCD", "LCD_Switch") != "False";
            Button_Brightness.IsEnabled = ckbLCD.IsChecked == true;
            CurrentBright = RegInt("Brightness", CurrentBright);
            Slider_Brightness.SetFeedBackValue(CurrentBright / 10);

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
            ckbHWM_MultiPage.IsChecked = MainData.GetRegKey("LCD", "MultiItem") == "1";

            // HM_list holds one field per item in CheckHMlist's order: "0" is off, any other value on.
            check_list = MainData.GetRegKey("LCD", "HM_list");
            string[] fields = check_list.Split(';');
            CheckBox[] items = HMlist_Boxes();
            for (int i = 0; i < items.Length && i < fields.Length; i++)
            {
                items[i].IsChecked = fields[i] != "" && fields[i] != "0";
            }
            temp_check_list = check_list;

            bInitial = true;

            RadioButton page;
            switch (MainData.GetRegKey("LCD", "CurrentLCDPage"))
            {
                case "GifImg": page = rdbGifImage; break;
                case "Banner": page = rdbBanner; break;
                case "Clock": page = rdbClock; break;
                case "Music": page = rdbMusic; break;
                default: page = rdbHardwareMonitor; break;
            }
            page.IsChecked = false;
            page.IsChecked = true;
        }

        private void ShowPopupPart(UC_Popup_Menu popup, Grid part)
        {
            foreach (UIElement child in popup.grid_main.Children)
            {
                child.Visibility = child == part ? Visibility.Visible : Visibility.Collapsed;
            }
            popup.Visibility = Visibility.Collapsed;
            CanvasMain.Children.Add(popup);
        }

        private void FillList(WrapPanel list, string type, string folder)
        {
            list.Children.Clear();
            list.Children.Add(new UserControl_ImageVideoV(0, type, true, false));
            for (int i = 1; i <= 6; i++)
            {
                list.Children.Add(new UserControl_ImageVideoV(i, type, false, true));
            }
            if (!Directory.Exists(folder))
            {
                return;
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                string ext = Path.GetExtension(file).TrimStart('.').ToUpperInvariant();
                string format = ext == "GIF" || ext == "MP4" || ext == "AVI" ? ext : "BMP";
                list.Children.Add(new UserControl_ImageVideoV(list.Children.Count, type, false, false, format, file));
            }
        }

        private int RegInt(string KeyName, int Default)
        {
            int value;
            return int.TryParse(MainData.GetRegKey("LCD", KeyName), out value) ? value : Default;
        }

        /// <summary>The item boxes in the order CheckHMlist writes them.</summary>
        private CheckBox[] HMlist_Boxes()
        {
            CheckBox[] temperature = bIsIntel
                ? new[] { ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS, ckbTemperature_PCH }
                : new[] { ckbTemperature_CPU_CORE, ckbTemperature_System, ckbTemperature_MOS, ckbTemperature_ChipA, ckbTemperature_ChipB };
            CheckBox[] rest =
            {
                ckbTemperature_TSEN1, ckbTemperature_TSEN2,
                ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2,
                ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6, ckbFanSpeed_System7,
                ckbFanSpeed_JAF, ckbFanSpeed_WFLOW, ckbVoltage_CPU, ckbVoltage_DDR,
                ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_RAM, ckbPerformance_FPS,
                ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU, ckbSelectAll
            };
            CheckBox[] all = new CheckBox[temperature.Length + rest.Length];
            temperature.CopyTo(all, 0);
            rest.CopyTo(all, temperature.Length);
            return all;
        }
    }
}
