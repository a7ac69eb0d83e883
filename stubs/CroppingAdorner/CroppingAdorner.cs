// Stand-in for the CroppingAdorner class (a published WPF crop-rectangle adorner) that the image
// editor of 027_UCCoreliquid uses and no package serves. Called members only; compiled into that
// part in its namespace. It draws the crop rectangle over the element, lets the user move it with
// the mouse, keeps it inside the element, and raises CropChanged after each move.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace UC_Coreliquid
{
    public class CroppingAdorner : Adorner
    {
        public static readonly RoutedEvent CropChangedEvent = EventManager.RegisterRoutedEvent(
            "CropChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CroppingAdorner));

        private readonly Thumb thumb = new Thumb { Opacity = 0 };
        private readonly VisualCollection visuals;
        private Rect clip;

        public CroppingAdorner(UIElement adornedElement, Rect rcInit) : base(adornedElement)
        {
            clip = rcInit;
            visuals = new VisualCollection(this) { thumb };
            thumb.DragDelta += Thumb_DragDelta;
        }

        public event RoutedEventHandler CropChanged
        {
            add { AddHandler(CropChangedEvent, value); }
            remove { RemoveHandler(CropChangedEvent, value); }
        }

        public Rect ClippingRectangle
        {
            get { return clip; }
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Size size = AdornedElement.RenderSize;
            double x = System.Math.Max(0, System.Math.Min(size.Width - clip.Width, clip.X + e.HorizontalChange));
            double y = System.Math.Max(0, System.Math.Min(size.Height - clip.Height, clip.Y + e.VerticalChange));
            clip = new Rect(x, y, clip.Width, clip.Height);
            InvalidateArrange();
            InvalidateVisual();
            RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));
        }

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            thumb.Arrange(clip);
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Size size = AdornedElement.RenderSize;
            Geometry outside = Geometry.Combine(new RectangleGeometry(new Rect(size)), new RectangleGeometry(clip), GeometryCombineMode.Exclude, null);
            drawingContext.DrawGeometry(new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)), null, outside);
            drawingContext.DrawRectangle(null, new Pen(Brushes.White, 1), clip);
        }
    }
}
