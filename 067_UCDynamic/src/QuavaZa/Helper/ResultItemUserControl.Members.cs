using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace QuavaZa.Helper
{
    /// <summary>
    /// Members the thumbnail loaders of the page (UI_ResultReLoad, UI_Single_ResultReLoad) set on an
    /// item and no file held, written from those callers.
    /// </summary>
    public partial class ResultItemUserControl : UserControl
    {
        /// <summary>The item's thumbnail, set up by the loader before its source is given.</summary>
        public ThumbnailImage UI_ThumbnailItem { get; } = new ThumbnailImage();

        /// <summary>The tooltip of the item's name (the full path of its file).</summary>
        public ToolTip LabelToolTip
        {
            get { return UI_RI_ImageName.ToolTip as ToolTip; }
            set { UI_RI_ImageName.ToolTip = value; }
        }

        public string FileMD5Hash { get; set; }
        public Resolution ImageResolution { get; set; } = new Resolution();
        public int TotalPixel { get; set; }
        /// <summary>True when the colour data marks a drawn (non-raster) image.</summary>
        public bool Artificial { get; set; }
        public TimeRange CreateDate { get; set; } = TimeRange.Others;
        public bool Vector { get; set; }
        /// <summary>The folder of the item's file, without the trailing backslash.</summary>
        public string ImagePath { get; set; }
    }

    /// <summary>Pixel size of an image.</summary>
    public class Resolution
    {
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
    }

    /// <summary>When an image was made, against local midnight.</summary>
    public enum TimeRange
    {
        Today,
        Yesterday,
        Others
    }

    /// <summary>Which side a thumbnail is decoded along: its width, its height, or its logical size.</summary>
    public enum DecodePixelType
    {
        Logical,
        Width,
        Height
    }

    /// <summary>
    /// A thumbnail bitmap (Bitmap) set up through the bitmap's own settings, with the side it is
    /// decoded along (DecodePixelType) kept beside them.
    /// </summary>
    public class ThumbnailImage
    {
        public BitmapImage Bitmap { get; } = new BitmapImage();
        public DecodePixelType DecodePixelType { get; set; } = DecodePixelType.Logical;

        public void BeginInit()
        {
            Bitmap.BeginInit();
        }

        public BitmapCreateOptions CreateOptions
        {
            get { return Bitmap.CreateOptions; }
            set { Bitmap.CreateOptions = value; }
        }

        public Rotation Rotation
        {
            get { return Bitmap.Rotation; }
            set { Bitmap.Rotation = value; }
        }

        public Uri UriSource
        {
            get { return Bitmap.UriSource; }
            set { Bitmap.UriSource = value; }
        }
    }
}
