/*
 * Loads a still image or an animated GIF into a crop editor, lets the user move and resize a crop
 * rectangle that keeps a 400:864 width-to-height shape, and on confirmation crops and stretches
 * the picture (or every GIF frame) to 400x864 before passing the result to MainData.Panel_OLED3.
 * InputImage prepares everything. It writes GIF frames or a downsized still into a fixed temp
 * folder, sizes br_Source and sourceImg to the picture's pixel size, and centres Crop_Rectangle.
 * Because the image is shown at its pixel size, the rectangle's margin and size double as pixel
 * coordinates. The mouse handlers change only that margin and size, and Button_OK_Click reads them
 * back to crop. The OK and Cancel buttons both empty the temp folder afterwards. The OK path
 * depends on strTempImagePath and delayDatas as InputImage left them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Image = System.Drawing.Image;
using Path = System.IO.Path;
using UC_Coreliquid;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_ImageEditor : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Adorner created by AddCropToElement; RemoveCropFromCur takes it off _felCur's adorner
        /// layer before a new one is attached.
        /// </summary>
        private CroppingAdorner _clp;
        private FrameworkElement _felCur;
        private double tempX;
        private double tempY;
        private double ImageWidth;
        private double ImageHeigh;
        /// <summary>
        /// Width-to-height shape of the crop rectangle (used as crop_width_ratio /
        /// crop_height_ratio and its inverse). InputImage overwrites both with 400 and 864, and one
        /// tenth of each (40 x 86.4) is the smallest size the resize handlers allow.
        /// </summary>
        private double crop_height_ratio = 400;
        private double crop_width_ratio = 864;
        private double MouseX;
        private double MouseY;
        private double Margin_X;
        private double Margin_Y;
        /// <summary>
        /// Size caps applied only to still images in InputImage; GIF frames are kept at their own
        /// size.
        /// </summary>
        private int MaxWidth = 1594;
        private int MaxHeight = 864;
        private bool IsCrop_Rectangle_Resize_RightTop;
        private bool IsCrop_Rectangle_Resize_LeftTop;
        private bool IsCrop_Rectangle_Resize_LeftBottom;
        private bool IsCrop_Rectangle_Resize_RightBottom;
        /// <summary>
        /// Working copy of Crop_Rectangle.Margin. Thickness is a struct, so edits to this field
        /// reach the screen only when it is assigned back to Crop_Rectangle.Margin.
        /// </summary>
        private Thickness Crop_Rectangle_Margin = new Thickness();
        private bool IsCrop_Rectangle_Resize_Right;
        private bool IsCrop_Rectangle_Resize_Left;
        private bool IsCrop_Rectangle_Resize_Top;
        private bool IsCrop_Rectangle_Resize_Bottom;
        /// <summary>
        /// True while a press that began inside the rectangle (not on its border) is dragging the
        /// whole rectangle.
        /// </summary>
        private bool isleftbuttondown;
        private bool ismouseenter;
        private bool isMainWindow_mouseenter;
        /// <summary>
        /// Mouse_X/Mouse_Y and the four fields after them are a snapshot taken on mouse down; every
        /// move and resize is computed as snapshot plus the pointer's offset from it, not step by
        /// step.
        /// </summary>
        private double Mouse_X;
        private double Mouse_Y;
        private double Margin_X_Original;
        private double Margin_Y_Original;
        private double Crop_Rectangle_Original_Width;
        private double Crop_Rectangle_Original_Height;
        private double tempImageWidth;
        private double tempImageHeight;
        /// <summary>
        /// Still image to crop: either the chosen file or a downsized copy in the temp folder. Left
        /// empty for GIFs, and Button_OK_Click uses that emptiness to pick the GIF branch.
        /// </summary>
        private string strTempImagePath = "";
        /// <summary>
        /// PNG of the first rendered GIF frame, shown as the preview; empty for still images.
        /// </summary>
        private string strTempFirstGifPath = "";
        /// <summary>
        /// Fixed working folder under the root of the system drive. Frames, resized copies and the
        /// output file all go here, and both buttons delete every file in it.
        /// </summary>
        private string tempImageFilePath = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\LCD\\";
        /// <summary>
        /// Per-frame delays in milliseconds from GetGifMetadataDelay, indexed like the frames;
        /// SaveTempFileToGifAsync reads them by file index.
        /// </summary>
        private List<int> delayDatas;
        /// <summary>
        /// Set by InputImage: false when the GIF could not be decoded or no frame was written; the
        /// other flag marks a GIF with exactly one frame.
        /// </summary>
        public bool bInputFileSuccess = false;
        public bool bIsFrameOnlyOne = false;
        /// <summary>
        /// Opaque mode string saved by InputImage and handed unchanged to AddImageToUI.
        /// </summary>
        string functionMode = "";
        /// <summary>
        /// Spinner animation built in the constructor, started at the start of Button_OK_Click and
        /// stopped when it ends or fails.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard story = new System.Windows.Media.Animation.Storyboard();

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap creates; without this call each crop
        /// would leave one GDI object behind.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public UC_Panel_ImageEditor()
        {
            InitializeComponent();

            // 3600 degrees over 20 seconds spins the loading icon at 180 degrees per second, ten
            // turns per cycle, repeated forever.
            var myAnimation = new System.Windows.Media.Animation.DoubleAnimation
            {
                From = 0,
                To = 360 * 10,
                Duration = new Duration(TimeSpan.FromSeconds(20))

            };

            // A fresh RotateTransform is assigned first so that the property path
            // RenderTransform.Angle has an object to animate.
            RotateTransform rt = new RotateTransform();
            LCD_Loading.RenderTransform = rt;
            System.Windows.Media.Animation.Storyboard.SetTarget(myAnimation, LCD_Loading);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(myAnimation,
                                                                        new PropertyPath("RenderTransform.Angle"));
            myAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(myAnimation);

        }

        private void Button_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Any file in the folder is removed, not only ones this control wrote;
            // Directory.GetFiles throws if the folder does not exist.
            string[] FileNames = Directory.GetFiles(tempImageFilePath);
            for (int i = 0; i < FileNames.Length; i++)
            {
                // A file that cannot be deleted is skipped so the rest are still removed.
                try
                {
                    if (File.Exists(FileNames[i]))
                    {
                        File.Delete(FileNames[i]);
                    }
                }
                catch { }
            }
            sourceImg.Source = null;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Collapsed;
        }

        private async void Button_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The spinner is shown before the first await so it can render while the cropping runs
            // on a worker thread.
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // Output is always named tempfile.gif or tempfile.png in the temp folder;
            // SaveTempFileToGifAsync skips any path containing "tempfile", so the output is not
            // read back as a frame.
            string filename = tempImageFilePath + "tempfile";

            // InputImage clears strTempImagePath for GIFs, so an empty value here means the frame
            // PNGs in the temp folder are what gets cropped.
            if (string.IsNullOrEmpty(strTempImagePath))               
            {
                try
                {
                    filename += ".gif";
                    // The folder is listed before the GIF is created, so the list holds the frame
                    // PNGs plus anything else already in the folder.
                    string[] FilesPath = Directory.GetFiles(tempImageFilePath);
                    // Each value is floored, then converted to Int16; for example a margin of
                    // 123.7 becomes 123. Convert.ToInt16 throws OverflowException above 32767, and
                    // the catch below handles it. The last two arguments make every frame 400 wide
                    // and 864 high.
                    await CropImageAndSaveAsync(FilesPath,
                                                Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                                                Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                                                Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                                                Convert.ToInt16(Math.Floor(Crop_Rectangle.Height)),
                                                System.Drawing.Color.Transparent, 400, 864);
                    // 100 ms is the encoder's default delay; each frame actually gets its own
                    // entry from delayDatas.
                    await SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                }
                catch 
                {
                    // On any failure the spinner and mask are taken down and the method returns.
                    // The frame files stay in the folder and the edit grid stays open.
                    story.Stop();
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    return;                
                }                

                // Only a path is passed, and the file is deleted a few lines below, so whatever
                // AddImageToUI needs from it must be read before that call returns.
                MainData.Panel_OLED3.AddImageToUI("Gif", filename, functionMode);
            }
            else
            {
                // The still-image branch runs synchronously on the UI thread with the same 400x864
                // output size and a transparent background.
                filename += ".png";
                CropImageAndSave(strTempImagePath, filename, System.Drawing.Color.Transparent, 400, 864);
                MainData.Panel_OLED3.AddImageToUI("Image", filename, functionMode);
            }

            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            // Clears the frames and any resized copy. When the still image was used unresized,
            // strTempImagePath points at the user's own file, which is outside this folder and is
            // not touched.
            string[] FileNames = Directory.GetFiles(tempImageFilePath);
            for (int i = 0; i < FileNames.Length; i++)
            {
                try
                {
                    if (File.Exists(FileNames[i]))
                    {
                        File.Delete(FileNames[i]);
                    }
                }
                catch { }
            }

            sourceImg.Source = null;            

            story.Stop();
            Canvas_Loading.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Entry point called from outside. Image.FromFile is used only to read the pixel size and
        /// is disposed at once, which releases the lock it holds on the file. After the awaits,
        /// this method sets up the crop rectangle and preview.
        /// </summary>
        public async void InputImage(string file, string _functionMode)
        {
            functionMode = _functionMode;
            Image Src_Image = Image.FromFile(file);
            int imageWidth = Src_Image.Width;
            int imageHeight = Src_Image.Height;
            bool isResize = false;
            Src_Image.Dispose();

            strTempFirstGifPath = "";
            strTempImagePath = "";

            double OffsetX = 0;
            double OffsetY = 0;
            // Success is assumed up front; only the two GIF error paths set it back to false
            // before returning.
            bInputFileSuccess = true;
            bIsFrameOnlyOne = false;

            // Any path that contains ".gif" anywhere, compared in lower case, takes the GIF
            // branch.
            if (file.ToLower().Contains(".gif"))
            {
                // Null means the decoder was not a GIF decoder. A decodable GIF returns one delay
                // per frame.
                delayDatas = GetGifMetadataDelay(file);
                if (delayDatas == null)
                {
                    MessageBox.Show("Invalid gif format.");
                    bInputFileSuccess = false;
                    return;
                }

                if (delayDatas.Count == 1)
                {
                    bIsFrameOnlyOne = true;
                }

                // Renders every frame into the temp folder. This runs only after the decoder was
                // confirmed to be a GIF decoder above, so the same decode inside that method has a
                // decoder to work with.
                strTempFirstGifPath = await GifImageProcessAsync(file, tempImageFilePath);
                if (string.IsNullOrEmpty(strTempFirstGifPath))
                {
                    MessageBox.Show("File format error");
                    bInputFileSuccess = false;
                    return;
                }
            }
            else
            {
                // Width and height are capped one at a time, and the other side is scaled by the
                // same factor, so the picture keeps its proportions. For example, 2000x500
                // becomes 1594x398.
                if (imageWidth > MaxWidth)
                {
                    // The long product avoids int overflow for very large images, and Math.Max
                    // keeps a very thin image from reaching zero pixels: 5000x1 gives 1 * 1594 /
                    // 5000 = 0, which becomes 1.
                    imageHeight = Math.Max(1, (int)((long)imageHeight * MaxWidth / imageWidth));
                    imageWidth = MaxWidth;
                    isResize = true;
                }

                // A tall image is capped on height alone: 1000x2000 becomes 432x864.
                if (imageHeight > MaxHeight)
                {
                    imageWidth = Math.Max(1, (int)((long)imageWidth * MaxHeight / imageHeight));
                    imageHeight = MaxHeight;
                    isResize = true;
                }

                if (isResize)
                {
                    // With source origin 0,0 the whole image is redrawn at the new size into
                    // resizeImage.png in the temp folder.
                    strTempImagePath = ImageResizeAndSave(file, 0, 0, imageWidth, imageHeight, 
                                                          tempImageFilePath + "resizeImage.png");
                }
                else
                {
                        strTempImagePath = file;
                }
            }            

            // br_Source gets the picture's pixel size so that the crop rectangle's margins,
            // measured inside it, are pixel offsets into the image.
            br_Source.Width = imageWidth;
            br_Source.Height = imageHeight;
            crop_width_ratio = 400;
            crop_height_ratio = 864;

            // If the image is at least as wide as the 400:864 shape, the rectangle takes the full
            // height. For 1594x398: 1594 >= 398 * 0.463, so the rectangle is 398 high and 184.26
            // wide. Otherwise it takes the full width, for example 300x864 gives 300 by 648.
            if (imageWidth >= (imageHeight * (crop_width_ratio / crop_height_ratio)))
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
            // imageWidth / 2 is integer division before the double subtraction. For 1594 wide with
            // a 184.26 rectangle the left offset is 797 - 92.13 = 704.87.
            OffsetX = imageWidth / 2 - Crop_Rectangle.Width / 2d;
            OffsetY = imageHeight / 2 - Crop_Rectangle.Height / 2d;

            // Integer halving can go slightly below zero. For 1593 wide with a full-width
            // rectangle: 796 - 796.5 = -0.5, clamped to 0.
            Crop_Rectangle_Margin.Left = OffsetX < 0 ? 0 : OffsetX;
            Crop_Rectangle_Margin.Top = OffsetY < 0 ? 0 : OffsetY;
            Crop_Rectangle.Margin = Crop_Rectangle_Margin;

            // These grid rows and columns form the shaded bands around the rectangle. They start
            // at zero and Crop_Rectangle_Transform sizes them on the first mouse move.
            CropRange_Width_0.Width = new GridLength(0d);
            CropRange_Height_0.Height = new GridLength(0d);
            CropRange_Width_2.Width = new GridLength(0d);
            CropRange_Height_2.Height = new GridLength(0d);
            ImageWidth = crop_width_ratio;
            ImageHeigh = crop_height_ratio;

            // For GIFs the preview is the first frame PNG; for stills it is the file or the
            // resized copy.
            string showPath = string.IsNullOrEmpty(strTempFirstGifPath) ? strTempImagePath : strTempFirstGifPath;

            SetImageSource(showPath, sourceImg);
            br_Source.Visibility = Visibility.Visible;
            cv_Crop_BackGround.Visibility = Visibility.Visible;
        }

        private void SourceImg_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void SourceImg_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Crops the still image at the rectangle's floored pixel coordinates, writes that as PNG,
        /// then stretches the PNG in place to width x height. The rectangle already has the 400:864
        /// shape, so the stretch scales both sides by nearly the same factor: 184x398 becomes
        /// 400x864 at about 2.17 each way.
        /// </summary>
        private void CropImageAndSave(string FilePath, string SaveFilePath, System.Drawing.Color color, int width, int height)
        {
            System.Drawing.Bitmap Img = (System.Drawing.Bitmap)Image.FromFile(FilePath);

            // The GDI+ bitmap is turned into a WPF BitmapSource through an HBITMAP so
            // CroppedBitmap can cut the region; the handle is released right after with
            // DeleteObject.
            IntPtr hBitmap = Img.GetHbitmap();
            CroppedBitmap Crop_Image = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                                            IntPtr.Zero, Int32Rect.Empty,
                                            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()),
                                            new Int32Rect(Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Left)),
                                                          Convert.ToInt16(Math.Floor(Crop_Rectangle.Margin.Top)),
                                                          Convert.ToInt16(Math.Floor(Crop_Rectangle.Width)),
                                                          Convert.ToInt16(Math.Floor(Crop_Rectangle.Height))));
            DeleteObject(hBitmap);
            // The source is disposed before the output file is opened because Image.FromFile keeps
            // its file locked while the image is alive.
            Img.Dispose();
            Stream myStream = new FileStream(SaveFilePath, FileMode.Create);

            PngBitmapEncoder myBitmapEncoder = new PngBitmapEncoder();
            myBitmapEncoder.Frames.Add(BitmapFrame.Create(Crop_Image));

            myBitmapEncoder.Save(myStream);
            myStream.Close();
            myStream.Dispose();
            // Input and output are the same path, which works because that method disposes the
            // loaded image before it opens the file for writing.
            ImageResizeAndSave(SaveFilePath,SaveFilePath, width, height, color);
        }
       
        /// <summary>
        /// Stretches the whole image to exactly Width x Height without keeping its shape, over a
        /// canvas first filled with color. Transparent areas of the source keep that background.
        /// </summary>
        private void ImageResizeAndSave(string ImageFilePath, string SaveFilePath,int Width,int Height, System.Drawing.Color color)
        {
            System.Drawing.Bitmap Img = (System.Drawing.Bitmap)Image.FromFile(ImageFilePath);
            
            System.Drawing.Bitmap Resize_bmp = new System.Drawing.Bitmap(Width, Height);
            System.Drawing.Graphics Resize_g = System.Drawing.Graphics.FromImage(Resize_bmp);

            Resize_g.InterpolationMode = InterpolationMode.High;
            Resize_g.SmoothingMode = SmoothingMode.HighQuality;
            Resize_g.Clear(color);
            Resize_g.DrawImage(Img,
                         new System.Drawing.Rectangle(0, 0,
                         Resize_bmp.Width, Resize_bmp.Height),
                         new System.Drawing.Rectangle(0, 0,
                         Img.Width, Img.Height),
                         System.Drawing.GraphicsUnit.Pixel);
         
            // Disposing first releases the file lock, so SaveFilePath may equal ImageFilePath and
            // the file is simply overwritten.
            Img.Dispose();
            Stream myStream = new FileStream(SaveFilePath, FileMode.Create); 
            Resize_bmp.Save(myStream, ImageFormat.Png);
            myStream.Close();
            myStream.Dispose();
            Resize_bmp.Dispose();
        }

        /// <summary>
        /// Draws the source rectangle starting at X,Y with the image's full size into a ResizeWidth
        /// x ResizeHeight canvas over a transparent background, saves it as PNG and returns the
        /// save path. Called with 0,0, this scales the whole picture.
        /// </summary>
        private string ImageResizeAndSave(string ImageFilesPath, int X, int Y, int ResizeWidth, int ResizeHeight,string SaveFileName)
        {
            System.Drawing.Bitmap Img = (System.Drawing.Bitmap)Image.FromFile(ImageFilesPath);
            
            System.Drawing.Bitmap Resize_bmp = new System.Drawing.Bitmap(ResizeWidth, ResizeHeight);
            System.Drawing.Graphics Resize_g = System.Drawing.Graphics.FromImage(Resize_bmp);

            Resize_g.InterpolationMode = InterpolationMode.High;
            Resize_g.SmoothingMode = SmoothingMode.HighQuality;
            Resize_g.Clear(System.Drawing.Color.Transparent);
            Resize_g.DrawImage(Img,
                         new System.Drawing.Rectangle(0, 0,
                         Resize_bmp.Width, Resize_bmp.Height),
                         new System.Drawing.Rectangle(X, Y,
                         Img.Width,  Img.Height),
                         System.Drawing.GraphicsUnit.Pixel);
         
            Img.Dispose();
            Stream myStream = new FileStream(SaveFileName, FileMode.Create); 
            Resize_bmp.Save(myStream, ImageFormat.Png);
            myStream.Close();
            myStream.Dispose();
            Resize_bmp.Dispose();
            return SaveFileName;
        }

        /// <summary>
        /// Loads through a stream that is closed right away, which works because InitImage decodes
        /// fully during EndInit. The control is then sized to the bitmap's pixel dimensions with
        /// Stretch.Fill, so one layout unit matches one image pixel.
        /// </summary>
        private void SetImageSource(string ImageFilePath, System.Windows.Controls.Image ImageControl)
        {
            FileStream fs = new FileStream(ImageFilePath, FileMode.Open, FileAccess.Read);
            BitmapImage bi = InitImage(fs);
            fs.Close();
            fs.Dispose();
            ImageControl.Height = bi.PixelHeight;
            ImageControl.Width = bi.PixelWidth;
            ImageControl.Source = bi;
            ImageControl.Stretch = Stretch.Fill;
        }
        
        /// <summary>
        /// 重敊捘繚朢絞煙躉BitmapImage
        /// </summary>
        /// <param name="ImageStream">Image Stream</param>
        /// <returns>BitmapImage</returns>
        public BitmapImage InitImage(Stream ImageStream)
        {
            // Builds a BitmapImage from an open stream. The caller keeps ownership of the stream
            // and may close it once this returns.
            BitmapImage Img = new BitmapImage();
            Img.BeginInit();
            Img.StreamSource = ImageStream;
            // OnLoad makes EndInit read and decode the whole stream at once; without it the image
            // would keep reading from a stream the caller has already closed.
            Img.CacheOption = BitmapCacheOption.OnLoad;
            Img.EndInit();
            return Img;
        }

        public List<int> GetGifMetadataDelay(string GifFilePath)
        {
            GifBitmapDecoder gifDecoderAsBmp;
            GifFile gifMetadata;
            // GetDecoder and GetFrameMetadata come from ImageMethods. Any decoder that is not a
            // GifBitmapDecoder makes this method return null.
            gifDecoderAsBmp = ImageMethods.GetDecoder(GifFilePath, out gifMetadata) as GifBitmapDecoder;
            List<int> tempData = new List<int>();

            if (gifDecoderAsBmp != null)
            {
                int i = 0;

                foreach (BitmapFrame p in gifDecoderAsBmp.Frames)
                {

                    // Frame metadata is looked up by the running index, so i must stay in step
                    // with the enumeration of Frames.
                    var meta = ImageMethods.GetFrameMetadata(gifDecoderAsBmp, gifMetadata, i);

                    // TimeSpan.TotalMilliseconds is the whole delay in milliseconds.
                    tempData.Add((int)(meta.Delay.TotalMilliseconds));

                    i++;
                }
                return tempData;
            }
            else return null;
        }

        /// <summary>
        /// Renders each GIF frame onto a canvas of the given size, honouring each frame's disposal
        /// method, and writes each one as a four-digit PNG (frame 7 becomes 0007.png). Returns the
        /// path of frame 0 or an empty string when there are no frames.
        /// </summary>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath, System.Drawing.Size size)
        {
            string strFirstPath = string.Empty;

            await Task.Run(() =>
            {
                GifBitmapDecoder gifDecoderAsBmp;
                GifFile gifMetadata;
                gifDecoderAsBmp = ImageMethods.GetDecoder(GifFilePath, out gifMetadata) as GifBitmapDecoder;

            // build frame to frame
                int i = 0;
                // The canvas the next frame is drawn over; null means that frame starts from an
                // empty canvas.
                BitmapSource previous = null;
                foreach (BitmapFrame p in gifDecoderAsBmp.Frames)
                {

                    var meta = ImageMethods.GetFrameMetadata(gifDecoderAsBmp, gifMetadata, i);

                    // render frame in final context
                    var fdm = meta.DisposalMethod;

                    // Each frame is composed over previous, so the order of frames and the update
                    // of previous after each one both matter.
                    var current = ImageMethods.MakeFrame(size, p, meta, previous);
                    switch (fdm)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            // save frame
                            // at next iteration of fdm clear to last frame
                            previous = current;
                            break;
                        // With a full-size frame, restoring the background empties the whole
                        // canvas, so the next frame starts from null; otherwise only this frame's
                        // area is cleared.
                        case FrameDisposalMethod.RestoreBackground:
                            // if not full frame - clear to prewious
                            previous = ImageMethods.IsFullFrame(meta, size) ? null : ImageMethods.ClearArea(current, meta);
                            break;
                        // previous is left unchanged, so the next frame is drawn over the canvas
                        // as it was before this frame.
                        case FrameDisposalMethod.RestorePrevious:
                            // keep data to reuse at clear to preriously rendered
                            break;
                    }

                    string fileN = i.ToString("0000");
                    string fileOutPath = System.IO.Path.Combine(SaveToTempFilePath, fileN + ".png");

                    // save frames
                    using (FileStream stream = new FileStream(fileOutPath, FileMode.Create))
                    {
                        PngBitmapEncoder encoderP = new PngBitmapEncoder();
                        encoderP.Frames.Add(BitmapFrame.Create(current));
                        encoderP.Save(stream);
                        stream.Close();
                    }

                    if (i.Equals(0))
                        { strFirstPath = fileOutPath; }
                    i++;
                }
            });
            return strFirstPath;
        }        
        
        /// <summary>
        /// Same frame rendering as the overload above, but the canvas is the GIF's own full size
        /// from GetFullSize, and files are named with three-digit padding. This is the overload
        /// InputImage uses.
        /// </summary>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath)
        {
            string strFirstPath = string.Empty;

            await Task.Run(() =>
            {
                GifBitmapDecoder gifDecoderAsBmp;
                GifFile gifMetadata;
                gifDecoderAsBmp = ImageMethods.GetDecoder(GifFilePath, out gifMetadata) as GifBitmapDecoder;

            // get size image. Required for the logical screen
                System.Drawing.Size fullSize = ImageMethods.GetFullSize(gifDecoderAsBmp, gifMetadata);

            // build frame to frame
                int i = 0;
                BitmapSource previous = null;
                foreach (BitmapFrame p in gifDecoderAsBmp.Frames)
                {

                    var meta = ImageMethods.GetFrameMetadata(gifDecoderAsBmp, gifMetadata, i);

                    // render frame in final context
                    var fdm = meta.DisposalMethod;

                    var current = ImageMethods.MakeFrame(fullSize, p, meta, previous);
                    switch (fdm)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            // save frame
                            // at next iteration of fdm clear to last frame
                            previous = current;
                            break;
                        case FrameDisposalMethod.RestoreBackground:
                            // if not full frame - clear to prewious
                            previous = ImageMethods.IsFullFrame(meta, fullSize) ? null : ImageMethods.ClearArea(current, meta);
                            break;
                        case FrameDisposalMethod.RestorePrevious:
                            // keep data to reuse at clear to preriously rendered
                            break;
                    }

                    // Pads to three digits: 7 becomes 007 and 42 becomes 042, while 1234 stays
                    // 1234.
                    string fileN = i.ToString().Length == 1 ? "00" + i
                                   : i.ToString().Length == 2 ? "0" + i
                                   : i.ToString();
                    string fileOutPath = System.IO.Path.Combine(SaveToTempFilePath, fileN + ".png");

                    // save frames
                    using (FileStream stream = new FileStream(fileOutPath, FileMode.Create))
                    {
                        PngBitmapEncoder encoderP = new PngBitmapEncoder();
                        encoderP.Frames.Add(BitmapFrame.Create(current));
                        encoderP.Save(stream);
                        stream.Close();
                    }

                    if (i.Equals(0))
                    { strFirstPath = fileOutPath; }
                    i++;
                }
                // The returned path is replaced by the first entry Directory.GetFiles reports for
                // the whole folder, which may not be the frame-0 name recorded in the loop. With
                // an empty folder the loop's value is kept.
                string[] FilesPath = Directory.GetFiles(SaveToTempFilePath);
                if (FilesPath.Length > 0)
                {
                    strFirstPath = FilesPath[0];
                }
            });
            return strFirstPath;
        }        

        /// <summary>
        /// Overwrites every listed file with its crop at X,Y,Width,Height, then stretches it in
        /// place to resizeWidth x resizeHeigh over BackColor. Everything runs on a worker thread.
        /// An empty array makes FilesPath[0] throw after the loop, which the caller's catch treats
        /// as a failure.
        /// </summary>
        private async Task<string> CropImageAndSaveAsync(string[] FilesPath, int X, int Y, int Width, int Height, 
                                                     System.Drawing.Color BackColor,
                                                     int resizeWidth, int resizeHeigh)
        {
            await Task.Run(() =>
            {
                for (int i = 0; i < FilesPath.Length; i++)
                {
                    System.Drawing.Bitmap Img = (System.Drawing.Bitmap)Image.FromFile(FilesPath[i]);

                    IntPtr hBitmap = Img.GetHbitmap();
                    CroppedBitmap Crop_Image = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                                                    IntPtr.Zero, Int32Rect.Empty,
                                                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()),
                                                    new Int32Rect(X, Y, Width, Height));
                    DeleteObject(hBitmap);
                    // The source must be disposed before the same path is reopened with
                    // FileMode.Create, because Image.FromFile holds a lock on it.
                    Img.Dispose();
                    Stream myStream = new FileStream(FilesPath[i], FileMode.Create);

                    PngBitmapEncoder myBitmapEncoder = new PngBitmapEncoder();
                    myBitmapEncoder.Frames.Add(BitmapFrame.Create(Crop_Image));

                    myBitmapEncoder.Save(myStream);
                    myStream.Close();
                    myStream.Dispose();
                    ImageResizeAndSave(FilesPath[i], FilesPath[i], resizeWidth, resizeHeigh, BackColor);
                }
            });
            return FilesPath[0];
        }

        /// <summary>
        /// Builds an animated GIF at SaveFilePath from the folder's images in listing order. Each
        /// frame gets DelayDatas at the same index as its file, at 4-bit quality, and
        /// DefaultMilliSec is the encoder's default delay. Disposing the encoder at the end of the
        /// using block completes the file.
        /// </summary>
        public async Task SaveTempFileToGifAsync(string Temp_ImageFolderPath, string SaveFilePath, 
                                             int DefaultMilliSec, List<int> DelayDatas)
        {
            await Task.Run(() =>
            {
                using (var Gif_Encoder = AnimatedGif.Create(SaveFilePath, DefaultMilliSec))
                {                  
                    string[] FilesPath =Directory.GetFiles(Temp_ImageFolderPath);
                    for (int i = 0; i < FilesPath.Length; i++)
                    {
                        // Skips the output file itself. Its index is still counted, so the delays
                        // of later files keep their positions.
                        if (FilesPath[i].IndexOf("tempfile") < 0)
                        {
                            try
                            {
                                // The stream stays open until after AddFrame because an Image made
                                // with FromStream needs its stream for as long as the image is
                                // used.
                                FileStream fs = File.OpenRead(FilesPath[i]);
                                System.Drawing.Image image = System.Drawing.Image.FromStream(fs);
                                Gif_Encoder.AddFrame(image, DelayDatas[i],
                                                               GifQuality.Bit4);
                                fs.Close();
                                fs.Dispose();
                                image.Dispose();
                            }
                            catch (Exception ex)
                            {
                                string error = ex.Message;
                            }
                        }
                    }
                };
            });
        }

        /// <summary>
        /// Attaches one CroppingAdorner covering 0,0,Width,Heigh to fel. Any adorner on the
        /// previously used element is removed first, so at most one is active at a time.
        /// </summary>
        private void AddCropToElement(FrameworkElement fel, double Width, double Heigh)
        {
            if (_felCur != null)
                RemoveCropFromCur();

            Rect r = new Rect(0, 0, Width, Heigh);
            var adL = AdornerLayer.GetAdornerLayer(fel);
            _clp = new CroppingAdorner(fel, r);
            adL.Add(_clp);
            // Resizing the adorner raises CropChanged, which leads to RefreshCropImage.
            _clp.CropChanged += new RoutedEventHandler(CropChanged);
            _felCur = fel;
        }

        private void CropChanged(object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
        }

        private void RefreshCropImage()
        {
            if (_clp != null)
            {
                Rect r = _clp.ClippingRectangle;
            }
        }

        /// <summary>
        /// Needs _felCur to still be the element _clp was added to; AddCropToElement calls it only
        /// when _felCur is set.
        /// </summary>
        private void RemoveCropFromCur()
        {
            var adL = AdornerLayer.GetAdornerLayer(_felCur);
            adL.Remove(_clp);
        }

        private void MainWindow_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }

        /// <summary>
        /// Leaving the window ends a drag or edge resize, so pressing again after re-entering does
        /// not resume from the old snapshot.
        /// </summary>
        private void MainWindow_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            isMainWindow_mouseenter = false;
            isleftbuttondown = false;
            IsCrop_Rectangle_Resize_Right = false;
            IsCrop_Rectangle_Resize_Left = false;
            IsCrop_Rectangle_Resize_Bottom = false;
            IsCrop_Rectangle_Resize_Top = false;
        }

        /// <summary>
        /// Runs on every pointer move over the rectangle. It applies the mode chosen on mouse down,
        /// then updates the cursor and the shaded bands.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (isleftbuttondown)
            {
                // Positions are taken against br_Source, which does not move, so the offset from
                // Mouse_X stays right while the rectangle itself shifts.
                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);

                // Keeps the rectangle inside the image: left stays in 0..(image width - rectangle
                // width). For example, original left 100 plus a 30 px drag gives 130; with a
                // 300-wide image and a 184-wide rectangle it stops at 116.
                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                else if (Crop_Rectangle_Margin.Left > (br_Source.Width - Crop_Rectangle.Width))
                {
                    Crop_Rectangle_Margin.Left = br_Source.Width - Crop_Rectangle.Width;
                }

                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }
                else if (Crop_Rectangle_Margin.Top > (br_Source.Height - Crop_Rectangle.Height))
                {
                    Crop_Rectangle_Margin.Top = br_Source.Height - Crop_Rectangle.Height;
                }

                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }

            // Mouse down sets at most one of these flags, so only one resize handler acts per
            // press.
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

            // The cursor only changes while the pointer is over the rectangle. The bands are
            // StrokeThickness wide inside each edge.
            if (ismouseenter == true)
            {
                // Top-left or bottom-right corner band gets the diagonal NW-SE cursor.
                if (((e.GetPosition(Crop_Rectangle).X >= 0) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)) &&
                     ((e.GetPosition(Crop_Rectangle).Y >= 0) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
                     ||
                     (e.GetPosition(Crop_Rectangle).X >= (Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width) &&
                     (e.GetPosition(Crop_Rectangle).Y >= (Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y <= (Crop_Rectangle.Height)))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNWSE;
                }
                else if (((e.GetPosition(Crop_Rectangle).X >= 0) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness))
                      && ((e.GetPosition(Crop_Rectangle).Y >= (Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y <= (Crop_Rectangle.Height)))
                      ||
                      ((e.GetPosition(Crop_Rectangle).Y >= 0) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
                      && ((e.GetPosition(Crop_Rectangle).X >= (Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNESW;
                }
                else if (((e.GetPosition(Crop_Rectangle).X >= 0) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness))
            || ((e.GetPosition(Crop_Rectangle).X >= (Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeWE;
                }
                else if (((e.GetPosition(Crop_Rectangle).Y >= 0) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
                    || ((e.GetPosition(Crop_Rectangle).Y >= (Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNS;
                }
                else
                {
                    Crop_Rectangle.Cursor = Cursors.SizeAll;
                }
            }

            // Recomputes the shaded bands after any move or resize made above.
            Crop_Rectangle_Transform();
        }

        /// <summary>
        /// Releasing the button ends every mode; the next press picks a mode again.
        /// </summary>
        private void Crop_Rectangle_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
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
        /// Picks the mode from where the press lands, in fixed order: the four corners (top-left,
        /// bottom-right, bottom-left, top-right), then the left, right, top and bottom edges, and
        /// otherwise a whole-rectangle drag. A point in both the left and top bands is a top-left
        /// corner, not a left edge.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((e.GetPosition(Crop_Rectangle).X >= 0) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness))
            {
                if ((e.GetPosition(Crop_Rectangle).Y >= 0) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
                {
                    IsCrop_Rectangle_Resize_LeftTop = true;
                    goto FirstGoTo;
                }
            }
            // With StrokeThickness 4 and width 184, X from 180 to 184 counts as the right band.
            if ((e.GetPosition(Crop_Rectangle).X >= (Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).X <= (Crop_Rectangle.Width)))
            {
                if ((e.GetPosition(Crop_Rectangle).Y >= (Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y <= (Crop_Rectangle.Height)))
                {
                    IsCrop_Rectangle_Resize_RightBottom = true;
                    goto FirstGoTo;
                }
            }

            if ((e.GetPosition(Crop_Rectangle).X >= 0) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness))
            {
                if ((e.GetPosition(Crop_Rectangle).Y >= (Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y <= (Crop_Rectangle.Height)))
                {
                    IsCrop_Rectangle_Resize_LeftBottom = true;
                    goto FirstGoTo;
                }
            }

            if ((e.GetPosition(Crop_Rectangle).Y >= 0) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
            {
                if ((e.GetPosition(Crop_Rectangle).X >= (Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
                {
                    IsCrop_Rectangle_Resize_RightTop = true;
                    goto FirstGoTo;
                }
            }

            if ((e.GetPosition(Crop_Rectangle).X >= 0) && (e.GetPosition(Crop_Rectangle).X <= (Crop_Rectangle.StrokeThickness)))
            {
                IsCrop_Rectangle_Resize_Left = true;
                goto FirstGoTo;
            }

            if ((e.GetPosition(Crop_Rectangle).X >= ((Crop_Rectangle.Width) - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).X <= (Crop_Rectangle.Width)))
            {
                IsCrop_Rectangle_Resize_Right = true;
                goto FirstGoTo;
            }

            if ((e.GetPosition(Crop_Rectangle).Y >= 0) && (e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
            {
                IsCrop_Rectangle_Resize_Top = true;
                goto FirstGoTo;
            }

            if ((e.GetPosition(Crop_Rectangle).Y >= ((Crop_Rectangle.Height) - Crop_Rectangle.StrokeThickness)) && (e.GetPosition(Crop_Rectangle).Y <= (Crop_Rectangle.Height)))
            {
                IsCrop_Rectangle_Resize_Bottom = true;
                goto FirstGoTo;
            }

            // Reached only when no border band was hit; each goto skips this line.
            isleftbuttondown = true;

            // Every mode takes the same snapshot, because all handlers compute from the starting
            // pointer, margin and size.
            FirstGoTo:
            Mouse_X = e.GetPosition(br_Source).X;
            Mouse_Y = e.GetPosition(br_Source).Y;
            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        private void Crop_Rectangle_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ismouseenter = true;
        }

        private void Crop_Rectangle_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ismouseenter = false;
        }

        /// <summary>
        /// Sizes the shaded bands: column 0 and row 0 take the left and top margins, and column 2
        /// and row 2 take the rest of the image beyond the rectangle. For a 1594-wide image, left
        /// 704.87 and width 184.26, the right band is 704.87. A negative remainder makes GridLength
        /// throw; that is caught and the bands keep their previous sizes.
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
        /// Right edge: width follows the pointer and height follows width at 864/400 = 2.16. Then
        /// it fits the space below the top margin, then the space right of the left margin, then
        /// the 40 x 86.4 minimum. Example: width 184 dragged +50 gives 234 by 505.44; with 398 px
        /// free below, that becomes 398 by 184.26.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }

                if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10d))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10d);
                    Crop_Rectangle.Height = (crop_height_ratio / 10d);
                }
            }
            catch
            {
                // A negative width makes the Width setter throw, so dragging past the left edge
                // falls back to the minimum size.
                Crop_Rectangle.Width = (crop_width_ratio / 10d);
                Crop_Rectangle.Height = (crop_height_ratio / 10d);
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Left edge: the right edge stays put while the left margin follows the pointer. For
        /// example, left 100 and width 200 dragged +30 becomes left 130 and width 170, with height
        /// kept at 2.16 times the width.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle_Margin.Left = Margin_X_Original + ((e.GetPosition(br_Source).X - Mouse_X));

                // Past the image's left side the margin is pinned at 0. The width is not grown
                // here; only the height is refitted if it overruns the bottom.
                if (Crop_Rectangle_Margin.Left < 0d)
                {
                    Crop_Rectangle_Margin.Left = 0;

                    if (Crop_Rectangle.Height >= (br_Source.Height - Crop_Rectangle.Margin.Top))
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (Crop_Rectangle.Height < (br_Source.Height - Crop_Rectangle.Margin.Top))
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - ((e.GetPosition(br_Source).X - Mouse_X));
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                        // In the height-overrun and minimum-size branches the new margin is not
                        // applied, so the left margin stays where it was.
                        if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else if (Crop_Rectangle.Width < (crop_width_ratio / 10d))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10d);
                            Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        // A negative width throws; the rectangle then shrinks to its minimum with
                        // its right edge kept at the original margin plus the original width. For
                        // example, 100 + 200 - 40 gives a left of 260.
                        Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10d);
                        Crop_Rectangle.Width = (crop_width_ratio / 10d);
                        Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Bottom edge: height follows the pointer and width follows height at 400/864. It is then
        /// fitted below the top margin, right of the left margin, and to the minimum, in that
        /// order. For example, height 398 dragged -100 gives 298 by about 137.96.
        /// </summary>
        private void Resize_Crop_Rectangle_Bottom(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle.Height = Crop_Rectangle_Original_Height + (e.GetPosition(br_Source).Y - Mouse_Y);
                Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);

                if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }

                if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10d))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10d);
                    Crop_Rectangle.Height = (crop_height_ratio / 10d);
                }
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio / 10d);
                Crop_Rectangle.Height = (crop_height_ratio / 10d);
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Top edge: the bottom stays put while the top margin follows the pointer and height
        /// shrinks by the same amount, with width at 400/864 of the height.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source).Y - Mouse_Y));

                // Above the image the top margin is pinned at 0; only the width is refitted if it
                // overruns the right side.
                if (Crop_Rectangle_Margin.Top < 0d)
                {
                    Crop_Rectangle_Margin.Top = 0;

                    if (Crop_Rectangle.Width >= (br_Source.Width - Crop_Rectangle.Margin.Left))
                    {
                        Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else if (Crop_Rectangle.Width < (br_Source.Width - Crop_Rectangle.Margin.Left))
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - ((e.GetPosition(br_Source).Y - Mouse_Y));
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);

                        if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else if (Crop_Rectangle.Height < (crop_height_ratio / 10d))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10d);
                            Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        // A negative height throws; the rectangle then goes to its minimum with
                        // its bottom kept at the original top plus the original height.
                        Crop_Rectangle.Width = (crop_width_ratio / 10d);
                        Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10d);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Bottom-right corner is driven by horizontal movement only and follows the same fitting
        /// steps as the right-edge handler; any exception leaves the size as it stood.
        /// </summary>
        private void Resize_Crop_Rectangle_RightBottom(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }

                if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10d))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10d);
                    Crop_Rectangle.Height = (crop_height_ratio / 10d);
                }
            }
            catch
            {
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Top-right corner is driven by vertical movement only and follows the same steps as the
        /// top-edge handler, so the bottom edge stays fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_RightTop(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source).Y - Mouse_Y));

                if (Crop_Rectangle_Margin.Top < 0d)
                {
                    Crop_Rectangle_Margin.Top = 0;

                    if (Crop_Rectangle.Width >= (br_Source.Width - Crop_Rectangle.Margin.Left))
                    {
                        Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else if (Crop_Rectangle.Width < (br_Source.Width - Crop_Rectangle.Margin.Left))
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - ((e.GetPosition(br_Source).Y - Mouse_Y));
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);

                        if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else if (Crop_Rectangle.Height < (crop_height_ratio / 10d))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10d);
                            Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10d);
                        Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10d);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Bottom-left corner is driven by horizontal movement only and follows the same steps as
        /// the left-edge handler, so the right edge stays fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftBottom(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle_Margin.Left = Margin_X_Original + ((e.GetPosition(br_Source).X - Mouse_X));

                if (Crop_Rectangle_Margin.Left < 0d)
                {
                    Crop_Rectangle_Margin.Left = 0;

                    if (Crop_Rectangle.Height >= (br_Source.Height - Crop_Rectangle.Margin.Top))
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (Crop_Rectangle.Height < (br_Source.Height - Crop_Rectangle.Margin.Top))
                    {
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - ((e.GetPosition(br_Source).X - Mouse_X));
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                        if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else if (Crop_Rectangle.Width < (crop_width_ratio / 10d))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10d);
                            Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10d);
                        Crop_Rectangle.Width = (crop_width_ratio / 10d);
                        Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                    }
                }
            }
            catch
            {
            }

            #endregion MyRegion
        }

        /// <summary>
        /// Top-left corner: both margins are derived from the vertical offset. Left moves by that
        /// offset times 400/864, the same amount the width shrinks, so the bottom-right corner
        /// stays fixed. For example, a 43.2 px drag down moves the top by 43.2 and the left by 20.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(System.Windows.Input.MouseEventArgs e)
        {
            #region MyRegion

            try
            {
                Crop_Rectangle_Margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source).Y - Mouse_Y));
                Crop_Rectangle_Margin.Left = Margin_X_Original + ((e.GetPosition(br_Source).Y - Mouse_Y)) * (crop_width_ratio / crop_height_ratio);

                // If either margin would go negative it is pinned at 0 in the working copy only;
                // the size and displayed margin are left as they were for that move.
                if (Crop_Rectangle_Margin.Top < 0d)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }
                else if (Crop_Rectangle_Margin.Left < 0d)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - ((e.GetPosition(br_Source).Y - Mouse_Y));
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);

                        // Below the minimum height the size snaps to 40 x 86.4 without applying
                        // the new margin.
                        if (Crop_Rectangle.Height < (crop_height_ratio / 10d))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10d);
                            Crop_Rectangle.Height = (crop_height_ratio / 10d);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = Crop_Rectangle_Margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10d);
                        Crop_Rectangle.Height = (crop_height_ratio / 10d);
                    }
                }
            }
            catch
            {
            }

            #endregion MyRegion
        }
    }
}
