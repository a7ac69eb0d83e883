using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Path = System.Windows.Shapes.Path;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// The shape, size and place of each key AddKey makes. The press, drag and hover handlers pick keys
    /// by new Rect(Margin.Left, Margin.Top, Width, Height), read against the layout grid the keys stand
    /// in, so each key is a plain rectangle of one size placed by its Margin from the grid's top-left
    /// corner, in keyboard rows in the order the keys are added.
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        /// <summary>
        /// One size for every key. The JP Enter test takes a top band 75 high and the rest of the key
        /// below it, 20 in from the left (a negative height there would throw), so a key is 75 high;
        /// 28 wide lets the longest row (38 keys, Escape to the keypad's Enter) lie within the page's
        /// 1199.
        /// </summary>
        private const double PerKey_KeyWidth = 28;
        private const double PerKey_KeyHeight = 75;
        private const double PerKey_KeyGap = 3;

        /// <summary>
        /// The keys (by the name after "RadioButton_US_" or "RadioButton_JP_") that begin a new row.
        /// </summary>
        private static readonly string[] PerKey_RowStartKeys = { "Escape", "GraveAccentAndTilde", "Tab", "CapsLock", "LeftShift", "LeftCtrl" };

        /// <summary>
        /// Gives a key its rectangle, size and Margin: one step right of the key added before it, or
        /// at the left of the next row when it begins one, and its LED number: the Tag (hex text) of
        /// the entry with its name in Class_PerKey's key lists, which Array_PerKey_ColorBall_Init
        /// reads. The hover mask (the grid's first Path) is not a key: it takes the hovered key's
        /// Data, size and Margin when the code shows it, so it only gets the alignment that makes
        /// its Margin the place in the grid, a light fill, a place above the keys, and starts
        /// collapsed.
        /// </summary>
        private static void PlaceKey(Grid keyboardRoot, Path key)
        {
            key.HorizontalAlignment = HorizontalAlignment.Left;
            key.VerticalAlignment = VerticalAlignment.Top;
            if (key.Name.EndsWith("_OverStyleMask", StringComparison.Ordinal))
            {
                key.IsHitTestVisible = false;
                key.Visibility = Visibility.Collapsed;
                key.Fill = new SolidColorBrush(Color.FromArgb(0x66, 0xFF, 0xFF, 0xFF));
                Panel.SetZIndex(key, 1);
                return;
            }

            if (Class_PerKey.List_Perkey_KB_Button_US.Count == 0 || Class_PerKey.List_Perkey_KB_Button_JP.Count == 0)
            {
                Multimedia.Device_PerKey.KB_List_Init_All();
            }
            key.Tag = Class_PerKey.List_Perkey_KB_Button_US.Concat(Class_PerKey.List_Perkey_KB_Button_JP).FirstOrDefault(b => b.Name == key.Name)?.Tag;

            Path previous = null;
            for (int i = keyboardRoot.Children.Count - 1; i >= 0 && previous == null; i--)
            {
                Path child = keyboardRoot.Children[i] as Path;
                if (child != null && !child.Name.EndsWith("_OverStyleMask", StringComparison.Ordinal))
                {
                    previous = child;
                }
            }

            double left = 0;
            double top = 0;
            if (previous != null)
            {
                string[] parts = key.Name.Split(new[] { '_' }, 3);
                if (parts.Length == 3 && Array.IndexOf(PerKey_RowStartKeys, parts[2]) >= 0)
                {
                    top = previous.Margin.Top + PerKey_KeyHeight + PerKey_KeyGap;
                }
                else
                {
                    left = previous.Margin.Left + PerKey_KeyWidth + PerKey_KeyGap;
                    top = previous.Margin.Top;
                }
            }

            key.Width = PerKey_KeyWidth;
            key.Height = PerKey_KeyHeight;
            key.Margin = new Thickness(left, top, 0, 0);
            key.Data = new RectangleGeometry(new Rect(0, 0, PerKey_KeyWidth, PerKey_KeyHeight));
        }
    }
}
