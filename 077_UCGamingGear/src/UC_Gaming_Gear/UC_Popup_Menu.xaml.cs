/*
 * Lets the user pick banner, image and video settings from a popup, writing each choice into the
 * shared state held by DataCenter._MEG_HMI. Every handler except SetFontSize first returns if that
 * state is missing or not yet initialised, and most handlers hide the popup when they finish.
 * Picking an image copies it into a fixed folder and hands that copy to the image editor. Picking
 * a video passes the file and a "larger than 20 MB" flag to the video editor. Colour changes flow
 * from the embedded ColorPalette through ColorChangeCallBack. BannerSetColorPalette pushes colours
 * the other way, and a flag stops them from being written back.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;
using System.Runtime.InteropServices;


namespace UC_Gaming_Gear
{
    public partial class UC_Popup_Menu : UserControl
    {      
        /// <summary>
        /// Set only while BannerSetColorPalette fills the palette's RGB text boxes, so
        /// ColorChangeCallBack does not copy those values back into the banner colour.
        /// </summary>
        bool IsTextChangeEvent = false;
        /// <summary>
        /// True while the pointer is over the banner colour grid. It keeps a click there from
        /// closing the popup.
        /// </summary>
        bool bInColorGrid = false;

        /// <summary>
        /// Prepares the colour palette: red is the starting colour, block 0 has focus,
        /// ColorChangeCallBack is subscribed and the rainbow option is hidden.
        /// </summary>
        public UC_Popup_Menu()
        {
            InitializeComponent();

            //Color Palette
            byte[][] newBlockInitColor = new byte[4][];           
            ColorPalette.InitBlockColor(newBlockInitColor, new byte[3] { 255, 0, 0 });
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;
            ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;
        }

        private void Button_ImageAddImage_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as in the other handlers: nothing happens until the shared state exists
            // and reports bInitial, and the popup stays open.
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            try
            {
                #region Microsoft OpenFileDialog
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".bmp";
                dlg.Filter = "Image Files (*.BMP;*.JPG;*.PNG;*.GIF)|*.BMP;*.JPG;*.PNG;*.GIF";

                // A null dialog result counts as a cancel, so the popup just closes.
                var result = dlg.ShowDialog().GetValueOrDefault();
                if (result)
                {
                    // Open document
                    string selectFileFullName = dlg.FileName;
                    string selectFileName = dlg.SafeFileName;

                    if (dlg.FileName.ToLower().Contains(".gif"))
                    {
                        //doing 20MB verify only for GIF
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(dlg.FileName);
                        // Integer division truncates, so a 20.9 MB file gives 20 and is accepted.
                        // Rejection starts at 21 MB.
                        if (fileInfo.Length / 1024 / 1024 > 20)
                        {
                            MessageBox.Show("The .gif file is bigger than 20 MB");
                            // Returns before the copy, so the image editor never receives the
                            // oversized file.
                            this.Visibility = Visibility.Collapsed;
                            return;
                        }
                    }

                    // Only the bare file name is kept. Files with the same name from different
                    // folders overwrite each other at this target.
                    string tempPath = "C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + selectFileName;
                    // If the user picked the file already in that folder, delete-then-copy would
                    // destroy the source. The compare skips that case; it ignores letter case,
                    // as the file system does.
                    if(String.Compare(selectFileFullName, tempPath, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        System.IO.File.Delete(tempPath);
                        System.IO.File.Copy(selectFileFullName, tempPath, true);
                    }


                    // The editor is given the copied path, not the file the user picked.
                    DataCenter._MEG_HMI.ImageEditor.InputImage(tempPath, "Image");
                    DataCenter._MEG_HMI.gridEditImage.Visibility = Visibility.Visible;
                }
                #endregion

            }
            catch
            {

            }

            // Reached after a cancel, a success or any exception the empty catch above swallows,
            // so the popup always closes unless the GIF size check returned early.
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Async void: the caller regains control at the await below, and the popup only collapses
        /// once the file lookup has finished.
        /// </summary>
        private async void Button_ImageAddVideo_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            try
            {
                #region Microsoft OpenFileDialog
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".mp4";
                dlg.Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov";

                var result = dlg.ShowDialog().GetValueOrDefault();
                if (result)
                {
                    // Open document                   
                    Windows.Storage.StorageFile file = await Windows.Storage.StorageFile.GetFileFromPathAsync(dlg.FileName);

                    if (file != null)
                    {

                        try
                        {                          
                            System.IO.FileInfo fileInfo = new System.IO.FileInfo(file.Path);
                            // The second argument is true when the file is over 20 MB, with the
                            // same truncation as the GIF check, so 20.9 MB gives false.
                            DataCenter._MEG_HMI.VideoEditor.InputVideo(file, (fileInfo.Length / 1024 / 1024 > 20));

                            DataCenter._MEG_HMI.gridEditVideo.Visibility = Visibility.Visible;
                        }
                        catch
                        {
                            MessageBox.Show("Open file fail");
                        }
                    }
                }

                #endregion
            }
            catch { MessageBox.Show("Open file dialog fail"); }


            // Runs after either error message as well, so the popup closes whatever happened.
            this.Visibility = Visibility.Collapsed;
        }

        //Banner
        public void SetFontSize()
        {
            // Syncs the controls with the stored banner state. Index values outside 0 to 2 leave
            // the controls unchanged. In WPF, setting IsChecked to true raises the control's
            // Checked event if the value changes.
            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 2: RDB_FontSizeBig.IsChecked = true;
                    break;
                case 1: RDB_FontSizeMedium.IsChecked = true;
                    break;
                case 0: RDB_FontSizeSmall.IsChecked = true;
                    break;
            }

            // Font type 0, 1 and 2 map to the first, second and third font buttons.
            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
               
                case 2: Button_BannerFont3.IsChecked = true;
                    break;
                case 1: Button_BannerFont2.IsChecked = true;
                    break;
                   
                case 0: Button_BannerFont1.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Stores size index 2 and then applies the new size through BannerTextChangeFontFamily.
        /// </summary>
        private void RDB_FontSizeBig_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontSizeIndex = 2;
            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 0:
                case 1:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 30;
                    break;
                case 2:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 22;
                    break;
            }
            // This is the size that is stored: 64, the same value the font buttons choose for
            // index 2.
            DataCenter._MEG_HMI.CurrentBannerFontSize = 64;

            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
        }

        private void RDB_FontSizeMedium_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontSizeIndex = 1;
            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 0:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 25;
                    break;
                case 1:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 23;
                    break;
                case 2:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 20;
                    break;
            }
            // The stored size for index 1 is 48, which matches the font buttons' table.
            DataCenter._MEG_HMI.CurrentBannerFontSize = 48;
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
        }

        private void RDB_FontSizeSmall_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontSizeIndex = 0;
            switch (DataCenter._MEG_HMI.CurrentBannerFontType)
            {
                case 0:
                case 1:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 20;
                    break;
                case 2:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 18;
                    break;
            }
            // The stored size for index 0 is 32, which matches the font buttons' table.
            DataCenter._MEG_HMI.CurrentBannerFontSize = 32;
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();
        }

        /// <summary>
        /// Stores font type 0 and derives the size from the current size index: 0 gives 32, 1 gives
        /// 48, 2 gives 64. With any other index the previous size is kept.
        /// </summary>
        private void Button_BannerFont1_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontType = 0;
            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 0:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 32;
                    break;
                case 1:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 48;
                    break;
                case 2:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 64;
                    break;
            }
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();

            // The font buttons close the popup, but the size radio buttons leave it open.
            this.Visibility = Visibility.Collapsed;
        }
        private void Button_BannerFont2_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontType = 1;
            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 0:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 32;
                    break;
                case 1:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 48;
                    break;
                case 2:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 64;
                    break;
            }
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();

            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerFont3_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontType = 2;
            switch (DataCenter._MEG_HMI.CurrentBannerFontSizeIndex)
            {
                case 0:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 32;
                    break;
                case 1:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 48;
                    break;
                case 2:
                    DataCenter._MEG_HMI.CurrentBannerFontSize = 64;
                    break;
            }
            DataCenter._MEG_HMI.BannerTextChangeFontFamily();

            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Copies the palette's current RGB into the banner colour. The null return value carries
        /// nothing.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // Skipped while BannerSetColorPalette is writing, so loading a colour into the palette
            // does not write it back into the banner state.
            if (!IsTextChangeEvent)
            {
                DataCenter._MEG_HMI.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                DataCenter._MEG_HMI.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                DataCenter._MEG_HMI.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];
            }
            return null;
        }

        /// <summary>
        /// The flag is raised before the three text writes and lowered after them. Any palette
        /// callback raised during the writes therefore leaves the banner colour alone.
        /// </summary>
        public void BannerSetColorPalette(int colorR, int colorG, int colorB)
        {
            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = colorR.ToString();
            ColorPalette.Text_ColorG.Text = colorG.ToString();
            ColorPalette.Text_ColorB.Text = colorB.ToString();
            IsTextChangeEvent = false;
        }

        /// <summary>
        /// Paired with MouseLeave to track whether the pointer is inside the colour grid.
        /// </summary>
        private void GridBannerTextColor_MouseEnter(object sender, MouseEventArgs e)
        {
            bInColorGrid = true;
        }

        private void GridBannerTextColor_MouseLeave(object sender, MouseEventArgs e)
        {
            bInColorGrid = false;
        }

        private void Button_BannerOneLine_Click(object sender, RoutedEventArgs e)
        {
           
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            // 1 selects one-line mode and 0 selects multi-line mode.
            DataCenter._MEG_HMI.CurrentBannerFontLines = 1;

            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerMultiLine_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontLines = 0;

            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedFast_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            // Speed levels are 2 for fast, 1 for normal and 0 for slow.
            DataCenter._MEG_HMI.CurrentBannerFontSpeed = 2;

            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedNormal_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontSpeed = 1;

            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedSlow_Click(object sender, RoutedEventArgs e)
        {
            
            if (DataCenter._MEG_HMI == null || !DataCenter._MEG_HMI.bInitial)
                return;

            DataCenter._MEG_HMI.CurrentBannerFontSpeed = 0;

            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A left-button release anywhere in the popup closes it, except over the colour grid, so
        /// the user can adjust the colour without the popup disappearing.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bInColorGrid)
                return;

            this.Visibility = Visibility.Collapsed;
        }

        [ComImport]
        [Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            void Initialize(IntPtr hwnd);
        }
    }
}
