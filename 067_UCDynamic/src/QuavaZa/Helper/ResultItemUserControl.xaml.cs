/*
 * Shows one image result as a tile in two layouts at once: a main set of elements and a parallel
 * "_Columnar" set, updated together. UpdateResultItemImage fills the tile from a storage file: the
 * type label, pixel size, creation date, a 200-pixel-wide preview and a 16-character hash. Tags
 * are drawn as one text line, "(count) tag tag …". updateResultColor derives color names from
 * existing tags, then finds the most common hue of a 64×64 copy of the image and may add one color
 * tag through the dispatcher. The hue, saturation and brightness pass between methods through
 * static properties shared by every instance, so each pair of calls reads whatever the latest
 * GetMostUsedColor call left.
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
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace QuavaZa.Helper
{
    /// <summary>
    /// ResultItemUserControl.xaml 的互動邏輯
    /// </summary>
    public partial class ResultItemUserControl : UserControl
    {
        public bool Deleted = false;

        public string Path { get; set; }
        public string type { get; set; }
        public string FileName { get; set; }
        public string Hashcode { get; set; }
        public int PixelWidth { get; set; }
        public int PixelHeight { get; set; }
        public DateTimeOffset Date { get; set; }
        /// <summary>
        /// Starts null. updateResultColor replaces null with an empty list, and AddNewTag adds to
        /// it directly, so it must be non-null before AddNewTag is called.
        /// </summary>
        public List<string> TagData { get; set; } = null;
        /// <summary>
        /// Display color names already attached to this item; the chain in New_AverageColor checks
        /// it so that it does not add a color tag twice.
        /// </summary>
        public List<string> MostUseColor { get; set; } = new List<string>();
        public string Label { get; set; }

        bool Selected = false;
        /// <summary>
        /// The flag is always stored, but the cover overlays only change when UI_Platform is 10; on
        /// any other platform selection has no visual effect. Hidden, rather than Collapsed, keeps
        /// the overlay's layout space.
        /// </summary>
        public bool IsSelected
        {
            get { return Selected; }
            set
            {
                Selected = value;
                if (DataCenter.PlatformInfo.UI_Platform == 10)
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

        public ResultItemUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds both tag containers from the given list (TagData is not touched), or shows
        /// "None" when the list is empty; TagNameList must not be null. Example: ["cat;0.9",
        /// "a/;b;0.5"] gives "(2) cat  a;b ".
        /// </summary>
        public void reLoadTagResult(List<string> TagNameList)
        {
            string AddTag = "";
            UI_RI_ImageTagContainer.Children.Clear();
            UI_RI_ImageTagContainer_Columnar.Children.Clear();
            AddTag = AddTag + "(" + TagNameList.Count().ToString() + ")";
            if (TagNameList.Count() == 0)
            {
                AddNoResult();
            }
            else
            {
                foreach (string Tag in TagNameList)
                {
                    // Splits at the first semicolon not preceded by a slash and keeps the part
                    // before it, then turns the escaped "/;" back into ";". For example,
                    // "a/;b;0.5" splits into "a/;b" and "0.5" and is shown as "a;b".
                    AddTag = AddTag + " " + Regex.Split(Tag, @"(?<!/);")[0].Replace(@"/;", ";") + " ";
                }
                AddUITagItem(AddTag);
            }
            Tooltipupdate();
        }

        /// <summary>
        /// Appends to TagData with no duplicate check, then redraws the whole line from TagData.
        /// The list now has at least one item, so no "None" case is needed here.
        /// </summary>
        public void AddNewTag(string newToptag)
        {
            TagData.Add(newToptag);
            string AddTag = "";
            UI_RI_ImageTagContainer.Children.Clear();
            UI_RI_ImageTagContainer_Columnar.Children.Clear();
            AddTag = AddTag + "(" + TagData.Count().ToString() + ")";
            foreach (string Tag in TagData)
            {
                AddTag = AddTag + " " + Regex.Split(Tag, @"(?<!/);")[0].Replace(@"/;", ";") + " ";
            }
            AddUITagItem(AddTag);
            Tooltipupdate();
        }

        /// <summary>
        /// Places a "None" text in each layout after clearing it. Only the main text block gets a
        /// fixed height of 40.
        /// </summary>
        public void AddNoResult()
        {
            UI_RI_ImageTagContainer.Children.Clear();
            UI_RI_ImageTagContainer_Columnar.Children.Clear();
            Border UIBorder = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(2),
                Margin = new Thickness(0.5, 8, 0.5, 0),
            };
            //實際文字
            UIBorder.Child = new TextBlock()
            {
                Text = "None",
                FontSize = 28,
                Foreground = new SolidColorBrush(Colors.White),
                HorizontalAlignment = HorizontalAlignment.Left,
                Height = 40
            };
            Border UIBorderColumnar = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(2),
                Margin = new Thickness(0.5, 8, 0.5, 0),
            };
            //實際文字
            UIBorderColumnar.Child = new TextBlock()
            {
                Text = "None",
                FontSize = 28,
                Foreground = new SolidColorBrush(Colors.White),
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            this.UI_RI_ImageTagContainer.Children.Add(UIBorder);
            this.UI_RI_ImageTagContainer_Columnar.Children.Add(UIBorderColumnar);
            Tooltipupdate();
        }

        /// <summary>
        /// Reads FileName, Path and the pixel size at call time, so it shows correct sizes only
        /// after UpdateImageDetail has run. The displayed path is Path and FileName joined with no
        /// separator inserted.
        /// </summary>
        public void Tooltipupdate()
        {
            ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
            ToolTipService.SetToolTip(this, string.Format("Name:\t{0}\nPath:\t{1}\nSize:\t{2} * {3} px", FileName, Path + FileName, PixelWidth, PixelHeight));
        }

        /// <summary>
        /// Both branches use white text. The "NONE" branch differs only in that it also clears the
        /// containers; callers in this class clear them before calling anyway.
        /// </summary>
        private void AddUITagItem(string TagString)
        {
            SolidColorBrush TextColor;
            if (TagString == "NONE")
            {
                UI_RI_ImageTagContainer.Children.Clear();
                UI_RI_ImageTagContainer_Columnar.Children.Clear();
                TextColor = new SolidColorBrush(Colors.White);
            }
            else
                TextColor = new SolidColorBrush(Colors.White);


            Border UIBorder = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                Margin = new Thickness(0.5, 10, 0.5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Height = 60
            };
            // The text width is the control's width minus 61. If Width is unset (NaN), the result
            // is NaN and the block sizes itself. If Width is below 61, the result is negative,
            // which WPF rejects for Width. Long tag lines end in an ellipsis.
            UIBorder.Child = new TextBlock()
            {
                Text = TagString,
                Foreground = TextColor,
                FontSize = 28,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Width = this.Width - 61,
                Height = 60
            };
            Border UIBorderColumnar = new Border()
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                Margin = new Thickness(0.5, 10, 0.5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Height = 60
            };
            UIBorderColumnar.Child = new TextBlock()
            {
                Text = TagString,
                Foreground = TextColor,
                FontSize = 28,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Width = this.Width - 61,
                Height = 60
            };

            this.UI_RI_ImageTagContainer.Children.Add(UIBorder);
            this.UI_RI_ImageTagContainer_Columnar.Children.Add(UIBorderColumnar);
        }

        /// <summary>
        /// With DelayCreation and no caching, this reads only the first frame's size and not the
        /// full pixels. FilePath must be absolute for the Uri. The date is the file's local
        /// creation time, converted to a DateTimeOffset with the local offset.
        /// </summary>
        public void UpdateImageDetail(string FilePath)
        {
            BitmapFrame bmpFrame = BitmapDecoder.Create(new Uri(FilePath), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).Frames.FirstOrDefault();
            PixelHeight = bmpFrame.PixelHeight;
            PixelWidth = bmpFrame.PixelWidth;
            FileInfo fileInfo = new FileInfo(@FilePath);
            Date = Convert.ToDateTime(fileInfo.CreationTime);
        }

        /// <summary>
        /// Shared by every instance. GetMostUsedColor adds one to it for each pure-white pixel of
        /// every image analyzed; nothing in this class resets it.
        /// </summary>
        public static int HaveWhite = 0;
        /// <summary>
        /// Returns false after logging if any step throws; steps that already ran, such as the type
        /// labels, stay applied. Example: ".jpeg" becomes type ".JPG" and label "JPG"; ".png" keeps
        /// type ".png" and gets the label "PNG".
        /// </summary>
        public bool UpdateResultItemImage(Windows.Storage.StorageFile file)
        {
            try
            {
                type = file.FileType;
                type.Remove(0, 1);
                if (type.Remove(0, 1).ToUpper() == "JPEG")
                {
                    type = ".JPG";
                }
                UI_RI_ImageType.Text = type.Remove(0, 1).ToUpper();
                UI_RI_ImageType_Columnar.Text = type.Remove(0, 1).ToUpper();
                UpdateImageDetail(file.Path);
   
                // OnLoad caching reads the whole stream during EndInit, so the file can be closed
                // when the using block ends. DecodePixelWidth 200 decodes a small copy, with the
                // height scaled to keep the aspect ratio. Freeze makes the image immutable and
                // usable from any thread.
                var UI_RI_MainImage_Columnar_Image = new BitmapImage();
                using (var stream = File.OpenRead(file.Path))
                {
                    UI_RI_MainImage_Columnar_Image.BeginInit();
                    UI_RI_MainImage_Columnar_Image.CacheOption = BitmapCacheOption.OnLoad;
                    UI_RI_MainImage_Columnar_Image.StreamSource = stream;
                    UI_RI_MainImage_Columnar_Image.DecodePixelWidth = 200;
                    UI_RI_MainImage_Columnar_Image.EndInit();
                    UI_RI_MainImage_Columnar_Image.Freeze();
                }
                // One frozen image is shared by both layouts' Image elements.
                UI_RI_MainImage.Source = UI_RI_MainImage_Columnar_Image;
                UI_RI_MainImage_Columnar.Source = UI_RI_MainImage_Columnar_Image;
                Hashcode = GetImageHashCode(file);
                return true;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : UpdateResultItemImage" +
                    "\n\tFile : " + file.Path +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
                return false;
            }
        }

        /// <summary>
        /// Returns the thumbnail embedded in the first frame as a GDI+ bitmap, or null when the
        /// file carries none.
        /// </summary>
        public System.Drawing.Bitmap GetThumbnail(string file)
        {
            BitmapFrame bmpFrame = BitmapDecoder.Create(new Uri(@file), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).Frames.FirstOrDefault();
            if (bmpFrame.Thumbnail != null)
            {
                return GetBitmap(bmpFrame.Thumbnail);
            }
            return null;
        }

        /// <summary>
        /// Encodes the WPF image as BMP into memory and loads it as a GDI+ bitmap. The Clone is
        /// taken inside the using block because a GDI+ Bitmap built from a stream relies on that
        /// stream, which is disposed when the block ends. Returns null after logging on failure.
        /// </summary>
        public System.Drawing.Bitmap GetBitmap(BitmapSource bitmapsource)
        {
            try
            {
                System.Drawing.Bitmap bitmap;
                using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
                {
                    BitmapEncoder enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                    enc.Save(outStream);
                    bitmap = new System.Drawing.Bitmap(outStream).Clone() as System.Drawing.Bitmap;
                }
                return bitmap;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : GetBitmap" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
                return null;
            }
        }

        /// <summary>
        /// Results of the latest GetMostUsedColor call from any instance. Hue is in degrees from 0
        /// up to 360; saturation and brightness are fractions from 0 to 1, as System.Drawing.Color
        /// returns them.
        /// </summary>
        public static float CurrentHue { get; private set; }
        public static float CurrentS { get; private set; }
        public static float CurrentB { get; private set; }
        /// <summary>
        /// The tag checks are case-sensitive substring matches, and MostUseColor is not cleared
        /// first. So a "deep blue" tag adds both "Blue" and "Deep Blue", and names from earlier
        /// calls stay. The image step can run off the UI thread because New_AverageColor sends UI
        /// changes through the dispatcher.
        /// </summary>
        public bool updateResultColor(Windows.Storage.StorageFile file)
        {
            try
            {
                if (TagData == null)
                {
                    TagData = new List<string>();
                }

                if (TagData.Where(c => c.Contains("red")).Any())
                {
                    MostUseColor.Add("Red");
                }
                if (TagData.Where(c => c.Contains("orange")).Any())
                {
                    MostUseColor.Add("Orange");
                }
                if (TagData.Where(c => c.Contains("yellow")).Any())
                {
                    MostUseColor.Add("Yellow");
                }
                if (TagData.Where(c => c.Contains("green")).Any())
                {
                    MostUseColor.Add("Green");

                }
                if (TagData.Where(c => c.Contains("blue")).Any())
                {
                    MostUseColor.Add("Blue");
                }
                if (TagData.Where(c => c.Contains("deep blue")).Any())
                {
                    MostUseColor.Add("Deep Blue");
                }
                if (TagData.Where(c => c.Contains("purple")).Any())
                {
                    MostUseColor.Add("Purple");
                }
                if (TagData.Where(c => c.Contains("pink")).Any())
                {
                    MostUseColor.Add("Pink");
                }
                if (TagData.Where(c => c.Contains("brown")).Any())
                {
                    MostUseColor.Add("Brown");
                }
                if (TagData.Where(c => c.Contains("black")).Any())
                {
                    MostUseColor.Add("Black");
                }
                if (TagData.Where(c => c.Contains("white")).Any())
                {
                    MostUseColor.Add("White");
                }
                if (TagData.Where(c => c.Contains("grey")).Any())
                {
                    MostUseColor.Add("Grey");
                }

                // GetThumbnailImage scales to exactly 64×64 (4096 pixels) without keeping the
                // aspect ratio; its abort callback never aborts. The thumbnail is copied into a
                // Bitmap so GetPixel can be used. Only OutOfMemoryException is caught, which GDI+
                // also throws for unreadable image formats; other exceptions reach the caller.
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(file.Path))
                using (System.Drawing.Image thumb = img.GetThumbnailImage(64, 64, () => false, IntPtr.Zero))
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(thumb))
                {
                    New_AverageColor(bmp);
                }
                return true;
            }
            catch (OutOfMemoryException)
            {
                return false;
            }
        }

        /// <summary>
        /// Because this is an else-if chain, at most one tag is added per call: the first matching
        /// index whose name is not yet in MostUseColor. Dispatcher.Invoke is synchronous, so the
        /// caller waits until the UI thread has run the block.
        /// </summary>
        private void New_AverageColor(System.Drawing.Bitmap bmp)
        {
            try
            {
                //https://stackoverflow.com/questions/4549180/how-to-find-dominant-colors-for-a-color-object
                GetMostUsedColor(bmp);
                // If GetMostUsedColor failed and only logged, the static values still hold the
                // previous result, possibly from another instance. The indices follow
                // FindNearestColor_Hue's numbering, not the enum's: 8 is White, 9 Grey, 10 Black
                // and 11 Brown.
                List<int> Colorindexs = FindNearestColor_Hue(CurrentHue, CurrentS, CurrentB);
                this.Dispatcher.Invoke((Action)(() =>
                {
                    // update your UI here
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
                }));
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : New_AverageColor" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Static scratch for the current pixel's ARGB value, shared by all callers.
        /// </summary>
        private static int pixelColor;
        /// <summary>
        /// Groups pixels by hue. A pixel adds one to every existing key that equals its hue
        /// exactly, or its hue plus or minus 1 to 5. Only if none matches is a new key created, and
        /// the saturation and brightness stored for it come from that first pixel. Example: hues
        /// 30, 32, 31 all count toward key 30 (count 3), but 30.4 starts a new key. Gray, white and
        /// black pixels have hue 0, so they share the key 0 cluster.
        /// </summary>
        public static void GetMostUsedColor(System.Drawing.Bitmap theBitMap)
        {
            try
            {
                Dictionary<float, int> colorCount = new Dictionary<float, int>();
                Dictionary<float, float> colorSaturation = new Dictionary<float, float>();
                Dictionary<float, float> colorBrightness = new Dictionary<float, float>();
                for (int i = 0; i < theBitMap.Size.Width; ++i)
                {
                    for (int j = 0; j < theBitMap.Size.Height; ++j)
                    {
                        pixelColor = theBitMap.GetPixel(i, j).ToArgb();
                        float Hue = theBitMap.GetPixel(i, j).GetHue();
                        float Brightness = theBitMap.GetPixel(i, j).GetBrightness();
                        float Saturation = theBitMap.GetPixel(i, j).GetSaturation();
                        bool existCheck = false;
                        if (colorCount.Keys.Contains(Hue))
                        {
                            colorCount[Hue]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue + 1))
                        {
                            colorCount[Hue + 1]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue + 2))
                        {
                            colorCount[Hue + 2]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue + 3))
                        {
                            colorCount[Hue + 3]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue + 4))
                        {
                            colorCount[Hue + 4]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue + 5))
                        {
                            colorCount[Hue + 5]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue - 1))
                        {
                            colorCount[Hue - 1]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue - 2))
                        {
                            colorCount[Hue - 2]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue - 3))
                        {
                            colorCount[Hue - 3]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue - 4))
                        {
                            colorCount[Hue - 4]++;
                            existCheck = true;
                        }
                        if (colorCount.Keys.Contains(Hue - 5))
                        {
                            colorCount[Hue - 5]++;
                            existCheck = true;
                        }
                        // With White as the target, GetDistance gives 0 only when the pixel's R, G
                        // and B are all 255, whatever its alpha.
                        if (GetDistance(System.Drawing.Color.FromArgb(pixelColor), System.Drawing.Color.White) == 0)
                        {
                            HaveWhite++;
                        }
                        if (existCheck == false)
                        {
                            colorCount.Add(Hue, 1);
                            colorSaturation.Add(Hue, Saturation);
                            colorBrightness.Add(Hue, Brightness);
                        }
                    }
                }
                // Takes the key with the highest count. An empty bitmap leaves no keys, so First
                // throws; the exception is logged and the static values keep their previous
                // result.
                CurrentHue = colorCount.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value).First().Key;
                CurrentS = colorSaturation[CurrentHue];
                CurrentB = colorBrightness[CurrentHue];
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : GetMostUsedColor" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// The comments give hue in degrees and saturation and brightness in percent;
        /// GetColorCategory uses the same limits as fractions. empty means no range matched.
        /// </summary>
        public enum ColorCategory
        {
            Red,//HSL：345-10,80-100,20-100
            Orange,//HSL：10-45,80-100,20-100
            Yellow,//HSL：45-75,80-100,20-100
            Green,//HSL：75-150,30-100,20-100
            Blue,//HSL：150-210,30-100,20-100
            Indigo,//HSL：210-265,30-100,20-100
            Purple,//HSL：265-315,30-100,20-100
            White,//HSL：0-360,0-10,80-100
            Black,//HSL：0-360,0,0-20
            Pink,//HSL：300-345,30-100,20-100
            Brown,//HSL：10-30,70-100,20-60
            Gray,//HSL：0-360,0-10,40-60
            empty,
        }
        /// <summary>
        /// The table is rebuilt on every call. Ranges overlap, so the first entry the loop meets
        /// wins. For example, hue 20, S 0.9, B 0.5 fits both Orange and Brown, and when entries are
        /// enumerated as listed, Orange is returned. Gaps also exist: hue 5, S 0.5, B 0.5 fits no
        /// entry and gives empty.
        /// </summary>
        public static ColorCategory GetColorCategory(float hue, float saturation, float brightness)
        {
            Dictionary<ColorCategory, Tuple<Tuple<float, float, float>, Tuple<float, float, float>>> colorCategories =
                new Dictionary<ColorCategory, Tuple<Tuple<float, float, float>, Tuple<float, float, float>>>()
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
                    { ColorCategory.Gray, Tuple.Create(Tuple.Create(0f, 0f, 0.4f), Tuple.Create(360f, 0.1f, 0.6f)) },
                };
            // Maps inputs from -360 upward into the range 0 up to 360; for example, -10 becomes
            // 350 and 360 becomes 0.
            hue = (hue + 360f) % 360f; // 将hue角度值调整到0-360度范围内
            // Red wraps past 360, so hues above Pink's top use Red's saturation and brightness
            // limits.
            if (hue > 345f && saturation >= 0.8f && brightness >= 0.2f)
                return ColorCategory.Red;
            foreach (var category in colorCategories)
            {
                var minRange = category.Value.Item1;
                var maxRange = category.Value.Item2;
                if (IsWithinRange(hue, saturation, brightness, minRange.Item1, minRange.Item2, minRange.Item3, maxRange.Item1, maxRange.Item2, maxRange.Item3))
                {
                    return category.Key;
                }
            }
            return ColorCategory.empty; // 未找到匹配的颜色类别，返回空值或默认类别
        }

        //判断hue角度值是否在指定范围内
        private static bool IsWithinRange(float hue, float saturation, float brightness, float minHue, float minSaturation, float minBrightness, float maxHue, float maxSaturation, float maxBrightness)
        {
            // Every bound is inclusive, so a boundary hue goes to the earlier entry: hue 10, S
            // 0.9, B 0.5 is Red, not Orange.
            return hue >= minHue && hue <= maxHue &&
                   saturation >= minSaturation && saturation <= maxSaturation &&
                   brightness >= minBrightness && brightness <= maxBrightness;
        }

        /// <summary>
        /// In this class it is called only to test for white, against Color.White. Returns 0 after
        /// logging if an exception occurs.
        /// </summary>
        public static double GetDistance(System.Drawing.Color current, System.Drawing.Color match)
        {
            try
            {
                int pixel_red = current.R - match.R;
                int pixel_green = current.G - current.G;
                int pixel_blue = current.B - match.B;

                double c1 = Math.Sqrt(Math.Pow(current.R, 2) + Math.Pow(current.R, 2));
                double c2 = Math.Sqrt(Math.Pow(current.G, 2) + Math.Pow(current.G, 2));
                double c3 = c1 - c2;
                double pixel_blue_green = Math.Pow(pixel_green, 2) + Math.Pow(pixel_blue, 2) - Math.Pow(c3, 2);
                // A negative value is clamped to 0 because Math.Sqrt of a negative number gives
                // NaN.
                pixel_blue_green = pixel_blue_green < 0 ? 0 : Math.Sqrt(pixel_blue_green);

                double sc = 1 + 0.45 * c1;
                double sh = 1 + 0.15 * c1;
                double final = Math.Pow(pixel_red / 0.45, 2) + Math.Pow(c3 / (1 * sc), 2) + Math.Pow(pixel_blue_green / (1 * sh), 2);
                return final < 0 ? 0 : Math.Sqrt(final);
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : GetDistance" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
                return 0;
            }
        }

        /// <summary>
        /// Returns at most one index, or an empty list for ColorCategory.empty. The parameters have
        /// the same names as the static properties and hide them, so only the arguments are used.
        /// The numbering differs from the enum order (Pink 7, White 8, Gray 9, Black 10, Brown 11),
        /// and New_AverageColor depends on this numbering.
        /// </summary>
        public static List<int> FindNearestColor_Hue(float CurrentHue, float CurrentSaturation, float CurrentBrightness)
        {
            List<int> MatchIndexs = new List<int>();

            try
            {
                switch (GetColorCategory(CurrentHue, CurrentSaturation, CurrentBrightness))
                {
                    case ColorCategory.Red:
                        MatchIndexs.Add(0);
                        break;

                    case ColorCategory.Orange:
                        MatchIndexs.Add(1);
                        break;
                    case ColorCategory.Yellow:
                        MatchIndexs.Add(2);
                        break;
                    case ColorCategory.Green:
                        MatchIndexs.Add(3);
                        break;
                    case ColorCategory.Blue:
                        MatchIndexs.Add(4);
                        break;
                    case ColorCategory.Indigo:
                        MatchIndexs.Add(5);
                        break;
                    case ColorCategory.Purple:
                        MatchIndexs.Add(6);
                        break;
                    case ColorCategory.Pink:
                        MatchIndexs.Add(7);
                        break;
                    case ColorCategory.White:
                        MatchIndexs.Add(8);
                        break;
                    case ColorCategory.Gray:
                        MatchIndexs.Add(9);
                        break;
                    case ColorCategory.Black:
                        MatchIndexs.Add(10);
                        break;
                    case ColorCategory.Brown:
                        MatchIndexs.Add(11);
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : FindNearestColor_Hue" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
            return MatchIndexs;
        }

        /// <summary>
        /// Scales to exactly 8 wide by 9 tall, ignoring the aspect ratio. The source image is
        /// disposed here; the caller owns the returned thumbnail and must dispose it.
        /// </summary>
        private static System.Drawing.Image Thumb(string imageName)
        {
            System.Drawing.Image result;
            using (System.Drawing.Image source = System.Drawing.Image.FromFile(imageName))
            {
                result = source.GetThumbnailImage(8, 9, () => false, IntPtr.Zero);
            }
            return result;
        }

        /// <summary>
        /// The masks drop the alpha byte. The weights add up to 1, so the result stays within 0 to
        /// 255, truncated. Example: pure red gives 0.3 × 255 = 76.5, which becomes 76.
        /// </summary>
        private static int RGBToGray(int pixels)
        {
            int R = (pixels >> 16) & 0xff;//Take out color red
            int G = (pixels >> 8) & 0xff;//Take out color green
            int B = (pixels) & 0xff;//Take out color blue
            return (int)(0.3 * R + 0.59 * G + 0.11 * B);//Use floating-point calculation
        }

        /// <summary>
        /// The gray values are stored by column, at index x × 9 + y. In the comparison loop, row
        /// plays the role of x, so each bit compares two vertically adjacent pixels in one column.
        /// A bit is 1 when the lower pixel is darker; 8 columns × 8 pairs give 64 bits, written as
        /// 16 hex characters.
        /// </summary>
        public static string GetImageHashCode(Windows.Storage.StorageFile file)
        {
            int wide = 8;
            int height = 9;
            System.Drawing.Bitmap bitmap;
            using (System.Drawing.Image thumb = Thumb(file.Path))
                bitmap = new System.Drawing.Bitmap(thumb);
            int[] pixels = new int[wide * height];
            for (int x = 0; x < wide; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    System.Drawing.Color rgb = bitmap.GetPixel(x, y);
                    pixels[x * height + y] = RGBToGray(rgb.ToArgb());
                }
            }
            int[] isPixelHeight = new int[64];
            for (int row = 0; row < 8; row++)//Compare the left and right pixel values, if large is 1, small is 0, equal is 0
            {
                for (int col = 0; col < 8; col++)
                {
                    // Example: gray values 100 then 90 down a column give 90 − 100 < 0, so the bit
                    // is 1; equal or brighter gives 0.
                    if (pixels[row * height + col + 1] - pixels[row * height + col] < 0)
                    {
                        isPixelHeight[row * 8 + col] = 1;
                    }
                    else isPixelHeight[row * 8 + col] = 0;
                }
            }
            Average(pixels);
            StringBuilder result = new StringBuilder();
            // Each group of four bits is read with its first bit as the most significant. Example:
            // 1,0,1,1 gives 8 + 0 + 2 + 1 = 11, which is written as 'b'.
            for (int i = 0; i < isPixelHeight.Length; i += 4)//Convert binary to hexadecimal
            {
                int Englishnumber = isPixelHeight[i] * (int)Math.Pow(2, 3) + isPixelHeight[i + 1] * (int)Math.Pow(2, 2) + isPixelHeight[i + 2] * (int)Math.Pow(2, 1) + isPixelHeight[i + 3];
                result.Append(BinaryToHex(Englishnumber));
            }
            bitmap.Dispose();
            return result.ToString();
        }

        /// <summary>
        /// Mean of the gray values, truncated toward zero.
        /// </summary>
        private static int Average(int[] pixels)
        {
            float sum = 0;
            for (int i = 0; i < pixels.Length; i++)
            {
                sum += pixels[i];
            }
            sum = sum / pixels.Length;
            return (int)sum;
        }

        /// <summary>
        /// Maps 0 to 15 to a lowercase hex digit and anything else to a space. Values from
        /// GetImageHashCode are built from four 0-or-1 bits, so they always fall within 0 to 15.
        /// </summary>
        private static char BinaryToHex(int binary)
        {
            char ch = ' ';
            switch (binary)
            {
                case 0:
                    ch = '0';
                    break;
                case 1:
                    ch = '1';
                    break;
                case 2:
                    ch = '2';
                    break;
                case 3:
                    ch = '3';
                    break;
                case 4:
                    ch = '4';
                    break;
                case 5:
                    ch = '5';
                    break;
                case 6:
                    ch = '6';
                    break;
                case 7:
                    ch = '7';
                    break;
                case 8:
                    ch = '8';
                    break;
                case 9:
                    ch = '9';
                    break;
                case 10:
                    ch = 'a';
                    break;
                case 11:
                    ch = 'b';
                    break;
                case 12:
                    ch = 'c';
                    break;
                case 13:
                    ch = 'd';
                    break;
                case 14:
                    ch = 'e';
                    break;
                case 15:
                    ch = 'f';
                    break;
                default:
                    ch = ' ';
                    break;
            }
            return ch;
        }

        /// <summary>
        /// Hovering shows the type label and tag panel in both layouts.
        /// </summary>
        private void Grid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UI_RI_ImageType.Visibility = Visibility.Visible;
            UI_RI_ImageTagContainer_Panel.Visibility = Visibility.Visible;
            UI_RI_ImageType_Columnar.Visibility = Visibility.Visible;
            UI_RI_ImageTagContainer_Panel_Columnar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the space reserved, so the tile's layout does not
        /// shift as the pointer enters and leaves.
        /// </summary>
        private void Grid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UI_RI_ImageType.Visibility = Visibility.Hidden;
            UI_RI_ImageTagContainer_Panel.Visibility = Visibility.Hidden;
            UI_RI_ImageType_Columnar.Visibility = Visibility.Hidden;
            UI_RI_ImageTagContainer_Panel_Columnar.Visibility = Visibility.Hidden;
        }
    }
}
