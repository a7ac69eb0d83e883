/*
 * Lets the user load a still image or a GIF, place a crop frame over a scaled preview, and export
 * the cropped area at a fixed panel size, either as a PNG or as a rebuilt animated GIF. InputImage
 * loads the file. For a GIF it splits the frames into numbered PNGs in a temp folder and records
 * each frame's delay. It then sizes the preview and centres a crop frame that has the output's
 * aspect ratio. The mouse handlers move or resize that frame inside the preview, keep its aspect
 * ratio, and resize the shaded bands around it. On export, GetCropPixelRect maps the frame to
 * source pixels, the still image or every frame is cropped and stretched to 1440 × 540 or 540 ×
 * 1440 by the profile's Direction, a GIF is reassembled, the result path goes to AddImageToUI, and
 * the temp folder is emptied.
 */
using CS_CommonAPI;
using UC_Coreliquid;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Cursors = System.Windows.Input.Cursors;
using Image = System.Windows.Controls.Image;
using PointConverter = System.Drawing.PointConverter;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Drawing.Size;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_Panel_ImageEditor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ImageEditor : System.Windows.Controls.UserControl
    {
        //裁切的高&寬 比例
        double crop_height_ratio = 300.0;
        /// <summary>
        /// Fallback crop size for the resize handlers' catch blocks; both values are divided by 10
        /// there, which gives an 80 × 30 frame.
        /// </summary>
        double crop_width_ratio = 800.0;
        /// <summary>
        /// 最大寬
        /// </summary>
        int MaxWidth = 1440;
        /// <summary>
        /// 最大高
        /// </summary>
        int MaxHeight = 540;

        /// <summary>
        /// Path of the still image chosen in InputImage. It stays empty for a GIF, and the export
        /// methods use that emptiness to pick the GIF branch.
        /// </summary>
        string strTempImagePath = "";
        /// <summary>
        /// Path of the first PNG frame extracted from a GIF. It serves only as the preview source
        /// and is empty for a still image.
        /// </summary>
        string strTempFirstGifPath = "";
        /// <summary>
        /// Work folder for extracted and cropped GIF frames. Every file in it is treated as a
        /// frame, so it is emptied after each export or cancel. It has no trailing separator, so
        /// appending "tempfile" gives a file beside this folder rather than inside it. If
        /// SystemDrive is unset, the null concatenates as an empty string and the path starts at
        /// the current drive's root.
        /// </summary>
        string tempImageFilePath = Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Center\\EZ Display\\ViewXpander\\Temp";

        /// <summary>
        /// Mode string received by InputImage and passed unchanged to AddImageToUI.
        /// </summary>
        string functionMode = "";
        /// <summary>
        /// Factor from source pixels to preview units, set by SetImageSource; it is never above 1.
        /// </summary>
        double imageDisplayScale = 1;

        /// <summary>
        /// Set by InputImage from the profile's Direction: 800 × 480 for Direction 1, 480 × 800
        /// otherwise.
        /// </summary>
        double ImageWidth;
        double ImageHeigh;

        /// <summary>
        /// Loading-spinner storyboard, built once in the constructor and started and stopped around
        /// each export.
        /// </summary>
        Storyboard story = new();

        /// <summary>
        /// Releases the GDI bitmap handle that Bitmap.GetHbitmap creates. Each GetHbitmap call
        /// needs a matching call here, or the handle stays allocated.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Builds the endless spinner animation and makes sure both output folders exist before any
        /// image is loaded.
        /// </summary>
        public UC_Panel_ImageEditor()
        {
            InitializeComponent();

            // Going from 0 to 3600 degrees over 20 seconds is ten full turns, or 180 degrees per
            // second, repeated forever.
            DoubleAnimation doubleAnimation1 = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));// 设置D1的值从 0 变化到 3600
            // The RotateTransform is assigned before the storyboard starts, so the path
            // RenderTransform.Angle resolves to it when the animation begins.
            RotateTransform rot = new RotateTransform();
            LCD_Loading.RenderTransform = rot;
            Storyboard.SetTarget(doubleAnimation1, LCD_Loading);
            Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath("RenderTransform.Angle"));// 设置动画的属性说明将更改什么(诸如'(UIElement.Width)')，和更改目标属性
            doubleAnimation1.RepeatBehavior = RepeatBehavior.Forever;// 设置重复行为
            story.Children.Add(doubleAnimation1);

            // CreateDirectory also creates any missing parent folders, so one call covers the
            // whole chain. This path is fixed on C:, while the temp folder below uses the
            // SystemDrive variable.
            if (Directory.Exists("C:\\PELRAVEL\\PELRAVEL Center\\EZ Display\\ViewXpander")==false)
            {
                Directory.CreateDirectory("C:\\PELRAVEL\\PELRAVEL Center\\EZ Display\\ViewXpander");
            }
            if (Directory.Exists(tempImageFilePath) == false)
            {
                Directory.CreateDirectory(tempImageFilePath);
            }
        }




        /// <summary>
        /// Exports the current crop with its own inline copy of the AddImageAsync steps. After
        /// AddImageToUI has the path, it deletes the exported file and every temp frame, clears the
        /// preview and hides the spinner.
        /// </summary>
        public async void addimage()
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            string filename = "";
            // The overlay and spinner are shown first; both the early return in the catch blocks
            // and the normal end stop them again.
            story.Begin();
            // No separator is added, so with the default temp path the name becomes Temptempfile
            // beside the Temp folder. The output is therefore not listed as a frame when the
            // folder is read.
            filename = tempImageFilePath + "tempfile";

            // The crop must be mapped to pixels while sourceImg still holds the preview, because
            // the source is cleared at the end of this method.
            System.Windows.Int32Rect rect = GetCropPixelRect();
            // Direction 0 passes MaxHeight, MaxWidth as width, height, which gives a 540 × 1440
            // output; any other value gives 1440 × 540.
            if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
            {
                // An empty still-image path means InputImage loaded a GIF, and its frames are
                // waiting in the temp folder.
                if (string.IsNullOrEmpty(strTempImagePath))
                {
                    try
                    {
                        filename += ".gif";
                        string[] filesPath = Directory.GetFiles(tempImageFilePath);
                        // Each frame PNG is cropped and resized in place, so the folder then holds
                        // output-sized frames for the GIF assembly that follows.
                        await CropImageAndSaveAsync(filesPath, rect.X, rect.Y, rect.Width, rect.Height, System.Drawing.Color.Transparent, MaxHeight, MaxWidth);
                        // The i-th file in the folder listing gets delayDatas[i] as its delay; the
                        // 100 ms argument is the creator's default.
                        await SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch
                    {
                        // On failure the GIF is not added and the temp frames are not deleted
                        // here.
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        return;
                    }                 
                    // Reached only when both GIF steps finished without throwing.
                    DataCenter._UC_ThemeSetup_V.AddImageToUI("Gif", filename, functionMode);
                }
                else
                {
                        // CropImageAndSave catches and logs its own errors, so this branch needs
                        // no try, and AddImageToUI runs even if the PNG was not written.
                        filename += ".png";
                        CropImageAndSave(strTempImagePath, filename, rect, System.Drawing.Color.Transparent, MaxHeight, MaxWidth);
                        DataCenter._UC_ThemeSetup_V.AddImageToUI("Image", filename, functionMode);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(strTempImagePath))
                {
                    try
                    {
                        filename += ".gif";
                        string[] filesPath = Directory.GetFiles(tempImageFilePath);
                        await CropImageAndSaveAsync(filesPath, rect.X, rect.Y, rect.Width, rect.Height, System.Drawing.Color.Transparent, MaxWidth, MaxHeight);
                        await SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                    }
                    catch
                    {
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        return;
                    }
                    DataCenter._UC_ThemeSetup_V.AddImageToUI("Gif", filename, functionMode);
                }
                else
                {
                    filename += ".png";
                    CropImageAndSave(strTempImagePath, filename, rect, System.Drawing.Color.Transparent, MaxWidth, MaxHeight);
                    DataCenter._UC_ThemeSetup_V.AddImageToUI("Image", filename, functionMode);
                }
            }
            // The exported file is deleted right after AddImageToUI has received its path; then
            // each frame in the temp folder is removed.
            if (File.Exists(filename)) File.Delete(filename);
                string[] filesPath2 = Directory.GetFiles(tempImageFilePath);
            foreach (string path in filesPath2)
            {
                // The try is per file, so a file that cannot be deleted is skipped and the rest of
                // the cleanup continues.
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch { }
            }
            // With the preview cleared, GetCropPixelRect falls back to the frame's display
            // coordinates until a new image is loaded.
            sourceImg.Source = null;
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Hidden;
        }
        private void Button_ImageReplaceAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
        }
        private void Button_ImageReplaceAlarm_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Discards the edit: empties the temp frame folder, clears the preview and hides the
        /// host's edit grid without exporting anything.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            string[] filesPath = Directory.GetFiles(tempImageFilePath);
            foreach (string path in filesPath)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch { }
            }
            sourceImg.Source = null;
            DataCenter._UC_ThemeSetup_V.gridEditImage.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Awaiting the export means the popup closes only after the image has been handed over or
        /// the attempt has failed; AddImageAsync swallows errors, so Hide_Popup runs in both cases.
        /// </summary>
        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {
                await AddImageAsync(tempImageFilePath + "tempfile");
            DataCenter._UC_ThemeSetup_V.Hide_Popup();
        }

        /// <summary>
        /// Awaitable export used by the OK button. It shows the spinner, crops and saves through
        /// HandleImageAsync at the orientation given by Direction, and always empties the temp
        /// folder afterwards. Exceptions are swallowed: if HandleImageAsync throws, the assignment
        /// never happens and the base name without an extension is returned. Unlike addimage, this
        /// leaves the exported file on disk, because it sits outside the folder that
        /// CleanupTempFiles empties.
        /// </summary>
        public async Task<string> AddImageAsync(string filename)
        {
            try
            {
                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();
                // Ensure the UI updates immediately
                await this.Dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Render);

                // Direction 0 gives width 540 and height 1440; any other value gives 1440 × 540.
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    filename = await HandleImageAsync(filename, MaxHeight, MaxWidth);
                }
                else
                {
                    filename = await HandleImageAsync(filename, MaxWidth, MaxHeight);
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block runs on success and on failure, so the spinner never stays
                // visible and stale frames cannot feed into the next GIF.
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                CleanupTempFiles();
            }

            return filename;
        }
        /// <summary>
        /// Shared export step. It computes the pixel crop from the current preview, then either
        /// crops every temp frame and rebuilds a GIF, or crops the still image to a PNG. It passes
        /// the result to AddImageToUI and returns the path with its .gif or .png extension. Width
        /// and height are the output size, and the crop is stretched to fill it.
        /// </summary>
        private async Task<string> HandleImageAsync(string filename, int width, int height)
        {
            // Taken before any file work, while the preview and the crop frame still describe the
            // loaded image.
            Int32Rect rect = GetCropPixelRect();
            if (string.IsNullOrEmpty(strTempImagePath))
            {
                filename += ".gif";
                var filesPath = Directory.GetFiles(tempImageFilePath);
                await CropImageAndSaveAsync(filesPath, rect.X, rect.Y, rect.Width, rect.Height, System.Drawing.Color.Transparent, width, height);
                await SaveTempFileToGifAsync(tempImageFilePath, filename, 100, delayDatas);
                DataCenter._UC_ThemeSetup_V.AddImageToUI("Gif", filename, functionMode);
            }
            else
            {
                filename += ".png";
                CropImageAndSave(strTempImagePath, filename, rect, System.Drawing.Color.Transparent, width, height);
                DataCenter._UC_ThemeSetup_V.AddImageToUI("Image", filename, functionMode);
            }
            return filename;
        }
        /// <summary>
        /// Empties the temp frame folder and clears the preview. One try wraps the whole loop, so
        /// the first file that cannot be deleted stops the deletion of the rest.
        /// </summary>
        private void CleanupTempFiles()
        {
            try
            {
                    foreach (var path in Directory.GetFiles(tempImageFilePath))
                    {
                        File.Delete(path);
                    }
            }
            catch { }
            sourceImg.Source = null;
        }
        /// <summary>
        /// 輸入圖稿
        /// </summary>
        /// <param name="file">路徑</param>
        public async void InputImage(string file,string _functionMode)
        {
            // Loads a new still image or GIF for editing. It reads the pixel size, splits a GIF
            // into frames and delays, shows the preview scaled into 1620 × 540, and centres a crop
            // frame with the output's aspect ratio. It also resets the paths that decide between
            // GIF and still mode, so it must run before any export.
            int imageWidth = 0;
            int imageHeight = 0;
            functionMode = _functionMode;

            // The image is opened only to read its size and is disposed at once, because
            // Image.FromFile keeps the file locked until disposal.
            System.Drawing.Image source = System.Drawing.Image.FromFile(file);
            imageWidth = source.Width;
            imageHeight = source.Height;
            source.Dispose();


            // Both paths are cleared first, so an earlier load cannot leave the export in the
            // wrong mode.
            strTempFirstGifPath = "";
            strTempImagePath = "";
            double border_X = 0, border_Y = 0;
            //取得圖檔
            if (file.ToLower().Contains(".gif"))
            {
                // Delays are stored in frame order, which matches the 0000, 0001 ... file names
                // that SaveTempFileToGifAsync later indexes by position.
                delayDatas = GetGifMetadataDelay(file);
                // An empty result means no frame file was found after extraction; the method then
                // stops before any preview is shown.
                strTempFirstGifPath = await GifImageProcessAsync(file, tempImageFilePath);
                if (string.IsNullOrEmpty(strTempFirstGifPath))
                {
                    System.Windows.MessageBox.Show("File format error");
                    return;
                }
            }
            else
            {
                strTempImagePath = file;
            }
            // The preview shows either the first GIF frame or the still image itself.
            var imagePath = string.IsNullOrEmpty(strTempFirstGifPath) ? strTempImagePath : strTempFirstGifPath;
            SetImageSource(imagePath, sourceImg);

            double actualW;
            double actualH;
            // Direction 1 makes the crop frame take the landscape 1440 × 540 shape; any other
            // value uses portrait 540 × 1440.
            if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 1)
            {
                ImageWidth = 800.0;
                ImageHeigh = 480;
                actualW = 1440;
                actualH = 540;
            }
            else
            {
                ImageWidth = 480;
                ImageHeigh = 800.0;
                actualW = 540;
                actualH = 1440;
            }

            // This is the preview size SetImageSource just assigned, so it is at most 1620 × 540.
            var thumbW = br_Source.Width;  //图片顯示的寬度
            var thumbH = br_Source.Height; //图片顯示的高度



            double final3_W;
            double final3_H;
            //去畫框size，為依照比例
            if (thumbW == actualW && thumbH == actualH)
            {
                final3_W = thumbW;
                final3_H = thumbH;
            }
            else if (thumbW >= actualW && thumbH >= actualH)
            {
                // This case is reached only in landscape, because the preview height never exceeds
                // 540 while portrait would need 1440; a 1620 × 540 preview yields a 1440 × 540
                // frame.
                final3_W = actualW;
                final3_H = actualH;
            }
            else
            {
                // Otherwise the code fits the largest frame of the output's aspect inside the
                // preview: it fills the width first and, if that is too tall, fills the height.
                // Example with a landscape 1080 × 540 preview: wi = 1440 / 540 ≈ 2.667, and width
                // 1080 gives height 405, which fits. For portrait with the same preview, wi =
                // 0.375, width 1080 would need height 2880, so the height becomes 540 and the
                // width 202.5.
                double wi = actualW / (double)actualH;
                final3_W = thumbW;
                final3_H = final3_W / wi;
                if (final3_H > thumbH)
                {
                    final3_H = thumbH;
                    final3_W = final3_H * wi;
                }
            }
            Crop_Rectangle.Width = final3_W;
            Crop_Rectangle.Height = final3_H;

            tempImageWidth = imageWidth;
            tempImageHeight = imageHeight;

            // Centres the frame in the preview; for the portrait example above, the left margin is
            // (1080 − 202.5) / 2 = 438.75 and the top is 0.
            border_X = (br_Source.Width - Crop_Rectangle.Width) / 2;
            border_Y = (br_Source.Height - Crop_Rectangle.Height) / 2;
            Crop_Rectangle_Margin.Left = Math.Max(0, border_X);
            Crop_Rectangle_Margin.Top = Math.Max(0, border_Y);
            // Crop_Rectangle_Margin is the working copy that the drag and resize handlers edit and
            // assign back, so it has to match the new margin from the start.
            Crop_Rectangle.Margin = Crop_Rectangle_Margin;

            // The shaded bands around the frame start at zero and get their sizes on the first
            // mouse move, from Crop_Rectangle_Transform.
            CropRange_Width_0.Width = new GridLength(0);
            CropRange_Height_0.Height = new GridLength(0);
            CropRange_Width_2.Width = new GridLength(0);
            CropRange_Height_2.Height = new GridLength(0);

            
            // The editor surface is shown only once the preview and the frame are in place.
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
        /// 圖檔裁切
        /// </summary>
        /// <param name="FilePath">檔案位置</param>
        /// <param name="SaveFilePath">存檔位置</param>
        /// <param name="cropRect">Int32Rect(X,Y,Width,Heigh)</param>
        /// <param name="color">背景色</param>
        /// <param name="width">T5 LCD寬度</param>
        /// <param name="height">T5 LCD高度</param>
        private void CropImageAndSave(string FilePath, string SaveFilePath, Int32Rect cropRect, System.Drawing.Color color, int width, int height)
        {
            // 打开原图
            try
            {
                // Crops one still image to a PNG at SaveFilePath, then stretches that PNG in place
                // to width × height. cropRect is in source pixels, so a rectangle outside the
                // image makes CroppedBitmap throw. Any error is logged through DataCenter.Print
                // and not rethrown.
                System.Drawing.Bitmap sourceImage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilePath);
                // 裁切图片
                IntPtr hBitmap = sourceImage.GetHbitmap();
                CroppedBitmap croppedBitmap = new CroppedBitmap(
                        System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()), cropRect);
                // The handle and the GDI+ bitmap are released before the PNG is written. Disposing
                // sourceImage also frees the file lock taken by Image.FromFile.
                DeleteObject(hBitmap);
                sourceImage.Dispose();

                FileStream fileStream = new FileStream(SaveFilePath, FileMode.Create);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(croppedBitmap));
                encoder.Save(fileStream);
                fileStream.Close();
                fileStream.Dispose();

                // Input and output are the same path; ImageResizeAndSave disposes its loaded copy
                // before it reopens the path for writing.
                ImageResizeAndSave(SaveFilePath, SaveFilePath, width, height, color);
            }
            catch (Exception e)
            {
                DataCenter.Print("CropImageAndSave Exception : " + e.Message);
            }
        }

        /// <summary>
        /// Maps the crop frame from preview coordinates to source pixels. With no bitmap it floors
        /// the frame's own coordinates, and with no measured preview size it returns the whole
        /// bitmap. Otherwise it scales by source pixels per preview unit and clamps the result into
        /// the bitmap. Example: a 2000 × 1000 image shown at 1080 × 540 gives a scale of about
        /// 1.852, so a frame at left 0, top 67.5, sized 1080 × 405, becomes x 0, y 125, width 2000,
        /// height 750.
        /// </summary>
        private Int32Rect GetCropPixelRect()
        {
            BitmapSource bitmap = sourceImg.Source as BitmapSource;
            if (bitmap == null)
            {
                return new Int32Rect(
                    Math.Max(0, (int)Math.Floor(Crop_Rectangle.Margin.Left)),
                    Math.Max(0, (int)Math.Floor(Crop_Rectangle.Margin.Top)),
                    Math.Max(1, (int)Math.Floor(Crop_Rectangle.Width)),
                    Math.Max(1, (int)Math.Floor(Crop_Rectangle.Height)));
            }

            // ActualWidth is the laid-out size and is 0 before the first layout pass, so the
            // assigned Width is used until then.
            double displayWidth = br_Source.ActualWidth > 0 ? br_Source.ActualWidth : br_Source.Width;
            double displayHeight = br_Source.ActualHeight > 0 ? br_Source.ActualHeight : br_Source.Height;

            if (displayWidth <= 0 || displayHeight <= 0)
            {
                return new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight);
            }

            double scaleX = bitmap.PixelWidth / displayWidth;
            double scaleY = bitmap.PixelHeight / displayHeight;

            int x = (int)Math.Round(Crop_Rectangle.Margin.Left * scaleX);
            int y = (int)Math.Round(Crop_Rectangle.Margin.Top * scaleY);
            int width = (int)Math.Round(Crop_Rectangle.Width * scaleX);
            int height = (int)Math.Round(Crop_Rectangle.Height * scaleY);

            // The order of the clamps matters: x and y are fixed first, so width and height can be
            // cut to the space left to the right and below. For example, x 1990 on a
            // 2000-pixel-wide image allows a width of at most 10.
            x = Math.Max(0, Math.Min(x, bitmap.PixelWidth - 1));
            y = Math.Max(0, Math.Min(y, bitmap.PixelHeight - 1));
            width = Math.Max(1, Math.Min(width, bitmap.PixelWidth - x));
            height = Math.Max(1, Math.Min(height, bitmap.PixelHeight - y));

            return new Int32Rect(x, y, width, height);
        }
        /// <summary>
        /// 圖檔縮小並紀錄
        /// </summary>
        /// <param name="ImageFilePath">檔案位置</param>
        /// <param name="SaveFilePath">存檔位置</param>
        /// <param name="Width">寬度</param>
        /// <param name="Height">高度</param>
        /// <param name="color">背景色</param>
        private void ImageResizeAndSave(string ImageFilePath, string SaveFilePath, int Width, int Height, System.Drawing.Color color)
        {
            // Loads ImageFilePath, clears a Width × Height canvas to color, draws the image
            // stretched over the whole canvas, and writes the result as a PNG to SaveFilePath. The
            // aspect ratio is not preserved here; the crop frame's fixed shape keeps the stretch
            // close to uniform.
            System.Drawing.Bitmap sourceImage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilePath);
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.Clear(color);
            graphics.DrawImage(
                sourceImage,
                new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                new System.Drawing.Rectangle(0, 0, sourceImage.Width, sourceImage.Height),
                GraphicsUnit.Pixel);
            // Disposed before the FileStream opens, because Image.FromFile holds a lock and
            // callers pass the same path for input and output.
            sourceImage.Dispose();

            FileStream fileStream = new FileStream(SaveFilePath, FileMode.Create);
            bitmap.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);
            fileStream.Close();
            fileStream.Dispose();

            bitmap.Dispose();


        }
        /// <summary>
        /// Variant that draws the source into a transparent ResizeWidth × ResizeHeight canvas and
        /// returns SaveFileName. The source rectangle is offset by X, Y but keeps the full source
        /// width and height.
        /// </summary>
        private string ImageResizeAndSave(string ImageFilesPath, int X, int Y, int ResizeWidth, int ResizeHeight, string SaveFileName)
        {
            System.Drawing.Bitmap sourceImage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilesPath);
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ResizeWidth, ResizeHeight);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.High;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.Clear(System.Drawing.Color.Transparent);
            graphics.DrawImage(
                sourceImage,
                new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                new System.Drawing.Rectangle(X, Y, sourceImage.Width, sourceImage.Height),
                GraphicsUnit.Pixel);
            sourceImage.Dispose();

            FileStream fileStream = new FileStream(SaveFileName, FileMode.Create);
            bitmap.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);
            fileStream.Close();
            fileStream.Dispose();

            bitmap.Dispose();

            return SaveFileName;
        }
        /// <summary>
        /// 設定圖檔來源
        /// </summary>
        /// <param name="imageFilePath">資料夾位置</param>
        /// <param name="imageControl">Image控制项</param>
        private void SetImageSource(string imageFilePath, System.Windows.Controls.Image imageControl)
        {
            //使用FileStream将文件加载进来
            FileStream fileStream = new FileStream(imageFilePath, FileMode.Open, FileAccess.Read);
            // The file is opened read-only and decoded fully, so the stream can be closed at once
            // and the file is not held open.
            BitmapImage bit = InitImage(fileStream);
            fileStream.Close();

            // 计算缩放比例，确保图片能够适应控件尺寸
            double containerWidth = 1620; //1440几乎是满的
            double containerHeight = 540;
            // Fits the image into 1620 × 540 without enlarging it. A 2000 × 1000 image gives
            // min(0.81, 0.54) = 0.54 and is shown at 1080 × 540. An 800 × 480 image gives
            // min(2.025, 1.125) = 1.125, which is capped to 1, so it stays 800 × 480.
            double scaleX = containerWidth / bit.PixelWidth;
            double scaleY = containerHeight / bit.PixelHeight;
            imageDisplayScale = Math.Min(scaleX, scaleY);
            imageDisplayScale = Math.Min(imageDisplayScale, 1.0); // 不放大，只缩小

            // 计算新的尺寸
            double newWidth = bit.PixelWidth * imageDisplayScale;
            double newHeight = bit.PixelHeight * imageDisplayScale;

            // 设置控件尺寸
            imageControl.Width = newWidth;
            imageControl.Height = newHeight;
            // br_Source gets the same box; the crop frame's limits, the shaded bands and
            // GetCropPixelRect all measure against it.
            br_Source.Width = newWidth;
            br_Source.Height = newHeight;

            imageControl.Source = bit;
            // Fill stretches the image into a box that already has the image's own aspect ratio,
            // so the preview is not distorted.
            imageControl.Stretch = Stretch.Fill;
        }
        /// <summary>
        /// 初始化圖片
        /// </summary>
        /// <param name="ImageStream"></param>
        /// <returns></returns>
        public System.Windows.Media.Imaging.BitmapImage InitImage(Stream ImageStream)
        {
            // Decodes an image from a stream with CacheOption OnLoad, which reads every pixel
            // during EndInit, so the caller may close the stream right afterwards.
            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = ImageStream;
            bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Per-frame delays in milliseconds for the loaded GIF, in frame order; frame i of the
        /// rebuilt GIF uses entry i.
        /// </summary>
        List<int> delayDatas = new();
        /// <summary>
        /// 讀取gif的Delay
        /// </summary>
        /// <param name="GifFilePath"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<int> GetGifMetadataDelay(string GifFilePath)
        {

            // Reads each frame's delay from the GIF metadata into a list in frame order. If the
            // decoder is not a GifBitmapDecoder, the list comes back empty.
            GifBitmapDecoder? gifDecoder = ImageMethods.GetDecoder(GifFilePath, out GifFile file) as GifBitmapDecoder;

            List<int> delayData = new();
            if (gifDecoder is not null)
            {
                int i = 0;
                foreach (var bmpFrame in gifDecoder.Frames)
                {
                    // Metadata is looked up by index, so i must advance in step with the Frames
                    // enumeration.
                    FrameMetadata frameMetadata = ImageMethods.GetFrameMetadata(gifDecoder, file, i);
                    // TotalMilliseconds is the whole delay of the TimeSpan in milliseconds.
                    delayData.Add((int)frameMetadata.Delay.TotalMilliseconds);

                    i++;
                }
            }
            return delayData;
        }
        /// <summary>
        /// 會轉換出每個frame的圖檔
        /// </summary>
        /// <param name="GifFilePath">GIF檔位置</param>
        /// <param name="SaveToTempFilePath">存檔位置</param>
        /// <returns>都完成處理後,會傳回第1張的圖檔路徑</returns>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath, Size size)
        {
            // On a worker thread, splits a GIF into full-canvas composed frames saved as 0000.png,
            // 0001.png ... in SaveToTempFilePath, and returns the path of frame 0. This overload
            // takes the canvas size from the caller.
            string strFirstPath = string.Empty;
            await Task.Run(() =>
            {

                GifBitmapDecoder? gifDecoder = ImageMethods.GetDecoder(GifFilePath, out GifFile? file) as GifBitmapDecoder;

                int i = 0;

                BitmapSource baseFrame = null!;

                foreach (var bmpFrame in gifDecoder!.Frames)
                {
                    var frameMetadata = ImageMethods.GetFrameMetadata(gifDecoder, file!, i);
                    // Each frame is built over baseFrame, which carries what the earlier frames
                    // left on the canvas, because a GIF frame may cover only part of it.
                    var raw_frame = ImageMethods.MakeFrame(size, bmpFrame, frameMetadata, baseFrame);

                    // The disposal method decides what the next frame starts from. None and
                    // DoNotDispose keep this composed frame. RestoreBackground clears this frame's
                    // area, or starts from nothing when the frame covered the whole canvas.
                    // RestorePrevious leaves baseFrame as it was before this frame.
                    switch (frameMetadata.DisposalMethod)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            baseFrame = raw_frame;
                            break;
                        case FrameDisposalMethod.RestoreBackground:
                            baseFrame = ImageMethods.IsFullFrame(frameMetadata, size)
                                ? null!
                                : ImageMethods.ClearArea(raw_frame, frameMetadata);
                            break;
                        case FrameDisposalMethod.RestorePrevious:
                            //Ignoring it - more complicated and was not used in any gifs I tested
                            break;
                    }


                    // Zero-padded to four digits so that name order matches frame order, for
                    // example 0009 before 0010.
                    string textFileName = i.ToString("0000");
                    string textFilePath = System.IO.Path.Combine(SaveToTempFilePath, textFileName + ".png");

                    // The using block disposes the stream even if encoding throws.
                    using (var stream = new FileStream(textFilePath, FileMode.Create))
                    {
                        var encoder = new PngBitmapEncoder
                        {
                            Frames = { BitmapFrame.Create(raw_frame) }
                        };
                        encoder.Save(stream);
                        stream.Close();
                    }

                    // Frame 0's path is kept as the return value for the preview.
                    if (i.Equals(0))
                    {
                        strFirstPath = textFilePath;
                    }

                    i++;
                }
            });
            return strFirstPath;
        }
        /// <summary>
        /// Same as the overload above, except that the canvas size is read from the GIF itself, and
        /// the returned path is replaced by the first entry in the folder listing when the folder
        /// is not empty.
        /// </summary>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath)
        {
            string strFirstPath = string.Empty;
            await Task.Run(() =>
            {

                GifBitmapDecoder? gifDecoder = ImageMethods.GetDecoder(GifFilePath, out GifFile? file) as GifBitmapDecoder;

                // The GIF's full logical canvas size, so every saved frame has the same
                // dimensions.
                Size size = ImageMethods.GetFullSize(gifDecoder!, file!);


                int i = 0;

                BitmapSource baseFrame = null!;

                foreach (var bmpFrame in gifDecoder!.Frames)
                {
                    var frameMetadata = ImageMethods.GetFrameMetadata(gifDecoder, file!, i);
                    var raw_frame = ImageMethods.MakeFrame(size, bmpFrame, frameMetadata, baseFrame);

                    switch (frameMetadata.DisposalMethod)
                    {
                        case FrameDisposalMethod.None:
                        case FrameDisposalMethod.DoNotDispose:
                            baseFrame = raw_frame;
                            break;
                        case FrameDisposalMethod.RestoreBackground:
                            baseFrame = ImageMethods.IsFullFrame(frameMetadata, size)
                                ? null!
                                : ImageMethods.ClearArea(raw_frame, frameMetadata);
                            break;
                        case FrameDisposalMethod.RestorePrevious:
                            //Ignoring it - more complicated and was not used in any gifs I tested
                            break;
                    }

                    string textFileName = i.ToString("0000");
                    string textFilePath = System.IO.Path.Combine(SaveToTempFilePath, textFileName + ".png");

                    using (var stream = new FileStream(textFilePath, FileMode.Create))
                    {
                        var encoder = new PngBitmapEncoder
                        {
                            Frames = { BitmapFrame.Create(raw_frame) }
                        };
                        encoder.Save(stream);
                        stream.Close();
                    }

                    if (i.Equals(0))
                    {
                        strFirstPath = textFilePath;
                    }

                    i++;
                }

                // If the folder already held other files, the first listed one is returned instead
                // of frame 0's path.
                string[] filesPath = System.IO.Directory.GetFiles(SaveToTempFilePath);
                if (filesPath.Length > 0) strFirstPath = filesPath[0];
            });
            return strFirstPath;
        }
        /// <summary>
        /// Gif批次處理
        /// </summary>
        /// <param name="FilesPath">多個檔案路徑</param>
        /// <param name="X">起始點位置</param>
        /// <param name="Y">起始點位置</param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="BackColor"></param>
        /// <param name="resizeWidth">指定長度</param>
        /// <param name="resizeHeigh">指定高度</param>
        private async Task<string> CropImageAndSaveAsync(string[] FilesPath, int X, int Y, int Width, int Height, System.Drawing.Color BackColor, int resizeWidth, int resizeHeigh)
        {
            // On a worker thread, crops every file in FilesPath to the same X, Y, Width, Height
            // rectangle, overwrites it as a PNG, then stretches it in place to resizeWidth ×
            // resizeHeigh. An error in any frame ends the loop and surfaces at the caller's await.
            // The method returns FilesPath[0], so an empty array throws IndexOutOfRangeException
            // after the loop.
            await Task.Run(() => {

                for (int i = 0; i < FilesPath.Length; i++)
                {
                    // 打开原图
                    System.Drawing.Bitmap sourceImage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilesPath[i]);


                    // 裁切图片
                    IntPtr hBitmap = sourceImage.GetHbitmap();
                    CroppedBitmap croppedBitmap = new CroppedBitmap(
                            System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                hBitmap,
                                IntPtr.Zero,
                                Int32Rect.Empty,
                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()), new Int32Rect(X, Y, Width, Height));
                    // The GDI handle and the source bitmap are freed before the same file is
                    // reopened with FileMode.Create, which needs the lock from Image.FromFile
                    // released.
                    DeleteObject(hBitmap);
                    sourceImage.Dispose();

                    FileStream fileStream = new FileStream(FilesPath[i], FileMode.Create);
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(croppedBitmap));
                    encoder.Save(fileStream);
                    fileStream.Close();
                    fileStream.Dispose();
                    ImageResizeAndSave(FilesPath[i], FilesPath[i], resizeWidth, resizeHeigh, BackColor);
                }
            });

            return FilesPath[0];
        }
        /// <summary>
        /// Gif儲存
        /// </summary>
        /// <param name="Temp_ImageFolderPath"></param>
        /// <param name="SaveFilePath"></param>
        /// <param name="DefaultMilliSec"></param>
        /// <param name="DelayDatas"></param>
        public async Task SaveTempFileToGifAsync(string Temp_ImageFolderPath, string SaveFilePath, int DefaultMilliSec, List<int> DelayDatas)
        {
            // On a worker thread, builds an animated GIF at SaveFilePath from every file in
            // Temp_ImageFolderPath, in listing order. Frame i gets DelayDatas[i]. A file that
            // fails to load, or that has no matching delay entry, throws inside the per-frame try
            // and is left out, while the remaining frames are still added.
            await Task.Run(() => {
                using (AnimatedGifCreator gif = AnimatedGif.Create(SaveFilePath, DefaultMilliSec, 0))
                {
                    string[] sourceImagesFile = System.IO.Directory.GetFiles(Temp_ImageFolderPath);
                    for (int i = 0; i < sourceImagesFile.Length; i++)
                    {
                        try
                        {
                            // Frames are read through a stream and disposed right after AddFrame.
                            FileStream fileStream = File.OpenRead(sourceImagesFile[i]);
                            System.Drawing.Image img = System.Drawing.Image.FromStream(fileStream);
                            gif.AddFrame(img, delay: DelayDatas[i], GifQuality.Bit4);
                            fileStream.Close();
                            fileStream.Dispose();
                            img.Dispose();
                        }
                        catch (Exception e)
                        {
                            string exi = e.Message;
                        }


                    }
                }
            });
        }

        #region Crop

        /// <summary>
        /// Attaches a CroppingAdorner of Width × Heigh to fel's adorner layer. It first removes the
        /// adorner from the previously used element, so only one is attached at a time. Its
        /// CropChanged event then triggers RefreshCropImage.
        /// </summary>
        void AddCropToElement(FrameworkElement fel, double Width, double Heigh)
        {
            if (_felCur != null)
            {
                RemoveCropFromCur();
            }
            System.Windows.Rect surRect = new System.Windows.Rect(0, 0, Width, Heigh);
            AdornerLayer adLay = AdornerLayer.GetAdornerLayer(fel);
            _clp = new CroppingAdorner(fel, surRect);
            adLay.Add(_clp);
            _clp.CropChanged += CropChanged;
            _felCur = fel;
        }
        void CropChanged(object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
        }
        /// <summary>
        /// Reads the adorner's current clipping rectangle, but only when an adorner is attached.
        /// </summary>
        void RefreshCropImage()
        {
            if (_clp != null)
            {
                Rect rect = _clp.ClippingRectangle;
            }
        }

        /// <summary>
        /// Expects _felCur and _clp to be set. AddCropToElement calls this only when _felCur is
        /// non-null, and it assigns both fields together.
        /// </summary>
        void RemoveCropFromCur()
        {
            AdornerLayer adLay = AdornerLayer.GetAdornerLayer(_felCur);
            adLay.Remove(_clp);
        }

        /// <summary>
        /// The current cropping adorner and the element it is attached to, both set in
        /// AddCropToElement.
        /// </summary>
        CroppingAdorner _clp;
        FrameworkElement _felCur;


        #endregion

        #region Crop_Rectangle
        /// <summary>
        /// isleftbuttondown marks a move of the whole frame. ismouseenter enables cursor updates
        /// while the pointer is over the frame. isMainWindow_mouseenter tracks whether the pointer
        /// is over the control.
        /// </summary>
        bool isleftbuttondown;
        bool ismouseenter;
        bool isMainWindow_mouseenter;
        /// <summary>
        /// Mouse position relative to br_Source, plus the frame's margin and size, all captured at
        /// mouse-down. Move and resize recompute from these starting values and the total mouse
        /// offset, rather than adding up small steps per event.
        /// </summary>
        double Mouse_X, Mouse_Y, Margin_X_Original, Margin_Y_Original, Crop_Rectangle_Original_Width, Crop_Rectangle_Original_Height;
        /// <summary>
        /// Pixel size of the loaded image, recorded by InputImage.
        /// </summary>
        double tempImageWidth;
        double tempImageHeight;
        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }
        /// <summary>
        /// Leaving the control ends a move and the four edge resizes, so a button released outside
        /// the control does not leave them running.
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
        /// 圖片裁切的XY座標
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            // Move: the new margin is the margin at mouse-down plus the mouse offset, clamped so
            // the frame stays inside br_Source. For example, with a preview width of 1080 and a
            // frame width of 202.5, Left is held between 0 and 877.5.
            if (isleftbuttondown == true)
            {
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

            // The resize flags are set by Crop_Rectangle_MouseDown, which picks a single case, so
            // each mouse-down sets at most one of them.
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


            // While the pointer is over the frame, the cursor shows what a press there would do,
            // using the same zones as MouseDown. A corner band StrokeThickness wide gives a
            // diagonal cursor, an edge band a straight one, and the interior a move cursor.
            if (ismouseenter == true)
            {
                if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness
                    ||
                    e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width &&
                    e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height
                    )
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNWSE;
                }
                else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                        e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height
                        ||
                        e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness &&
                        e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width
                        )
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNESW;
                }
                else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness ||
                    e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
                {
                    Crop_Rectangle.Cursor = Cursors.SizeWE;
                }
                else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness ||
                    e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNS;
                }
                else
                {
                    Crop_Rectangle.Cursor = Cursors.SizeAll;
                }
            }

            // The shaded bands are resized after every move event, whether or not the frame
            // changed.
            Crop_Rectangle_Transform();
        }

        /// <summary>
        /// Corner-resize flags, set by MouseDown and cleared on MouseUp.
        /// </summary>
        private bool IsCrop_Rectangle_Resize_RightTop = false;
        private bool IsCrop_Rectangle_Resize_LeftTop = false;
        private bool IsCrop_Rectangle_Resize_LeftBottom = false;
        private bool IsCrop_Rectangle_Resize_RightBottom = false;

        /// <summary>
        /// Ends any move or resize by clearing the move flag and all eight resize flags.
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
        /// Working copy of the frame's margin. Thickness is a struct, so the handlers edit this
        /// copy and then assign it back to Crop_Rectangle.Margin.
        /// </summary>
        private Thickness Crop_Rectangle_Margin;
        private bool IsCrop_Rectangle_Resize_Right;
        private bool IsCrop_Rectangle_Resize_Left;
        private bool IsCrop_Rectangle_Resize_Top;
        private bool IsCrop_Rectangle_Resize_Bottom;
        /// <summary>
        /// Picks the gesture from where the press lands. Corners are tested before edges, so a
        /// press in a corner band resizes diagonally, and a press outside every band moves the
        /// frame. The start position and the frame's margin and size are then saved for the move
        /// and resize handlers.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width &&
                e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height
                )
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height
                )
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width
                )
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
            // Positions are taken relative to br_Source, the same reference the move handlers use,
            // so the offsets do not depend on where the frame sits.
            Mouse_X = e.GetPosition(br_Source).X;
            Mouse_Y = e.GetPosition(br_Source).Y;
            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        /// <summary>
        /// Only while this flag is set does MouseMove update the cursor over the frame.
        /// </summary>
        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            ismouseenter = true;
        }

        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            ismouseenter = false;
        }

        /// <summary>
        /// Sizes the grid bands around the frame: column 0 and row 0 get the left and top margins,
        /// and column 2 and row 2 get the space left to the right and below. If the frame reaches
        /// past br_Source, the remainder is negative and GridLength throws. The catch then keeps
        /// whatever bands were already updated.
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
        /// Right-edge drag: the width is the width at mouse-down plus the horizontal offset, and
        /// the height follows from the output aspect t5_LCD_Height / t5_LCD_Width. Example in
        /// landscape: start width 400, dragged 100 to the right, gives 500 × 187.5. The size then
        /// shrinks to fit the space right of and below the current margin, and is held at a minimum
        /// of one tenth of the output size. If setting the size throws, the frame falls back to 80
        /// × 30.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                // Direction 0 is portrait 540 × 1440 and other values are landscape 1440 × 540, so
                // the minimum frame is 54 × 144 or 144 × 54.
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                double tempW = (Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X));
                double tempH = tempW * (t5_LCD_Height / t5_LCD_Width);

                // The height check runs first, then the width check, which recomputes the height;
                // the result fits both limits before the minimum is applied.
                if (tempH > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle.Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempW > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    tempW = br_Source.Width - Crop_Rectangle.Margin.Left;
                    tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                }
                // The minimum check runs last, so on a very small preview it can override the fit
                // checks above.
                if (tempW < t5_LCD_Width / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
            }
        }

        /// <summary>
        /// Left-edge drag: the left margin follows the mouse and the width changes by the opposite
        /// offset, which keeps the right edge in place. Example: left 100 and width 400, dragged 50
        /// to the left, gives left 50 and width 450, with the right edge still at 500. When the
        /// minimum size applies, only the width changes and the margin does not. Only the vertical
        /// room is checked here; on the left, the limit is the margin clamp at 0.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                double tempW = (Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X));
                double tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                if (tempH > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle.Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempW < t5_LCD_Width / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
            catch
            {
                // The fallback keeps the right edge in place: with left 100 and width 400, the new
                // left is 100 + 400 − 80 = 420 for the 80-wide frame.
                Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio) / 10;
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
        }

        /// <summary>
        /// Bottom-edge drag: the height is the height at mouse-down plus the vertical offset, and
        /// the width follows the output aspect. Both then shrink to fit the space right of and
        /// below the current margin, and the minimum is checked on the height. The top margin is
        /// not changed.
        /// </summary>
        private void Resize_Crop_Rectangle_Bottom(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                double tempH = (Crop_Rectangle_Original_Height + (e.GetPosition(br_Source).Y - Mouse_Y));
                double tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                if (tempW > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    tempW = br_Source.Width - Crop_Rectangle.Margin.Left;
                    tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                }
                if (tempH > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle.Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempH < t5_LCD_Height / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
            }
        }

        /// <summary>
        /// Top-edge drag: the top margin follows the mouse and the height changes by the opposite
        /// offset, which keeps the bottom edge fixed. The width follows the aspect and is fitted
        /// against the current left margin and the new top.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }
                double tempH = (Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y));
                double tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                if (tempW > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    tempW = br_Source.Width - Crop_Rectangle.Margin.Left;
                    tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                }
                if (tempH > br_Source.Height - Crop_Rectangle_Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle_Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempH < t5_LCD_Height / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
                // The fallback keeps the bottom edge: the new top is the original height plus the
                // original top minus 30.
                Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio) / 10;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
        }

        /// <summary>
        /// Bottom-right corner: works exactly like a right-edge drag. Only the horizontal offset is
        /// read, the height follows the aspect, and the top-left corner stays fixed.
        /// </summary>
        private void Resize_Crop_Rectangle_RightBottom(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                double tempW = (Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X));
                double tempH = tempW * (t5_LCD_Height / t5_LCD_Width);

                if (tempH > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle.Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempW > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    tempW = br_Source.Width - Crop_Rectangle.Margin.Left;
                    tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                }
                if (tempW < t5_LCD_Width / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
            }
        }

        /// <summary>
        /// Top-right corner: works exactly like a top-edge drag. Only the vertical offset is read,
        /// the left margin stays put, and the width follows the aspect.
        /// </summary>
        private void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }
                double tempH = (Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y));
                double tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                if (tempW > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    tempW = br_Source.Width - Crop_Rectangle.Margin.Left;
                    tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                }
                if (tempH > br_Source.Height - Crop_Rectangle_Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle_Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempH < t5_LCD_Height / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
                Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio) / 10;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
        }

        /// <summary>
        /// Bottom-left corner: works exactly like a left-edge drag. Only the horizontal offset is
        /// read, the top margin stays put, and the height follows the aspect.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                double tempW = (Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X));
                double tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                if (tempH > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle.Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempW < t5_LCD_Width / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
            catch
            {
                Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio) / 10;
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
        }

        /// <summary>
        /// Top-left corner: both margins follow the mouse, while the size comes from the vertical
        /// offset alone. The width is fitted against the new left margin and the height against the
        /// new top.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                double t5_LCD_Width, t5_LCD_Height;
                if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
                {
                    t5_LCD_Width = 540.0;
                    t5_LCD_Height = 1440.0;
                }
                else
                {
                    t5_LCD_Width = 1440.0;
                    t5_LCD_Height = 540.0;
                }

                Crop_Rectangle_Margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                Crop_Rectangle_Margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                if (Crop_Rectangle_Margin.Top < 0)
                {
                    Crop_Rectangle_Margin.Top = 0;
                }

                if (Crop_Rectangle_Margin.Left < 0)
                {
                    Crop_Rectangle_Margin.Left = 0;
                }
                double tempH = (Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y));
                double tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                if (tempW > br_Source.Width - Crop_Rectangle_Margin.Left)
                {
                    tempW = br_Source.Width - Crop_Rectangle_Margin.Left;
                    tempH = tempW * (t5_LCD_Height / t5_LCD_Width);
                }
                if (tempH > br_Source.Height - Crop_Rectangle_Margin.Top)
                {
                    tempH = br_Source.Height - Crop_Rectangle_Margin.Top;
                    tempW = tempH * (t5_LCD_Width / t5_LCD_Height);
                }
                if (tempH < t5_LCD_Height / 10)
                {
                    tempW = t5_LCD_Width / 10;
                    tempH = t5_LCD_Height / 10;
                }
                Crop_Rectangle.Width = tempW;
                Crop_Rectangle.Height = tempH;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio) / 10;
                Crop_Rectangle.Height = (crop_height_ratio) / 10;
                // The fallback moves both margins so the bottom-right corner stays where it was at
                // mouse-down.
                Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio) / 10;
                Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio) / 10;
                Crop_Rectangle.Margin = Crop_Rectangle_Margin;
            }
        }
        #endregion
    }
}
