/*
 * Implements a popup menu for the OLED3 panel's banner and media settings, and every handler
 * writes its choice straight into the shared MainData.Panel_OLED3 object. The image and video
 * handlers open a file dialog and pass the chosen file to that panel's ImageEditor or VideoEditor.
 * If the editor accepts the file, they show the editor grid and ask DataCenter to show the main
 * window's mask. The banner handlers store the font type, size, line mode, speed and colour on the
 * panel, uncheck the toolbar toggle that opened the popup, and usually collapse the popup. Two
 * flags coordinate the handlers: one stops the colour palette's callback from echoing values
 * pushed in by code, and one keeps clicks inside the colour grid from closing the popup.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using Windows.Media.Core;
using Windows.Media.Editing;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Popup_Menu.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Popup_Menu : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// COM interface with an IUnknown layout whose Initialize method takes a native window
        /// handle.
        /// </summary>
        [ComImport, Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            void Initialize(IntPtr hwnd);
        }
        /// <summary>
        /// True only while BannerSetColorPalette is writing values into the palette, so
        /// ColorChangeCallBack leaves the panel untouched during that time.
        /// </summary>
        private bool IsTextChangeEvent;
        /// <summary>
        /// Tracks whether the pointer is over the colour grid, so that a mouse-up inside the grid
        /// does not close the popup.
        /// </summary>
        private bool bInColorGrid;

        public UC_Popup_Menu()
        {
            InitializeComponent();

            // A jagged array of four null entries is handed to the palette together with a
            // starting RGB of 255,0,0, and block 0 is given focus. The callback is subscribed
            // last, after the palette already holds its initial state.
            byte[][] temp = new byte[4][];
            this.ColorPalette.InitBlockColor(temp, new byte[] { 255, 0, 0 });
            this.ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += this.ColorChangeCallBack;
        }

        private void Button_ImageAddImage_Click(object sender, RoutedEventArgs e)
        {
            // The handler does nothing, not even hiding the popup, until the panel exists and
            // reports itself initialised; every banner handler below uses the same guard.
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".bmp";   //set auto file name extension

                openFileDialog.Filter = "Image Files (*.BMP;*.JPG;*.PNG;*.GIF)|*.BMP;*.JPG;*.PNG;*.GIF";  //file filter

                if (openFileDialog.ShowDialog() == true)
                {
                    // Only GIFs are size-limited. Whole megabytes come from integer division, so a
                    // 20.9 MB file counts as 20 and passes, while a 21 MB file counts as 21 and is
                    // rejected.
                    if ((openFileDialog.FileName.ToLower().Contains(".gif")) && ((new FileInfo(openFileDialog.FileName).Length / 1024L / 1024L) > 20))
                    {
                        MessageBox.Show("The .gif file is bigger than 20 MB");
                        this.Visibility = Visibility.Collapsed;
                        return;
                    }

                    // The image is staged in a fixed folder under the root of the system drive.
                    // For example, a system directory of C:\Windows\system32 gives the root C:\,
                    // so the path becomes C:\PELRAVEL\PELRAVEL Center\DYNAMIC DASHBOARD\ plus the
                    // file name.
                    string saveDir = System.IO.Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\DYNAMIC DASHBOARD\" + openFileDialog.SafeFileName;
                    // Copying is skipped when the chosen file already is the staged file, because
                    // deleting the target first would otherwise remove the source itself.
                    if (String.Compare(openFileDialog.FileName, saveDir, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        File.Delete(saveDir);
                        File.Copy(openFileDialog.FileName, saveDir, true);
                    }
                    

                    // The editor always receives the staged path, not the file the user picked,
                    // and it reports its result through bInputFileSuccess rather than a return
                    // value.
                    MainData.Panel_OLED3.ImageEditor.InputImage(saveDir, "Image");

                    if (MainData.Panel_OLED3.ImageEditor.bInputFileSuccess == false)
                    {
                        MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // The mask and the edit grid appear only on success; on failure the edit
                        // grid is collapsed instead.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached after success, failure, a cancelled dialog or a swallowed exception, so the
            // popup closes in all of those cases.
            this.Visibility = Visibility.Collapsed;
        }

        private async void Button_ImageAddVideo_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".mp4";   //set auto file name extension

                openFileDialog.Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov";  //file filter

                if (openFileDialog.ShowDialog() == true)
                {
                    // The picked path is opened as a WinRT StorageFile because the video editor
                    // takes a StorageFile rather than a path.
                    StorageFile file = await Windows.Storage.StorageFile.GetFileFromPathAsync(openFileDialog.FileName);
                    if (file != null)
                    {
                        try
                        {
                            FileInfo fileInfo = new FileInfo(file.Path);
                            // The second argument is true when the file is over 20 whole
                            // megabytes, with the same integer-division rounding as the image
                            // handler; for example, 25 MB gives true and 20.5 MB gives false.
                            MainData.Panel_OLED3.VideoEditor.InputVideo(file, (((fileInfo.Length / 1024L) / 1024L) > 20) ? true : false);
                            MainData.Panel_OLED3.gridEditVideo.Visibility = Visibility.Visible;
                            // The mask is shown only after the editor takes the file without
                            // throwing; the editor hides it when it closes.
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }
                        catch
                        {
                            MessageBox.Show("Open file fail");
                        }
                    }
                }
            }
            catch
            {
                // The outer catch covers failures of the dialog or of opening the StorageFile, and
                // the inner catch covers failures raised by the editor.
                MessageBox.Show("Open file dialog fail");
            }

            this.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Moves the popup's radio buttons to match the panel's stored size index and font type. A
        /// value outside 0 to 2 matches no case, so the buttons stay as they are.
        /// </summary>
        public void SetFontSize()
        {
            switch (MainData.Panel_OLED3.CurrentBannerFontSizeIndex)
            {
                case 2:
                    RDB_FontSizeBig.IsChecked = true;
                    break;
                case 1:
                    RDB_FontSizeMedium.IsChecked = true;
                    break;
                case 0:
                    RDB_FontSizeSmall.IsChecked = true;
                    break;
            }

            switch (MainData.Panel_OLED3.CurrentBannerFontType)
            {
                case 2:
                    Button_BannerFont3.IsChecked = true;
                    break;
                case 1:
                    Button_BannerFont2.IsChecked = true;
                    break;
                case 0:
                    Button_BannerFont1.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Stores size index 2 and then reapplies the banner font. The size that remains when
        /// BannerTextChangeFontFamily runs is 64, whatever the font type, which matches the index-2
        /// entry used by the font buttons.
        /// </summary>
        private void RDB_FontSizeBig_Checked(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontSizeIndex = 2;
            switch (MainData.Panel_OLED3.CurrentBannerFontType)
            {
                case 0:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 30;
                    break;
                case 1:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 30;
                    break;
                case 2:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 22;
                    break;
            }
            // This assignment runs after the switch, so it sets the value that is kept.
            MainData.Panel_OLED3.CurrentBannerFontSize = 64;
            MainData.Panel_OLED3.BannerTextChangeFontFamily();
        }

        /// <summary>
        /// Stores size index 1; the size left in place before the font is reapplied is 48.
        /// </summary>
        private void RDB_FontSizeMedium_Checked(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontSizeIndex = 1;
            switch (MainData.Panel_OLED3.CurrentBannerFontType)
            {
                case 0:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 25;
                    break;
                case 1:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 23;
                    break;
                case 2:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 20;
                    break;
            }
            MainData.Panel_OLED3.CurrentBannerFontSize = 48;
            MainData.Panel_OLED3.BannerTextChangeFontFamily();
        }

        /// <summary>
        /// Stores size index 0; the size left in place before the font is reapplied is 32.
        /// </summary>
        private void RDB_FontSizeSmall_Checked(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontSizeIndex = 0;
            switch (MainData.Panel_OLED3.CurrentBannerFontType)
            {
                case 0:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 20;
                    break;
                case 1:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 20;
                    break;
                case 2:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 18;
                    break;
            }
            MainData.Panel_OLED3.CurrentBannerFontSize = 32;
            MainData.Panel_OLED3.BannerTextChangeFontFamily();
        }

        /// <summary>
        /// Selects font type 0 and recomputes the pixel size from the stored size index using the
        /// table 0→32, 1→48, 2→64. The font buttons share this table, so changing the font type
        /// never changes the size. An index outside 0 to 2 keeps the previous size.
        /// </summary>
        private void Button_BannerFont1_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            // The type and size have to be stored before BannerTextChangeFontFamily is called,
            // because that method reads them from the panel.
            MainData.Panel_OLED3.CurrentBannerFontType = 0;
            MainData.Panel_OLED3.LCD_Banner_tb_Font.IsChecked = false;
            switch (MainData.Panel_OLED3.CurrentBannerFontSizeIndex)
            {
                case 0:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 32;
                    break;
                case 1:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 48;
                    break;
                case 2:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 64;
                    break;
            }
            MainData.Panel_OLED3.BannerTextChangeFontFamily();
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same as the first font button, but it stores font type 1.
        /// </summary>
        private void Button_BannerFont2_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontType = 1;
            MainData.Panel_OLED3.LCD_Banner_tb_Font.IsChecked = false;
            switch (MainData.Panel_OLED3.CurrentBannerFontSizeIndex)
            {
                case 0:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 32;
                    break;
                case 1:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 48;
                    break;
                case 2:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 64;
                    break;
            }
            MainData.Panel_OLED3.BannerTextChangeFontFamily();
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same as the first font button, but it stores font type 2.
        /// </summary>
        private void Button_BannerFont3_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontType = 2;
            MainData.Panel_OLED3.LCD_Banner_tb_Font.IsChecked = false;
            switch (MainData.Panel_OLED3.CurrentBannerFontSizeIndex)
            {
                case 0:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 32;
                    break;
                case 1:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 48;
                    break;
                case 2:
                    MainData.Panel_OLED3.CurrentBannerFontSize = 64;
                    break;
            }
            MainData.Panel_OLED3.BannerTextChangeFontFamily();
            this.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Runs when the palette's colour changes, unless BannerSetColorPalette has raised
        /// IsTextChangeEvent. It reads the palette's current RGB and casts each channel to a byte
        /// for the preview rectangle. It stores the channels as the banner colour and then chooses
        /// between the rainbow image and the solid rectangle. The return value is always null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            if (IsTextChangeEvent == false)
            {
                MainData.Panel_OLED3.LCD_Banner_tb_Color.IsChecked = true;
                MainData.Panel_OLED3.LCD_Banner_rect_Color.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));

                MainData.Panel_OLED3.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                MainData.Panel_OLED3.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                MainData.Panel_OLED3.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];

                // The rainbow checkbox picks which preview element is visible, and it stores 1 for
                // rainbow or 0 for a solid colour on the panel.
                if (ColorPalette.RainbowColor.IsChecked == true)
                {
                    MainData.Panel_OLED3.LCD_Banner_image_Color.Visibility = Visibility.Visible;
                    MainData.Panel_OLED3.LCD_Banner_rect_Color.Visibility = Visibility.Collapsed;
                    MainData.Panel_OLED3.CurrentBannerRainbowColor = 1;
                }
                else
                {
                    MainData.Panel_OLED3.LCD_Banner_image_Color.Visibility = Visibility.Collapsed;
                    MainData.Panel_OLED3.LCD_Banner_rect_Color.Visibility = Visibility.Visible;
                    MainData.Panel_OLED3.CurrentBannerRainbowColor = 0;
                }
            }

            return null;
        }

        /// <summary>
        /// Pushes a stored banner colour back into the palette's text boxes and rainbow checkbox.
        /// It sets the preview visibility directly, because any callback these writes trigger is
        /// suppressed by the flag. The panel's stored colour and rainbow values are not changed
        /// here.
        /// </summary>
        public void BannerSetColorPalette(int colorR, int colorG, int colorB, int rainbow)
        {
            // The flag must be raised before the text boxes are written and lowered only after the
            // checkbox is set. Otherwise the callback would run on partly written values and copy
            // them back onto the panel.
            IsTextChangeEvent = true;

            ColorPalette.Text_ColorR.Text = colorR.ToString();
            ColorPalette.Text_ColorG.Text = colorG.ToString();
            ColorPalette.Text_ColorB.Text = colorB.ToString();
            // Any rainbow value other than 1 is treated as a solid colour.
            if (rainbow == 1)
            {
                MainData.Panel_OLED3.LCD_Banner_image_Color.Visibility = Visibility.Visible;
                MainData.Panel_OLED3.LCD_Banner_rect_Color.Visibility = Visibility.Collapsed;
                ColorPalette.RainbowColor.IsChecked = true;
            }
            else
            {
                MainData.Panel_OLED3.LCD_Banner_image_Color.Visibility = Visibility.Collapsed;
                MainData.Panel_OLED3.LCD_Banner_rect_Color.Visibility = Visibility.Visible;
                ColorPalette.RainbowColor.IsChecked = false;
            }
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

        /// <summary>
        /// Stores line mode 1, swaps the toolbar toggle's style to the one-line look, and stops the
        /// banner preview. If the style resource cannot be found, TryFindResource returns null and
        /// the toggle's style is cleared.
        /// </summary>
        private void Button_BannerOneLine_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontLines = 1;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.Style = this.TryFindResource("MVISION2_Style_Button_OneLine") as System.Windows.Style;
            MainData.Panel_OLED3.BannerTextStopPreview();
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerMultiLine_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            // Line mode 0 selects the multi-line style; as with one-line, a missing resource
            // leaves the style null.
            MainData.Panel_OLED3.CurrentBannerFontLines = 0;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.Style = this.TryFindResource("Style_Button_MultiLine") as System.Windows.Style;
            MainData.Panel_OLED3.BannerTextStopPreview();

            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Speed codes are 2 for fast, 1 for normal and 0 for slow. Each speed handler only stores
        /// its code, unchecks the speed toggle and closes the popup.
        /// </summary>
        private void Button_BannerSpeedFast_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontSpeed = 2;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedNormal_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontSpeed = 1;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedSlow_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
                return;

            MainData.Panel_OLED3.CurrentBannerFontSpeed = 0;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A mouse-up on the popup background unchecks all four banner toolbar toggles and hides
        /// the popup. The exception is when the pointer is over the colour grid, where users drag
        /// inside the palette.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (bInColorGrid)
                return;

            MainData.Panel_OLED3.LCD_Banner_tb_Lines.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Font.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Color.IsChecked = false;

            this.Visibility = Visibility.Collapsed;
        }
    }
}
