using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// The image editor (the dashboard's editor control), shown in gridEditImage when an image is
        /// added to the screen.
        /// </summary>
        internal UC_DYNAMIC_DASHBOARD.UC_Panel_ImageEditor ImageEditor = new UC_DYNAMIC_DASHBOARD.UC_Panel_ImageEditor();

        /// <summary>
        /// Places the pop-up menus the panel makes in code on its canvas, as the constructor places the image
        /// editor: each shows only the part its name tells and starts collapsed until its button or info icon
        /// opens it.
        /// </summary>
        private void AddPopupMenus()
        {
            UC_Popup_Menu[] popups = { Popup_Menu_HardwareMonitorLuckyInfo, Popup_Menu_ImageAdd, Popup_Menu_BannerTextInfo, Popup_Menu_BannerTextType, Popup_Menu_BannerTextColor, Popup_Menu_BannerTextLines, Popup_Menu_BannerTextSpeed };
            for (int i = 0; i < popups.Length; i++)
            {
                Grid[] parts = { popups[i].gridHardwareMonitorLuckyInfo, popups[i].gridImageAdd, popups[i].gridBannerTextInfo, popups[i].gridBannerTextType, popups[i].gridBannerTextColor, popups[i].gridBannerTextLines, popups[i].gridBannerTextSpeed };
                for (int j = 0; j < parts.Length; j++)
                    parts[j].Visibility = i == j ? Visibility.Visible : Visibility.Collapsed;
                popups[i].Visibility = Visibility.Collapsed;
                CanvasMain.Children.Add(popups[i]);
            }
        }

        /// <summary>
        /// First-time set-up when the LCD page opens (the source calls it but does not ship it).
        /// Reads back the LCD values the Apply buttons write under the "LCD" registry key, ticks the
        /// switches and hardware-monitor boxes to match, and only then sets bInitial, so the
        /// Checked handlers (which return while bInitial is false) do not write the values back.
        /// </summary>
        public void initial()
        {
            bInitial = false;
            CurrentGifIndex = ReadLcdInt("CurrentGifIndex", CurrentGifIndex);
            CurrentBannerIndex = ReadLcdInt("CurrentBannerIndex", CurrentBannerIndex);
            CurrentClockType = ReadLcdInt("ClockType", CurrentClockType);
            CurrentBright = ReadLcdInt("Brightness", CurrentBright);
            CurrentHWDesignIndex = ReadLcdInt("CurrentHWDesignIndex", CurrentHWDesignIndex);
            CurrentBannerFontSizeIndex = ReadLcdInt("CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex);
            CurrentBannerFontSize = ReadLcdInt("CurrentBannerFontSize", CurrentBannerFontSize);
            CurrentBannerFontType = ReadLcdInt("CurrentBannerFontType", CurrentBannerFontType);
            CurrentBannerFontLines = ReadLcdInt("CurrentBannerFontLines", CurrentBannerFontLines);
            CurrentBannerFontSpeed = ReadLcdInt("CurrentBannerFontSpeed", CurrentBannerFontSpeed);
            CurrentBannerFontColorR = ReadLcdInt("CurrentBannerFontColorR", CurrentBannerFontColorR);
            CurrentBannerFontColorG = ReadLcdInt("CurrentBannerFontColorG", CurrentBannerFontColorG);
            CurrentBannerFontColorB = ReadLcdInt("CurrentBannerFontColorB", CurrentBannerFontColorB);
            CurrentHWFontType = ReadLcdInt("CurrentHWFontType", CurrentHWFontType);
            CurrentHWFontColorR = ReadLcdInt("CurrentHWFontColorR", CurrentHWFontColorR);
            CurrentHWFontColorG = ReadLcdInt("CurrentHWFontColorG", CurrentHWFontColorG);
            CurrentHWFontColorB = ReadLcdInt("CurrentHWFontColorB", CurrentHWFontColorB);
            CurrentHWFrameColorR = ReadLcdInt("CurrentHWFrameColorR", CurrentHWFrameColorR);
            CurrentHWFrameColorG = ReadLcdInt("CurrentHWFrameColorG", CurrentHWFrameColorG);
            CurrentHWFrameColorB = ReadLcdInt("CurrentHWFrameColorB", CurrentHWFrameColorB);
            clocktype = MainData.GetRegKey("LCD", "ClockStyleType");

            // CurrentLCDPage is written as the enum's name ("HW_Monitor", "GifImg", ...).
            LCDPage page;
            if (Enum.TryParse(MainData.GetRegKey("LCD", "CurrentLCDPage"), out page))
                CurrentLCDPage = page;

            ckbLCD.IsChecked = MainData.GetRegKey("LCD", "LCD_Switch") != "False";
            ckbLCD_Mute.IsChecked = MainData.GetRegKey("LCD", "LCD_MuteSwitch") == "True";
            ckbWeather.IsChecked = MainData.GetRegKey("LCD", "WeatherSwitch") == "True";

            // HM_list holds the 27 "1"/"0" flags CheckHMlist builds, in the same box order.
            check_list = MainData.GetRegKey("LCD", "HM_list");
            string[] flags = check_list.Split(';');
            CheckBox[] boxes =
            {
                ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS,
                ckbTemperature_PCH, ckbTemperature_PCIE1, ckbTemperature_PCIE2, ckbTemperature_M21,
                ckbTemperature_M23, ckbTemperature_TSEN1, ckbTemperature_TSEN2,
                ckbFanSpeed_CPU, ckbFanSpeed_PUMP, ckbFanSpeed_System1, ckbFanSpeed_System2, ckbFanSpeed_System3,
                ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6, ckbFanSpeed_System7,
                ckbFanSpeed_System8, ckbFanSpeed_WFLOW,
                ckbVoltage_CPU, ckbVoltage_DDR,
                ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU,
            };
            for (int i = 0; i < boxes.Length && i < flags.Length; i++)
                boxes[i].IsChecked = flags[i] == "1";

            rdbGifImage.IsChecked = CurrentLCDPage == LCDPage.GifImg;
            bInitial = true;
        }

        private static int ReadLcdInt(string name, int fallback)
        {
            int value;
            return int.TryParse(MainData.GetRegKey("LCD", name), out value) ? value : fallback;
        }
    }
}
