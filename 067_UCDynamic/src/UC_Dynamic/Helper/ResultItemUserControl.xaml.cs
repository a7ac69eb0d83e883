/*
 * Shows one image result as a tile with two synced layouts, a default one and a columnar one, and
 * fills that tile from an image file. UpdateResultItemImage reads the file type, pixel size and
 * creation date, shows a preview decoded at 200 pixels wide, and stores a 16-digit hex difference
 * hash of the picture. updateResultColor first maps color words already in TagData into
 * MostUseColor. It then shrinks the image to 64 by 64, picks the most common hue bucket with
 * GetMostUsedColor, classifies it with GetColorCategory and may add one color tag on the UI
 * thread. GetMostUsedColor leaves its result in static properties shared by every instance, and
 * New_AverageColor reads them right after the call. Each tag change rebuilds one summary text item
 * in both tag containers and refreshes the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace UC_Dynamic.Helper
{
    /// <summary>
    /// Interaction logic for ResultItemUserControl.xaml
    /// </summary>
    public partial class ResultItemUserControl : UserControl
    {
        /// <summary>
        /// Tooltipupdate joins Path directly to FileName, so Path needs a trailing directory
        /// separator for the tooltip to show a readable full path.
        /// </summary>
        public string Path { get; set; }
        public string type { get; set; }
        public string FileName { get; set; }
        public string Hashcode { get; set; }
        /// <summary>
        /// PixelWidth and PixelHeight stay 0 until UpdateImageDetail runs, so a tooltip built
        /// earlier shows a size of 0 * 0 px.
        /// </summary>
        public int PixelWidth { get; set; }
        public int PixelHeight { get; set; }
        public DateTimeOffset Date { get; set; }
        /// <summary>
        /// Raw tag strings: only the part before the first ';' not preceded by '/' is displayed.
        /// AddNewTag needs this list to be non-null, and only updateResultColor creates it here
        /// when it is missing.
        /// </summary>
        public List<string> TagData { get; set; }
        /// <summary>
        /// Capitalised color names that act as the set of colors already tagged; New_AverageColor
        /// adds no tag for a color listed here.
        /// </summary>
        public List<string> MostUseColor { get; set; }
        public string Label { get; set; }


        private bool Selected = false;

        /// <summary>
        /// Shared scratch value holding the ARGB of the pixel that GetMostUsedColor is examining;
        /// being static, it is shared by every instance.
        /// </summary>
        private static int pixelColor;

        /// <summary>
        /// Counts pixels found exactly white by GetMostUsedColor, summed over every call for every
        /// instance; the shown code only ever increments it.
        /// </summary>
        public static int HaveWhite = 0;

        /// <summary>
        /// The cover overlays follow the selection only on Windows 10; on other platforms only the
        /// backing field changes. Hidden, not Collapsed, keeps the overlays' layout space when
        /// deselected.
        /// </summary>
        public bool IsSelected
        {
            get { return Selected; }
            set
            {
                Selected = value;

                if (DataCenter.PlatformInfo.UI_Platform == WinOSVersion.WIN_Version.Win_10)
                {
                    if (Selected == true)
                    {
                        UI_RI_MainImage_Cover.Visibility = Visibility.Visible;
                        UI_RI_MainImage_Cover_Columnar.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        UI_RI_MainImage_Cover.Visibility = Visibility.Hidden;
                        UI_RI_MainImage_Cover_Columnar.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        public bool Deleted = false;

        public ResultItemUserControl()
        {
            InitializeComponent();

            // MostUseColor is created here so that updateResultColor can append to it at once;
            // TagData is left null until something assigns it.
            MostUseColor = new List<string>();
        }

        /// <summary>
        /// Shows a summary of the given tags without storing them in TagData. For tags
        /// "cat/;dog;0.9" and "sky" the text is "(2) cat;dog  sky ", with the count in brackets and
        /// each name padded with a space on both sides.
        /// </summary>
        public void reLoadTagResult(List<string> TagNameList)
        {
            string ToolTipText = "";

            UI_RI_ImageTagContainer.Children.Clear();
            UI_RI_ImageTagContainer_Columnar.Children.Clear();

            ToolTipText += "(" + TagNameList.Count().ToString() + ")";

            // An empty list gets the "None" placeholder instead of a "(0)" summary.
            if(TagNameList.Count() == 0)
            {

                AddNoResult();
            }
            else
            {
                foreach (var o in TagNameList)
                {
                    // The split ignores ";" escaped as "/;". For "cat/;dog;0.9" the pieces are
                    // "cat/;dog" and "0.9", and the first piece is then unescaped to "cat;dog".
                    ToolTipText += " " + Regex.Split(o, @"(?<!/);")[0].Replace(@"/;", @";") + " ";
                }
                AddUITagItem(ToolTipText);
            }

            Tooltipupdate();
        }

        /// <summary>
        /// Appends to TagData, then rebuilds the same summary text as reLoadTagResult from the
        /// whole list, so the count includes the new tag. Throws if TagData is still null.
        /// </summary>
        public void AddNewTag(string newToptag)
        {

            TagData.Add(newToptag);

            string ToolTipText = "";

            // Both containers are cleared first, so each of them holds exactly one summary item
            // afterwards.
            UI_RI_ImageTagContainer.Children.Clear();
            UI_RI_ImageTagContainer_Columnar.Children.Clear();

            ToolTipText += "(" + TagData.Count().ToString() + ")";
            foreach (var o in TagData)
            {
                ToolTipText += " " + Regex.Split(o, @"(?<!/);")[0].Replace(@"/;", @";") + " ";
            }
            AddUITagItem(ToolTipText);

            Tooltipupdate();
        }

        /// <summary>
        /// Replaces both tag containers' content with a white "None" text; the two text blocks
        /// differ only in that the first one has a fixed height of 40.
        /// </summary>
        public void AddNoResult()
        {

            UI_RI_ImageTagContainer.Children.Clear();
            UI_RI_ImageTagContainer_Columnar.Children.Clear();

            Border newTagItem = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(2),
                Margin = new Thickness(0.5, 8, 0.5, 0),
            };
            newTagItem.Child = new TextBlock()
            {
                Text = "None",
                FontSize = 28,
                Foreground = new SolidColorBrush(Colors.White),
                HorizontalAlignment = HorizontalAlignment.Left,
                Height = 40,
            };


            Border newTagItem_Columnar = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(2),
                Margin = new Thickness(0.5, 8, 0.5, 0),
            };
            newTagItem_Columnar.Child = new TextBlock()
            {
                Text = "None",
                FontSize = 28,
                Foreground = new SolidColorBrush(Colors.White),
                HorizontalAlignment = HorizontalAlignment.Left,
            };


            UI_RI_ImageTagContainer.Children.Add(newTagItem);


            UI_RI_ImageTagContainer_Columnar.Children.Add(newTagItem_Columnar);

            Tooltipupdate();
        }

        /// <summary>
        /// Sets the tooltip below the control, e.g. "Name: a.png", "Path: photos/a.png", "Size: 640
        /// * 480 px" on three tab-separated lines.
        /// </summary>
        public void Tooltipupdate()
        {
            ToolTipService.SetPlacement(this, PlacementMode.Bottom);
            ToolTipService.SetToolTip(this, string.Format("Name:\t{0}\nPath:\t{1}\nSize:\t{2} * {3} px"
                , FileName, Path + FileName, PixelWidth, PixelHeight));
        }

        /// <summary>
        /// Builds one white text item and appends it to each container; only the exact text NONE
        /// clears the containers first. The callers in this class clear them beforehand and pass a
        /// string starting with "(", so that branch is not reached from them.
        /// </summary>
        private void AddUITagItem(string TagString)
        {
            SolidColorBrush tagColor;
            if (TagString == "NONE")
            {
                UI_RI_ImageTagContainer.Children.Clear();
                UI_RI_ImageTagContainer_Columnar.Children.Clear();
                tagColor = new SolidColorBrush(Colors.White);
            }
            else
                tagColor = new SolidColorBrush(Colors.White);


            Border newTagItem = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                Margin = new Thickness(0.5, 10, 0.5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Height = 60,
            };
            // Width - 61 leaves room beside the text, and long summaries end in an ellipsis. If
            // this control's Width is unset, it is NaN, and NaN - 61 stays NaN, which lets the
            // text block size itself.
            newTagItem.Child = new TextBlock()
            {
                Text = TagString,
                Foreground = tagColor,
                FontSize = 28,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Width = this.Width - 61,
                Height = 60,
            };

            Border newTagItem_Columnar = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                Margin = new Thickness(0.5, 10, 0.5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Height = 60,
            };
            newTagItem_Columnar.Child = new TextBlock()
            {
                Text = TagString,
                Foreground = tagColor,
                FontSize = 28,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Width = this.Width - 61,
                Height = 60,
            };


            UI_RI_ImageTagContainer.Children.Add(newTagItem);


            UI_RI_ImageTagContainer_Columnar.Children.Add(newTagItem_Columnar);
        }

        /// <summary>
        /// Reads the pixel size of the first frame and the file's creation time. No preview is
        /// decoded here.
        /// </summary>
        public void UpdateImageDetail(string FilePath)
        {
            // DelayCreation avoids decoding pixel data up front; the frame's PixelWidth and
            // PixelHeight are all that is read. A file with no frames would make bitmapFrame null
            // and throw on the next line.
            BitmapDecoder bitmapDecoder = BitmapDecoder.Create(new Uri(FilePath), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
            BitmapFrame bitmapFrame = bitmapDecoder.Frames.FirstOrDefault();
            
            PixelHeight = bitmapFrame.PixelHeight;
            PixelWidth = bitmapFrame.PixelWidth;

            FileInfo fileInfo = new FileInfo(FilePath);
            // CreationTime is local time, so the DateTimeOffset gets the local UTC offset.
            Date = (DateTimeOffset)Convert.ToDateTime(fileInfo.CreationTime);
        }

        /// <summary>
        /// 更新內圖Source
        /// </summary>
        /// <param name="file">原始圖片來源</param>
        /// <returns></returns>
        public bool UpdateResultItemImage(Windows.Storage.StorageFile file)
        {
            // Any failure in the steps below is logged and returns false. Fields set before the
            // failure, such as type or the pixel size, keep their new values.
            try
            {
                type = file.FileType;
                type.Remove(0, 1);
                // ".jpeg" is normalised to ".JPG", so both JPEG spellings show the same label.
                if (type.Remove(0, 1).ToUpper() == "JPEG")
                {
                    type = ".JPG";
                }

                // The label drops the leading dot and upper-cases the rest: ".png" shows as "PNG",
                // ".jpeg" as "JPG".
                UI_RI_ImageType.Text = type.Remove(0, 1).ToUpper();
                UI_RI_ImageType_Columnar.Text = type.Remove(0, 1).ToUpper();
                UpdateImageDetail(file.Path);

                // CacheOption OnLoad makes EndInit read the whole stream, so the image still works
                // after the using block closes the file.
                using (var stream = File.OpenRead(file.Path))
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                    bitmapImage.StreamSource = stream;
                    // Only the width is set, so WPF decodes to 200 pixels wide and scales the
                    // height to keep the aspect ratio; this keeps the preview small in memory.
                    bitmapImage.DecodePixelWidth = 200;

                    bitmapImage.EndInit();
                    // Freezing makes the bitmap read-only, so the same instance can back both
                    // image controls and be used from other threads.
                    bitmapImage.Freeze();

                    UI_RI_MainImage.Source = bitmapImage;
                    UI_RI_MainImage_Columnar.Source = bitmapImage;
                }

                // Hashing opens the file once more on its own, through Thumb.
                Hashcode = GetImageHashCode(file);

                return true;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : UpdateResultItemImage\n\tFile : " + file.Path
                + "\n\tInnerException : " + ex.InnerException
                + "\n\tSource : " + ex.Source
                + "\n\tMessage : " + ex.Message + "\n");

                return false;
            }
        }

        /// <summary>
        /// Returns the thumbnail embedded in the first frame, converted to a GDI+ Bitmap, or null
        /// when that frame carries none.
        /// </summary>
        public Bitmap GetThumbnail(string file)
        {
            BitmapDecoder bitmapDecoder = BitmapDecoder.Create(new Uri(file), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
            BitmapFrame bitmapFrame = bitmapDecoder.Frames.FirstOrDefault();
            return bitmapFrame.Thumbnail == null ? null : GetBitmap(bitmapFrame.Thumbnail);

        }

        /// <summary>
        /// Converts a WPF bitmap to a GDI+ Bitmap by encoding it as BMP into memory and reading it
        /// back. Any failure is logged and yields null.
        /// </summary>
        public Bitmap GetBitmap(BitmapSource bitmapsource)
        {
            try
            {
                Bitmap bitmap;
                using (MemoryStream outStream = new MemoryStream())
                {
                    BitmapEncoder enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                    enc.Save(outStream);
                    // GDI+ needs a bitmap's source stream to stay open while the bitmap lives; a
                    // clone is returned because the memory stream is disposed at the end of the
                    // using block.
                    bitmap = new Bitmap(outStream).Clone() as Bitmap;
                }
                return bitmap;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : GetBitmap\n\tInnerException : " + ex.InnerException
                + "\n\tSource : " + ex.Source
                + "\n\tMessage : " + ex.Message + "\n");
                return null;
            }
        }

        /// <summary>
        /// 取圖片顏色
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool updateResultColor(Windows.Storage.StorageFile file)
        {
            try
            {
                // Creating TagData here lets the color scan and a later AddNewTag work on an item
                // whose tags were never assigned.
                if (TagData == null)
                {
                    TagData = new List<string>();
                }

                // The checks match substrings, so a tag "deep blue" adds both "Blue" and "Deep
                // Blue", and "reddish" adds "Red". Running this method again appends the same
                // names again.
                if (TagData.Where(c => c.Contains("red")).Any())
                    MostUseColor.Add("Red");

                if (TagData.Where(c => c.Contains("orange")).Any())
                    MostUseColor.Add("Orange");

                if (TagData.Where(c => c.Contains("yellow")).Any())
                    MostUseColor.Add("Yellow");

                if (TagData.Where(c => c.Contains("green")).Any())
                    MostUseColor.Add("Green");

                if (TagData.Where(c => c.Contains("blue")).Any())
                    MostUseColor.Add("Blue");

                if (TagData.Where(c => c.Contains("deep blue")).Any())
                    MostUseColor.Add("Deep Blue");

                if (TagData.Where(c => c.Contains("purple")).Any())
                    MostUseColor.Add("Purple");

                if (TagData.Where(c => c.Contains("pink")).Any())
                    MostUseColor.Add("Pink");

                if (TagData.Where(c => c.Contains("brown")).Any())
                    MostUseColor.Add("Brown");

                if (TagData.Where(c => c.Contains("black")).Any())
                    MostUseColor.Add("Black");

                if (TagData.Where(c => c.Contains("white")).Any())
                    MostUseColor.Add("White");

                if (TagData.Where(c => c.Contains("grey")).Any())
                    MostUseColor.Add("Grey");

                // The thumbnail is stretched to 64 by 64 whatever the aspect ratio, which caps the
                // pixel loop at 4096 pixels. The abort callback returns false, so the thumbnail is
                // never abandoned.
                using (Image source = Image.FromFile(file.Path))
                using (Image thumb = source.GetThumbnailImage(64, 64, () => false, IntPtr.Zero))
                using (Bitmap picture = new Bitmap(thumb))
                    New_AverageColor(picture);



                return true;
            }
            catch (OutOfMemoryException)
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies the bitmap's dominant hue and, if that color is not yet in MostUseColor,
        /// records it and adds a lowercase color tag. Errors are only logged.
        /// </summary>
        private void New_AverageColor(Bitmap bmp)
        {
            try
            {
                GetMostUsedColor(bmp);

                // Holds at most one index, from 0 to 11, and is empty when the dominant color fits
                // no category.
                List<int> Colorindexs = FindNearestColor_Hue(CurrentHue, CurrentS, CurrentB);

                // AddNewTag changes UI elements, so the work runs on the control's dispatcher;
                // Invoke blocks until it finishes.
                this.Dispatcher.Invoke(() =>
                {
                    // The list has at most one index, so only one branch can match. When that
                    // color is already in MostUseColor, no later branch matches either and nothing
                    // is added.
                    if (Colorindexs.Contains(0) && !MostUseColor.Contains("Red"))
                    {
                        MostUseColor.Add("Red");
                        AddNewTag("red");
                    }
                    else if (Colorindexs.Contains(1) && !MostUseColor.Contains("Orange"))
                    {
                        MostUseColor.Add("Orange");
                        AddNewTag("orange");
                    }
                    else if (Colorindexs.Contains(2) && !MostUseColor.Contains("Yellow"))
                    {
                        MostUseColor.Add("Yellow");
                        AddNewTag("yellow");
                    }
                    else if (Colorindexs.Contains(3) && !MostUseColor.Contains("Green"))
                    {
                        MostUseColor.Add("Green");
                        AddNewTag("green");
                    }
                    else if (Colorindexs.Contains(4) && !MostUseColor.Contains("Blue"))
                    {
                        MostUseColor.Add("Blue");
                        AddNewTag("blue");
                    }
                    else if (Colorindexs.Contains(5) && !MostUseColor.Contains("Deep Blue"))
                    {
                        MostUseColor.Add("Deep Blue");
                        AddNewTag("deepblue");
                    }
                    else if (Colorindexs.Contains(6) && !MostUseColor.Contains("Purple"))
                    {
                        MostUseColor.Add("Purple");
                        AddNewTag("purple");
                    }
                    else if (Colorindexs.Contains(7) && !MostUseColor.Contains("Pink"))
                    {
                        MostUseColor.Add("Pink");
                        AddNewTag("pink");
                    }
                    else if (Colorindexs.Contains(8) && !MostUseColor.Contains("White"))
                    {
                        MostUseColor.Add("White");
                        AddNewTag("white");
                    }
                    else if (Colorindexs.Contains(9) && !MostUseColor.Contains("Grey"))
                    {
                        MostUseColor.Add("Grey");
                        AddNewTag("grey");
                    }
                    else if (Colorindexs.Contains(10) && !MostUseColor.Contains("Black"))
                    {
                        MostUseColor.Add("Black");
                        AddNewTag("black");
                    }
                    else if (Colorindexs.Contains(11) && !MostUseColor.Contains("Brown"))
                    {
                        MostUseColor.Add("Brown");
                        AddNewTag("brown");
                    }
                });

            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : New_AverageColor\n\tInnerException : " + ex.InnerException
                + "\n\tSource : " + ex.Source
                + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Last result of GetMostUsedColor, shared by all instances: the hue of the winning bucket,
        /// plus the saturation and brightness of the pixel that started that bucket.
        /// </summary>
        public static float CurrentHue { get; private set; }
        public static float CurrentS { get; private set; }
        public static float CurrentB { get; private set; }
        /// <summary>
        /// Groups pixel hues into buckets and stores the bucket with the highest count in the
        /// static properties. Hue runs from 0 to 360 degrees, while saturation and brightness (HSL
        /// lightness) run from 0 to 1.
        /// </summary>
        public static void GetMostUsedColor(Bitmap theBitMap)
        {
            try
            {

                // Buckets are keyed by the exact hue of the pixel that created them; HashS and
                // HashB keep that first pixel's saturation and brightness.
                Dictionary<float, int> dict = new Dictionary<float, int>();
                Dictionary<float, float> HashS = new Dictionary<float, float>();
                Dictionary<float, float> HashB = new Dictionary<float, float>();

                // Visits every pixel column by column, reading each pixel through GetPixel.
                for (int i = 0; i < theBitMap.Size.Width; i++)
                {
                    for (int j = 0; j < theBitMap.Size.Height; j++)
                    {
                        pixelColor = theBitMap.GetPixel(i, j).ToArgb();
                        float currentHue = theBitMap.GetPixel(i, j).GetHue();
                        float brightness = theBitMap.GetPixel(i, j).GetBrightness();
                        float Saturation = theBitMap.GetPixel(i, j).GetSaturation();

                        bool flag = false;




                        // A pixel counts toward every existing key at its exact hue or at its hue
                        // plus or minus 1 to 5 degrees. With keys 20 and 24, a pixel at hue 22
                        // raises both. With only key 20, a pixel at hue 26 matches nothing and
                        // starts bucket 26.
                        if (dict.Keys.Contains(currentHue))
                        {
                            dict[currentHue]++;
                            flag = true;
                        }


                        if (dict.Keys.Contains(currentHue + 1))
                        {
                            dict[currentHue + 1]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue + 2))
                        {
                            dict[currentHue + 2]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue + 3))
                        {
                            dict[currentHue + 3]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue + 4))
                        {
                            dict[currentHue + 4]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue + 5))
                        {
                            dict[currentHue + 5]++;
                            flag = true;
                        }




                        if (dict.Keys.Contains(currentHue - 1))
                        {
                            dict[currentHue - 1]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue - 2))
                        {
                            dict[currentHue - 2]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue - 3))
                        {
                            dict[currentHue - 3]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue - 4))
                        {
                            dict[currentHue - 4]++;
                            flag = true;
                        }

                        if (dict.Keys.Contains(currentHue - 5))
                        {
                            dict[currentHue - 5]++;
                            flag = true;
                        }

                        // Against White, GetDistance is 0 only when red, green and blue are all
                        // 255. A red difference gives a non-zero first term, a green different
                        // from red gives a non-zero second term, and then blue must be 255.
                        if (GetDistance(Color.FromArgb(pixelColor), Color.White) == 0)
                        {
                            HaveWhite++;
                        }



                        // New keys are only added when no nearby key exists, so the Add calls
                        // never meet a key that is already there.
                        if (!flag)
                        {
                            dict.Add(currentHue, 1);
                            HashS.Add(currentHue, Saturation);
                            HashB.Add(currentHue, brightness);
                        }

                    }
                }





                // Sorting by count puts the largest bucket first, and its key becomes the dominant
                // hue.
                Dictionary<float, int> orderedDict = dict.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);


                // For an empty bitmap First throws; the catch only logs, so the static properties
                // keep the previous call's values.
                CurrentHue = orderedDict.First().Key;
                CurrentS = HashS[CurrentHue];
                CurrentB = HashB[CurrentHue];
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : GetMostUsedColor\n\tInnerException : " + ex.InnerException
                + "\n\tSource : " + ex.Source
                + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// The order of these values differs from the indices used by FindNearestColor_Hue and
        /// New_AverageColor (White is 7 here but index 8), so the enum values are not used as
        /// indices.
        /// </summary>
        public enum ColorCategory
        {
            Red,
            Orange,
            Yellow,
            Green,
            Blue,
            Indigo,
            Purple,
            White,
            Black,
            Pink,
            Brown,
            Gray,
            empty
        }

        /// <summary>
        /// Maps a hue, saturation and brightness to a named category by testing inclusive ranges
        /// and returning the first range that matches, or empty when none does.
        /// </summary>
        public static ColorCategory GetColorCategory(float hue, float saturation, float brightness)
        {
            // Each entry is (min hue, min saturation, min brightness) to (max hue, max saturation,
            // max brightness). Hue is in degrees; saturation and brightness are from 0 to 1.
            Dictionary<ColorCategory, Tuple<Tuple<float, float, float>, Tuple<float, float, float>>> ranges =
                new Dictionary<ColorCategory, Tuple<Tuple<float, float, float>, Tuple<float, float, float>>>
            {
                { ColorCategory.Red, Tuple.Create(Tuple.Create(0f, 0.8f, 0.2f), Tuple.Create(10f, 1f, 1f)) },
                { ColorCategory.Orange, Tuple.Create(Tuple.Create(10f, 0.8f, 0.2f), Tuple.Create(45f, 1f, 1f)) },
                { ColorCategory.Yellow, Tuple.Create(Tuple.Create(45f, 0.8f, 0.2f), Tuple.Create(75f, 1f, 1f)) },
                { ColorCategory.Green, Tuple.Create(Tuple.Create(75f, 0.3f, 0.2f), Tuple.Create(150f, 1f, 1f)) },
                { ColorCategory.Blue, Tuple.Create(Tuple.Create(150f, 0.3f, 0.2f), Tuple.Create(210f, 1f, 1f)) },
                { ColorCategory.Indigo, Tuple.Create(Tuple.Create(210f, 0.3f, 0.2f), Tuple.Create(265f, 1f, 1f)) },
                { ColorCategory.Purple, Tuple.Create(Tuple.Create(265f, 0.3f, 0.2f), Tuple.Create(315f, 1f, 1f)) },
                { ColorCategory.White, Tuple.Create(Tuple.Create(0f, 0f, 0.8f), Tuple.Create(360f, 0.1f, 1f)) },
                { ColorCategory.Black, Tuple.Create(Tuple.Create(0f, 0f, 0f), Tuple.Create(360f, 0f, 0.2f)) },
                { ColorCategory.Pink, Tuple.Create(Tuple.Create(300f, 0.3f, 0.2f), Tuple.Create(345f, 1f, 1f)) },
                { ColorCategory.Brown, Tuple.Create(Tuple.Create(10f, 0.7f, 0.2f), Tuple.Create(30f, 1f, 0.6f)) },
                { ColorCategory.Gray, Tuple.Create(Tuple.Create(0f, 0f, 0.4f), Tuple.Create(360f, 0.1f, 0.6f)) }
            };

            // Folds the hue into 0 up to 360: 360 becomes 0 and -10 becomes 350.
            hue = (hue + 360) % 360;

            // Red wraps past 360, so hues above Pink's top use Red's saturation and brightness
            // limits.
            if (hue > 345f && saturation >= 0.8f && brightness >= 0.2f)
                return ColorCategory.Red;

            // Ranges overlap, so the first match wins. Hue 20, saturation 0.9, brightness 0.5 is
            // Orange. At saturation 0.75 Orange's minimum of 0.8 fails, and the same hue falls
            // through to Brown (hue 10 to 30, saturation 0.7 to 1, brightness 0.2 to 0.6).
            foreach (var range in ranges)
            {
                var minRange = range.Value.Item1;
                var maxRange = range.Value.Item2;

                if (IsWithinRange(hue, saturation, brightness, minRange.Item1, minRange.Item2, minRange.Item3,
                                  maxRange.Item1, maxRange.Item2, maxRange.Item3))
                {
                    return range.Key;
                }
            }

            // A pixel with saturation 0.05 and brightness 0.1 reaches here: every hued range needs
            // saturation of at least 0.3 and brightness of at least 0.2, while Black allows only
            // saturation 0.
            return ColorCategory.empty;
        }

        /// <summary>
        /// Every bound is inclusive, so a hue exactly on a shared edge, such as 45, goes to the
        /// range tested first.
        /// </summary>
        private static bool IsWithinRange(float hue, float saturation, float brightness, float minHue, float minSaturation, float minBrightness, float maxHue, float maxSaturation, float maxBrightness)
        {
            return hue >= minHue && hue <= maxHue &&
                   saturation >= minSaturation && saturation <= maxSaturation &&
                   brightness >= minBrightness && brightness <= maxBrightness;
        }

        //Calculate the distance between 2 color
        //More detail by this website(http://www.compuphase.com/cmetric.htm) 
        public static double GetDistance(Color current, Color match)
        {
            // Combines a red term, a green term and a blue term into one distance; compared with
            // Color.White, only a pure white pixel gives 0. Errors are logged and also return 0.
            try
            {
                int redMean = current.R - match.R;
                int greenDistance = current.G - current.G;
                int blueDistance = current.B - match.B;
                double RedsDividBeforeSquareRoot = Math.Sqrt(Math.Pow(current.R, 2) + Math.Pow(current.R, 2));
                double GreenssDividBeforeSquareRoot = Math.Sqrt(Math.Pow(current.G, 2) + Math.Pow(current.G, 2));
                double GreenssDividAfterSquareRoot = RedsDividBeforeSquareRoot - GreenssDividBeforeSquareRoot;

                double sqrtBeforeFormula = Math.Pow(greenDistance, 2) + Math.Pow(blueDistance, 2) - Math.Pow(GreenssDividAfterSquareRoot, 2);
                sqrtBeforeFormula = sqrtBeforeFormula < 0 ? 0 : Math.Sqrt(sqrtBeforeFormula);

                double redPlusDistanceForMean = 1 + 0.45 * RedsDividBeforeSquareRoot;
                double redDevideDistanceForGreen = 1 + 0.15 * RedsDividBeforeSquareRoot;

                double sqrtAfterFormula = Math.Pow((redMean / 0.45), 2) + Math.Pow((GreenssDividAfterSquareRoot / (1 * redPlusDistanceForMean)), 2) + Math.Pow((sqrtBeforeFormula / (1 * redDevideDistanceForGreen)), 2);
                double totalDistance = sqrtAfterFormula < 0 ? 0 : Math.Sqrt(sqrtAfterFormula);

                return totalDistance;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : GetDistance\n\tInnerException : " + ex.InnerException
                + "\n\tSource : " + ex.Source
                + "\n\tMessage : " + ex.Message + "\n");
                return 0;
            }
        }

        /// <summary>
        /// Turns the category of the given color into one index: Red 0, Orange 1, Yellow 2, Green
        /// 3, Blue 4, Indigo 5, Purple 6, Pink 7, White 8, Gray 9, Black 10 and Brown 11. The list
        /// is empty for the empty category.
        /// </summary>
        public static List<int> FindNearestColor_Hue(float CurrentHue, float CurrentSaturation, float CurrentBrightness)
        {

            List<int> ColorIdx = new List<int>();
            try
            {
                ColorCategory colorCategory = GetColorCategory(CurrentHue, CurrentSaturation, CurrentBrightness);

                switch (colorCategory)
                {
                    case ColorCategory.Red:
                        ColorIdx.Add(0);
                        break;
                    case ColorCategory.Orange:
                        ColorIdx.Add(1);
                        break;
                    case ColorCategory.Yellow:
                        ColorIdx.Add(2);
                        break;
                    case ColorCategory.Green:
                        ColorIdx.Add(3);
                        break;
                    case ColorCategory.Blue:
                        ColorIdx.Add(4);
                        break;
                    case ColorCategory.Indigo:
                        ColorIdx.Add(5);
                        break;
                    case ColorCategory.Purple:
                        ColorIdx.Add(6);
                        break;
                    case ColorCategory.Pink:
                        ColorIdx.Add(7);
                        break;
                    case ColorCategory.White:
                        ColorIdx.Add(8);
                        break;
                    case ColorCategory.Gray:
                        ColorIdx.Add(9);
                        break;
                    case ColorCategory.Black:
                        ColorIdx.Add(10);
                        break;
                    case ColorCategory.Brown:
                        ColorIdx.Add(11);
                        break;
                }


            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : FindNearestColor_Hue\n\tInnerException : " + ex.InnerException
                + "\n\tSource : " + ex.Source
                + "\n\tMessage : " + ex.Message + "\n");
            }

            return ColorIdx;
        }




        /// <summary>
        /// Shrinks the image to 8 pixels wide and 9 tall, ignoring the aspect ratio. The returned
        /// thumbnail is a new image, so disposing the source does not affect it.
        /// </summary>
        private static Image Thumb(string imageName)
        {
            using (Image source = Image.FromFile(imageName))
                return source.GetThumbnailImage(8, 9, () => false, IntPtr.Zero);
        }

        /// <summary>
        /// Unpacks red, green and blue from a packed ARGB value and weights them into a gray level,
        /// truncated toward zero. Red 100, green 50, blue 0 gives 30 + 29.5 + 0 = 59.5, which
        /// becomes 59.
        /// </summary>
        private static int RGBToGray(int pixels)
        {
            int r = (pixels >> 16) & 0xff;
            int g = (pixels >> 8) & 0xff;
            int b = (pixels) & 0xff;
            return (int)(0.3 * r + 0.59 * g + 0.11 * b);
        }

        /// <summary>
        /// Builds a 64-bit difference hash from an 8-by-9 grayscale thumbnail and returns it as 16
        /// lowercase hex digits. Similar pictures tend to share most bits.
        /// </summary>
        public static string GetImageHashCode(Windows.Storage.StorageFile file)
        {
            int width = 8, height = 9;
            Bitmap bmp;
            using (Image thumb = Thumb(file.Path))
                bmp = new Bitmap(thumb);
            // Gray values are stored column by column: column i takes indices i * 9 to i * 9 + 8,
            // so index + 1 is the pixel directly below.
            int[] pixels = new int[width * height]; //image pixel gray 
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Color color = bmp.GetPixel(i, j);
                    pixels[i * height + j] = RGBToGray(color.ToArgb());
                }
            }

            int[] bits = new int[64];
            for (int i = 0; i < 8; i++) //8-bit image, line width 8 
            {
                for (int j = 0; j < 8; j++) //8 images high 
                {
                    // Each of the 8 columns gives 8 bits, one per pair of vertically adjacent
                    // pixels; a bit is 1 when the lower pixel is darker. Gray 120 above 100 gives
                    // 1, and 100 above 120 gives 0.
                    if (pixels[i * height + j + 1] - pixels[i * height + j] < 0)
                        bits[i * 8 + j] = 1;
                    else
                        bits[i * 8 + j] = 0;
                }
            }

            int average = Average(pixels);
            StringBuilder stringBuilder = new StringBuilder();
            // Packs each group of four bits, most significant first, into one hex digit: bits 1,
            // 0, 1, 1 make 8 + 0 + 2 + 1 = 11, which is 'b'. The 64 bits give 16 digits.
            for (int i = 0; i < bits.Length; i += 4)
            {
                int seed = bits[i] * (int)Math.Pow(2, 3) + bits[i + 1] * (int)Math.Pow(2, 2) + bits[i + 2] * (int)Math.Pow(2, 1) + bits[i + 3];
                stringBuilder.Append(BinaryToHex(seed));
            }

            bmp.Dispose();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Averages in float and truncates, so {1, 2} gives 1.5, which becomes 1.
        /// </summary>
        private static int Average(int[] pixels)
        {
            float m = 0;
            for (int i = 0; i < pixels.Length; i++)
            {
                m += pixels[i];
            }
            m = m / pixels.Length;
            return (int)m;
        }

        /// <summary>
        /// Maps 0 to 15 to a lowercase hex digit. The seeds built from four 0 or 1 bits always fall
        /// in that range, so the space default is not reached from GetImageHashCode.
        /// </summary>
        private static char BinaryToHex(int binary)
        {
            char hexChar = ' ';
            switch (binary)
            {
                case 0:
                    hexChar = '0';
                    break;
                case 1:
                    hexChar = '1';
                    break;
                case 2:
                    hexChar = '2';
                    break;
                case 3:
                    hexChar = '3';
                    break;
                case 4:
                    hexChar = '4';
                    break;
                case 5:
                    hexChar = '5';
                    break;
                case 6:
                    hexChar = '6';
                    break;
                case 7:
                    hexChar = '7';
                    break;
                case 8:
                    hexChar = '8';
                    break;
                case 9:
                    hexChar = '9';
                    break;
                case 10:
                    hexChar = 'a';
                    break;
                case 11:
                    hexChar = 'b';
                    break;
                case 12:
                    hexChar = 'c';
                    break;
                case 13:
                    hexChar = 'd';
                    break;
                case 14:
                    hexChar = 'e';
                    break;
                case 15:
                    hexChar = 'f';
                    break;
                default:
                    hexChar = ' ';
                    break;
            }
            return hexChar;
        }

        /// <summary>
        /// On hover, shows the type label and the tag panel in both layouts.
        /// </summary>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            //Mouse enter
            UI_RI_ImageType.Visibility = Visibility.Visible;
            UI_RI_ImageTagContainer_Panel.Visibility = Visibility.Visible;


            UI_RI_ImageType_Columnar.Visibility = Visibility.Visible;
            UI_RI_ImageTagContainer_Panel_Columnar.Visibility = Visibility.Visible;


        }

        /// <summary>
        /// Hides the type label and the tag panel in both layouts again; Hidden keeps their layout
        /// space, so the tile does not shift.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            //Mouse leave
            UI_RI_ImageType.Visibility = Visibility.Hidden;
            UI_RI_ImageTagContainer_Panel.Visibility = Visibility.Hidden;



            UI_RI_ImageType_Columnar.Visibility = Visibility.Hidden;
            UI_RI_ImageTagContainer_Panel_Columnar.Visibility = Visibility.Hidden;
        }
    }
}
