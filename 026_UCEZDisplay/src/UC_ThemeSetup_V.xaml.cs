/*
 * Implements a WPF theme editor that lets the user pick, add and delete wallpaper tiles for the
 * current profile's orientation, and choose frame, border and content colors. On load it copies
 * the profile's three selected color strings into working fields. It also turns each saved
 * wallpaper path into a UC_WallpaperBtn that takes the place of a placeholder Border in the
 * vertical or horizontal wrap panel. Color changes from swatches, the image eyedropper, the
 * gradient picker and the RGB/opacity text boxes update those working fields and the
 * Color_*_Preview resources; i_Current_ColorPanel decides which of the three targets is affected.
 * Adding or deleting a wallpaper rewrites the profile's item list from the tiles' visual order and
 * saves it through DataCenter at once, while colors and the selected wallpaper are committed only
 * by Btn_Apply_Click.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_ThemeSetup_V.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ThemeSetup_V : UserControl
    {
        //msi框的值 背景 邊框 文字
        Int32 i_Current_ColorPanel;
        /// <summary>
        /// Tile last right-clicked. Btn_Delete_Click acts on it, so Btn_MouseRightButtonUp must
        /// have set it before the delete overlay is used.
        /// </summary>
        UC_WallpaperBtn cur_SelectWallpaper;
        /// <summary>
        /// Profile fetched from DataCenter in UserControl_Loaded and null before that, which
        /// RBtn_Checked relies on to skip work. Border_ColorValue_PreviewMouseLeftButtonUp fetches
        /// it again, so later edits act on whatever instance DataCenter returns at that time.
        /// </summary>
        VM_ViewXpander cur_Profile;
        /// <summary>
        /// Root for stored wallpapers, a fixed folder under the root of the system drive;
        /// AddImageToUI copies files into its Wallpaper subfolder and writes ffmpeg output to
        /// Wallpaper\Video.
        /// </summary>
        string BasePath = System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\EZ Display\\ViewXpander\\";
        /// <summary>
        /// ffmpeg executable in a subfolder of the application's base directory; AddImageToUI wraps
        /// this path in quotes when starting it, so spaces in the install folder do not split the
        /// command.
        /// </summary>
        string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
        #region Color Util
        /// <summary>
        /// Becomes true once the user types or presses keys in a color text box
        /// (ValidateNumericInput and ColorTextBox_PreviewKeyDown). Swatch clicks, the eyedropper
        /// and the default button reset it to false, so only typing not followed by one of those
        /// makes Btn_Apply_Click push the preview color into the history list.
        /// </summary>
        private bool _isUpdatingColor = false;
        /// <summary>
        /// Working copies of the three selected colors, kept as "#AARRGGBB" strings. RBtn_Checked
        /// parses them with Substring(1..8), so they must keep that nine-character form. They reach
        /// the profile only in Btn_Apply_Click.
        /// </summary>
        string cur_SelectFrame_Temp;
        string cur_SelectedBorder_Temp;
        string cur_SelectedContent_Temp;
        #endregion
        #region 媒體檔案類型辨識
        /// <summary>
        /// Result of GetFileType, decided from the extension only; file contents are never read.
        /// </summary>
        public enum FileType
        {
            Image,
            Video,
            Unknown
        }

        // 支援的影音檔案類型
        private static readonly string[] ImageExtensions = {
            ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tiff", ".webp", ".heic"
        };

        /// <summary>
        /// Compared after ToLower in GetFileType, so entries must stay lower case and keep the
        /// leading dot.
        /// </summary>
        private static readonly string[] VideoExtensions = {
            ".mp4", ".avi", ".mov", ".wmv", ".flv", ".mkv", ".webm", ".m4v", ".3gp"
        };
        #endregion

        public UC_ThemeSetup_V()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Path of the wallpaper now in the preview. It is set by ChangePerviewWallpaper and reused
        /// by _Media_MediaEnded to restart the video, so it must hold an absolute path before a
        /// preview video ends; new Uri throws while it is still empty.
        /// </summary>
        public string str_CurWallpaper = string.Empty;
        /// <summary>
        /// Builds the wallpaper tiles and color state for the profile's orientation: Direction 0
        /// uses the _V panels and lists, any other value the _H ones. Color resources are filled
        /// after the tiles. The Frame swatches are built because Frame is the target shown first.
        /// </summary>
        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
            cur_Profile = DataCenter._UC_ViewXpander.Get_Current_Profile();
            this.cur_SelectFrame_Temp = this.cur_Profile.SelectedFrame;
            this.cur_SelectedBorder_Temp = this.cur_Profile.SelectedBorder;
            this.cur_SelectedContent_Temp = this.cur_Profile.SelectedContent;
            //直式模式 背景圖片 如果有自定義是新的出來 若沒有則就是之前預設的樣子 若刪除則又是預設的
            if (cur_Profile.Direction == 0)
            {
                Grid_Preview_V.Visibility = Visibility.Visible;
                Grid_Preview_H.Visibility = Visibility.Hidden;
               
                WP_AllWallpaper_V.Visibility = Visibility.Visible; 
                WP_AllWallpaper_H.Visibility = Visibility.Hidden;


                // Each saved path replaces the first remaining placeholder Border and is inserted
                // at that same index, so tile order matches saved order. With more paths than
                // placeholders, the inner loop finds no Border and the extra paths get no tile.
                // Example: two items and six placeholders give tiles at indexes 0 and 1 followed
                // by four placeholders.
                List<UC_WallpaperBtn> listVideo = new List<UC_WallpaperBtn>();
                for (int i = 0; i < cur_Profile.WallpaperItems_V.Count; i++)
                {
                    for (int j = 0; j < WP_AllWallpaper_V.Children.Count; j++)
                    {
                        if (WP_AllWallpaper_V.Children[j] is Border)
                        {
                            WP_AllWallpaper_V.Children.Remove(WP_AllWallpaper_V.Children[j]);
                            UC_WallpaperBtn uC_WallpaperBtn = new UC_WallpaperBtn(cur_Profile.Direction);
                            uC_WallpaperBtn.Margin = new Thickness(40, 50, 0, 0);
                            uC_WallpaperBtn.SourcePath = cur_Profile.WallpaperItems_V[i];
                            uC_WallpaperBtn.IsVideo = GetFileType(cur_Profile.WallpaperItems_V[i]) == FileType.Video;
                            // Paths containing "Theme_" give tiles that cannot be edited, and
                            // Btn_MouseRightButtonUp shows no delete overlay for them.
                            uC_WallpaperBtn.IsCanEdit = !cur_Profile.WallpaperItems_V[i].Contains("Theme_");
                            // The tile whose path equals WallpaperPath_V starts checked. All tiles
                            // share one radio group, so checking one unchecks the rest.
                            uC_WallpaperBtn.IsSelected = cur_Profile.WallpaperItems_V[i].Equals(cur_Profile.WallpaperPath_V);
                            uC_WallpaperBtn._RBtn.IsChecked = uC_WallpaperBtn.IsSelected;
                            uC_WallpaperBtn._RBtn.GroupName = "WallpaperBtn";
                            uC_WallpaperBtn.MouseRightButtonUp += Btn_MouseRightButtonUp;
                            WP_AllWallpaper_V.Children.Insert(j, uC_WallpaperBtn);
                            listVideo.Add(uC_WallpaperBtn);
                            break;
                        }
                    }
                }

                
                // Sources are set up only after every tile is in the panel, one at a time. After
                // each video tile the handler yields for 10 ms before the next, which spreads the
                // video loads out instead of starting them all in one pass.
                foreach (UC_WallpaperBtn uC_WallpaperBtn in listVideo)
                {
                    uC_WallpaperBtn.SetupSource();
                    if (uC_WallpaperBtn.IsVideo)
                        await Task.Delay(10);
                }
            }
            else
            {
                Grid_Preview_V.Visibility = Visibility.Hidden;
                Grid_Preview_H.Visibility = Visibility.Visible;

                WP_AllWallpaper_V.Visibility = Visibility.Hidden;
                WP_AllWallpaper_H.Visibility = Visibility.Visible;

                // Same placement as the vertical branch, using WallpaperItems_H, WallpaperPath_H
                // and WP_AllWallpaper_H.
                List<UC_WallpaperBtn> listVideo = new List<UC_WallpaperBtn>();
                for (int i = 0; i < cur_Profile.WallpaperItems_H.Count; i++)
                {
                    for (int j = 0; j < WP_AllWallpaper_H.Children.Count; j++)
                    {
                        if (WP_AllWallpaper_H.Children[j] is Border)
                        {
                            WP_AllWallpaper_H.Children.Remove(WP_AllWallpaper_H.Children[j]);
                            UC_WallpaperBtn uC_WallpaperBtn = new UC_WallpaperBtn(cur_Profile.Direction);
                            uC_WallpaperBtn.Margin = new Thickness(40, 50, 0, 0);
                            uC_WallpaperBtn.SourcePath = cur_Profile.WallpaperItems_H[i];
                            uC_WallpaperBtn.IsVideo = GetFileType(cur_Profile.WallpaperItems_H[i]) == FileType.Video;
                            uC_WallpaperBtn.IsCanEdit = !cur_Profile.WallpaperItems_H[i].Contains("Theme_");
                            uC_WallpaperBtn.IsSelected = cur_Profile.WallpaperItems_H[i].Equals(cur_Profile.WallpaperPath_H);
                            uC_WallpaperBtn._RBtn.IsChecked = uC_WallpaperBtn.IsSelected;
                            uC_WallpaperBtn._RBtn.GroupName = "WallpaperBtn";
                            uC_WallpaperBtn.MouseRightButtonUp += Btn_MouseRightButtonUp;
                            WP_AllWallpaper_H.Children.Insert(j, uC_WallpaperBtn);
                            listVideo.Add(uC_WallpaperBtn);
                            break;
                        }
                    }
                }
                
                foreach (UC_WallpaperBtn uC_WallpaperBtn in listVideo)
                {
                    uC_WallpaperBtn.SetupSource();
                    if (uC_WallpaperBtn.IsVideo)
                        await Task.Delay(10);
                }
            }
            // Preview brushes come from the working strings. Bordr_Color_Frame_Preview holds a
            // Color, not a brush, parsed from the frame string by ColorConverter, which throws if
            // the string is not a valid color.
            Resources["Color_Frame_Preview"] = ToSolidColorBrush(this.cur_SelectFrame_Temp);
            Resources["Color_Border_Preview"] = ToSolidColorBrush(this.cur_SelectedBorder_Temp);
            Resources["Color_Content_Preview"] = ToSolidColorBrush(this.cur_SelectedContent_Temp);
            Resources["Bordr_Color_Frame_Preview"] = ((System.Windows.Media.Color)ColorConverter.ConvertFromString(this.cur_SelectFrame_Temp));
            //預設選擇第一個 外框 選擇色碼
            RBtn_Frame.Background = Resources["Color_Frame_Preview"] as SolidColorBrush;
            RBtn_Border.Background = Resources["Color_Border_Preview"] as SolidColorBrush;
            RBtn_Title.Background = Resources["Color_Content_Preview"] as SolidColorBrush;

            // The leading '#' is stripped because GetAlphaFromHex expects exactly eight hex
            // digits.
            GetAlphaFromHex(this.cur_SelectFrame_Temp.Remove(0,1));

            // Frame swatches are built from the profile's saved history and saved selection, and
            // the text boxes are filled from that selection. Writing the text boxes fires
            // TextChanged and so UpdateColor for the current target.
            Add_ColorBtn(cur_Profile.Frames, cur_Profile.SelectedFrame);
            SetColorToTextBoxes(cur_Profile.SelectedFrame);
            // More than nine items, that is ten, disables adding; Add_Wallpaper and
            // Btn_Delete_Click keep the same limit of ten.
            if (cur_Profile.WallpaperItems_V.Count > 9)
            {
                Btn_Add_V.IsEnabled = false;
            }
            if (cur_Profile.WallpaperItems_H.Count > 9)
            {
                Btn_Add_H.IsEnabled = false;
            }
        }

        /// <summary>
        /// Hides both editor overlays, the ones Btn_Add_Img_Click and Btn_Add_Video_Click show.
        /// </summary>
        public void Hide_Popup()
        {
            gridEditImage.Visibility = Visibility.Hidden;
            gridEditVideo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the panel and releases the video tiles. Each video MediaElement is stopped,
        /// closed and has its Source cleared before the tiles are removed. A full garbage
        /// collection and a finalizer wait then run so media resources are let go at once. Only the
        /// panel of the current orientation is cleaned.
        /// </summary>
        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._UC_ViewXpander.Close_ThemeSetup();
            //釋放按鈕影片資源
            if(cur_Profile.Direction == 0)
            {
                foreach (var child in this.WP_AllWallpaper_V.Children)
                {
                    if(child is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn selectedbtn = child as UC_WallpaperBtn;
                        if (selectedbtn.IsVideo)
                        {
                            selectedbtn._Media.Stop();
                            selectedbtn._Media.Close();
                            selectedbtn._Media.Source = null;
                        }
                    }
                }
                this.WP_AllWallpaper_V.Children.Clear();
            }
            else
            {
                foreach (var child in this.WP_AllWallpaper_H.Children)
                {
                    if (child is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn selectedbtn = child as UC_WallpaperBtn;
                        if (selectedbtn.IsVideo)
                        {
                            selectedbtn._Media.Stop();
                            selectedbtn._Media.Close();
                            selectedbtn._Media.Source = null;
                        }
                    }
                }
                this.WP_AllWallpaper_H.Children.Clear();
            }
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        #region 抓取顏色
        /// <summary>
        /// Eyedropper on the preview image: reads the clicked pixel, adds it as a new checked
        /// swatch and records it in the history list of the current color target.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {


            Image imageControl = sender as Image;
            System.Windows.Point clickPoint = e.GetPosition(imageControl);
            // Only BitmapSource images can be sampled. The click is scaled from display units to
            // pixels: a 1920-pixel-wide bitmap shown 480 units wide and clicked at X = 120 gives x
            // = 120 * 1920 / 480 = 480. Points that land outside the bitmap are rejected below.
            BitmapSource bitmap = imageControl.Source as BitmapSource;

            if (bitmap == null)
                return;

            // 計算實際像素位置
            int x = (int)(clickPoint.X * bitmap.PixelWidth / imageControl.ActualWidth);
            int y = (int)(clickPoint.Y * bitmap.PixelHeight / imageControl.ActualHeight);

            // 確保座標在有效範圍內
            if (x < 0 || x >= bitmap.PixelWidth || y < 0 || y >= bitmap.PixelHeight)
                return;

            try
            {
                byte[] pixels = new byte[4];
                // Reads one pixel with a 4-byte stride, taken as BGRA, so bytes 2, 1 and 0 are
                // red, green and blue. The alpha of the new color is fixed at 100 rather than read
                // from the image.
                bitmap.CopyPixels(new Int32Rect(x, y, 1, 1), pixels, 4, 0);

                // 獲取顏色 (BGRA 格式)
                SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, pixels[2], pixels[1], pixels[0]));

                if (color.ToString().Contains("#000000"))
                    return;
                if ((SolidColorBrush)this.FindResource("Color_Frame_Preview") == null)
                    return;
                //取消重複的Radio Button
                foreach (var child in this.Sp_Color_Selector.Children)
                {
                    if (child is RadioButton)
                    {
                        RadioButton rbn = (RadioButton)child;
                        if (rbn.IsChecked == true)
                        {
                            rbn.IsChecked = false;
                        }
                    }
                }                
                //根據當前選擇的模式 改變對應顏色
                RadioButton rbtn = new RadioButton();
                // Every existing swatch was unchecked above, so this new swatch, added checked, is
                // the only selected one.
                rbtn.Background = color;
                rbtn.Style = this.TryFindResource("Style_Btn_EZDisplay_Color_Selector") as Style;
                rbtn.Click += Btn_Change_Color;
                rbtn.GroupName = "Color_Rbtn";
                rbtn.IsChecked = true;

                // The selector holds at most four swatches. With fewer than four the new one is
                // appended, with a 30-unit left gap unless it is first. Otherwise it goes in
                // front, the old first swatch gets the gap, and the last swatch is dropped: A B C
                // D becomes N A B C.
                if (Sp_Color_Selector.Children.Count < 4)
                {
                    if (Sp_Color_Selector.Children.Count > 0)
                    {
                        rbtn.Margin = new Thickness(30, 0, 0, 0);
                    }
                    Sp_Color_Selector.Children.Add(rbtn);
                }
                else
                {
                    Sp_Color_Selector.Children.Insert(0, rbtn);
                    (this.Sp_Color_Selector.Children[1] as RadioButton).Margin = new Thickness(30, 0, 0, 0);
                    var radioButton = this.Sp_Color_Selector.Children[this.Sp_Color_Selector.Children.Count - 1] as RadioButton;
                    this.Sp_Color_Selector.Children.Remove(radioButton);

                }
                // The current target's history follows the same four-item rule: with more than
                // three entries the color goes to the front and the last is removed, otherwise it
                // is appended. The picked color then becomes the preview and working selection for
                // that target only.
                switch (i_Current_ColorPanel)
                {
                    case 0:
                        if (cur_Profile.Frames.Count > 3)
                        {
                            cur_Profile.Frames.Insert(0, color.ToString());
                            cur_Profile.Frames.RemoveAt(cur_Profile.Frames.Count - 1);
                        }
                        else
                        {
                            cur_Profile.Frames.Add(color.ToString());
                        }
                        if ((SolidColorBrush)this.FindResource("Color_Frame_Preview") == null)
                            return;
                        Resources["Color_Frame_Preview"] = color;
                        RBtn_Frame.Background = Resources["Color_Frame_Preview"] as SolidColorBrush;
                        // Rebuilds the color from the four hex pairs of "#AARRGGBB", the first
                        // pair being alpha, so the stored string matches the brush's own string.
                        cur_SelectFrame_Temp = Get_ColorEnconder(Convert.ToByte(color.ToString().Substring(1, 2), 16), Convert.ToByte(color.ToString().Substring(3, 2), 16),
                            Convert.ToByte(color.ToString().Substring(5, 2), 16), Convert.ToByte(color.ToString().Substring(7, 2), 16)).ToString();
                        break;
                    case 1:
                        if (cur_Profile.Borders.Count > 3)
                        {
                            cur_Profile.Borders.Insert(0, color.ToString());
                            cur_Profile.Borders.RemoveAt(cur_Profile.Borders.Count - 1);
                        }
                        else
                        {
                            cur_Profile.Borders.Add(color.ToString());
                        }
                        if ((SolidColorBrush)this.FindResource("Color_Border_Preview") == null)
                            return;
                        Resources["Color_Border_Preview"] = color;
                        RBtn_Border.Background = Resources["Color_Border_Preview"] as SolidColorBrush;
                        cur_SelectedBorder_Temp = color.ToString();
                        break;
                    case 2:

                        if (cur_Profile.Contents.Count > 3)
                        {
                            cur_Profile.Contents.Insert(0, color.ToString());
                            cur_Profile.Contents.RemoveAt(cur_Profile.Contents.Count - 1);
                        }
                        else
                        {
                            cur_Profile.Contents.Add(color.ToString());
                        }
                        if ((SolidColorBrush)this.FindResource("Color_Content_Preview") == null)
                            return;
                        Resources["Color_Content_Preview"] = color;
                        RBtn_Title.Background = Resources["Color_Content_Preview"] as SolidColorBrush;
                        cur_SelectedContent_Temp = color.ToString();
                        break;
                }

                // Bordr_Color_Frame_Preview follows the last picked color whatever the current
                // target is.
                Resources["Bordr_Color_Frame_Preview"] = Get_ColorEnconder(Convert.ToByte(color.ToString().Substring(1, 2), 16), Convert.ToByte(color.ToString().Substring(3, 2), 16),
                    Convert.ToByte(color.ToString().Substring(5, 2), 16), Convert.ToByte(color.ToString().Substring(7, 2), 16));
                // Writing the text boxes fires TextChanged and so UpdateColor for the current
                // target. _isUpdatingColor is then cleared, so earlier typing no longer counts as
                // a pending manual edit in Btn_Apply_Click.
                TxtR.Text = color.Color.R.ToString();
                TxtG.Text = color.Color.G.ToString();
                TxtB.Text = color.Color.B.ToString();
                Txt_Opacity.Text = color.Color.A.ToString();
                _isUpdatingColor = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error reading pixel color: " + ex.Message);
            }
        }
        #endregion
        #region 更換顏色 換邊框 背景 文字灘色色
        /// <summary>
        /// Swatch click: makes the swatch's color the working selection and preview for the current
        /// target. Background.ToString() of a SolidColorBrush gives "#AARRGGBB", which the
        /// Substring calls below split into alpha, red, green and blue. Any exception, such as a
        /// non-solid background, is swallowed and leaves the state as far as it got.
        /// </summary>
        private void Btn_Change_Color(object sender, RoutedEventArgs e)
        {
            RadioButton rbtn_Cur = sender as RadioButton;
            


            try
            {

                //更新之前的 顯示顏色
                switch (i_Current_ColorPanel)
                {
                    case 0:
                        Resources["Color_Frame_Preview"] = ToSolidColorBrush(rbtn_Cur.Background.ToString());
                        cur_SelectFrame_Temp = rbtn_Cur.Background.ToString();
                        RBtn_Frame.Background =new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(rbtn_Cur.Background.ToString()));
                        break;
                    case 1:
                        Resources["Color_Border_Preview"] = ToSolidColorBrush(rbtn_Cur.Background.ToString());
                        cur_SelectedBorder_Temp = rbtn_Cur.Background.ToString();
                        RBtn_Border.Background = Resources["Color_Border_Preview"] as SolidColorBrush;
                        break;
                    case 2:
                        Resources["Color_Content_Preview"] = ToSolidColorBrush(rbtn_Cur.Background.ToString());
                        cur_SelectedContent_Temp = rbtn_Cur.Background.ToString();
                        RBtn_Title.Background = Resources["Color_Content_Preview"] as SolidColorBrush;
                        break;
                }
                Resources["Bordr_Color_Frame_Preview"] = Get_ColorEnconder(Convert.ToByte(rbtn_Cur.Background.ToString().Substring(1, 2), 16), Convert.ToByte(rbtn_Cur.Background.ToString().Substring(3, 2), 16),
                    Convert.ToByte(rbtn_Cur.Background.ToString().Substring(5, 2), 16), Convert.ToByte(rbtn_Cur.Background.ToString().Substring(7, 2), 16));
                GetAlphaFromHex(rbtn_Cur.Background.ToString().Remove(0, 1));
                SetColorToTextBoxes(rbtn_Cur.Background.ToString());
            }
            catch { }
            _isUpdatingColor = false;
        }
        //編碼色碼
        public System.Windows.Media.Color Get_ColorEnconder(byte Opacity, byte R, byte G, byte B)
        {
            // The first argument becomes alpha; the brush only carries the same FromArgb value
            // back out.
            System.Windows.Media.Color tempColor = new System.Windows.Media.SolidColorBrush { Color = System.Windows.Media.Color.FromArgb(Opacity, R, G, B) }.Color;
            return tempColor;
        }
        //轉換成 SolidColorBrush 色碼方式
        public SolidColorBrush ToSolidColorBrush(string hexColorString)
        {
            System.Windows.Media.SolidColorBrush solidColorBrush = new System.Windows.Media.SolidColorBrush();
            // Accepts six or eight hex digits, with or without '#'. Six digits are RRGGBB with
            // full alpha; eight are AARRGGBB, so "#CC112233" gives A 204, R 17, G 34, B 51. Any
            // other length returns a brush left at the default Color. Non-hex digits throw from
            // Convert.ToByte.
            string hexColor = hexColorString.Replace("#", "");
            if (hexColor.Length == 6)
            {
                solidColorBrush.Color = Get_ColorEnconder(255, Convert.ToByte(hexColor.Substring(0, 2), 16), Convert.ToByte(hexColor.Substring(2, 2), 16), Convert.ToByte(hexColor.Substring(4, 2), 16));
            }
            else if (hexColor.Length == 8)
            {
                solidColorBrush.Color = Get_ColorEnconder(Convert.ToByte(hexColor.Substring(0, 2), 16), Convert.ToByte(hexColor.Substring(2, 2), 16), Convert.ToByte(hexColor.Substring(4, 2), 16), Convert.ToByte(hexColor.Substring(6, 2), 16));
            }
            return solidColorBrush;
        }
        #endregion
        /// <summary>
        /// Runs when one of the three target buttons is checked. It sets i_Current_ColorPanel (0
        /// frame, 1 border, 2 content), rebuilds the swatches from that target's history with the
        /// profile's saved selection marked, and loads the working color into the text boxes.
        /// cur_Profile is null until UserControl_Loaded, so earlier checks do nothing.
        /// </summary>
        private void RBtn_Checked(object sender, RoutedEventArgs e) //切換不同外觀 初始設定顏色
        {

            if (cur_Profile != null)
            {
                switch ((sender as RadioButton).Name)
                {
                    case "RBtn_Frame":
                        i_Current_ColorPanel = 0;
                        Add_ColorBtn(cur_Profile.Frames, cur_Profile.SelectedFrame);
                        // The working string must be nine characters, '#' plus AARRGGBB; a shorter
                        // string makes Substring throw.
                        Resources["Bordr_Color_Frame_Preview"] = Get_ColorEnconder(Convert.ToByte(cur_SelectFrame_Temp.Substring(1, 2), 16), Convert.ToByte(cur_SelectFrame_Temp.Substring(3, 2), 16),
        Convert.ToByte(cur_SelectFrame_Temp.Substring(5, 2), 16), Convert.ToByte(cur_SelectFrame_Temp.Substring(7, 2), 16));
                        SetColorToTextBoxes(cur_SelectFrame_Temp);
                        break;
                    case "RBtn_Border":
                        i_Current_ColorPanel = 1;
                        Add_ColorBtn(cur_Profile.Borders, cur_Profile.SelectedBorder);
                        Resources["Bordr_Color_Frame_Preview"] = Get_ColorEnconder(Convert.ToByte(cur_SelectedBorder_Temp.Substring(1, 2), 16), Convert.ToByte(cur_SelectedBorder_Temp.Substring(3, 2), 16),
                            Convert.ToByte(cur_SelectedBorder_Temp.Substring(5, 2), 16), Convert.ToByte(cur_SelectedBorder_Temp.Substring(7, 2), 16));
                        SetColorToTextBoxes(cur_SelectedBorder_Temp);
                        break;
                    case "RBtn_Title":
                        i_Current_ColorPanel = 2;
                        Add_ColorBtn(cur_Profile.Contents, cur_Profile.SelectedContent);
                        Resources["Bordr_Color_Frame_Preview"] = Get_ColorEnconder(Convert.ToByte(cur_SelectedContent_Temp.Substring(1, 2), 16), Convert.ToByte(cur_SelectedContent_Temp.Substring(3, 2), 16),
Convert.ToByte(cur_SelectedContent_Temp.Substring(5, 2), 16), Convert.ToByte(cur_SelectedContent_Temp.Substring(7, 2), 16));
                        SetColorToTextBoxes(cur_SelectedContent_Temp);
                        break;


                }
            }
            else
            {
                return;
            }
        }
        #region 直接使用顏色選擇器
        /// <summary>
        /// Gradient picker: samples the color under the click and writes it over the swatch that
        /// matches the current working color, both in the UI and in the profile history, then saves
        /// the profile at once. Matching is by exact text, so a swatch changes only when its brush
        /// string equals the working string.
        /// </summary>
        private void Border_ColorValue_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point position = e.GetPosition(Border_ColorValue);

            // 從Border_ColorValue中取得顏色
            Color pickedColor = GetColorAt(position);
            // The profile is fetched again before editing, so the history list changed and saved
            // is the one DataCenter returns now.
            cur_Profile = DataCenter._UC_ViewXpander.Get_Current_Profile();
            foreach (var child in this.Sp_Color_Selector.Children)
            {
                if (child is RadioButton)
                {
                    RadioButton rbn = (RadioButton)child;
                    int index = -1;
                    switch (i_Current_ColorPanel)
                    {
                        case 0:
                            if (rbn.Background.ToString().Equals(cur_SelectFrame_Temp))
                            {
                                // If the working color is not in the history, IndexOf gives -1.
                                // Only the swatch, the working string and the preview then change.
                                index = cur_Profile.Frames.IndexOf(cur_SelectFrame_Temp);
                                if(index > -1)
                                {
                                    cur_Profile.Frames[index] = pickedColor.ToString();
                                }                                
                                cur_SelectFrame_Temp = pickedColor.ToString();
                                rbn.Background = ToSolidColorBrush(pickedColor.ToString());
                                Resources["Color_Frame_Preview"] = ToSolidColorBrush(cur_SelectFrame_Temp);
                                RBtn_Frame.Background = Resources["Color_Frame_Preview"] as SolidColorBrush;
                            }
                            break;
                        case 1:
                            if (rbn.Background.ToString().Equals(cur_SelectedBorder_Temp))
                            {
                                index = cur_Profile.Borders.IndexOf(cur_SelectedBorder_Temp);
                                if (index > -1)
                                {
                                    cur_Profile.Borders[index] = pickedColor.ToString();
                                }
                                cur_SelectedBorder_Temp = pickedColor.ToString();
                                rbn.Background = ToSolidColorBrush(pickedColor.ToString());
                                Resources["Color_Border_Preview"] = ToSolidColorBrush(cur_SelectedBorder_Temp);
                                RBtn_Border.Background = Resources["Color_Border_Preview"] as SolidColorBrush;
                            }
                            break;
                        case 2:
                            if (rbn.Background.ToString().Equals(cur_SelectedContent_Temp))
                            {
                                index = cur_Profile.Contents.IndexOf(cur_SelectedContent_Temp);
                                if (index > -1)
                                {
                                    cur_Profile.Contents[index] = pickedColor.ToString();
                                }
                                cur_SelectedContent_Temp = pickedColor.ToString();
                                rbn.Background = ToSolidColorBrush(pickedColor.ToString());
                                Resources["Color_Content_Preview"] = ToSolidColorBrush(cur_SelectedContent_Temp);
                                RBtn_Title.Background = Resources["Color_Content_Preview"] as SolidColorBrush;
                            }
                            break;
                    }                   
                }
            }

            DataCenter._UC_ViewXpander.Save_Profile(cur_Profile);
        }
        /// <summary>
        /// Renders Border_ColorValue at its current size and 96 DPI into a bitmap and reads the one
        /// pixel at the given position. Pbgra32 stores blue, green, red, alpha in that byte order,
        /// which is why the bytes are reversed for FromArgb. Any failure, such as a zero-size
        /// control or a point outside the bitmap, returns the default Color.
        /// </summary>
        private Color GetColorAt(System.Windows.Point position)
        {
            try
            {

                VisualBrush brush = new VisualBrush(Border_ColorValue);

                // 創建一個新的 DrawingVisual 並繪製指定位置的像素
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    drawingContext.DrawRectangle(brush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Size(Border_ColorValue.ActualWidth, Border_ColorValue.ActualHeight)));
                }

                // 轉換為 RenderTargetBitmap 以便取得個別像素
                RenderTargetBitmap rtb = new RenderTargetBitmap(
                    (int)Border_ColorValue.ActualWidth,
                    (int)Border_ColorValue.ActualHeight,
                    96, 96, PixelFormats.Pbgra32);

                rtb.Render(drawingVisual);

                // 根據滑鼠位置取出顏色
                CroppedBitmap croppedBitmap = new CroppedBitmap(rtb, new Int32Rect((int)position.X, (int)position.Y, 1, 1));
                byte[] pixels = new byte[4];
                croppedBitmap.CopyPixels(pixels, 4, 0);

                // 轉換為 Color 並返回
                return Color.FromArgb(pixels[3], pixels[2], pixels[1], pixels[0]);
            }
            catch (Exception)
            {

                return new Color();
            }

        }
        #endregion
        #region 新增 刪除 添加的功能
        /// <summary>
        /// Rebuilds the swatch panel from a history list and checks the swatch whose text equals
        /// the selection. It keeps the eyedropper's four-swatch rule: a fifth or later color goes
        /// in front and pushes the last one out.
        /// </summary>
        private void Add_ColorBtn(List<string> List_Colors, string str_NowSelectColor) //新增顏色按鈕
        {
            bool isSame = false;
            if (this.Sp_Color_Selector != null)
            {
                this.Sp_Color_Selector.Children.Clear();
                for (int i = 0; i < List_Colors.Count; i++)
                {
                    RadioButton rbtn = new RadioButton();
                    rbtn.Background =ToSolidColorBrush(List_Colors[i]);
                    rbtn.GroupName = "Color_Rbtn";
                    rbtn.Style = this.TryFindResource("Style_Btn_EZDisplay_Color_Selector") as Style;
                    if (List_Colors[i].Equals(str_NowSelectColor))
                    {
                        rbtn.IsChecked = true;
                        isSame = true;
                    }
                    rbtn.Click += Btn_Change_Color;
                    if (Sp_Color_Selector.Children.Count < 4)
                    {
                        if (Sp_Color_Selector.Children.Count > 0)
                        {
                            rbtn.Margin = new Thickness(30, 0, 0, 0);
                        }
                        Sp_Color_Selector.Children.Add(rbtn);
                    }
                    else
                    {
                        Sp_Color_Selector.Children.Insert(0, rbtn);
                        (this.Sp_Color_Selector.Children[1] as RadioButton).Margin = new Thickness(30, 0, 0, 0);
                        var radioButton = this.Sp_Color_Selector.Children[this.Sp_Color_Selector.Children.Count - 1] as RadioButton;
                        this.Sp_Color_Selector.Children.Remove(radioButton);
                    }
                }
            }
            // Fallback when the selection is not in the history: searches the other color panel
            // for a radio button with the same color text and checks the first match.
            if (!isSame)
            {
                foreach (var child in this.Sp_Color_PELRAVEL.Children)
                {
                    if (child is RadioButton)
                    {
                        RadioButton rbn = child as RadioButton;
                        if (rbn.Background.ToString().Equals(str_NowSelectColor))
                        {
                            rbn.IsChecked = true;
                            isSame = true;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Right-click on a tile remembers it. If the tile is editable, this moves Btn_Delete over
        /// it and shows the delete overlay.
        /// </summary>
        private void Btn_MouseRightButtonUp(object sender, MouseButtonEventArgs e)// 右鍵刪除 Wallpaper
        {
           
            if (sender is UC_WallpaperBtn)
            {

                cur_SelectWallpaper = ((UC_WallpaperBtn)sender);
            }
            else
            {
                return;
            }

            if (cur_SelectWallpaper.IsCanEdit)
            {
                if (cur_Profile.Direction == 0)
                {
                    Grid_Del.Height = 900;
                    for (int i = 0; i < WP_AllWallpaper_V.Children.Count; i++)
                    {
                        if (WP_AllWallpaper_V.Children[i] is UC_WallpaperBtn && ((UC_WallpaperBtn)WP_AllWallpaper_V.Children[i]).Equals(cur_SelectWallpaper))
                        {
                            // Vertical tiles sit six per row, 190 units apart. An index below 6
                            // goes to x = 40 + 190 * i on the row at 440, later ones to the row at
                            // 540. Example: i = 7 gives x = 40 + 190 * 1 = 230, y = 540.
                            if (i < 6)
                            {
                                Btn_Delete.Margin = new Thickness(40 + 190 * i, 440, 0, 0);
                            }
                            else
                            {
                                Btn_Delete.Margin = new Thickness(40 + 190 * (i - 6), 540, 0, 0);
                            }
                        }
                    }
                }
                else
                {
                    Grid_Del.Height = 1200;
                    for (int i = 0; i < WP_AllWallpaper_H.Children.Count; i++)
                    {
                        if (WP_AllWallpaper_H.Children[i] is UC_WallpaperBtn && ((UC_WallpaperBtn)WP_AllWallpaper_H.Children[i]).Equals(cur_SelectWallpaper))
                        {
                            // Horizontal tiles sit two per row: odd indexes take the right column
                            // (x = 480), even ones the left (x = 40). Indexes 0-3 use row factor
                            // 2, 4-5 use 3, 6-7 use 4, 8-9 use 5 and 10-11 use 6, times 190.
                            // Example: i = 5 gives (480, 570).
                            int iHorizontal = i % 2 != 0 ? 1 : 0;
                            int iVertical = 1;
                            if (i <= 3)
                            {
                                iVertical = 2;
                            }
                            else if (i <= 5)
                            {
                                iVertical = 3;
                            }
                            else if (i <= 7)
                            {
                                iVertical = 4;
                            }
                            else if (i <= 9)
                            {
                                iVertical = 5;
                            }
                            else if (i <= 11)
                            {
                                iVertical = 6;
                            }

                            Btn_Delete.Margin = new Thickness(40 + 440 * iHorizontal, 190 * iVertical, 0, 0);
                        }
                    }
                }
                Grid_Del.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Any click on the add overlay closes it.
        /// </summary>
        private void Grid_Add_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid_Add.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Shows the add overlay with its menu placed for the orientation of the clicked button,
        /// told apart by the button's Name.
        /// </summary>
        private void Btn_Add_Click(object sender, RoutedEventArgs e)
        {
            Grid_Add.Visibility = Visibility.Visible;
            if ((sender as Button).Name.Equals("Btn_Add_V"))
            {
                Sp_AddView.Margin = new Thickness(40, 440, 0, 0);
            }
            else
            {
                Sp_AddView.Margin = new Thickness(40, 210, 0, 0);
            }
        }
        private void Grid_Del_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid_Del.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Copies the chosen file into the Wallpaper folder under a name built from the current
        /// time. It starts ffmpeg, without waiting, to encode a copy to
        /// Wallpaper\Video\&lt;time&gt;.mp4, then adds the copied file as a tile. Names have
        /// one-second precision, so two calls in the same second reuse them; File.Copy overwrites,
        /// and an existing .mp4 of that name is deleted first.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename,string functionmode)
        {
            //圖檔名稱 在databse 取得時間 精準度到秒
            string timename = DateTime.Now.ToString("yyyyMMddHHmmss");
            string path = BasePath + "Wallpaper\\";
            string vedioname = "";
            string fname = "";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            
            Process ffmpeg = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            startInfo.FileName = "\"" + FFmpegPath + "\"";
            if (cur_Profile.Direction == 0)
            {
                // The last four characters of the source name are kept as the extension, so
                // "photo.jpg" becomes "<time>.jpg".
                vedioname = path + timename + tempfilename.Substring(tempfilename.Length - 4);

                if (File.Exists(tempfilename))
                {
                    //要先轉檔到這邊先 後續刪除時 順便一併刪除
                    File.Copy(tempfilename, vedioname, true);
                    fname = path + "Video\\" + timename + ".mp4";
                    if (File.Exists(fname))
                    {
                        // If file found, delete it    
                        File.Delete(fname);
                    }
                    switch (type)
                    {
                        case "Image":
                            
                            // Hides the banner, overwrites output (-y), drops audio and subtitles,
                            // and encodes H.264 baseline at level 3 with one reference frame, a 64
                            // KB video bitrate and yuvj420p pixels.
                            startInfo.Arguments = "-hide_banner -y -i \"" + vedioname + "\" " + "-an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + fname + "\"";
                            break;
                        case "Gif":
                            startInfo.Arguments = "-hide_banner -y -i \"" + vedioname + "\" " + " -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + fname + "\"";
                            break;
                    }
                    ffmpeg.StartInfo = startInfo;
                    ffmpeg.Start();
                }
            }
            else
            {
                vedioname = path + timename + tempfilename.Substring(tempfilename.Length - 4);

                if (File.Exists(tempfilename))
                {
                    //要先轉檔到這邊先 後續刪除時 順便一併刪除

                    File.Copy(tempfilename, vedioname, true);
                    fname = path + "Video\\" + timename + ".mp4";
                    if (File.Exists(fname))
                    {
                        // If file found, delete it    
                        File.Delete(fname);
                    }
                    switch (type)
                    {
                        case "Image":
                            startInfo.Arguments = "-hide_banner -y -i \"" + vedioname + "\" " + "-an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + fname + "\"";
                            break;
                        case "Gif":
                            startInfo.Arguments = "-hide_banner -y -i \"" + vedioname + "\" " + " -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + fname + "\"";
                            break;
                    }
                    ffmpeg.StartInfo = startInfo;
                    ffmpeg.Start();
                }
            }
            // Checks for the copied file a bounded number of times, giving up after eleven misses;
            // the tile is added only if the file exists.
            int coung = 0;
            while (!File.Exists(vedioname))
            {
                Task.Delay(50);
                coung++;
                if (coung > 10)
                    break;
            }
            if (File.Exists(vedioname))
            {
                
                Add_Wallpaper(vedioname);
            }
        }
        /// <summary>
        /// Lets the user pick a .jpg or .bmp file and makes sure the base folder under the system
        /// drive exists. It then passes the file to ImageEditor with type "Image" and shows the
        /// image editor overlay.
        /// </summary>
        private void Btn_Add_Img_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog1 = new System.Windows.Forms.OpenFileDialog()
            {
                Filter = "Image Files (*.jpg;*.bmp;)|*.jpg;*.bmp;" // 支援的檔案格式
            };
            
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // 獲取選擇的檔案路徑
                string selectedFilePath = openFileDialog1.FileName;
                string Mainpath = Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Center\\EZ Display\\";
                // 定義目標檔案夾
                if (!Directory.Exists(Mainpath))
                {
                    Directory.CreateDirectory(Mainpath);
                }
                ImageEditor.InputImage(selectedFilePath, "Image");
                gridEditImage.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Lets the user pick an .mp4 and stores this control in DataCenter._UC_ThemeSetup_V. It
        /// opens the file as a WinRT StorageFile, hands it to VideoEditor with a size flag and
        /// shows the video editor overlay. Errors while reading the size or starting the editor are
        /// swallowed, and the overlay then stays hidden.
        /// </summary>
        private async void Btn_Add_Video_Click(object sender, RoutedEventArgs e)
        {
            // 創建OpenFileDialog實例
            var openFileDialog1 = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Video Files (*.MP4;)|*.mp4;)", // 支援的檔案格式
                DefaultExt = ".mp4"
            };

            // 顯示文件選擇對話框
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DataCenter._UC_ThemeSetup_V = this;

                // 獲取StorageFile
                var selectedFile = await Windows.Storage.StorageFile.GetFileFromPathAsync(openFileDialog1.FileName);

                if (selectedFile != null)
                {
                    try
                    {
                        // 依檔案大小判斷是否超過 20MB
                        var fileinfo = new System.IO.FileInfo(selectedFile.Path);
                        // Size is cut to whole megabytes by integer division before the test: a
                        // 20.9 MB file counts as 20 and gives false, a 21 MB file gives true.
                        VideoEditor.InputVideo(selectedFile, (fileinfo.Length / 1024 / 1024) > 20 ? true : false);
                        gridEditVideo.Visibility = Visibility.Visible;
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Adds one wallpaper as the selected tile. It unchecks every tile, replaces the first
        /// placeholder Border with the new tile, and disables adding at ten tiles. It then rewrites
        /// the profile's item list from the panel and saves it. With no placeholder left no tile is
        /// added, but the profile is still saved. WallpaperPath_V/H is not set here;
        /// Btn_Apply_Click takes it from the checked tile.
        /// </summary>
        public void Add_Wallpaper(string str_WallpaperPath)
        {
            if (cur_Profile.Direction == 0)
            {

                foreach (var child in this.WP_AllWallpaper_V.Children)
                {
                    if (child is UC_WallpaperBtn uC_WallpaperBtn)
                    {
                        uC_WallpaperBtn.IsSelected = false;
                        uC_WallpaperBtn._RBtn.IsChecked = false;
                    }
                }
                for (int i = 0; i < WP_AllWallpaper_V.Children.Count; i++)
                {
                    if (WP_AllWallpaper_V.Children[i] is Border)
                    {
                        WP_AllWallpaper_V.Children.Remove(WP_AllWallpaper_V.Children[i]);
                        UC_WallpaperBtn uC_WallpaperBtn = new UC_WallpaperBtn(cur_Profile.Direction);
                        uC_WallpaperBtn.Margin = new Thickness(40, 50, 0, 0);
                        uC_WallpaperBtn.SourcePath = str_WallpaperPath;
                        uC_WallpaperBtn.IsVideo = GetFileType(str_WallpaperPath) == FileType.Video;
                        uC_WallpaperBtn.IsCanEdit = !str_WallpaperPath.Contains("Theme_");
                        uC_WallpaperBtn.IsSelected = true;
                        uC_WallpaperBtn._RBtn.GroupName = "WallpaperBtn";
                        uC_WallpaperBtn._RBtn.IsChecked = true;
                        // The source is set up at once, since only this one tile is added.
                        uC_WallpaperBtn.SetupSource();
                        uC_WallpaperBtn.MouseRightButtonUp += Btn_MouseRightButtonUp;
                        WP_AllWallpaper_V.Children.Insert(i, uC_WallpaperBtn);
                        break;
                    }
                }
                if (Get_Current_All_WallpaperPath(cur_Profile.Direction).Count > 9)
                {
                    Btn_Add_V.IsEnabled = false;
                }
            }
            else
            {
                foreach (var child in this.WP_AllWallpaper_H.Children)
                {
                    if (child is UC_WallpaperBtn uC_WallpaperBtn)
                    {
                        uC_WallpaperBtn.IsSelected = false;
                        uC_WallpaperBtn._RBtn.IsChecked = false;
                    }
                }
                for (int i = 0; i < WP_AllWallpaper_H.Children.Count; i++)
                {
                    if (WP_AllWallpaper_H.Children[i] is Border)
                    {
                        WP_AllWallpaper_H.Children.Remove(WP_AllWallpaper_H.Children[i]);
                        UC_WallpaperBtn uC_WallpaperBtn = new UC_WallpaperBtn(cur_Profile.Direction);
                        uC_WallpaperBtn.Margin = new Thickness(40, 50, 0, 0);
                        uC_WallpaperBtn.SourcePath = str_WallpaperPath;
                        uC_WallpaperBtn.IsVideo = GetFileType(str_WallpaperPath) == FileType.Video;
                        uC_WallpaperBtn.IsCanEdit = !str_WallpaperPath.Contains("Theme_");
                        uC_WallpaperBtn.IsSelected = true;
                        uC_WallpaperBtn._RBtn.GroupName = "WallpaperBtn";
                        uC_WallpaperBtn._RBtn.IsChecked = true;
                        uC_WallpaperBtn.SetupSource();
                        uC_WallpaperBtn.MouseRightButtonUp += Btn_MouseRightButtonUp;
                        WP_AllWallpaper_H.Children.Insert(i, uC_WallpaperBtn);
                        break;
                    }
                }
                if (Get_Current_All_WallpaperPath(cur_Profile.Direction).Count > 9)
                {
                    Btn_Add_H.IsEnabled = false;
                }
            }
            var list = Get_Current_All_WallpaperPath(cur_Profile.Direction);
            if (cur_Profile.Direction == 0)
            {
                cur_Profile.WallpaperItems_V = list;
            }
            else
            {
                cur_Profile.WallpaperItems_H = list;
            }
            DataCenter._UC_ViewXpander.Save_Profile(cur_Profile);   
        }
        /// <summary>
        /// Classifies a path by extension, ignoring case. Example: "clip.MP4" gives ".mp4" and so
        /// Video. A null, blank or extensionless path, or one like ".txt", gives Unknown.
        /// </summary>
        public static FileType GetFileType(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                return FileType.Unknown;

            var extension = Path.GetExtension(filePath).ToLower();

            if (ImageExtensions.Contains(extension))
                return FileType.Image;

            if (VideoExtensions.Contains(extension))
                return FileType.Video;

            return FileType.Unknown;
        }  
        
        /// <summary>
        /// Shows a wallpaper in the preview for the current orientation. Videos go to a muted
        /// MediaElement with the image hidden. Images load with BitmapCacheOption.OnLoad, which
        /// reads the whole file at EndInit so it is not held open and can later be deleted. The
        /// path must be absolute, since both Uri constructors here throw on a relative one.
        /// </summary>
        public void ChangePerviewWallpaper(string str_Path, bool isVideo)
        {
            //選遭影音預覽
            this.str_CurWallpaper = str_Path;
            if (cur_Profile.Direction == 0)
            {
                if (isVideo)
                {
                    this.Img_Preview_Wallpaper_V.Source = null;
                    this.Img_Preview_Wallpaper_V.Visibility = Visibility.Hidden;

                    this.Media_Preview_Wallpaper_V.Source = new Uri(str_Path);
                    this.Media_Preview_Wallpaper_V.Visibility = Visibility.Visible;
                    this.Media_Preview_Wallpaper_V.IsMuted = true;

                }
                else
                {
                    this.Media_Preview_Wallpaper_V.Source = null;
                    this.Media_Preview_Wallpaper_V.Visibility = Visibility.Hidden;


                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(str_Path, UriKind.Absolute);
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    this.Img_Preview_Wallpaper_V.Source = bitmap;
                    this.Img_Preview_Wallpaper_V.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (isVideo)
                {
                    this.Img_Preview_Wallpaper_H.Source = null;
                    this.Img_Preview_Wallpaper_H.Visibility = Visibility.Hidden;

                    this.Media_Preview_Wallpaper_H.Source = new Uri(str_Path);
                    this.Media_Preview_Wallpaper_H.Visibility = Visibility.Visible;
                    this.Media_Preview_Wallpaper_H.IsMuted = true;
                }
                else
                {
                    this.Media_Preview_Wallpaper_H.Source = null;
                    this.Media_Preview_Wallpaper_H.Visibility = Visibility.Hidden;

                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(str_Path, UriKind.Absolute);
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    this.Img_Preview_Wallpaper_H.Source = bitmap;
                    this.Img_Preview_Wallpaper_H.Visibility = Visibility.Visible;
                }
            }
        }        
        private void _Media_MediaOpened(object sender, RoutedEventArgs e)
        {
            //讀取影片成功
            if ((sender as MediaElement).Source == null)
            {
                return;
            }
        }
        /// <summary>
        /// Loops the preview: clearing and setting Source again reloads the video from the start.
        /// It uses str_CurWallpaper, not the element's old Source, so it replays the file most
        /// recently chosen.
        /// </summary>
        private void _Media_MediaEnded(object sender, RoutedEventArgs e)
        {
            //影片結束 自動重置播放影片
            MediaElement media = sender as MediaElement;

            media.Source = null;
            media.Position = TimeSpan.Zero;
            media.Source = new Uri(str_CurWallpaper);
            System.GC.Collect();
        }
        /// <summary>
        /// Deletes the right-clicked tile and its file. The video is stopped and released first so
        /// the file is not locked; if deletion still throws an IOException, the video source is
        /// restored and nothing else changes. On success the tile becomes a placeholder Border at
        /// the end of the panel, the profile list is rebuilt and saved, and adding is enabled again
        /// below ten tiles.
        /// </summary>
        private void Btn_Delete_Click(object sender, RoutedEventArgs e)
        {
            bool resetwallpaper = false;
            if (cur_SelectWallpaper == null)
                return;

            

            if (cur_SelectWallpaper.IsVideo)
            {
                cur_SelectWallpaper._Media.Stop();
                cur_SelectWallpaper._Media.Close();
                cur_SelectWallpaper._Media.Source = null;
            }
            try
            {
                if (File.Exists(cur_SelectWallpaper.SourcePath))
                { 
                    File.Delete(cur_SelectWallpaper.SourcePath);
                }
            }
            catch (IOException)
            {
                if (cur_SelectWallpaper.IsVideo)
                    cur_SelectWallpaper.SetupSource();
                return;
            }


            


            if (cur_Profile.Direction == 0)
            {
                for (int i = 0; i < WP_AllWallpaper_V.Children.Count; i++)
                {
                    if (WP_AllWallpaper_V.Children[i] is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn btn = (UC_WallpaperBtn)WP_AllWallpaper_V.Children[i];
                        // When the deleted tile was the selected one, the tile whose path contains
                        // "Theme_1_V" is checked, and the selection is reset below to the first
                        // remaining tile.
                        if(cur_SelectWallpaper.IsSelected)
                        {
                            if(btn.SourcePath.Contains("Theme_1_V"))
                            {
                                btn._RBtn.IsChecked = true;
                            }
                            resetwallpaper = true;
                        }
                        if (btn.Equals(cur_SelectWallpaper))
                        {
                            WP_AllWallpaper_V.Children.Remove(WP_AllWallpaper_V.Children[i]);
                            // The placeholder is appended at the end, not at the old index, so the
                            // remaining tiles close the gap. Its 150 x 400 size matches a vertical
                            // tile slot, so Add_Wallpaper can later replace it.
                            Border bor = new Border();
                            bor.Width = 150;
                            bor.Height = 400;
                            bor.Margin = new Thickness(40, 50, 0, 0);
                            bor.Background = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#50485A87"));
                            bor.VerticalAlignment = VerticalAlignment.Top;
                            bor.HorizontalAlignment = HorizontalAlignment.Left;
                            WP_AllWallpaper_V.Children.Add(bor);
                        }
                        // Runs for each tile visited; the final state is set again from the list
                        // count at the end of the method.
                        Btn_Add_V.IsEnabled = true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < WP_AllWallpaper_H.Children.Count; i++)
                {
                    if (WP_AllWallpaper_H.Children[i] is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn btn = (UC_WallpaperBtn)WP_AllWallpaper_H.Children[i];
                        if (cur_SelectWallpaper.IsSelected)
                        {
                            if (btn.SourcePath.Contains("Theme_1_H"))
                            {
                                btn._RBtn.IsChecked = true;
                            }
                            resetwallpaper = true;
                        }
                        if (btn.Equals(cur_SelectWallpaper))
                        {
                            WP_AllWallpaper_H.Children.Remove(WP_AllWallpaper_H.Children[i]);
                            // Horizontal placeholders are 400 x 150, the horizontal slot size.
                            Border bor = new Border();
                            bor.Width = 400;
                            bor.Height = 150;
                            bor.Margin = new Thickness(40, 50, 0, 0);
                            bor.Background = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#50485A87"));
                            bor.VerticalAlignment = VerticalAlignment.Top;
                            bor.HorizontalAlignment = HorizontalAlignment.Left;
                            WP_AllWallpaper_H.Children.Add(bor);
                        }
                        Btn_Add_H.IsEnabled = true;
                    }
                }
            }


            var list = Get_Current_All_WallpaperPath(cur_Profile.Direction);
            if (cur_Profile.Direction == 0)
            {
                cur_Profile.WallpaperItems_V = list;
                if (resetwallpaper)
                {
                    // list[0] is the first tile in panel order after the deletion.
                    cur_Profile.WallpaperPath_V = list[0];
                }
            }
            else
            {
                cur_Profile.WallpaperItems_H = list;
                if (resetwallpaper)
                {
                    cur_Profile.WallpaperPath_H = list[0];
                }
            }
            DataCenter._UC_ViewXpander.Save_Profile(cur_Profile);

            if(resetwallpaper)
            {
                // Only when the selection was reset is the "CMD;ThemeSetup," command with the
                // view's Tag written through Set_Reg_Str, as Btn_Apply_Click also does.
                DataCenter._UC_ViewXpander.Set_Reg_Str("CMD;ThemeSetup," + DataCenter._UC_ViewXpander.Tag.ToString());
            }

            //按鈕啟動條件更新
            if(cur_Profile.Direction == 0)
            {
                Btn_Add_V.IsEnabled = list.Count < 10;
            }
            else
            {
                Btn_Add_H.IsEnabled = list.Count < 10;
            }

        }
        #endregion

        /// <summary>
        /// Restores the default color of the checked target: frame, else border, else content. If
        /// the default is already in that history, its swatch is checked. Otherwise it is pushed
        /// into the history by the four-item rule, and a new checked swatch is added by the
        /// selector's four-swatch rule.
        /// </summary>
        private void Btn_Color_Default_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rbtn_Cur = new RadioButton();
            bool isSame = false;
            //取消重複的Radio Button
            foreach (var child in this.Sp_Color_Selector.Children)
            {
                if (child is RadioButton)
                {
                    RadioButton rbn = (RadioButton)child;
                    if (rbn.IsChecked == true)
                    {
                        rbn.IsChecked = false;
                    }
                }
            }       
            rbtn_Cur.Style = this.TryFindResource("Style_Btn_EZDisplay_Color_Selector") as Style;
            rbtn_Cur.Click += Btn_Change_Color;
            rbtn_Cur.GroupName = "Color_Rbtn";
            rbtn_Cur.IsChecked = true;


            //恢復預設的顏色 然後該模式的顏色放到最上層
            if (RBtn_Frame.IsChecked == true)
            {
                // The default is kept in the "#AARRGGBB" form so the text comparisons with swatch
                // brush strings below can match.
                cur_SelectFrame_Temp = "#FFD3E736";
                rbtn_Cur.Background = ToSolidColorBrush(cur_SelectFrame_Temp);
                Resources["Color_Frame_Preview"] = ToSolidColorBrush(cur_SelectFrame_Temp);
                Resources["Bordr_Color_Frame_Preview"] = ((System.Windows.Media.Color)ColorConverter.ConvertFromString(cur_SelectFrame_Temp));
                RBtn_Frame.Background = Resources["Color_Frame_Preview"] as SolidColorBrush;
                if(cur_Profile.Frames.Contains(cur_SelectFrame_Temp))
                {
                    isSame = true;
                    foreach (var child in this.Sp_Color_Selector.Children)
                    {
                        if (child is RadioButton)
                        {
                            RadioButton rbn = (RadioButton)child;
                            if (rbn.Background.ToString().Equals(cur_SelectFrame_Temp))
                            {
                                rbn.IsChecked = true;
                            }
                        }
                    }
                }
                else
                {                    
                    if (cur_Profile.Frames.Count > 3)
                    {
                        cur_Profile.Frames.Insert(0, cur_SelectFrame_Temp);
                        cur_Profile.Frames.RemoveAt(cur_Profile.Frames.Count - 1);
                    }
                    else
                    {
                        cur_Profile.Frames.Add(cur_SelectFrame_Temp);
                    }                   
                }
                SetColorToTextBoxes(cur_SelectFrame_Temp);
            }
            else if (RBtn_Border.IsChecked == true)
            {
                cur_SelectedBorder_Temp = "#FF333333";
                rbtn_Cur.Background = ToSolidColorBrush(cur_SelectedBorder_Temp);
                Resources["Color_Border_Preview"] = ToSolidColorBrush(cur_SelectedBorder_Temp);
                Resources["Bordr_Color_Frame_Preview"] = ((System.Windows.Media.Color)ColorConverter.ConvertFromString(cur_SelectedBorder_Temp));
                RBtn_Border.Background = Resources["Color_Border_Preview"] as SolidColorBrush;
                if (cur_Profile.Borders.Contains(cur_SelectedBorder_Temp))
                {
                    isSame = true;
                    foreach (var child in this.Sp_Color_Selector.Children)
                    {
                        if (child is RadioButton)
                        {
                            RadioButton rbn = (RadioButton)child;
                            if (rbn.Background.ToString().Equals(cur_SelectedBorder_Temp))
                            {
                                rbn.IsChecked = true;
                            }
                        }
                    }
                }
                else
                {
                    if (cur_Profile.Borders.Count > 3)
                    {
                        cur_Profile.Borders.Insert(0, cur_SelectedBorder_Temp);
                        cur_Profile.Borders.RemoveAt(cur_Profile.Borders.Count - 1);
                    }
                    else
                    {
                        cur_Profile.Borders.Add(cur_SelectedBorder_Temp);
                    }                    
                }
                SetColorToTextBoxes(cur_SelectedBorder_Temp);
            }
            else
            {
                cur_SelectedContent_Temp = "#FFD3E736";
                rbtn_Cur.Background = ToSolidColorBrush(cur_SelectedContent_Temp);
                Resources["Color_Content_Preview"] = ToSolidColorBrush(cur_SelectedContent_Temp);
                Resources["Bordr_Color_Frame_Preview"] = ((System.Windows.Media.Color)ColorConverter.ConvertFromString(cur_SelectedContent_Temp));
                RBtn_Title.Background = Resources["Color_Content_Preview"] as SolidColorBrush;
                if (cur_Profile.Contents.Contains(cur_SelectedContent_Temp))
                {
                    isSame = true;
                    foreach (var child in this.Sp_Color_Selector.Children)
                    {
                        if (child is RadioButton)
                        {
                            RadioButton rbn = (RadioButton)child;
                            if (rbn.Background.ToString().Equals(cur_SelectedContent_Temp))
                            {
                                rbn.IsChecked = true;
                            }
                        }
                    }
                }
                else
                {
                    if (cur_Profile.Contents.Count > 3)
                    {
                        cur_Profile.Contents.Insert(0, cur_SelectedContent_Temp);
                        cur_Profile.Contents.RemoveAt(cur_Profile.Contents.Count - 1);
                    }
                    else
                    {
                        cur_Profile.Contents.Add(cur_SelectedContent_Temp);
                    }                    
                }
                SetColorToTextBoxes(cur_SelectedContent_Temp);
            }



            // Clears the manual-edit flag, so typing done before the reset is not pushed into the
            // history by Btn_Apply_Click.
            _isUpdatingColor = false;
            if (!isSame)
            {
                if (Sp_Color_Selector.Children.Count < 4)
                {
                    if (Sp_Color_Selector.Children.Count > 0)
                    {
                        rbtn_Cur.Margin = new Thickness(30, 0, 0, 0);
                    }
                    Sp_Color_Selector.Children.Add(rbtn_Cur);
                }
                else
                {
                    Sp_Color_Selector.Children.Insert(0, rbtn_Cur);
                    (this.Sp_Color_Selector.Children[1] as RadioButton).Margin = new Thickness(30, 0, 0, 0);
                    var radioButton = this.Sp_Color_Selector.Children[this.Sp_Color_Selector.Children.Count - 1] as RadioButton;
                    this.Sp_Color_Selector.Children.Remove(radioButton);
                }
            }
        }

        /// <summary>
        /// Returns the tiles' SourcePath values in panel order, skipping placeholder Borders; this
        /// list is what the profile stores as its wallpaper items.
        /// </summary>
        private List<string> Get_Current_All_WallpaperPath(int i_Direction)
        {
            List<string> path = new List<string>();
            if (i_Direction == 0)
            {
                for (int i = 0; i < WP_AllWallpaper_V.Children.Count; i++)
                {
                    if (WP_AllWallpaper_V.Children[i] is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn uC_WallpaperBtn = (UC_WallpaperBtn)WP_AllWallpaper_V.Children[i];
                        path.Add((uC_WallpaperBtn).SourcePath.ToString());
                    }
                }
            }
            else
            {
                for (int i = 0; i < WP_AllWallpaper_H.Children.Count; i++)
                {
                    if (WP_AllWallpaper_H.Children[i] is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn uC_WallpaperBtn = (UC_WallpaperBtn)WP_AllWallpaper_H.Children[i];
                        path.Add((uC_WallpaperBtn).SourcePath.ToString());
                    }
                }
            }
            return path;
        }

        #region 數字輸入框相關事件 Color Hex Opacity
        /// <summary>
        /// RGB boxes accept 0-255; the opacity box accepts 0-100, a percentage that UpdateColor
        /// maps to 0-255.
        /// </summary>
        private void ColorTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            ValidateNumericInput(sender, e, 255);
        }
        private void ColorTextBox_Opacity_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            ValidateNumericInput(sender, e, 100);
        }
        /// <summary>
        /// Rejects non-digit input and input that would push the box above maxValue. The new text
        /// is built as it would look after typing: any selection is removed and the typed text
        /// inserted at the caret. Example: "25" with the caret at the end plus "6" gives 256, which
        /// an RGB box rejects. Accepted input marks the color as manually edited.
        /// </summary>
        private void ValidateNumericInput(object sender, TextCompositionEventArgs e, int maxValue)
        {
            // 只允許數字
            if (!e.Text.All(char.IsDigit))
            {
                e.Handled = true;

                return;
            }

            // 限制數值範圍
            if (sender is TextBox textBox)
            {
                string newText = textBox.Text;
                if (textBox.SelectionLength > 0)
                {
                    newText = newText.Remove(textBox.SelectionStart, textBox.SelectionLength);
                }

                // If the combined text does not parse, such as digits beyond int range, the input
                // is let through.
                if (int.TryParse(newText.Insert(textBox.SelectionStart, e.Text), out int value))
                {
                    if (value > maxValue)
                    {
                        e.Handled = true;

                        return;
                    }
                }
            }
            if (!e.Handled)
            {
                _isUpdatingColor = true;
            }
        }
        /// <summary>
        /// Blocks Ctrl+X; any key that is not blocked marks the color as manually edited.
        /// </summary>
        private void ColorTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox)
            {

                // 禁用剪下 (Ctrl + X)
                if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    e.Handled = true;
                    
                    return;
                }

                // 處理刪除鍵
                if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    // Backspace and Delete may not empty the box. With a selection, removing all
                    // of it is refused. Without one, Backspace at position 1 or Delete at position
                    // 0 in a one-character box is refused.
                    string currentText = textBox.Text;

                    // 如果有選取文字，則檢查刪除後是否會導致字串為空
                    if (textBox.SelectionLength > 0)
                    {
                        if (currentText.Length - textBox.SelectionLength == 0)
                        {
                            e.Handled = true;
                            
                            return;
                        }
                    }
                    else
                    {
                        // 如果沒有選取文字，則確保至少保留一個字符
                        if (e.Key == Key.Back && textBox.SelectionStart == 1 && currentText.Length == 1)
                        {
                            e.Handled = true;
                            
                            return;
                        }
                        if (e.Key == Key.Delete && textBox.SelectionStart == 0 && currentText.Length == 1)
                        {
                            e.Handled = true;
                            
                            return;
                        }
                    }
                }                
                if (!e.Handled)
                {
                    _isUpdatingColor = true;
                }
            }
        }
        /// <summary>
        /// Blank text is replaced by "0", which also fires TextChanged and so UpdateColor.
        /// </summary>
        private void ColorTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // 如果文本框為空，設置為 "0"
                if (string.IsNullOrWhiteSpace(textBox.Text))
                {
                    textBox.Text = "0";
                }
            }
        }
        /// <summary>
        /// Every paste is cancelled, so text can enter only by typing, which ValidateNumericInput
        /// checks.
        /// </summary>
        private void ColorTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // 取消貼上（Ctrl + V）
            e.CancelCommand();
            e.Handled = true;
           
        }
        private void ColorTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateColor();
        }
        /// <summary>
        /// Builds a brush from the four boxes and makes it the preview for the current target only.
        /// The working strings do not change, so a typed color reaches the profile only through
        /// Btn_Apply_Click with _isUpdatingColor set. Opacity p becomes round(p * 255 / 100): 50
        /// gives 127.5, rounded to 128, and 100 gives 255.
        /// </summary>
        private void UpdateColor()
        {
            byte r = GetColorValue(TxtR, 255);
            byte g = GetColorValue(TxtG, 255);
            byte b = GetColorValue(TxtB, 255);

            var solidColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)Math.Round(GetColorValue(Txt_Opacity, 100) * 255.0 / 100), r, g, b));
            string Resoucename = null;
            switch(i_Current_ColorPanel)
            {
                case 0:
                    Resoucename = "Color_Frame_Preview";
                    break;
                case 1:
                    Resoucename = "Color_Border_Preview";
                    break;
                case 2:
                    Resoucename = "Color_Content_Preview";
                    break;
            }

            if(Resoucename != null)
            {
                Resources[Resoucename] = solidColorBrush;
            }
        }
        /// <summary>
        /// Parses the box as a byte and caps it at maxValue; text that is not a number from 0 to
        /// 255 gives 0. Example: "300" fails byte parsing and yields 0, and "150" in the opacity
        /// box yields 100.
        /// </summary>
        private byte GetColorValue(TextBox textBox, byte maxValue = 255)
        {
            if (textBox != null && byte.TryParse(textBox.Text, out byte value))
            {
                return Math.Min(value, (byte)maxValue);
            }
            return 0;
        }
        #endregion
        /// <summary>
        /// Commits the edits. The three working colors become the profile's selections, the
        /// wallpaper list is rebuilt from the panel, and the first checked tile's path becomes the
        /// selected wallpaper, or empty if none is checked. The profile is then saved, the
        /// ThemeSetup command with the view's Tag is written, and the panel is closed.
        /// </summary>
        private void Btn_Apply_Click(object sender, RoutedEventArgs e)
        {
            cur_Profile.SelectedFrame = cur_SelectFrame_Temp;
            cur_Profile.SelectedBorder = cur_SelectedBorder_Temp;
            cur_Profile.SelectedContent = cur_SelectedContent_Temp;
            string str_CurrentSelect = string.Empty;
            //更新圖片到設定裡面   
            if(cur_Profile.Direction == 0)
            {
                cur_Profile.WallpaperItems_V = Get_Current_All_WallpaperPath(cur_Profile.Direction);
                //更新當前的路徑到目前設定檔
                for (int i = 0; i < WP_AllWallpaper_V.Children.Count; i++)
                {
                    if (WP_AllWallpaper_V.Children[i] is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn btn = (UC_WallpaperBtn)WP_AllWallpaper_V.Children[i];
                        if (btn._RBtn.IsChecked == true)
                        {
                            str_CurrentSelect = btn.SourcePath;
                            break;
                        }
                    }
                }
                cur_Profile.WallpaperPath_V = str_CurrentSelect;
            }
            else
            {
                cur_Profile.WallpaperItems_H = Get_Current_All_WallpaperPath(cur_Profile.Direction);
                for (int i = 0; i < WP_AllWallpaper_H.Children.Count; i++)
                {
                    if (WP_AllWallpaper_H.Children[i] is UC_WallpaperBtn)
                    {
                        UC_WallpaperBtn btn = (UC_WallpaperBtn)WP_AllWallpaper_H.Children[i];
                        if (btn._RBtn.IsChecked == true)
                        {
                            str_CurrentSelect = btn.SourcePath;
                            break;
                        }
                    }
                }
                cur_Profile.WallpaperPath_H = str_CurrentSelect;
            }
            //判斷是否自訂顏色 將新顏色加入設定
            if (_isUpdatingColor && cur_Profile != null)
            {
                // After manual text-box edits, the preview color of the current target alone is
                // formatted as "#AARRGGBB", moved to the front of that history and selected. This
                // overrides the working string assigned above.
                switch (i_Current_ColorPanel)
                {
                    case 0:
                        UpdateHistoryCollection(cur_Profile.Frames, GetColorStringFromResource("Color_Frame_Preview"));
                        cur_Profile.SelectedFrame = cur_Profile.Frames[0];
                        break;
                    case 1:
                        UpdateHistoryCollection(cur_Profile.Borders, GetColorStringFromResource("Color_Border_Preview"));
                        cur_Profile.SelectedBorder = cur_Profile.Borders[0];
                        break;
                    case 2:
                        UpdateHistoryCollection(cur_Profile.Contents, GetColorStringFromResource("Color_Content_Preview"));
                        cur_Profile.SelectedContent = cur_Profile.Contents[0];
                        break;
                }
            }
            DataCenter._UC_ViewXpander.Save_Profile(cur_Profile);
            DataCenter._UC_ViewXpander.Set_Reg_Str("CMD;ThemeSetup," + DataCenter._UC_ViewXpander.Tag.ToString());
            DataCenter._UC_ViewXpander.Close_ThemeSetup();
            //將cur_Profile 內容更新到 註冊表 & 退出並 更新預覽畫面 
        }

        //取得色碼字串中的透明度
        public byte GetAlphaFromHex(string hexColor)
        {
            // 檢查輸入是否為空或格式是否正確
            string colorcode = "0";
            // Expects exactly eight hex digits without '#', AARRGGBB, and returns the first pair,
            // so "80FFFFFF" gives 128. Any other length is logged through DataCenter.Print and
            // gives 0; non-hex digits throw from Convert.ToByte.
            if (string.IsNullOrEmpty(hexColor) || hexColor.Length != 8)
            {
                DataCenter.Print("Conver Color Fail : Colorhex : " + hexColor);               
            }
            else
            {
                // 直接抓取前兩個字母，無論它是 "ff" 還是 "Ff"
                colorcode = hexColor.Substring(0, 2);
            }
            return Convert.ToByte(colorcode, 16);
        }
        /// <summary>
        /// Parses any string ColorConverter accepts and writes R, G and B plus alpha as a rounded
        /// percent into the boxes; alpha 128 gives round(50.2) = 50. Each write fires TextChanged
        /// and UpdateColor. Blank input does nothing, and a format error shows a message box.
        /// </summary>
        public void SetColorToTextBoxes(string hexColor)
        {
            // 檢查輸入是否為空或格式是否正確
            if (string.IsNullOrWhiteSpace(hexColor))
            {
                return;
            }

            try
            {
                System.Windows.Media.Color color;
                color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hexColor);
                int opacity = (int)Math.Round(color.A * 100.0 / 255);

                // 將 RGB 值設置到各個 TextBox 中
                TxtR.Text = color.R.ToString();
                TxtG.Text = color.G.ToString();
                TxtB.Text = color.B.ToString();
                Txt_Opacity.Text = opacity.ToString();
            }
            catch (FormatException)
            {
                System.Windows.MessageBox.Show("無效的十六進位色碼格式！");
            }
        }
        /// <summary>
        /// Moves a new item to the front of a history of at most four. Nothing happens for a null
        /// list or item, or when the item is already first; otherwise it is inserted at index 0 and
        /// the end is trimmed. Example: [A, B, C, D] plus E gives [E, A, B, C]. An item further
        /// down is not removed first, so [A, B] plus B gives [B, A, B].
        /// </summary>
        private void UpdateHistoryCollection<T>(IList<T> collection, T itemToAdd)
        {
            if (collection == null || itemToAdd == null)
                return;

            // 如果是第一個項目且相同，直接返回
            if (collection.Count > 0 && object.Equals(collection[0], itemToAdd))
                return;

            // 將新項目插入到集合的第一個位置
            collection.Insert(0, itemToAdd);

            // 確保集合大小不超過 4
            while (collection.Count > 4)
            {
                collection.RemoveAt(collection.Count - 1);
            }
        }
        /// <summary>
        /// Reads a color from this control's own Resources, stored either as a SolidColorBrush or a
        /// bare Color, and formats it as "#AARRGGBB", or "#RRGGBB" when includeAlpha is false; A
        /// 255, R 17, G 34, B 51 gives "#FF112233". A missing key or other resource type returns an
        /// empty string.
        /// </summary>
        public string GetColorStringFromResource(string resourceKey, bool includeAlpha = true)
        {
            if (this.Resources.Contains(resourceKey))
            {
                var resource = this.Resources[resourceKey];

                Color? color = resource switch
                {
                    System.Windows.Media.SolidColorBrush brush => brush.Color,
                    Color c => c,
                    _ => null
                };

                if (color.HasValue)
                {
                    // 格式化成16進位字符串
                    if (includeAlpha)
                    {
                        // 包含透明度 (#AARRGGBB)
                        return $"#{color.Value.A:X2}{color.Value.R:X2}{color.Value.G:X2}{color.Value.B:X2}";
                    }
                    else
                    {
                        // 僅RGB (#RRGGBB)
                        return $"#{color.Value.R:X2}{color.Value.G:X2}{color.Value.B:X2}";
                    }
                }
            }
            return string.Empty;
        }
    }    
}
