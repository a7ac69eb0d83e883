/*
 * Lets the user load a still image or an animated GIF, drag and resize a fixed-aspect crop frame
 * over it, and pass the cropped result to DataCenter._MEG_HMI.AddImageToUI, stretched to 800x480
 * or 480x800. InputImage prepares the source. Still images larger than MaxWidth x MaxHeight are
 * scaled into a temp PNG. GIFs are expanded into one PNG per frame in tempImageFilePath, with
 * their delays kept in delayDatas, and the crop frame is centred at the largest size that fits.
 * The mouse handlers move and resize Crop_Rectangle inside br_Source in image pixel units and keep
 * the four shade grid tracks around it. addimage crops with the frame's final margin and size,
 * writes a PNG or re-encodes a GIF, then empties the temp folder, so InputImage must run first to
 * set the ratios, paths and delays it reads.
 */
using UC_Coreliquid;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Documents;
using System.Drawing;
using WD = System.Drawing;
using WDI = System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using SWM = System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Threading.Tasks;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Panel_ImageEditor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ImageEditor : UserControl
    {
        /// <summary>
        /// Adorner and adorned element for the CroppingAdorner route; AddCropToElement sets both
        /// and RemoveCropFromCur reads both.
        /// </summary>
        private CroppingAdorner _clp;
        private FrameworkElement _felCur;

        /// <summary>
        /// 長寬比
        /// </summary>
        private double crop_height_ratio = 480;
        /// <summary>
        /// Together with crop_height_ratio this sets the crop frame's aspect; InputImage sets
        /// 800:480 or 480:800 by direction, and the resize handlers use one tenth of each as the
        /// smallest frame, 80x48 or 48x80.
        /// </summary>
        private double crop_width_ratio = 800;

        /// <summary>
        /// Still images wider than 1594 or taller than 760 pixels are scaled down to fit inside
        /// this box before cropping; GIF frames are not scaled.
        /// </summary>
        private int MaxWidth = 1594;
        private int MaxHeight = 760;

        /// <summary>
        /// Still image to crop, either the picked file or the scaled temp PNG; an empty value is
        /// what tells addimage to take the GIF route.
        /// </summary>
        private string strTempImagePath = "";

        /// <summary>
        /// First frame PNG written from a GIF; InputImage previews it in place of the GIF, and an
        /// empty value after processing is treated as a format error.
        /// </summary>
        private string strTempFirstGifPath = "";

        /// <summary>
        /// Working folder for GIF frames, the scaled PNG and the output file; addimage crops every
        /// file it holds and, like Button_Cancel_Click, deletes every file in it, so it must hold
        /// nothing else.
        /// </summary>
        private string tempImageFilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\LCD\\";

        /// <summary>
        /// Passed unchanged to AddImageToUI together with the result.
        /// </summary>
        private string functionMode = "";

        private double tempX;
        private double tempY;
        private double ImageWidth;
        private double ImageHeigh;
        private double MouseX;
        private double MouseY;
        private double Margin_X;
        private double Margin_Y;

        /// <summary>
        /// These resize flags and isleftbuttondown record which drag Crop_Rectangle_MouseDown
        /// started; Crop_Rectangle_MouseMove runs the matching method while a flag is set and
        /// Crop_Rectangle_MouseUp clears them all.
        /// </summary>
        private bool IsCrop_Rectangle_Resize_RightTop;
        private bool IsCrop_Rectangle_Resize_LeftTop;
        private bool IsCrop_Rectangle_Resize_LeftBottom;
        private bool IsCrop_Rectangle_Resize_RightBottom;
        /// <summary>
        /// Working copy of the frame's margin; code edits it and then writes it back to
        /// Crop_Rectangle.Margin as a whole, because Thickness is a struct and the element's margin
        /// cannot be edited field by field.
        /// </summary>
        private Thickness Crop_Rectangle_Margin;
        private bool IsCrop_Rectangle_Resize_Right;
        private bool IsCrop_Rectangle_Resize_Left;
        private bool IsCrop_Rectangle_Resize_Top;
        private bool IsCrop_Rectangle_Resize_Bottom;
        private bool isleftbuttondown;
        /// <summary>
        /// Gates the cursor choice in Crop_Rectangle_MouseMove so the cursor only changes while the
        /// pointer is over the frame.
        /// </summary>
        private bool ismouseenter;
        private bool isMainWindow_mouseenter;

        /// <summary>
        /// Pointer position in br_Source and the frame's margin and size captured at mouse-down;
        /// every move and resize is computed from these start values plus total pointer travel, not
        /// from the previous move event, so small errors do not build up.
        /// </summary>
        private double Mouse_X;
        private double Mouse_Y;
        private double Margin_X_Original;
        private double Margin_Y_Original;
        private double Crop_Rectangle_Original_Width;
        private double Crop_Rectangle_Original_Height;

        /// <summary>
        /// Image size after any scaling, stored by InputImage.
        /// </summary>
        private double tempImageWidth;
        private double tempImageHeight;

        /// <summary>
        /// Per-frame delays in milliseconds from GetGifMetadataDelay; SaveTempFileToGifAsync pairs
        /// entry i with the i-th file listed in the temp folder.
        /// </summary>
        private List<int> delayDatas;

        /// <summary>
        /// Spins LCD_Loading while addimage works; built once in the constructor, started and
        /// stopped by addimage.
        /// </summary>
        Storyboard story = new Storyboard();

        /// <summary>
        /// Frees the GDI bitmap handles that Bitmap.GetHbitmap creates in the crop methods; the
        /// garbage collector does not release such handles.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public UC_Panel_ImageEditor()
        {
            InitializeComponent();

            // 0 to 3600 degrees over 20 seconds is ten full turns, 180 degrees per second,
            // repeated forever once story begins.
            DoubleAnimation da = new DoubleAnimation(0, 360 * 10, new Duration(TimeSpan.FromSeconds(20)));
            SWM.RotateTransform rotate = new SWM.RotateTransform();
            // A new RotateTransform is assigned so that the "RenderTransform.Angle" path set below
            // has an Angle property to animate.
            LCD_Loading.RenderTransform = rotate;
            Storyboard.SetTarget(da, LCD_Loading);
            //這裡的路徑很重要
            //應為我們經常不會直接去操作RenderTransform屬性，所以不要忘記寫后面的.Angle
            //可以理解為：初始化動畫作用在哪個屬性上
            Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle"));
            da.RepeatBehavior = RepeatBehavior.Forever;//重復執行無限次
            story.Children.Add(da);
        }
        /// <summary>
        /// Crops the loaded picture with the frame's current margin and size, hands the result to
        /// AddImageToUI, then clears the temp folder and hides the editor. Direction 1 or 3 gives
        /// 800x480 output and any other value gives 480x800; the crop frame already has that
        /// aspect, so the final stretch changes scale, not shape.
        /// </summary>
        public async void addimage()
        {
            
            Canvas_Loading.Visibility = Visibility.Visible;
            string filename = "";
            story.Begin();
            // The result is named tempfile.gif or tempfile.png inside the working folder, so the
            // deletions at the end of this method remove it along with the frames.
            filename = tempImageFilePath + "tempfile";
            int currentDirection = DataCenter._MEG_HMI.Panel_DirectionSetting.CurrentDirection;
                if (currentDirection == 1 || currentDirection == 3)
                {
                    // Empty strTempImagePath means InputImage took the GIF route and the frames
                    // are files in the working folder.
                    if (string.IsNullOrEmpty(strTempImagePath))
                {
                    try
                    {
                        filename += ".gif";
                        // Every listed file is cropped in place, so at this point the folder must
                        // hold only the frame PNGs written by GifImageProcessAsync.
                        var orgImages = Directory.GetFiles(tempImageFilePath);

                        // Margin and size are in source pixels because br_Source was sized to the
                        // image in InputImage; Math.Floor drops fractions, so a frame at left
                        // 163.67 with width 1266.67 crops from x 163 with width 1266.
                        await this.CropImageAndSaveAsync(orgImages,
                        Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                        Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                        Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                        Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)),
                        System.Drawing.Color.Transparent, 800, 480);

                        // 100 ms is the default delay passed to AnimatedGif.Create; each frame
                        // then gets its own entry from delayDatas.
                        await this.SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch
                    {
                        // On any failure while cropping or encoding, the spinner stops and the
                        // method returns with the temp files and the editor left as they are, so
                        // the user can retry or cancel.
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        return;
                    }

                    // AddImageToUI runs before the deletions below, so whatever it needs from
                    // filename must be read or copied during this call.
                    DataCenter._MEG_HMI.AddImageToUI("Gif", filename, functionMode);
                }
                else
                {
                    filename += ".png";
                    // CropImageAndSave reads Crop_Rectangle itself instead of taking the rectangle
                    // as arguments.
                    CropImageAndSave(strTempImagePath, filename, System.Drawing.Color.Transparent, 800, 480);
                    DataCenter._MEG_HMI.AddImageToUI("Image", filename , functionMode);
                }
                
            }
            else
            {
                // Same two routes as above with the target size swapped to 480 wide by 800 high.
                if (string.IsNullOrEmpty(strTempImagePath))
                {
                    try
                    {
                        filename += ".gif";
                        var orgImages = Directory.GetFiles(tempImageFilePath);

                        await this.CropImageAndSaveAsync(orgImages,
                            Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                            Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                            Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                            Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)),
                            System.Drawing.Color.Transparent, 480, 800);

                        await this.SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);

                    }
                    catch
                    {
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        return;
                    }

                    DataCenter._MEG_HMI.AddImageToUI("Gif", filename, functionMode);
                }
                else
                {
                    filename += ".png";
                    CropImageAndSave(strTempImagePath, filename, System.Drawing.Color.Transparent, 480, 800);
                    DataCenter._MEG_HMI.AddImageToUI("Image", filename, functionMode);
                }
            }
           
            // Removes the output file, then deletes every remaining file in the working folder; a
            // file that cannot be deleted is passed over so the rest still go.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            var filelist = Directory.GetFiles(tempImageFilePath);
            for (int i = 0; i < filelist.Length; i++)
            {
                try
                {
                    if (File.Exists(filelist[i]))
                    {
                        File.Delete(filelist[i]);
                    }
                }
                catch
                {
                    continue;
                }
            }
            // Drops the displayed bitmap before the editor is hidden.
            sourceImg.Source = null;
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Hidden;
            // update window
            DataCenter._MEG_HMI.gridEditImage.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Runs when the user accepts the replace prompt. It removes item 7 from WrapPanelImgV and
        /// lowers the Index of every later item by one so indexes stay contiguous. It then deletes
        /// the first file listed in LCD\ImageV and in LCD\ImageV\Video and calls addimage.
        /// </summary>
        private void Button_ImageReplaceAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Hidden;
            try
            {
                (DataCenter._MEG_HMI.WrapPanelImgV.Children[7] as UserControl_ImageVideoV).btnDelete.UnHook();

                for (int ii = 8; ii < DataCenter._MEG_HMI.WrapPanelImgV.Children.Count; ii++)
                {
                    (DataCenter._MEG_HMI.WrapPanelImgV.Children[ii] as UserControl_ImageVideoV).Index--;
                }
                DataCenter._MEG_HMI.WrapPanelImgV.Children.RemoveAt(7);
                var filelist = Directory.GetFiles(DataCenter._MEG_HMI.BasePath + "\\LCD\\ImageV\\");
                // Only the first file of each listing is deleted; an empty folder makes
                // filelist[0] throw, the empty catch ends the handler and addimage is not reached.
                var file = filelist[0];
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                filelist = Directory.GetFiles(DataCenter._MEG_HMI.BasePath + "\\LCD\\ImageV\\Video\\");
                file = filelist[0];
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                addimage();
            }
            catch { }
        }
        /// <summary>
        /// Hides the prompt and the editor without adding anything; the working folder keeps its
        /// files.
        /// </summary>
        private void Button_ImageReplaceAlarm_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Hidden;
            // update window
            DataCenter._MEG_HMI.gridEditImage.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Abandons the edit by deleting every file in the working folder, skipping any that cannot
        /// be deleted, and then closing the editor.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            var filelist = Directory.GetFiles(tempImageFilePath);
            for (int i = 0; i < filelist.Length; i++)
            {
                try
                {
                    if (File.Exists(filelist[i]))
                    {
                        File.Delete(filelist[i]);
                    }
                }
                catch
                {
                    continue;
                }
            }
            sourceImg.Source = null;
            DataCenter._MEG_HMI.gridEditImage.Visibility = Visibility.Hidden;
        }
        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {


            // More than 10 children in WrapPanelImgV shows the replace prompt instead of adding;
            // its Yes button makes room and then calls addimage.
            if (DataCenter._MEG_HMI.WrapPanelImgV.Children.Count > 10)
            {
                Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Visible;
                // Only the preview is cleared; Crop_Rectangle and the temp files stay, because
                // addimage still reads them after Yes.
                sourceImg.Source = null;
            }
            else
            {
                addimage();
            }
        }


        /// <summary>
        /// Loads file into the editor and sets up the crop frame for the current direction; it must
        /// run before addimage. A path containing ".gif", in any letter case, is expanded into
        /// frame PNGs. Other images are used directly, or first scaled into resizeImage.png when
        /// they are too large.
        /// </summary>
        public async void InputImage(string file, string _functionMode)
        {
            functionMode = _functionMode;
            // The file is opened only to read its pixel size and is disposed at once, because
            // Image.FromFile keeps the file locked while the image lives.
            System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(file);
            int imageWidth = sourceImage.Width;
            int imageHeight = sourceImage.Height;

            bool isResize = false;
            sourceImage.Dispose();
            // Both paths are reset so that a previous load cannot decide which route addimage
            // takes.
            strTempFirstGifPath = "";
            strTempImagePath = "";

            double Width = 0;
            double Height = 0;

            int currentDirection = DataCenter._MEG_HMI.Panel_DirectionSetting.CurrentDirection;
            if (currentDirection == 1 || currentDirection == 3)
            {
                if (file.ToLower().Contains(".gif"))
                {
                    // The list is empty if the file does not decode as a GIF.
                    delayDatas = GetGifMetadataDelay(file);
                    // Writes every frame into the working folder; an empty result stops the load
                    // with a message, leaving the crop frame and preview as they were.
                    strTempFirstGifPath = await GifImageProcessAsync(file, tempImageFilePath);
                    if (string.IsNullOrEmpty(strTempFirstGifPath))
                    {
                        MessageBox.Show("File format error");
                        return;
                    }
                }
                else
                {

                    // Images larger than MaxWidth x MaxHeight are first scaled down into a temp
                    // PNG, scaled uniformly so the aspect ratio is kept.
                    if (imageWidth > MaxWidth || imageHeight > MaxHeight)
                    {
                        // Uniform factor that fits the box: 3188x1520 gives min(0.5, 0.5) = 0.5
                        // and becomes 1594x760; 2000x500 gives min(0.797, 1.52) = 0.797 and
                        // becomes 1594x398.
                        double scale = Math.Min((double)MaxWidth / imageWidth, (double)MaxHeight / imageHeight);
                        // Truncation to int and the floor of 1 keep each side a whole pixel count
                        // of at least one.
                        imageWidth = Math.Max(1, (int)(imageWidth * scale));
                        imageHeight = Math.Max(1, (int)(imageHeight * scale));
                        isResize = true;
                    }
                    if (isResize)
                    {
                        // Source rectangle starts at 0,0 and spans the whole image, so the full
                        // picture is stretched into the new size.
                        strTempImagePath = ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, tempImageFilePath + "resizeImage.png");
                    }
                    else
                    {
                        strTempImagePath = file;
                    }
                }

                // br_Source is sized in image pixels, so the frame's margins and size, and pointer
                // positions read through GetPosition(br_Source), are in the image's pixel units,
                // which the crop uses directly.
                br_Source.Width = imageWidth;
                br_Source.Height = imageHeight; ;

                crop_width_ratio = 800;
                crop_height_ratio = 480;
                // Picks the largest 800:480 frame that fits. An image at least 5:3 wide gets full
                // height: 1594x760 gives 956.4 >= 760, so height 760 and width 760 x 800/480 =
                // 1266.67. Otherwise it gets full width: 1000x800 gives 600 < 800, so width 1000
                // and height 600.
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

                // Centres the frame, clamping negatives to 0; imageWidth / 2 is integer division,
                // so 1594x760 with a 1266.67x760 frame gives left 797 - 633.33 = 163.67 and top 0.
                Width = (imageWidth / 2) - (Crop_Rectangle.Width / 2);
                Height = (imageHeight / 2) - (Crop_Rectangle.Height / 2);
                Crop_Rectangle_Margin.Left = Width < 0 ? 0 : Width;
                Crop_Rectangle_Margin.Top = Height < 0 ? 0 : Height;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;

                // Shade tracks stay collapsed until the first mouse move calls
                // Crop_Rectangle_Transform, which sizes them around the frame.
                CropRange_Width_0.Width = new GridLength(0);
                CropRange_Height_0.Height = new GridLength(0);
                CropRange_Width_2.Width = new GridLength(0);
                CropRange_Height_2.Height = new GridLength(0);

                // Output size for this direction; the else branch sets the swapped size.
                ImageWidth = 800;
                ImageHeigh = 480;

            }
            else
            {
                // Same flow as the branch above, with the crop aspect flipped to 480:800.
                if (file.ToLower().Contains(".gif"))
                {
                    delayDatas = GetGifMetadataDelay(file);
                    strTempFirstGifPath = await GifImageProcessAsync(file, tempImageFilePath);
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
                        isResize = true;
                    }
                    if (isResize)
                    {
                        strTempImagePath = ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, tempImageFilePath + "resizeImage.png");
                    }
                    else
                    {
                        strTempImagePath = file;
                    }
                }

                br_Source.Width = imageWidth;
                br_Source.Height = imageHeight;


                crop_width_ratio = 480;
                crop_height_ratio = 800;
                // Full height when the image is at least 0.6 times as wide as it is tall. 1000x500
                // gives 1000 >= 300, so height 500, width 300 and left margin 500 - 150 = 350.
                // 300x1000 gives 300 < 600, so width 300 and height 500.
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

                Width = (imageWidth / 2) - (Crop_Rectangle.Width / 2);
                Height = (imageHeight / 2) - (Crop_Rectangle.Height / 2);
                Crop_Rectangle_Margin.Left = Width < 0 ? 0 : Width;
                Crop_Rectangle_Margin.Top = Height < 0 ? 0 : Height;
                
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;


                CropRange_Width_0.Width = new GridLength(0);
                CropRange_Height_0.Height = new GridLength(0);
                CropRange_Width_2.Width = new GridLength(0);
                CropRange_Height_2.Height = new GridLength(0);

                ImageWidth = 480;
                ImageHeigh = 800;
            }

            // Previews the first GIF frame when there is one, otherwise the still image that will
            // be cropped.
            string source = string.IsNullOrEmpty(strTempFirstGifPath) ? strTempImagePath : strTempFirstGifPath;
            SetImageSource(source, sourceImg);

            // The frame and shade canvas are shown only once the source is in place.
            br_Source.Visibility = Visibility.Visible;
            cv_Crop_BackGround.Visibility = Visibility.Visible;
        }
        private void SourceImg_MouseMove(object sender, MouseEventArgs e)
        {

        }
        private void SourceImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Crops FilePath to the frame's rectangle, writes the crop as a PNG to SaveFilePath, then
        /// stretches that PNG in place to width x height over a background of color. The crop goes
        /// through a WPF CroppedBitmap built from a GDI handle of the loaded System.Drawing bitmap.
        /// </summary>
        private void CropImageAndSave(string FilePath, string SaveFilePath, System.Drawing.Color color, int width, int height)
        {
            System.Drawing.Image tempimage;
            System.Windows.Media.Imaging.CroppedBitmap cropimage;
            tempimage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilePath);

            IntPtr hBitmap = ((System.Drawing.Bitmap)tempimage).GetHbitmap();
            cropimage = new System.Windows.Media.Imaging.CroppedBitmap(
            System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()),
            new System.Windows.Int32Rect(
                Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                Convert.ToInt16(Math.Floor(Crop_Rectangle.Height))));
            // The GDI handle is freed once the WPF bitmap has been made from it.
            DeleteObject(hBitmap);

            // Disposed before the PNG is written, which matters when SaveFilePath is the source
            // file, since Image.FromFile holds it open.
            tempimage.Dispose();

            //Save in PNG 
            Stream stream = new FileStream(SaveFilePath, FileMode.Create);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(cropimage));
            encoder.Save(stream);
            stream.Close();
            stream.Dispose();

            // Same path for input and output; the five-argument overload disposes its input before
            // opening the file for writing.
            ImageResizeAndSave(SaveFilePath, SaveFilePath, width, height, color);
        }
        /// <summary>
        /// Stretches the whole image into a Width x Height bitmap cleared to color and writes it as
        /// a PNG, which may overwrite the input. A 1266x760 crop drawn into 800x480 is scaled by
        /// about 0.632 on both axes, because the crop frame kept the 5:3 aspect.
        /// </summary>
        private void ImageResizeAndSave(string ImageFilePath, string SaveFilePath, int Width, int Height, System.Drawing.Color color)
        {
            System.Drawing.Bitmap image;
            System.Drawing.Bitmap newimage;
            System.Drawing.Graphics g;

            image = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilePath);

            newimage = new System.Drawing.Bitmap(Width, Height);

            g = System.Drawing.Graphics.FromImage(newimage);
            //設定畫布的描繪品質
            g.InterpolationMode = InterpolationMode.High;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // The clear fills any area the drawn image leaves uncovered; with Transparent those
            // pixels stay transparent in the PNG.
            g.Clear(color);
            //影像
            g.DrawImage(image,
                       new System.Drawing.Rectangle(0, 0, newimage.Width, newimage.Height),
                       new System.Drawing.Rectangle(0, 0, image.Width, image.Height),
                       System.Drawing.GraphicsUnit.Pixel);
            // The input is disposed before FileMode.Create truncates the file, which is needed
            // when both paths are the same.
            image.Dispose();

            //Save in PNG 
            Stream stream = new FileStream(SaveFilePath, FileMode.Create);
            newimage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Close();
            stream.Dispose();
            newimage.Dispose();

        }
        /// <summary>
        /// Draws the image into a transparent ResizeWidth x ResizeHeight bitmap, starting at X,Y
        /// and spanning its full size, saves it as a PNG to SaveFileName and returns that path.
        /// InputImage passes X and Y of 0, so the whole picture is scaled.
        /// </summary>
        private string ImageResizeAndSave(string ImageFilesPath, int X ,int Y, int ResizeWidth, int ResizeHeight, string SaveFileName)
        {
            System.Drawing.Bitmap bmp;
            System.Drawing.Bitmap resizedImage;
            System.Drawing.Graphics g;

            bmp = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilesPath);

            resizedImage = new System.Drawing.Bitmap(ResizeWidth, ResizeHeight);

            g = System.Drawing.Graphics.FromImage(resizedImage);
            //設定畫布的描繪品質
            g.InterpolationMode = InterpolationMode.High;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.Clear(System.Drawing.Color.Transparent);
            g.DrawImage(bmp,
                       new System.Drawing.Rectangle(0, 0, resizedImage.Width, resizedImage.Height),
                       new System.Drawing.Rectangle(X, Y, bmp.Width, bmp.Height),
                       System.Drawing.GraphicsUnit.Pixel);
            bmp.Dispose();

            //Save in PNG 
            Stream stream = new FileStream(SaveFileName, FileMode.Create);
            resizedImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Close();
            stream.Dispose();
            resizedImage.Dispose();

            return SaveFileName;

        }
        /// <summary>
        /// 顯示圖片
        /// </summary>
        private void SetImageSource(string ImageFilePath, System.Windows.Controls.Image ImageControl)
        {
            // Reads the file through InitImage, whose OnLoad cache decodes it fully, so the stream
            // can be closed at once. The control is then sized to the bitmap's pixel size and
            // filled, so the preview matches the br_Source sizing set in InputImage.
            FileStream fs = new FileStream(ImageFilePath, FileMode.Open, FileAccess.Read);
            BitmapImage bitmapimage = InitImage(fs);
            fs.Close();
            fs.Dispose();
            ImageControl.Height = bitmapimage.PixelHeight;
            ImageControl.Width = bitmapimage.PixelWidth;
            ImageControl.Source = bitmapimage;
            ImageControl.Stretch = System.Windows.Media.Stretch.Fill;
        }
        /// <summary>
        /// BitmapCacheOption.OnLoad makes EndInit decode the whole stream, so the caller can close
        /// the stream afterwards and the bitmap no longer depends on it.
        /// </summary>
        public BitmapImage InitImage(Stream ImageStream)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ImageStream;
            image.CacheOption = BitmapCacheOption.OnLoad;//load on init
            image.EndInit();
            return image;
        }
        /// <summary>
        /// 取得Gif各幀延遲毫秒陣列
        /// </summary>
        public List<int> GetGifMetadataDelay(string GifFilePath)
        {
            // Returns one delay per frame in frame order, as whole milliseconds with fractions cut
            // by the int cast; a file that does not yield a GifBitmapDecoder gives an empty list.
            GifBitmapDecoder gifDecoder = ImageMethods.GetDecoder(GifFilePath, out GifFile gif) as GifBitmapDecoder;
            List<int> ListReturn = new List<int>();
            if (gifDecoder != null)
            {
                int Frame = 0;
                foreach (BitmapFrame backdropFrame in gifDecoder.Frames)
                {
                    FrameMetadata meta = ImageMethods.GetFrameMetadata(gifDecoder, gif, Frame);
                    ListReturn.Add((int)meta.Delay.TotalMilliseconds);
                    Frame++;
                }
            }
            return ListReturn;
        }
        /// <summary>
        /// 處理Gif格式，並存檔
        /// </summary>
        /// <param name="GifFilePath">Gif檔案完整路徑</param>
        /// <param name="SaveToTempFilePath">繪畫完成，畫布模式每一幀暫存資料夾</param>
        /// <returns>回傳暫存檔名</returns>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath, System.Drawing.Size size)
        {
            // Same frame expansion as the overload below, but with a canvas size from the caller
            // and four-digit names (0000.png, 0001.png); the returned path is the frame-0 file.
            string strFirstPath = string.Empty;
            await Task.Run(() =>
            {
                GifBitmapDecoder gifDecoder = ImageMethods.GetDecoder(GifFilePath, out GifFile gif) as GifBitmapDecoder;
                int Frame = 0;
                BitmapSource background = null;
                foreach (BitmapFrame backdropFrame in gifDecoder.Frames)
                {
                    FrameMetadata meta = ImageMethods.GetFrameMetadata(gifDecoder, gif, Frame);
                    BitmapSource bmp = ImageMethods.MakeFrame(size, backdropFrame, meta, background);
                    switch (meta.DisposalMethod)
                    {
                        case UC_Coreliquid.FrameDisposalMethod.None:
                        case UC_Coreliquid.FrameDisposalMethod.DoNotDispose:
                            background = bmp;
                            break;

                        case UC_Coreliquid.FrameDisposalMethod.RestoreBackground:
                            background = ImageMethods.IsFullFrame(meta, size) ? null : ImageMethods.ClearArea(bmp, meta);
                            break;

                        case UC_Coreliquid.FrameDisposalMethod.RestorePrevious:
                            break;
                    }
                    string frn = Frame.ToString("0000");
                    string SaveImageFilePath = System.IO.Path.Combine(SaveToTempFilePath, frn + ".png");
                    using (FileStream stream = new FileStream(SaveImageFilePath, FileMode.Create))
                    {
                        SWM.Imaging.PngBitmapEncoder png = new SWM.Imaging.PngBitmapEncoder();
                        png.Frames.Add(SWM.Imaging.BitmapFrame.Create(bmp));		
                        png.Save(stream);
                        stream.Close();
                        stream.Dispose();
                    }
                    if (Frame.Equals(0))
                    {
                        strFirstPath = SaveImageFilePath;
                    }
                    Frame++;
                }
                return;
            });
            return strFirstPath;
        }
        /// <summary>
        /// 處理Gif格式，並存檔
        /// </summary>
        /// <param name="GifFilePath">Gif檔案完整路徑</param>
        /// <param name="SaveToTempFilePath">繪畫完成，畫布模式每一幀暫存資料夾</param>
        /// <returns>回傳暫存檔名</returns>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath)
        {
            // Expands every GIF frame onto a full-size canvas on a worker thread and writes each
            // one to SaveToTempFilePath as a numbered PNG. The composited background is carried
            // forward according to each frame's disposal method.
            string strFirstPath = string.Empty;
            await Task.Run(() =>
            {
                GifBitmapDecoder gifDecoder = ImageMethods.GetDecoder(GifFilePath, out GifFile gif) as GifBitmapDecoder;
                System.Drawing.Size size = ImageMethods.GetFullSize(gifDecoder, gif);
                int Frame = 0;
                BitmapSource background = null;
                foreach (BitmapFrame backdropFrame in gifDecoder.Frames)
                {
                    FrameMetadata meta = ImageMethods.GetFrameMetadata(gifDecoder, gif, Frame);
                    // MakeFrame draws this frame's image over the background left by earlier
                    // frames, giving the complete picture for this frame.
                    BitmapSource bmp = ImageMethods.MakeFrame(size, backdropFrame, meta, background);
                    // With None or DoNotDispose, the finished frame becomes the next background.
                    // RestoreBackground starts from nothing for a full-size frame, or otherwise
                    // clears this frame's area. RestorePrevious leaves the background unchanged,
                    // so the next frame is drawn over the picture from before this one.
                    switch (meta.DisposalMethod)
                    {
                        case UC_Coreliquid.FrameDisposalMethod.None:
                        case UC_Coreliquid.FrameDisposalMethod.DoNotDispose:
                            background = bmp;
                            break;

                        case UC_Coreliquid.FrameDisposalMethod.RestoreBackground:
                            background = ImageMethods.IsFullFrame(meta, size) ? null : ImageMethods.ClearArea(bmp, meta);
                            break;

                        case UC_Coreliquid.FrameDisposalMethod.RestorePrevious:
                            break;
                    }
                    // Zero-pads to three digits: frame 7 gives 007, frame 42 gives 042 and frame
                    // 123 stays 123, while frame 1000 gives a four-digit name.
                    string frn = (Frame.ToString().Length == 1) ? "00" + Frame.ToString() : (Frame.ToString().Length == 2) ? "0" + Frame.ToString() : Frame.ToString();

                    string SaveImageFilePath = System.IO.Path.Combine(SaveToTempFilePath, frn + ".png");
                    using (FileStream stream = new FileStream(SaveImageFilePath, FileMode.Create))
                    {
                        SWM.Imaging.PngBitmapEncoder png = new SWM.Imaging.PngBitmapEncoder();
                        png.Frames.Add(SWM.Imaging.BitmapFrame.Create(bmp));
                        png.Save(stream);
                        stream.Close();
                        stream.Dispose();
                    }
                    if (Frame.Equals(0))
                    {
                        strFirstPath = SaveImageFilePath;
                    }
                    Frame++;
                }

                // The returned path becomes the first file in the folder listing, or stays the
                // frame-0 path if the listing is empty.
                var files = Directory.GetFiles(SaveToTempFilePath);
                if (files.Length > 0)
                {
                    strFirstPath = files[0];
                }
                return;
            });
            return strFirstPath;
        }
        /// <summary>
        /// 裁切所給陣列資料
        /// </summary>
        private async Task<string> CropImageAndSaveAsync(string[] FilesPath, int X, int Y, int Width, int Height, System.Drawing.Color BackColor, int resizeWidth,int resizeHeigh)
        {
            // On a worker thread, crops every file in FilesPath to the same X, Y, Width, Height
            // rectangle, overwrites it with the crop as a PNG, and then stretches it in place to
            // resizeWidth x resizeHeigh. Returns FilesPath[0]; an empty array makes that index
            // throw after the loop does nothing.
            await Task.Run(() =>
            {
                for (int i = 0; i < FilesPath.Length; i++)
                {
                    System.Drawing.Image tempimage;
                    System.Windows.Media.Imaging.CroppedBitmap cropimage;
                    
                    tempimage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilesPath[i]);

                    System.IntPtr hBitmap = ((System.Drawing.Bitmap)tempimage).GetHbitmap();
                    cropimage = new System.Windows.Media.Imaging.CroppedBitmap(
                    System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()),
                    new System.Windows.Int32Rect(X, Y, Width, Height));
                    // The GDI handle is released as soon as the WPF bitmap exists.
                    DeleteObject(hBitmap);

                    // Disposed before FileMode.Create reopens the same path, since FromFile keeps
                    // the file open.
                    tempimage.Dispose();

                    //Save in PNG 
                    Stream stream = new FileStream(FilesPath[i], FileMode.Create);
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(cropimage));
                    encoder.Save(stream);
                    stream.Close();
                    stream.Dispose();

                    this.ImageResizeAndSave(FilesPath[i], FilesPath[i], resizeWidth, resizeHeigh, BackColor);

                }
                return;
            });
            return FilesPath[0];
        }
        /// <summary>
        /// 將目錄內的圖片存入gif
        /// </summary>
        public async Task SaveTempFileToGifAsync(string Temp_ImageFolderPath ,string SaveFilePath, int DefaultMilliSec, List<int> DelayDatas)
        {
            // Builds an animated GIF at SaveFilePath on a worker thread from every file in
            // Temp_ImageFolderPath, in listing order, with 4-bit quality and DelayDatas[i] as the
            // delay of the i-th file.
            await Task.Run(() =>
            {
                using (var gif = AnimatedGif.Create(SaveFilePath, DefaultMilliSec))
                {
                    string[] files = Directory.GetFiles(Temp_ImageFolderPath);
                    for (int i = 0; i < files.Length; i++)
                    {
                        // A file that fails to open or be added is left out and the loop moves on
                        // to the next file; this includes a file whose index has no delay entry.
                        try
                        {
                            // Loaded through a stream that is closed right after the frame is
                            // added.
                            System.IO.FileStream fs = System.IO.File.OpenRead(files[i]);
                            System.Drawing.Image img = System.Drawing.Image.FromStream(fs);
                            gif.AddFrame(img, delay: DelayDatas[i], quality: UC_Coreliquid.GifQuality.Bit4);
                            fs.Close(); fs.Dispose();
                            img.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            string error = ex.Message;
                        }
                    }
                }
                return;
            });
        }
        /// <summary>
        /// Attaches a CroppingAdorner with a Width x Heigh rectangle at 0,0 to fel, first removing
        /// any adorner attached earlier, and subscribes to CropChanged.
        /// AdornerLayer.GetAdornerLayer returns null when fel has no adorner layer above it, so fel
        /// must already be in the visual tree.
        /// </summary>
        private void AddCropToElement(FrameworkElement fel, double Width, double Heigh)
        {
            if (_felCur != null)
            {
                RemoveCropFromCur();
            }

            Rect ClippingRectangle = new Rect(0, 0, Width, Heigh);

            var layer = AdornerLayer.GetAdornerLayer(fel);
            _clp = new CroppingAdorner(fel, ClippingRectangle);
            layer.Add(_clp);

            _clp.CropChanged += CropChanged;
            _felCur = fel;
        }
        /// <summary>
        /// Handler for the adorner's CropChanged event; it calls RefreshCropImage.
        /// </summary>
        private void CropChanged(Object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
        }
        private void RefreshCropImage()
        {
            if (_clp != null)
            {
                Rect RectCropped = this._clp.ClippingRectangle;
            }
        }
        /// <summary>
        /// Removes the adorner from the layer of the element it was attached to; only called once
        /// _felCur is set.
        /// </summary>
        private void RemoveCropFromCur()
        {
            var layer = AdornerLayer.GetAdornerLayer(_felCur);
            layer.Remove(_clp);
        }

        #region 圖片編輯
        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }
        /// <summary>
        /// Leaving the window ends a move and the four side resizes, so the drag does not continue
        /// when the pointer comes back without the button held.
        /// </summary>
        private void MainWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = false;
            isleftbuttondown = false;
            IsCrop_Rectangle_Resize_Right = false;
            IsCrop_Rectangle_Resize_Left = false;
            IsCrop_Rectangle_Resize_Bottom = false;
            IsCrop_Rectangle_Resize_Top = false;

        }
        /// <summary>
        /// Applies whichever drag is active, updates the cursor for the part of the frame under the
        /// pointer, then resizes the shade tracks.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {

            if (isleftbuttondown == true)
            {
                // New margin is the start margin plus pointer travel since mouse-down. A start
                // left of 163.67 moved by -200 gives -36.33, which is clamped to 0. The far side
                // is capped at br_Source size minus frame size, so the frame stays on the image.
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


            // Each flag is tested on its own, so more than one set flag would run more than one
            // resize in the same event; Crop_Rectangle_MouseDown sets only one.
            if (IsCrop_Rectangle_Resize_Right == true)
            {
                Resize_Crop_Rectangle_Right(e);
            }
            if (IsCrop_Rectangle_Resize_Left == true)
            {
                Resize_Crop_Rectangle_Left(e);
            }
            if (IsCrop_Rectangle_Resize_Top == true)
            {
                Resize_Crop_Rectangle_Top(e);
            }
            if (IsCrop_Rectangle_Resize_Bottom == true)
            {
                Resize_Crop_Rectangle_Bottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightBottom == true)
            {
                Resize_Crop_Rectangle_RightBottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightTop == true)
            {
                Resize_Crop_Rectangle_RightTop(e);
            }
            if (IsCrop_Rectangle_Resize_LeftBottom == true)
            {
                Resize_Crop_Rectangle_LeftBottom(e);
            }
            if (IsCrop_Rectangle_Resize_LeftTop == true)
            {
                Resize_Crop_Rectangle_LeftTop(e);
            }

            // Cursor zones are StrokeThickness-wide bands along each side of the frame. Corners
            // are checked before sides, in the same order as Crop_Rectangle_MouseDown hit-tests,
            // and the interior shows the move cursor.
            if (ismouseenter == true)
            {
                if ((((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)) ||
                    (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNWSE;
                }
                else if ((((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)) && ((e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)))
                    || (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness && (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNESW;
                }
                else if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)
                    || (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeWE;
                }
                else if ((e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
                    || (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNS;
                }
                else
                {
                    Crop_Rectangle.Cursor = Cursors.SizeAll;
                }
            }

            // Runs on every move event, not only during drags, so the shade always follows the
            // frame.
            Crop_Rectangle_Transform();
        }
        /// <summary>
        /// Releasing the button ends every kind of drag.
        /// </summary>
        private void Crop_Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
        {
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
        /// Picks the drag from where the press lands: a corner square of StrokeThickness first,
        /// then a side band, otherwise a move. With StrokeThickness 10 and a 400x240 frame, (395,
        /// 5) is the top-right corner, (395, 120) is the right side and (200, 120) is a move.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.GetPosition(Crop_Rectangle).X >= 0
                    && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness
                    && e.GetPosition(Crop_Rectangle).Y >= 0
                    && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness
                && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width
                && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness
                && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0
                  && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness
                  && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness
                  && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0
                  && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness
                  && e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness
                  && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0
                  && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness
                     && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0
                  && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Top = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness
                     && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_Bottom = true;
            }
            else
            {
                isleftbuttondown = true;
            }

            // Start values are captured for every kind of drag; the move and resize methods
            // measure travel from them.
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
        /// Sizes the four shade tracks around the frame: the left column and top row equal the
        /// margins, and the right column and bottom row take what is left of br_Source. A 1594-wide
        /// image with left 163.67 and width 1266.67 gives a right column of 163.66. A negative
        /// remainder makes GridLength throw, and the catch stops the update at that track.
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
        /// Resizes from the right edge with the left and top fixed: width is the start width plus
        /// horizontal travel, and height follows the aspect. The size is capped by the space below,
        /// then by the space to the right, and floored at one tenth of each ratio. At 800:480,
        /// start width 400 with travel +100 gives 500x300; travel -350 gives 50, so 80x48.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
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
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10);
                    Crop_Rectangle.Height = (crop_height_ratio / 10);
                }

            }
            catch
            {
                // A negative width makes the Width setter throw; the catch falls back to the
                // minimum size.
                Crop_Rectangle.Width = (crop_width_ratio / 10);
                Crop_Rectangle.Height = (crop_height_ratio / 10);
            }

        }
        /// <summary>
        /// Moves the left edge while the right edge stays: left margin is start margin plus travel,
        /// and width is start width minus travel. Start margin 100, width 500 and travel +50 give
        /// margin 150, width 450 and height 270 at 800:480. Past the image's left side the margin
        /// is pinned at 0, and the size changes only if the height has reached the space below.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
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
                        else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                        {
                            // When the minimum applies, the margin is not written, so the frame
                            // shrinks toward its current left edge.
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        // Reached when the computed width is negative; the minimum-width frame is
                        // placed so its right edge stays at the start: margin 100 and width 500
                        // give a left margin of 600 - 80 = 520.
                        Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Vertical mirror of the right-edge resize: height is start height plus vertical travel
        /// and width follows the aspect, then the caps for the space below and to the right and the
        /// one-tenth minimum apply. At 480:800, start height 500 with travel +100 gives 600 high
        /// and 360 wide.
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
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10);
                    Crop_Rectangle.Height = (crop_height_ratio / 10);
                }

            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio / 10);
                Crop_Rectangle.Height = (crop_height_ratio / 10);
            }

        }
        /// <summary>
        /// Moves the top edge while the bottom stays: top margin is start margin plus vertical
        /// travel, height is start height minus travel, and width comes from the aspect. Past the
        /// image top the margin is pinned at 0, and the width is capped if it has reached the space
        /// to the right.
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
                        else if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        // Keeps the bottom edge at its start while using the minimum height: start
                        // top 50 and height 300 give a top margin of 350 - 48 = 302 at 800:480.
                        Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Same arithmetic as the right-edge resize; the corner follows horizontal travel only, and
        /// vertical pointer movement has no effect.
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
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10);
                    Crop_Rectangle.Height = (crop_height_ratio / 10);
                }
            }
            catch { }

        }
        /// <summary>
        /// Same arithmetic as the top-edge resize; the corner follows vertical travel only and the
        /// left edge stays put.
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
                        else if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Same arithmetic as the left-edge resize, driven by horizontal travel only; the top edge
        /// stays put.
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
                        else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Moves the top-left corner along the frame's diagonal using vertical travel only: top
        /// moves by dy, left by dy times the width:height ratio, and the bottom-right corner stays.
        /// At 800:480, dy = 30 moves left by 50 and shrinks the frame by 50x30. An event that would
        /// put either margin below 0 leaves the frame unchanged.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                Crop_Rectangle_Margin.Left = Margin_X_Original + ((e.GetPosition(br_Source).Y - Mouse_Y)) * (crop_width_ratio / crop_height_ratio);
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

                        // Below the minimum height the frame takes the minimum size without its
                        // margin being written, so it shrinks toward its current top-left corner.
                        if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                    }
                }
            }
            catch
            {

            }
        }
        #endregion
    }
}
