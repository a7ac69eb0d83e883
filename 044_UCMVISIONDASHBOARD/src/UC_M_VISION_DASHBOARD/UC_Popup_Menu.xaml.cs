using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// The LCD panel's pop-up menus: the panel places one copy per menu and shows only that part
    /// (lucky-mode and banner info, adding an image or a video, the banner's font and size, colour,
    /// lines and speed). A choice is written to the panel's Current* banner settings, which Apply
    /// stores and uploads.
    /// </summary>
    public partial class UC_Popup_Menu : UserControl
    {
        private bool bInColorGrid = false;
        private bool IsTextChangeEvent = false;

        public UC_Popup_Menu()
        {
            InitializeComponent();
            ColorPalette.SetColorCallback += ColorChangeCallBack;
        }

        private static UC_Panel_OLED3 Panel
        {
            get { return MainData.Panel_OLED3; }
        }

        private static bool Ready
        {
            get { return Panel != null && Panel.bInitial; }
        }

        /// <summary>Shows only the given part of the menu (the panel calls it once per copy).</summary>
        public void ShowPart(FrameworkElement Part)
        {
            foreach (UIElement child in grid_main.Children)
                child.Visibility = child == Part ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Button_ImageAddImage_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image Files (*.BMP;*.JPG;*.PNG;*.GIF)|*.BMP;*.JPG;*.PNG;*.GIF";
            if (Ready && dlg.ShowDialog() == true)
            {
                if (dlg.FileName.ToLower().EndsWith(".gif") && new FileInfo(dlg.FileName).Length / 1024 / 1024 > 20)
                {
                    MessageBox.Show("The .gif file is bigger than 20 MB");
                }
                else
                {
                    Panel.ImageEditor.InputImage(dlg.FileName, "Image");
                    Panel.gridEditImage.Visibility = Panel.ImageEditor.bInputFileSuccess ? Visibility.Visible : Visibility.Hidden;
                }
            }
            Visibility = Visibility.Hidden;
        }

        private void Button_ImageAddVideo_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.MP4;*.AVI;*.WMV;*.MOV";
            if (Ready && dlg.ShowDialog() == true)
            {
                Panel.VideoEditor.InputVideo(dlg.FileName);
                Panel.gridEditVideo.Visibility = Visibility.Visible;
            }
            Visibility = Visibility.Hidden;
        }

        /// <summary>Checks the size and font the banner has now (the panel holds bInitial off meanwhile).</summary>
        public void SetFontSize()
        {
            RadioButton[] sizes = { RDB_FontSizeSmall, RDB_FontSizeMedium, RDB_FontSizeBig };
            RadioButton[] fonts = { Button_BannerFont1, Button_BannerFont2, Button_BannerFont3 };
            if (Panel.CurrentBannerFontSizeIndex >= 0 && Panel.CurrentBannerFontSizeIndex < 3)
                sizes[Panel.CurrentBannerFontSizeIndex].IsChecked = true;
            if (Panel.CurrentBannerFontType >= 0 && Panel.CurrentBannerFontType < 3)
                fonts[Panel.CurrentBannerFontType].IsChecked = true;
        }

        /// <summary>Size index 0, 1 and 2 are 32, 48 and 64 points, as BannerTextChangeFontFamily sets them.</summary>
        private void RDB_FontSize_Checked(object sender, RoutedEventArgs e)
        {
            if (!Ready)
                return;
            Panel.CurrentBannerFontSizeIndex = sender == RDB_FontSizeSmall ? 0 : sender == RDB_FontSizeMedium ? 1 : 2;
            Panel.CurrentBannerFontSize = 32 + 16 * Panel.CurrentBannerFontSizeIndex;
            Panel.BannerTextChangeFontFamily();
        }

        private void Button_BannerFont_Click(object sender, RoutedEventArgs e)
        {
            if (!Ready)
                return;
            Panel.CurrentBannerFontType = sender == Button_BannerFont1 ? 0 : sender == Button_BannerFont2 ? 1 : 2;
            Panel.LCD_Banner_tb_Font.IsChecked = false;
            Panel.BannerTextChangeFontFamily();
            Visibility = Visibility.Hidden;
        }

        public Func<object> ColorChangeCallBack()
        {
            if (!IsTextChangeEvent && Ready)
            {
                Panel.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                Panel.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                Panel.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];
                Panel.LCD_Banner_rect_Color.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
            }
            return null;
        }

        /// <summary>Shows the banner's colour without taking it as a new choice.</summary>
        public void BannerSetColorPalette(int colorR, int colorG, int colorB)
        {
            IsTextChangeEvent = true;
            ColorPalette.InitBlockColor(new[] { (byte)colorR, (byte)colorG, (byte)colorB });
            IsTextChangeEvent = false;
        }

        private void GridBannerTextColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bInColorGrid = true;
        }

        private void GridBannerTextColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bInColorGrid = false;
        }

        /// <summary>Lines 1 is one line, 0 several (the Lines button shows the other choice checked).</summary>
        private void Button_BannerLines_Click(object sender, RoutedEventArgs e)
        {
            if (!Ready)
                return;
            Panel.CurrentBannerFontLines = sender == Button_BannerOneLine ? 1 : 0;
            Panel.LCD_Banner_tb_Lines.IsChecked = false;
            Visibility = Visibility.Hidden;
        }

        /// <summary>Speed 2 is fast, 1 normal, 0 slow.</summary>
        private void Button_BannerSpeed_Click(object sender, RoutedEventArgs e)
        {
            if (!Ready)
                return;
            Panel.CurrentBannerFontSpeed = sender == Button_BannerSpeedFast ? 2 : sender == Button_BannerSpeedNormal ? 1 : 0;
            Panel.LCD_Banner_tb_Speed.IsChecked = false;
            Visibility = Visibility.Hidden;
        }

        /// <summary>A click outside the colour picker closes the menu and releases the banner buttons.</summary>
        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (bInColorGrid || Panel == null)
                return;
            Panel.LCD_Banner_tb_Lines.IsChecked = false;
            Panel.LCD_Banner_tb_Font.IsChecked = false;
            Panel.LCD_Banner_tb_Speed.IsChecked = false;
            Panel.LCD_Banner_tb_Color.IsChecked = false;
            Visibility = Visibility.Hidden;
        }
    }
}
