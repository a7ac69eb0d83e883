/*
 * Builds a grid of clickable light shapes, split into numbered groups, and lets the user select a
 * whole group and recolour it. UpdateUILayout removes the previous labels, row panels and shapes
 * from MainView. It then adds a number label for each group and horizontal row panels that hold at
 * most 30 shapes each. Clicking a shape toggles an outline on every shape of its group and records
 * that group in selectGroup, and UpdateCheckedColor fills whichever shapes are outlined. Wheel
 * scrolling passes from an inner ScrollViewer to the nearest outer one once the inner one cannot
 * move further that way.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Shapes = System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for UC_Panel_JARGB_V2.xaml
    /// </summary>
    public partial class UC_Panel_JARGB_V2 : UserControl
    {
        /// <summary>
        /// Zero-based index of the group whose shapes are outlined, parsed from the clicked shape's
        /// name; -1 means no group is selected.
        /// </summary>
        int selectGroup = -1;

        public UC_Panel_JARGB_V2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removing every outline first means that, after a new selection, only the newly clicked
        /// group is outlined.
        /// </summary>
        void ClearAllPathStroke()
        {
            foreach (var stackPanel in MainView.Children.OfType<StackPanel>())
            {
                foreach (var path in stackPanel.Children.OfType<Shapes.Path>())
                {
                    path.Stroke = null;
                    path.StrokeThickness = 0;
                }
            }
        }

        private void JARGB_V2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Shapes.Path _path = sender as Shapes.Path;
            // A shape with no stroke is outside the selected group, so this branch clears the old
            // selection and outlines the clicked shape's group; clicking a stroked shape instead
            // deselects its group.
            if (_path.Stroke == null)
            {
                ClearAllPathStroke();
                foreach (var stackPanel in MainView.Children.OfType<StackPanel>())
                {
                    foreach (var path in stackPanel.Children.OfType<Shapes.Path>())
                    {
                        // Names follow JARGBV2ColorRow{g}Column{i}, and characters 14 to 17 are
                        // the last letter of Row, the group digit and the start of Column, e.g.
                        // "w2Co" for group 2, so Contains matches every shape of that group.
                        var nameSrc = _path.Name.Substring(14, 4);///JARGBV2
                        if (path.Name.Contains(nameSrc))
                        {
                            path.Stroke = TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
                            path.StrokeThickness = 2;
                            // Character 15 is the group digit, so selectGroup becomes the
                            // zero-based group index.
                            selectGroup = Convert.ToInt32(path.Name.Substring(15, 1));
                        }
                    }
                }
            }
            else
            {
                foreach (var stackPanel in MainView.Children.OfType<StackPanel>())
                {
                    foreach (var path in stackPanel.Children.OfType<Shapes.Path>())
                    {
                        var nameSrc = _path.Name.Substring(14, 4);///JARGBV2
                        if (path.Name.Contains(nameSrc))
                        {
                            path.Stroke = null;
                            path.StrokeThickness = 0;
                            // Deselecting leaves no outlined shape, so the stored group goes back
                            // to -1.
                            selectGroup = -1;
                        }
                    }
                }
            }
        }

        public void UpdateCheckedColor(byte R, byte G, byte B)
        {
            foreach (var stackPanel in MainView.Children.OfType<StackPanel>())
            {
                foreach (var path in stackPanel.Children.OfType<Shapes.Path>())
                {
                    // Only outlined shapes, which are the selected group, take the new fill; with
                    // no selection nothing changes.
                    if (path.Stroke != null)
                    {
                        path.Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
                    }
                }
            }
        }

        public void ClearPathElement()
        {
            // Shapes are gathered into a list first so that no collection is changed while it is
            // being enumerated.
            List<Shapes.Path> allPath = new List<Shapes.Path>();
            foreach (var stackPanel in MainView.Children.OfType<StackPanel>())
            {
                foreach (Shapes.Path path in stackPanel.Children)
                {
                    allPath.Add(path);
                }
            }
            for (int i = allPath.Count - 1; i >= 0; i--)
            {
                MainView.Children.Remove(allPath[i]);
                allPath.RemoveAt(i);
            }
        }

        public void ClearStackPanelElement()
        {
            List<StackPanel> allPath = new List<StackPanel>();
            foreach (var stackPanel in MainView.Children.OfType<StackPanel>())
            {
                allPath.Add(stackPanel);
            }
            for (int i = allPath.Count - 1; i >= 0; i--)
            {
                MainView.Children.Remove(allPath[i]);
                allPath.RemoveAt(i);
            }
        }

        public void ClearTextBlockElement()
        {
            List<TextBlock> allPath = new List<TextBlock>();
            foreach (var textBlock in MainView.Children.OfType<TextBlock>())
            {
                // Only group labels whose text is 1 through 8 are removed; any other text block in
                // MainView stays.
                if (textBlock.Text.Equals("1") ||
                    textBlock.Text.Equals("2") ||
                    textBlock.Text.Equals("3") ||
                    textBlock.Text.Equals("4") ||
                    textBlock.Text.Equals("5") ||
                    textBlock.Text.Equals("6") ||
                    textBlock.Text.Equals("7") ||
                    textBlock.Text.Equals("8"))
                {
                    allPath.Add(textBlock);
                }
            }
            for (int i = allPath.Count - 1; i >= 0; i--)
            {
                MainView.Children.Remove(allPath[i]);
                allPath.RemoveAt(i);
            }
        }

        public void UpdateUILayout(int groupNumber, List<int> number)
        {
            // Clearing first lets repeated calls replace the grid instead of stacking new controls
            // over the old ones.
            ClearPathElement();
            ClearStackPanelElement();
            ClearTextBlockElement();

            // Counts the rows already placed; each row takes 81 pixels of vertical space.
            int y = 0;
            for (int g = 0; g < number.Count; g++)
            {
                TextBlock GroupNumber = new TextBlock();
                GroupNumber.HorizontalAlignment = HorizontalAlignment.Left;
                GroupNumber.VerticalAlignment = VerticalAlignment.Top;
                GroupNumber.FontFamily = new FontFamily("Segoe UI");
                GroupNumber.FontSize = 20;
                GroupNumber.Foreground = new SolidColorBrush(Color.FromRgb(173, 182, 194));
                GroupNumber.Text = (g + 1).ToString();
                GroupNumber.Margin = new System.Windows.Thickness(5, 5 + (y * 81), 0, 0);
                MainView.Children.Add(GroupNumber);

                // The row count is number[g] divided by 30, rounded up: 65 lights give 2 + 1 = 3
                // rows, and 0 lights give 0 rows.
                int x = number[g] / 30;
                x += (number[g] % 30 > 0) ? 1 : 0;

                List<StackPanel> allStackPanel = new List<StackPanel>();
                for (int r = 0; r < x; r++)
                {
                    StackPanel SP = new StackPanel();
                    SP.Orientation = Orientation.Horizontal;
                    SP.HorizontalAlignment = HorizontalAlignment.Left;
                    SP.VerticalAlignment = VerticalAlignment.Top;
                    SP.Height = 44;
                    SP.Width = 30 * 44;
                    // Each row sits 50 pixels right of the label and one 81-pixel step below the
                    // previous row, continuing after the rows of earlier groups.
                    SP.Margin = new System.Windows.Thickness(50, (y + r) * 81, 0, 0);
                    allStackPanel.Add(SP);
                }

                for (int i = 0; i < number[g]; i++)
                {
                    Shapes.Path _path = new Shapes.Path();
                    _path.Style = TryFindResource("ML_JARGB_V2_LightDefault") as Style;
                    var str = $"J rainbow line {g + 1} color {i + 1}";
                    // The name carries the group and column indexes, which the click handler reads
                    // back by character position.
                    var name = $"JARGBV2ColorRow{g}Column{i}";
                    _path.SetValue(AutomationProperties.NameProperty, str);
                    _path.Name = name;
                    _path.MouseLeftButtonUp += new MouseButtonEventHandler(JARGB_V2_MouseLeftButtonUp);
                    // temp is (i + 1) / 30 rounded up, a one-based row: i = 29 lands in row 1 and
                    // i = 30 in row 2, so each row holds 30 shapes.
                    int temp = (i + 1) / 30;
                    temp += ((i + 1) % 30 > 0) ? 1 : 0;
                    allStackPanel[temp - 1].Children.Add(_path);
                }

                for (int i = 0; i < allStackPanel.Count; i++)
                {
                    MainView.Children.Add(allStackPanel[i]);
                }
                // Advancing y by this group's row count places the next group's label and rows
                // below them.
                y += x;
            }


        }

        public int CurrentSelectGroup()
        {
            return selectGroup;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var a = sender as ScrollViewer;
            if (a != null)
            {
                double dPreviousOffset = a.VerticalOffset; // 滾動之前的偏量
                double dScrollableHeight = a.ScrollableHeight; // 最大可滾動距離
                // Delta is negative when the wheel turns down and positive when it turns up; a
                // zero delta sets neither flag.
                bool isScrollingDown = e.Delta < 0; // 是否向下滾動
                bool isScrollingUp = e.Delta > 0; // 是否向上滾動

                // 情況1：内層ScrollViewer前一個滾動的偏量小於其最大可滾動距離，且滾動方向向下。 
                // 情況2：内層ScrollViewer前一個滾動的偏量大於 0 ，且滾動方向向上。
                if ((isScrollingDown && dPreviousOffset < dScrollableHeight)
                    || (isScrollingUp && dPreviousOffset > 0))
                {
                    return;
                }

                // 向上取得逐層的外部ScrollViewer
                ScrollViewer parentScrollviewer = FindParent<ScrollViewer>(a);
                // With no outer ScrollViewer, the event is left unhandled.
                if (parentScrollviewer != null)
                {
                    // The offset moves by a third of the delta with integer division: a 120 notch
                    // moves the outer viewer 40 pixels, upward for a positive delta. Marking the
                    // event handled stops it from being processed further.
                    parentScrollviewer.ScrollToVerticalOffset(parentScrollviewer.VerticalOffset - e.Delta / 3);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Walks the visual tree upward from the child's parent, so the child itself is never
        /// returned; yields null when no ancestor has type T.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            return parentObject as T;
        }
    }
}
