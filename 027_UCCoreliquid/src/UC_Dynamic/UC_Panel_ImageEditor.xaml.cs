/*
 * Lets the user pick a region of a still image or an animated GIF and exports it as a 320×240 or
 * 240×320 picture, depending on the direction read from Panel_DirectionSetting of whichever main
 * window exists (main_window_s is checked before main_window_x). InputImage must run first: it
 * sets the mode, writes GIF frames or a scaled copy of a still image into the temp folder, sizes
 * br_Source to the image and fits the fixed-aspect Crop_Rectangle inside it. The mouse handlers
 * then move or resize Crop_Rectangle, using the press position and size saved in shared fields,
 * and Crop_Rectangle_Transform sizes the grid columns and rows around it to match. Button_OK_Click
 * crops and scales the still image, or every temp frame in place and then rebuilds them into a GIF
 * with the recorded frame delays. It passes the result to AddImageToUI and then deletes the output
 * and every temp file, which is also all Button_Cancel_Click does before closing the editor.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows; 
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media; 
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using AnimatedGif;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_ImageEditor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ImageEditor : System.Windows.Controls.UserControl
    { 
        /// <summary>
        /// Adorner created by AddCropToElement; SourceImg_MouseLeftButtonDown returns early while
        /// it is null.
        /// </summary>
        private CroppingAdorner _clp;
        /// <summary>
        /// Element that currently carries _clp; AddCropToElement removes the adorner from it before
        /// attaching a new one.
        /// </summary>
        private FrameworkElement _felCur;

        /// <summary>
        /// Output size for the chosen direction, set by InputImage to 320×240 for directions 1 and
        /// 3 and to 240×320 otherwise.
        /// </summary>
        private double ImageWidth;
        private double ImageHeigh;

        /// <summary>
        /// Resize modes chosen in Crop_Rectangle_MouseDown: one press sets at most one of these
        /// flags or isleftbuttondown, and Crop_Rectangle_MouseUp clears them all.
        /// </summary>
        private bool IsCrop_Rectangle_Resize_RightTop;
        private bool IsCrop_Rectangle_Resize_LeftTop;
        private bool IsCrop_Rectangle_Resize_LeftBottom;
        private bool IsCrop_Rectangle_Resize_RightBottom;
        /// <summary>
        /// Working copy of the rectangle's margin; Thickness is a struct, so edits here take effect
        /// only when it is assigned back to Crop_Rectangle.Margin.
        /// </summary>
        private Thickness Crop_Rectangle_Margin;
        private bool IsCrop_Rectangle_Resize_Right;
        private bool IsCrop_Rectangle_Resize_Left;
        private bool IsCrop_Rectangle_Resize_Top;
        private bool IsCrop_Rectangle_Resize_Bottom;
        /// <summary>
        /// True while the rectangle is being dragged by its interior, that is, it was pressed away
        /// from every stroke zone.
        /// </summary>
        private bool isleftbuttondown;
        /// <summary>
        /// Pointer is over Crop_Rectangle; the cursor shape is updated only while this is true.
        /// </summary>
        private bool ismouseenter;
        private bool isMainWindow_mouseenter;
        /// <summary>
        /// Pointer position relative to br_Source at the moment of the press; each move computes
        /// its offset from this, so the result follows the pointer absolutely and does not
        /// accumulate rounding.
        /// </summary>
        private double Mouse_X;
        private double Mouse_Y;
        /// <summary>
        /// Rectangle margin and size at the moment of the press, the baseline that move and resize
        /// offsets are added to.
        /// </summary>
        private double Margin_X_Original;
        private double Margin_Y_Original;
        private double Crop_Rectangle_Original_Width;
        private double Crop_Rectangle_Original_Height;
        /// <summary>
        /// Displayed image size after any scaling in InputImage.
        /// </summary>
        private double tempImageWidth;
        private double tempImageHeight;

        /// <summary>
        /// Output width and height for the current direction. The resize handlers keep the
        /// rectangle in this proportion, and one tenth of each is the smallest rectangle allowed:
        /// 32×24 in landscape, 24×32 in portrait.
        /// </summary>
        private double crop_height_ratio = 240;
        private double crop_width_ratio = 320;
        /// <summary>
        /// Bounding box that still images are scaled down to fit before editing; GIFs are not
        /// scaled.
        /// </summary>
        private int MaxWidth = 1594;
        private int MaxHeight = 760;
        /// <summary>
        /// Still image to crop, either the original file or the scaled copy; an empty value tells
        /// Button_OK_Click to take the GIF path.
        /// </summary>
        private string strTempImagePath = "";
        /// <summary>
        /// First frame PNG written by GifImageProcessAsync, used only as the preview for a GIF.
        /// </summary>
        private string strTempFirstGifPath = "";
        /// <summary>
        /// Working folder: GIF frames, the scaled still image and the exported file are written
        /// here, and Cancel and OK delete every file in it.
        /// </summary>
        private string tempImageFilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\";
        /// <summary>
        /// Passed unchanged to AddImageToUI so the main window knows where the result goes.
        /// </summary>
        private string functionMode = "";
        /// <summary>
        /// Spinner animation for LCD_Loading, built in the constructor and started and stopped by
        /// Button_OK_Click.
        /// </summary>
        public Storyboard story = new Storyboard();

        #region GIF Variable
        /// <summary>
        /// Frame delays in milliseconds, in decoder frame order, read by InputImage and handed to
        /// SaveTempFileToGifAsync.
        /// </summary>
        private List<int> delayDatas;
        #endregion

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap returns; each crop calls it once the
        /// WPF BitmapSource has been built from the handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public UC_Panel_ImageEditor()
        {
            InitializeComponent();

            // 3600 degrees over 20 s is ten turns, 180° per second, repeated forever until
            // story.Stop is called.
            DoubleAnimation rotateAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotateTransform = new RotateTransform();
            // A fresh RotateTransform is assigned so the property path RenderTransform.Angle
            // resolves on LCD_Loading.
            LCD_Loading.RenderTransform = rotateTransform;
            Storyboard.SetTarget(rotateAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(rotateAnimation, new PropertyPath("RenderTransform.Angle"));
            rotateAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(rotateAnimation);
        }

        #region UI Function

        #region Mouse Event

        #region 上傳的image或gif event
        /// <summary>
        /// Closes the editor without exporting: it empties the temp folder, clears the preview and
        /// collapses the editor grid on whichever main window exists.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            String[] files = Directory.GetFiles(tempImageFilePath);

            foreach (String file in files)
            {
                // A file that cannot be deleted, for example one still held open, is skipped
                // silently so that the remaining files are still removed.
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch { }
            }
            // Dropping the source releases the preview; SetImageSource already loaded it fully, so
            // no file is held open by it.
            sourceImg.Source = null;

            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.gridEditImage.Visibility =
                    System.Windows.Visibility.Collapsed;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.gridEditImage.Visibility =
                    System.Windows.Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Exports the current crop. Data flows from the temp folder through the crop and resize
        /// helpers to AddImageToUI, and then all temp files are deleted. As an async void handler,
        /// exceptions outside the try blocks are not returned to a caller.
        /// </summary>
        async private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The spinner is shown before the long crop work; the awaits below keep the UI thread
            // free so it can turn.
            this.Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            ////裁切圖片           
            string filename = $"{tempImageFilePath}tempfile";
            // Directions 1 and 3 take the landscape branch with a 320×240 output; every other
            // value, including 0 when no main window exists, takes the portrait branch with a
            // 240×320 output.
            int systemDirection = 0;
            if(MainData.main_window_s != null)
            {
                systemDirection = MainData.main_window_s.Panel_DirectionSetting.CurrentDirection;
            }
            else if(MainData.main_window_x != null)
            {
                systemDirection = MainData.main_window_x.Panel_DirectionSetting.CurrentDirection;
            }

            if(systemDirection == 1 || systemDirection == 3)
            {
                ///跟螢幕一樣橫向
                if (String.IsNullOrEmpty(strTempImagePath))//gif
                {
                    try
                    {
                        filename += ".gif";
                        // Every file now in the temp folder is treated as a frame, in the order
                        // Directory.GetFiles returns them.
                        string[] imagePaths = Directory.GetFiles(tempImageFilePath);
                        // The crop box is taken in br_Source coordinates, which match the frame
                        // pixels because InputImage sized br_Source to the image; margin and size
                        // are floored to whole pixels, so a left margin of 443.7 becomes 443.
                        await CropImageAndSaveAsync(imagePaths, Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                                           Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                                           Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                                           Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)),
                                           System.Drawing.Color.Transparent, 320, 240);

                        // 100 ms is the default delay given to AnimatedGif.Create; each added
                        // frame uses its own entry from delayDatas.
                        await SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch
                    {
                        // Any failure in cropping or encoding hides the spinner and returns,
                        // leaving the editor open and the temp files in place.
                        this.Canvas_Loading.Visibility = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }

                    if (MainData.main_window_s != null)
                    {
                        // AddImageToUI is called on only one window, main_window_s when it exists
                        // and main_window_x otherwise.
                        MainData.main_window_s.AddImageToUI("Gif", filename, functionMode);
                    }
                    else if (MainData.main_window_x != null)
                    {
                        MainData.main_window_x.AddImageToUI("Gif", filename, functionMode);
                    }
                }
                else//image
                {
                    filename += ".png";
                    // CropImageAndSave reads the rectangle itself, crops strTempImagePath and then
                    // scales the crop to 320×240 in the same file.
                    CropImageAndSave(strTempImagePath, filename, System.Drawing.Color.Transparent, 320, 240);
                    if (MainData.main_window_s != null)
                    {
                        MainData.main_window_s.AddImageToUI("Image", filename, functionMode);
                    }
                    else if (MainData.main_window_x != null)
                    {
                        MainData.main_window_x.AddImageToUI("Image", filename, functionMode);
                    }
                }
            }
            else
            {
                ///跟螢幕成直向
                if (String.IsNullOrEmpty(strTempImagePath))//gif
                {
                    try
                    {
                        filename += ".gif";
                        string[] imagePaths = Directory.GetFiles(tempImageFilePath);
                        // Same as the landscape branch, except the frames are scaled to 240×320.
                        await CropImageAndSaveAsync(imagePaths, Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                                           Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                                           Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                                           Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)),
                                           System.Drawing.Color.Transparent, 240, 320);
                        await SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch (Exception)
                    {
                        this.Canvas_Loading.Visibility = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }

                    if (MainData.main_window_s != null)
                    {
                        MainData.main_window_s.AddImageToUI("Gif", filename, functionMode);
                    }
                    else if (MainData.main_window_x != null)
                    {
                        MainData.main_window_x.AddImageToUI("Gif", filename, functionMode);
                    }
                }
                else//image
                {
                    filename += ".png";
                    // Portrait still image: the crop is scaled to 240×320.
                    CropImageAndSave(strTempImagePath, filename, System.Drawing.Color.Transparent, 240, 320);
                    if (MainData.main_window_s != null)
                    {
                        MainData.main_window_s.AddImageToUI("Image", filename, functionMode);
                    }
                    else if (MainData.main_window_x != null)
                    {
                        MainData.main_window_x.AddImageToUI("Image", filename, functionMode);
                    }
                }
            }            

            // The exported file is deleted as soon as AddImageToUI returns, so the main window
            // must have finished reading or copying it by then.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            ////刪除temp folder裡的圖
            String[] files = Directory.GetFiles(tempImageFilePath);
            foreach (String file in files)
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch { }
            }
            sourceImg.Source = null;

            // After a successful export the spinner stops and the editor grid collapses.
            this.Canvas_Loading.Visibility = Visibility.Collapsed;
            story.Stop();
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.gridEditImage.Visibility =
                    Visibility.Collapsed;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.gridEditImage.Visibility =
                    Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 載入要編輯的image或gif
        /// </summary>
        /// <param name="file"></param>
        /// <param name="_functionMode"></param>
        public async void InputImage(string file, string _functionMode)
        {
            // Stored for Button_OK_Click, which passes it to AddImageToUI.
            functionMode = _functionMode;

            // The file is opened only to read its pixel size and is disposed right away, because
            // Image.FromFile keeps the file locked until disposal.
            Image loadedImage = Image.FromFile(file);
            int imageWidth = loadedImage.Width;
            int imageHeight = loadedImage.Height;
            bool needResize = false;
            loadedImage.Dispose();

            // Both paths are reset so that a value left from a previous load cannot decide the
            // mode or the preview.
            strTempFirstGifPath = "";
            strTempImagePath = "";
            double centerLeft = 0;
            double centerTop = 0;

            int systemDirection = 0;
            if (MainData.main_window_s != null)
            {
                systemDirection = MainData.main_window_s.Panel_DirectionSetting.CurrentDirection;
            }
            else if (MainData.main_window_x != null)
            {
                systemDirection = MainData.main_window_x.Panel_DirectionSetting.CurrentDirection;
            }

            if (systemDirection == 1 || systemDirection == 3)
            {
                ///跟螢幕一樣橫向
                if (file.ToLower().Contains(".gif"))
                {
                    // A null list means the decoder was not a GifBitmapDecoder. In that case the
                    // main window's message box shows an error, bUploadGifFail is set, OK is
                    // re-enabled, and the method returns before any preview is set.
                    delayDatas = GetGifMetadataDelay(file);
                    if (delayDatas == null)
                    {
                        string message = this.TryFindResource("CoreliquidStringGIFCorrupted") as string;
                        // When DataCenter.bOpenFileSta is set, the more specific "check format"
                        // text replaces the "corrupted" text and an error line is printed.
                        if (DataCenter.bOpenFileSta)
                        {
                            message = this.TryFindResource("CoreliquidStringGIFCheckFormat") as string;
                            DataCenter.Print("[Error] Please check the GIF format.");
                        }

                        if (MainData.main_window_s != null)
                        {
                            MainData.main_window_s.bUploadGifFail = true;
                            MainData.main_window_s.Canvas_Loading.Visibility = Visibility.Collapsed;
                            MainData.main_window_s.story.Stop();
                            MainData.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
                            MainData.main_window_s.gr_MessageBox.Visibility = Visibility.Visible;
                            MainData.main_window_s.PopMessage.Visibility = Visibility.Visible;
                            MainData.main_window_s.PopMessage.tb_Message.Text = message;
                        }
                        else if (MainData.main_window_x != null)
                        {
                            MainData.main_window_x.bUploadGifFail = true;
                            MainData.main_window_x.Canvas_Loading.Visibility = Visibility.Collapsed;
                            MainData.main_window_x.story.Stop();
                            MainData.main_window_x.ImageEditor.Button_OK.IsEnabled = true;
                            MainData.main_window_x.gr_MessageBox.Visibility = Visibility.Visible;
                            MainData.main_window_x.PopMessage.Visibility = Visibility.Visible;
                            MainData.main_window_x.PopMessage.tb_Message.Text = message;
                        }
                        return;
                    }

                    // Every composed frame is written to the temp folder as a PNG; an empty result
                    // means no frame file was found afterwards.
                    strTempFirstGifPath = await GifImageProcessAsync(file, tempImageFilePath);
                    if (String.IsNullOrEmpty(strTempFirstGifPath))
                    {
                        MessageBox.Show("File format error");
                        return;
                    }
                }
                else
                {
                    // Still images larger than 1594×760 are scaled uniformly to fit inside that
                    // size, keeping their aspect ratio; for example 3000×1000 becomes 1594×531.
                    if (imageWidth > MaxWidth || imageHeight > MaxHeight)
                    {
                        double scale = Math.Min((double)MaxWidth / imageWidth, (double)MaxHeight / imageHeight);
                        imageWidth = Math.Max(1, (int)(imageWidth * scale));
                        imageHeight = Math.Max(1, (int)(imageHeight * scale));
                        needResize = true;
                    }

                    // A scaled copy is written to the temp folder as resizeImage.png so that
                    // Cancel and OK delete it; otherwise the original file is cropped directly.
                    if (needResize)
                        strTempImagePath = ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, tempImageFilePath + "resizeImage.png");
                    else
                        strTempImagePath = file;
                }

                // br_Source takes the image's pixel size, so positions measured against it are
                // image pixel coordinates when cropping.
                br_Source.Width = imageWidth;
                br_Source.Height = imageHeight;
                crop_width_ratio = 320;
                crop_height_ratio = 240;

                // Picks the largest 4:3 box that fits. For 1594×531, 1594×0.75 = 1195.5 ≥ 531, so
                // the box is 708×531; for 800×800, 600 < 800, so it is 800×600.
                if (imageWidth * (crop_height_ratio / crop_width_ratio) >= imageHeight)
                {
                    Crop_Rectangle.Height = br_Source.Height;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                else
                {
                    Crop_Rectangle.Width = br_Source.Width;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }

                tempImageWidth = imageWidth;
                tempImageHeight = imageHeight;

                // Centres the box; imageWidth / 2 is integer division before the double
                // subtraction. For 1594 wide and 708 across, the left margin is 797 − 354 = 443,
                // and negative results are clamped to 0.
                centerLeft = imageWidth / 2 - Crop_Rectangle.Width / 2;
                centerTop = imageHeight / 2 - Crop_Rectangle.Height / 2;
                Crop_Rectangle_Margin.Left = centerLeft < 0 ? 0 : centerLeft;
                Crop_Rectangle_Margin.Top = centerTop < 0 ? 0 : centerTop;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;

                // The four surrounding grid columns and rows start at zero and are sized by
                // Crop_Rectangle_Transform on the first mouse move.
                CropRange_Width_0.Width = new GridLength(0);
                CropRange_Height_0.Height = new GridLength(0);
                CropRange_Width_2.Width = new GridLength(0);
                CropRange_Height_2.Height = new GridLength(0);

                ImageWidth = 320;
                ImageHeigh = 240;
            }
            else
            {
                ///跟螢幕成直向
                if (file.ToLower().Contains(".gif"))
                {
                    delayDatas = GetGifMetadataDelay(file);
                    if (delayDatas == null)
                    {
                        string message = this.TryFindResource("CoreliquidStringGIFCorrupted") as string;
                        if (DataCenter.bOpenFileSta)
                        {
                            message = this.TryFindResource("CoreliquidStringGIFCheckFormat") as string;
                            DataCenter.Print("[Error] Please check the GIF format.");
                        }

                        if (MainData.main_window_s != null)
                        {
                            MainData.main_window_s.bUploadGifFail = true;
                            MainData.main_window_s.Canvas_Loading.Visibility = Visibility.Collapsed;
                            MainData.main_window_s.story.Stop();
                            MainData.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
                            MainData.main_window_s.gr_MessageBox.Visibility = Visibility.Visible;
                            MainData.main_window_s.PopMessage.Visibility = Visibility.Visible;
                            MainData.main_window_s.PopMessage.tb_Message.Text = message;
                        }
                        else if (MainData.main_window_x != null)
                        {
                            MainData.main_window_x.bUploadGifFail = true;
                            MainData.main_window_x.Canvas_Loading.Visibility = Visibility.Collapsed;
                            MainData.main_window_x.story.Stop();
                            MainData.main_window_x.ImageEditor.Button_OK.IsEnabled = true;
                            MainData.main_window_x.gr_MessageBox.Visibility = Visibility.Visible;
                            MainData.main_window_x.PopMessage.Visibility = Visibility.Visible;
                            MainData.main_window_x.PopMessage.tb_Message.Text = message;
                        }
                        return;
                    }

                    strTempFirstGifPath = await GifImageProcessAsync(file, tempImageFilePath);
                    if (String.IsNullOrEmpty(strTempFirstGifPath))
                    {
                        MessageBox.Show("File format error");
                        return;
                    }
                }
                else
                {
                    if (imageWidth > MaxWidth || imageHeight > MaxHeight)
                    {
                        double scale = Math.Min((double)MaxWidth / imageWidth, (double)MaxHeight / imageHeight);
                        imageWidth = Math.Max(1, (int)(imageWidth * scale));
                        imageHeight = Math.Max(1, (int)(imageHeight * scale));
                        needResize = true;
                    }

                    if (needResize)
                        strTempImagePath = ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, tempImageFilePath + "resizeImage.png");
                    else
                        strTempImagePath = file;
                }

                br_Source.Width = imageWidth;
                br_Source.Height = imageHeight;
                crop_width_ratio = 240;
                crop_height_ratio = 320;

                // Portrait uses a 3:4 box. For 1000×600, 1000 ≥ 600×0.75, so the box is 450×600;
                // for 300×900, 300 < 675, so it is 300×400.
                if (imageWidth >= imageHeight * (crop_width_ratio / crop_height_ratio))
                {
                    Crop_Rectangle.Height = br_Source.Height;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                else
                {
                    Crop_Rectangle.Width = br_Source.Width;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }

                tempImageWidth = imageWidth;
                tempImageHeight = imageHeight;

                // Same centring as the landscape branch, with negative offsets clamped to 0.
                centerLeft = imageWidth / 2 - Crop_Rectangle.Width / 2;
                centerTop = imageHeight / 2 - Crop_Rectangle.Height / 2;
                Crop_Rectangle_Margin.Left = centerLeft < 0 ? 0 : centerLeft;
                Crop_Rectangle_Margin.Top = centerTop < 0 ? 0 : centerTop;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;

                CropRange_Width_0.Width = new GridLength(0);
                CropRange_Height_0.Height = new GridLength(0);
                CropRange_Width_2.Width = new GridLength(0);
                CropRange_Height_2.Height = new GridLength(0);

                ImageWidth = 240;
                ImageHeigh = 320;
            }

            // A GIF previews its first extracted frame, and a still image previews the file that
            // will be cropped.
            string previewPath = String.IsNullOrEmpty(strTempFirstGifPath) ? strTempImagePath : strTempFirstGifPath;
            SetImageSource(previewPath, sourceImg);

            // The frame and crop layer appear and OK is enabled only after a preview has been set,
            // which the early returns for a failed GIF skip.
            br_Source.Visibility = Visibility.Visible;
            cv_Crop_BackGround.Visibility = Visibility.Visible;
            Button_OK.IsEnabled = true;

            if (MainData.main_window_s != null)
            {
                // Stops the main window's own spinner; this is separate from this control's story.
                MainData.main_window_s.Canvas_Loading.Visibility = Visibility.Hidden;
                MainData.main_window_s.story.Stop();
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.Canvas_Loading.Visibility = Visibility.Hidden;
                MainData.main_window_x.story.Stop();
            }
        }

        /// <summary>
        /// SetImageSource
        /// 1.檔案路徑
        /// 2.image控件名稱
        /// </summary>
        /// <param name="ImageFilePath"></param>
        /// <param name="ImageControl"></param>
        private void SetImageSource(string ImageFilePath, System.Windows.Controls.Image ImageControl)
        {
            FileStream stream = new FileStream(ImageFilePath, FileMode.Open); //open image

            BitmapImage _image = InitImage(stream); //載入Image
            // The stream can be closed here because InitImage uses BitmapCacheOption.OnLoad, which
            // reads all pixels during EndInit; this leaves the temp file free to be overwritten or
            // deleted later.
            stream.Close();
            stream.Dispose();

            ImageControl.Height = _image.PixelHeight;
            ImageControl.Width = _image.PixelWidth;
            ImageControl.Source = _image;
            ImageControl.Stretch = Stretch.Fill;
        }

        /// <summary>
        /// Decodes a whole stream into a BitmapImage at EndInit, so the caller may close the stream
        /// as soon as this returns.
        /// </summary>
        public BitmapImage InitImage(Stream ImageStream)
        {
            BitmapImage BI = new BitmapImage();
            BI.BeginInit();
            BI.StreamSource = ImageStream;//使用檔案串流
            BI.CacheOption = BitmapCacheOption.OnLoad;
            BI.EndInit();
            return BI;
        }
       
        /// <summary>
        /// Returns one delay in milliseconds per decoded frame, in frame order, or null when
        /// ImageMethods.GetDecoder does not yield a GifBitmapDecoder.
        /// </summary>
        public List<int> GetGifMetadataDelay(string GifFilePath)
        {
            GifBitmapDecoder gifDecoder;
            GifFile gifFile;
            gifDecoder = ImageMethods.GetDecoder(GifFilePath, out gifFile) as GifBitmapDecoder; //獲取解碼器
            List<int> DelayDatas = new List<int>();
            if (gifDecoder != null)
            {
                int _index = 0;
                foreach (var _frame in gifDecoder.Frames)
                {
                    FrameMetadata metadata = ImageMethods.GetFrameMetadata(gifDecoder, gifFile, _index);
                    // The GIF delay is read as TimeSpan.TotalMilliseconds, which is the whole
                    // duration in milliseconds, not only its millisecond component; a delay of
                    // 1.5 s yields 1500 here.
                    DelayDatas.Add((int)metadata.Delay.TotalMilliseconds);
                    _index++;
                }
                return DelayDatas;
            }
            return null;
        }

        /// <summary>
        /// Composes each GIF frame onto a canvas of the given size and writes it as a four-digit
        /// numbered PNG, returning the path of frame 0; the other overload measures the canvas
        /// itself.
        /// </summary>
        async private Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath, System.Drawing.Size size)
        {
            string strFirstPath = string.Empty;

            // Decoding and encoding run on a worker thread, and the awaited task carries back only
            // the first path.
            await Task.Run(() =>
            {
                GifBitmapDecoder gifDecoder;
                GifFile gifFile;
                gifDecoder = ImageMethods.GetDecoder(GifFilePath, out gifFile) as GifBitmapDecoder; //獲取解碼器
                int Index = 0;
                BitmapSource lastFrame = null;
                foreach (BitmapFrame frame in gifDecoder.Frames)
                {
                    FrameMetadata metadata = ImageMethods.GetFrameMetadata(gifDecoder, gifFile, Index);
                    // MakeFrame draws this frame over lastFrame, so each saved PNG is the full
                    // picture as it would be shown, not just the frame's changed patch.
                    BitmapSource bs = ImageMethods.MakeFrame(size, frame, metadata, lastFrame);
                    // The disposal method decides what the next frame is drawn over: None and
                    // DoNotDispose keep this result; RestoreBackground clears this frame's area,
                    // or starts from nothing when it covered the whole canvas; RestorePrevious
                    // keeps the earlier base.
                    switch (metadata.DisposalMethod)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            lastFrame = bs;
                            break;
                        case FrameDisposalMethod.RestoreBackground:
                            lastFrame = ImageMethods.IsFullFrame(metadata, size) ? null : ImageMethods.ClearArea(bs, metadata);
                            break;
                        case FrameDisposalMethod.RestorePrevious:
                            // Leave lastFrame unchanged
                            break;
                    }

                    // Four-digit names, such as 0007 for frame 7, keep frame files in numeric
                    // order by name up to 9999 frames.
                    string strSaveFileName = Index.ToString("0000");
                    string savefile = Path.Combine(SaveToTempFilePath, strSaveFileName + ".png");
                    using (FileStream stream = new FileStream(savefile, FileMode.Create))
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        // A one-frame PNG encoder writes the composed frame; the using block
                        // closes the file even if encoding throws.
                        encoder.Frames.Add(BitmapFrame.Create(bs));
                        encoder.Save(stream);
                        stream.Close();
                    }

                    if (Index.Equals(0))
                        strFirstPath = savefile;

                    Index++;
                }
            });

            return strFirstPath;
        }

        /// <summary>
        /// 輸入UI資料
        /// </summary>
        /// <param name="GifFilePath"></param>
        /// <param name="SaveToTempFilePath"></param>
        /// <returns></returns>
        async private Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath)
        {
            string strFirstPath = string.Empty;
            await Task.Run(() =>
            {
                GifBitmapDecoder gifDecoder;
                GifFile gifFile;
                gifDecoder = ImageMethods.GetDecoder(GifFilePath, out gifFile) as GifBitmapDecoder; //獲取解碼器
                // All frames share one canvas size so that partial frames land at their offsets
                // inside it.
                System.Drawing.Size size = ImageMethods.GetFullSize(gifDecoder, gifFile);
                int Index = 0;
                BitmapSource lastFrame = null;
                foreach (BitmapFrame frame in gifDecoder.Frames)
                {
                    FrameMetadata metadata = ImageMethods.GetFrameMetadata(gifDecoder, gifFile, Index);
                    BitmapSource bs = ImageMethods.MakeFrame(size, frame, metadata, lastFrame);
                    switch (metadata.DisposalMethod)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            lastFrame = bs;
                            break;
                        case FrameDisposalMethod.RestoreBackground:
                            lastFrame = ImageMethods.IsFullFrame(metadata, size) ? null : ImageMethods.ClearArea(bs, metadata);
                            break;
                        case FrameDisposalMethod.RestorePrevious:
                            // Leave lastFrame unchanged
                            break;
                    }

                    string strSaveFileName = null;
                    // Pads the index to three digits: 7 becomes "007", 42 becomes "042", and 123
                    // stays "123".
                    if (Index.ToString().Length == 1)
                        strSaveFileName = "00" + Index;
                    else if (Index.ToString().Length == 2)
                        strSaveFileName = "0" + Index;
                    else
                        strSaveFileName = Index.ToString();

                    string savefile = Path.Combine(SaveToTempFilePath, strSaveFileName + ".png");
                    using (FileStream stream = new FileStream(savefile, FileMode.Create))
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(bs));
                        encoder.Save(stream);
                        stream.Close();
                    }

                    if (Index.Equals(0))
                        strFirstPath = savefile;

                    Index++;
                }

                //判斷gif數量
                String[] files = Directory.GetFiles(SaveToTempFilePath);
                if (files.Length > 0)
                {
                    strFirstPath = files[0];
                }
            });

            return strFirstPath;
        }

        /// <summary>
        /// For each path it crops the given rectangle, overwrites the same file as a PNG, and then
        /// stretches that file in place to resizeWidth×resizeHeigh. It returns the first path.
        /// </summary>
        async private Task<string> CropImageAndSaveAsync(
                                   string[] FilesPath, int X, int Y, int Width, int Height, System.Drawing.Color BackColor, int resizeWidth, int resizeHeigh)
        {

            await Task.Run(() =>
            {
                //加载图片            
                for (int i = 0; i < FilesPath.Length; i++)
                {
                    // Image.FromFile locks the file, so the bitmap is disposed below before the
                    // same path is reopened with FileMode.Create.
                    System.Drawing.Bitmap Bitmap_Img = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilesPath[i]);
                    //定义裁剪          
                    System.Windows.Int32Rect int32Rect = new System.Windows.Int32Rect(X, Y, Width, Height);
                    //实现裁剪           
                    IntPtr hBitmap = Bitmap_Img.GetHbitmap();
                    CroppedBitmap cb = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()), int32Rect);
                    DeleteObject(hBitmap);
                    Bitmap_Img.Dispose();
                    // The cropped pixels replace the original frame file, so later steps find the
                    // crop under the same name.
                    System.IO.Stream stream = new System.IO.FileStream(FilesPath[i], System.IO.FileMode.Create);
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(cb));
                    encoder.Save(stream);
                    stream.Close();
                    stream.Dispose();
                    //PC方向以及旋轉關掉,resize給的資料是旋轉後的方向,因此此行不需要主動判斷
                    ImageResizeAndSave(FilesPath[i], FilesPath[i], resizeWidth, resizeHeigh, BackColor);
                }
            });
            return FilesPath[0];
        }

        /// <summary>
        /// Builds an animated GIF at SaveFilePath from every file in the folder whose name does not
        /// contain "tempfile", which excludes the output itself. Each frame's delay is DelayDatas
        /// at that file's position in the listing.
        /// </summary>
        async public Task SaveTempFileToGifAsync(string Temp_ImageFolderPath, string SaveFilePath,
            int DefaultMilliSec, List<int> DelayDatas)
        {

            await Task.Run(() =>
            {
                using (var gif = AnimatedGif.AnimatedGif.Create(SaveFilePath, DefaultMilliSec, 0))
                {
                    string[] filePaths = Directory.GetFiles(Temp_ImageFolderPath);
                    for (int i = 0; i < filePaths.Length; i++)
                    {
                        if (filePaths[i].IndexOf("tempfile") < 0)
                        {
                            try
                            {
                                // The file is read through a stream that is closed after AddFrame;
                                // a frame that fails to load or add is skipped, and the loop goes
                                // on.
                                FileStream temStream = File.OpenRead(filePaths[i]);
                                Image img = Image.FromStream(temStream);
                                gif.AddFrame(img, delay: DelayDatas[i], quality: GifQuality.Bit4);

                                temStream.Close();
                                temStream.Dispose();
                                img.Dispose();
                            }
                            catch (Exception e) { string ss = e.Message; }

                        }
                    }
                }
            });

        }
        #endregion

        /// <summary>
        /// Crops the area under Crop_Rectangle, with margin and size floored to whole pixels, from
        /// FilePath into SaveFilePath as a PNG, then scales that file in place to width×height.
        /// </summary>
        private void CropImageAndSave(string FilePath, string SaveFilePath,
                                      System.Drawing.Color color, int width, int height)
        {
            //获取图片            
            System.Drawing.Bitmap Bitmap_Img = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilePath);
            //定义裁剪          
            System.Windows.Int32Rect int32Rect = new System.Windows.Int32Rect((int)
                Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                (int)Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                (int)Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                (int)Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)));
            //实现裁剪           
            IntPtr hBitmap = Bitmap_Img.GetHbitmap();
            // Same GDI round trip as in CropImageAndSaveAsync: the handle is deleted once the WPF
            // bitmap exists, and the source Bitmap is disposed to release its file lock.
            CroppedBitmap cb = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()), int32Rect);
            DeleteObject(hBitmap);
            Bitmap_Img.Dispose();

            System.IO.Stream stream = new System.IO.FileStream(SaveFilePath, System.IO.FileMode.Create);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(cb));
            encoder.Save(stream);
            stream.Close();
            stream.Dispose();


            // Reads back the crop just written and overwrites it at the output size.
            ImageResizeAndSave(SaveFilePath, SaveFilePath, width, height, color);
        }

        /// <summary>
        /// Stretches the whole image into a Width×Height bitmap and saves it as a PNG. The target
        /// is 24bpp RGB, so the output has no alpha channel.
        /// </summary>
        private void ImageResizeAndSave(string ImageFilePath, string SaveFilePath,
                                        int Width, int Height, System.Drawing.Color color)
        {
            System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilePath);

            System.Drawing.Bitmap outImg = new System.Drawing.Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(outImg);

            gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // The background is filled with the given colour first; DrawImage then covers the full
            // target rectangle, stretching the source as needed.
            gr.Clear(color);
            gr.DrawImage(bitmap, new System.Drawing.Rectangle(0, 0, outImg.Width, outImg.Height),
                         new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);
            // The source is disposed before the file stream opens, because ImageFilePath and
            // SaveFilePath may be the same file and Image.FromFile holds a lock on it.
            bitmap.Dispose();

            System.IO.Stream stream = new System.IO.FileStream(SaveFilePath, System.IO.FileMode.Create);
            outImg.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Close();
            stream.Dispose();
            outImg.Dispose();

        }

        /// <summary>
        /// Scales an image into ResizeWidth×ResizeHeight and saves it under SaveFileName, which it
        /// returns. The source rectangle starts at X, Y with the full source size; InputImage
        /// passes 0, 0, so the whole image is scaled.
        /// </summary>
        private string ImageResizeAndSave(string ImageFilesPath, int X, int Y, int ResizeWidth, int ResizeHeight, string SaveFileName)
        {
            System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilesPath);
            System.Drawing.Bitmap outImg = new System.Drawing.Bitmap(ResizeWidth, ResizeHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(outImg);

            gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            gr.Clear(System.Drawing.Color.Transparent);
            gr.DrawImage(bitmap, new System.Drawing.Rectangle(0, 0, outImg.Width, outImg.Height),
                         new System.Drawing.Rectangle(X, Y, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);
            bitmap.Dispose();
            System.IO.Stream stream = new System.IO.FileStream(SaveFileName, System.IO.FileMode.Create);
            outImg.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Close();
            stream.Dispose();
            outImg.Dispose();

            return SaveFileName;
        }

        #endregion

        #region 最外層 Event
        #region Rectangle Size Change 
        private void SourceImg_MouseMove(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Does nothing beyond returning while no adorner exists.
        /// </summary>
        private void SourceImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_clp == null)
                return;
        }
        #endregion
        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            this.isMainWindow_mouseenter = true;
        }
        /// <summary>
        /// Leaving the window ends a drag and clears the four edge resize flags; the corner flags
        /// stay set until Crop_Rectangle_MouseUp.
        /// </summary>
        private void MainWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            this.isMainWindow_mouseenter = false;

            this.isleftbuttondown = false;
            this.IsCrop_Rectangle_Resize_Right = false;
            this.IsCrop_Rectangle_Resize_Left = false;
            this.IsCrop_Rectangle_Resize_Bottom = false;
            this.IsCrop_Rectangle_Resize_Top = false;
        }
        #region cropping_rectangle
        /// <summary>
        /// Handles every pointer move over the rectangle. It applies a drag or the one active
        /// resize, updates the cursor from the pointer's hit zone, and finally resizes the
        /// surrounding grid.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isleftbuttondown)
            {
                //mouse position - initial value
                this.Crop_Rectangle_Margin.Left = this.Margin_X_Original + (e.GetPosition(this.br_Source).X - this.Mouse_X);
                this.Crop_Rectangle_Margin.Top = this.Margin_Y_Original + (e.GetPosition(this.br_Source).Y - this.Mouse_Y);

                // Clamps the rectangle inside br_Source: with br_Source 800 wide and a 708-wide
                // rectangle, the left margin is held between 0 and 92.
                if (this.Crop_Rectangle_Margin.Left < 0)
                {
                    this.Crop_Rectangle_Margin.Left = 0;
                }
                else if (this.Crop_Rectangle_Margin.Left > this.br_Source.Width - this.Crop_Rectangle.Width)
                {
                    this.Crop_Rectangle_Margin.Left = this.br_Source.Width - this.Crop_Rectangle.Width;
                }

                if (this.Crop_Rectangle_Margin.Top < 0)
                {
                    this.Crop_Rectangle_Margin.Top = 0;
                }
                else if (this.Crop_Rectangle_Margin.Top > this.br_Source.Height - this.Crop_Rectangle.Height)
                {
                    this.Crop_Rectangle_Margin.Top = this.br_Source.Height - this.Crop_Rectangle.Height;
                }

                this.Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }

            // Only one resize flag can be set per press, so at most one of these helpers runs per
            // move.
            if (this.IsCrop_Rectangle_Resize_Right)
            {
                Resize_Crop_Rectangle_Right(e);
            }

            if (this.IsCrop_Rectangle_Resize_Left)
            {
                Resize_Crop_Rectangle_Left(e);
            }

            if (this.IsCrop_Rectangle_Resize_Top)
            {
                Resize_Crop_Rectangle_Top(e);
            }

            if (this.IsCrop_Rectangle_Resize_Bottom)
            {
                Resize_Crop_Rectangle_Bottom(e);
            }

            if (this.IsCrop_Rectangle_Resize_RightBottom)
            {
                Resize_Crop_Rectangle_RightBottom(e);
            }

            if (this.IsCrop_Rectangle_Resize_RightTop)
            {
                Resize_Crop_Rectangle_RightTop(e);
            }

            if (this.IsCrop_Rectangle_Resize_LeftBottom)
            {
                Resize_Crop_Rectangle_LeftBottom(e);
            }

            if (this.IsCrop_Rectangle_Resize_LeftTop)
            {
                Resize_Crop_Rectangle_LeftTop(e);
            }

            //in crop range
            if (this.ismouseenter)
            {
                // The hit zones are bands as wide as StrokeThickness along each edge. Corners are
                // tested first, with top-left and bottom-right giving SizeNWSE, then bottom-left
                // and top-right giving SizeNESW, then the left and right bands, then the top and
                // bottom bands. The interior gives SizeAll, matching the tests in
                // Crop_Rectangle_MouseDown.
                if (e.GetPosition(this.Crop_Rectangle).X >= 0 && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.StrokeThickness && (e.GetPosition(this.Crop_Rectangle).Y >= 0 && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.StrokeThickness) || e.GetPosition(this.Crop_Rectangle).X >= this.Crop_Rectangle.Width - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.Width && e.GetPosition(this.Crop_Rectangle).Y >= this.Crop_Rectangle.Height - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.Height)
                {
                    this.Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                }
                else if (e.GetPosition(this.Crop_Rectangle).X >= 0 && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.StrokeThickness && (e.GetPosition(this.Crop_Rectangle).Y >= this.Crop_Rectangle.Height - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.Height) || e.GetPosition(this.Crop_Rectangle).Y >= 0 && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X >= this.Crop_Rectangle.Width - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.Width)
                {
                    this.Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNESW;
                }
                else if (e.GetPosition(this.Crop_Rectangle).X >= 0 && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.StrokeThickness || e.GetPosition(this.Crop_Rectangle).X >= this.Crop_Rectangle.Width - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.Width)
                {
                    this.Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeWE;
                }
                else if (e.GetPosition(this.Crop_Rectangle).Y >= 0 && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.StrokeThickness || e.GetPosition(this.Crop_Rectangle).Y >= this.Crop_Rectangle.Height - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.Height)
                {
                    this.Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else
                {
                    this.Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeAll;
                }
            }

            // Runs on every move, even with no button pressed, keeping the surrounding grid in
            // step with the rectangle.
            Crop_Rectangle_Transform();
        }
        /// <summary>
        /// Releasing the button ends any drag or resize by clearing every flag.
        /// </summary>
        private void Crop_Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.isleftbuttondown = false;
            this.IsCrop_Rectangle_Resize_Right = false;
            this.IsCrop_Rectangle_Resize_Left = false;
            this.IsCrop_Rectangle_Resize_Bottom = false;
            this.IsCrop_Rectangle_Resize_Top = false;

            this.IsCrop_Rectangle_Resize_RightTop = false;
            this.IsCrop_Rectangle_Resize_LeftTop = false;
            this.IsCrop_Rectangle_Resize_LeftBottom = false;
            this.IsCrop_Rectangle_Resize_RightBottom = false;
        }
        /// <summary>
        /// Picks one action from where the press lands, using the same stroke-width zones as the
        /// cursor logic. Corners are tested before edges, so a point that lies in both a corner and
        /// an edge band counts as the corner.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //LeftTop
            if (e.GetPosition(this.Crop_Rectangle).X >= 0 && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y >= 0 && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.StrokeThickness)
            {
                this.IsCrop_Rectangle_Resize_LeftTop = true;
            }
            //RightBottom
            else if (e.GetPosition(this.Crop_Rectangle).X >= this.Crop_Rectangle.Width - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.Width && e.GetPosition(this.Crop_Rectangle).Y >= this.Crop_Rectangle.Height - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.Height)
            {
                this.IsCrop_Rectangle_Resize_RightBottom = true;
            }
            //LeftBottom
            else if (e.GetPosition(this.Crop_Rectangle).X >= 0 && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y >= this.Crop_Rectangle.Height - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.Height)
            {
                this.IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            //RightTop
            else if (e.GetPosition(this.Crop_Rectangle).Y >= 0 && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X >= this.Crop_Rectangle.Width - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.Width)
            {
                this.IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if (e.GetPosition(this.Crop_Rectangle).X >= 0 && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.StrokeThickness)
            {
                this.IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(this.Crop_Rectangle).X >= this.Crop_Rectangle.Width - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).X <= this.Crop_Rectangle.Width)
            {
                this.IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(this.Crop_Rectangle).Y >= 0 && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.StrokeThickness)
            {
                this.IsCrop_Rectangle_Resize_Top = true;
            }
            else if (e.GetPosition(this.Crop_Rectangle).Y >= this.Crop_Rectangle.Height - this.Crop_Rectangle.StrokeThickness && e.GetPosition(this.Crop_Rectangle).Y <= this.Crop_Rectangle.Height)
            {
                this.IsCrop_Rectangle_Resize_Bottom = true;
            }
            else
            {
                this.isleftbuttondown = true;
            }

            //mouse initial position
            this.Mouse_X = e.GetPosition(this.br_Source).X;
            this.Mouse_Y = e.GetPosition(this.br_Source).Y;
            this.Margin_X_Original = this.Crop_Rectangle.Margin.Left;
            this.Margin_Y_Original = this.Crop_Rectangle.Margin.Top;
            this.Crop_Rectangle_Original_Width = this.Crop_Rectangle.Width;
            this.Crop_Rectangle_Original_Height = this.Crop_Rectangle.Height;
        }
        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            this.ismouseenter = true;
        }
        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ismouseenter = false;
        }

        /// <summary>
        /// Sizes the grid's first and third columns and rows to the space left of, above, right of
        /// and below the rectangle. For br_Source 800 wide, a left margin of 46 and a width of 708,
        /// the right column gets 800 − 754 = 46.
        /// </summary>
        private void Crop_Rectangle_Transform()
        {
            try
            {
                this.CropRange_Width_0.Width = new GridLength(this.Crop_Rectangle.Margin.Left);
                this.CropRange_Height_0.Height = new GridLength(this.Crop_Rectangle.Margin.Top);

                this.CropRange_Width_2.Width = new GridLength(this.br_Source.Width - (this.Crop_Rectangle.Margin.Left + this.Crop_Rectangle.Width));
                this.CropRange_Height_2.Height = new GridLength(this.br_Source.Height - (this.Crop_Rectangle.Margin.Top + this.Crop_Rectangle.Height));

                //------------------

                this.CropRange_Width_0.Width = new GridLength(this.Crop_Rectangle.Margin.Left);
                this.CropRange_Height_0.Height = new GridLength(this.Crop_Rectangle.Margin.Top);

                this.CropRange_Width_2.Width = new GridLength(this.br_Source.Width - (this.Crop_Rectangle.Margin.Left + this.Crop_Rectangle.Width));
                this.CropRange_Height_2.Height = new GridLength(this.br_Source.Height - (this.Crop_Rectangle.Margin.Top + this.Crop_Rectangle.Height));
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Right-edge resize: width = width at press + horizontal travel, and height follows the
        /// ratio, so dragging a 400-wide rectangle by +100 in landscape gives 500×375.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle.Width = this.Crop_Rectangle_Original_Width + (e.GetPosition(this.br_Source).X - this.Mouse_X);
                this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);

                // First caps the height to the space below the top margin, recomputing the width,
                // then caps the width to the space right of the left margin.
                if (this.Crop_Rectangle.Height > this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                {
                    this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                    this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                }

                if (this.Crop_Rectangle.Width > this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                {
                    this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                    this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                }
                else if (this.Crop_Rectangle.Width < (this.crop_width_ratio / 10))
                {
                    this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                    this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                }
            }
            catch
            {
                // Setting a negative Width throws in WPF, so a drag past the left edge lands here
                // and snaps to the minimum size.
                this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                return;
            }
        }
        /// <summary>
        /// Left-edge resize: the left margin follows the pointer and the width shrinks by the same
        /// travel, so the right edge stays put. The new margin is applied only when the resulting
        /// size passes the checks.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle_Margin.Left = this.Margin_X_Original + (e.GetPosition(this.br_Source).X - this.Mouse_X);
                // At the image's left edge the margin is pinned to 0, and the height is capped to
                // the space below the top margin.
                if (this.Crop_Rectangle_Margin.Left < 0)
                {
                    this.Crop_Rectangle_Margin.Left = 0;
                    if (this.Crop_Rectangle.Height >= this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                    {
                        this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                        this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                    }
                    else if (this.Crop_Rectangle.Height < this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                    {
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        // Width at press minus horizontal travel: moving left by 50 from a
                        // 400-wide rectangle gives 450.
                        this.Crop_Rectangle.Width = this.Crop_Rectangle_Original_Width - (e.GetPosition(this.br_Source).X - this.Mouse_X);
                        this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);

                        if (this.Crop_Rectangle.Height > this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                        {
                            this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                            this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                        }
                        else if (this.Crop_Rectangle.Width < this.crop_width_ratio / 10)
                        {
                            this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                            this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        }
                        else
                        {
                            this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        // A negative width lands here. The rectangle takes the minimum size with
                        // its right edge kept at the press position: left 100, width 400 and
                        // minimum 32 give a left margin of 468.
                        this.Crop_Rectangle_Margin.Left = this.Crop_Rectangle_Original_Width + this.Margin_X_Original - (this.crop_width_ratio / 10);
                        this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                        this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }

                }
            }
            catch { return; }
        }
        /// <summary>
        /// Bottom-edge resize: height = height at press + vertical travel, and width follows the
        /// ratio; it is then capped by the space below and to the right, with the same minimum as
        /// the right edge.
        /// </summary>
        private void Resize_Crop_Rectangle_Bottom(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle.Height = this.Crop_Rectangle_Original_Height + (e.GetPosition(this.br_Source).Y - this.Mouse_Y);
                this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);

                if (this.Crop_Rectangle.Height > this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                {
                    this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                    this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                }

                if (this.Crop_Rectangle.Width > this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                {
                    this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                    this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                }
                else if (this.Crop_Rectangle.Width < (this.crop_width_ratio / 10))
                {
                    this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                    this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                }
            }
            catch
            {
                this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                return;
            }
        }
        /// <summary>
        /// Top-edge resize, the vertical counterpart of the left edge: the top margin follows the
        /// pointer and the height shrinks by the same travel, keeping the bottom edge fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle_Margin.Top = this.Margin_Y_Original + (e.GetPosition(this.br_Source).Y - this.Mouse_Y);

                if (this.Crop_Rectangle_Margin.Top < 0)
                {
                    this.Crop_Rectangle_Margin.Top = 0;
                    // At the image's top edge the margin is pinned to 0, and the width is capped
                    // to the space right of the left margin.
                    if (this.Crop_Rectangle.Width >= this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                    {
                        this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                        this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                    }
                    else if (this.Crop_Rectangle.Width < this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                    {
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        this.Crop_Rectangle.Height = this.Crop_Rectangle_Original_Height - (e.GetPosition(this.br_Source).Y - this.Mouse_Y);
                        this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);

                        if (this.Crop_Rectangle.Width > this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                        {
                            this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                            this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                        }
                        else if (this.Crop_Rectangle.Height < this.crop_height_ratio / 10)
                        {
                            this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                            this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        }
                        else
                        {
                            this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                        this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        // A negative height lands here. The rectangle takes the minimum size with
                        // its bottom edge kept at the press position: top 50, height 300 and
                        // minimum 24 give a top margin of 326.
                        this.Crop_Rectangle_Margin.Top = this.Crop_Rectangle_Original_Height + this.Margin_Y_Original - (this.crop_height_ratio / 10);
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }
                }
            }
            catch { return; }
        }
        /// <summary>
        /// Bottom-right corner behaves like the right edge: only horizontal travel drives the size,
        /// and height follows the ratio. On an exception the rectangle is left as it was.
        /// </summary>
        private void Resize_Crop_Rectangle_RightBottom(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle.Width = this.Crop_Rectangle_Original_Width + (e.GetPosition(this.br_Source).X - this.Mouse_X);
                this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);

                if (this.Crop_Rectangle.Height > this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                {
                    this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                    this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                }

                if (this.Crop_Rectangle.Width > this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                {
                    this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                    this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                }
                else if (this.Crop_Rectangle.Width < (this.crop_width_ratio / 10))
                {
                    this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                    this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                }
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Top-right corner behaves like the top edge: only vertical travel drives the size, and
        /// the bottom edge stays fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle_Margin.Top = this.Margin_Y_Original + (e.GetPosition(this.br_Source).Y - this.Mouse_Y);

                if (this.Crop_Rectangle_Margin.Top < 0)
                {
                    this.Crop_Rectangle_Margin.Top = 0;
                    if (this.Crop_Rectangle.Width >= this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                    {
                        this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                        this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                    }
                    else if (this.Crop_Rectangle.Width < this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                    {
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        this.Crop_Rectangle.Height = this.Crop_Rectangle_Original_Height - (e.GetPosition(this.br_Source).Y - this.Mouse_Y);
                        this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);

                        if (this.Crop_Rectangle.Width > this.br_Source.Width - this.Crop_Rectangle.Margin.Left)
                        {
                            this.Crop_Rectangle.Width = this.br_Source.Width - this.Crop_Rectangle.Margin.Left;
                            this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);
                        }
                        else if (this.Crop_Rectangle.Height < this.crop_height_ratio / 10)
                        {
                            this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                            this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        }
                        else
                        {
                            this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                        this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        this.Crop_Rectangle_Margin.Top = this.Crop_Rectangle_Original_Height + this.Margin_Y_Original - (this.crop_height_ratio / 10);
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }
                }
            }
            catch { return; }
        }
        /// <summary>
        /// Bottom-left corner behaves like the left edge: only horizontal travel drives the size,
        /// and the right edge stays fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle_Margin.Left = this.Margin_X_Original + (e.GetPosition(this.br_Source).X - this.Mouse_X);
                if (this.Crop_Rectangle_Margin.Left < 0)
                {
                    this.Crop_Rectangle_Margin.Left = 0;
                    if (this.Crop_Rectangle.Height >= this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                    {
                        this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                        this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                    }
                    else if (this.Crop_Rectangle.Height < this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                    {
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        this.Crop_Rectangle.Width = this.Crop_Rectangle_Original_Width - (e.GetPosition(this.br_Source).X - this.Mouse_X);
                        this.Crop_Rectangle.Height = this.Crop_Rectangle.Width * (this.crop_height_ratio / this.crop_width_ratio);

                        if (this.Crop_Rectangle.Height > this.br_Source.Height - this.Crop_Rectangle.Margin.Top)
                        {
                            this.Crop_Rectangle.Height = this.br_Source.Height - this.Crop_Rectangle.Margin.Top;
                            this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);
                        }
                        else if (this.Crop_Rectangle.Width < this.crop_width_ratio / 10)
                        {
                            this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                            this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        }
                        else
                        {
                            this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        this.Crop_Rectangle_Margin.Left = this.Crop_Rectangle_Original_Width + this.Margin_X_Original - (this.crop_width_ratio / 10);
                        this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                        this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                    }

                }
            }
            catch { return; }
        }
        /// <summary>
        /// Top-left corner: vertical travel moves the top, and the left margin moves by the same
        /// travel times width/height. In landscape, dragging down 30 moves the left margin by 40
        /// and shrinks the rectangle by 40×30, keeping the bottom-right corner fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                this.Crop_Rectangle_Margin.Top = this.Margin_Y_Original + (e.GetPosition(this.br_Source).Y - this.Mouse_Y);
                this.Crop_Rectangle_Margin.Left = this.Margin_X_Original + ((e.GetPosition(this.br_Source).Y - this.Mouse_Y) * (this.crop_width_ratio / this.crop_height_ratio));

                // When either new margin would be negative, only the stored margin is clamped, and
                // the rectangle itself keeps its previous position and size for this move.
                if (this.Crop_Rectangle_Margin.Top < 0)
                {
                    this.Crop_Rectangle_Margin.Top = 0;
                }
                else if (this.Crop_Rectangle_Margin.Left < 0)
                {
                    this.Crop_Rectangle_Margin.Left = 0;
                }
                else
                {
                    try
                    {
                        this.Crop_Rectangle.Height = this.Crop_Rectangle_Original_Height - (e.GetPosition(this.br_Source).Y - this.Mouse_Y);
                        this.Crop_Rectangle.Width = this.Crop_Rectangle.Height * (this.crop_width_ratio / this.crop_height_ratio);

                        // Below the minimum height the size snaps to one tenth of the ratio sides,
                        // and the margin is not applied.
                        if (this.Crop_Rectangle.Height < this.crop_height_ratio / 10)
                        {
                            this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                            this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                        }
                        else
                        {
                            this.Crop_Rectangle.Margin = this.Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        this.Crop_Rectangle.Width = this.crop_width_ratio / 10;
                        this.Crop_Rectangle.Height = this.crop_height_ratio / 10;
                    }
                }
            }
            catch { return; }
        }
        #endregion
        #endregion

        #endregion

        #region Function Method
        #region Cropping_Event


        /// <summary>
        /// Replaces any adorner on the current element, then places a CroppingAdorner over fel with
        /// a starting rectangle of Width×Heigh at 0,0, and subscribes to its CropChanged event.
        /// </summary>
        void AddCropToElement(FrameworkElement fel, double Width, double Heigh)
        {
            if (_felCur != null)
                RemoveCropFromCur();

            Rect rct = new Rect(0, 0, Width, Heigh);
            AdornerLayer AL_Adorner = AdornerLayer.GetAdornerLayer(fel);
            _clp = new CroppingAdorner(fel, rct);
            // The adorner is added to fel's own adorner layer, and RemoveCropFromCur later removes
            // it from the same layer through _felCur.
            AL_Adorner.Add(_clp);
            _clp.CropChanged += new RoutedEventHandler(CropChanged);
            _felCur = fel;
        }

        void CropChanged(object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
        }

        /// <summary>
        /// Reads the adorner's ClippingRectangle when an adorner exists.
        /// </summary>
        void RefreshCropImage()
        {
            if (_clp != null)
            {
                Rect rctCrop = _clp.ClippingRectangle;
            }
        }

        /// <summary>
        /// Removes _clp from the layer of _felCur; both fields keep their references until
        /// AddCropToElement replaces them.
        /// </summary>
        void RemoveCropFromCur()
        {
            AdornerLayer.GetAdornerLayer(_felCur).Remove(_clp);
        }

        #endregion
        #endregion
    }
}
