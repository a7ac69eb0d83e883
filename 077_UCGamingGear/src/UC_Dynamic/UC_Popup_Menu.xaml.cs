/*
 * Implements a popup menu that edits the banner text and opens images or videos for editing. It
 * works through the shared state on DataCenter._MEG_HMI. Each action handler first returns if that
 * object is null or not yet initialized. It then writes font size, font type, line mode, speed or
 * color into that object and mostly collapses the popup itself afterwards. Image and video
 * handlers pick a file with a standard open dialog and hand it to the HMI's image or video editor.
 * Banner color flows both ways with the embedded ColorPalette, and a flag keeps values pushed into
 * the palette from being written straight back.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Interop;


namespace UC_Dynamic
{
    /// <summary>
    /// UC_Popup_Menu.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Popup_Menu : UserControl
    {
        /// <summary>
        /// Set only while BannerSetColorPalette fills the palette's text boxes, so
        /// ColorChangeCallBack skips copying the palette back into the banner color during that
        /// time.
        /// </summary>
        bool IsTextChangeEvent = false;
        /// <summary>
        /// True while the pointer is over the banner text color grid, so a mouse-up there does not
        /// close the popup.
        /// </summary>
        bool bInColorGrid = false;

        public UC_Popup_Menu()
        {
            InitializeComponent();

            // Four preset slots, all left null, are passed to the palette together with pure red
            // (255, 0, 0) as the starting color.
            byte[][] ColorPresetData = new byte[4][];

            ColorPalette.InitBlockColor(ColorPresetData, new byte[] { 255, 0, 0 });
            // Focuses the first color block, then routes every palette color change to
            // ColorChangeCallBack.
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;

            ColorPalette.RainbowColor.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Lets the user pick an image, copies it into the fixed Gaming Gear folder under the same
        /// file name, and loads that copy into the image editor.
        /// </summary>
        private void Button_ImageAddImage_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = ".bmp";
                dlg.Filter = "Image Files (*.BMP;*.JPG;*.PNG;*.GIF)|*.BMP;*.JPG;*.PNG;*.GIF";

                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    // Only GIFs are size-checked. Integer division in megabytes means a 20.9 MB
                    // file gives 20 and passes, while a 21 MB file gives 21 and is rejected.
                    if (dlg.FileName.ToLower().Contains(".gif"))
                    {
                        FileInfo fi = new FileInfo(dlg.FileName);
                        if ((fi.Length / 1024 / 1024) > 20)
                        {
                            System.Windows.MessageBox.Show("The .gif file is bigger than 20 MB");
                            Visibility = System.Windows.Visibility.Collapsed;
                            return;
                        }
                    }

                    string file_path = "C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + dlg.SafeFileName;

                    // If the chosen file already is the target path, ignoring case, the delete and
                    // copy are skipped, because deleting the target would remove the source
                    // itself.
                    if (string.Compare(dlg.FileName, file_path, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        System.IO.File.Delete(file_path);
                        System.IO.File.Copy(dlg.FileName, file_path, true);
                    }

                    // The editor always receives the copy in the fixed folder, never the path
                    // chosen in the dialog.
                    DataCenter._MEG_HMI.ImageEditor.InputImage(file_path, "Image");
                    DataCenter._MEG_HMI.gridEditImage.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch
            {
            }
            // Any failure in the dialog, the copy or the editor load ends in the empty catch, and
            // the popup is collapsed here either way.
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Async void event handler: the popup collapses only after the WinRT file lookup has
        /// finished, and failures are reported through message boxes.
        /// </summary>
        private async void Button_ImageAddVideo_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = ".mp4";
                dlg.Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov";

                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    // Opens the chosen path as a WinRT StorageFile, which is the type the video
                    // editor takes.
                    Windows.Storage.StorageFile file = await Windows.Storage.StorageFile.GetFileFromPathAsync(dlg.FileName);

                    if (file != null)
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(file.Path);

                            // Passes a flag for files over 20 MB. It uses the same integer
                            // megabyte division as the GIF check, so 20.5 MB gives false.
                            DataCenter._MEG_HMI.VideoEditor.InputVideo(file, (fi.Length / 1024 / 1024) > 20);

                            DataCenter._MEG_HMI.gridEditVideo.Visibility = System.Windows.Visibility.Visible;
                        }
                        catch
                        {
                            System.Windows.MessageBox.Show("Open file fail");
                        }
                    }
                }
            }
            catch
            {
                System.Windows.MessageBox.Show("Open file dialog fail");
            }
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Syncs the size and font radio buttons from the shared banner state. An index outside 0–2
        /// leaves the matching buttons unchanged.
        /// </summary>
        public void SetFontSize()
        {
            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 2: RDB_FontSizeBig.IsChecked = true; break;
                case 1: RDB_FontSizeMedium.IsChecked = true; break;
                case 0: RDB_FontSizeSmall.IsChecked = true; break;
                default: break;
            }

            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 2: Button_BannerFont3.IsChecked = true; break;
                case 1: Button_BannerFont2.IsChecked = true; break;
                case 0: Button_BannerFont1.IsChecked = true; break;
                default: break;
            }
        }

        private void RDB_FontSizeBig_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // Size index 2 means big; the font-type buttons map this index to 64, which is also
            // the value stored here.
            DataCenter._MEG_HMI.CurrentBannerFontSizeIndex = 2;

            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 0: DataCenter._MEG_HMI.CurrentBannerFontSize = 30; break;
                case 1: DataCenter._MEG_HMI.CurrentBannerFontSize = 30; break;
                case 2: DataCenter._MEG_HMI.CurrentBannerFontSize = 22; break;
            }

            DataCenter._MEG_HMI.CurrentBannerFontSize = 64;
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
        }

        private void RDB_FontSizeMedium_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // Size index 1 means medium, stored finally as 48, the same value the font-type
            // buttons use for index 1.
            DataCenter._MEG_HMI.CurrentBannerFontSizeIndex = 1;

            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 0: DataCenter._MEG_HMI.CurrentBannerFontSize = 25; break;
                case 1: DataCenter._MEG_HMI.CurrentBannerFontSize = 23; break;
                case 2: DataCenter._MEG_HMI.CurrentBannerFontSize = 20; break;
            }

            DataCenter._MEG_HMI.CurrentBannerFontSize = 48;
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
        }

        private void RDB_FontSizeSmall_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // Size index 0 means small, stored finally as 32, the same value the font-type buttons
            // use for index 0.
            DataCenter._MEG_HMI.CurrentBannerFontSizeIndex = 0;

            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 0: DataCenter._MEG_HMI.CurrentBannerFontSize = 20; break;
                case 1: DataCenter._MEG_HMI.CurrentBannerFontSize = 20; break;
                case 2: DataCenter._MEG_HMI.CurrentBannerFontSize = 18; break;
            }

            DataCenter._MEG_HMI.CurrentBannerFontSize = 32;
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
        }

        /// <summary>
        /// Selects font type 0 and recomputes the pixel size from the current size index: 0→32,
        /// 1→48, 2→64; any other index keeps the previous size.
        /// </summary>
        private void Button_BannerFont1_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            DataCenter._MEG_HMI.CurrentBannerFontType = 0;

            // For example, with size index 1 the size becomes 48 before BannerTextChangeFontFamily
            // applies the new font.
            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 0: DataCenter._MEG_HMI.CurrentBannerFontSize = 32; break;
                case 1: DataCenter._MEG_HMI.CurrentBannerFontSize = 48; break;
                case 2: DataCenter._MEG_HMI.CurrentBannerFontSize = 64; break;
            }

            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerFont2_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // Font type 1; the size mapping is the same as for the other two font buttons.
            DataCenter._MEG_HMI.CurrentBannerFontType = 1;

            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 0: DataCenter._MEG_HMI.CurrentBannerFontSize = 32; break;
                case 1: DataCenter._MEG_HMI.CurrentBannerFontSize = 48; break;
                case 2: DataCenter._MEG_HMI.CurrentBannerFontSize = 64; break;
            }

            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerFont3_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // Font type 2; the size mapping is the same as for the other two font buttons.
            DataCenter._MEG_HMI.CurrentBannerFontType = 2;

            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 0: DataCenter._MEG_HMI.CurrentBannerFontSize = 32; break;
                case 1: DataCenter._MEG_HMI.CurrentBannerFontSize = 48; break;
                case 2: DataCenter._MEG_HMI.CurrentBannerFontSize = 64; break;
            }

            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Copies the palette's current RGB into the banner font color unless BannerSetColorPalette
        /// is filling the palette. It always returns null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            if (!IsTextChangeEvent)
            {
                DataCenter._MEG_HMI.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                DataCenter._MEG_HMI.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                DataCenter._MEG_HMI.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];
            }
            return null;
        }

        /// <summary>
        /// Pushes an externally stored banner color into the palette's R, G and B text boxes. The
        /// flag is set around the writes so that a callback they trigger does not overwrite the
        /// banner color.
        /// </summary>
        public void BannerSetColorPalette(int colorR, int colorG, int colorB)
        {
            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = colorR.ToString();
            ColorPalette.Text_ColorG.Text = colorG.ToString();
            ColorPalette.Text_ColorB.Text = colorB.ToString();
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

        private void Button_BannerOneLine_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // A line value of 1 means a single line and 0 means multiple lines.
            DataCenter._MEG_HMI.CurrentBannerFontLines = 1;
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerMultiLine_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            DataCenter._MEG_HMI.CurrentBannerFontLines = 0;
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerSpeedFast_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            // Speed values: 2 is fast, 1 is normal and 0 is slow.
            DataCenter._MEG_HMI.CurrentBannerFontSpeed = 2;
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerSpeedNormal_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            DataCenter._MEG_HMI.CurrentBannerFontSpeed = 1;
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerSpeedSlow_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null) return;
            if (!DataCenter._MEG_HMI.bInitial) return;

            DataCenter._MEG_HMI.CurrentBannerFontSpeed = 0;
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the popup on a left-button release anywhere in the grid, except inside the color
        /// grid, where clicks and drags on the palette must keep it open.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (bInColorGrid) return;

            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Declares the shell's IInitializeWithWindow COM interface, by which a WinRT object can be
        /// given an owner window handle.
        /// </summary>
        [ComImport]
        [Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            void Initialize(IntPtr hwnd);
        }
    }
}
