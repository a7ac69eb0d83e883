/*
 * Lets the user choose a crop region over a still image or an animated GIF and produces a cropped
 * copy scaled to 320×240 or 240×320, depending on the direction read from the main window.
 * InputImage must run first. For a GIF it splits the file into numbered PNG frames in a scratch
 * folder and records their delays; for a still image it keeps the path, downscaling into that
 * folder when the image is too large. It then sizes br_Source to the image and centers
 * Crop_Rectangle at the target aspect ratio. The Crop_Rectangle mouse handlers move or resize the
 * rectangle inside br_Source from a snapshot taken at mouse-down, and Crop_Rectangle_Transform
 * resizes the grid tracks around it. Button_OK_Click crops the still image or each frame, rebuilds
 * the GIF if needed, hands the file to the main window and empties the scratch folder, while an
 * empty strTempImagePath is the shared signal that the input was a GIF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.Drawing;
using Button = System.Windows.Controls.Button;
using Color = System.Drawing.Color;
using Image = System.Windows.Controls.Image;
using System.Windows.Media.Animation;

namespace UC_Coreliquid
{
    /// <summary>
    /// UC_Panel_ImageEditor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ImageEditor : UserControl
    {
        /// <summary>
        /// Adorner installed by AddCropToElement over the element held in _felCur; RefreshCropImage
        /// reads its ClippingRectangle and RemoveCropFromCur detaches it from the adorner layer.
        /// </summary>
        private CroppingAdorner _clp;
        private FrameworkElement _felCur;

        // 裁切大小
        private double crop_height_ratio = 240;
        /// <summary>
        /// Target aspect pair for the crop: InputImage sets 320 by 240 in landscape and 240 by 320
        /// in portrait, and the resize handlers keep Crop_Rectangle at this width-to-height ratio.
        /// A tenth of each value is the smallest size a resize produces, 32×24 in landscape or
        /// 24×32 in portrait.
        /// </summary>
        private double crop_width_ratio = 320;
        /// <summary>
        /// Upper bounds for a still image shown in the editor; InputImage scales larger images down
        /// to fit inside them. As private fields of a UserControl they hide the inherited MaxWidth
        /// and MaxHeight layout properties, so reads of these names inside this class get these
        /// integers.
        /// </summary>
        private int MaxWidth = 1594;
        private int MaxHeight = 760;
        private double tempX;
        private double tempY;
        private double ImageWidth;
        private double ImageHeigh;
        private double MouseX = new double();
        private double MouseY = new double();
        private double Margin_X = new double();
        private double Margin_Y = new double();
        /// <summary>
        /// Drag modes: Crop_Rectangle_MouseDown sets one per press according to where the pointer
        /// lands, Crop_Rectangle_MouseMove runs the matching resize, and Crop_Rectangle_MouseUp
        /// clears them.
        /// </summary>
        private bool IsCrop_Rectangle_Resize_RightTop;
        private bool IsCrop_Rectangle_Resize_LeftTop;
        private bool IsCrop_Rectangle_Resize_LeftBottom;
        private bool IsCrop_Rectangle_Resize_RightBottom;
        private Thickness Crop_Rectangle_Margin = new Thickness();
        private bool IsCrop_Rectangle_Resize_Right;
        private bool IsCrop_Rectangle_Resize_Left;
        private bool IsCrop_Rectangle_Resize_Top;
        private bool IsCrop_Rectangle_Resize_Bottom;
        /// <summary>
        /// isleftbuttondown is the move mode, set when a press lands inside the rectangle away from
        /// its edge bands; ismouseenter gates the cursor updates to while the pointer is over the
        /// rectangle.
        /// </summary>
        private bool isleftbuttondown;
        private bool ismouseenter;
        private bool isMainWindow_mouseenter;

        /// <summary>
        /// Snapshot taken in Crop_Rectangle_MouseDown: pointer position relative to br_Source plus
        /// the rectangle's margin and size at that moment. Moves and resizes compute from the total
        /// pointer offset since the press, not the offset since the last event, so a clamped step
        /// does not build up error over many events.
        /// </summary>
        private double Mouse_X = new double();
        private double Mouse_Y = new double();
        private double Margin_X_Original = new double();
        private double Margin_Y_Original = new double();
        private double Crop_Rectangle_Original_Width = new double();
        private double Crop_Rectangle_Original_Height = new double();
        private double tempImageWidth = new double();
        private double tempImageHeight = new double();
        /// <summary>
        /// Per-frame delays in milliseconds from GetGifMetadataDelay, one entry per decoded frame;
        /// SaveTempFileToGifAsync reads them by position when rebuilding the GIF. A null result
        /// from that method is how InputImage detects a file that did not yield a GIF decoder.
        /// </summary>
        private List<int> delayDatas;
        /// <summary>
        /// Path of the still image to crop, either the original file or the downscaled copy in the
        /// scratch folder. InputImage resets it to empty before loading and leaves it empty for a
        /// GIF, which is the test Button_OK_Click uses to take the GIF branch.
        /// </summary>
        private string strTempImagePath = "";
        /// <summary>
        /// Path of the first extracted GIF frame; when it is set, InputImage shows that frame in
        /// sourceImg instead of a still image.
        /// </summary>
        private string strTempFirstGifPath = "";
        /// <summary>
        /// Scratch folder under the root of the drive holding Environment.SystemDirectory, such as
        /// C:\. It holds the extracted frames, the downscaled still image and the output file; OK
        /// and Cancel try to delete each file directly in it, and the GIF code treats its file
        /// listing as the frame list.
        /// </summary>
        private string tempImageFilePath = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\";

        /// <summary>
        /// Mode string received by InputImage and passed unchanged to the main window's
        /// AddImageToUI together with the result file.
        /// </summary>
        private string functionMode = "";
        /// <summary>
        /// Spinner animation for LCD_Loading, built in the constructor and started and stopped
        /// around the OK processing.
        /// </summary>
        public Storyboard story = new Storyboard();

        /// <summary>
        /// Frees the GDI bitmap handle returned by Bitmap.GetHbitmap; the crop methods call it once
        /// WPF has built its BitmapSource from that handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public UC_Panel_ImageEditor()
        {
            InitializeComponent();
            // Turns LCD_Loading through 3600 degrees in 20 seconds, ten full turns at 180 degrees
            // per second, repeated forever. The RotateTransform is assigned before the storyboard
            // targets "RenderTransform.Angle" so that the property path has an object to resolve
            // against when the storyboard begins.
            var spin = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            var rotateTransform = new RotateTransform();
            LCD_Loading.RenderTransform = rotateTransform;
            Storyboard.SetTarget(spin, LCD_Loading);
            Storyboard.SetTargetProperty(spin, new PropertyPath("RenderTransform.Angle"));
            spin.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(spin);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Directory.GetFiles lists files only, not subfolders, and throws if the folder does
            // not exist. Each delete has its own try, so a file that cannot be removed is left
            // behind without stopping the rest.
            var tempFilePath = Directory.GetFiles(tempImageFilePath);
            for (int i = 0; i < tempFilePath.Length; i++)
            {
                try
                {
                    if (File.Exists(tempFilePath[i]))
                    {
                        File.Delete(tempFilePath[i]);
                    }
                }
                catch
                {

                }
            }
            // Clears the preview before the editor grid is collapsed, so a later InputImage starts
            // from an empty image control.
            sourceImg.Source = null;
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.gridEditImage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Produces the cropped result. Direction 1 or 3 selects a 320×240 output and anything else
        /// 240×320. An empty strTempImagePath selects the GIF branch, which crops each file in the
        /// scratch folder on a worker thread and reassembles them; a still image is cropped to a
        /// PNG on the UI thread. The output file is handed to the main window, then deleted
        /// together with the rest of the scratch folder.
        /// </summary>
        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            // The output is written into the scratch folder as "tempfile" plus an extension;
            // SaveTempFileToGifAsync skips any path containing "tempfile", so the GIF being
            // written is not read back as one of its own frames.
            String filename = tempImageFilePath + "tempfile";
            int CurrentDirection = 0;
            if (DataCenter.main_window_s != null)
            {
                CurrentDirection = DataCenter.main_window_s.Panel_DirectionSetting.CurrentDirection;
            }
            if (CurrentDirection == 1 || CurrentDirection == 3)
            {
                //横向
                if (string.IsNullOrEmpty(this.strTempImagePath))
                {
                    //Gif裁切
                    try
                    {
                        filename = filename + ".gif";
                        var FilesPath = Directory.GetFiles(this.tempImageFilePath);
                        // The crop rectangle comes straight from Crop_Rectangle's margin and size,
                        // floored to whole pixels, which treats br_Source units as image pixels
                        // because InputImage sized br_Source to the image. For example, a
                        // rectangle at left 549.67, top 0, size 494.67×371 crops columns 549 to
                        // 1042 and rows 0 to 370 before scaling to 320×240.
                        string result = await CropImageAndSaveAsync(FilesPath, Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)), Color.Transparent, 320, 240);
                        // Rebuilds the animation from the cropped frames, with a 100 ms default
                        // delay and the per-frame delays recorded at load time.
                        await SaveTempFileToGifAsync(this.tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch
                    {
                        // A failure in cropping or encoding stops the spinner and returns, leaving
                        // the scratch folder and the editor as they are.
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.AddImageToUI("Gif", filename, functionMode);
                    }
                }
                else
                {
                    //圖片裁切
                    filename = filename + ".png";
                    // Crops strTempImagePath into a PNG at the output path and scales it to
                    // 320×240 on the UI thread.
                    this.CropImageAndSave(strTempImagePath, filename, Color.Transparent, 320, 240);
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.AddImageToUI("Image", filename, functionMode);
                    }
                }
            }
            else
            {
                //直向
                if (string.IsNullOrEmpty(this.strTempImagePath))
                {
                    //Gif裁切
                    try
                    {
                        filename = filename + ".gif";
                        var FilesPath = Directory.GetFiles(this.tempImageFilePath);
                        // Same steps as the landscape branch, with the frames scaled to 240 wide
                        // and 320 high.
                        string result = await CropImageAndSaveAsync(FilesPath, Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)), Color.Transparent, 240, 320);
                        await this.SaveTempFileToGifAsync(this.tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch (Exception)
                    {
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.AddImageToUI("Gif", filename, functionMode);
                    }
                }
                else
                {
                    //圖片裁切
                    filename = filename + ".png";
                    this.CropImageAndSave(strTempImagePath, filename, Color.Transparent, 240, 320);
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.AddImageToUI("Image", filename, functionMode);
                    }
                }
            }
            // The output file is deleted right after AddImageToUI returns, so the main window must
            // have taken what it needs from the file by then. The loop below then clears the
            // extracted frames and any downscaled still image.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            var tempFilePath = Directory.GetFiles(tempImageFilePath);
            for (int i = 0; i < tempFilePath.Length; i++)
            {
                try
                {
                    if (File.Exists(tempFilePath[i]))
                    {
                        File.Delete(tempFilePath[i]);
                    }
                }
                catch
                {

                }
            }
            sourceImg.Source = null;
            Canvas_Loading.Visibility = Visibility.Collapsed;
            story.Stop();
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.gridEditImage.Visibility = Visibility.Collapsed;
            }

            // Asks the main UI, through DataCenter, to hide the pop-up mask once the editor grid
            // is collapsed.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Loads a file into the editor and prepares the crop. The image size is read first. A GIF
        /// is then checked by reading its frame delays and split into PNG frames, while a still
        /// image is downscaled if it exceeds MaxWidth by MaxHeight. br_Source takes the resulting
        /// size, and Crop_Rectangle becomes the largest centered rectangle of the target ratio that
        /// fits. On a GIF failure it reports an error and returns before any layout change.
        /// </summary>
        public async void InputImage(string file, string _functionMode)
        {
            functionMode = _functionMode;

            // The image is opened only to read its dimensions and is disposed at once, so the file
            // is not held open while later steps reopen it. A file that cannot be read as an image
            // throws here, before any state is reset.
            System.Drawing.Image image = System.Drawing.Image.FromFile(file);
            int imageWidth = image.Width;
            int imageHeight = image.Height;
            bool flag = false;
            image.Dispose();


            // Both paths are cleared so that the one set below alone decides which file is
            // displayed and which branch Button_OK_Click takes.
            strTempFirstGifPath = "";
            strTempImagePath = "";
            string strImagePath;

            double imageX = 0;
            double imageY = 0;
            int CurrentDirection = 0;
            if (DataCenter.main_window_s != null)
            {
                CurrentDirection = DataCenter.main_window_s.Panel_DirectionSetting.CurrentDirection;
            }
            // Direction 1 or 3 is landscape with a 320:240 crop; any other value, including 0 when
            // no main window exists, is portrait with 240:320.
            if (CurrentDirection == 1 || CurrentDirection == 3)
            {
                //横向
                if (file.ToLower().Contains(".gif"))
                {
                    // Delays are read first. A null list means no GIF decoder was obtained, and
                    // the code then resets the main window's loading state, re-enables OK and
                    // shows a message instead of continuing. DataCenter.bOpenFileSta selects the
                    // second message resource and also logs the error.
                    this.delayDatas = this.GetGifMetadataDelay(file);
                    if (this.delayDatas == null)
                    {
                        String strEdit = this.TryFindResource("CoreliquidStringGIFCorrupted") as String;

                        if (DataCenter.bOpenFileSta == true)
                        {
                            strEdit = this.TryFindResource("CoreliquidStringGIFCheckFormat") as String;
                            DataCenter.Print("[Error] Please check the GIF format.");
                        }

                        if (DataCenter.main_window_s != null)
                        {
                            DataCenter.main_window_s.bUploadGifFail = true;
                            DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Collapsed;
                            DataCenter.main_window_s.story.Stop();
                            DataCenter.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
                            DataCenter.main_window_s.gr_MessageBox.Visibility = Visibility.Visible;
                            DataCenter.main_window_s.PopMessage.Visibility = Visibility.Visible;
                            DataCenter.main_window_s.PopMessage.tb_Message.Text = strEdit;
                        }

                        return;
                    }
                    strImagePath = file;
                    // Frames are decoded on a worker thread and written as numbered PNGs into the
                    // scratch folder; the returned path is the preview shown after layout. An
                    // empty result means no file was found in the folder after extraction.
                    strTempFirstGifPath = await this.GifImageProcessAsync(strImagePath, Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\");
                    if (string.IsNullOrEmpty(strTempFirstGifPath))
                    {
                        MessageBox.Show("File format error");
                        return;
                    }
                }
                else
                {
                    // A still image larger than 1594×760 is scaled uniformly to fit inside that
                    // size, keeping its aspect ratio; for example, 3000×700 becomes 1594×371.
                    if (imageWidth > MaxWidth || imageHeight > MaxHeight)
                    {
                        double scale = Math.Min((double)MaxWidth / imageWidth, (double)MaxHeight / imageHeight);
                        imageWidth = Math.Max(1, (int)(imageWidth * scale));
                        imageHeight = Math.Max(1, (int)(imageHeight * scale));
                        flag = true;
                    }
                    // When scaling is needed the copy is written to resizeImage.png in the scratch
                    // folder, where the OK and Cancel cleanup removes it; an image within bounds
                    // is used from its own location without copying.
                    String strTempFile = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\resizeImage.png";
                    if (flag)
                    {
                        this.strTempImagePath = this.ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, strTempFile);
                    }
                    else
                    {
                        strTempImagePath = file;
                    }
                }

                // br_Source is sized in image pixels, which the crop code later relies on when it
                // reads Crop_Rectangle's margin and size as pixel coordinates.
                br_Source.Width = imageWidth;
                br_Source.Height = imageHeight;
                crop_width_ratio = 320;
                crop_height_ratio = 240;
                // Picks the largest 4:3 rectangle that fits. If width × 0.75 is at least the
                // height, the image is relatively wide and the rectangle takes the full height;
                // otherwise it takes the full width. For 1594×371, 1195.5 ≥ 371 gives 494.67×371;
                // for 200×600, 150 < 600 gives 200×150.
                if (imageWidth * (crop_height_ratio / (crop_width_ratio)) >= imageHeight)
                {
                    Crop_Rectangle.Height = br_Source.Height;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / (crop_height_ratio));
                }
                else
                {
                    Crop_Rectangle.Width = br_Source.Width;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / (crop_width_ratio));
                }
                tempImageWidth = imageWidth;
                tempImageHeight = imageHeight;
                // imageWidth and imageHeight are integers, so halving them truncates: for 1594×371
                // the left is 797 − 247.33 = 549.67 and the top is 185 − 185.5 = −0.5, which the
                // clamp below turns into 0.
                imageX = imageWidth / 2 - (Crop_Rectangle.Width / 2);
                imageY = imageHeight / 2 - (Crop_Rectangle.Height / 2);
                Crop_Rectangle_Margin.Left = imageX < 0 ? 0 : imageX;
                Crop_Rectangle_Margin.Top = imageY < 0 ? 0 : imageY;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                // The four grid tracks around the rectangle start at zero;
                // Crop_Rectangle_Transform gives them their sizes on the first mouse move over the
                // rectangle.
                CropRange_Width_0.Width = new GridLength(0);
                CropRange_Height_0.Height = new GridLength(0);
                CropRange_Width_2.Width = new GridLength(0);
                CropRange_Height_2.Height = new GridLength(0);
                // Records the output size for this orientation.
                ImageWidth = 320;
                ImageHeigh = 240;
            }
            else
            {
                //直向
                if (file.ToLower().Contains(".gif"))
                {
                    this.delayDatas = this.GetGifMetadataDelay(file);
                    if (this.delayDatas == null)
                    {
                        String strEdit = this.TryFindResource("CoreliquidStringGIFCorrupted") as String;

                        if (DataCenter.bOpenFileSta == true)
                        {
                            strEdit = this.TryFindResource("CoreliquidStringGIFCheckFormat") as String;
                            DataCenter.Print("[Error] Please check the GIF format.");
                        }

                        if (DataCenter.main_window_s != null)
                        {
                            DataCenter.main_window_s.bUploadGifFail = true;
                            DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Collapsed;
                            DataCenter.main_window_s.story.Stop();
                            DataCenter.main_window_s.ImageEditor.Button_OK.IsEnabled = true;
                            DataCenter.main_window_s.gr_MessageBox.Visibility = Visibility.Visible;
                            DataCenter.main_window_s.PopMessage.Visibility = Visibility.Visible;
                            DataCenter.main_window_s.PopMessage.tb_Message.Text = strEdit;
                        }

                        return;
                    }
                    strImagePath = file;
                    strTempFirstGifPath = await this.GifImageProcessAsync(strImagePath, Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\");
                    if (string.IsNullOrEmpty(strTempFirstGifPath))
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
                        flag = true;
                    }
                    String strTempFile = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\resizeImage.png";
                    if (flag)
                    {
                        strTempImagePath = ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, strTempFile);
                    }
                    else
                    {
                        strTempImagePath = file;
                    }
                }

                br_Source.Width = imageWidth;
                br_Source.Height = imageHeight;
                crop_width_ratio = 240;
                crop_height_ratio = 320;
                // Portrait counterpart of the fit test: the rectangle takes the full height when
                // width ≥ height × 0.75. For 1594×371, 1594 ≥ 278.25 gives 278.25×371; for
                // 300×600, 300 < 450 gives 300×400.
                if (imageWidth >= imageHeight * (crop_width_ratio / (crop_height_ratio)))
                {
                    Crop_Rectangle.Height = br_Source.Height;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / (crop_height_ratio));
                }
                else
                {
                    Crop_Rectangle.Width = br_Source.Width;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / (crop_width_ratio));
                }
                tempImageWidth = imageWidth;
                tempImageHeight = imageHeight;
                imageX = imageWidth / 2 - (Crop_Rectangle.Width / 2);
                imageY = imageHeight / 2 - (Crop_Rectangle.Height / 2);
                Crop_Rectangle_Margin.Left = imageX < 0 ? 0 : imageX;
                Crop_Rectangle_Margin.Top = imageY < 0 ? 0 : imageY;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                CropRange_Width_0.Width = new GridLength(0);
                CropRange_Height_0.Height = new GridLength(0);
                CropRange_Width_2.Width = new GridLength(0);
                CropRange_Height_2.Height = new GridLength(0);
                ImageWidth = 240;
                ImageHeigh = 320;
            }

            // A GIF shows its first extracted frame; otherwise the still image or its downscaled
            // copy is shown. Once the preview is set, OK is enabled and the main window's loading
            // overlay is hidden.
            string imageFilePath = string.IsNullOrEmpty(strTempFirstGifPath) ? strTempImagePath : strTempFirstGifPath;
            SetImageSource(imageFilePath, sourceImg);
            br_Source.Visibility = Visibility.Visible;
            cv_Crop_BackGround.Visibility = Visibility.Visible;
            Button_OK.IsEnabled = true;
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Hidden;
                DataCenter.main_window_s.story.Stop();
            }
        }

        private void SourceImg_MouseMove(object sender, MouseEventArgs e)
        {

        }
        private void SourceImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_clp != null)
            {
            }
        }

        /// <summary>
        /// Crops the still image at FilePath to the rectangle from Crop_Rectangle's floored margin
        /// and size, writes it as PNG to SaveFilePath and then rescales that same file to
        /// width×height. Because the rectangle keeps the output ratio, only the flooring changes
        /// the proportions, for example 494×371 scaled to 320×240.
        /// </summary>
        private void CropImageAndSave(String FilePath, String SaveFilePath, Color color, int width, int height)
        {
            System.Drawing.Bitmap SourceImage = (Bitmap)System.Drawing.Image.FromFile(FilePath);
            // The HBITMAP from GetHbitmap is copied by WPF, and this method frees it after.
            IntPtr hBitmap = SourceImage.GetHbitmap();
            // CroppedBitmap needs the rectangle inside the source bitmap; flooring both the offset
            // and the size keeps a rectangle that ends exactly at the right or bottom edge within
            // bounds.
            CroppedBitmap cb = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()), new Int32Rect(Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)), Convert.ToInt16(Math.Floor(Crop_Rectangle.Height))));
            DeleteObject(hBitmap);
            SourceImage.Dispose();
            // FileMode.Create overwrites an earlier output with the same name.
            Stream fileStream = new FileStream(SaveFilePath, FileMode.Create);
            PngBitmapEncoder BitmapEncoder = new PngBitmapEncoder();
            BitmapEncoder.Frames.Add(BitmapFrame.Create(cb));
            BitmapEncoder.Save(fileStream);
            fileStream.Close();
            fileStream.Dispose();

            // Input and output are the same path here: ImageResizeAndSave disposes the loaded
            // image before opening the write stream, which lets it overwrite a file that
            // Image.FromFile had held open.
            ImageResizeAndSave(SaveFilePath, SaveFilePath, width, height, color);
        }
        /// <summary>
        /// Stretches the whole image at ImageFilePath onto a Width×Height canvas cleared to color
        /// and saves it as PNG, with no aspect correction. The source is disposed before the output
        /// stream opens, so input and output may be the same path.
        /// </summary>
        private void ImageResizeAndSave(String ImageFilePath, String SaveFilePath, int Width, int Height, Color color)
        {
            System.Drawing.Bitmap getimage = (Bitmap)System.Drawing.Image.FromFile(ImageFilePath);
            // 24 bits per pixel has no alpha channel, so the saved PNG carries no transparency.
            Bitmap returnImg = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics graphics = Graphics.FromImage(returnImg);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.Clear(color);
            graphics.DrawImage(getimage, new System.Drawing.Rectangle(0, 0, returnImg.Width, returnImg.Height), new System.Drawing.Rectangle(0, 0, getimage.Width, getimage.Height), GraphicsUnit.Pixel);
            getimage.Dispose();
            Stream fileStream = new FileStream(SaveFilePath, FileMode.Create);
            returnImg.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);
            fileStream.Close();
            fileStream.Dispose();
            returnImg.Dispose();
        }
        /// <summary>
        /// Draws the source starting at (X, Y), using its full width and height, onto a
        /// ResizeWidth×ResizeHeight canvas and saves it as PNG, returning the save path so the
        /// caller can store it. With X and Y at 0, as InputImage passes, the whole image is scaled;
        /// for example, 2000×1000 with a scale of min(0.797, 0.76) becomes 1520×760.
        /// </summary>
        private string ImageResizeAndSave(String ImageFilesPath, int X, int Y, int ResizeWidth, int ResizeHeight, String SaveFileName)
        {
            System.Drawing.Bitmap getimage = (Bitmap)System.Drawing.Image.FromFile(ImageFilesPath);
            Bitmap returnImg = new Bitmap(ResizeWidth, ResizeHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics graphics = Graphics.FromImage(returnImg);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.Clear(System.Drawing.Color.Transparent);
            graphics.DrawImage(getimage, new System.Drawing.Rectangle(0, 0, returnImg.Width, returnImg.Height), new System.Drawing.Rectangle(X, Y, getimage.Width, getimage.Height), GraphicsUnit.Pixel);
            getimage.Dispose();
            Stream fileStream = new FileStream(SaveFileName, FileMode.Create);
            returnImg.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);
            fileStream.Close();
            fileStream.Dispose();
            returnImg.Dispose();
            return SaveFileName;
        }

        /// <summary>
        /// 設定imagecontrol的image
        /// </summary>
        /// <param name="ImageFilePath">image檔案路徑</param>
        /// <param name="ImageControl">要set的imagecontrol</param>
        private void SetImageSource(String ImageFilePath, Image ImageControl)
        {
            // The stream can be closed right after InitImage because the bitmap is fully decoded
            // into memory during EndInit; the file is then not held while shown, and cleanup can
            // delete it later.
            FileStream fileStream = new FileStream(ImageFilePath, FileMode.Open, FileAccess.Read);
            BitmapImage bitmapImage = InitImage(fileStream);
            fileStream.Close();
            fileStream.Dispose();
            // The control takes the bitmap's pixel dimensions, matching the pixel-based size
            // InputImage gave br_Source.
            ImageControl.Height = bitmapImage.PixelHeight;
            ImageControl.Width = bitmapImage.PixelWidth;
            ImageControl.Source = bitmapImage;
            ImageControl.Stretch = Stretch.Fill;
        }

        public BitmapImage InitImage(Stream ImageStream)
        {
            // 建立初始化的 BitmapImage
            BitmapImage SourceImage = new BitmapImage();

            // Begin initializing the BitmapImage
            SourceImage.BeginInit();
            // Set the stream of BitmapImage
            SourceImage.StreamSource = ImageStream;
            // OnLoad makes EndInit read and decode the whole stream at once; otherwise decoding
            // would be deferred to a point after the caller has closed the stream.
            SourceImage.CacheOption = BitmapCacheOption.OnLoad;
            // Finish initializing the BitmapImage
            SourceImage.EndInit();
            // Return the initialized _Image
            // 回傳初始化的 image
            return SourceImage;
        }
        /// <summary>
        /// 讀取Gif的metadata取得Gif每幀的delay
        /// </summary>
        /// <param name="GifFilePath">Gif檔案路徑</param>
        /// <returns>每幀的delay</returns>
        public List<int> GetGifMetadataDelay(String GifFilePath)
        {
            // Returns one delay per frame in file order, or null when the helper does not yield a
            // GifBitmapDecoder. A decoder with no frames gives an empty list, which InputImage
            // accepts as valid.
            GifBitmapDecoder gifdecoder;
            GifFile gifMetadata;
            gifdecoder = ImageMethods.GetDecoder(GifFilePath, out gifMetadata) as GifBitmapDecoder;
            // The whole of each delay TimeSpan is kept in milliseconds, so a 1.5 s delay is stored
            // as 1500.
            List<int> Datas = new List<int>();
            if (gifdecoder != null)
            {
                int frameIndex = 0;
                foreach (var frame in gifdecoder.Frames)
                {
                    // The frame index is passed explicitly so the helper can pair the decoder's
                    // frame with the metadata parsed into gifMetadata.
                    FrameMetadata sourceMetadata = ImageMethods.GetFrameMetadata(gifdecoder, gifMetadata, frameIndex);
                    Datas.Add((int)sourceMetadata.Delay.TotalMilliseconds);
                    frameIndex++;
                }
                return Datas;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 處理Gif影像，依照每幀disposal及offset方式回存到各自的frameImage
        /// </summary>
        /// <param name="GifFilePath">Gif檔案路徑</param>
        /// <returns>第一幀圖片路徑</returns>
        private async Task<string> GifImageProcessAsync(String GifFilePath, String SaveToTempFilePath, System.Drawing.Size size)
        {
            String strFirstPath = string.Empty;
            await Task.Run(() =>
            {

                GifBitmapDecoder gifdecoder;
                GifFile gifMetadata;
                gifdecoder = ImageMethods.GetDecoder(GifFilePath, out gifMetadata) as GifBitmapDecoder;
                int frameIndex = 0;
                BitmapSource lastFrame = null;
                foreach (var frame in gifdecoder.Frames)
                {
                    FrameMetadata sourceMetadata = ImageMethods.GetFrameMetadata(gifdecoder, gifMetadata, frameIndex);
                    var rawFrame = ImageMethods.MakeFrame(size, frame, sourceMetadata, lastFrame);
                    // lastFrame is the canvas the next frame is drawn over. None and DoNotDispose
                    // keep this frame's result. RestoreBackground clears this frame's area, or
                    // starts the next frame from nothing when this frame covers the whole canvas.
                    // RestorePrevious leaves lastFrame unchanged, which is the canvas as it was
                    // before this frame was drawn.
                    switch (sourceMetadata.DisposalMethod)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            lastFrame = rawFrame;
                            break;

                        case FrameDisposalMethod.RestoreBackground:
                            // clear the image area with the background color
                            lastFrame = ImageMethods.IsFullFrame(sourceMetadata, size)
                                ? null
                                : ImageMethods.ClearArea(rawFrame, sourceMetadata);

                            break;

                        case FrameDisposalMethod.RestorePrevious:
                            // ignore
                            break;
                    }

                    // save single frame to image

                    var name = frameIndex.ToString("0000");
                    // Zero-padded names make frame 2 (0002.png) sort before frame 10 (0010.png) in
                    // a name-ordered file listing.
                    var path = Path.Combine(SaveToTempFilePath, name + ".png");

                    using (var fileStream = new FileStream(path, FileMode.Create))
                    {
                        var bitmapEncoder = new PngBitmapEncoder();
                        bitmapEncoder.Frames.Add(BitmapFrame.Create(rawFrame));
                        bitmapEncoder.Save(fileStream);
                        fileStream.Close();
                    }
                    if (frameIndex.Equals(0))
                    {
                        strFirstPath = path;
                    }
                    frameIndex++;
                }
            });
            return strFirstPath;
        }

        /// <summary>
        /// The overload InputImage calls: like the one above, but the canvas size comes from the
        /// GIF itself through ImageMethods.GetFullSize, and the names use three digits. The
        /// returned path is replaced at the end by the first entry of the folder listing.
        /// </summary>
        private async Task<string> GifImageProcessAsync(String GifFilePath, String SaveToTempFilePath)
        {
            String strFirstPath = string.Empty;
            await Task.Run(() =>
            {
                GifBitmapDecoder gifdecoder;
                GifFile gifMetadata;
                gifdecoder = ImageMethods.GetDecoder(GifFilePath, out gifMetadata) as GifBitmapDecoder;
                // fullSize is the canvas for each frame, so partial frames are composited at their
                // offsets into full-size images of one common size, and the later crop applies the
                // same rectangle to all of them.
                System.Drawing.Size fullSize = ImageMethods.GetFullSize(gifdecoder, gifMetadata);
                int frameIndex = 0;
                BitmapSource lastFrame = null;
                foreach (var frame in gifdecoder.Frames)
                {
                    FrameMetadata sourceMetadata = ImageMethods.GetFrameMetadata(gifdecoder, gifMetadata, frameIndex);
                    var rawFrame = ImageMethods.MakeFrame(fullSize, frame, sourceMetadata, lastFrame);

                    // Same disposal handling as in the overload above.
                    switch (sourceMetadata.DisposalMethod)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            lastFrame = rawFrame;
                            break;

                        case FrameDisposalMethod.RestoreBackground:
                            // clear the image area with the background color
                            lastFrame = ImageMethods.IsFullFrame(sourceMetadata, fullSize)
                                ? null
                                : ImageMethods.ClearArea(rawFrame, sourceMetadata);

                            break;

                        case FrameDisposalMethod.RestorePrevious:
                            // ignore
                            break;
                    }

                    // save single frame to image
                    var name = frameIndex.ToString().Length == 1 ? "00" + frameIndex.ToString() : frameIndex.ToString().Length == 2 ? "0" + frameIndex.ToString() : frameIndex.ToString();
                    var path = Path.Combine(SaveToTempFilePath, name + ".png");
                    using (var fileStream = new FileStream(path, FileMode.Create))
                    {
                        var bitmapEncoder = new PngBitmapEncoder();
                        bitmapEncoder.Frames.Add(BitmapFrame.Create(rawFrame));
                        bitmapEncoder.Save(fileStream);
                        fileStream.Close();
                    }
                    if (frameIndex.Equals(0))
                    {
                        strFirstPath = path;
                    }
                    frameIndex++;
                }
                // The returned path is replaced by the first entry of the scratch folder listing;
                // it stays empty only when the folder has no files.
                var listFile = Directory.GetFiles(SaveToTempFilePath);
                if (listFile.Length > 0)
                {
                    strFirstPath = listFile[0];
                }
            });
            return strFirstPath;
        }

        /// <summary>
        /// 裁切圖片並另存
        /// </summary>
        /// <param name="FilesPath">檔案路徑</param>
        /// <param name="X">裁切點X座標</param>
        /// <param name="Y">裁切點Y座標</param>
        /// <param name="Width">裁切寬度</param>
        /// <param name="Height">裁切高度</param>
        /// <returns>第一幀圖片路徑</returns>
        private async Task<string> CropImageAndSaveAsync(String[] FilesPath, int X, int Y, int Width, int Height, Color BackColor, int resizeWidth, int resizeHeigh)
        {
            // Overwrites each listed file in turn with its crop at (X, Y, Width, Height) and then
            // scales it to resizeWidth×resizeHeigh, on a worker thread. The source bitmap is
            // disposed before the write stream opens, so writing back to the same path works. Each
            // file must contain the whole rectangle, since CroppedBitmap rejects a rectangle
            // outside its source. The first input path is returned, so an empty array throws once
            // the loop is done.
            await Task.Run(() =>
            {
                for (int i = 0; i < FilesPath.Length; i++)
                {
                    System.Drawing.Bitmap SourceImage = (Bitmap)System.Drawing.Image.FromFile(FilesPath[i]);
                    IntPtr hBitmap = SourceImage.GetHbitmap();
                    CroppedBitmap cb = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()), new Int32Rect(X, Y, Width, Height));
                    DeleteObject(hBitmap);
                    SourceImage.Dispose();
                    Stream fileStream = new FileStream(FilesPath[i], FileMode.Create);
                    PngBitmapEncoder BitmapEncoder = new PngBitmapEncoder();
                    BitmapEncoder.Frames.Add(BitmapFrame.Create(cb));
                    BitmapEncoder.Save(fileStream);
                    fileStream.Close();
                    fileStream.Dispose();
                    ImageResizeAndSave(FilesPath[i], FilesPath[i], resizeWidth, resizeHeigh, BackColor);
                }
            });
            return FilesPath[0];
        }

        /// <summary>
        /// 暫存檔另存成Gif格式
        /// </summary>
        /// <param name="Temp_ImageFolderPath">暫存檔資料夾</param>
        /// <param name="SaveFilePath">另存路徑</param>
        /// <param name="DefaultMilliSec">預設Delay時間(ms)</param>
        /// <param name="DelayDatas">各幀Delay時間清單(ms)</param>
        public async Task SaveTempFileToGifAsync(String Temp_ImageFolderPath, String SaveFilePath, int DefaultMilliSec, List<int> DelayDatas)
        {
            // Builds an animated GIF at SaveFilePath from the files in Temp_ImageFolderPath, in
            // listing order, on a worker thread. Paths containing "tempfile" are skipped so the
            // output is not added to itself. A frame that fails to load or to be added is skipped,
            // and the remaining frames still go into the animation.
            await Task.Run(() =>
            {
                using (AnimatedGifCreator animatedGif = AnimatedGif.Create(SaveFilePath, DefaultMilliSec, 0))
                {
                    string[] filePath = Directory.GetFiles(Temp_ImageFolderPath);
                    for (int i = 0; i < filePath.Length; i++)
                    {
                        if (filePath[i].IndexOf("tempfile") < 0)
                        {
                            try
                            {
                                // Image.FromStream needs its stream open while the image is in
                                // use, so the stream is closed only after AddFrame.
                                FileStream fileStream = System.IO.File.OpenRead(filePath[i]);
                                var frame = System.Drawing.Image.FromStream(fileStream);
                                // The delay is looked up by the file's position i in the full
                                // listing, skipped entries included, so delays line up with frames
                                // when the frame files come first. An index beyond DelayDatas
                                // throws, and the catch then skips that frame.
                                animatedGif.AddFrame(frame, DelayDatas[i], GifQuality.Bit4);
                                fileStream.Close();
                                fileStream.Dispose();
                                frame.Dispose();
                            }
                            catch (Exception ex)
                            {
                                string strErr = ex.Message;
                            }
                        }
                    }
                }
            });
        }

        #region Codeflow Add Crop to an UI Element
        // Add Crop Shape to element
        private void AddCropToElement(FrameworkElement fel, double Width, double Heigh)
        {
            // Replaces the adorner on the previous element with a CroppingAdorner over fel
            // covering (0, 0, Width, Heigh), and subscribes to its CropChanged event.
            // AdornerLayer.GetAdornerLayer returns null when fel has no adorner layer above it,
            // and the Add call then throws.
            if (_felCur != null)
            {
                RemoveCropFromCur();
            }
            Rect rect = new Rect(0, 0, Width, Heigh);
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(fel);
            _clp = new CroppingAdorner(fel, rect);
            layer.Add(_clp);
            _clp.CropChanged += new RoutedEventHandler(CropChanged);
            _felCur = fel;
        }
        // Crop was changed, image and / or rectangle changed
        private void CropChanged(object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
        }

        //Generate cropped image. We don't actually display the cropped image, since we are display the crop adorner
        // which allows for real-time framework images & resizing
        private void RefreshCropImage()
        {
            // Reads the adorner's current clipping rectangle; nothing is rendered from it here.
            if (_clp != null)
            {
                Rect rect = _clp.ClippingRectangle;

            }
        }

        //Remove Crop adorner from an Element
        private void RemoveCropFromCur()
        {
            // Removes _clp from the adorner layer of _felCur; _felCur keeps pointing at the old
            // element until AddCropToElement replaces it.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_felCur);
            layer.Remove(_clp);
        }
        #endregion Crop Rectangle Stuff

        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }

        private void MainWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the window ends a move and the four edge resizes; the corner resize flags
            // are reset only in Crop_Rectangle_MouseUp.
            isMainWindow_mouseenter = false;
            isleftbuttondown = false;
            IsCrop_Rectangle_Resize_Right = false;
            IsCrop_Rectangle_Resize_Left = false;
            IsCrop_Rectangle_Resize_Bottom = false;
            IsCrop_Rectangle_Resize_Top = false;
        }

        /// <summary>
        /// Runs the drag mode chosen at mouse-down on each move, then updates the cursor and the
        /// surrounding grid tracks. Crop_Rectangle_MouseDown sets one mode flag per press, so one
        /// branch below normally does the work.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (isleftbuttondown)
            {
                // Move: the new margin is the margin at press plus the pointer offset since the
                // press, clamped so the rectangle stays inside br_Source. With br_Source 1594
                // wide, a 494-wide rectangle pressed at left 549 and dragged 1200 to the right
                // gives 1749, which is clamped to 1100.
                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                else if (Crop_Rectangle_Margin.Left > br_Source.Width - Crop_Rectangle.Width)
                {
                    Crop_Rectangle_Margin.Left = br_Source.Width - Crop_Rectangle.Width;
                }
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }
                else if (Crop_Rectangle_Margin.Top > br_Source.Height - Crop_Rectangle.Height)
                {
                    Crop_Rectangle_Margin.Top = br_Source.Height - Crop_Rectangle.Height;
                }
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
            if (IsCrop_Rectangle_Resize_Right)
            {
                Resize_Crop_Rectangle_Right(e);
            }

            if (IsCrop_Rectangle_Resize_Left)
            {
                Resize_Crop_Rectangle_Left(e);
            }
            if (IsCrop_Rectangle_Resize_Top)
            {
                Resize_Crop_Rectangle_Top(e);
            }
            if (IsCrop_Rectangle_Resize_Bottom)
            {
                Resize_Crop_Rectangle_Bottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightBottom)
            {
                Resize_Crop_Rectangle_RightBottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightTop)
            {
                Resize_Crop_Rectangle_RightTop(e);
            }
            if (IsCrop_Rectangle_Resize_LeftBottom)
            {
                Resize_Crop_Rectangle_LeftBottom(e);
            }
            if (IsCrop_Rectangle_Resize_LeftTop)
            {
                Resize_Crop_Rectangle_LeftTop(e);
            }
            // Cursor hit zones are bands StrokeThickness wide inside the rectangle's edges.
            // Corners are tested first: top-left or bottom-right shows the NWSE cursor and
            // bottom-left or top-right the NESW one. Then come the left or right edge and the top
            // or bottom edge, and the interior shows the move cursor. Crop_Rectangle_MouseDown
            // uses the same zones.
            if (ismouseenter)
            {
                if ((e.GetPosition(Crop_Rectangle).X >= 0 && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) && (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
                    || (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                }
                else if ((e.GetPosition(Crop_Rectangle).X >= 0 && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) && (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                    || (e.GetPosition(Crop_Rectangle).Y >= 0 && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) && e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNESW;
                }
                else if ((e.GetPosition(Crop_Rectangle).X >= 0 && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)) || (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeWE;
                }
                else if ((e.GetPosition(Crop_Rectangle).Y >= 0 && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)) || (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeAll;
                }
            }
            // Called on each move over the rectangle, even with no drag, which is how the grid
            // tracks get their first non-zero sizes after InputImage.
            Crop_Rectangle_Transform();
        }
        private void Crop_Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clears all nine mode flags, ending whichever drag was active.
            isleftbuttondown = false;
            IsCrop_Rectangle_Resize_Right = false;
            IsCrop_Rectangle_Resize_Left = false;
            IsCrop_Rectangle_Resize_Bottom = false;
            IsCrop_Rectangle_Resize_Top = false;
            IsCrop_Rectangle_Resize_RightTop = false;
            IsCrop_Rectangle_Resize_LeftTop = false;
            IsCrop_Rectangle_Resize_LeftBottom = false;
            IsCrop_Rectangle_Resize_RightBottom = false;
        }
        /// <summary>
        /// Chooses the drag mode from where the press lands, in the rectangle's own coordinates.
        /// Corners are tested before edges, so a point inside a corner square picks that corner; a
        /// press outside every band starts a move.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Top = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_Bottom = true;
            }
            else
            {
                isleftbuttondown = true;
            }
            // The pointer is taken relative to br_Source, not the rectangle, because the rectangle
            // itself moves during the drag.
            Mouse_X = e.GetPosition(br_Source).X;
            Mouse_Y = e.GetPosition(br_Source).Y;
            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            ismouseenter = true;
        }

        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            ismouseenter = false;
        }

        /// <summary>
        /// Sizes the grid tracks around the crop: the left column is the left margin, the top row
        /// is the top margin, and the right column and bottom row are what remains of br_Source.
        /// For br_Source 1594×371 and a 494.67×371 rectangle at left 549.67, that gives 549.67
        /// left, 549.67 right and 0 for the top and bottom rows. Exceptions are swallowed, so a
        /// rejected length keeps the previous layout.
        /// </summary>
        private void Crop_Rectangle_Transform()
        {
            try
            {
                CropRange_Width_0.Width = new GridLength(Crop_Rectangle.Margin.Left);
                CropRange_Height_0.Height = new GridLength(Crop_Rectangle.Margin.Top);
                CropRange_Width_2.Width = new GridLength(br_Source.Width - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width));
                CropRange_Height_2.Height = new GridLength(br_Source.Height - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height));
                CropRange_Width_0.Width = new GridLength(Crop_Rectangle.Margin.Left);
                CropRange_Height_0.Height = new GridLength(Crop_Rectangle.Margin.Top);
                CropRange_Width_2.Width = new GridLength(br_Source.Width - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width));
                CropRange_Height_2.Height = new GridLength(br_Source.Height - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height));
            }
            catch
            {

            }
        }


        /// <summary>
        /// Right edge drag: the width follows the horizontal pointer offset and the height follows
        /// from the ratio, with the left and top edges fixed. The height is first limited to the
        /// space below the top edge and then the width to the space right of the left edge, each
        /// time recomputing the other side. A width under a tenth of crop_width_ratio snaps to the
        /// minimum size.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
        {
            try
            {
                // Landscape example: a 320-wide rectangle dragged 100 to the right becomes
                // 420×315; with br_Source 371 high and the top at 100 only 271 fits, so, assuming
                // room to the right, the result is 361.33×271.
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                {
                    Crop_Rectangle.Width = crop_width_ratio / 10;
                    Crop_Rectangle.Height = crop_height_ratio / 10;
                }
            }
            catch
            {
                // FrameworkElement.Width rejects a negative value with an exception, which happens
                // when the pointer goes further left than the original width; the rectangle then
                // takes the minimum size.
                Crop_Rectangle.Width = crop_width_ratio / 10;
                Crop_Rectangle.Height = crop_height_ratio / 10;
            }
        }
        /// <summary>
        /// Left edge drag: the left margin moves with the pointer and the width shrinks by the same
        /// amount, so the right edge stays at Margin_X_Original + Crop_Rectangle_Original_Width;
        /// the height follows from the ratio with the top fixed. The new margin is applied to the
        /// element only after the new size has been accepted, so position and size change together.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                // Past the left border of br_Source the margin copy is clamped to 0. It is applied
                // only while the current height still fits below the top; otherwise the height is
                // cut to the available space and the width follows.
                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                    if (Crop_Rectangle.Height >= br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (Crop_Rectangle.Height < br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else
                        {
                            if (Crop_Rectangle.Width < crop_width_ratio / 10)
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;
                            }
                            else
                            {
                                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                            }
                        }
                    }
                    catch
                    {
                        // When the width would go negative, with the pointer past the right edge,
                        // the rectangle takes the minimum size and keeps its right edge: for a
                        // 320-wide rectangle pressed at left 100, the left becomes 100 + 320 − 32
                        // = 388.
                        Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - crop_width_ratio / 10;
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Bottom edge drag: the mirror of the right edge drag with the height as the driver. The
        /// vertical pointer offset sets the height, the width follows from the ratio, and the same
        /// two limits and the minimum apply.
        /// </summary>
        private void Resize_Crop_Rectangle_Bottom(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle.Height = Crop_Rectangle_Original_Height + (e.GetPosition(br_Source).Y - Mouse_Y);
                Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                {
                    Crop_Rectangle.Width = crop_width_ratio / 10;
                    Crop_Rectangle.Height = crop_height_ratio / 10;
                }
            }
            catch
            {
                Crop_Rectangle.Width = crop_width_ratio / 10;
                Crop_Rectangle.Height = crop_height_ratio / 10;
            }
        }
        /// <summary>
        /// Top edge drag: the mirror of the left edge drag. The top margin follows the pointer and
        /// the height shrinks by the same amount, keeping the bottom edge at Margin_Y_Original +
        /// Crop_Rectangle_Original_Height, with the left edge fixed and the width from the ratio.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                    if (Crop_Rectangle.Width >= br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else if (Crop_Rectangle.Width < br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else
                        {
                            if (Crop_Rectangle.Height < crop_height_ratio / 10)
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;
                            }
                            else
                            {
                                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                            }
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        // Minimum size with the bottom edge kept in place: pressed at top 50 with
                        // a height of 240 in landscape, the top becomes 50 + 240 − 24 = 266.
                        Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - crop_height_ratio / 10;
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Bottom-right corner: the same computation as the right edge drag, driven by horizontal
        /// movement alone, so the vertical offset does not change the size. A negative width raises
        /// in the setter, and the empty catch keeps the last accepted size.
        /// </summary>
        private void Resize_Crop_Rectangle_RightBottom(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                {
                    Crop_Rectangle.Width = crop_width_ratio / 10;
                    Crop_Rectangle.Height = crop_height_ratio / 10;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Top-right corner: the same computation as the top edge drag, driven by vertical movement
        /// alone, with the bottom and left edges fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                    if (Crop_Rectangle.Width >= br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else if (Crop_Rectangle.Width < br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else
                        {
                            if (Crop_Rectangle.Height < crop_height_ratio / 10)
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;
                            }
                            else
                            {
                                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                            }
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - crop_height_ratio / 10;
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Bottom-left corner: the same computation as the left edge drag, driven by horizontal
        /// movement alone, with the right and top edges fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                    if (Crop_Rectangle.Height >= br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (Crop_Rectangle.Height < br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else
                        {
                            if (Crop_Rectangle.Width < crop_width_ratio / 10)
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;
                            }
                            else
                            {
                                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                            }
                        }
                    }
                    catch
                    {
                        Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - crop_width_ratio / 10;
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Top-left corner: both margins follow the vertical offset, the left one scaled by the
        /// ratio, so the corner moves along the rectangle's diagonal while the bottom-right corner
        /// stays fixed. In landscape, dragging down 30 moves the top by 30 and the left by 40 and
        /// shrinks the rectangle by 40×30.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).Y - Mouse_Y) * (crop_width_ratio / crop_height_ratio);
                // If either new margin would be negative, the copy is clamped and nothing is
                // applied to the element for this event; beyond that, the size here is bounded
                // only by the minimum.
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }
                else if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Height < crop_height_ratio / 10)
                        {
                            Crop_Rectangle.Width = crop_width_ratio / 10;
                            Crop_Rectangle.Height = crop_height_ratio / 10;
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        // A negative size from dragging past the bottom-right corner leaves the
                        // margins unchanged and sets the minimum size.
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                    }
                }
            }
            catch
            {

            }
        }

    }
}
