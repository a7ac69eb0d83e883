using Windows.Storage;
using System;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace UC_Coreliquid
{
    public class UC_Popup_Menu : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        bool IsTextChangeEvent = false;
        internal System.Windows.Controls.Grid grid_main;
        internal System.Windows.Controls.Grid gridBannerTextLines;
        internal System.Windows.Controls.RadioButton Button_BannerOneLine;
        internal System.Windows.Controls.RadioButton Button_BannerMultiLine;
        internal System.Windows.Controls.Grid gridBannerTextInfo;
        internal System.Windows.Controls.TextBlock TBX_BannerInfo;
        internal System.Windows.Controls.Grid gridBannerSymbolLimit;
        internal System.Windows.Controls.TextBlock TBX_BannerSymbol;
        internal System.Windows.Controls.Grid gridBannerTextType;
        internal System.Windows.Controls.Grid gr_TextType;
        internal System.Windows.Controls.TextBlock TBX_BannerFontSize;
        internal System.Windows.Controls.RadioButton RDB_FontSizeBig;
        internal System.Windows.Controls.RadioButton RDB_FontSizeMedium;
        internal System.Windows.Controls.RadioButton RDB_FontSizeSmall;
        internal System.Windows.Controls.RadioButton Button_BannerFont1;
        internal System.Windows.Controls.RadioButton Button_BannerFont3;
        internal System.Windows.Controls.RadioButton Button_BannerFont2;
        internal System.Windows.Controls.Grid gridBannerTextSpeed;
        internal System.Windows.Controls.RadioButton Button_BannerSpeedFast;
        internal System.Windows.Controls.RadioButton Button_BannerSpeedNormal;
        internal System.Windows.Controls.RadioButton Button_BannerSpeedSlow;
        internal System.Windows.Controls.Grid gridBannerTextColor;
        internal UC_ColorPalette3 ColorPalette;
        internal System.Windows.Controls.Grid gridImageAdd;
        internal System.Windows.Controls.Button Button_ImageAddImage;
        internal System.Windows.Controls.Button Button_ImageAddVideo;
        internal System.Windows.Controls.Grid gridHardwareMonitorLuckyInfo;
        internal System.Windows.Controls.TextBlock TBX_LuckyInfo;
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
                            if (DataCenter.main_window_s != null)
                            {
                                DataCenter.main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                DataCenter.main_window_s.story.Stop(); // Stop gif loading animation
                                DataCenter.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
                            }
                            System.Windows.MessageBox.Show("The .gif file is bigger than 20 MB");
                            this.Visibility = System.Windows.Visibility.Collapsed;
                            return;
                        }
                    }
                    string s_filename = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\" + openFileDialog.SafeFileName;

                    if(String.Compare(openFileDialog.FileName, s_filename) !=0 )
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
            }
            this.Visibility = System.Windows.Visibility.Collapsed;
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

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            var resourceLocater = new System.Uri("/UC_Coreliquid;component/uc_popup_menu.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.grid_main = ((System.Windows.Controls.Grid)(target));

#line 93 "..\..\UC_Popup_Menu.xaml"
                this.grid_main.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Grid_MouseLeftButtonUp);

#line default
#line hidden
                return;
            case 2:
                this.gridBannerTextLines = ((System.Windows.Controls.Grid)(target));
                return;
            case 3:
                this.Button_BannerOneLine = ((System.Windows.Controls.RadioButton)(target));

#line 100 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerOneLine.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerOneLine_Click);

#line default
#line hidden
                return;
            case 4:
                this.Button_BannerMultiLine = ((System.Windows.Controls.RadioButton)(target));

#line 109 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerMultiLine.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerMultiLine_Click);

#line default
#line hidden
                return;
            case 5:
                this.gridBannerTextInfo = ((System.Windows.Controls.Grid)(target));
                return;
            case 6:
                this.TBX_BannerInfo = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 7:
                this.gridBannerSymbolLimit = ((System.Windows.Controls.Grid)(target));
                return;
            case 8:
                this.TBX_BannerSymbol = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 9:
                this.gridBannerTextType = ((System.Windows.Controls.Grid)(target));
                return;
            case 10:
                this.gr_TextType = ((System.Windows.Controls.Grid)(target));
                return;
            case 11:
                this.TBX_BannerFontSize = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 12:
                this.RDB_FontSizeBig = ((System.Windows.Controls.RadioButton)(target));

