/*
 * Popup menu that edits the banner, image and video settings of the panel in MainData.Panel_OLED3.
 * Each handler first checks that the panel exists and is initialized. It then writes one setting
 * (font type, size index, line mode, speed or color) into the panel's Current* fields, unchecks
 * the panel toggle that opened the menu and collapses itself. Font size depends only on
 * CurrentBannerFontSizeIndex: 0, 1 and 2 give 32, 48 and 64. Color comes from the embedded
 * ColorPalette through ColorChangeCallBack. BannerSetColorPalette pushes a color the other way and
 * sets IsTextChangeEvent around that write.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Windows.Data.Pdf;
using Windows.Storage;

namespace UC_Mystic_Light
{
    public partial class UC_Popup_Menu : UserControl
    {
        #region Member

        /// <summary>
        /// True only while BannerSetColorPalette fills the palette text boxes; ColorChangeCallBack
        /// skips its write-back to the panel while it is set.
        /// </summary>
        bool IsTextChangeEvent;
        /// <summary>
        /// Tracks whether the pointer is over the banner color grid, so a mouse-up there does not
        /// close the popup.
        /// </summary>
        bool bInColorGrid;
        #endregion

        #region Constructor and Initial
        public UC_Popup_Menu()
        {
            InitializeComponent();

            // The palette gets a four-slot block array with the slots left null, red (255,0,0) as
            // the starting color and block 0 focused. It then reports every pick through
            // ColorChangeCallBack. The rainbow option is hidden for banner text.
            byte[][] DataColor = new byte[4][];
            ColorPalette.InitBlockColor(DataColor, new byte[] { 255, 0, 0 });
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;
            ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region Control event

        /// <summary>
        /// Copies the chosen image into a folder on the system drive, loads that copy into the
        /// panel's image editor and shows the editor grid only if loading succeeded.
        /// </summary>
        private void Button_ImageAddImage_Click(object sender, RoutedEventArgs e)
        {
            if(MainData.Panel_OLED3==null || MainData.Panel_OLED3.bInitial==false)
            {
                return;
            }
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    DefaultExt = ".bmp",
                    Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    // Only GIFs are size-checked, and the check uses integer division. A
                    // 21,000,000-byte file gives 21,000,000/1024 = 20507, then 20507/1024 = 20,
                    // which is not > 20, so it is accepted. Roughly 21 MiB (22,020,096 bytes) is
                    // the first size that is rejected.
                    if (openFileDialog.FileName.ToLower().Contains(".gif") && new FileInfo(openFileDialog.FileName).Length / 1024 / 1024 > 20)
                    {
                        MessageBox.Show("The .gif file is bigger than 20 MB");
                        Visibility = Visibility.Collapsed;
                        return;
                    }
                    // The target is the root of the system drive plus a fixed folder and the bare
                    // file name. Picking a file with the same name from elsewhere replaces the
                    // earlier copy.
                    string TargetFile = System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + openFileDialog.SafeFileName;
                    // The comparison ignores case, so a file already picked from the target folder
                    // is not deleted and copied onto itself.
                    if (string.Compare(openFileDialog.FileName, TargetFile, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        File.Delete(TargetFile);
                        File.Copy(openFileDialog.FileName, TargetFile, true);
                    }
                    MainData.Panel_OLED3.ImageEditor.InputImage(TargetFile, "Image");
                    if(MainData.Panel_OLED3.ImageEditor.bInputFileSuccess.Equals(false))
                    {
                        MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        MainData.Panel_OLED3.gridEditImage.Visibility= Visibility.Visible;
                    }
                }
            }
            catch { }
            // Any exception from the dialog, the copy or the editor is swallowed, and the popup
            // closes in every path after the initialization check.
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Loads a video as a WinRT StorageFile and passes the editor a flag saying whether the
        /// file exceeds 20 MB. The MB rule uses the same integer division as the image check.
        /// </summary>
        private async void Button_ImageAddVideo_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }

            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    DefaultExt = ".mp4",
                    Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov",
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    // An exception from GetFileFromPathAsync is caught by the outer handler, which
                    // reports a dialog failure rather than a file failure.
                    var file = await StorageFile.GetFileFromPathAsync(openFileDialog.FileName);

                    if (file != null)
                    {
                        try
                        {
                            FileInfo info= new FileInfo(file.Path);
                            MainData.Panel_OLED3.VideoEditor.InputVideo(file, info.Length/1024/1024 > 20);
                            MainData.Panel_OLED3.gridEditVideo.Visibility = Visibility.Visible;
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
                MessageBox.Show("Open file dialog fail");
            }

            Visibility = Visibility.Collapsed;

        }



        /// <summary>
        /// COM interface declared with this IID on IUnknown; Initialize takes a native window
        /// handle.
        /// </summary>
        [ComImport]
        [Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            void Initialize(nint hwnd);
        }




        #endregion


        #region Control event

        /// <summary>
        /// Syncs the radio and font buttons with the panel's stored size index and font type;
        /// values outside 0 to 2 leave the buttons unchanged. When a radio button was not already
        /// checked, setting IsChecked to true raises its Checked event.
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
                case 0:
                    Button_BannerFont1.IsChecked = true; break;
                case 1:
                    Button_BannerFont2.IsChecked = true; break;
                case 2:
                    Button_BannerFont3.IsChecked = true; break;
            }

        }

        /// <summary>
        /// Stores size index 2 and ends with size 64, the value the font buttons also give index 2,
        /// then re-renders the banner text.
        /// </summary>
        private void RDB_FontSizeBig_Checked(object sender, RoutedEventArgs e)
        {

            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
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
            MainData.Panel_OLED3.CurrentBannerFontSize = 64;
            MainData.Panel_OLED3.BannerTextChangeFontFamily();

        }

        /// <summary>
        /// Stores size index 1 and ends with size 48, the value the font buttons also give index 1,
        /// then re-renders the banner text.
        /// </summary>
        private void RDB_FontSizeMedium_Checked(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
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
        /// Stores size index 0 and ends with size 32, the value the font buttons also give index 0,
        /// then re-renders the banner text.
        /// </summary>
        private void RDB_FontSizeSmall_Checked(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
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
        /// Selects font type 0, closes the font toggle on the panel and re-derives the size from
        /// the stored index before re-rendering. An index outside 0 to 2 keeps the previous size.
        /// </summary>
        private void Button_BannerFont1_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
            MainData.Panel_OLED3.CurrentBannerFontType = 0;
            MainData.Panel_OLED3.LCD_Banner_tb_Font.IsChecked = false;
            // Index to size: 0 gives 32, 1 gives 48 and 2 gives 64. This is the same mapping used
            // by the other two font buttons.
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
            Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Selects font type 1; the rest matches the first font button, including the index-to-size
        /// mapping.
        /// </summary>
        private void Button_BannerFont2_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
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
            Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Selects font type 2; the rest matches the first font button, including the index-to-size
        /// mapping.
        /// </summary>
        private void Button_BannerFont3_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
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
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Invoked by the palette on each color change. It always returns null; the return type
        /// only matches the callback's delegate.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            if (IsTextChangeEvent == false)
            {
                // Keeps the color toggle checked, fills the preview rectangle with the picked
                // color at full alpha (255) and stores R, G and B for the banner.
                MainData.Panel_OLED3.LCD_Banner_tb_Color.IsChecked = true;
                MainData.Panel_OLED3.LCD_Banner_rect_Color.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                MainData.Panel_OLED3.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                MainData.Panel_OLED3.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                MainData.Panel_OLED3.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];

            }
            return null;
        }

        /// <summary>
        /// Shows a stored banner color in the palette's R, G and B text boxes. IsTextChangeEvent is
        /// set while they are written, so a callback raised then does not write the color back to
        /// the panel.
        /// </summary>
        public void BannerSetColorPalette(int colorR, int colorG, int colorB)
        {


            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = colorR.ToString();
            ColorPalette.Text_ColorG.Text = colorG.ToString();
            ColorPalette.Text_ColorB.Text = colorB.ToString();
            IsTextChangeEvent = false;

        }

        private void GridBannerTextColor_MouseEnter(object sender, MouseEventArgs e)
        {
            bInColorGrid = true;
        }

        private void GridBannerTextColor_MouseLeave(object sender, MouseEventArgs e)
        {
            bInColorGrid = false;
        }

        /// <summary>
        /// Stores one-line mode (1), restyles the lines toggle to match and stops the running
        /// preview so it can restart with the new layout.
        /// </summary>
        private void Button_BannerOneLine_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
            MainData.Panel_OLED3.CurrentBannerFontLines = 1;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.Style = TryFindResource("Style_Button_OneLine") as Style;
            MainData.Panel_OLED3.BannerTextStopPreview();
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores multi-line mode (0), restyles the lines toggle to match and stops the preview.
        /// </summary>
        private void Button_BannerMultiLine_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
            MainData.Panel_OLED3.CurrentBannerFontLines = 0;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Lines.Style = TryFindResource("Style_Button_MultiLine") as Style;
            MainData.Panel_OLED3.BannerTextStopPreview();
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Speed values are 2 for fast, 1 for normal and 0 for slow; the speed buttons only store
        /// the value and close the popup.
        /// </summary>
        private void Button_BannerSpeedFast_Click(object sender, RoutedEventArgs e)
        {

            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
            MainData.Panel_OLED3.CurrentBannerFontSpeed = 2;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedNormal_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
            MainData.Panel_OLED3.CurrentBannerFontSpeed = 1;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedSlow_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || MainData.Panel_OLED3.bInitial == false)
            {
                return;
            }
            MainData.Panel_OLED3.CurrentBannerFontSpeed = 0;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A left-button release anywhere on the popup closes it and unchecks all four banner
        /// toggles, unless the pointer is inside the color grid, so picking colors keeps it open.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {



            if (bInColorGrid == true)
            {
                return;
            }

            MainData.Panel_OLED3.LCD_Banner_tb_Lines.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Font.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Speed.IsChecked = false;
            MainData.Panel_OLED3.LCD_Banner_tb_Color.IsChecked = false;
            Visibility = Visibility.Collapsed;

        }



        #endregion
    }




}
