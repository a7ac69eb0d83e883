using Windows.Storage;
using System;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace UC_Coreliquid
{
    public partial class UC_Popup_Menu : System.Windows.Controls.UserControl
    {
        bool IsTextChangeEvent = false;
        public UC_Popup_Menu()
        {
            this.InitializeComponent();
            ColorPalette.InitBlockColor(new byte[]{255,0,0});
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;
        }
        private void Button_ImageAddImage_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string[] pic_file = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\"+@"LCD\");
            for(int i=0; i< pic_file.Length; i++)
            {
                try
                {
                    if (File.Exists(pic_file[i]))
                    {
                        File.Delete(pic_file[i]);
                    }
                }
                catch
                {
                }
            }

            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // Set filter for file extension and default file extension
                openFileDialog.DefaultExt = ".bmp";
                openFileDialog.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF";

                // Display OpenFileDialog by calling ShowDialog method 
                if (openFileDialog.ShowDialog() == true)
                {
                    if (openFileDialog.FileName.ToLower().Contains(".gif"))
                    {
                        if (DataCenter.main_window_s != null)
                        {
                            DataCenter.main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            DataCenter.main_window_s.story.Begin(); // Start run the gif loading animation
                            DataCenter.main_window_s.ImageEditor.Button_OK.IsEnabled = false;
                        }
                        var fileInfo = new FileInfo(openFileDialog.FileName);
                        if (fileInfo.Length / 1024/1024 > 20) // if > 20MB
                        {
                            StopGifLoading();
                            System.Windows.MessageBox.Show("The .gif file is bigger than 20 MB");
                            this.Visibility = System.Windows.Visibility.Collapsed;
                            return;
                        }
                    }
                    string s_filename = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\" + openFileDialog.SafeFileName;

                    if(String.Compare(openFileDialog.FileName, s_filename, StringComparison.OrdinalIgnoreCase) !=0 )
                    {
                        File.Delete(s_filename);
                        File.Copy(openFileDialog.FileName, s_filename, true);
                    }

                    if (DataCenter.main_window_s != null)
                    {
                        // Disable pic_OK button click while upload full .gif fail
                        DataCenter.main_window_s.ImageEditor.Button_OK.IsEnabled = false;
                        DataCenter.main_window_s.ImageEditor.InputImage(s_filename, "Image");

                        if (DataCenter.main_window_s.bUploadGifFail)
                        {
                            DataCenter.main_window_s.gridEditImage.Visibility = System.Windows.Visibility.Hidden;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            DataCenter.main_window_s.bUploadGifFail = false;
                        }
                        else if (DataCenter.bOpenFileSta == true)
                        {
                            DataCenter.main_window_s.gridEditImage.Visibility = System.Windows.Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainData.Print("Button_ImageAddImage_Click error : " + ex.Message);
                StopGifLoading();
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        // Undoes the GIF loading state: the spinner, the mask and the disabled OK button.
        private void StopGifLoading()
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                DataCenter.main_window_s.story.Stop(); // Stop gif loading animation
                DataCenter.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
            }
        }
        private async void Button_ImageAddVideo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // Set filter for file extension and default file extension
                openFileDialog.DefaultExt = ".mp4";
                openFileDialog.Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov";

                // Display OpenFileDialog by calling ShowDialog method 
                if (openFileDialog.ShowDialog() == true)
                {
                    // 使用 .NET 傳回的路徑建立 StorageFile
                    var file = await StorageFile.GetFileFromPathAsync(openFileDialog.FileName);
                    if (file != null)
                    {
                        try {
                            var fileInfo = new FileInfo(file.Path);
                            if (DataCenter.main_window_s != null)
                            {
                                DataCenter.main_window_s.VideoEditor.InputVideo(file, (fileInfo.Length / 1024 / 1024 > 20));
                                DataCenter.main_window_s.gridEditVideo.Visibility = System.Windows.Visibility.Visible;
                                DataCenter.main_window_s.VideoEditor.Visibility = System.Windows.Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            }
                        }
                        catch(Exception ex) { 
                            System.Windows.MessageBox.Show("Open file fail");
                            MainData.Print("Button_ImageAddVideo_Click error : " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Open file dialog fail");
                MainData.Print("Button_ImageAddVideo_Click error : " + ex.Message);
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void SetFontSize()
        {
            int index = 0, type = 0;
            if (DataCenter.main_window_s != null)
            {
                index = DataCenter.main_window_s.CurrentBannerFontSizeIndex;
                type = DataCenter.main_window_s.CurrentBannerFontType;	
            }

            switch (index)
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
            switch (type)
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

        private void RDB_FontSizeBig_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CurrentBannerFontSizeIndex = 2;   // big font

                switch (DataCenter.main_window_s.CurrentBannerFontType)
                {
                    case 0:
                        DataCenter.main_window_s.CurrentBannerFontSize = 30;
                        break;

                    case 1:
                        DataCenter.main_window_s.CurrentBannerFontSize = 30;
                        break;

                    case 2:
                        DataCenter.main_window_s.CurrentBannerFontSize = 22;
                        break;
                }
                DataCenter.main_window_s.BannerTextChangeFontFamily();
            }
        }

        private void RDB_FontSizeMedium_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CurrentBannerFontSizeIndex = 1; // medium font

                switch (DataCenter.main_window_s.CurrentBannerFontType)
                {
                    case 0:
                        DataCenter.main_window_s.CurrentBannerFontSize = 25;
                        break;

                    case 1:
                        DataCenter.main_window_s.CurrentBannerFontSize = 23;
                        break;

                    case 2:
                        DataCenter.main_window_s.CurrentBannerFontSize = 20;
                        break;
                }
                DataCenter.main_window_s.BannerTextChangeFontFamily();
            }
        }

        private void RDB_FontSizeSmall_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CurrentBannerFontSizeIndex = 0;   // small font

                switch (DataCenter.main_window_s.CurrentBannerFontType)
                {
                    case 0:
                        DataCenter.main_window_s.CurrentBannerFontSize = 20;
                        break;

                    case 1:
                        DataCenter.main_window_s.CurrentBannerFontSize = 20;
                        break;

                    case 2:
                        DataCenter.main_window_s.CurrentBannerFontSize = 18;
                        break;
                }
                DataCenter.main_window_s.BannerTextChangeFontFamily();
            }
        }

        private void Button_BannerFont1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CurrentBannerFontType = 0; //  Default type
                DataCenter.main_window_s.LCD_Banner_tb_Font.IsChecked = false;

                switch (DataCenter.main_window_s.CurrentBannerFontSizeIndex)
                {
                    case 0:
                        DataCenter.main_window_s.CurrentBannerFontSize = 20;
                        break;

                    case 1:
                        DataCenter.main_window_s.CurrentBannerFontSize = 25;
                        break;

                    case 2:
                        DataCenter.main_window_s.CurrentBannerFontSize = 30;
                        break;
                }
                DataCenter.main_window_s.BannerTextChangeFontFamily();
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void Button_BannerFont2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CurrentBannerFontType = 1; //  Times New Roman type
                DataCenter.main_window_s.LCD_Banner_tb_Font.IsChecked = false;

                switch (DataCenter.main_window_s.CurrentBannerFontSizeIndex)
                {
                    case 0:
                        DataCenter.main_window_s.CurrentBannerFontSize = 20;
                        break;

                    case 1:
                        DataCenter.main_window_s.CurrentBannerFontSize = 23;
                        break;

                    case 2:
                        DataCenter.main_window_s.CurrentBannerFontSize = 30;
                        break;
                }
                DataCenter.main_window_s.BannerTextChangeFontFamily();
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void Button_BannerFont3_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CurrentBannerFontType = 2; //  DejaVu Sans Mono
                DataCenter.main_window_s.LCD_Banner_tb_Font.IsChecked = false;

                switch (DataCenter.main_window_s.CurrentBannerFontSizeIndex)
                {
                    case 0:
                        DataCenter.main_window_s.CurrentBannerFontSize = 18;
                        break;

                    case 1:
                        DataCenter.main_window_s.CurrentBannerFontSize = 20;
                        break;

                    case 2:
                        DataCenter.main_window_s.CurrentBannerFontSize = 22;
                        break;
                }
                DataCenter.main_window_s.BannerTextChangeFontFamily();
                this.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        public System.Func<object> ColorChangeCallBack()
        {
            if (IsTextChangeEvent == false)
            {
                if (DataCenter.main_window_s != null)
                {
                    DataCenter.main_window_s.LCD_Banner_tb_Color.IsChecked = true;
                    DataCenter.main_window_s.LCD_Banner_rect_Color.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                    DataCenter.main_window_s.CurrentBannerFontColorR = ColorPalette.GetCurrentRGB[0];
                    DataCenter.main_window_s.CurrentBannerFontColorG = ColorPalette.GetCurrentRGB[1];
                    DataCenter.main_window_s.CurrentBannerFontColorB = ColorPalette.GetCurrentRGB[2];
                }
            }
            return null;
        }
        public void BannerSetColorPalette(int colorR, int colorG, int colorB)
        {
            IsTextChangeEvent = true;

            ColorPalette.Text_ColorR.Text = colorR.ToString();
            ColorPalette.Text_ColorG.Text = colorG.ToString();
            ColorPalette.Text_ColorB.Text = colorB.ToString();

            IsTextChangeEvent = false;
        }
        bool bInColorGrid = false;
        private void GridBannerTextColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bInColorGrid = true;
        }

        private void GridBannerTextColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bInColorGrid = false;
        }

        private void Button_BannerOneLine_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.NewBannerFontLines = 1; // 1 line
                DataCenter.main_window_s.LCD_Banner_tb_Lines.IsChecked = false;
                DataCenter.main_window_s.LCD_Banner_tb_Lines.Style = this.TryFindResource("Style_Button_OneLine") as System.Windows.Style;
                DataCenter.main_window_s.BannerTextStopPreview();
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Button_BannerMultiLine_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.NewBannerFontLines = 0; // Auto Split lines
                DataCenter.main_window_s.LCD_Banner_tb_Lines.IsChecked = false;
                DataCenter.main_window_s.LCD_Banner_tb_Lines.Style = this.TryFindResource("Style_Button_MultiLine") as System.Windows.Style;
                DataCenter.main_window_s.BannerTextStopPreview();
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void Button_BannerSpeedFast_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.NewBannerFontSpeed = 2; //Fast
                DataCenter.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void Button_BannerSpeedNormal_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.NewBannerFontSpeed = 1; //Normal
                DataCenter.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void Button_BannerSpeedSlow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.NewBannerFontSpeed = 0; //Slow
                DataCenter.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (bInColorGrid != true)
            {
                if (DataCenter.main_window_s != null)
                {
                    DataCenter.main_window_s.LCD_Banner_tb_Lines.IsChecked = false;
                    DataCenter.main_window_s.LCD_Banner_tb_Font.IsChecked = false;
                    DataCenter.main_window_s.LCD_Banner_tb_Speed.IsChecked = false;
                    DataCenter.main_window_s.LCD_Banner_tb_Color.IsChecked = false;
                }
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
        }


        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [ComImportAttribute()]
        [GuidAttribute("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            // 初始化方法
            void Initialize(IntPtr hwnd);
        }
    }
}
