/*
 * Code-behind for a popup menu that edits settings on whichever main window exists, using
 * MainData.main_window_s when it is non-null and otherwise MainData.main_window_x, with most
 * handlers returning early unless one of them reports bInitial. It lets the user pick an image or
 * video file and hand it to that window's ImageEditor or VideoEditor, and it sets the banner
 * text's font type, size, line mode, scroll speed and colour by writing the window's CurrentBanner
 * fields and calling its refresh methods. The font-type and font-size handlers each look up the
 * point size from the other setting, so both places must hold the same size table. The embedded
 * ColorPalette reports picks through ColorChangeCallBack, and BannerSetColorPalette pushes stored
 * values back into it behind a flag that makes that callback skip writing to the window. Most
 * handlers end by collapsing the menu and unchecking the window's toggle button for that setting.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using Windows.Storage;
using System.Runtime.InteropServices;


namespace UC_Dynamic
{
	/// <summary>
	/// UC_Popup_Menu.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Popup_Menu : UserControl
	{
		/// <summary>
		/// Set true only inside BannerSetColorPalette; while it is true, ColorChangeCallBack leaves
		/// the window alone, so loading a stored colour into the palette does not write it back or
		/// check the colour toggle.
		/// </summary>
		bool IsTextChangeEvent = false;
		/// <summary>
		/// Tracks whether the mouse is over the colour picker area, kept current by
		/// GridBannerTextColor_MouseEnter and MouseLeave; Grid_MouseLeftButtonUp reads it so that
		/// releasing the button while picking a colour does not dismiss the menu.
		/// </summary>
		bool bInColorGrid = false;
		/// <summary>
		/// Seeds the palette with the values 255, 0, 0 for its block, focuses block 0 and
		/// subscribes ColorChangeCallBack, so colour picks from the palette reach the active
		/// window's banner settings.
		/// </summary>
		public UC_Popup_Menu()
		{
			InitializeComponent();
			ColorPalette.InitBlockColor(new byte[] { 255,0,0});
			ColorPalette.ColorBlockFocus = 0;
			// The subscription is live from construction on, before any main window may be set; in
			// that case the callback finds both windows null and only reads the palette.
			ColorPalette.SetColorCallback += ColorChangeCallBack;
		}
		/// <summary>
		/// Clears the LCD working folder, lets the user choose a BMP, JPG or GIF, copies it into
		/// the application folder and hands that copy to the active window's ImageEditor. GIF files
		/// also get a loading overlay and a size limit before the copy is made.
		/// </summary>
		private void Button_ImageAddImage_Click(object sender, RoutedEventArgs e)
		{
			// 刪除暫存檔案
            string[] fileNames = Directory.GetFiles("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\");
            // Each file is deleted inside its own try, so a locked or vanished file is skipped
            // without stopping the rest; this cleanup runs before the initialisation check, so it
            // happens even when that check returns early.
            for (int i = 0; i < fileNames.Length; i++)
            {
                try
                {
                    if (File.Exists(fileNames[i]))
                    {
                        File.Delete(fileNames[i]);
                    }
                }
                catch { }
            }
            // Returns unless at least one main window exists with bInitial set.
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;

            try
			{
				Microsoft.Win32.OpenFileDialog dig = new Microsoft.Win32.OpenFileDialog();
				dig.DefaultExt = ".bmp";// Default file extension
				dig.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"; // Filter files by extension
				
				bool? result = dig.ShowDialog();
				if (result == true)
				{
					// The match is on the lower-cased full path, so both .GIF and .gif take this
					// branch; non-GIF images get no overlay and no size limit.
					if (dig.FileName.ToLower().Contains(".gif"))
					{
						if (MainData.main_window_s != null)
						{
							// The loading state is switched on before the size check, so the
							// rejection path below has to call StopGifLoading to undo it.
							MainData.main_window_s.Canvas_Loading.Visibility = Visibility.Visible;//open file loading
							MainData.main_window_s.story.Begin();
							MainData.main_window_s.ImageEditor.Button_OK.IsEnabled = false;
						}
						else if (MainData.main_window_x != null)
						{
							MainData.main_window_x.Canvas_Loading.Visibility = Visibility.Visible;//open file loading
							MainData.main_window_x.story.Begin();
							MainData.main_window_x.ImageEditor.Button_OK.IsEnabled = false;
						}
						
						FileInfo fInfo = new FileInfo(dig.FileName);
						// Integer division truncates to whole MiB: a 20.9 MiB file gives 20 and
						// passes, while a 21 MiB file gives 21 and is rejected. Rejection undoes
						// the loading state and hides the menu before returning.
						if ((fInfo.Length / 1024 / 1024) > 20)
						{
							StopGifLoading();
							MessageBox.Show("The .gif file is bigger than 20 MB");
							this.Visibility = Visibility.Collapsed;
							return;
						}
					}

					// The working copy sits in the application folder under the chosen file's
					// short name, so a later pick with the same name replaces it.
					string srcImage = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\" + dig.SafeFileName;
					// The case-insensitive comparison skips the copy when the user picked that
					// very file, since deleting it first would destroy the source. File.Delete
					// does not throw for an absent file, and File.Copy's overwrite flag covers
					// anything left behind.
					if (string.Compare(dig.FileName, srcImage, StringComparison.OrdinalIgnoreCase) != 0)
					{
						File.Delete(srcImage);
                        File.Copy(dig.FileName, srcImage, true);
					}

                    // OK is disabled before InputImage runs. bUploadGifFail is read only after
                    // InputImage returns and is cleared here so the next upload starts clean; on
                    // success the edit grid is shown only when DataCenter.bOpenFileSta is set.
                    if (MainData.main_window_s != null)
                    {
                        MainData.main_window_s.ImageEditor.Button_OK.IsEnabled = false;
                        MainData.main_window_s.ImageEditor.InputImage(srcImage, "Image");
                        if (MainData.main_window_s.bUploadGifFail)
                        {
                            MainData.main_window_s.gridEditImage.Visibility = Visibility.Hidden;
                            MainData.main_window_s.bUploadGifFail = false;
                        }
                        else
                        {
                            if (DataCenter.bOpenFileSta)
                            {
                                MainData.main_window_s.gridEditImage.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    else if (MainData.main_window_x != null)
                    {
                        MainData.main_window_x.ImageEditor.Button_OK.IsEnabled = false;
                        MainData.main_window_x.ImageEditor.InputImage(srcImage, "Image");
                        if (MainData.main_window_x.bUploadGifFail)
                        {
                            MainData.main_window_x.gridEditImage.Visibility = Visibility.Hidden;
                            MainData.main_window_x.bUploadGifFail = false;
                        }
                        else
                        {
                            if (DataCenter.bOpenFileSta)
                            {
                                MainData.main_window_x.gridEditImage.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
			catch(Exception exc)
			{
				// StopGifLoading runs for any failure, GIF or not, so the overlay is hidden and OK
				// re-enabled whichever step threw.
				MainData.Print("Button_ImageAddImage_Click error : " + exc.Message);
				StopGifLoading();
            }
            // Errors are logged and the loading state is undone. The menu is hidden in every case
            // except the oversize GIF return above.
            this.Visibility = Visibility.Collapsed;
        }

        // Undoes the GIF loading state: the spinner, the disabled OK button and the animation.
        private void StopGifLoading()
        {
			// Works on the same window the loading branch chose, main_window_s first.
			if (MainData.main_window_s != null)
			{
				MainData.main_window_s.Canvas_Loading.Visibility = Visibility.Collapsed;//open file loading
				MainData.main_window_s.story.Stop();
				MainData.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
			}
			else if (MainData.main_window_x != null)
			{
				MainData.main_window_x.Canvas_Loading.Visibility = Visibility.Collapsed;//open file loading
				MainData.main_window_x.story.Stop();
				MainData.main_window_x.ImageEditor.Button_OK.IsEnabled = true;
			}
        }

        /// <summary>
        /// Lets the user pick an MP4, AVI, WMV or MOV file, resolves it as a WinRT StorageFile and
        /// hands it to the active window's VideoEditor, then shows the video editor. Being async
        /// void, the handler returns to WPF at the await, and the menu is collapsed only after the
        /// file lookup finishes or fails.
        /// </summary>
        private async void Button_ImageAddVideo_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
                && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;

             try
             {
                Microsoft.Win32.OpenFileDialog dig = new Microsoft.Win32.OpenFileDialog();
                dig.DefaultExt = ".mp4";
                dig.Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov";

                bool? result = dig.ShowDialog();
                if (result == true)
                {
                    // An exception from the dialog or from this lookup lands in the outer catch
                    // with the dialog message; failures after the file is resolved land in the
                    // inner catch, so the two messages tell the stages apart.
                    var storageFile = await StorageFile.GetFileFromPathAsync(dig.FileName);
                    if (storageFile != null)
                    {
                        try
                        {
                            // The size flag uses the same truncating rule as images: 21 MiB or
                            // more gives true, 20.9 MiB gives false. Large videos are not refused
                            // here; the flag is passed on to InputVideo.
                            FileInfo fInfo = new FileInfo(storageFile.Path);
                            if (MainData.main_window_s != null)
                            {
                                MainData.main_window_s.VideoEditor.InputVideo(
                                    storageFile, (fInfo.Length / 1024 / 1024) > 20);

                                MainData.main_window_s.gridEditVideo.Visibility = Visibility.Visible;
                                MainData.main_window_s.VideoEditor.Visibility = Visibility.Visible;
                            }
                            else if (MainData.main_window_x != null)
                            {
                                MainData.main_window_x.VideoEditor.InputVideo(
                                    storageFile, (fInfo.Length / 1024 / 1024) > 20);

                                MainData.main_window_x.gridEditVideo.Visibility = Visibility.Visible;
                                MainData.main_window_x.VideoEditor.Visibility = Visibility.Visible;
                            }
                           
                        }
                        catch (Exception exc)
                        {
                             MessageBox.Show("Open file fail");
                             MainData.Print("Button_ImageAddVideo_Click error : " + exc.Message);
                        }
                    }
                }
             }
             catch (Exception exc)
             {
                 MessageBox.Show("Open file dialog fail");
                 MainData.Print("Button_ImageAddVideo_Click error : " + exc.Message);
             }
            this.Visibility = Visibility.Collapsed;    // Hide after
           
        }

        /// <summary>
        /// COM interop declaration of the Windows IInitializeWithWindow interface, identified by
        /// this IID and based on IUnknown; calling Initialize with a window handle on a WinRT
        /// object gives that object an owner window in a desktop app.
        /// </summary>
        [ComImport]
        [Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {

            void Initialize(IntPtr hwnd);
        }

        /// <summary>
        /// Syncs the popup's font controls to the active window's stored size index and font type;
        /// a value outside the listed enum cases leaves the matching controls as they are. Setting
        /// IsChecked on the font buttons does not raise their Click handlers, so this neither
        /// reapplies a font nor collapses the menu.
        /// </summary>
        public void SetFontSize()
        {
            int FontSizeIndex = 0;
            int FontType = 0;
            if (MainData.main_window_s != null)
            {
                FontSizeIndex = MainData.main_window_s.CurrentBannerFontSizeIndex;
                FontType = MainData.main_window_s.CurrentBannerFontType;
            }
            else if (MainData.main_window_x != null)
            {
                FontSizeIndex = MainData.main_window_x.CurrentBannerFontSizeIndex;
                FontType = MainData.main_window_x.CurrentBannerFontType;
            }
            switch (FontSizeIndex)
            {
                case (int)EnumData.Banner_FontSizeType.BIG:
                    RDB_FontSizeBig.IsChecked = true;
                    break;
                case (int)EnumData.Banner_FontSizeType.MEDIUM:
                    RDB_FontSizeMedium.IsChecked = true;
                    break;
                case (int)EnumData.Banner_FontSizeType.SMALL:
                    RDB_FontSizeSmall.IsChecked = true;
                    break;
                default:
                    break;
            }

            switch (FontType)
            {
                case (int)EnumData.Banner_FontType.Font3:
                    Button_BannerFont3.IsChecked = true;
                    break;
                case (int)EnumData.Banner_FontType.Font2:
                    Button_BannerFont2.IsChecked = true;
                    break;
                case (int)EnumData.Banner_FontType.Font1:
                    Button_BannerFont1.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the BIG index and picks the point size for the current font type: 30 for Font1
        /// and Font2, 22 for Font3. An unmatched font type leaves CurrentBannerFontSize unchanged.
        /// The menu stays open, unlike with the font-type buttons, and these sizes must match the
        /// BIG entries in the Button_BannerFont handlers.
        /// </summary>
        private void RDB_FontSizeBig_Checked(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;

            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontSizeIndex = (int)EnumData.Banner_FontSizeType.BIG;
                switch (MainData.main_window_s.CurrentBannerFontType)
                {
                    case (int)EnumData.Banner_FontType.Font1:
                        MainData.main_window_s.CurrentBannerFontSize = 30;
                        break;
                    case (int)EnumData.Banner_FontType.Font2:
                        MainData.main_window_s.CurrentBannerFontSize = 30;
                        break;
                    case (int)EnumData.Banner_FontType.Font3:
                        MainData.main_window_s.CurrentBannerFontSize = 22;
                        break;
                }
                // Both the index and the size are already updated when the window refreshes its
                // banner font.
                MainData.main_window_s.BannerTextChangeFontFamily();
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontSizeIndex = (int)EnumData.Banner_FontSizeType.BIG;
                switch (MainData.main_window_x.CurrentBannerFontType)
                {
                    case (int)EnumData.Banner_FontType.Font1:
                        MainData.main_window_x.CurrentBannerFontSize = 30;
                        break;
                    case (int)EnumData.Banner_FontType.Font2:
                        MainData.main_window_x.CurrentBannerFontSize = 30;
                        break;
                    case (int)EnumData.Banner_FontType.Font3:
                        MainData.main_window_x.CurrentBannerFontSize = 22;
                        break;
                }
                MainData.main_window_x.BannerTextChangeFontFamily();
            }
        }

        /// <summary>
        /// Same flow as the BIG handler with the MEDIUM sizes: Font1 25, Font2 23, Font3 20.
        /// </summary>
        private void RDB_FontSizeMedium_Checked(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;
        
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontSizeIndex = (int)EnumData.Banner_FontSizeType.MEDIUM;
                switch (MainData.main_window_s.CurrentBannerFontType)
                {
                    case (int)EnumData.Banner_FontType.Font1:
                        MainData.main_window_s.CurrentBannerFontSize = 25;
                        break;
                    case (int)EnumData.Banner_FontType.Font2:
                        MainData.main_window_s.CurrentBannerFontSize = 23;
                        break;
                    case (int)EnumData.Banner_FontType.Font3:
                        MainData.main_window_s.CurrentBannerFontSize = 20;
                        break;
                }
                MainData.main_window_s.BannerTextChangeFontFamily();
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontSizeIndex = (int)EnumData.Banner_FontSizeType.MEDIUM;
                switch (MainData.main_window_x.CurrentBannerFontType)
                {
                    case (int)EnumData.Banner_FontType.Font1:
                        MainData.main_window_x.CurrentBannerFontSize = 25;
                        break;
                    case (int)EnumData.Banner_FontType.Font2:
                        MainData.main_window_x.CurrentBannerFontSize = 23;
                        break;
                    case (int)EnumData.Banner_FontType.Font3:
                        MainData.main_window_x.CurrentBannerFontSize = 20;
                        break;
                }
                MainData.main_window_x.BannerTextChangeFontFamily();
            }
        }

        /// <summary>
        /// Same flow with the SMALL sizes: Font1 20, Font2 20, Font3 18.
        /// </summary>
        private void RDB_FontSizeSmall_Checked(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;


            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontSizeIndex = (int)EnumData.Banner_FontSizeType.SMALL;
                switch (MainData.main_window_s.CurrentBannerFontType)
                {
                    case (int)EnumData.Banner_FontType.Font1:
                        MainData.main_window_s.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontType.Font2:
                        MainData.main_window_s.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontType.Font3:
                        MainData.main_window_s.CurrentBannerFontSize = 18;
                        break;
                }
                MainData.main_window_s.BannerTextChangeFontFamily();
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontSizeIndex = (int)EnumData.Banner_FontSizeType.SMALL;
                switch (MainData.main_window_x.CurrentBannerFontType)
                {
                    case (int)EnumData.Banner_FontType.Font1:
                        MainData.main_window_x.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontType.Font2:
                        MainData.main_window_x.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontType.Font3:
                        MainData.main_window_x.CurrentBannerFontSize = 18;
                        break;
                }
                MainData.main_window_x.BannerTextChangeFontFamily();
            }
        }

        /// <summary>
        /// Selects Font1 and derives its size from the stored size index: SMALL 20, MEDIUM 25, BIG
        /// 30, mirroring the size handlers. For example, with MEDIUM stored, choosing Font1 gives
        /// 25, and switching to Font3 afterwards gives 20. The font toggle is unchecked, and the
        /// menu collapses only when a window branch ran.
        /// </summary>
        private void Button_BannerFont1_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;
          
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontType = (int)EnumData.Banner_FontType.Font1;
                MainData.main_window_s.LCD_Banner_tb_Font.IsChecked = false;
                switch (MainData.main_window_s.CurrentBannerFontSizeIndex)
                {
                    case (int)EnumData.Banner_FontSizeType.SMALL:
                        MainData.main_window_s.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontSizeType.MEDIUM:
                        MainData.main_window_s.CurrentBannerFontSize = 25;
                        break;
                    case (int)EnumData.Banner_FontSizeType.BIG:
                        MainData.main_window_s.CurrentBannerFontSize = 30;
                        break;
                }
                MainData.main_window_s.BannerTextChangeFontFamily();
                this.Visibility = Visibility.Collapsed;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontType = (int)EnumData.Banner_FontType.Font1;
                MainData.main_window_x.LCD_Banner_tb_Font.IsChecked = false;
                switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
                {
                    case (int)EnumData.Banner_FontSizeType.SMALL:
                        MainData.main_window_x.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontSizeType.MEDIUM:
                        MainData.main_window_x.CurrentBannerFontSize = 25;
                        break;
                    case (int)EnumData.Banner_FontSizeType.BIG:
                        MainData.main_window_x.CurrentBannerFontSize = 30;
                        break;
                }
                MainData.main_window_x.BannerTextChangeFontFamily();
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Font2 uses SMALL 20, MEDIUM 23, BIG 30; otherwise it follows the Font1 handler.
        /// </summary>
        private void Button_BannerFont2_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;
           

            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontType = (int)EnumData.Banner_FontType.Font2;
                MainData.main_window_s.LCD_Banner_tb_Font.IsChecked = false;
                switch (MainData.main_window_s.CurrentBannerFontSizeIndex)
                {
                    case (int)EnumData.Banner_FontSizeType.SMALL:
                        MainData.main_window_s.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontSizeType.MEDIUM:
                        MainData.main_window_s.CurrentBannerFontSize = 23;
                        break;
                    case (int)EnumData.Banner_FontSizeType.BIG:
                        MainData.main_window_s.CurrentBannerFontSize = 30;
                        break;
                }
                MainData.main_window_s.BannerTextChangeFontFamily();
                this.Visibility = Visibility.Collapsed;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontType = (int)EnumData.Banner_FontType.Font2;
                MainData.main_window_x.LCD_Banner_tb_Font.IsChecked = false;
                switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
                {
                    case (int)EnumData.Banner_FontSizeType.SMALL:
                        MainData.main_window_x.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontSizeType.MEDIUM:
                        MainData.main_window_x.CurrentBannerFontSize = 23;
                        break;
                    case (int)EnumData.Banner_FontSizeType.BIG:
                        MainData.main_window_x.CurrentBannerFontSize = 30;
                        break;
                }
                MainData.main_window_x.BannerTextChangeFontFamily();
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Font3 has the smallest sizes, SMALL 18, MEDIUM 20, BIG 22, so switching from Font1 at
        /// BIG to Font3 drops the size from 30 to 22.
        /// </summary>
        private void Button_BannerFont3_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;
          

            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontType = (int)EnumData.Banner_FontType.Font3;
                MainData.main_window_s.LCD_Banner_tb_Font.IsChecked = false;
                switch (MainData.main_window_s.CurrentBannerFontSizeIndex)
                {
                    case (int)EnumData.Banner_FontSizeType.SMALL:
                        MainData.main_window_s.CurrentBannerFontSize = 18;
                        break;
                    case (int)EnumData.Banner_FontSizeType.MEDIUM:
                        MainData.main_window_s.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontSizeType.BIG:
                        MainData.main_window_s.CurrentBannerFontSize = 22;
                        break;
                }
                MainData.main_window_s.BannerTextChangeFontFamily();
                this.Visibility = Visibility.Collapsed;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontType = (int)EnumData.Banner_FontType.Font3;
                MainData.main_window_x.LCD_Banner_tb_Font.IsChecked = false;
                switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
                {
                    case (int)EnumData.Banner_FontSizeType.SMALL:
                        MainData.main_window_x.CurrentBannerFontSize = 18;
                        break;
                    case (int)EnumData.Banner_FontSizeType.MEDIUM:
                        MainData.main_window_x.CurrentBannerFontSize = 20;
                        break;
                    case (int)EnumData.Banner_FontSizeType.BIG:
                        MainData.main_window_x.CurrentBannerFontSize = 22;
                        break;
                }
                MainData.main_window_x.BannerTextChangeFontFamily();
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Palette callback: reads the current RGB from ColorPalette, fills the window's colour
        /// swatch with an opaque brush and stores the three channels as the banner font colour. It
        /// checks LCD_Banner_tb_Color, keeping the colour toggle open while picking. It returns
        /// null and does nothing to the window while IsTextChangeEvent is set.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // Element 0 is alpha, fixed at 255, followed by R, G and B, matching Color.FromArgb's
            // parameter order; the brush gets these byte copies, while the CurrentBannerFontColor
            // fields get the palette's values as they are.
            byte[] color = { 255,(byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2] };

            if (IsTextChangeEvent == false)
            {
                if (MainData.main_window_s != null)
                {
                    MainData.main_window_s.LCD_Banner_tb_Color.IsChecked = true;
                    MainData.main_window_s.LCD_Banner_rect_Color.Fill = new SolidColorBrush(
                        Color.FromArgb(color[0], color[1], color[2], color[3]));
                    MainData.main_window_s.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                    MainData.main_window_s.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                    MainData.main_window_s.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];
                }
                else if (MainData.main_window_x != null)
                {
                    MainData.main_window_x.LCD_Banner_tb_Color.IsChecked = true;
                    MainData.main_window_x.LCD_Banner_rect_Color.Fill = new SolidColorBrush(
                        Color.FromArgb(color[0], color[1], color[2], color[3]));
                    MainData.main_window_x.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                    MainData.main_window_x.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                    MainData.main_window_x.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];
                }
            }
            return null;
        }
        /// <summary>
        /// Writes a colour into the palette's R, G and B text boxes as decimal strings, for example
        /// 255, 128, 0 becomes "255", "128", "0". The flag is raised around the writes, so any
        /// callback they cause does not write back to the window or check its colour toggle.
        /// </summary>
        public void BannerSetColorPalette(int colorR, int colorG, int colorB)
        {
            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = colorR.ToString() ;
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
        /// Stores one-line mode as CurrentBannerFontLines 1, unchecks the lines toggle and gives it
        /// the one-line style; TryFindResource searches this control's resources and upward and
        /// yields null if the key is missing, which clears the style. Any running banner preview is
        /// then stopped.
        /// </summary>
        private void Button_BannerOneLine_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;


            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontLines = 1;
                MainData.main_window_s.LCD_Banner_tb_Lines.IsChecked = false;
                MainData.main_window_s.LCD_Banner_tb_Lines.Style =
                   TryFindResource("Style_Button_OneLine") as Style;
                MainData.main_window_s.BannerTextStopPreview();
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontLines = 1;
                MainData.main_window_x.LCD_Banner_tb_Lines.IsChecked = false;
                MainData.main_window_x.LCD_Banner_tb_Lines.Style =
                   TryFindResource("Style_Button_OneLine") as Style;
                MainData.main_window_x.BannerTextStopPreview();
            }
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Multi-line mode is stored as 0; otherwise this mirrors the one-line handler, using the
        /// multi-line style.
        /// </summary>
        private void Button_BannerMultiLine_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;


            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontLines = 0;
                MainData.main_window_s.LCD_Banner_tb_Lines.IsChecked = false;
                MainData.main_window_s.LCD_Banner_tb_Lines.Style = 
                    TryFindResource("Style_Button_MultiLine") as Style;
                MainData.main_window_s.BannerTextStopPreview();
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontLines = 0;
                MainData.main_window_x.LCD_Banner_tb_Lines.IsChecked = false;
                MainData.main_window_x.LCD_Banner_tb_Lines.Style =
                   TryFindResource("Style_Button_MultiLine") as Style;
                MainData.main_window_x.BannerTextStopPreview();
            }
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Speed codes are 2 for fast, 1 for normal and 0 for slow; each speed button stores its
        /// code and unchecks the speed toggle. Unlike the font and line handlers, it calls no
        /// refresh method.
        /// </summary>
        private void Button_BannerSpeedFast_Click(object sender, RoutedEventArgs e)
        {


            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;


            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontSpeed = 2;
                MainData.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontSpeed = 2;
                MainData.main_window_x.LCD_Banner_tb_Speed.IsChecked = false;
            }
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedNormal_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;


            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontSpeed = 1;
                MainData.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontSpeed = 1;
                MainData.main_window_x.LCD_Banner_tb_Speed.IsChecked = false;
            }
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_BannerSpeedSlow_Click(object sender, RoutedEventArgs e)
        {
            if ((MainData.main_window_s == null || MainData.main_window_s.bInitial == false)
            && (MainData.main_window_x == null || MainData.main_window_x.bInitial == false))
                return;


            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentBannerFontSpeed = 0;
                MainData.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentBannerFontSpeed = 0;
                MainData.main_window_x.LCD_Banner_tb_Speed.IsChecked = false;
            }
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Releasing the left button on the popup background unchecks all four banner toggles of
        /// the active window and hides the menu, acting as a dismiss. It is skipped while the
        /// pointer is over the colour grid, so colour picks keep the menu open, and it makes no
        /// bInitial check.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bInColorGrid)
                return;

            if(MainData.main_window_s != null)
            {
                MainData.main_window_s.LCD_Banner_tb_Lines.IsChecked = false;
                MainData.main_window_s.LCD_Banner_tb_Font.IsChecked = false;
                MainData.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
                MainData.main_window_s.LCD_Banner_tb_Color.IsChecked = false;
            }
            else if(MainData.main_window_x != null)
            {
                MainData.main_window_x.LCD_Banner_tb_Lines.IsChecked = false;
                MainData.main_window_x.LCD_Banner_tb_Font.IsChecked = false;
                MainData.main_window_x.LCD_Banner_tb_Speed.IsChecked = false;
                MainData.main_window_x.LCD_Banner_tb_Color.IsChecked = false;
            }
            this.Visibility = Visibility.Collapsed;
            
        }
    }
}
