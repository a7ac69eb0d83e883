using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_MB
{
    // The B922 (14th) panel's XAML names three converters of its own namespace that the source does
    // not ship. These are written from how the panel binds them; a value of another kind leaves the
    // bound property at its default (DependencyProperty.UnsetValue) instead of throwing.

    /// <summary>
    /// The zone outline: turns a PointCollection, a path string or a list of either (picked by the
    /// ConverterParameter index) into a closed Geometry for Path.Data.
    /// </summary>
    public class PointCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object item = value;
            if (!(value is string) && value is IList list)
            {
                int index;
                if (!int.TryParse(System.Convert.ToString(parameter, CultureInfo.InvariantCulture), out index)
                    || index < 0 || index >= list.Count)
                    return DependencyProperty.UnsetValue;
                item = list[index];
            }
            if (item is PointCollection points && points.Count > 0)
            {
                var figure = new PathFigure { StartPoint = points[0], IsClosed = true };
                figure.Segments.Add(new PolyLineSegment(points.Skip(1), true));
                return new PathGeometry(new[] { figure });
            }
            if (item is Geometry geometry)
                return geometry;
            if (item is string text)
            {
                try { return Geometry.Parse(text); }
                catch (FormatException) { }
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// The zone colour: a Color, a Brush or a colour string ("#FF0000", "Red") as a Color, or as a
    /// SolidColorBrush when the target wants a Brush.
    /// </summary>
    public class ColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color? color = null;
            if (value is Color c)
                color = c;
            else if (value is SolidColorBrush brush)
                color = brush.Color;
            else if (value is string text)
            {
                try { color = (Color)ColorConverter.ConvertFromString(text); }
                catch (FormatException) { }
                catch (NullReferenceException) { }
            }
            if (color == null)
                return DependencyProperty.UnsetValue;
            if (targetType != null && typeof(Brush).IsAssignableFrom(targetType))
                return new SolidColorBrush(color.Value);
            if (targetType == null || targetType == typeof(Color) || targetType == typeof(object))
                return color.Value;
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color c ? c.ToString() : DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// true (or "True") shows the element, false collapses it; any other value shows it.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool flag;
            if (value is bool b)
                return b ? Visibility.Visible : Visibility.Collapsed;
            if (value is string text && bool.TryParse(text, out flag))
                return flag ? Visibility.Visible : Visibility.Collapsed;
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility v && v == Visibility.Visible;
        }
    }
}
