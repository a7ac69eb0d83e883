// Stand-in for the framework's projection of the WinRT value type Windows.Foundation.Rect
// (System.Runtime.WindowsRuntime.dll): a rectangle of position and size, as 027's video editor
// sets it for the transcoder's crop.
namespace Windows.Foundation
{
    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