#line 134 "..\..\UC_Popup_Menu.xaml"
                this.RDB_FontSizeBig.Checked += new System.Windows.RoutedEventHandler(this.RDB_FontSizeBig_Checked);

#line default
#line hidden
                return;
            case 13:
                this.RDB_FontSizeMedium = ((System.Windows.Controls.RadioButton)(target));

#line 143 "..\..\UC_Popup_Menu.xaml"
                this.RDB_FontSizeMedium.Checked += new System.Windows.RoutedEventHandler(this.RDB_FontSizeMedium_Checked);

#line default
#line hidden
                return;
            case 14:
                this.RDB_FontSizeSmall = ((System.Windows.Controls.RadioButton)(target));

#line 152 "..\..\UC_Popup_Menu.xaml"
                this.RDB_FontSizeSmall.Checked += new System.Windows.RoutedEventHandler(this.RDB_FontSizeSmall_Checked);

#line default
#line hidden
                return;
            case 15:
                this.Button_BannerFont1 = ((System.Windows.Controls.RadioButton)(target));

#line 187 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerFont1.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerFont1_Click);

#line default
#line hidden
                return;
            case 16:
                this.Button_BannerFont3 = ((System.Windows.Controls.RadioButton)(target));

#line 204 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerFont3.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerFont3_Click);

#line default
#line hidden
                return;
            case 17:
                this.Button_BannerFont2 = ((System.Windows.Controls.RadioButton)(target));

#line 195 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerFont2.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerFont2_Click);

#line default
#line hidden
                return;
            case 18:
                this.gridBannerTextSpeed = ((System.Windows.Controls.Grid)(target));
                return;
            case 19:
                this.Button_BannerSpeedFast = ((System.Windows.Controls.RadioButton)(target));

#line 220 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerSpeedFast.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerSpeedFast_Click);

#line default
#line hidden
                return;
            case 20:
                this.Button_BannerSpeedNormal = ((System.Windows.Controls.RadioButton)(target));

#line 230 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerSpeedNormal.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerSpeedNormal_Click);

#line default
#line hidden
                return;
            case 21:
                this.Button_BannerSpeedSlow = ((System.Windows.Controls.RadioButton)(target));

#line 239 "..\..\UC_Popup_Menu.xaml"
                this.Button_BannerSpeedSlow.Checked += new System.Windows.RoutedEventHandler(this.Button_BannerSpeedSlow_Click);

#line default
#line hidden
                return;
            case 22:
                this.gridBannerTextColor = ((System.Windows.Controls.Grid)(target));

#line 246 "..\..\UC_Popup_Menu.xaml"
                this.gridBannerTextColor.MouseEnter += new System.Windows.Input.MouseEventHandler(this.GridBannerTextColor_MouseEnter);

#line default
#line hidden

#line 247 "..\..\UC_Popup_Menu.xaml"
                this.gridBannerTextColor.MouseLeave += new System.Windows.Input.MouseEventHandler(this.GridBannerTextColor_MouseLeave);

#line default
#line hidden
                return;
            case 23:
                this.ColorPalette = ((UC_ColorPalette3)(target));
                return;
            case 24:
                this.gridImageAdd = ((System.Windows.Controls.Grid)(target));
                return;
            case 25:
                this.Button_ImageAddImage = ((System.Windows.Controls.Button)(target));

#line 266 "..\..\UC_Popup_Menu.xaml"
                this.Button_ImageAddImage.Click += new System.Windows.RoutedEventHandler(this.Button_ImageAddImage_Click);

#line default
#line hidden
                return;
            case 26:
                this.Button_ImageAddVideo = ((System.Windows.Controls.Button)(target));

#line 283 "..\..\UC_Popup_Menu.xaml"
                this.Button_ImageAddVideo.Click += new System.Windows.RoutedEventHandler(this.Button_ImageAddVideo_Click);

#line default
#line hidden
                return;
            case 27:
                this.gridHardwareMonitorLuckyInfo = ((System.Windows.Controls.Grid)(target));
                return;
            case 28:
                this.TBX_LuckyInfo = ((System.Windows.Controls.TextBlock)(target));
                return;
            }
            this._contentLoaded = true;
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
